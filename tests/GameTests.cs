/*
 * xUnit checks of the game's rules. Every test starts with new Play. It drives play with Play's
 * helpers (Match, Pick, Chain, Ride, Clear) and with the simulated clock (Engine.Frame, Run and
 * Pause). It then asserts on three things: the event strings collected in Play.events, the wheels
 * listed by Scene.Wheels, and the singletons Player, Rotor, Main and Localization. An event string
 * is a name, sometimes followed by a number, such as "LifeLost 2" or "BoostActivated BoostStop".
 * Some tests build more than one Play. One of them calls Engine.Quit before a restart, so that it
 * can see which settings survive into the next start.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// What the game does, each part played from the start through the scene that the program builds.
/// </summary>
public class GameTests
{
    [Fact]
    public void StartBringsInThreeFullWheelsAndParksTheOthers()
    {
        new Play();
        Assert.Equal("en", Localization.self.Code);
        Assert.Equal("Stone Wheels", GameObject.Find("Title").GetComponent<Text>().text);
        var lWheels = Scene.Wheels();
        // Seven wheels in order; only the first three take part at the start.
        Assert.Equal(new[] { true, true, true, false, false, false, false }, lWheels.Select(w => w.enabled));
        // Each enabled wheel shows 16 stones, and a parked wheel shows none, so 48 stones are
        // visible in all.
        Assert.Equal(new[] { 16, 16, 16, 0, 0, 0, 0 }, lWheels.Select(w => w.GetComponentsInChildren<Rune>().Count(r => !r.Hidden)));
        Assert.Equal(3, Play.Shown());
        Assert.NotNull(GameObject.Find("Tutorial Right"));
    }

    [Fact]
    public void ThreeStonesOfOneColourOnNeighbouringWheelsMatch()
    {
        var lPlay = new Play();
        var lWheel = Scene.Wheels()[1];
        // The middle wheel is still at the start: its rate rounds to 0 at three decimals.
        Assert.Equal(0f, Play.Rate(lWheel), 3);
        var lRunes = lPlay.Match(2);
        // One match makes six events: a select for each of the three stones, then the clear, the
        // 10-point score and the first combo step.
        Assert.Equal(new[] { "SelectStone", "SelectStone", "SelectStone", "ClearStones", "ScoreUpdated 10", "ComboUp 1" }, lPlay.events);
        Assert.All(lRunes, r => Assert.True(r.Hidden));
        // With precision 1, the rate must round away from 0 at one decimal place, so its size is
        // at least 0.05: the match set the wheel turning.
        Assert.NotEqual(0f, Play.Rate(lWheel), 1);
    }

    [Fact]
    public void AStoneOfAnotherColourOrOnAnotherWheelBlinksAndResetsTheCombo()
    {
        var lPlay = new Play();
        lPlay.Match(0);
        var lWheels = Scene.Wheels();
        var lWrongColour = Play.Pick(lWheels[2]);
        Play.Chain(1, Play.Pick(lWheels[1]));
        Play.Chain(2, lWrongColour);
        Play.Chain(1, Play.Pick(lWheels[1]));
        // Match(0) adds six events, as in the test above, and the first Chain pick adds a seventh.
        // Skipping seven leaves the two rejections: the stone of another colour on wheel 2, then a
        // second stone on wheel 1, where the chain already has one.
        Assert.Equal(new[] { "InvalidStone", "InvalidStone" }, lPlay.events.Skip(7));
        // The rejected stone's second material is expected to be named "blue lit", so a blink
        // swaps that slot's material.
        Assert.Equal("blue lit", lWrongColour.GetComponent<Renderer>().materials[1].name);
        // The chain goes on to the left and back to the right.
        Play.Chain(1, Play.Pick(lWheels[0]), Play.Pick(lWheels[1]));
        // After the two rejections, the combo counts from 1 again rather than going on to 2.
        Assert.Equal("ComboUp 1", lPlay.events.Last());
    }

    [Fact]
    public void DraggingAWheelTurnsIt()
    {
        new Play();
        var lWheel = Scene.Wheels()[1];
        var lAngle = Play.Angle(lWheel);
        var lOther = Play.Angle(Scene.Wheels()[0]);
        // A world unit is 72 pixels, and a pixel turns the wheel a quarter of a degree.
        Scene.Drag(lWheel.transform.position.x, 0f, 1f);
        // Dragging one unit is 72 × 0.25 = 18 degrees, checked to two decimal places.
        Assert.Equal(18f, Play.Angle(lWheel) - lAngle, 2);
        // Only the dragged wheel turns; its neighbour keeps its exact angle.
        Assert.Equal(lOther, Play.Angle(Scene.Wheels()[0]));
    }

    [Fact]
    public void AClearedWheelLeavesTheLevelRisesAndAUfoBringsABoost()
    {
        var lPlay = new Play();
        var lWheel = Scene.Wheels()[0];
        Play.Clear(lWheel);
        // A cleared wheel gives exactly two events, and the level goes from 1 to 2.
        Assert.Equal(new[] { "WheelCompleted", "LeveledUp 2" }, lPlay.events);
        // One more wheel joins the three, so four are enabled.
        Assert.Equal(4, Scene.Wheels().Count(w => w.enabled));
        // The cleared wheel moves to index 6, the last of the seven slots.
        Assert.Equal(6, lWheel.index);
        // Across all wheels exactly one stone carries a boost after the clear.
        Assert.Single(Scene.Wheels().SelectMany(w => w.GetComponentsInChildren<Rune>()), r => r.Boost != null);
    }

    [Fact]
    public void ASelectedStonesBoostActsAndIsCountedUnlessItWasFouled()
    {
        // Both lower tiers awarded, so the boost trophy counts from the start.
        var lPlay = new Play(false, "{\"trophiesBasic\":3,\"trophiesAdvanced\":3}");
        var lWheels = Scene.Wheels();
        var lFouled = Play.Pick(lWheels[1]);
        Play.Ride(lFouled, 0);
        // Chain's first argument is the colour; the stone that was ridden is chained first on its
        // own, then in a chain of colour 0.
        Play.Chain(0, Play.Pick(lWheels[0]));
        Play.Chain(1, lFouled);
        Play.Chain(0, lFouled, Play.Pick(lWheels[2]));
        // Neither chain makes a BoostActivated event, and wheel 1 keeps a red channel of 1, as
        // white materials start.
        Assert.DoesNotContain(lPlay.events, e => e.StartsWith("BoostActivated"));
        Assert.Equal(1f, lWheels[1].GetComponent<Renderer>().material.color.r);

        var lRunes = new[] { Play.Pick(lWheels[0]), Play.Pick(lWheels[1]), Play.Pick(lWheels[2]) };
        Play.Ride(lRunes[0], 0);
        Play.Ride(lRunes[1], 1);
        Play.Chain(3, lRunes);
        // Ride's second arguments 0 and 1 line up with BoostStop then BoostSlow in the events, in
        // the order the stones were chained.
        Assert.Equal(new[] { "BoostActivated BoostStop", "BoostActivated BoostSlow" }, lPlay.events.Where(e => e.StartsWith("Boost")));
        // After the boosts, wheel 0's material shows a red channel of 0.5.
        Assert.Equal(0.5f, lWheels[0].GetComponent<Renderer>().material.color.r);
        // A boost that has acted is taken off its stone.
        Assert.True(lRunes[0].Boost == null);
        // The trophy fields are tested elsewhere with & 1 and start here at 3, so they hold bits;
        // 2 is the second extreme bit alone.
        Assert.Equal(2, Main.self.settings.trophiesExtreme);
    }

    [Fact]
    public void RunningOutOfEnergyCostsALifeAndTheLastOneEndsTheGame()
    {
        var lPlay = new Play();
        var lWheel = Scene.Wheels()[0];
        var lRest = lWheel.transform.localPosition;
        while (lPlay.events.Count == 0) Engine.Frame();
        // Letting time run with no match leads to the first loss, which leaves 2 lives.
        Assert.Equal("LifeLost 2", lPlay.events.Single());
        // The wheel moves away from its rest position while energy runs out.
        Assert.NotEqual(lRest, lWheel.transform.localPosition);
        Engine.Run(22f);
        // 22 more simulated seconds bring the last two losses and then GameOver, in that order.
        Assert.Equal(new[] { "LifeLost 2", "LifeLost 1", "LifeLost 0", "GameOver" }, lPlay.events);
        // At game over, every wheel, parked ones too, stands at or right of Rotor's startX.
        Assert.All(Scene.Wheels(), w => Assert.True(w.transform.position.x >= Rotor.self.startX));
        Assert.Null(GameObject.Find("Tutorial Right"));
    }

    [Fact]
    public void SimonPaysASequenceInOrderSetsATrapOnAMissAndStartsBombModeAfterSeven()
    {
        var lPlay = new Play();
        Play.Clear(Scene.Wheels()[0]);
        Play.Clear(Scene.Wheels()[0]);
        // Two clears reach level 3; three matches of the wanted colour then complete a Simon
        // sequence.
        for (int ii = 0; ii < 3; ii++) lPlay.Match(Play.Wanted());
        Assert.Contains("SimonUp 1", lPlay.events);
        Engine.Run(2f);
        // Two seconds later, four wheels are shown instead of the three at the start.
        Assert.Equal(4, Play.Shown());

        // The trap is over, and a masked wheel has all its stones back, after 6 s.
        lPlay.Match((Play.Wanted() + 1) % 5);
        Engine.Run(6f);
        // Six seconds after the miss, the count of shown wheels is back to 3.
        Assert.Equal(3, Play.Shown());

        // Five rounds of length 3 to 7 make 3 + 4 + 5 + 6 + 7 = 25 matches, with a two-second
        // pause after each round.
        for (int lCount = 3; lCount <= 7; lCount++)
        {
            for (int ii = 0; ii < lCount; ii++) lPlay.Match(Play.Wanted());
            Engine.Run(2f);
        }
        // The first SimonUp 1 comes before the miss. The five rounds then count 1 to 5, so the
        // miss made the count start again at 1.
        Assert.Equal(new[] { "SimonUp 1", "SimonUp 1", "SimonUp 2", "SimonUp 3", "SimonUp 4", "SimonUp 5" }, lPlay.events.Where(e => e.StartsWith("SimonUp")));
        Assert.True(Player.self.IsBombMode);

        // A stone's same-colour neighbours on its ring go with it, for one Fuel each.
        var lRunes = Scene.Wheels().Where(w => w.enabled).Take(3).SelectMany(w => w.GetComponentsInChildren<Rune>()).ToArray();
        foreach (var lRune in lRunes) lRune.Type = 4;
        var lVisible = lRunes.Count(r => !r.Hidden);
        lPlay.Match(4);
        // For example, with 48 visible, 3 matched and 40 left, 5 stones were blasted, and Fuel
        // must be 5 below Setup's fuel.
        var lBlasted = lVisible - 3 - lRunes.Count(r => !r.Hidden);
        Assert.True(lBlasted > 0);
        Assert.Equal(Setup.self.fuel - lBlasted, Player.self.Fuel);

        // Five rewards on three lives: health stops at five, so the next life lost leaves four.
        while (!lPlay.events.Last().StartsWith("LifeLost")) Engine.Frame();
        Assert.Equal("LifeLost 4", lPlay.events.First(e => e.StartsWith("LifeLost")));
    }

    [Fact]
    public void TrapsRevertSpinOrMaskAWheel()
    {
        var lPlay = new Play();
        lPlay.Match(0);
        var lSeen = new System.Collections.Generic.HashSet<string>();
        // At most 20 tries, stopping once all three trap kinds have been seen; Refill keeps energy
        // from ending the game meanwhile.
        for (int ii = 0; ii < 20 && lSeen.Count < 3; ii++)
        {
            Player.self.Refill();
            var lWheels = Scene.Wheels().Where(w => w.enabled).ToArray();
            var lRates = lWheels.Select(Play.Rate).ToArray();
            var lHidden = lWheels.Select(w => w.GetComponentsInChildren<Rune>().Count(r => r.Hidden)).ToArray();
            Player.self.SpawnTrap(1);
            // A spinning wheel means a spin trap. Unchanged hidden counts mean a revert trap. Any
            // other change is a mask trap.
            if (lWheels.Any(w => w.Spinning))
            {
                Engine.Run(0.6f);
                // 0.6 s into a spin, some wheel turns at a rate above 300 in size, and 3 s later
                // none still spins.
                Assert.Contains(lWheels, w => Mathf.Abs(Play.Rate(w)) > 300f);
                Engine.Run(3f);
                Assert.All(lWheels, w => Assert.False(w.Spinning));
                lSeen.Add("spin");
            }
            else if (lWheels.Select(w => w.GetComponentsInChildren<Rune>().Count(r => r.Hidden)).SequenceEqual(lHidden))
            {
                Engine.Run(1.2f);
                // A negative product of the rate before and after means that wheel's direction
                // flipped within 1.2 s.
                Assert.Contains(Enumerable.Range(0, lWheels.Length), i => Play.Rate(lWheels[i]) * lRates[i] < 0);
                lSeen.Add("revert");
            }
            else
            {
                Engine.Run(2f);
                // Two seconds in, some wheel shows no stone that is neither hidden nor selected.
                Assert.Contains(lWheels, w => w.GetComponentsInChildren<Rune>().All(r => r.Hidden || r.Selected));
                Engine.Run(4f);
                // Six seconds after the trap, no stone on any enabled wheel is hidden.
                Assert.All(lWheels, w => Assert.DoesNotContain(w.GetComponentsInChildren<Rune>(), r => r.Hidden));
                lSeen.Add("mask");
            }
        }
        Assert.Equal(3, lSeen.Count);

        // A match while the stones come back, as a mask ends, still counts toward clearing the wheel.
        Rotor.self.Unmask();
        Engine.Run(1.2f);
        var lOpen = Scene.Wheels().Where(w => w.enabled).ToArray();
        Play.Chain(0, Play.Pick(lOpen[0]), Play.Pick(lOpen[1]), Play.Pick(lOpen[2]));
        Engine.Run(0.5f);
        Play.Clear(lOpen[0]);
        Assert.Contains("WheelCompleted", lPlay.events);
    }

    [Fact]
    public void TrophiesAreAwardedInTiersShownAndKeptForTheNextStart()
    {
        var lPlay = new Play();
        var lPopup = GameObject.Find("Trophy").GetComponent<GameTrophy>();
        lPlay.Match(0);
        // The first match awards the first basic trophy and fills the popup's text, icon and show
        // flag.
        Assert.Equal(1, Main.self.settings.trophiesBasic);
        Assert.Equal("First match", lPopup.description.text);
        Assert.Equal("basic 1", lPopup.icon.sprite.name);
        Assert.True(lPopup.GetComponent<Animator>().GetBool("show"));
        Play.Clear(Scene.Wheels()[0]);
        // A clear with the basic tier unfinished awards no advanced trophy.
        Assert.Equal(0, Main.self.settings.trophiesAdvanced);

        // 10 and 20 points make the last basic trophy; the advanced tier starts counting, and a cleared
        // wheel and level 3 make both advanced ones.
        lPlay.Match(1);
        // 3 means both basic bits are set.
        Assert.Equal(3, Main.self.settings.trophiesBasic);
        Play.Clear(Scene.Wheels().First(w => w.enabled));
        Assert.Equal(3, Main.self.settings.trophiesAdvanced);
        Assert.Equal("Reach level 3", lPopup.description.text);
        Assert.Equal("advanced 2", lPopup.icon.sprite.name);

        Engine.Quit();
        // Restarting after Engine.Quit keeps the awarded trophies.
        lPlay = new Play(iRestart: true);
        Assert.True(GameObject.Find("TrophyMatch").GetComponent<TrophyMatch>().Awarded);
        lPlay.Match(0);
        // A match after the restart leaves the popup empty, since that trophy is already held.
        Assert.Equal("", GameObject.Find("Trophy").GetComponent<GameTrophy>().description.text);
        Assert.Equal(3, Main.self.settings.trophiesAdvanced);

        // With repeat 2, two matches in a row that each clear a wheel make the wheel trophy.
        lPlay = new Play(false, "{\"trophiesBasic\":3}");
        // Both loops hide every visible stone but the one Match will pick, so each match clears a
        // wheel.
        GameObject.Find("TrophyWheel").GetComponent<TrophyWheel>().repeat = 2;
        for (int ii = 0; ii < 2; ii++)
        {
            var lWheel = Scene.Wheels().First(w => w.enabled);
            var lKeep = Play.Pick(lWheel);
            foreach (var lRune in lWheel.GetComponentsInChildren<Rune>().Where(r => !r.Hidden && r != lKeep)) lRune.Hide();
            lPlay.Match(ii);
        }
        // Only bit 1 is checked: the wheel trophy among the advanced ones.
        Assert.Equal(1, Main.self.settings.trophiesAdvanced & 1);
    }

    [Fact]
    public void TheTutorialFollowsThePlayerAndTheHandMode()
    {
        var lPlay = new Play();
        var lAnimator = GameObject.Find("Tutorial Right").GetComponent<Animator>();
        var lWheels = Scene.Wheels();
        Play.Chain(0, Play.Pick(lWheels[0]));
        Assert.True(lAnimator.GetBool("Tutorial 02"));
        Play.Chain(0, Play.Pick(lWheels[1]));
        Assert.True(lAnimator.GetBool("Tutorial 03"));
        Play.Chain(1, Play.Pick(lWheels[0]));
        Assert.True(lAnimator.GetBool("Tutorial 04"));
        GameObject.Find("TutInit").SendMessage("TutorialOff");
        Assert.Null(GameObject.Find("Tutorial Right"));

        // An invalid stone before the second one: the error hint shows once and does not come back later.
        new Play();
        lAnimator = GameObject.Find("Tutorial Right").GetComponent<Animator>();
        lWheels = Scene.Wheels();
        // The first wheel-2 stone is rejected after wheel 0, so step 03 shows and step 04 never
        // does.
        Play.Chain(0, Play.Pick(lWheels[0]), Play.Pick(lWheels[2]), Play.Pick(lWheels[1]), Play.Pick(lWheels[2]));
        Assert.True(lAnimator.GetBool("Tutorial 03"));
        Assert.False(lAnimator.GetBool("Tutorial 04"));
        // The second chain has only an invalid stone after the first, so the error step 05 shows,
        // and 04 stays off.
        Play.Chain(1, Play.Pick(lWheels[0]), Play.Pick(lWheels[2]));
        Assert.True(lAnimator.GetBool("Tutorial 05"));
        Assert.False(lAnimator.GetBool("Tutorial 04"));

        // handMode 0 shows the left-hand tutorial in place of the right.
        new Play(false, "{\"handMode\":0}");
        Assert.NotNull(GameObject.Find("Tutorial Left"));
        Assert.Null(GameObject.Find("Tutorial Right"));
        new Play(false, "{\"tutorial\":false}");
        Assert.Null(GameObject.Find("Tutorial Right"));
    }

    [Fact]
    public void TextsComeInEnglishAndSlovak()
    {
        new Play();
        // Key from a category named ADVANCED or Advanced with id 1: "trophy" + "A" + "dvanced" +
        // "02" gives trophyAdvanced02.
        var lKeys = new[] { "titleName", "simonBonus" }.Concat(UnityEngine.Object.FindObjectOfType<Trophies>().GetComponentsInChildren<TrophyAbstract>()
            .Select(t => "trophy" + t.Category.ToString()[0] + t.Category.ToString().Substring(1).ToLower() + (t.id + 1).ToString("00")));
        Assert.True(Localization.self.Load("sk"));
        Assert.Equal("Kamenné kolesá", GameObject.Find("Title").GetComponent<Text>().text);
        // A key with no text would come back unchanged, so every key checked here has a Slovak
        // entry.
        Assert.All(lKeys, k => Assert.NotEqual(k, Localization.self[k]));
        // An unknown code fails and leaves Slovak in place.
        Assert.False(Localization.self.Load("xx"));
        Assert.Equal("sk", Localization.self.Code);
        // A missing key comes back as the key itself.
        Assert.Equal("noSuchKey", Localization.self["noSuchKey"]);
        Assert.True(Localization.self.Load("en"));
        Assert.All(lKeys, k => Assert.NotEqual(k, Localization.self[k]));
        Assert.Equal("Stone Wheels", GameObject.Find("Title").GetComponent<Text>().text);
    }

    [Fact]
    public void PauseStopsTheWheelsAndTheEnergyClock()
    {
        var lPlay = new Play();
        lPlay.Match(0);
        var lWheel = Scene.Wheels()[0];
        Engine.Pause(true);
        // Pausing sets the wheel's rate to exactly 0.
        Assert.Equal(0f, Play.Rate(lWheel));
        Engine.Run(12f);
        // Twelve paused seconds cost no life, although 22 s take every life when play runs.
        Assert.DoesNotContain(lPlay.events, e => e.StartsWith("LifeLost"));
        Engine.Pause(false);
        // As in the match test, precision 1 demands a rate of size 0.05 or more after the pause
        // ends.
        Assert.NotEqual(0f, Play.Rate(lWheel), 1);
    }

    [Fact]
    public void InGoalModeClearingEveryWheelEndsTheGame()
    {
        var lPlay = new Play(true);
        // Play's first argument true gives ten wheels to clear: nine clears do not end the game.
        for (int ii = 0; ii < 9; ii++) Play.Clear(Scene.Wheels().First(w => w.enabled));
        Assert.DoesNotContain("GameOver", lPlay.events);
        // The tenth clear leaves no wheels and makes GameOver the last event.
        Play.Clear(Scene.Wheels().First(w => w.enabled));
        Assert.Equal(0, Rotor.self.RemainingWheels);
        Assert.Equal("GameOver", lPlay.events.Last());
    }
}
