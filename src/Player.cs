using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rules of a game. Reads the pointer, chains stones of one colour across neighbouring wheels, keeps
/// energy, health, combo and level, and raises the events that Simon, the tutorial and the trophies
/// listen to.
/// </summary>
public class Player : MonoBehaviour
{
    public static Player self;
    public GameObject[] boosts;

    private List<Rune> mChain       = new List<Rune>();
    private int     mLevel          = 1;
    private int     mHealth;
    private int     mCombo;
    private float   mEnergy;
    private bool    mPaused;
    private bool    mGameOver;
    private Wheel   mPressWheel;
    private Vector3 mPressPoint;
    private Vector3 mPressScreen;
    private bool    mDragging;

    public int      Level           { get { return mLevel; } }
    public bool     Paused          { get { return mPaused; } }
    public bool     IsGameOver      { get { return mGameOver; } }
    public bool     IsBombMode      { get; set; }
    public float    Fuel            { get; set; }
    public int      SelectedType    { get; private set; }
    public int      EnabledColors   { get { return Mathf.Min(2 + mLevel, Cache.self.materials.ready.Length); } }

    public event GenericHandler SelectStone;
    public event GenericHandler InvalidStone;
    public event GenericHandler ClearStones;
    public event GenericHandler WheelCompleted;
    public event GenericHandler GameOver;
    public event ScoreHandler   ComboUp;
    public event ScoreHandler   LeveledUp;
    public event ScoreHandler   LifeLost;
    public event ScoreHandler   ScoreUpdated;
    public event ScoreHandler   SimonUp;
    public event BoostHandler   BoostActivated;

    // ########################################
    // MonoBehaviour
    // ########################################

    void Awake()
    {
        self = this;
    }   // Awake //

    void Start()
    {
        mHealth = Setup.self.healthStart;
        Refill();
    }   // Start //

    void Update()
    {
        if (mPaused || mGameOver)
        {
            return;
        }   // iff //

        mEnergy -= Time.deltaTime;

        if (mEnergy <= 0)
        {
            LoseLife();
            return;
        }   // iff //

        var lPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        if (Input.GetMouseButtonDown(0))
        {
            mPressPoint     = lPoint;
            mPressScreen    = Input.mousePosition;
            mDragging       = false;
            mPressWheel     = Rotor.self.GetNearestWheel(lPoint.x);

            if (mPressWheel == null)
            {
                mPressWheel = Rotor.self.GetLastWheel(lPoint.x);
            }   // iff //
        }   // iff //

        if (Input.GetMouseButton(0) && mPressWheel != null)
        {
            // A vertical move of more than 0.3 units turns the press into a drag of that wheel.
            if (!mDragging && Mathf.Abs(lPoint.y - mPressPoint.y) > 0.3f)
            {
                mDragging = true;
                mPressWheel.StartDragging();
            }   // iff //

            if (mDragging)
            {
                mPressWheel.DragAround(Input.mousePosition.y - mPressScreen.y);
            }   // iff //
        }   // iff //

        if (Input.GetMouseButtonUp(0) && mPressWheel != null)
        {
            if (mDragging)
            {
                mPressWheel.StopDragging();
            }
            else
            {
                Tap(mPressWheel, mPressPoint.y);
            }   // else //

            mPressWheel = null;
            mDragging   = false;
        }   // iff //
    }   // Update //

    void OnApplicationPause(bool iPaused)
    {
        mPaused = iPaused;
    }   // OnApplicationPause //

    // ########################################
    // PUBLIC
    // ########################################

    /// <summary>
    /// A wheel has been cleared: below Setup.levelMax the level rises and one more wheel opens.
    /// </summary>
    public void Wheel()
    {
        if (WheelCompleted != null)
        {
            WheelCompleted();
        }   // iff //

        if (mLevel < Setup.self.levelMax)
        {
            mLevel++;

            if (LeveledUp != null)
            {
                LeveledUp(mLevel);
            }   // iff //

            Rotor.self.Unblock();
        }   // iff //
    }   // Wheel //

    public void VictoryCondition()
    {
        if (Setup.self.goal && Rotor.self.RemainingWheels == 0)
        {
            EndGame();
        }   // iff //
    }   // VictoryCondition //

    /// <summary>
    /// Puts a random boost onto a random free stone.
    /// </summary>
    public void SpawnUfo()
    {
        if (mGameOver)
        {
            return;
        }   // iff //

        var lRune = Rotor.self.GetRandomWheel().GetRandomRune();

        if (lRune == null)
        {
            return;
        }   // iff //

        var lBoost = Instantiate(boosts[UnityEngine.Random.Range(0, boosts.Length)]);
        lBoost.transform.SetParent(lRune.transform, false);
        lRune.Boost = lBoost.GetComponent<BoostAbstract>();
    }   // SpawnUfo //

