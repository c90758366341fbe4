/*
 * Counts combos of at least the set size and awards on the counter-th one.
 */
using UnityEngine;

public class TrophyMatch : TrophyAbstract
{
	public int counter;
    public int combo;
	
	private int mState = 0;

	public override void StartCounting()
	{
		Player.self.ComboUp += OnMatch;
	}	// StartCounting //

	public override void StopCounting()
	{
		Player.self.ComboUp -= OnMatch;
	}	// StopCounting //

	private void OnMatch(int iCombo)
	{
		// Short-circuit: smaller combos never increase mState.
		if (iCombo >= combo && ++mState >= counter)
		{
			Award();
		}	// iff //
	}	// OnMatch //
}	// TrophyMatch //
