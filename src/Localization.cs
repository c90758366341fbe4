/*
 * Loads one language's key/value strings from a JSON TextAsset under Resources into a dictionary,
 * and serves them through an indexer that returns the key itself when no text is found. Register
 * creates the single instance. Its constructor loads the language saved in PlayerPrefs, or "en" if
 * none is saved, and quits the application if that load fails. Each successful Load saves the
 * code, sets the thread cultures for "sk" and "en", and raises Changed so listeners can refresh.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using UnityEngine;

[System.Serializable]
public class LocalizationItem
{
	public string key;
	public string value;
}

[System.Serializable]
public class LocalizationData
{
    public LocalizationItem[] items;
}

public class Localization
{
	private string mCode = "";

	private Dictionary<string, string> mText;

	public static Localization self { get; private set; }

	public string Code => mCode;

	public string this[string key]
	{
		get
		{
			// A missing key, or a table that was never loaded, returns the key unchanged, so
			// untranslated text shows its key.
			if (mText != null && mText.ContainsKey(key))
			{
				return mText[key];
			}
			return key;
		}
	}

	public event GenericHandler Changed;

	public static Localization Register()
	{
		if (self == null)
		{
			self = new Localization();
		}
		return self;
	}

	public bool Load(string iLanguageCode)
	{
		Debug.Log("Localization: " + iLanguageCode);
		// Asking for the current code again returns at once, with no PlayerPrefs write and no
		// Changed event.
		if (iLanguageCode == mCode)
		{
			return true;
		}
		string path = "locales." + iLanguageCode;
		TextAsset textAsset = Resources.Load<TextAsset>(path);
		if (!textAsset)
		{
			Debug.LogError("Failed to load localization file \"" + path + ".json\".");
			return false;
		}
		LocalizationData localizationData = JsonUtility.FromJson<LocalizationData>(textAsset.text);
		mText = new Dictionary<string, string>();
		for (int i = 0; i < localizationData.items.Length; i++)
		{
			// Add throws on a duplicate key, which leaves mText partly filled and mCode still set
			// to the old code.
			mText.Add(localizationData.items[i].key, localizationData.items[i].value);
		}
		mCode = iLanguageCode;
		PlayerPrefs.SetString("language", mCode);
		switch (iLanguageCode)
		{
		case "sk":
			Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("sk-SK");
			Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("sk-SK");
			break;
		case "en":
			Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
			Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
			break;
		}
		if (this.Changed != null)
		{
			this.Changed();
		}
		return true;
	}

	private Localization()
	{
		string lLanguage = PlayerPrefs.GetString("language");
		if (!Load((lLanguage.Length > 0) ? lLanguage : "en"))
		{
			Application.Quit();
		}
		Debug.Log("Application: " + mText["titleName"]);
	}
}
