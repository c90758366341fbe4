/*
 * Declares trophy categories and a completion callback, a serializable handedness setting, and a
 * high-score record pairing a score with an Int64 timestamp.
 */
using System;

public enum TTrophyCategory {
	BASIC, ADVANCED, EXTREME, COLLECTOR
}

public delegate void TrophyCompleted(TTrophyCategory iTrophy, Int32 iId);

[Serializable]
public enum THandMode {
	LEFT_HANDED,
	RIGHT_HANDED 
}

[Serializable]
public struct THiscore {
	public Int64 timestamp;
	public int score;
}
