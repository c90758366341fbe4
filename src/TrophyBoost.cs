/*
 * Awards once every listed boost type has reached both its use count and its total Data amount.
 * type, counter and amount are parallel arrays, and Start sizes the state arrays from type.
 */
using UnityEngine;

public class TrophyBoost : TrophyAbstract
{
    public BoostAbstract[] type;
	public int[] counter;
	public int[] amount;

	private int[] mStateCounter;
	private int[] mStateAmount;

	void Start()
	{
		mStateCounter   = new int[type.Length];
		mStateAmount    = new int[type.Length];
	}	// Start //

	public override void StartCounting()
	{
		Player.self.BoostActivated += OnBoost;
	}	// StartCounting //

	public override void StopCounting()
	{
		Player.self.BoostActivated -= OnBoost;
	}	// StopCounting //

	private void OnBoost(BoostAbstract iBoost)
	{
		var lAward = true;
		
        for (int ii = 0; ii < type.Length; ii++)
		{
			// Matches by runtime class, so each entry in type only serves as a sample of its boost
			// kind.
			if (iBoost.GetType() == type[ii].GetType())
			{
				mStateAmount[ii] += iBoost.Data;
				mStateCounter[ii]++;
			}   // iff //

			// Every entry is checked on each boost, including types that did not just fire.
			if (mStateCounter[ii] < counter[ii] || mStateAmount[ii] < amount[ii])
			{
				lAward = false;
			}   // iff //
		}   // for //

		if (lAward)
		{
			Award();
		}   // iff //
	}   // OnBoost //
}   // TrophyBoost //
