// Starts the game's scenes the way the example does, with the engine and the game's statics fresh.
using System.Collections.Generic;
using UnityEngine;

static class Play
{
	public static List<string> Log = new List<string>();

	public static void Scene(string name)
	{
		Engine.Reset();
		Log.Clear();
		Engine.Output = Log.Add;
		Scenes.Register();
		MenuControl.LevelNow = 0;
		MenuControl.StageNow = 0;
		MenuControl.GameMode = MenuControl.Mode.normal;
		MenuControl.changeMenuState(2, -1, -1);
		PlayerData.BGMenable = PlayerData.Effectenable = PlayerData.TutorialEnable = true;
		PlayerData.PlayerStageNum = 0;
		MapData.Block = null;
		Achievement.LoadAchieve();
		Engine.LoadScene(name);
	}

	public static void Tap(float x, float y) { Engine.Tap(x, y); }

	public static void Wait(float seconds) { Engine.Run(seconds); }

	public static GameObject Object(string name) { return Engine.FindAny(name); }

	public static bool Said(string text) { return Log.Exists(line => line.Contains(text)); }

	public static bool Shows(string text) { return Engine.ScreenLines().Exists(line => line.Contains(text)); }
}
