using System.IO;
using UnityEngine;
using Xunit;

// The EditScene, and MapData's stage numbers and stage data.
public class EditorTests
{
	static void Editor()
	{
		// The editor saves levels under LevelPath, which must exist before the scene starts.
		Directory.CreateDirectory(GUIEditor.LevelPath);
		Play.Scene("EditScene");
		Play.Wait(0.5f);
	}

	/// <summary>
	/// Palette slots are world points, and taps need them as screen points.
	/// </summary>
	static Vector3 Slot(int slot) { return Camera.main.WorldToScreenPoint(Scenes.PaletteSlot(slot)); }

	static Vector3 At(GameObject g) { return Camera.main.WorldToScreenPoint(g.transform.position); }

	static void Field(float x, float y, string text)
	{
		Play.Tap(x, y);
		Engine.Type(text);
		Engine.Frame();
	}

	[Fact]
	public void EditorPlacesPiecesTurnsBlocksSetsPlacesAndTestRuns()
	{
		Editor();
		Play.Tap(Slot(30).x, Slot(30).y);
		Assert.Equal(-2, MapEditorMovement.BlackState);
		Vector3 seven = At(Play.Block(7)), eight = At(Play.Block(8));
		Play.Drag(Slot(5).x, Slot(5).y, seven.x, seven.y);
		Assert.Equal(5, MapData.BlocksData[7]);
		Assert.Equal(-2, MapData.BlocksHole[7]);
		Assert.True(Play.Block(7).transform.position.y < 0);
		Assert.Equal(Scenes.PaletteSlot(5), Play.Object("EB5").transform.position);
		Play.Drag(Slot(20).x, Slot(20).y, eight.x, eight.y);
		Assert.Equal(1, MapData.BlocksItems[8]);
		Assert.NotNull(GameObject.Find(MapData.ItemName + MapData.BlockNamePlus + ",8"));

		float turn = Play.Turn(12);
		Play.Tap(Play.Block(12));
		Play.Wait(0.5f);
		// One tap turns a block 60 degrees. The last argument compares to one decimal place.
		Assert.Equal((turn + 60) % 360, Play.Turn(12), 1);

		// The typed values come back below as a 90 second timer and as Melo and the goal placed by
		// blocks 3 and 16.
		Field(80, 625, "90");
		Field(61, 600, "3");
		Field(116, 600, "2");
		Field(61, 575, "16");
		Field(116, 575, "4");
		Play.Tap(60, 550);
		Assert.Equal(90, MapData.MAXTimer);
		Vector3 three = Play.Block(3).transform.position, sixteen = Play.Block(16).transform.position;
		Assert.Equal(three + new Vector3(0.5f * MapData.Root3, 0, -0.75f * MapData.BlockRadius), Play.Object("PLAYER").transform.position);
		Assert.Equal(sixteen + new Vector3(-MapData.Root3, 0, 0), Play.Object("GameClear").transform.position);

		Play.Tap(80, 170);
		// With no level typed, LevelNow is -1.
		Assert.Equal(-1, MenuControl.LevelNow);
		Field(15, 170, "1");
		Play.Tap(80, 170);
		Assert.Equal("2_block2", MapData.Block[2].renderer.material.mainTexture.name);
		string resources = Resources.root;
		string level = Path.Combine(Path.GetTempPath(), "melo-" + System.Guid.NewGuid(), "BlocksImage", "Level0");
		try {
			Directory.CreateDirectory(level);
			// Ten empty images, 00 to 09, and two sounds, 10 and 11. An empty image loads as a 1
			// by 1 texture.
			for (int i = 0; i < 12; i++) File.WriteAllBytes(Path.Combine(level, i.ToString("00") + (i < 10 ? ".png" : ".wav")), new byte[0]);
			// Two folders up, so BlocksImage/Level0 resolves inside the temporary folder. It is
			// put back in finally for later tests.
			Resources.root = Path.GetDirectoryName(Path.GetDirectoryName(level));
			Play.Tap(80, 170);
		} finally {
			Resources.root = resources;
			Directory.Delete(Path.GetDirectoryName(Path.GetDirectoryName(level)), true);
		}
		Assert.Equal("10", MapData.Background.audio.clip.name);
		Assert.Equal("11", MapData.Background.transform.GetChild(0).audio.clip.name);

		Play.Tap(45, 205);
		Play.Wait(0.5f);
		Assert.True(File.Exists(GUIEditor.LevelPath + "9999" + GUIEditor.LevelSub));
		Assert.Equal(9999, MenuControl.StageNow);
		Assert.Equal("MainGame", Engine.LoadedLevel);
	}

