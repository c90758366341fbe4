using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: builds the scene ("goal" for the goal-mode level), runs the frames and reads the player's
/// commands from standard input, one a line, printing the Player's events as they happen.
/// </summary>
public static class Program
{
    public static void Main(string[] iArgs)
    {
        Scene.Build(iArgs.Contains("goal"));
        Scene.Listen(Console.WriteLine);
        Engine.Frame();

        string lLine;
        while (!Engine.QuitRequested && (lLine = Console.ReadLine()) != null)
        {
            var lWords = lLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (lWords.Length == 0) continue;
            Console.WriteLine("> " + lLine.Trim());
            try
            {
                if (!Run(lWords)) break;
            }
            catch (Exception lException) when (lException is FormatException || lException is IndexOutOfRangeException)
            {
                Console.WriteLine("usage: tap X Y | drag X Y DY | wait SECONDS | show | pause | resume | lang CODE | click OBJECT METHOD | quit");
            }
        }
        Engine.Quit();
    }   // Main //

    private static bool Run(string[] iWords)
    {
        Func<int, float> lNumber = i => float.Parse(iWords[i], CultureInfo.InvariantCulture);
        switch (iWords[0])
        {
            case "tap": Scene.Tap(lNumber(1), lNumber(2)); break;
            case "drag": Scene.Drag(lNumber(1), lNumber(2), lNumber(3)); break;
            case "wait": Engine.Run(lNumber(1)); break;
            case "show": Scene.Show(); break;
            case "pause": Engine.Pause(true); break;
            case "resume": Engine.Pause(false); break;
            case "lang": Localization.self.Load(iWords[1]); break;
            case "click":
                var lObject = GameObject.Find(iWords[1]);
                if (lObject == null) Console.WriteLine("no object " + iWords[1]);
                else lObject.SendMessage(iWords[2]);
                break;
            case "quit": return false;
            default: throw new FormatException();
        }
        return true;
    }   // Run //
}   // Program //
