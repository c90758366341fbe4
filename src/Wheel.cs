/*
 * Drives one wheel of runeCount runes that turns around its X axis. FixedUpdate rotates it by
 * mCurrentSpeed degrees per second. SpeedUp, SlowDown, dragging and the revert, stop and spin
 * coroutines change that speed, and mExpectedSpeed holds the speed to return to. The move methods
 * slide the wheel between Rotor slots, mirrored for left-handed play, and the mStarting,
 * mUnblocking and mReplacing flags make later slides wait for earlier ones. The rune hide and show
 * callbacks keep mHiddenRunes up to date.
 */
using System;
using System.Collections;
using UnityEngine;

public class Wheel : MonoBehaviour
{
	public int index;

	/// <summary>
	/// Base speed step. OnEnable adds the Player level minus one and picks a random sign.
	/// </summary>
	public float acceleration = 3f;

	/// <summary>
	/// OnEnable and Revert overwrite this so its sign opposes mAcceleration, which makes each
	/// SpeedUp step smaller than the last.
	/// </summary>
	public float accelDiff = 0.22f;

	public int runeCount = 16;

	public float runeDistance = 3.28f;

	public float runeScale = 1f;

	public Vector3 supercharged = new Vector3(360f, 0f, 0f);

	public GameObject rune;

	private Color mColor;

	private float mAcceleration;

	private Vector3 mCurrentSpeed = Vector3.zero;

	/// <summary>
	/// Speed to return to after a drag, revert, stop or spin. SpeedUp and SlowDown change it in
	/// step with mCurrentSpeed.
	/// </summary>
	private Vector3 mExpectedSpeed = Vector3.zero;

	private bool mStarting = false;

	private bool mUnblocking = false;

	private bool mReplacing = false;

	private bool mStopped = false;

	private bool mReverting = false;

	private bool mDragging = false;

	private bool mSpinning = false;

	private Quaternion mDragStart;

	private Quaternion mDragTo;

	private Rune[] mNearestRunes = new Rune[3];

	private float[] mNearestDist = new float[3];

	/// <summary>
	/// OnRuneHidden compares this with runeCount. CoHideRunes holds it at runeCount + 1 while
	/// masking.
	/// </summary>
	private int mHiddenRunes;

	private Rune[] mRunes;

	public bool Spinning => mSpinning;

	public bool Dragging => mDragging;

	public bool Replacing => mReplacing;

	/// <summary>
	/// Cleared only in Awake here. While it is true, MoveToReplace updates index but does not move
	/// the wheel.
	/// </summary>
	public bool Completed { get; set; }

	private void Awake()
	{
		// Runes sit at cell centres. With 16 runes the step is 22.5 degrees, so rune i sits at
		// 11.25 + 22.5 * i.
		float lStep = 360f / runeCount;
		mRunes = new Rune[runeCount];
		for (int i = 0; i < runeCount; i++)
		{
			GameObject lRuneObject = UnityEngine.Object.Instantiate(rune, base.transform.position, Quaternion.Euler(lStep / 2f + lStep * i, 0f, 0f));
			lRuneObject.transform.parent = base.transform;
			lRuneObject.name = i.ToString();
			mRunes[i] = lRuneObject.GetComponent<Rune>();
			mRunes[i].Index = i;
		}
		mColor = GetComponent<Renderer>().material.color;
		base.enabled = false;
		Completed = false;
	}

	private void Start()
	{
		StartCoroutine(CoCulling());
	}

	private void OnEnable()
	{
		mCurrentSpeed = (mExpectedSpeed = Vector3.zero);
		mStopped = (mReverting = false);
		GetComponent<Renderer>().material.color = mColor;
		// Picks a random direction and scales the step with level. At level 3 with acceleration 3
		// the step is +5 or -5, and accelDiff gets the opposite sign.
		if (UnityEngine.Random.value < 0.5f)
		{
			mAcceleration = -acceleration - (Player.self.Level - 1);
			accelDiff = Mathf.Abs(accelDiff);
		}
		else
		{
			mAcceleration = acceleration + (Player.self.Level - 1);
			accelDiff = -Mathf.Abs(accelDiff);
		}
	}