	[Fact]
	public void LevelSavedByTheEditorReadsBackThroughLoadMapData()
	{
		Editor();
		foreach (int block in new[] { 1, 2, 8, 8, 12 }) {
			Play.Tap(Play.Block(block));
			Play.Wait(0.4f);
		}
		MapData.PlayerPlace = 5;
		MapData.PlayerSide = 3;
		MapData.ClearPlace = 17;
		MapData.ClearSide = 0;
		int[] data = (int[])MapData.BlocksData.Clone(), holes = (int[])MapData.BlocksHole.Clone(), items = (int[])MapData.BlocksItems.Clone();
		int[] turns = (int[])MapData.BlocksRotate.Clone();
		turns[1] += 1;
		turns[2] += 1;
		turns[8] += 2;
		turns[12] += 1;
		Field(110, 265, "101");
		Play.Tap(45, 245);

		string resources = Resources.root;
		string dir = Path.Combine(Path.GetTempPath(), "melo-" + System.Guid.NewGuid());
		try {
			Directory.CreateDirectory(Path.Combine(dir, "StageData"));
			// Level 0 stage 0 is stage number 0101, the name LOADMapData reads.
			File.Copy(GUIEditor.LevelPath + "0101" + GUIEditor.LevelSub, Path.Combine(dir, "StageData", "0101.bytes"));
			Resources.root = dir;
			MenuControl.LevelNow = MenuControl.StageNow = 0;
			MapData.LOADMapData(0);
		} finally {
			Resources.root = resources;
			Directory.Delete(dir, true);
		}
		Assert.Equal(new[] { 5, 3, 17, 0 }, new[] { MapData.PlayerPlace, MapData.PlayerSide, MapData.ClearPlace, MapData.ClearSide });
		for (int i = 0; i < MapData.MAXBlockSize; i++) {
			Assert.Equal(data[i], MapData.BlocksData[i]);
			Assert.Equal(holes[i], MapData.BlocksHole[i]);
			Assert.Equal(items[i], MapData.BlocksItems[i]);
			// Turns are compared modulo 6 and made non-negative, so -1 and 5 match.
			Assert.Equal((turns[i] % 6 + 6) % 6, (MapData.BlocksRotate[i] % 6 + 6) % 6);
		}
	}

	[Fact]
	public void ScriptTypesTextOfSeveralWordsIntoTheField()
	{
		Editor();
		string script = Path.GetTempFileName();
		File.WriteAllLines(script, new[] { "tap 110 265", "type 1 2 x" });
		StringWriter output = new StringWriter();
		TextWriter console = System.Console.Out;
		System.Console.SetOut(output);
		try {
			Program.Main(new[] { script });
		} finally {
			System.Console.SetOut(console);
			File.Delete(script);
		}
		// The type command hands the inner spaces on to the field.
		Assert.Equal("1 2 ", Camera.main.GetComponent<GUIEditor>().levelnow);
		Assert.DoesNotContain("cannot read", output.ToString());
	}

	[Fact]
	public void StageNumbersAreLevelAndStageInFourDigits()
	{
		// Level and stage count from one in the number: (1 + 1) * 100 + (2 + 1) = 203, and level 2
		// stage 9 gives 0310.
		Assert.Equal(203, MapData.GetMapNum(1, 2));
		Assert.Equal("0203", MapData.FormatInt(203, MapData.LevelLength));
		// Longer numbers are not cut to four digits.
		Assert.Equal("12345", MapData.FormatInt(12345, MapData.LevelLength));
		MenuControl.LevelNow = 2;
		MenuControl.StageNow = 9;
		Assert.Equal("0310", MapData.GetMapNum());
	}

	[Fact]
	public void LoadMapDataReadsTheStageFileOrFallsBackToTheDefaultMap()
	{
		Play.Scene("MainMenu");
		MenuControl.StageNow = 1;
		MapData.LOADMapData(1);
		Assert.Equal(new[] { 11, 1, 16, 4 }, new[] { MapData.PlayerPlace, MapData.PlayerSide, MapData.ClearPlace, MapData.ClearSide });
		Assert.Equal(120, MapData.MAXTimer);
		Assert.Equal(5, MapData.BlocksData[7]);
		Assert.Equal(3, MapData.BlocksRotate[7]);
		Assert.Equal(6, MapData.BlocksItems[7]);
		Assert.Equal(-3, MapData.BlocksHole[0]);

		// Stage index 3 is 0104, which has no data, so this is MapData's default map.
		MenuControl.StageNow = 3;
		MapData.LOADMapData(3);
		Assert.Equal(new[] { 18, 0, 12, 5 }, new[] { MapData.PlayerPlace, MapData.PlayerSide, MapData.ClearPlace, MapData.ClearSide });
		Assert.Equal(45, MapData.MAXTimer);
		Assert.Equal(11, MapData.BlocksData[2]);
	}
}