    public void CollectReward(int iSimon, int iReward)
    {
        mHealth = Mathf.Min(mHealth + iReward, Setup.self.healthMax);

        if (SimonUp != null)
        {
            SimonUp(iSimon);
        }   // iff //
    }   // CollectReward //

    public void Refill()
    {
        mEnergy = Setup.self.energy;
    }   // Refill //

    /// <summary>
    /// A missed sequence: one wheel turns the other way, all wheels spin, or one wheel hides its stones
    /// until Setup.boostTime has passed.
    /// </summary>
    public void SpawnTrap(int iCombo)
    {
        var lWheel = Rotor.self.GetRandomWheel();

        switch (UnityEngine.Random.Range(0, 3))
        {
            case 0:
                lWheel.Revert();
                break;
            case 1:
                Rotor.self.Spin(2, 2 + iCombo);
                break;
            default:
                lWheel.Mask();
                StartCoroutine(CoUnmask());
                break;
        }   // switch //
    }   // SpawnTrap //

    // ########################################
    // PRIVATE
    // ########################################

    /// <summary>
    /// Takes the stone under the tap into the chain, or rejects it.
    /// </summary>
    private void Tap(Wheel iWheel, float iY)
    {
        Rune lRune = null;

        if (mChain.Count > 0)
        {
            lRune = iWheel.GetNearestSimilarRune(iY, SelectedType);
        }   // iff //

        if (lRune == null)
        {
            lRune = iWheel.GetNearestRune(iY);
        }   // iff //

        if (lRune == null || lRune.Hidden || lRune.Selected || lRune.Turning || !lRune.Active)
        {
            return;
        }   // iff //

        if (mChain.Count > 0)
        {
            var lLast = mChain[mChain.Count - 1].Wheel;

            if (lRune.Type != SelectedType ||
                (lRune.Wheel != Rotor.self.GetLeftWheel(lLast) && lRune.Wheel != Rotor.self.GetRightWheel(lLast)))
            {
                lRune.Blink();
                mCombo = 0;

                if (InvalidStone != null)
                {
                    InvalidStone();
                }   // iff //

                return;
            }   // iff //
        }
        else
        {
            SelectedType = lRune.Type;
        }   // else //

        // Select fires the boost, which then destroys itself, so it is read first.
        var lBoost = lRune.Boost;
        var lFires = lBoost != null && lBoost.enabled;

        mChain.Add(lRune);
        lRune.Select(this, mChain.Count);

        if (SelectStone != null)
        {
            SelectStone();
        }   // iff //

        if (lFires && BoostActivated != null)
        {
            BoostActivated(lBoost);
        }   // iff //

        if (mChain.Count == 3)
        {
            Match();
        }   // iff //
    }   // Tap //

    private void Match()
    {
        mCombo++;

        if (ClearStones != null)
        {
            ClearStones();
        }   // iff //

        foreach (var lRune in mChain)
        {
            var lNeighbours = new Rune[] { lRune.Wheel.GetPreviousRune(lRune), lRune.Wheel.GetNextRune(lRune) };
            lRune.Hide();

            // In bomb mode each stone also blasts its same-colour ring neighbours, one Fuel each.
            foreach (var lNeighbour in lNeighbours)
            {
                if (IsBombMode && Fuel >= 1 && lNeighbour != null && !lNeighbour.Hidden)
                {
                    Fuel -= 1;
                    lNeighbour.Hide();
                }   // iff //
            }   // foreach //
        }   // foreach //

        if (ScoreUpdated != null)
        {
            ScoreUpdated(10 * mCombo);
        }   // iff //

        if (ComboUp != null)
        {
            ComboUp(mCombo);
        }   // iff //

        Refill();
        mChain.Clear();
    }   // Match //

    private void LoseLife()
    {
        mHealth--;
        mCombo = 0;

        if (LifeLost != null)
        {
            LifeLost(mHealth);
        }   // iff //

        // The last life ends the game instead: a shake would put the leaving wheels back.
        if (mHealth <= 0)
        {
            EndGame();
            return;
        }   // iff //

        Rotor.self.Shake();
        Refill();
    }   // LoseLife //

    private void EndGame()
    {
        mGameOver = true;
        Rotor.self.Stop();
        Rotor.self.Hide();

        if (GameOver != null)
        {
            GameOver();
        }   // iff //
    }   // EndGame //

    private IEnumerator CoUnmask()
    {
        yield return new WaitForSeconds(Setup.self.boostTime);
        Rotor.self.Unmask();
    }   // CoUnmask //
}   // Player //