	private void FixedUpdate()
	{
		// mCurrentSpeed is in degrees per second, so multiplying by the fixed step gives this
		// step's rotation.
		if (!Player.self.Paused && mCurrentSpeed.x != 0f)
		{
			base.transform.Rotate(mCurrentSpeed * Time.fixedDeltaTime);
		}
	}

	public void OnRuneHidden()
	{
		// Completion needs the count to land exactly on runeCount while the wheel is enabled. A
		// disabled wheel, or the masking count held above runeCount, skips it.
		if (++mHiddenRunes == runeCount && base.enabled)
		{
			base.enabled = false;
			Rotor.self.Block(this);
			Player.self.Wheel();
		}
	}

	public void OnRuneShown()
	{
		mHiddenRunes--;
	}

	public void MoveToStart(int iIndex, bool iEnable)
	{
		float lStep = 360f / runeCount;
		float lX = (Main.self.settings.handMode == THandMode.RIGHT_HANDED) ? (Rotor.self.startX + iIndex * Rotor.self.deltax) : (-Rotor.self.startX - iIndex * Rotor.self.deltax);
		index = iIndex;
		base.transform.localPosition = new Vector3(lX, 0f, 0f);
		// Resets the wheel to 270 degrees and lays the runes out again as Awake does before the
		// slide starts.
		base.transform.rotation = Quaternion.Euler(new Vector3(270f, 0f, 0f));
		int lCount = 0;
		foreach (Rune rune in mRunes)
		{
			rune.transform.position = base.transform.position;
			rune.transform.rotation = Quaternion.Euler(lStep / 2f + lStep * lCount++, 0f, 0f);
			rune.OnReset(runeDistance, runeScale);
		}
		StartCoroutine(CoMoveToStart(iIndex, iEnable));
		if (iEnable)
		{
			StartCoroutine(CoShowRunes());
		}
	}

	public void MoveToUnlocked()
	{
		StartCoroutine(CoUnblock());
		StartCoroutine(CoShowRunes());
	}

	public void MoveToReplace(int iIndex, bool iEnable)
	{
		index = iIndex;
		if (!Completed)
		{
			StartCoroutine(CoReplace(iEnable));
			if (iEnable)
			{
				StartCoroutine(CoShowRunes());
			}
		}
	}

	public void MoveOutOfScreen(int iIndex)
	{
		// Disabling first means the completion branch of OnRuneHidden, which needs enabled, cannot
		// run while the runes hide here.
		base.enabled = false;
		index = iIndex;
		StartCoroutine(CoMoveOutOfScreen(iIndex));
		foreach (Rune rune in mRunes)
		{
			if (!rune.Hidden)
			{
				rune.Hide();
			}
			if (rune.Boost != null)
			{
				UnityEngine.Object.Destroy(rune.Boost.gameObject);
				rune.Boost = null;
			}
		}
	}

	public Rune GetRandomRune()
	{
		// The integer Random.Range excludes its maximum, so the scan starts somewhere in
		// 0..Length-2. It walks forward, wrapping at the end, until it finds a free rune, and
		// returns null if it comes back to the start.
		int lStart = UnityEngine.Random.Range(0, mRunes.Length - 1);
		int lIndex = lStart;
		while (mRunes[lIndex].Selected || mRunes[lIndex].Hidden || mRunes[lIndex].Turning || mRunes[lIndex].Boost != null)
		{
			if (++lIndex == mRunes.Length)
			{
				lIndex = 0;
			}
			if (lIndex == lStart)
			{
				return null;
			}
		}
		return mRunes[lIndex];
	}

	public void SpeedUp()
	{
		if (!mStopped && !mReverting && mAcceleration != 0f)
		{
			mCurrentSpeed.x += mAcceleration;
			mExpectedSpeed.x += mAcceleration;
			mAcceleration += accelDiff;
			// Once the step crosses zero its sign matches accelDiff, and the step is pinned at
			// zero. For example, 0.1 + -0.22 = -0.12, the product is positive, and later SpeedUp
			// calls do nothing.
			if (mAcceleration * accelDiff > 0f)
			{
				mAcceleration = 0f;
			}
		}
	}

