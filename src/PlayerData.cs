/*
 * Holds the game's settings and progress as static fields and copies them to and from PlayerPrefs.
 * The three flags are stored as 1 or 0 and read back as on unless 0 was stored. The stage count is
 * stored separately for each MenuControl.GameMode, under "StageNum" followed by the mode.
 */
using UnityEngine;

public static class PlayerData {

	public enum LanguageType { English, Japan, ChineseT }

	public static int LanguageNow = (int)LanguageType.English;

	public static bool BGMenable = true;
	public static bool Effectenable = true;
	public static bool TutorialEnable = true;

	public static int PlayerStageNum = 0;

	public static Vector2 DefaultScreenSize = new Vector2(960, 640);
	public static int ScreenType = 0;
	public static int ScreenWidth { get { return Screen.width; } }
	public static int ScreenHeight { get { return Screen.height; } }

	public static void getStageNum () {
		PlayerStageNum = PlayerPrefs.GetInt("StageNum" + MenuControl.GameMode, 0);
	}

	public static void setStageNum (int num) {
		// Progress only rises. With 5 stored, setStageNum(3) and setStageNum(5) change nothing,
		// while setStageNum(6) saves 6 and flushes PlayerPrefs.
		if (num <= PlayerStageNum) {
			return;
		}
		PlayerStageNum = num;
		PlayerPrefs.SetInt("StageNum" + MenuControl.GameMode, num);
		PlayerPrefs.Save();
	}

	public static void getDefault () {
		BGMenable = PlayerPrefs.GetInt("BGMenable", 1) == 1;
		Effectenable = PlayerPrefs.GetInt("Effectenable", 1) == 1;
		TutorialEnable = PlayerPrefs.GetInt("TutorialEnable", 1) == 1;
	}

	public static void setDefault () {
		PlayerPrefs.SetInt("BGMenable", BGMenable ? 1 : 0);
		PlayerPrefs.SetInt("Effectenable", Effectenable ? 1 : 0);
		PlayerPrefs.SetInt("TutorialEnable", TutorialEnable ? 1 : 0);
		PlayerPrefs.Save();
	}
}
