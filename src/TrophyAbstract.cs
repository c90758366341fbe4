/*
 * Base class for trophies. Init reads this trophy's bit, bit number id, from its category mask and
 * keeps the completion callback. Award sets the bit in Main.self.settings, stops counting and
 * reports the one-based id. Subclasses subscribe to Player events in StartCounting and unsubscribe
 * in StopCounting.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public abstract class TrophyAbstract : MonoBehaviour 
{
	public int id;

	private TTrophyCategory mCategory;
	private bool mAwarded;
	private TrophyCompleted mOnTrophyCompleted;

	public TTrophyCategory Category { get { return mCategory; } }
	public bool Awarded { get { return mAwarded; } }

	public virtual bool Init(TTrophyCategory iCategory, int iSettingsMask, TrophyCompleted iCbkTrophyCompleted)
	{
		mCategory = iCategory;
		// For example, id 2 tests mask bit 4.
		mAwarded = (iSettingsMask & (1 << id)) != 0;
		mOnTrophyCompleted = iCbkTrophyCompleted;
		return mAwarded;
	}

	public abstract void StartCounting();

	public abstract void StopCounting();

	protected void Award()
	{
		mAwarded = true;
		print ("Trophy has been rewarded! Cat: " + Category + " Id: " + id + " Type: " + GetType());

		switch (Category)
        {
            case TTrophyCategory.BASIC:
                Main.self.settings.trophiesBasic |= (1 << id);
                break;

            case TTrophyCategory.ADVANCED:
                Main.self.settings.trophiesAdvanced |= (1 << id);
                break;

            case TTrophyCategory.EXTREME:
                Main.self.settings.trophiesExtreme |= (1 << id);
                break;

            case TTrophyCategory.COLLECTOR:
                Main.self.settings.trophiesCollector |= (1 << id);
                break;
        }	// switch //
		
		StopCounting();
		// Reported one-based, as Trophies expects.
		mOnTrophyCompleted(Category, id+1);
	}	// Award //
}	// TrophyAbstract //