	public void SlowDown()
	{
		// Undoes three SpeedUp steps. Each pass adds accelDiff back to the step (only while the
		// expected speed is non-zero), subtracts the step from both speeds, and clamps a speed to
		// zero once its sign turns against the step.
		for (int i = 0; i < 3; i++)
		{
			if (mExpectedSpeed.x != 0f)
			{
				mAcceleration -= accelDiff;
			}
			mExpectedSpeed.x -= mAcceleration;
			if (mExpectedSpeed.x * mAcceleration < 0f)
			{
				mExpectedSpeed.x = 0f;
			}
			// While stopped or reverting, the running coroutine owns mCurrentSpeed, so only the
			// target changes.
			if (!mStopped && !mReverting)
			{
				mCurrentSpeed.x -= mAcceleration;
				if (mCurrentSpeed.x * mAcceleration < 0f)
				{
					mCurrentSpeed.x = 0f;
				}
			}
		}
	}

	public void StartDragging()
	{
		if (!mUnblocking && !mReplacing && !mStopped && !mReverting)
		{
			mDragStart = base.transform.localRotation;
			mExpectedSpeed.x = mCurrentSpeed.x;
		}
	}

	public void DragAround(float iDistance)
	{
		if (!mUnblocking && !mReplacing && !mStopped && !mReverting)
		{
			mCurrentSpeed.x = 0f;
			// Every 4 units of drag turn the wheel 1 degree from its rotation at the start of the
			// drag, so 100 units gives 25 degrees. Speed is zeroed so FixedUpdate adds no rotation
			// during the drag.
			mDragTo = mDragStart * Quaternion.Euler(iDistance / 4f, 0f, 0f);
			mDragging = true;
			base.transform.localRotation = mDragTo;
		}
	}

	public void StopDragging()
	{
		if (!mUnblocking && !mReplacing && !mStopped && !mReverting)
		{
			mCurrentSpeed.x = mExpectedSpeed.x;
			mDragging = false;
		}
	}

	public void Revert()
	{
		// Flips the target, the step and the decay together so the wheel eases into the mirrored
		// motion. When the wheel is stopped, only these values flip.
		mExpectedSpeed *= -1f;
		mAcceleration *= -1f;
		accelDiff *= -1f;
		if (!mStopped)
		{
			StopTraps();
			// Started by name because StopTraps stops it by name, and Unity's string StopCoroutine
			// only stops coroutines that were started with a string.
			StartCoroutine("CoRevert");
		}
	}

	public void Stop(bool iColorize = false)
	{
		if (!mStopped)
		{
			StopTraps();
			StartCoroutine("CoStop", iColorize);
		}
	}

	public void Spin(float iTime)
	{
		StopTraps();
		StartCoroutine(CoSpin(iTime));
	}

	public void Mask()
	{
		StopTraps();
		StartCoroutine(CoHideRunes());
	}

	public void Unmask()
	{
		StopTraps();
		StartCoroutine(CoShowRunes());
	}

	public void Shake()
	{
		if (base.enabled && !mUnblocking && !mReplacing && !mStopped && !mReverting)
		{
			StartCoroutine(CoShake());
		}
	}

	public Rune GetNearestRune(float y)
	{
		bool lPreferType = false;
		float lDist = 50f;
		int selectedType = Player.self.SelectedType;
		for (int i = 0; i < mNearestRunes.Length; i++)
		{
			mNearestRunes[i] = null;
		}
		for (int j = 0; j < mNearestDist.Length; j++)
		{
			mNearestDist[j] = 50f;
		}
		foreach (Rune rune in mRunes)
		{
			// Only runes with z below zero are candidates. Distances must be under 50, so the
			// result is null if no rune qualifies.
			if (rune.transform.position.z >= 0f)
			{
				continue;
			}
			lDist = Mathf.Abs(rune.transform.position.y - y);
			// With lPreferType false, each candidate closer than the best so far takes slot 0, so
			// the result is the rune nearest to y in world height.
			if (!lPreferType && lDist < mNearestDist[0])
			{
				mNearestRunes[0] = rune;
				mNearestDist[0] = lDist;
				continue;
			}
			if (lDist < mNearestDist[0])
			{
				mNearestRunes[2] = mNearestRunes[1];
				mNearestRunes[1] = mNearestRunes[0];
				mNearestRunes[0] = rune;
				mNearestDist[2] = mNearestDist[1];
				mNearestDist[1] = mNearestDist[0];
				mNearestDist[0] = lDist;
				continue;
			}
			if (lDist < mNearestDist[1])
			{
				mNearestRunes[2] = mNearestRunes[1];
				mNearestRunes[1] = rune;
				mNearestDist[2] = mNearestDist[1];
				mNearestDist[1] = lDist;
				continue;
			}
			if (lDist < mNearestDist[2])
			{
				mNearestRunes[2] = rune;
				mNearestDist[2] = lDist;
				continue;
			}
		}
		if (!lPreferType)
		{
			return mNearestRunes[0];
		}
		for (int k = 0; k < mNearestRunes.Length; k++)
		{
			if (mNearestRunes[k] != null && !mNearestRunes[k].Hidden && !mNearestRunes[k].Selected && mNearestRunes[k].Type == selectedType)
			{
				return mNearestRunes[k];
			}
		}
		return mNearestRunes[0];
	}

