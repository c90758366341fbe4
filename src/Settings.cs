/*
 * Serializable record of player options and progress. Defaults are version 8, "en", resolution 1,
 * right-handed, sound volume 100, music volume 0 and tutorial on.
 */
using System;

[Serializable]
public class Settings
{
	public ushort version = 8;

	public string language = "en";

	public uint resolution = 1u;

	public THandMode handMode = THandMode.RIGHT_HANDED;

	public ushort soundVolume = 100;

	public ushort musicVolume;

	public long lastAdTime;

	public bool tutorial = true;

	public int trophiesBasic;

	public int trophiesAdvanced;

	public int trophiesExtreme;

	public int trophiesCollector;

	public THiscore[] hiscores;

	public THiscore[] speedruns;
}
