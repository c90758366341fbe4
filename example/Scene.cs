using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part of the game: builds what the scene would hold, with the inspector values a scene
/// would have (placeholder materials and sprites stand in for the art), and turns world points into
/// pointer input. The start and the tests both use it.
/// </summary>
public static class Scene
{
    private static readonly string[] sColors = { "red", "green", "blue", "yellow", "purple" };

    public static void Build(bool iGoal)
    {
        new GameObject("Level").AddComponent<Level>();
        new GameObject("Setup").AddComponent<Setup>().goal = iGoal;

        var lCache = new GameObject("Cache").AddComponent<Cache>();
        lCache.materials.ready = sColors.Select(c => new Material { name = c }).ToArray();
        lCache.materials.selected = sColors.Select(c => new Material { name = c + " lit" }).ToArray();
        lCache.sprites.trophiesBasic = Sprites("basic");
        lCache.sprites.trophiesAdvanced = Sprites("advanced");
        lCache.sprites.trophiesExtreme = Sprites("extreme");

        var lStop = Engine.Prefab("BoostStop").AddComponent<BoostStop>();
        var lSlow = Engine.Prefab("BoostSlow").AddComponent<BoostSlow>();
        new GameObject("Player").AddComponent<Player>().boosts = new[] { lStop.gameObject, lSlow.gameObject };

        var lRune = Engine.Prefab("Rune");
        lRune.AddComponent<Renderer>().materials = new[] { new Material { name = "stone" }, lCache.materials.ready[0] };
        lRune.AddComponent<Rune>();
        var lWheel = Engine.Prefab("Wheel");
        lWheel.AddComponent<Renderer>().material = new Material { name = "wheel" };
        lWheel.AddComponent<Wheel>().rune = lRune;
        new GameObject("Rotor").AddComponent<Rotor>().wheelPrefab = lWheel;

        var lQuest = Engine.Prefab("Quest");
        lQuest.AddComponent<Renderer>();
        lQuest.AddComponent<Quest>();
        var lPointer = Engine.Prefab("Pointer");
        lPointer.AddComponent<Pointer>();
        // Below the screen's bottom edge: Simon slides up into view at its activation level.
        var lSimon = new GameObject("Simon").AddComponent<Simon>();
        lSimon.transform.position = new Vector3(-4.8f, -5.6f, 0f);
        lSimon.questPrefab = lQuest;
        lSimon.pointerPrefab = lPointer;
        lSimon.bombModeTop = Inactive("Bomb Mode Top").AddComponent<Animator>();
        lSimon.bombModeBottom = Inactive("Bomb Mode Bottom").AddComponent<Animator>();
        lSimon.text = new GameObject("Simon Text").AddComponent<Text>();
        lSimon.text.gameObject.AddComponent<Animator>();
        lSimon.text.text = "simonBonus";

        var lTutInit = new GameObject("TutInit").AddComponent<TutInit>();
        lTutInit.tutorialLeftHanded = Inactive("Tutorial Left");
        lTutInit.tutorialRightHanded = Inactive("Tutorial Right");
        foreach (var lTutorial in new[] { lTutInit.tutorialLeftHanded, lTutInit.tutorialRightHanded })
        {
            lTutorial.AddComponent<Animator>();
            lTutorial.AddComponent<Tutorial>();
        }

        // BASIC: a first match, 30 points before a life is lost. ADVANCED: a cleared wheel, level 3.
        // EXTREME: a finished sequence, one stop and one slow boost.
        var lTrophies = new GameObject("Trophies").AddComponent<Trophies>();
        var lMatch = Trophy<TrophyMatch>(lTrophies, TTrophyCategory.BASIC, 0);
        lMatch.counter = lMatch.combo = 1;
        Trophy<TrophyScore>(lTrophies, TTrophyCategory.BASIC, 1).counter = 30;
        Trophy<TrophyWheel>(lTrophies, TTrophyCategory.ADVANCED, 0);
        Trophy<TrophyLevelUp>(lTrophies, TTrophyCategory.ADVANCED, 1).level = 3;
        Trophy<TrophySimon>(lTrophies, TTrophyCategory.EXTREME, 0);
        var lBoost = Trophy<TrophyBoost>(lTrophies, TTrophyCategory.EXTREME, 1);
        lBoost.type = new BoostAbstract[] { lStop, lSlow };
        lBoost.counter = lBoost.amount = new[] { 1, 1 };

        var lPopup = new GameObject("Trophy").AddComponent<GameTrophy>();
        lPopup.description = new GameObject("Trophy Description").AddComponent<Text>();
        lPopup.icon = new GameObject("Trophy Icon").AddComponent<Image>();

        new GameObject("Title").AddComponent<Localized>().loc = "titleName";
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0f, 0f, -10f);
    }   // Build //

    /// <summary>
    /// Hands each of the Player's events on as a line, e.g. "ComboUp 2".
    /// </summary>
    public static void Listen(Action<string> iReport)
    {
        var lPlayer = Player.self;
        lPlayer.SelectStone += () => iReport("SelectStone");
        lPlayer.InvalidStone += () => iReport("InvalidStone");
        lPlayer.ClearStones += () => iReport("ClearStones");
        lPlayer.WheelCompleted += () => iReport("WheelCompleted");
        lPlayer.GameOver += () => iReport("GameOver");
        lPlayer.ComboUp += i => iReport("ComboUp " + i);
        lPlayer.LeveledUp += i => iReport("LeveledUp " + i);
        lPlayer.LifeLost += i => iReport("LifeLost " + i);
        lPlayer.ScoreUpdated += i => iReport("ScoreUpdated " + i);
        lPlayer.SimonUp += i => iReport("SimonUp " + i);
        lPlayer.BoostActivated += b => iReport("BoostActivated " + b.GetType().Name);
    }   // Listen //

    /// <summary>
    /// A press and release at a world point.
    /// </summary>
    public static void Tap(float iX, float iY)
    {
        Engine.Press(Screen(iX, iY));
        Engine.Frame();
        Engine.Release();
        Engine.Frame();
    }   // Tap //

    /// <summary>
    /// A press at a world point, a move of iDY world units up or down, and a release.
    /// </summary>
    public static void Drag(float iX, float iY, float iDY)
    {
        Engine.Press(Screen(iX, iY));
        Engine.Frame();
        Engine.Move(Screen(iX, iY + iDY));
        Engine.Frame();
        Engine.Release();
        Engine.Frame();
    }   // Drag //

    /// <summary>
    /// The wheels from left to right, parked ones included.
    /// </summary>
    public static Wheel[] Wheels()
    {
        return Rotor.self.GetComponentsInChildren<Wheel>(true).OrderBy(w => w.index).ToArray();
    }   // Wheels //

    /// <summary>
    /// A wheel's visible stones that face the player, top first.
    /// </summary>
    public static Rune[] Front(Wheel iWheel)
    {
        return iWheel.GetComponentsInChildren<Rune>().Where(r => r.transform.position.z < 0 && !r.Hidden)
            .OrderByDescending(r => r.transform.position.y).ToArray();
    }   // Front //

    public static void Show()
    {
        Console.WriteLine("level " + Player.self.Level + (Player.self.IsGameOver ? ", game over" : "")
            + (Player.self.IsBombMode ? ", bomb mode" : ""));
        foreach (var lWheel in Wheels())
        {
            var lState = lWheel.Completed ? "completed" : lWheel.enabled ? "enabled" : "parked";
            Console.WriteLine("wheel " + lWheel.index + " x " + lWheel.transform.position.x.ToString("F2", CultureInfo.InvariantCulture) + " " + lState + ": "
                + string.Join(" ", Front(lWheel).Select(r => r.transform.position.y.ToString("F2", CultureInfo.InvariantCulture) + " "
                    + Cache.self.materials.ready[r.Type].name + (r.Selected ? " (selected)" : "")
                    + (r.Boost != null ? " (" + r.Boost.GetType().Name + ")" : "") + ",")));
        }
        Console.WriteLine("sequence: " + string.Join(", ", Rotor.FindObjectOfType<Simon>().GetComponentsInChildren<Quest>()
            .Select(q => q.GetComponent<Renderer>().enabled ? q.GetComponent<Renderer>().material.name : "-")));
    }   // Show //

    private static Vector3 Screen(float iX, float iY)
    {
        return Camera.main.WorldToScreenPoint(new Vector3(iX, iY, 0f));
    }   // Screen //

    private static Sprite[] Sprites(string iTier)
    {
        return new[] { new Sprite { name = iTier + " 1" }, new Sprite { name = iTier + " 2" } };
    }   // Sprites //

    private static GameObject Inactive(string iName)
    {
        var lObject = new GameObject(iName);
        lObject.SetActive(false);
        return lObject;
    }   // Inactive //

    private static T Trophy<T>(Trophies iTrophies, TTrophyCategory iCategory, int iId) where T : TrophyAbstract
    {
        var lTier = iTrophies.transform.Find(iCategory.ToString());
        if (lTier == null)
        {
            lTier = new GameObject(iCategory.ToString()).transform;
            lTier.SetParent(iTrophies.transform);
        }
        var lTrophy = new GameObject(typeof(T).Name).AddComponent<T>();
        lTrophy.transform.SetParent(lTier);
        lTrophy.id = iId;
        return lTrophy;
    }   // Trophy //
}   // Scene //