	public Rune GetNearestSimilarRune(float y, int iType)
	{
		foreach (Rune rune in mRunes)
		{
			// Returns the first match in array order within 0.55 units of y, which is not always
			// the nearest one.
			if (rune.transform.position.z < 0f && rune.Type == iType && !rune.Hidden && Mathf.Abs(rune.transform.position.y - y) < 0.55f)
			{
				return rune;
			}
		}
		return null;
	}

	public Rune GetPreviousRune(Rune iRune)
	{
		// The runes form a ring, so the rune before index 0 is the last one. Returns null if that
		// neighbour is hidden or of another type.
		int lIndex = ((iRune.Index == 0) ? (mRunes.Length - 1) : (iRune.Index - 1));
		if (mRunes[lIndex].Type != iRune.Type || mRunes[lIndex].Hidden)
		{
			return null;
		}
		return mRunes[lIndex];
	}

	public Rune GetNextRune(Rune iRune)
	{
		int lIndex = ((iRune.Index == mRunes.Length - 1) ? 0 : (iRune.Index + 1));
		if (mRunes[lIndex].Type != iRune.Type || mRunes[lIndex].Hidden)
		{
			return null;
		}
		return mRunes[lIndex];
	}

	public void ClearBoosts()
	{
		foreach (Rune rune in mRunes)
		{
			if (rune.Boost != null)
			{
				UnityEngine.Object.Destroy(rune.Boost.gameObject);
				rune.Boost = null;
			}
		}
	}

	private IEnumerator CoCulling()
	{
		while (true)
		{
			for (int i = 0; i < runeCount; i++)
			{
				// On every fixed step, turns off the renderer of each rune whose world z is above
				// 0.1, for as long as the object lives.
				if (mRunes[i].transform.position.z > 0.1f)
				{
					mRunes[i].GetComponent<Renderer>().enabled = false;
				}
				else
				{
					mRunes[i].GetComponent<Renderer>().enabled = true;
				}
			}
			yield return new WaitForFixedUpdate();
		}
	}

	private IEnumerator CoMoveToStart(int iIndex, bool iEnable)
    {
		mStarting = true;
		// Staggers entry by slot, so slot 2 waits 0.9 seconds.
		yield return new WaitForSeconds((iIndex + 1) * 0.3f);
		float lTimer = 1f;
		float distance = Rotor.self.startX + 4.7f + (iEnable ? Rotor.self.border : 0f);
		// Uniform deceleration to rest: with a = 2d/T^2 and v = aT, s(T) = vT - aT^2/2 = d. With T
		// = 1 the wheel covers exactly the distance and arrives at speed zero.
		float lA = 2f * distance / (lTimer * lTimer);
		float lV = lA * lTimer;
		float lS0 = transform.position.x;
		float lDir = (Main.self.settings.handMode == THandMode.RIGHT_HANDED) ? (-1) : 1;
		Vector3 lS = transform.position;
		Vector3 lQ = transform.rotation.eulerAngles;
		// Rotation follows the same profile, turning from 0 to 200 degrees over the second.
		float lAlpha = 400f / (lTimer * lTimer);
		float lOmega = lAlpha * lTimer;
		for (float lTime = 0f; lTime <= lTimer; lTime += Time.fixedDeltaTime)
		{
			lS.x = lS0 + lDir * (lV * lTime - 0.5f * lA * lTime * lTime);
			transform.position = lS;
			lQ.x = lOmega * lTime - 0.5f * lAlpha * lTime * lTime;
			transform.rotation = Quaternion.Euler(lQ);
			yield return new WaitForFixedUpdate();
		}
		if (iEnable)
		{
			transform.localPosition = new Vector3(lDir * (Rotor.self.rightX - Rotor.self.deltax * iIndex), 0f, 0f);
		}
		else
		{
			transform.localPosition = new Vector3(lDir * (4.7f - Rotor.self.deltax * iIndex), 0f, 0f);
		}
		if (iEnable)
		{
			base.enabled = true;
		}
		mStarting = false;
	}

