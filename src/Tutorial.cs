/*
 * Steps an Animator through tutorial hints by changing which of its handlers are subscribed to
 * Player events, so stone selections, invalid stones, completed wheels and level-ups each advance
 * the sequence. Each step sets or clears one of the Animator bools "Tutorial 02" to "Tutorial 07".
 * An invalid stone before the second selection sends the flow through OnRestart, which repeats the
 * early steps. Handlers are not removed on game over. Instead OnGameOver deactivates the object,
 * and each step handler does nothing while the object is inactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{
	public static Tutorial self;

	private Animator mAnimator;

	private bool mFoul = false;

	private bool mSecondStone = false;

	/// <summary>
	/// Countdown of selections before the level-up and Simon hints hide, shared by both hide
	/// handlers. The post-decrement means a start value of 3 hides on the fourth selection, and 8
	/// hides on the ninth.
	/// </summary>
	private int mTutorialOver = 3;

	private void Awake()
	{
		self = this;
		mAnimator = GetComponent<Animator>();
	}

	private void Start()
	{
		Player.self.GameOver += OnGameOver;
		Player.self.SelectStone += OnFirstStone;
	}

	private void OnRestart()
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		mAnimator.SetBool("Tutorial 03", false);
		mAnimator.SetBool("Tutorial 04", false);
		Player.self.SelectStone -= OnRestart;
		Player.self.SelectStone += OnSecondStone;
		Player.self.InvalidStone += OnThirdStoneOrError;
	}

	private void OnFirstStone()
	{
		if (base.gameObject.activeSelf)
		{
			mAnimator.SetBool("Tutorial 02", true);
			Player.self.SelectStone -= OnFirstStone;
			Player.self.SelectStone += OnSecondStone;
			Player.self.InvalidStone += OnThirdStoneOrError;
		}
	}

	private void OnSecondStone()
    {
		if (base.gameObject.activeSelf)
		{
			mAnimator.SetBool("Tutorial 03", true);
			mSecondStone = true;
			Player.self.SelectStone -= OnSecondStone;
			// An error has already been shown, so the error step is finished and the next
			// selection goes straight to OnHideError.
			if (mFoul)
			{
				Player.self.InvalidStone -= OnThirdStoneOrError;
				Player.self.SelectStone += OnHideError;
			}
			else
				Player.self.SelectStone += OnThirdStoneOrError;
		}
	}

	private void OnThirdStoneOrError()
	{
		if (base.gameObject.activeSelf)
		{
			mFoul = true;
			mAnimator.SetBool("Tutorial 04", true);
			Player.self.SelectStone -= OnThirdStoneOrError;
			Player.self.InvalidStone -= OnThirdStoneOrError;
			if (mSecondStone)
			{
				Player.self.SelectStone += OnHideError;
			}
			else
			{
				// With no second stone yet, the next selection goes to OnRestart, which replays
				// the early steps.
				Player.self.SelectStone -= OnSecondStone;
				Player.self.SelectStone += OnRestart;
			}
		}
	}

	private void OnHideError()
	{
		if (base.gameObject.activeSelf)
		{
			mAnimator.SetBool("Tutorial 05", true);
			Player.self.SelectStone -= OnHideError;
			Player.self.WheelCompleted += OnWheelCompleted;
			Player.self.LeveledUp += OnLevelUp;
		}
	}

	private void OnWheelCompleted()
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		mAnimator.SetBool("Tutorial 05", false);
		Player.self.WheelCompleted -= OnWheelCompleted;
	}

	private void OnLevelUp(int iLevel)
	{
		if (base.gameObject.activeSelf)
		{
			mAnimator.SetBool("Tutorial 06", true);
			// Also drops OnWheelCompleted, in case no wheel was completed before this level-up.
			Player.self.WheelCompleted -= OnWheelCompleted;
			Player.self.LeveledUp -= OnLevelUp;
			Player.self.SelectStone += OnHideLevelUp;
			Player.self.LeveledUp += OnSimon;
		}
	}

	private void OnHideLevelUp()
	{
		if (base.gameObject.activeSelf && mTutorialOver-- == 0)
		{
			mAnimator.SetBool("Tutorial 06", false);
			Player.self.SelectStone -= OnHideLevelUp;
		}
	}

	private void OnSimon(int iLevel)
	{
		if (base.gameObject.activeSelf)
		{
			mAnimator.SetBool("Tutorial 07", true);
			Player.self.LeveledUp -= OnSimon;
			Player.self.SelectStone += OnHideSimon;
			mTutorialOver = 8;
		}
	}

	private void OnHideSimon()
	{
		if (base.gameObject.activeSelf && mTutorialOver-- == 0)
		{
			mAnimator.SetBool("Tutorial 07", false);
			Player.self.SelectStone -= OnHideSimon;
		}
	}

	private void OnGameOver()
	{
		base.gameObject.SetActive(false);
	}
}
