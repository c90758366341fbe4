/*
 * Adds each score event to a running total and awards once it reaches counter. Losing lifes lives
 * first stops counting for good.
 */
using UnityEngine;

public class TrophyScore : TrophyAbstract
{
    public int counter = 1;
	public int lifes;

	private int mStateCounter = 0;
	private int mStateLifes = 0;

	public override void StartCounting()
	{
		Player.self.LifeLost += OnLifeLost;
		Player.self.ScoreUpdated += OnScore;
	}	// StartCounting //

	public override void StopCounting()
	{
		Player.self.LifeLost -= OnLifeLost;
		Player.self.ScoreUpdated -= OnScore;
	}	// StopCounting //

	private void OnLifeLost(int iHealth)
	{
		// With lifes at 0, the first life lost already stops counting.
		if (++mStateLifes >= lifes)
		{
			StopCounting();
		}
	}	// OnLifeLost //

	private void OnScore(int iScore)
	{
		mStateCounter += iScore;

		if (mStateCounter >= counter)
		{
			Award();
		}	// iff //
	}	// OnScore //
}	// TrophyScore //
