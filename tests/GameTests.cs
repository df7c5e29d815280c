using System.Linq;
using UnityEngine;
using Xunit;

// The MainGame scene, and the rules it rests on. Stages without data play MapData's default map;
// stage 1-2 (0102), 1-3 (0103) and 1-10 (0110) have theirs in the example's Resources.
public class GameTests
{
	[Fact]
	public void FirstStageOpensWithTheComicThenTheTutorialThenTheCountdown()
	{
		// Stage 0104 has no data, so the default map plays with Melo on block 18.
		Play.Stage(0, 3);
		Play.Scene("MainGame");
		PlayerData.TutorialEnable = true;
		Play.Wait(0.5f);
		Assert.Equal(18, MapData.PlayerPlace);
		Assert.Equal(20, MapData.Blocks.transform.childCount);
		Assert.Null(GameObject.Find("LoadingImg"));
		Assert.True(Play.Object("OP").activeInHierarchy);
		// Five taps at the right edge page through the opening comic.
		for (int i = 0; i < 5; i++) {
			Play.Tap(935, 320);
			Play.Wait(0.5f);
		}
		Assert.Equal("D113", Play.Object("TutorialTex").renderer.material.mainTexture.name);
		Play.Tap(672, 128);
		Assert.Equal("D113_1", Play.Object("TutorialTex").renderer.material.mainTexture.name);
		Play.Tap(672, 128);
		Assert.False(Play.Object("DisplayTutorial").activeInHierarchy);
		Assert.False(StateControl.isGameStart);
		// Play starts only after the countdown, within 3.5 seconds.
		Play.Wait(3.5f);
		Assert.True(StateControl.isGameStart);
		Assert.Equal("1-4,18", PlayerControl.PathNow);
	}

	[Fact]
	public void FirstStageOfALaterLevelOpensWithTheLevelStartAnimation()
	{
		Play.Scene("MainGame", 1, 0);
		float x = Play.Object("AniMelo").transform.position.x;
		Play.Wait(0.1f);
		Assert.True(Play.Object("LevelStart").activeInHierarchy);
		Assert.Equal("LevelTitle1", Play.Object("LevelName").renderer.material.mainTexture.name);
		Assert.Equal("LevelMelo1", Play.Object("AniMeloPicture").renderer.material.mainTexture.name);
		Play.Wait(2);
		Assert.True(Play.Object("AniMelo").transform.position.x > x + 1);
		// The walk-in animation ends back at its starting x once play has begun.
		Assert.True(Play.Until(() => StateControl.isGameStart, 8));
		Assert.Equal(x, Play.Object("AniMelo").transform.position.x, 3);
	}

	[Fact]
	public void TapsTurnABlockOrTheThreeAroundATouchMarkAndMelosOwnCostsVigour()
	{
		Play.Stage(0, 3);
		float turn = Play.Turn(12);
		Play.Tap(Play.Block(12));
		Play.Wait(0.5f);
		Assert.Equal((turn + 60) % 360, Play.Turn(12), 1);

		Vector3 one = Play.Block(1).transform.position, four = Play.Block(4).transform.position, five = Play.Block(5).transform.position;
		float fourTurn = Play.Turn(4);
		// A tap on a touch mark moves the three blocks around it one place each: 1 to the place of
		// 4, 4 to the place of 5, and 5 to the place of 1. It also turns block 4 by 120 degrees.
		Play.Tap(Play.Object("TouchSphere0,3"));
		Play.Wait(0.5f);
		Assert.Equal(four, Play.Block(1).transform.position);
		Assert.Equal(five, Play.Block(4).transform.position);
		Assert.Equal(one, Play.Block(5).transform.position);
		Assert.Equal((fourTurn + 120) % 360, Play.Turn(4), 1);

		// Taps while the board still turns are dropped. Of these three only the first counts, so
		// block 4 ends 240 degrees on and block 12 keeps its single turn.
		Play.Tap(Play.Object("TouchSphere0,3"));
		Play.Tap(Play.Block(12));
		Play.Tap(Play.Object("TouchSphere0,3"));
		Play.Wait(0.5f);
		Assert.Equal(five, Play.Block(1).transform.position);
		Assert.Equal(one, Play.Block(4).transform.position);
		Assert.Equal(four, Play.Block(5).transform.position);
		Assert.Equal((fourTurn + 240) % 360, Play.Turn(4), 1);
		Assert.Equal((turn + 60) % 360, Play.Turn(12), 1);

		// Block 18 holds Melo. Turning it counts as a turn and costs at least 0.9 vigour.
		Play.Tap(Play.Block(18));
		Assert.Equal(1, StateControl.RotateCount);
		Assert.True(StateControl.DTimer < MapData.MAXDTimer - 0.9f);
		Assert.True(PlayerControl.isRotate);
	}

