using UnityEngine;

/// <summary>
/// Holds the settings for the whole game. Level adds it when the scene has none; the settings are read
/// from PlayerPrefs at start and written back when the application quits.
/// </summary>
public class Main : MonoBehaviour
{
    public static Main self;
    public Settings settings;

    void Awake()
    {
        self = this;
        var lJson = PlayerPrefs.GetString("settings");
        settings = lJson.Length > 0 ? JsonUtility.FromJson<Settings>(lJson) : new Settings();
        Localization.Register();
    }   // Awake //

    void OnApplicationQuit()
    {
        // Awarded trophies and the chosen options last until the next start.
        PlayerPrefs.SetString("settings", JsonUtility.ToJson(settings));
        PlayerPrefs.Save();
    }   // OnApplicationQuit //
}   // Main //