	private IEnumerator CoMoveOutOfScreen(int iIndex)
	{
		float lTimer = 0.5f;
		float distance = 9f;
		// Falls 9 units from rest in 0.5 seconds: a = 72, and 0.5 * 72 * 0.25 = 9.
		float lA = 2f * distance / (lTimer * lTimer);
		float lS0 = transform.position.y;
		Vector3 lS = transform.position;
		for (float lTime = 0f; lTime <= lTimer; lTime += Time.deltaTime)
		{
			lS.y = lS0 - 0.5f * lA * lTime * lTime;
			transform.position = lS;
			yield return null;
		}
		transform.localPosition = new Vector3(Rotor.self.startX + iIndex * Rotor.self.deltax, 0f, 0f);
	}

	private IEnumerator CoUnblock()
	{
		// Polls every 0.1 seconds until no other slide is running, so this slide waits behind
		// earlier ones.
		while (mReplacing || mUnblocking || mStarting)
		{
			yield return new WaitForSeconds(0.1f);
		}
		float lDuration = 0.2f;
		Vector3 lFrom = transform.position;
		Vector3 lTo = transform.position + Rotor.self.border * ((Main.self.settings.handMode == THandMode.RIGHT_HANDED) ? Vector3.left : Vector3.right);
		mUnblocking = true;
		for (float lTime = 0f; lTime < lDuration; lTime += Time.deltaTime)
		{
			transform.position = Vector3.Lerp(lFrom, lTo, lTime / lDuration);
			yield return null;
		}
		transform.position = lTo;
		base.enabled = true;
		mUnblocking = false;
	}

	private IEnumerator CoReplace(bool iEnable)
	{
		while (mUnblocking || mReplacing || mStarting)
		{
			yield return new WaitForSeconds(0.1f);
		}
		float lDuration = 0.2f;
		Vector3 lFrom = transform.position;
		Vector3 lTo = transform.position + Rotor.self.deltax * ((Main.self.settings.handMode == THandMode.RIGHT_HANDED) ? Vector3.left : Vector3.right);
		if (iEnable)
		{
			lTo += Rotor.self.border * ((Main.self.settings.handMode == THandMode.RIGHT_HANDED) ? Vector3.left : Vector3.right);
		}
		mReplacing = true;
		for (float lTime = 0f; lTime < lDuration; lTime += Time.deltaTime)
		{
			transform.position = Vector3.Lerp(lFrom, lTo, lTime / lDuration);
			yield return null;
		}
		transform.position = lTo;
		mReplacing = false;
		if (iEnable)
		{
			base.enabled = true;
		}
	}

	private IEnumerator CoShowRunes()
	{
		// Waits one frame, then reveals one rune every 0.08 seconds, about 1.28 seconds for 16
		// runes. It recounts hidden runes at the end because runes can be hidden while it runs.
		yield return null;
		foreach (Rune rune in mRunes)
		{
			rune.Unhide();
			yield return new WaitForSeconds(0.08f);
		}
		mHiddenRunes = Array.FindAll(mRunes, r => r.Hidden).Length;
	}

	private IEnumerator CoHideRunes()
	{
		// Holding the count above runeCount stops OnRuneHidden from matching runeCount during
		// masking. Selected runes stay visible, and the count is set straight to runeCount at the
		// end.
		mHiddenRunes = runeCount + 1;
		foreach (Rune rune in mRunes)
		{
			if (!rune.Hidden && !rune.Selected)
			{
				if (rune.Boost != null)
				{
					UnityEngine.Object.Destroy(rune.Boost.gameObject);
					rune.Boost = null;
				}
				rune.Hide();
				yield return new WaitForSeconds(0.08f);
			}
		}
		mHiddenRunes = runeCount;
	}