	[Fact]
	public void HolesNeverTurnAndInHardModeNeitherDoesMelosBlockOnAScrambledBoard()
	{
		Play.Stage(0, 3, MenuControl.Mode.hard);
		// Hard mode allows 5 vigour.
		Assert.Equal(5, MapData.MAXDTimer);
		float own = Play.Turn(18), hole = Play.Turn(9);
		Play.Tap(Play.Block(18));
		Play.Wait(0.4f);
		Play.Tap(Play.Block(9));
		Play.Wait(0.4f);
		Assert.Equal(own, Play.Turn(18));
		Assert.Equal(hole, Play.Turn(9));
		Assert.Equal(0, StateControl.RotateCount);
		// At least one block stands off its saved turn, whose angle is 60 * (turn - offset) mod
		// 360: turn 3 with offset 1 gives 120.
		Assert.Contains(Enumerable.Range(0, 18), i =>
			Mathf.Abs(Play.Turn(i) - (60 * (MapData.BlocksRotate[i] - MapData.BlockRotateOff[MapData.BlocksData[i]]) % 360 + 360) % 360) > 1);
	}

	[Fact]
	public void DragsTurnABlockByTheirDirectionInEitherWayOfReckoning()
	{
		Play.Stage(0, 3);
		// The press lands 25 pixels right of the block centre. A 33 pixel drag up turns it back 60
		// degrees (to 300 on), and a drag down undoes that, under either reckoning.
		Vector3 at = Camera.main.WorldToScreenPoint(Play.Block(12).transform.position) + new Vector3(25, 0, 0);
		foreach (bool byDistance in new[] { false, true }) {
			MapMovement.isChangebyDistance = byDistance;
			float turn = Play.Turn(12);
			Play.Drag(at.x, at.y, at.x, at.y + 33);
			Play.Wait(0.5f);
			Assert.Equal((turn + 300) % 360, Play.Turn(12), 1);
			Play.Drag(at.x, at.y, at.x, at.y - 33);
			Play.Wait(0.5f);
			Assert.Equal(turn, Play.Turn(12), 1);
		}
	}

	[Fact]
	public void PuzzlePieceDraggedIntoTheBrokenHoleFillsItAndElsewhereGoesBack()
	{
		Play.Stage(0, 3);
		GameObject piece = GameObject.Find(MapData.BlockPuzzleName + MapData.BlockNamePlus + 19);
		Vector3 tray = piece.transform.position;
		Vector3 from = Camera.main.WorldToScreenPoint(tray), block = Camera.main.WorldToScreenPoint(Play.Block(12).transform.position);
		Play.Drag(from.x, from.y, block.x, block.y);
		// Dropped on an unbroken block, the piece goes back to its tray slot and the data stay
		// unchanged.
		Assert.Equal(tray, piece.transform.position);
		Assert.Equal(1, MapData.BlocksData[19]);

		Vector3 hole = Play.Block(2).transform.position, to = Camera.main.WorldToScreenPoint(hole);
		Play.Drag(from.x, from.y, to.x, to.y);
		// In the hole, the piece takes block 2's data, place at height 0 and name, and its tray
		// slot becomes -1.
		Assert.Equal(-1, MapData.BlocksHole[2]);
		Assert.Equal(1, MapData.BlocksData[2]);
		Assert.Equal(-1, MapData.BlocksData[19]);
		Assert.Equal(new Vector3(hole.x, 0, hole.z), piece.transform.position);
		Assert.Equal(MapData.BlockName + MapData.BlockNamePlus + 2, piece.name);
	}

