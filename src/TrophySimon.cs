/*
 * Counts SimonUp events of at least the simon level that arrive while the player is at level or
 * higher. It awards on exactly the counter-th such event.
 */
using UnityEngine;

public class TrophySimon : TrophyAbstract
{
	public int counter = 1;
    public int simon = 1;
	public int level = 1;
    
    private int mState = 0;

	public override void StartCounting()
	{
		Player.self.SimonUp += OnSimon;
	}	// StartCounting //

	public override void StopCounting()
	{
		Player.self.SimonUp -= OnSimon;
	}	// StopCounting //

	private void OnSimon(int iLevel)
	{
		if (iLevel    >= simon && 
			Player.self.Level >= level && 
			++mState   == counter)
		{
			Award();
		}	// iff //
	}	// OnSimon //
}	// TrophySimon //