	private IEnumerator CoRevert()
	{
		Vector3 lStart = mCurrentSpeed;
		Vector3 lTarget = mExpectedSpeed;
		mReverting = true;
		for (float lTime = 0f; lTime < 1f; lTime += Time.deltaTime)
		{
			mCurrentSpeed = Vector3.Lerp(lStart, lTarget, lTime);
			yield return null;
			// If SlowDown or another Revert changes the target partway through, the blend restarts
			// from the current speed.
			if (lTarget != mExpectedSpeed)
			{
				lStart = mCurrentSpeed;
				lTarget = mExpectedSpeed;
				lTime = 0f;
			}
		}
		mCurrentSpeed = mExpectedSpeed;
		mReverting = false;
	}

	private IEnumerator CoStop(bool iColorize)
	{
		Color lNewColor = new Color(0.5f, 0.5f, 1f);
		mStopped = true;
		mExpectedSpeed = mCurrentSpeed;
		for (float lTime = 0f; lTime < 1f; lTime += Time.deltaTime)
		{
			if (iColorize)
			{
				GetComponent<Renderer>().material.color = lNewColor;
			}
			// Eases speed from its value at the call down to zero over about one second. OnEnable
			// then resets speeds, flags and colour and draws a new random direction.
			mCurrentSpeed = Vector3.Lerp(mExpectedSpeed, Vector3.zero, lTime);
			yield return null;
		}
		OnEnable();
	}

	private IEnumerator CoSpin(float iTime)
	{
		Vector3 lMaxSpeed = ((mCurrentSpeed.x < 0f) ? (-supercharged) : supercharged);
		mSpinning = true;
		mExpectedSpeed = mCurrentSpeed;
		float lTime = 0f;
		while (lTime < 0.5f)
		{
			mCurrentSpeed = Vector3.Lerp(mExpectedSpeed, lMaxSpeed, lTime * 2f);
			yield return null;
			lTime += Time.deltaTime;
		}
		mCurrentSpeed = lMaxSpeed;
		// Holds full speed, counting only unpaused time. With iTime 5 the two ramps take 0.5 s
		// each and the hold ends at lTime 4, about 4.5 s in all.
		while (lTime < iTime - 1f)
		{
			if (Player.self.Paused)
			{
				yield return new WaitForSeconds(0.2f);
				continue;
			}
			lTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		lTime = 0f;
		while (lTime < 0.5f)
		{
			mCurrentSpeed = Vector3.Lerp(lMaxSpeed, mExpectedSpeed, lTime * 2f);
			yield return null;
			lTime += Time.deltaTime;
		}
		mCurrentSpeed = mExpectedSpeed;
		mSpinning = false;
	}

	private IEnumerator CoShake()
	{
		float lDuration = 0.4f;
		Vector3 lPos0 = transform.localPosition;
		Vector3 lPos1 = Vector3.zero;
		float lAmp = 0.15f;
		float lTime = 0f;
		while (lTime < lDuration)
		{
			// Jitter fades from 0.15 to 0 over 0.4 s, half as much vertically. A 0.24 s tremor of
			// 0.01 follows, and then the starting position is restored.
			lAmp = Mathf.Lerp(0.15f, 0f, lTime / lDuration);
			lPos1.x = lPos0.x + UnityEngine.Random.Range(-lAmp, lAmp);
			lPos1.y = lPos0.y + UnityEngine.Random.Range(-lAmp * 0.5f, lAmp * 0.5f);
			transform.localPosition = lPos1;
			yield return null;
			lTime += Time.deltaTime;
		}
		lDuration = 0.24f;
		lTime = 0f;
		while (lTime < lDuration)
		{
			lPos1.x = lPos0.x + UnityEngine.Random.Range(-0.01f, 0.01f);
			lPos1.y = lPos0.y + UnityEngine.Random.Range(-0.01f, 0.01f);
			transform.localPosition = lPos1;
			yield return null;
			lTime += Time.deltaTime;
		}
		transform.localPosition = lPos0;
	}

	private void StopTraps()
	{
		if (mReverting)
		{
			StopCoroutine("CoRevert");
			mReverting = false;
		}
		if (mStopped)
		{
			StopCoroutine("CoStop");
			mStopped = false;
		}
		if (mDragging)
		{
			StopCoroutine("CoDragged");
			mDragging = false;
		}
		GetComponent<Renderer>().material.color = mColor;
	}
}
