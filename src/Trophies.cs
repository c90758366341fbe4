/*
 * Sets up three trophy tiers from child objects named after each category, with awarded bits taken
 * from the saved settings masks. Basic trophies always count. Advanced trophies count only if
 * every basic trophy was already awarded. Extreme trophies count only if every advanced trophy
 * was. When a trophy completes, OnTrophyCompleted shows its icon and text. If that finishes the
 * trophy's tier, it starts the next tier's remaining trophies.
 */
using UnityEngine;

public class Trophies : MonoBehaviour
{
    [HideInInspector]
    public GameTrophy trophy;

    private TrophyAbstract[] mTrophiesBasic;
    private TrophyAbstract[] mTrophiesAdvanced;
    private TrophyAbstract[] mTrophiesExtreme;
    
    // ########################################
    // MonoBehaviour
    // ########################################

    void Start()
    {
        var lActivate   = InitializeTrophies(out mTrophiesBasic, Main.self.settings.trophiesBasic, 
                            TTrophyCategory.BASIC, true);
        lActivate       = InitializeTrophies(out mTrophiesAdvanced, Main.self.settings.trophiesAdvanced, 
                            TTrophyCategory.ADVANCED, lActivate);
        InitializeTrophies(out mTrophiesExtreme, Main.self.settings.trophiesExtreme, 
                TTrophyCategory.EXTREME, lActivate);
    }   // Start //

    // ########################################
    // PRIVATE
    // ########################################

    private void OnTrophyCompleted(TTrophyCategory iCategory, int iId)
    {
        var lAnim = trophy.GetComponent<Animator>();

        // Builds the key from the category and the padded id; for example, BASIC with id 3 gives
        // "trophyBasic03".
        var lKey = "trophy" + iCategory.ToString()[0] + iCategory.ToString().Substring(1).ToLower() + iId.ToString("00");
        trophy.description.text = Localization.self[lKey];

        switch (iCategory)
        {
            case TTrophyCategory.BASIC:
                // iId arrives one-based from Award, hence the -1 for the sprite index.
                trophy.icon.sprite = Cache.self.sprites.trophiesBasic[iId-1];
                break;
            case TTrophyCategory.ADVANCED:
                trophy.icon.sprite = Cache.self.sprites.trophiesAdvanced[iId - 1];
                break;
            case TTrophyCategory.EXTREME:
                trophy.icon.sprite = Cache.self.sprites.trophiesExtreme[iId - 1];
                break;
        }   // switch //
        
        lAnim.SetTrigger("show");


        switch (iCategory)
        {
            case TTrophyCategory.BASIC:
                // Leaves on the first unawarded trophy, so the next tier starts only when this one
                // is complete.
                foreach (var lTrophy in mTrophiesBasic) if (!lTrophy.Awarded) return;
                foreach (var lTrophy in mTrophiesAdvanced) if (!lTrophy.Awarded) lTrophy.StartCounting();
                break;

            case TTrophyCategory.ADVANCED:
                foreach (var lTrophy in mTrophiesAdvanced) if (!lTrophy.Awarded) return;
                foreach (var lTrophy in mTrophiesExtreme) if (!lTrophy.Awarded) lTrophy.StartCounting();
                break;    

            case TTrophyCategory.EXTREME:
                break;
        }   // switch //
    }   // OnTrophyCompleted //

    private bool InitializeTrophies(out TrophyAbstract[] iTrophies, int iSettingsMask, 
        TTrophyCategory iCategory, bool iActivate)
    {
        var lResult = true;
        // Includes inactive children.
        iTrophies   = transform.Find(iCategory.ToString()).GetComponentsInChildren<TrophyAbstract>(true);

        for (int ii = 0; ii < iTrophies.Length; ii++)
        {
            // Init returns true for trophies already awarded. Only the others clear the result
            // and, if the tier is active, start counting.
            if (!iTrophies[ii].Init(iCategory, iSettingsMask, OnTrophyCompleted))
            {
                lResult = false;

                if (iActivate)
                {
                    iTrophies[ii].StartCounting();
                }
            }   // iff //
        }   // for //

        return lResult;
    }   // InitializeTrophies //
}   // Trophies //
