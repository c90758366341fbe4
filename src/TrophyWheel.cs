using UnityEngine;

public class TrophyWheel : TrophyAbstract
{
	public int count = 1;
	public int repeat = 1;

	private int mStateCount = 0;
	private int mStateRepeat = 0;
	private bool mCleared = false;

	public override void StartCounting()
	{
		Player.self.ClearStones += OnHideStones;
		Player.self.WheelCompleted += OnWheelCleared;
	}	// StartCounting //

	public override void StopCounting()
	{
		Player.self.ClearStones -= OnHideStones;
		Player.self.WheelCompleted -= OnWheelCleared;
	}	// StopCounting //

	/// <summary>
	/// A ClearStones event consumes the flag set when count is reached and starts the next round's
	/// count. Any other ClearStones resets both counters.
	/// </summary>
	private void OnHideStones()
	{
		if (mCleared)
		{
			mCleared = false;
			mStateCount = 0;
		}	// iff //
		else
		{
			mStateCount = 0;
			mStateRepeat = 0;
		}	// else //
	}	// OnHideStones //

	private void OnWheelCleared()
	{
		if (++mStateCount == count)
		{
			if (++mStateRepeat == repeat)
			{
				Award();
			}	// iff //
			else
			{
				mCleared = true;
			}	// else //
		}	// iff Match = count //
	}	// OnWheelCleared //
}	// TrophyWheel //
