/*
 * Lays out a row of Wheel objects, activates some of them, and later rearranges them as wheels are
 * taken out. Start creates Setup.self.wheelsMax wheels and sorts them by x. It then sends each
 * wheel to its start slot, with the first Setup.self.wheelsMin wheels active. The order of mWheels
 * is the on-screen order: slots below mActive are active, and completed wheels collect at the
 * tail. Block queues wheels, and a single CoBlock coroutine drains that queue. For each wheel it
 * moves the wheel out, shifts the wheels after it one slot left and puts it back in the last slot.
 * Awake publishes the static self, and Start needs Setup.self to exist already.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rotor : MonoBehaviour
{
    public static Rotor self;
    public GameObject wheelPrefab;

    public float startX = 10f;
    public float leftX = -5.5f;
    public float rightX = 5.5f;
    public float deltax = 1.7f;
    public float border = 0.8f;

    /// <summary>
    /// Slots in left-to-right order; GetLeftWheel and GetRightWheel use a wheel's index directly as
    /// its slot here.
    /// </summary>
    private Wheel[] mWheels;
    /// <summary>
    /// Number of active wheels, held in slots 0 to mActive-1; starts at wheelsMin and only grows,
    /// through Unblock.
    /// </summary>
    private int mActive;
    /// <summary>
    /// Wheels retired as completed in goal mode; the shifting in CoBlock gathers them in the last
    /// slots.
    /// </summary>
    private int mCompleted;
    private bool mReplacing;
    /// <summary>
    /// Guards against a second CoBlock; while it is true, Block only enqueues.
    /// </summary>
    private bool mBlocking;
    private Queue<Wheel> mCollectedWheels = new Queue<Wheel>();

    public int      ActiveWheels    { get { return mActive; } }
    public int      InactiveWheels  { get { return Setup.self.wheelsMax - mActive; } }
    public int      RemainingWheels { get { return Setup.self.wheelsMax - mCompleted; } }
    public bool     Replacing       { get { return mReplacing; } }

    // ########################################
    // MonoBehaviour
    // ########################################

    void Awake()
    {
        self = this;
    }

    void Start()
    {
        CreateWheels();
        
        // Sorting by world x makes slot order match screen order, which the nearest, last and
        // neighbour lookups rely on.
        Array.Sort(mWheels, 
            delegate(Wheel lW1, Wheel lW2) 
            { return lW1.transform.position.x.CompareTo(lW2.transform.position.x); }
            );

        for (int ii = 0; ii < mWheels.Length; ii++)
        {
            // Only the first mActive slots start active.
            mWheels[ii].MoveToStart(ii, ii < mActive);
        }   // for //
    }   // Start //

    // ########################################
    // PUBLIC
    // ########################################

    public void Stop()
    {
        for (int ii = 0; ii < mActive; ii++)      
        {
            mWheels[ii].Stop(false);
        }   // for //
    }   // Stop //

    public void Hide()
    {
        StartCoroutine(CoHide());
    }   // Hide //

    public void Block(Wheel iWheel)
    {
        // StartCoroutine runs CoBlock up to its first wait before Enqueue runs, so the wheel is
        // still queued in time for the drain loop.
        if (!mBlocking)
        {
            StartCoroutine(CoBlock());
        }
        
        mCollectedWheels.Enqueue(iWheel);
    }   // Block //

    public void Unblock()
    {
        if (InactiveWheels > 0)
        {
            // Post-increment activates the first inactive slot and then counts it; nothing happens
            // once all wheelsMax slots are active.
            mWheels[mActive++].MoveToUnlocked();
        }
    }   // Unblock //

    public void Shake()
    {
        for (int ii = 0; ii < mWheels.Length; ii++)
        {
            mWheels[ii].Shake();
        }   // for //
    }   // Shake //

    public void Spin(float iTimeMin, float iTimeMax)
    {
        float lSpin;
        float lSpinMax = 0;

        for (int ii = 0; ii < mActive; ii++)
        {
            // Each active wheel gets its own random duration between iTimeMin and iTimeMax.
            lSpin = UnityEngine.Random.Range(iTimeMin, iTimeMax);

            if (lSpin > lSpinMax)
            {
                lSpinMax = lSpin;
            }   // iff //

            mWheels[ii].Spin(lSpin);
        }   // for //
    }   // Spin //

    public void Unmask()
    {
        for (int ii = 0; ii < mActive; ii++)
        {
            mWheels[ii].Unmask();
        }
    }   // Unmask //

    public Wheel GetNearestWheel(float x)
    {
        var lXDistMin   = 50f;
        var lXDist      = 0f;
        Wheel lResult   = null;

        // Skips the completed tail but includes inactive slots.
        for (int ii = 0; ii < mWheels.Length-mCompleted; ii++)
        {
            lXDist = Mathf.Abs(mWheels[ii].transform.position.x - x);

            if (lXDist < lXDistMin)
            {
                lResult = mWheels[ii];
                lXDistMin = lXDist;
            }   // iff //
        }   // for //

        // Matches only within half a spacing: with deltax 1.7, x must be within 0.85 of a wheel.
        return lXDistMin <= deltax / 2 ? lResult : null;
    }   // GetNearestWheel //

    public Wheel GetLastWheel(float x)
    {
        // The last working wheel sits in slot mActive-mCompleted-1. For example, with mActive 3
        // and mCompleted 0 this is slot 2. It is returned only if x is no nearer the first
        // inactive slot or the slot to its left.
        float delta = Mathf.Abs(mWheels[mActive - mCompleted - 1].transform.position.x - x);
        if (mActive < mWheels.Length && delta > Mathf.Abs(mWheels[mActive].transform.position.x - x))
        {
            return null;
        }
        if (RemainingWheels > 1 && delta > Mathf.Abs(mWheels[mActive - mCompleted - 2].transform.position.x - x))
        {
            return null;
        }
        return mWheels[mActive - mCompleted - 1];
    }   // GetLastWheel //

    public Wheel GetLeftWheel(Wheel iWheel)
    {
        return iWheel.index > 0 ? mWheels[iWheel.index-1] : null;
    }   // GetLeftWheel //

    public Wheel GetRightWheel(Wheel iWheel)
    {
        // A right neighbour must still be within the active, non-completed range.
        return iWheel.index < mActive-mCompleted-1 ? mWheels[iWheel.index+1] : null;
    }   // GetRightWheel //

    public Wheel GetRandomWheel()
    {
        Wheel lResult;
        do
        {
            // Draws again until it hits an enabled wheel that is not being replaced.
            lResult = mWheels[UnityEngine.Random.Range(0, mActive-mCompleted)];
        }
        while (!lResult.enabled || lResult.Replacing);
        
        return lResult;
    }   // GetRandomWheel //

    public void ClearBoosts()
    {
        for (int ii = 0; ii < mActive; ii++)
        {
            mWheels[ii].ClearBoosts();
        }   // for //
    }   // ClearBoosts //

    // ########################################
    // PRIVATE
    // ########################################

    IEnumerator CoHide()
    {
        for (int ii = 0; ii < mWheels.Length; ii++)
        {
            mWheels[ii].MoveOutOfScreen(ii);
            // Staggers the exit of wheels by 0.1 s each.
            yield return new WaitForSeconds(0.1f);
        }   // for //
    }   // CoHide //

    IEnumerator CoBlock()
    {
        mBlocking = mReplacing = true;

        // The short wait lets Block calls made at nearly the same time join this drain.
        yield return new WaitForSeconds(0.1f);

        while (mCollectedWheels.Count > 0)
        {
            var lPop = mCollectedWheels.Dequeue();
            var lTmp = lPop;
            lPop.MoveOutOfScreen(mWheels.Length - 1);
            yield return new WaitForSeconds(0.5f);

            for (int ii = 0; ii < mWheels.Length - 1; ii++)
            {
                if (lTmp == mWheels[ii])
                {
                    lTmp = mWheels[ii + 1];
                    mWheels[ii] = lTmp;
                    // The flag is true only for the wheel that lands in the last active slot.
                    lTmp.MoveToReplace(ii, ii == mActive - 1);
                    yield return new WaitForSeconds(0.1f);
                }
            }

            mWheels[mWheels.Length - 1] = lPop;

            // In goal mode, once every wheel is unlocked, the removed wheel is retired instead of
            // returning, which lowers RemainingWheels.
            if (Setup.self.goal && InactiveWheels == 0)
            {
                lPop.Completed = true;
                mCompleted++;
            }
            else
            {
                // The wheel comes back active only if every slot is active.
                lPop.MoveToStart(mWheels.Length - 1, mWheels.Length == mActive);
            }
            
            // Cleared after the first wheel is placed back and not set again while the queue
            // drains.
            mReplacing = false;
            yield return new WaitForSeconds(1f);

            if (!lPop.Completed)
            {
                // A UFO spawns only for wheels that return, one second after placement.
                Player.self.SpawnUfo();
            }
        }   // while //

        mBlocking = false;
        // Victory is checked once, after the queue is empty.
        Player.self.VictoryCondition();
    }   // CoBlock //

    void CreateWheels()
    {
        mActive     = Setup.self.wheelsMin;
        mWheels     = new Wheel[Setup.self.wheelsMax];

        GameObject  lWheel;

        for (int ii = 0; ii < mWheels.Length; ii++)
        {
            lWheel = Instantiate(wheelPrefab);
            lWheel.transform.SetParent(this.transform);
            // Initial x values are startX + ii·deltax, for example 10, 11.7, 13.4 with the
            // defaults.
            lWheel.transform.localPosition = new Vector3(startX + ii * deltax, 0, 0);
            
            lWheel.transform.rotation =
                Quaternion.Euler(new Vector3(270, 0f, 0f));
            mWheels[ii] = lWheel.GetComponent<Wheel>();
        }   //for//
    }   // CreateWheels //
}   // Rotor //
