/*
 * Tests the MainMenu scene by taps at screen points, key presses and simulated waits, asserting on
 * the static fields of MenuControl, PlayerData, Ranking and Achievement, on PlayerPrefs, and on
 * the screen and log lines that Play reads. Each test starts from Play.Scene, which resets the
 * engine and these statics, so tests don't inherit each other's progress. Parallel runs are turned
 * off because every test shares that one engine and static state. Progress such as StageNum1 and
 * star data is written before the page that shows it is opened.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The MainMenu scene, and the progress it keeps.
public class MenuTests
{
	/// <summary>
	/// Loads MainMenu fresh and runs half a second of frames before any input.
	/// </summary>
	static void Menu()
	{
		Play.Scene("MainMenu");
		Play.Wait(0.5f);
	}

	[Fact]
	public void MainMenuAnimatesItsModesOpenTheLevelPageAndItsIconsOpenLinks()
	{
		Menu();
		// Values are sampled before the wait and compared after it: the cloud's x must fall, the
		// button glow's alpha change, and the slogan text change once four seconds have passed in
		// all.
		float cloud = Play.Object("Cloud1").transform.position.x;
		float glow = Play.Object("Button0").guiTexture.color.a;
		string slogan = Play.Object("Slogan").guiText.text;
		Play.Wait(1);
		Assert.True(Play.Object("Cloud1").transform.position.x < cloud);
		Assert.NotEqual(glow, Play.Object("Button0").guiTexture.color.a);
		Play.Wait(3);
		Assert.NotEqual(slogan, Play.Object("Slogan").guiText.text);

		// A tap at (700, 280) chooses easy mode and one at (700, 350) normal mode, and each opens
		// the level page; Escape comes back between them.
		Play.Tap(700, 280);
		Play.Wait(1);
		Assert.Equal(MenuControl.Mode.easy, MenuControl.GameMode);
		Assert.True(Play.Shows("GUITexture Level0 (180, 360, 160, 160)"));
		Play.Key("Escape");
		Play.Wait(1);
		Play.Tap(700, 350);
		Play.Wait(1);
		Assert.Equal(MenuControl.Mode.normal, MenuControl.GameMode);
		Play.Key("Escape");
		Play.Wait(1);

		// The icon's link is seen in the log as an OpenURL line, and Escape on the main page
		// quits.
		Play.Tap(320, 30);
		Assert.True(Play.Said("[OpenURL] http://www.facebook.com/pages/Turning-Melo"));
		Play.Key("Escape");
		Assert.True(Play.Said("[Quit]"));
	}

	[Fact]
	public void LevelPageOpensUnlockedLevelsAndRefusesLockedOnes()
	{
		Menu();
		// By the asserts here, 12 opens levels 0 and 1 but leaves level 2 locked.
		PlayerPrefs.SetInt("StageNum1", 12);
		Play.Tap(700, 350);
		Play.Wait(1);
		MenuControl.changeMenuState(3, -1, 1);
		Play.Wait(1);
		Assert.True(Play.Shows("GUITexture Level0 (180, 360, 160, 160)"));
		Assert.False(Play.Shows("lock1 "));
		Assert.True(Play.Shows("lock2 "));
		// Tapping the locked level 2 plays the Refuse sound and leaves the page on screen.
		Play.Tap(690, 430);
		Play.Wait(1);
		Assert.True(Play.Said("[sound] Refuse"));
		Assert.True(Play.Shows("GUITexture Level2 "));

		// Tapping open level 1 sets LevelNow and shows that level's stage background; Escape and
		// then the back button at (60, 50) return to the main page.
		Play.Tap(470, 430);
		Play.Wait(1);
		Assert.Equal(1, MenuControl.LevelNow);
		Assert.True(Play.Shows("StageBackground1"));
		Play.Key("Escape");
		Play.Wait(1);
		Play.Tap(60, 50);
		Play.Wait(1);
		Assert.True(Play.Shows("GUITexture Button0 (640, 330, 240, 60) NormalMode"));
	}

	[Fact]
	public void StagePageShowsKeptStarsCrownsScoresAndLocksAndPlaysAnOpenStage()
	{
		Menu();
		PlayerPrefs.SetInt("StageNum1", 2);
		// Stage 0 gets three stars and a perfect, and stage 1 gets one star without one, so the
		// page shows star02 and Crown0 but neither star11 nor Crown1.
		MenuControl.setStarData(0, 0, 3, true);
		MenuControl.setStarData(0, 1, 1, false);
		Ranking.SetSingleStageRank("0101", 4321);
		Ranking.SetSingleStageRank("0102", 1200);
		Play.Tap(700, 350);
		Play.Wait(1);
		// Opens level 0's stage page, where StageNum1 = 2 leaves stage 2 open and stage 3 locked.
		Play.Tap(250, 430);
		Play.Wait(1);
		Assert.True(Play.Shows("star02 "));
		Assert.True(Play.Shows("star10 "));
		Assert.False(Play.Shows("star11 "));
		Assert.True(Play.Shows("Crown0 "));
		Assert.False(Play.Shows("Crown1 "));
		Assert.False(Play.Shows("lock2 "));
		Assert.True(Play.Shows("lock3 "));
		Assert.True(Play.Shows("StageScore0 (710, 570, 36, 40) D0"));
		Assert.True(Play.Shows("StageScore4 (870, 570, 36, 40) D1"));
		Assert.True(Play.Shows("StageScore3 (830, 570, 36, 40) D2"));
		// After 3.5 s the 4321 kept under "0101" shows its first digit, 4, in Score0 and its last,
		// 1, in Score3.
		Play.Wait(3.5f);
		Assert.True(Play.Shows("GUITexture Score0 (140, 283, 22, 24) d4"));
		Assert.True(Play.Shows("GUITexture Score3 (215, 283, 22, 24) d1"));

		// The locked stage refuses, while the open stage 1 sets StageNow and loads MainGame.
		Play.Tap(640, 380);
		Play.Wait(0.5f);
		Assert.True(Play.Said("[sound] Refuse"));
		Play.Tap(340, 380);
		Play.Wait(1);
		Assert.Equal(1, MenuControl.StageNow);
		Assert.Equal("MainGame", Engine.LoadedLevel);
	}

	[Fact]
	public void OptionsAreKeptAndYesInThePopupClearsTheProgress()
	{
		Menu();
		PlayerPrefs.SetInt("StageNum1", 30);
		MenuControl.setStarData(0, 0, 3, true);
		Ranking.SetSingleStageRank("0101", 3000);
		Achievement.SaveAchieve();
		PlayerData.TutorialEnable = true;
		Play.Tap(700, 80);
		Play.Wait(1);
		// On the options page these taps switch music and the tutorial off; music was on from
		// Play.Scene and the tutorial was set on just above, and the camera's audio stops too.
		Play.Tap(650, 460);
		Play.Tap(650, 280);
		Assert.False(PlayerData.BGMenable);
		Assert.False(PlayerData.TutorialEnable);
		Assert.False(Play.Object("Main Camera").audio.isPlaying);

		Play.Tap(650, 190);
		Play.Wait(0.5f);
		Assert.True(MenuControl.PopUpMenuisShow);
		// "No" at (570, 260) closes the popup and keeps StageNum1 at 30; "Yes" at (390, 260)
		// closes it and removes the stage number, the star key and the stage score.
		Play.Tap(570, 260);
		Assert.False(MenuControl.PopUpMenuisShow);
		Assert.Equal(30, PlayerPrefs.GetInt("StageNum1"));
		Play.Tap(650, 190);
		Play.Wait(0.5f);
		Play.Tap(390, 260);
		Assert.False(MenuControl.PopUpMenuisShow);
		Assert.False(Play.Shows("YesButton"));
		Assert.Equal(0, PlayerData.PlayerStageNum);
		Assert.False(PlayerPrefs.HasKey("StageNum1"));
		Assert.False(PlayerPrefs.HasKey("StageStar10"));
		Assert.Equal(0, Ranking.GetSingleStageRank("0101"));

		// After leaving the page, PlayerPrefs hold the options as ints: music 0, effects 1,
		// tutorial 0.
		Play.Tap(60, 50);
		Play.Wait(1);
		Assert.Equal(0, PlayerPrefs.GetInt("BGMenable"));
		Assert.Equal(1, PlayerPrefs.GetInt("Effectenable"));
		Assert.Equal(0, PlayerPrefs.GetInt("TutorialEnable"));
	}

	[Fact]
	public void TutorialPageStepsForwardAndBack()
	{
		Menu();
		Play.Tap(700, 150);
		Play.Wait(1);
		// The tutorial opens on D113; two taps of next reach D114 and one of back returns to
		// D113_1.
		Assert.True(Play.Shows("TutorPic (230, 140, 500, 380) D113"));
		Play.Tap(680, 70);
		Play.Tap(680, 70);
		Assert.True(Play.Shows("TutorPic (230, 140, 500, 380) D114"));
		Play.Tap(280, 70);
		Assert.True(Play.Shows("TutorPic (230, 140, 500, 380) D113_1"));
		Play.Tap(60, 50);
		Play.Wait(1);
		Assert.True(Play.Shows("NormalMode"));
	}

	[Fact]
	public void ContinueOpensTheStagePageOfTheFurthestLevel()
	{
		Menu();
		PlayerPrefs.SetInt("StageNum1", 25);
		Play.Tap(700, 220);
		Play.Wait(1);
		// With 25, Continue opens level 2's stage page with stages up to 5 open.
		Assert.Equal(2, MenuControl.LevelNow);
		Assert.True(Play.Shows("StageBackground2"));
		Assert.False(Play.Shows("lock5 "));
		Assert.True(Play.Shows("lock6 "));
	}

	[Fact]
	public void CloseButtonQuitsAndTheDraggableTextureMovesAndWithAResizes()
	{
		Menu();
		// The close button quits at once.
		Play.Tap(900, 610);
		Assert.True(Play.Said("[Quit]"));
		GameObject drag = Play.Object("Draggable");
		Vector3 before = drag.transform.position;
		Play.Drag(40, 340, 136, 404);
		// The asserts expect a 96 by 64 pixel drag to move the texture a tenth of the screen in
		// each axis.
		Assert.Equal(before.x + 0.1f, drag.transform.position.x, 3);
		Assert.Equal(before.y + 0.1f, drag.transform.position.y, 3);
		// The same press, move and release as Play.Drag, but with the key "a" pressed during the
		// move, ends with the texture's pixel inset at 140 by 130.
		Engine.Press(120, 400, 0);
		Engine.Frame();
		Engine.Move(180, 450, 0);
		Engine.Key("a");
		Engine.Frame();
		Engine.Release(180, 450, 0);
		Engine.Frame();
		Assert.Equal(new Rect(0, 0, 140, 130), drag.guiTexture.pixelInset);
	}

	[Fact]
	public void StarAndPerfectStringsConvert()
	{
		// Each character becomes one entry: a digit becomes its int, and '1' or '0' becomes true
		// or false, and back again.
		Assert.Equal(new[] { 0, 3, 1, 2 }, MenuControl.StringtoIntArray("0312"));
		Assert.Equal(new[] { false, true, true, false }, MenuControl.StringtoBoolArray("0110"));
		Assert.Equal("101", MenuControl.BoolArraytoString(new[] { true, false, true }));
	}

	[Fact]
	public void SetStarDataKeepsTheBestAndCountsOnlyWhatIsNew()
	{
		// Only stored data is checked, so no wait after loading is needed.
		Play.Scene("MainMenu");
		// A later call with fewer stars keeps the best count, 2, at index 4 of the ten-character
		// string, while its perfect flag is still kept; three stars then raise it to 3.
		MenuControl.setStarData(1, 4, 2, false);
		MenuControl.setStarData(1, 4, 1, true);
		Assert.Equal("0000200000", PlayerPrefs.GetString("StageStar11"));
		MenuControl.setStarData(1, 4, 3, false);
		Assert.Equal("0000300000", PlayerPrefs.GetString("StageStar11"));
		Assert.Equal("0000100000", PlayerPrefs.GetString("StagePerfect11"));
		// Loads level 1's stored strings into LevelStars and LevelPerfects.
		MenuControl.getLevelStarData(1);
		Assert.Equal(3, MenuControl.LevelStars[4]);
		Assert.True(MenuControl.LevelPerfects[4]);
		Achievement.CheckAchievement(Achievement.ACH.case9);
		Assert.Equal(4, Achievement.AchievePercent[9]);
		Assert.True(Achievement.CheckAchievement(Achievement.ACH.case11));
		Assert.False(Achievement.CheckAchievement(Achievement.ACH.case12));
		Assert.Equal(4, Achievement.AchievePercent[12]);
	}

	[Fact]
	public void StageNumberOnlyRises()
	{
		Play.Scene("MainMenu");
		// A lower stage number is ignored, both in memory and in PlayerPrefs.
		PlayerData.setStageNum(8);
		PlayerData.setStageNum(3);
		Assert.Equal(8, PlayerData.PlayerStageNum);
		Assert.Equal(8, PlayerPrefs.GetInt("StageNum1"));
		// Easy mode's number is kept apart from StageNum1, so reading it here gives 0.
		MenuControl.GameMode = MenuControl.Mode.easy;
		PlayerData.getStageNum();
		Assert.Equal(0, PlayerData.PlayerStageNum);
	}
}
