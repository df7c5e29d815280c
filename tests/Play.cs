// Starts the game's scenes with the example's builders, the engine and the game's statics fresh, and plays them.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

static class Play
{
	/// <summary>
	/// All engine output lands here, and Said searches it.
	/// </summary>
	public static List<string> Log = new List<string>();

	public static void Scene(string name, int level = 0, int stage = 0, int mode = MenuControl.Mode.normal)
	{
		// Statics outlive scene loads, so every one the scenes read is reset here. For the same
		// reason the tests run one at a time.
		Engine.Reset();
		Log.Clear();
		Engine.Output = Log.Add;
		Scenes.Register();
		// Set before the scene loads, so its scripts start from these values.
		MenuControl.LevelNow = level;
		MenuControl.StageNow = stage;
		MenuControl.GameMode = mode;
		MenuControl.ChangeMenuAniisFinished = true;
		MenuControl.PopUpMenuisShow = false;
		MenuControl.changeMenuState(2, -1, -1);
		PlayerData.BGMenable = PlayerData.Effectenable = true;
		PlayerData.TutorialEnable = false;
		PlayerData.PlayerStageNum = 0;
		MapData.Block = null;
		MapData.MAXDTimer = 10;
		MapMovement.isChangebyDistance = false;
		MapMovement.ChangeDistance = 18;
		StateControl.isGamePause = StateControl.isWin = false;
		WinLoseControl.isScoring = WinLoseControl.isShowPause = false;
		PlayerControl.isAcc = false;
		// Otherwise, tweens from an earlier scene would be carried into this one.
		iTween.tweens = new ArrayList();
		Achievement.LoadAchieve();
		Engine.LoadScene(name);
	}

	// A stage of MainGame, played until Melo sets off (no comic before it: not the first stage of a level).
	public static void Stage(int level, int stage, int mode = MenuControl.Mode.normal)
	{
		Scene("MainGame", level, stage, mode);
		// 3.5 seconds takes the stage to the point where Melo sets off.
		Wait(3.5f);
	}

	public static void Wait(float seconds) { Engine.Run(seconds); }

	// Runs frames until the condition holds, for at most the given seconds.
	public static bool Until(System.Func<bool> condition, float seconds)
	{
		// When seconds is zero or less, no frame runs and the condition is checked only once.
		for (float t = 0; t < seconds && !condition(); t += Engine.FrameTime) Engine.Frame();
		return condition();
	}

	public static void Tap(float x, float y) { Engine.Tap(x, y); }

	public static void Tap(GameObject g)
	{
		// Taps where the main camera draws the object; depth is ignored.
		Vector3 p = Camera.main.WorldToScreenPoint(g.transform.position);
		Tap(p.x, p.y);
	}

	// Presses, moves a third of the way, then on to the end, and lifts.
	public static void Drag(float fromX, float fromY, float toX, float toY)
	{
		Engine.Press(fromX, fromY, 0);
		Engine.Frame();
		Engine.Move(fromX + (toX - fromX) / 3, fromY + (toY - fromY) / 3, 0);
		Engine.Frame();
		Engine.Move(toX, toY, 0);
		Engine.Frame();
		Engine.Release(toX, toY, 0);
		Engine.Frame();
	}

	public static void Key(string name)
	{
		Engine.Key(name);
		// The frame lets the scene handle the key before the next step.
		Engine.Frame();
	}

	public static GameObject Object(string name) { return Engine.FindAny(name); }

	public static GameObject Block(int index) { return GameObject.Find(MapData.BlockName + MapData.BlockNamePlus + index); }

	public static float Turn(int index) { return Block(index).transform.eulerAngles.y; }

	// The number a DrawScoreFont drew on a row, read from its digits left to right.
	public static string Digits(string font, float z)
	{
		List<Transform> digits = new List<Transform>();
		foreach (Transform digit in Object(font + "Digits").transform) {
			// Digits of one row share a z, matched within 0.01. The first letter of a digit's name
			// is the digit itself.
			if (Mathf.Abs(digit.position.z - z) < 0.01f) digits.Add(digit);
		}
		// Sorted by x, so the digits read left to right whatever order they were made in.
		digits.Sort((a, b) => a.position.x.CompareTo(b.position.x));
		return string.Concat(digits.ConvertAll(d => d.name.Substring(0, 1)));
	}

	public static bool Said(string text) { return Log.Exists(line => line.Contains(text)); }

	public static bool Shows(string text) { return Engine.ScreenLines().Exists(line => line.Contains(text)); }
}
