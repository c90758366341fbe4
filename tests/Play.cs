using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The scene, the singletons and the clock are shared.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the program does and records the Player's events; plays it through the pointer.
/// </summary>
public class Play
{
    public readonly List<string> events = new List<string>();

    /// <summary>
    /// iSettings is saved as the settings first; iRestart keeps what the last game saved.
    /// </summary>
    public Play(bool iGoal = false, string iSettings = null, bool iRestart = false)
    {
        Engine.Reset();
        if (!iRestart) PlayerPrefs.DeleteAll();
        if (iSettings != null) PlayerPrefs.SetString("settings", iSettings);
        Localization.self?.Load("en");
        UnityEngine.Random.InitState(7);
        Scene.Build(iGoal);
        Scene.Listen(events.Add);
        Engine.Run(3);
    }

    /// <summary>
    /// A visible front stone near the middle of the wheel, not yet taken.
    /// </summary>
    public static Rune Pick(Wheel iWheel)
    {
        return Pickable(iWheel).First();
    }

    private static IEnumerable<Rune> Pickable(Wheel iWheel)
    {
        return Scene.Front(iWheel).Where(r => !r.Selected && !r.Turning && Mathf.Abs(r.transform.position.y) < 2.5f);
    }

    public static void Tap(Rune iRune)
    {
        Scene.Tap(iRune.transform.position.x, iRune.transform.position.y);
    }

    /// <summary>
    /// Gives the stones one colour and taps them in turn.
    /// </summary>
    public static Rune[] Chain(int iType, params Rune[] iRunes)
    {
        foreach (var lRune in iRunes)
        {
            lRune.Type = iType;
            Tap(lRune);
        }
        return iRunes;
    }

    /// <summary>
    /// A match of one colour on the first three neighbouring open wheels, once the wheels have settled
    /// (every cleared wheel replaced, every open one in place with its stones shown); a wheel with no
    /// stone at hand is dragged round until one comes to the front.
    /// </summary>
    public Rune[] Match(int iType)
    {
        for (int ii = 0; ii < 600 && !Settled(); ii++) Engine.Frame();
        var lOpen = Scene.Wheels().Where(w => w.enabled).ToList();
        var lWheels = lOpen.Where((w, i) => i + 2 < lOpen.Count && lOpen[i + 2].index == w.index + 2).Select(w => lOpen.GetRange(lOpen.IndexOf(w), 3)).First();
        var lRunes = new List<Rune>();
        foreach (var lWheel in lWheels)
        {
            for (int ii = 0; ii < 30 && !Pickable(lWheel).Any(); ii++)
            {
                Scene.Drag(lWheel.transform.position.x, 0f, 1.5f);
                Engine.Run(0.1f);
            }
            lRunes.AddRange(Chain(iType, Pick(lWheel)));
        }
        return lRunes.ToArray();
    }

    private static bool Settled()
    {
        var lWheels = Scene.Wheels();
        return !Rotor.self.Replacing && lWheels.Count(w => w.enabled && !w.Replacing) == Rotor.self.ActiveWheels - lWheels.Count(w => w.Completed)
            && !lWheels.Any(w => w.enabled && w.GetComponentsInChildren<Rune>().Any(r => r.Turning));
    }

    /// <summary>
    /// Hides every stone of the wheel, as matches would, and lets the wheels settle.
    /// </summary>
    public static void Clear(Wheel iWheel)
    {
        foreach (var lRune in iWheel.GetComponentsInChildren<Rune>().Where(r => !r.Hidden)) lRune.Hide();
        Player.self.Refill();
        Engine.Run(4);
    }

    public static BoostAbstract Ride(Rune iRune, int iPrefab)
    {
        var lBoost = UnityEngine.Object.Instantiate(Player.self.boosts[iPrefab]);
        lBoost.transform.SetParent(iRune.transform, false);
        return iRune.Boost = lBoost.GetComponent<BoostAbstract>();
    }

    /// <summary>
    /// The wheel's turn about its axis, in degrees.
    /// </summary>
    public static float Angle(Wheel iWheel)
    {
        var lQ = iWheel.transform.localRotation;
        return 2f * MathF.Atan2(lQ.x, lQ.w) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Degrees a second, measured over 0.2 s.
    /// </summary>
    public static float Rate(Wheel iWheel)
    {
        var lAngle = Angle(iWheel);
        Engine.Run(0.2f);
        return (((Angle(iWheel) - lAngle) % 360f + 540f) % 360f - 180f) / 0.2f;
    }

    public static Quest[] Quests()
    {
        return UnityEngine.Object.FindObjectOfType<Simon>().GetComponentsInChildren<Quest>().OrderBy(q => q.transform.localPosition.x).ToArray();
    }

    /// <summary>
    /// How many slots of the sequence are shown.
    /// </summary>
    public static int Shown()
    {
        return Quests().Count(q => q.GetComponent<Renderer>().enabled);
    }

    /// <summary>
    /// The colour that the next match must have, read from the first quest not yet fulfilled.
    /// </summary>
    public static int Wanted()
    {
        var lNames = Cache.self.materials.ready.Select(m => m.name).ToList();
        return Quests().Where(q => q.GetComponent<Renderer>().enabled).Select(q => lNames.IndexOf(q.GetComponent<Renderer>().material.name)).First(i => i >= 0);
    }
}
