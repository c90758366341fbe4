// Stand-in for the Unity services the game's scripts call (not Unity): simulated Time, Debug, Application,
// PlayerPrefs kept in a file, Resources, JsonUtility, Renderer and Material, Sprite, Camera, Input, and the
// screen parts (Animator, UI Text and Image), which print their changes on the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static double sTime;
        public static float time => (float)sTime;
        /// <summary>
        /// Fixed at one sixtieth of a second, unlike Unity, where deltaTime is the measured,
        /// time-scaled length of the last frame; fixedDeltaTime is likewise fixed here but settable
        /// in Unity.
        /// </summary>
        public static float deltaTime => 1f / 60f;
        public static float fixedDeltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object iMessage) => Console.WriteLine(iMessage);
        public static void LogError(object iMessage) => Console.WriteLine("Error: " + iMessage);
    }

    public static class Application
    {
        public static string persistentDataPath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", AppDomain.CurrentDomain.FriendlyName);

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> sPrefs;
        private static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");

        private static Dictionary<string, string> Prefs => sPrefs ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        public static string GetString(string iKey) => Prefs.TryGetValue(iKey, out var lValue) ? lValue : "";
        public static void SetString(string iKey, string iValue) => Prefs[iKey] = iValue;

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            if (File.Exists(FilePath)) File.Delete(FilePath);
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string iText) { text = iText; }
        public string text { get; }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/PATH.json beside the program; null when it is missing.</summary>
        public static T Load<T>(string iPath) where T : Object
        {
            var lFile = Path.Combine(AppContext.BaseDirectory, "Resources", iPath + ".json");
            // Only a .json file read as a TextAsset: asking for any other type gives null here
            // through the as cast, while Unity loads sprites, prefabs and other assets of the
            // requested type.
            return File.Exists(lFile) ? new TextAsset(File.ReadAllText(lFile)) as T : null;
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions sOptions = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string iJson) => JsonSerializer.Deserialize<T>(iJson, sOptions);
        /// <summary>
        /// System.Text.Json also writes and reads public properties, which Unity's JsonUtility
        /// leaves out.
        /// </summary>
        public static string ToJson(object iObject) => JsonSerializer.Serialize(iObject, iObject.GetType(), sOptions);
    }

    public class Material : Object
    {
        public Color color = new Color(1f, 1f, 1f);
        internal Renderer mOwner;

        public Material() { }
        public Material(Material iSource) { name = iSource.name; color = iSource.color; }
    }

    public class Sprite : Object { }

    /// <summary>material and materials hand out the renderer's own copies, made on first use.</summary>
    public class Renderer : Component
    {
        private Material[] mMaterials = new Material[1];

        public bool enabled = true;

        public Material material
        {
            get => Own(0);
            set
            {
                mMaterials = (Material[])mMaterials.Clone();
                mMaterials[0] = value;
            }
        }

        public Material[] materials
        {
            get
            {
                for (int ii = 0; ii < mMaterials.Length; ii++) Own(ii);
                return (Material[])mMaterials.Clone();
            }
            set => mMaterials = (Material[])value.Clone();
        }

        private Material Own(int iIndex)
        {
            if (mMaterials[iIndex] != null && mMaterials[iIndex].mOwner != this)
            {
                mMaterials = (Material[])mMaterials.Clone();
                // The copy keeps the source's name, whereas Unity names a renderer's instanced
                // material with " (Instance)" appended.
                mMaterials[iIndex] = new Material(mMaterials[iIndex]) { mOwner = this };
            }
            return mMaterials[iIndex];
        }
    }

    public class Animator : Behaviour
    {
        private Dictionary<string, bool> mBools = new Dictionary<string, bool>();

        public void Play(string iState) => Show("Play " + iState);

        public void SetTrigger(string iName)
        {
            mBools[iName] = true;
            Show("SetTrigger " + iName);
        }

        public void SetBool(string iName, bool iValue)
        {
            mBools[iName] = iValue;
            Show("SetBool " + iName + " " + iValue);
        }

        public bool GetBool(string iName) => mBools.TryGetValue(iName, out var lValue) && lValue;

        private void Show(string iChange) => Console.WriteLine("[" + name + "] " + iChange);
    }

    /// <summary>Orthographic, orthographicSize world units half-height, the screen centred on its position.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public int pixelWidth = 1280;
        public int pixelHeight = 720;

        public static Camera main => Object.FindObjectOfType<Camera>();

        private float UnitsPerPixel => 2f * orthographicSize / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 iScreen) => transform.position + new Vector3(
            (iScreen.x - pixelWidth / 2f) * UnitsPerPixel, (iScreen.y - pixelHeight / 2f) * UnitsPerPixel, iScreen.z);

        public Vector3 WorldToScreenPoint(Vector3 iWorld)
        {
            var lOffset = iWorld - transform.position;
            return new Vector3(lOffset.x / UnitsPerPixel + pixelWidth / 2f, lOffset.y / UnitsPerPixel + pixelHeight / 2f, lOffset.z);
        }
    }

    /// <summary>The mouse, fed by Engine.Press, Move and Release.</summary>
    public static class Input
    {
        internal static bool sHeld, sDown, sUp, sDownNext, sUpNext;

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int iButton) => iButton == 0 && sDown;
        public static bool GetMouseButton(int iButton) => iButton == 0 && sHeld;
        public static bool GetMouseButtonUp(int iButton) => iButton == 0 && sUp;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        private string mText = "";

        public string text
        {
            get => mText;
            set
            {
                if (value != mText) Console.WriteLine("[" + name + "] \"" + value + "\"");
                mText = value;
            }
        }
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

// Named only in using lines: a namespace needs a type to exist.
namespace UnityEngine.EventSystems { internal static class Placeholder { } }
namespace UnityEngine.SceneManagement { internal static class Placeholder { } }