	[Fact]
	public void MeloFollowsThePathsFromBlockToBlockAndStopsAtADeadEnd()
	{
		Play.Stage(0, 3);
		Assert.Equal("1-4,18", PlayerControl.PathNow);
		Assert.True(Play.Until(() => PlayerControl.PathNow == "4-1,14", 4));
		Assert.True(Play.Until(() => PlayerControl.STATE_NOW == PlayerControl.STATE_STOP, 4));
		float vigour = StateControl.DTimer;
		Play.Wait(1);
		// A stopped Melo loses one vigour per second.
		Assert.Equal(vigour - 1, StateControl.DTimer, 1);
		Assert.Equal(1, PlayerControl.posnow);
	}

	[Fact]
	public void MeloWalksFasterAsTimeRunsLowAndFasterStillWhileAccelerating()
	{
		Play.Stage(0, 3);
		System.Func<float> step = () => {
			float start = PlayerControl.posnow;
			Play.Wait(0.3f);
			return PlayerControl.posnow - start;
		};
		float normal = step();
		// Less time left makes Melo faster, checked at 15 and 5 seconds. Holding a press at 920,
		// 64 makes him faster still.
		StateControl.Timer = 15;
		float hurry = step();
		StateControl.Timer = 5;
		float hurrier = step();
		Engine.Press(920, 64, 0);
		float accelerated = step();
		Engine.Release(920, 64, 0);
		Assert.True(normal < hurry && hurry < hurrier && hurrier < accelerated);
	}

	[Fact]
	public void ItemsAlongTheWayAreTakenAndTheGatesTeleportMelo()
	{
		Play.Stage(0, 1);
		StateControl.Timer = 60;
		// An item on the way adds more than ten seconds.
		Assert.True(Play.Until(() => StateControl.Timer > 70, 3));
		Assert.True(Play.Until(() => StateControl.haveCrasher(), 4));
		Assert.True(Play.Until(() => PlayerControl.PathNow == "1-4,9", 6));
		Assert.False(StateControl.haveCrasher());
		Assert.True(Play.Until(() => MapData.BlocksData[20] == 2, 4));
		float vigour = StateControl.DTimer;
		Assert.True(Play.Until(() => StateControl.DTimer < vigour - 4, 4));
		Assert.True(Play.Until(() => PlayerControl.PathNow == "1-4,17", 6));
		GameObject fog = GameObject.Find(MapData.ItemName + MapData.BlockNamePlus + ",17");
		Assert.NotNull(fog);
		Assert.True(Play.Until(() => fog == null, 4));
		Assert.True(Play.Until(() => StateControl.StarCount == 1, 4));
	}

	[Fact]
	public void RockBarsItsBlockUntilMeloBringsACrasher()
	{
		Play.Stage(0, 1);
		int barred = 0;
		foreach (Transform child in Play.Block(9).transform) {
			// The rock switches off two of block 9's path triggers.
			if (child.name.StartsWith(PathTrigger.TriName) && !child.gameObject.activeSelf) barred++;
		}
		Assert.Equal(2, barred);
		// Without the crasher item on block 10, Melo stops at the rock, which stays in place.
		Play.Object(MapData.ItemName + MapData.BlockNamePlus + ",10").active = false;
		Assert.True(Play.Until(() => PlayerControl.STATE_NOW == PlayerControl.STATE_STOP, 10));
		Assert.Equal("1-4,10", PlayerControl.PathNow);
		Assert.NotNull(GameObject.Find(MapData.ItemName + MapData.BlockNamePlus + ",9"));
	}

