/*
 * Awards when a level-up reports exactly the set level. A positive timer sets a time limit from
 * StartCounting. After the limit, the next level-up stops counting instead.
 */
using UnityEngine;

public class TrophyLevelUp : TrophyAbstract
{
    public int level;
	public float timer;

	private float mStartTime;

	public override void StartCounting()
	{
		Player.self.LeveledUp += OnLevelUp;
		mStartTime = Time.time;
	}	// StartCounting //

	public override void StopCounting()
	{
		Player.self.LeveledUp -= OnLevelUp;
	}	// StopCounting //

	private void OnLevelUp(int iLevel)
	{
		if (timer > 0 && mStartTime+timer < Time.time)
		{
			StopCounting();
		}	// iff timeout //
		else if (iLevel == level)
		{
			Award();
		}	// iff complete //
	}	// OnLevelUp //
}	// TrophyLevelUp //
