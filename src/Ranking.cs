/*
 * Keeps each stage's best score in PlayerPrefs under "StageRank" plus the map number, and sums
 * those scores per level and over all levels. Only a strictly higher score replaces the stored one
 * and reports a new record to Achievement.
 */
using UnityEngine;

public static class Ranking {

	public static int GetSingleStageRank (string mapNum) {
		return PlayerPrefs.GetInt("StageRank" + mapNum, 0);
	}

	public static void SetSingleStageRank (string mapNum, int score) {
		if (score <= GetSingleStageRank(mapNum)) {
			return;
		}
		PlayerPrefs.SetInt("StageRank" + mapNum, score);
		Achievement.CASE_NewRecord(1);
	}

	public static int getLevelScores (int level) {
		int sum = 0;
		for (int i = 0; i < MenuControl.StageMax; i++) {
			// The stage's map number is formatted to MapData.LevelLength before lookup, so the key
			// matches the string that callers pass to SetSingleStageRank.
			sum += GetSingleStageRank(MapData.FormatInt(MapData.GetMapNum(level, i), MapData.LevelLength));
		}
		return sum;
	}

	public static int getTotalScores () {
		int sum = 0;
		for (int i = 0; i < MenuControl.LevelMax; i++) {
			sum += getLevelScores(i);
		}
		return sum;
	}
}