	[Fact]
	public void ClearingTheLastStageBreaksTheBoardThenScoresAndKeepsTheRecord()
	{
		Play.Stage(0, 9);
		Assert.True(Play.Until(() => StateControl.isWin, 20));
		Assert.True(StateControl.isPerfect());
		Assert.Equal(10, PlayerData.PlayerStageNum);
		// Mode 1 level 0 gives the key StageStar10: ten stages, the last with 3 stars and perfect.
		Assert.Equal("0000000003", PlayerPrefs.GetString("StageStar10"));
		Assert.Equal("0000000001", PlayerPrefs.GetString("StagePerfect10"));
		// The rank is kept under the stage number 0110.
		Assert.Equal(StateControl.TotalScore, Ranking.GetSingleStageRank("0110"));
		float z = Play.Block(9).transform.position.z;
		Assert.True(Play.Until(() => GameObject.Find("FireParent") != null, 5));
		// The board breaks, and block 9 falls more than 10 in z.
		Assert.True(Play.Block(9).transform.position.z < z - 10);

		Assert.True(Play.Until(() => WinLoseControl.isScoring, 20));
		Assert.Equal("Rotary Novice", Play.Object("AchTitle").guiText.text);
		Play.Wait(0.5f);
		// A tap ends the score count at once.
		Play.Tap(480, 320);
		Assert.False(WinLoseControl.isScoring);
		Assert.Equal("" + StateControl.TotalScore, Play.Digits("ScoreFont", Play.Object("ScoreName5").transform.position.z));
		Assert.Equal("1000", Play.Digits("ScoreFont", Play.Object("ScoreName4").transform.position.z));
		Assert.True(Play.Object("ScorePerfect").activeInHierarchy);
		Assert.True(Play.Object("ScoreNewRecord").activeInHierarchy);
	}

	[Fact]
	public void ClearScoreCountsTimeGemsTurnsAndPerfectAndTheRankKeepsTheBest()
	{
		Play.Stage(0, 3);
		StateControl.Timer = 30;
		StateControl.StarCount = 2;
		StateControl.RotateCount = 3;
		StateControl.GameClear();
		// 1000 base, plus 15 a second left (30 gives 450), 300 a gem (2 give 600) and 1000 less
		// 100 a turn (3 give 700), for a total of 2750.
		Assert.Equal(new[] { 1000, 450, 600, 700, 2750 }, new[] { StateControl.BasicScore, StateControl.SecScore, StateControl.StarScore, StateControl.RotateScore, StateControl.TotalScore });
		Assert.Equal(2750, Ranking.GetSingleStageRank("0104"));

		StateControl.Timer = 10;
		StateControl.StarCount = 3;
		StateControl.RotateCount = 0;
		StateControl.GameClear();
		// 1000 + 150 + 900 + 1000 = 3050, with a further 1000 here for three gems and no turns.
		Assert.Equal(4050, StateControl.TotalScore);
		// This is the best before this clear.
		Assert.Equal(2750, WinLoseControl.BestScorePre);

		StateControl.Timer = 0;
		StateControl.StarCount = 0;
		StateControl.RotateCount = 12;
		StateControl.GameClear();
		// The turn score stops at 0, not -200, for 12 turns.
		Assert.Equal(0, StateControl.RotateScore);
		Assert.Equal(1000, StateControl.TotalScore);
		// A lower total leaves the kept best in place.
		Assert.Equal(4050, Ranking.GetSingleStageRank("0104"));

		MenuControl.GameMode = MenuControl.Mode.easy;
		StateControl.Timer = 100;
		StateControl.GameClear();
		Assert.Equal(4050, Ranking.GetSingleStageRank("0104"));
		Ranking.SetSingleStageRank("0201", 100);
		// Level 0 holds only the 4050 of 0104, and the total adds the 100 of 0201.
		Assert.Equal(4050, Ranking.getLevelScores(0));
		Assert.Equal(4150, Ranking.getTotalScores());
		Achievement.CheckAchievement(Achievement.ACH.case7);
		Assert.Equal(12, Achievement.AchievePercent[7]);
	}

	[Fact]
	public void TurnedBackByAReturnBlockMeloIsLedIntoAHoleAndLoses()
	{
		Play.Stage(0, 2);
		Assert.True(Play.Until(() => Play.Said("ParentNow = "), 5));
		Assert.True(PlayerControl.posnow < 0.2f);
		Assert.Equal("1-4,11", PlayerControl.PathNow);
		Play.Tap(Play.Block(11));
		Play.Wait(0.4f);
		Play.Tap(Play.Block(11));
		Assert.True(Play.Until(() => PlayerControl.STATE_NOW == PlayerControl.STATE_FALLDEAD, 8));
		Assert.True(Play.Until(() => Play.Object("DisplayLose").activeInHierarchy, 5));
		Assert.False(StateControl.isWin);
	}

