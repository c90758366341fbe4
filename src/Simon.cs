/*
 * Runs a colour-memory round on top of the match game. mCount quests show colours, between 3 and 7
 * of them, and each ComboUp from Player is checked against the next colour in mTable. A full
 * correct run pays a reward and lengthens the next sequence. A full run of all 7 starts bomb mode.
 * A wrong colour spawns a trap and shortens the sequence. Nothing reacts until activationLevel
 * level-ups have passed. CoSwap hides the panel, rerolls the colours and brings the panel back,
 * while mSwapping ignores input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Simon : MonoBehaviour {

    public GameObject   questPrefab;
    public GameObject   pointerPrefab;
    public Animator     bombModeTop;
    public Animator     bombModeBottom;
    public Text         text;
    public int          activationLevel = 3;

    private List<int> mTable        = new List<int>();
    private Quest[] mQuests         = null;
    private Pointer mPointer        = null;
    private int     mCount          = 3;
    /// <summary>
    /// Position in mTable of the colour expected next.
    /// </summary>
    private int     mSelected       = 0;
    /// <summary>
    /// Counts this object's own level-up events starting from 1, not Player's level.
    /// </summary>
    private int     mLevel          = 1;
    private bool    mSwapping       = false;

    // ########################################
    // MonoBehaviour
    // ########################################

    void Start ()
    {
        var lObject     = Instantiate(pointerPrefab.gameObject);
        lObject.transform.SetParent(this.transform, false);
        mPointer        = lObject.GetComponent<Pointer>();
        // Seven slots: the 7-quest cap that OnQuest and GenerateColors read as mQuests.Length.
        mQuests         = new Quest[7];

        for (int ii = 0; ii < mQuests.Length; ii++)
        {
            lObject = Instantiate(questPrefab.gameObject);
            lObject.transform.SetParent(this.transform);
            lObject.transform.localPosition = new Vector3(ii * 1.6f, 0f, 0f);
            mQuests[ii] = lObject.GetComponent<Quest>();
        }   // for //

        mCount = 3;
        GenerateColors();
        // The label's text acts as a localization key and is replaced by the translation.
        text.text = Localization.self[text.text];
        Player.self.ComboUp += OnQuest;
        Player.self.LeveledUp += OnLevelUp;
    }   // Start //

    public void OnQuest(int iCombo)
    {
        if (mSwapping || Player.self.IsBombMode || mLevel < activationLevel)
        {
            return;
        }   // iff //
        
        // A mismatch anywhere in the sequence resets the whole round.
        if (Player.self.SelectedType != mTable[mSelected])
        {
            ResetSequence(iCombo);
            return;
        }   // iff //

        mQuests[mSelected++].Hide();

        if (mSelected != mCount)
        {
            mPointer.Move(mSelected);
        }
        else
        {
            // Seven quests means 7 is both the cap and the bomb-mode trigger.
            if (mCount < mQuests.Length)
            {
                CollectReward();
            }
            else
            {
                StartBombMode();
            }
        }
    }   // OnQuest //

    // ########################################
    // PRIVATE
    // ########################################

    private void OnLevelUp(int iLevel)
    {
        // Exact equality makes the panel rise once only.
        if (++mLevel == activationLevel)
        {
            StartCoroutine(CoActivate());
        }
    }   // OnLevelUp //

    private void CollectReward()
    {
        // Integer division: mCount 3 gives 1, 5 gives 1 and 6 gives 2. With 3, the call is
        // CollectReward(1, 1).
        var lReward = Mathf.FloorToInt(mCount / 3);
        Player.self.CollectReward(mCount-2, lReward);
        StartCoroutine(CoSwap(true));
        // Runs before CoSwap reaches GenerateColors, so the next sequence is one longer.
        mCount++;
    }   // CollectReward //

    private void StartBombMode()
    {
        // mCount stays at 7, so after bomb mode the next sequence is full length again.
        Player.self.Refill();
        Player.self.Fuel = Setup.self.fuel;
        Player.self.CollectReward(5, 0);
        Rotor.self.ClearBoosts();

        for (int ii = 0; ii < mQuests.Length; ii++)
        {
            mQuests[ii].Shake(ii);
        }

        bombModeTop.gameObject.SetActive(true);
        bombModeTop.Play("power mode");
        bombModeBottom.gameObject.SetActive(true);
        bombModeBottom.Play("power mode");
        StartCoroutine(CoBombMode());
    }   // StartBombMode //

    private void ResetSequence(int iCombo)
    {
        Player.self.SpawnTrap(iCombo);
        // Never drops below three colours.
        mCount = Mathf.Max(3, mCount-1);
        StartCoroutine(CoSwap());
    }   // ResetSequence //

    private void GenerateColors()
    {
        mTable.Clear();

        for (int ii = 0; ii < mCount; ii++)
        {
            // Colours are drawn independently, so repeats are allowed.
            var lColor = UnityEngine.Random.Range(0, Player.self.EnabledColors);
            mTable.Add(lColor);
            mQuests[ii].Show(lColor);
        }   // for //

        for (int ii = mCount; ii < mQuests.Length; ii++)
        {
            // Slots beyond the current length are masked.
            mQuests[ii].Mask();
        }   // for //

        mSelected = 0;
    }   // GenerateColors //

    private IEnumerator CoActivate()
    {
        var lPos1 = this.transform.position;
        var lPos2 = lPos1 + Vector3.up;
        float lDuration = 0.25f; 

        // Input is ignored while the panel rises.
        mSwapping = true;
        
        for (float lTime = 0; lTime < lDuration; lTime += Time.deltaTime)
        {
            this.transform.position = Vector3.Lerp(lPos1, lPos2, lTime / lDuration);
            yield return new WaitForEndOfFrame();
        }   // for //

        this.transform.position = lPos2;
        mSwapping = false;
    }   // CoActivate //

	private IEnumerator CoSwap(bool iReward = false)
    {
        var lPos1 = this.transform.position;
        var lPos2 = lPos1 + Vector3.down;
        float lDuration = 0.25f;

        mSwapping = true;
        mPointer.Move(0);

        for (float lTime = 0; lTime < lDuration; lTime += Time.deltaTime)
        {
            this.transform.position = Vector3.Lerp(lPos1, lPos2, lTime / lDuration);
            yield return new WaitForEndOfFrame();
        }   // for //

        this.transform.position = lPos2;

        // The reward text shows only after a reward and only while the game is not over.
        if (iReward && !Player.self.IsGameOver)
        {
            text.GetComponent<Animator>().Play("text");
            yield return new WaitForSeconds(1f);
        }   // iff //

        text.GetComponent<Animator>().Play("default");
        // Colours are rerolled while the panel is out of view.
        GenerateColors();

        for (float lTime = 0; lTime < lDuration; lTime += Time.deltaTime)
        {
            this.transform.position = Vector3.Lerp(lPos2, lPos1, lTime / lDuration);
            yield return new WaitForEndOfFrame();
        }   // for //

        this.transform.position = lPos1;
        mSwapping = false;
    }   // CoSwap //

    private IEnumerator CoBombMode()
    {
        Player.self.IsBombMode = true;
        // Bomb mode lasts Setup.fuel seconds, with the hide animation 2 s before the end. For
        // example, fuel 14 gives 12 s plus 2 s.
        yield return new WaitForSeconds(Setup.self.fuel - 2f);
        bombModeTop.SetTrigger("hide");
        bombModeBottom.SetTrigger("hide");
        yield return new WaitForSeconds(2);
        bombModeTop.gameObject.SetActive(false);
        bombModeBottom.gameObject.SetActive(false);
        Player.self.IsBombMode = false;
        StartCoroutine(CoSwap());
    }   // CoBombMode //
}   // Simon //
