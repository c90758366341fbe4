/*
 * Keeps a UI Text showing the translation of loc, with leading whitespace trimmed and tabs
 * removed, and refreshes it whenever Localization raises Changed.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class Localized : MonoBehaviour
{
	public string loc;
	private void Start()
	{
		OnLanguageChanged();
		// Localization.self must already exist when Start runs.
		Localization.self.Changed += OnLanguageChanged;
	}

	private void OnDestroy()
	{
		Localization.self.Changed -= OnLanguageChanged;
	}

	public void OnLanguage()
	{
		GetComponent<Text>().text = Localization.self[loc].TrimStart().Replace("\t", "");
	}

	public void OnLanguageChanged()
	{
		GetComponent<Text>().text = Localization.self[loc].TrimStart().Replace("\t", "");
	}
}