	[Fact]
	public void TimeOrVigourRunningOutLosesButInEasyModeTheTimeStands()
	{
		Play.Stage(0, 3);
		StateControl.Timer = 0.05f;
		Assert.True(Play.Until(() => Play.Object("DisplayLose").activeInHierarchy, 3));
		// Each loss by time or by vigour is counted under its own key.
		Assert.Equal(1, PlayerPrefs.GetInt("DeadbyTime"));

		Play.Stage(0, 3);
		StateControl.DTimer = 0;
		Assert.True(Play.Until(() => Play.Object("DisplayLose").activeInHierarchy, 3));
		Assert.Equal(1, PlayerPrefs.GetInt("DeadbyStrengh"));

		Play.Stage(0, 3, MenuControl.Mode.easy);
		float time = StateControl.Timer;
		Play.Wait(1);
		// Easy mode does not count the time down.
		Assert.Equal(time, StateControl.Timer);
	}

	[Fact]
	public void PauseHoldsThePlayAndItsButtonsResumeRestartOrGoHome()
	{
		Play.Stage(0, 3);
		Play.Tap(920, 600);
		Assert.True(StateControl.isGamePause);
		Assert.True(Play.Object("DisplayPause").activeInHierarchy);
		float walked = PlayerControl.posnow;
		Play.Wait(1);
		Assert.Equal(walked, PlayerControl.posnow);
		// Pause mutes the sound, and resuming sets the volume back to 1.
		Assert.Equal(0, AudioListener.volume);
		Play.Key("Escape");
		Assert.False(StateControl.isGamePause);
		Assert.Equal(1, AudioListener.volume);
		// An application pause pauses the game too.
		Engine.ApplicationPause(true);
		Assert.True(StateControl.isGamePause);

		// Restart sends play back through the countdown.
		Play.Tap(352, 96);
		Assert.False(StateControl.isGameStart);
		Assert.False(Play.Object("DisplayPause").activeInHierarchy);
		Assert.True(Play.Until(() => StateControl.isGameStart && !StateControl.isGamePause, 4));
		Play.Tap(920, 600);
		Play.Tap(608, 96);
		Play.Wait(1);
		Assert.Equal("MainMenu", Engine.LoadedLevel);
		Assert.True(Play.Shows("NormalMode"));
	}

	[Fact]
	public void AfterAWinNextLoadsTheFollowingStageMenuReturnsToTheStagePageAndBuyOpensTheStore()
	{
		Play.Stage(0, 1, MenuControl.Mode.easy);
		Assert.True(Play.Until(() => Play.Object("DisplayWinButton").activeInHierarchy, 40));
		Assert.False(Play.Object("DisplayScore").activeInHierarchy);
		Play.Tap(608, 96);
		// Next moves to stage index 2, 0103, which has its own data.
		Assert.Equal(2, MenuControl.StageNow);
		Assert.Equal(10, MapData.BlocksData[10]);
		Assert.True(Play.Until(() => StateControl.isGameStart, 5));

		WinLoseControl.showComic(5);
		Play.Tap(480, 192);
		// The store link goes through OpenURL, which only logs here.
		Assert.True(Play.Said("[OpenURL] itms://itunes.com/apps/turningmelo"));
		WinLoseControl.showComic(2);
		Play.Tap(480, 320);
		Assert.False(Play.Object("DisplayComic").activeInHierarchy);
		Assert.True(Play.Object("DisplayStart").activeInHierarchy);

		Play.Wait(3.5f);
		Play.Tap(920, 600);
		Play.Tap(480, 96);
		Play.Wait(1);
		Assert.True(Play.Shows("StageBackground0"));
	}

	[Fact]
	public void LastLevelsEndWithTheEndingComics()
	{
		// The last stage of level index 4 leads into the ED comic and then level 5 stage 0. The
		// last stage of level 5 leads into TED and back to the menu.
		Play.Stage(4, 9, MenuControl.Mode.easy);
		StateControl.GameClear();
		Assert.True(Play.Until(() => Play.Object("DisplayWinButton").activeInHierarchy, 30));
		Play.Tap(608, 96);
		Assert.True(Play.Object("ED").activeInHierarchy);
		for (int i = 0; i < 5; i++) {
			Play.Wait(0.3f);
			Play.Tap(935, 320);
		}
		Assert.Equal(5, MenuControl.LevelNow);
		Assert.Equal(0, MenuControl.StageNow);

		MenuControl.StageNow = 9;
		Play.Object("DisplayWinButton").transform.GetChild(2).GetComponent<ButtonNextstage>().OnButtonRelease();
		Assert.True(Play.Object("TED").activeInHierarchy);
		for (int i = 0; i < 5; i++) {
			Play.Wait(0.3f);
			Play.Tap(935, 320);
		}
		Play.Wait(0.5f);
		Assert.Equal("MainMenu", Engine.LoadedLevel);
	}

