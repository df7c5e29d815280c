/*
 * Tests single components inside the scenes: effects in MainGame are sampled before and after
 * simulated waits, TileAnimation frames are read per engine frame, DrawScoreFont digits are read
 * back by row with Play.Digits, and DrawStageMenu stars are counted from screen lines. The
 * remaining tests step tutorial pictures forward and back, ask MapMovement for the blocks around
 * touch marks, and turn blocks until they wear and break. Play.Stage gives each MainGame test
 * three and a half seconds of play before it acts.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The pieces the scenes use: animations and effects where the scenes hold them, and the rules inside them.
public class PieceTests
{
	[Fact]
	public void AnimationsAndEffectsRunWhereTheScenesHoldThem()
	{
		Play.Stage(0, 3);
		// The effects asserted below are expected to keep moving while the game is paused.
		StateControl.isGamePause = true;
		StateControl.Timer = 15;
		Play.Wait(0.1f);
		Material background = Play.Object("Background").renderer.material, gate = Play.Object("GameClear").renderer.material;
		// Vector2, Color and Vector3 are structs, so these hold the values from before the wait.
		Vector2 scroll = background.GetOffset("_MainTex"), tile = gate.GetOffset("_MainTex");
		Color glow = Play.Object("BlocksGlow").renderer.material.GetColor("_Color");
		Vector3 spin = Play.Object("PuzzleGlow").transform.eulerAngles;
		GameObject gem = GameObject.Find(MapData.ItemName + MapData.BlockNamePlus + ",4");
		float gemZ = gem.transform.position.z;
		Play.Wait(0.5f);
		Assert.NotEqual(scroll.x, background.GetOffset("_MainTex").x);
		Assert.NotEqual(tile.x, gate.GetOffset("_MainTex").x);
		Assert.NotEqual(glow.a, Play.Object("BlocksGlow").renderer.material.GetColor("_Color").a);
		Assert.NotEqual(spin.y, Play.Object("PuzzleGlow").transform.eulerAngles.y);
		Assert.NotEqual(gemZ, gem.transform.position.z);
		Assert.Equal(256, Play.Object("DisplayGray").renderer.material.mainTexture.width);

		// The emitter moves to the given point and emits one particle.
		ItemGetAnimation.GetItem(new Vector3(1, 0, 2));
		Assert.Equal(1, Play.Object("ItemGet").particleEmitter.emitted);
		Assert.Equal(new Vector3(1, 0, 2), Play.Object("ItemGet").transform.position);

		// The glow moves to the sent position and has turned itself off 2.1 s later.
		MapData.Puzzles.SendMessage("StartGlow", new Vector3(1, 0, -2));
		Assert.Equal(new Vector3(1, 0, -2), Play.Object("PuzzleGlow").transform.position);
		Play.Wait(2.1f);
		Assert.False(Play.Object("PuzzleGlow").activeSelf);

		// Setting the static flag starts the effect; after 0.5 s it has more than four children,
		// and child 2 keeps moving down in z.
		WinEffect.StartPlay = true;
		Play.Wait(0.5f);
		Transform effect = Play.Object("WinEffect").transform;
		Assert.True(effect.childCount > 4);
		Transform petal = effect.GetChild(2);
		float petalZ = petal.position.z;
		Play.Wait(0.2f);
		Assert.True(petal.position.z < petalZ);

		// An active copy of the firework spawns a spark within 0.5 s whose first vertex colour has
		// faded below full alpha.
		GameObject firework = (GameObject)Object.Instantiate(Play.Object("Firework0"));
		firework.active = true;
		Play.Wait(0.5f);
		GameObject spark = Play.Object("Spark(Clone)");
		Assert.NotNull(spark);
		Assert.True(spark.GetComponent<MeshFilter>().mesh.colors[0].a < 1);
	}

	[Fact]
	public void TileAnimationLoopsOrPingPongsOverItsFrames()
	{
		Play.Scene("MainMenu");
		foreach (bool loop in new[] { true, false }) {
			GameObject g = new GameObject("Tiles");
			// Each pass builds its own object, so its material starts at offset 0.
			Material material = g.AddComponent<Renderer>().material;
			TileAnimation tiles = g.AddComponent<TileAnimation>();
			tiles.LoopFromStart = loop;
			List<int> frames = new List<int>();
			for (int i = 0; i < 75; i++) {
				Engine.Frame();
				// The offset moves in quarter steps, so x * 4 rounded gives the frame index; only
				// changes are recorded, and 75 frames give at least nine of them.
				int frame = (int)Mathf.Round(material.GetOffset("_MainTex").x * 4);
				if (frames.Count == 0 || frames[frames.Count - 1] != frame) frames.Add(frame);
			}
			// Looping wraps from 3 back to 0, while ping-pong turns back at 3 and again at 0.
			Assert.Equal(loop ? new[] { 0, 1, 2, 3, 0, 1, 2, 3, 0 } : new[] { 0, 1, 2, 3, 2, 1, 0, 1, 2 }, frames.GetRange(0, 9));
			// Destroys the object at once, so the next pass doesn't find two of them.
			Object.DestroyImmediate(g);
		}
	}

	[Fact]
	public void ScoreFontDrawsDigitsRightOrLeftAligned()
	{
		Play.Scene("MainGame");
		Play.Wait(0.1f);
		DrawScoreFont font = Play.Object("BonusFont").GetComponent<DrawScoreFont>();
		// Each number gets its own z so Play.Digits can read its row apart from the others. With
		// true, the last digit ends at x = 3; with false, the first digit starts at x = -3.
		font.DrawNum(305, new Vector3(3, 4.3f, 7), true);
		font.DrawNum(305, new Vector3(-3, 4.3f, 6), false);
		font.DrawNum(0, new Vector3(0, 4.3f, 5), true);
		Assert.Equal("305", Play.Digits("BonusFont", 7));
		Assert.Equal("305", Play.Digits("BonusFont", 6));
		Assert.Equal("0", Play.Digits("BonusFont", 5));
		float right = float.MinValue, left = float.MaxValue;
		foreach (Transform digit in Play.Object("BonusFontDigits").transform) {
			if (digit.position.z == 7) right = Mathf.Max(right, digit.position.x);
			if (digit.position.z == 6) left = Mathf.Min(left, digit.position.x);
		}
		Assert.Equal(3, right, 3);
		Assert.Equal(-3, left, 3);
		font.CleanFont();
		// Destroy takes effect at the end of a frame, so the child count is checked only after one
		// runs.
		Engine.Frame();
		Assert.Equal(0, Play.Object("BonusFontDigits").transform.childCount);
	}

	[Fact]
	public void StageGridDrawsOnlyTheEarnedStarsOfAnOpenStage()
	{
		Play.Scene("MainMenu");
		DrawStageMenu grid = new GameObject("StageGrid").AddComponent<DrawStageMenu>();
		grid.StarIconGet[0] = new Texture2D(1, 1) { name = "StarGet" };
		grid.StarIconNone[0] = new Texture2D(1, 1) { name = "StarNone" };
		// Play.Scene leaves only stage 0 open; with one star earned there, its three slots draw
		// one StarGet and two StarNone.
		MenuControl.LevelStars[0] = 1;
		Play.Wait(0.1f);
		Assert.Equal(1, Engine.ScreenLines().FindAll(line => line.EndsWith("\"StarGet\"")).Count);
		Assert.Equal(2, Engine.ScreenLines().FindAll(line => line.EndsWith("\"StarNone\"")).Count);
	}

	[Fact]
	public void TutorialPicturesStepOverTheStagesWithoutAndWrapAround()
	{
		Play.Scene("MainMenu");
		DrawTutorial_Tex tutorial = Play.Object("Main Camera").GetComponent<DrawTutorial_Tex>();
		List<string> forward = new List<string>();
		// Nine steps from the start reach D116. Going back runs D112, D115, four more to D114,
		// then D113_1 and D113, and one more step wraps to D145.
		for (int i = 0; i < 9; i++) forward.Add(tutorial.nextPic().name);
		Assert.Equal(new[] { "D113", "D113_1", "D114", "D137", "D136", "D139", "D115", "D112", "D116" }, forward);
		Assert.Equal("D112", tutorial.backPic().name);
		Assert.Equal("D115", tutorial.backPic().name);
		for (int i = 0; i < 4; i++) tutorial.backPic();
		Assert.Equal("D113_1", tutorial.backPic().name);
		Assert.Equal("D113", tutorial.backPic().name);
		Assert.Equal("D145", tutorial.backPic().name);
	}

	[Fact]
	public void NearBlocksOfATouchMarkComeInTurningOrder()
	{
		Play.Stage(0, 3);
		MapMovement movement = Camera.main.GetComponent<MapMovement>();
		Transform blocks = MapData.Blocks.transform;
		// Blocks come back in a fixed order for each mark: 1, 0, 4 around mark 0,2 and 1, 4, 5
		// around mark 0,3. A turn at 0,3 doesn't change that order, and mark 0,0 gives null.
		Assert.Equal(new[] { Play.Block(1), Play.Block(0), Play.Block(4) }, movement.getNearBlocks(blocks, Play.Object("TouchSphere0,2").transform));
		Assert.Equal(new[] { Play.Block(1), Play.Block(4), Play.Block(5) }, movement.getNearBlocks(blocks, Play.Object("TouchSphere0,3").transform));
		Play.Tap(Play.Object("TouchSphere0,3"));
		Play.Wait(0.5f);
		Assert.Equal(new[] { Play.Block(1), Play.Block(4), Play.Block(5) }, movement.getNearBlocks(blocks, Play.Object("TouchSphere0,3").transform));
		Assert.Null(movement.getNearBlocks(blocks, Play.Object("TouchSphere0,0").transform));
	}

	[Fact]
	public void BlocksWearWithEachTurnAndBreakIntoAHoleThatNoLongerTurns()
	{
		Play.Stage(0, 3);
		// Play.Tap(GameObject) taps where the main camera shows the block. After one turn its wear
		// child shows "blockbreak3".
		Play.Tap(Play.Block(5));
		Play.Wait(0.4f);
		string wear = null;
		foreach (Transform child in Play.Block(5).transform) {
			if (child.name == MapData.BlockBreakName) wear = child.renderer.material.mainTexture.name;
		}
		Assert.Equal("blockbreak3", wear);
		Play.Tap(Play.Block(5));
		Play.Wait(0.4f);
		// The second turn breaks block 5: its hole and data entries become -3 and 11, it sinks
		// below y = 0 and gets a HoleTrigger, and tapping it no longer changes its rotation.
		Assert.Equal(-3, MapData.BlocksHole[5]);
		Assert.Equal(11, MapData.BlocksData[5]);
		GameObject hole = Play.Block(5);
		Assert.True(hole.transform.position.y < 0);
		Assert.NotNull(hole.GetComponentsInChildren<HoleTrigger>()[0]);
		float turn = Play.Turn(5);
		Play.Tap(hole);
		Play.Wait(0.4f);
		Assert.Equal(turn, Play.Turn(5));

		// Five turns of block 12 leave -1 and 1 in its entries, not the -3 and 11 of broken block
		// 5.
		for (int i = 0; i < 5; i++) {
			Play.Tap(Play.Block(12));
			Play.Wait(0.4f);
		}
		Assert.Equal(-1, MapData.BlocksHole[12]);
		Assert.Equal(1, MapData.BlocksData[12]);
	}
}
