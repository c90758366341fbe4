/*
 * Declares event callback signatures and a platform interface reporting its id, device size and
 * whether sound is muted.
 */
using UnityEngine;

public delegate void GenericHandler();
public delegate void ScoreHandler (int iScore);
public delegate void MessageHandler (string iText);
public delegate void BoostHandler (BoostAbstract iBoost);

// generic interface for target platform
interface IPlatform {
	string PlatformId();
	int DeviceSize();
	bool IsMutedSound();
}