	[Fact]
	public void AchievementsAreCheckedShownAndSavedOnTheLoseScreen()
	{
		Play.Stage(0, 3);
		// 19 earlier deaths plus this one reach the line of 20.
		Achievement.CASE_DeadbyStrengh(19);
		StateControl.DTimer = 0;
		Assert.True(Play.Until(() => Play.Object("AchTitle").activeInHierarchy, 5));
		Assert.Equal("You shall not pass!", Play.Object("AchTitle").guiText.text);
		Assert.True(Achievement.AchieveEnable[4]);
		Assert.True(Play.Until(() => Play.Said("Achievement Enable: 4"), 4));
		Assert.Equal(20, PlayerPrefs.GetInt("DeadbyStrengh"));
	}

	[Fact]
	public void AchievementIsEnabledOnceItsLineIsReachedAndKept()
	{
		Play.Scene("MainMenu");
		Achievement.CASE_DeadbyTime(10);
		// 10 of the 20 deaths by time. The check is true only when the line is first passed, never
		// again after.
		Assert.False(Achievement.CheckAchievement(Achievement.ACH.case5));
		Assert.Equal(50, Achievement.AchievePercent[5]);
		Achievement.CASE_DeadbyTime(10);
		Assert.True(Achievement.CheckAchievement(Achievement.ACH.case5));
		Assert.Equal(100, Achievement.AchievePercent[5]);
		Assert.False(Achievement.CheckAchievement(Achievement.ACH.case5));

		PlayerData.PlayerStageNum = 10;
		PlayerPrefs.SetString("StagePerfect10", "1111111110");
		Assert.False(Achievement.CheckAchievement(Achievement.ACH.case14));
		PlayerPrefs.SetString("StagePerfect10", "1111111111");
		Assert.False(Achievement.CheckAchievement(Achievement.ACH.case14));

		Achievement.SaveAchieve();
		Achievement.AchieveEnable[5] = false;
		PlayerPrefs.SetFloat("LevelClearTime0", 150);
		// LoadAchieve restores the saved enabled flags and counts.
		Achievement.LoadAchieve();
		Assert.True(Achievement.AchieveEnable[5]);
		Assert.True(Achievement.AchieveEnable[14]);
		Assert.Equal(20, PlayerPrefs.GetInt("DeadbyTime"));
	}

	[Fact]
	public void DebugOverlaySwitchesTurningLoadsAStageRestartsAcceleratesAndGoesToTheEditor()
	{
		Play.Stage(0, 3);
		// The debug overlay's buttons sit at these screen points.
		Play.Tap(70, 605);
		Assert.True(MapMovement.isChangebyDistance);
		Engine.Frame();
		Assert.True(Play.Shows("OnGUI Button (10, 10, 120, 50) \"ChangeByDistanece\""));
		Play.Tap(175, 605);
		Engine.Type("30");
		Engine.Frame();
		Assert.Equal(30, MapMovement.ChangeDistance);
		Play.Key("LeftAlt");
		// LeftAlt pushes speed over MAXspeed.
		Assert.True(PlayerControl.speed > PlayerControl.control.MAXspeed);

		Play.Tap(125, 495);
		Engine.Type("1");
		Engine.Frame();
		Play.Tap(50, 495);
		Assert.Equal(1, MenuControl.StageNow);
		Assert.Equal(11, MapData.PlayerPlace);
		Play.Tap(45, 280);
		Assert.True(Play.Said("ReStart"));
		Assert.False(StateControl.isGameStart);
		Play.Tap(140, 280);
		Play.Wait(0.5f);
		Assert.Equal("EditScene", Engine.LoadedLevel);
	}
}
