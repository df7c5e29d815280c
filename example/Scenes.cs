// Does Unity's part for the game: builds the scenes that the scripts load (MainMenu, MainGame, EditScene)
// from placeholders (blank textures, plain objects), with the components, fields and array sizes a scene sets.
// The screen is 960x640; in MainGame and EditScene the camera looks down on the board with 64 pixels a unit.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// The screen size is cast from PlayerData's float vector to int. Each builder is then handed
	/// to Engine under the scene name the scripts load.
	/// </summary>
	public static void Register()
	{
		Screen.width = (int)PlayerData.DefaultScreenSize.x;
		Screen.height = (int)PlayerData.DefaultScreenSize.y;
		Engine.RegisterScene("MainMenu", MainMenu);
		Engine.RegisterScene("MainGame", MainGame);
		Engine.RegisterScene("EditScene", EditScene);
	}

	// --- placeholders ---

	static Texture Tex(string name) { return Tex(name, 64, 64); }
	/// <summary>
	/// Every placeholder texture is a blank Texture2D carrying only a name and a size; the
	/// one-argument form gives 64x64.
	/// </summary>
	static Texture Tex(string name, int width, int height) { return new Texture2D(width, height) { name = name }; }

	/// <summary>
	/// Keeps the order of the names, so index i holds the texture named names[i].
	/// </summary>
	static Texture[] Texs(params string[] names)
	{
		Texture[] textures = new Texture[names.Length];
		for (int i = 0; i < names.Length; i++) textures[i] = Tex(names[i]);
		return textures;
	}

	/// <summary>
	/// Names are numbered from 0: Texs("Melo", 2) gives Melo0 and Melo1. A count of 0 gives an
	/// empty array.
	/// </summary>
	static Texture[] Texs(string name, int count)
	{
		Texture[] textures = new Texture[count];
		for (int i = 0; i < count; i++) textures[i] = Tex(name + i);
		return textures;
	}

	/// <summary>
	/// Builds equal rects stepped by (dx, dy). Rects(3, 330, 380, 300, 40, 0, 0) gives three
	/// identical rects at (330, 380). Rects(4, 220, 430, 60, 60, 0, -90) gives y values 430, 340,
	/// 250 and 160.
	/// </summary>
	static Rect[] Rects(int count, float x, float y, float w, float h, float dx, float dy)
	{
		Rect[] rects = new Rect[count];
		for (int i = 0; i < count; i++) rects[i] = new Rect(x + dx * i, y + dy * i, w, h);
		return rects;
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	/// <summary>
	/// The coordinates are world coordinates set through transform.position; a null parent leaves
	/// the object at the root.
	/// </summary>
	static GameObject Obj(string name, GameObject parent, float x, float y, float z)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	static GameObject Plane(string name, GameObject parent, float x, float y, float z)
	{
		GameObject g = Obj(name, parent, x, y, z);
		// The material shows a fresh 64x64 texture carrying the object's own name.
		g.AddComponent<Renderer>().material.mainTexture = Tex(name);
		return g;
	}

	static GameObject Sound(GameObject g, string clip)
	{
		// Sound, Sphere and Hidden return the object they were given, so calls nest, as in
		// Sound(Sphere(Plane(...))).
		g.AddComponent<AudioSource>().clip = Clip(clip);
		return g;
	}

	static GameObject Sphere(GameObject g, float radius, bool trigger)
	{
		SphereCollider c = g.AddComponent<SphereCollider>();
		c.radius = radius;
		c.isTrigger = trigger;
		return g;
	}

	static GameObject Hidden(GameObject g)
	{
		g.SetActiveRecursively(false);
		return g;
	}

	static GameObject[] Planes(string name, GameObject parent, int count, float z)
	{
		GameObject[] planes = new GameObject[count];
		// Spreads count planes numbered from 0 along x, starting at -3 and stepping by 6/count, at
		// height 4.2. With count 4 the x values are -3, -1.5, 0 and 1.5, so the last one stops
		// short of 3.
		for (int i = 0; i < count; i++) planes[i] = Plane(name + i, parent, -3 + 6f * i / count, 4.2f, z);
		return planes;
	}

	// A button of the game scene: tapped through MapMovement's ray, over the board.
	static GameObject Button(string name, GameObject parent, float x, float z)
	{
		// Sits at height 5 with a solid sphere of radius 0.5; the normal and pressed pictures are
		// separate textures named name and name + "Pressed".
		GameObject g = Sphere(Plane(name, parent, x, 5, z), 0.5f, false);
		ButtonTrigger trigger = g.AddComponent<ButtonTrigger>();
		trigger.NormalPIC = Tex(name);
		trigger.PressPIC = Tex(name + "Pressed");
		return g;
	}

	// --- MainMenu ---

	public static void MainMenu()
	{
		// The menu controller, the sound controller and every menu drawer share this one camera
		// object.
		GameObject camera = Obj("Main Camera", null, 0, 10, 0);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<MenuControl>().FadeImg = Tex("Fade");
		// The clip order matches PlaySound's indices: 0 StageStart, 1 Back, 2 Sound2, 3 Refuse, 4
		// Button. The camera's own AudioSource holds MenuBGM, which MenuSoundController.Start
		// plays.
		Sound(camera, "MenuBGM").AddComponent<MenuSoundController>().Sounds = new AudioClip[] {
			Clip("StageStart"), Clip("Back"), Clip("Sound2"), Clip("Refuse"), Clip("Button") };

		DrawMainMenu_Tex main = camera.AddComponent<DrawMainMenu_Tex>();
		// Chained assignment gives both background fields the same texture object.
		main.BackgroundImg = main.AndroidBackgroundImg = Tex("MenuBackground", 960, 640);
		main.TitleImg = Tex("Title");
		main.TitleLiteImg = Tex("TitleLite");
		main.BackCloudImg = Tex("Cloud", 960, 100);
		main.BuyImg = Tex("Buy");
		main.TitleLangImg = Texs("TitleEnglish", "TitleJapanese", "TitleChinese");
		main.MeloImg = Texs("Melo", 2);
		main.GlowImg = Texs("NormalMode", "Glow1", "Glow2", "Glow3", "Glow4", "Glow5");
		main.AndroidGlowImg = Texs("EasyMode", "Continue", "Tutorial", "Options");
		main.PressImg = Texs("Facebook", "GameCenter", "Home", "Plurk", "QQ", "Weibo", "Twitter");
		main.BackgroundRect = new Rect(0, 0, 960, 640);
		main.TitleRect = main.TitleLiteRect = new Rect(280, 420, 400, 180);
		// Three equal rects at one spot, one for each of the three TitleLangImg entries.
		main.TitleLangRect = Rects(3, 330, 380, 300, 40, 0, 0);
		main.MeloRect = new Rect(60, 60, 200, 200);
		// The five rects run down from y 330 in steps of 70: 330, 260, 190, 120 and 50.
		main.AndroidGlowRect = Rects(5, 640, 330, 240, 60, 0, -70);
		main.BackCloudRect = new Rect(0, 540, 960, 100);
		// All three regional fields hold the same array object, so a change through one is seen
		// through all. It contains seven 50x50 rects at x 300, 360, up to 660.
		main.TW_PressRect = main.JP_PressRect = main.CN_PressRect = Rects(7, 300, 10, 50, 50, 60, 0);

		DrawLevelMenu_Tex level = camera.AddComponent<DrawLevelMenu_Tex>();
		level.BackgroundImg = Tex("LevelBackground", 960, 640);
		// One numbered texture per level, Level0 up to Level(LevelMax-1).
		level.LevelButtonImg = Texs("Level", MenuControl.LevelMax);
		level.AddLockImg = Tex("Lock");
		level.BackButtonImg = Tex("Back");
		level.BackgroundRect = new Rect(0, 0, 960, 640);
		// LevelButtonRect already holds LevelMax entries from its field initializer and is filled
		// in place, three buttons to a row. Level 4 is in column 1 and row 1, so its rect is at
		// (400, 140).
		for (int i = 0; i < MenuControl.LevelMax; i++) level.LevelButtonRect[i] = new Rect(180 + 220 * (i % 3), 360 - 220 * (i / 3), 160, 160);
		level.AddLockRect = new Rect(55, 55, 50, 50);
		level.BackButtonRect = new Rect(20, 20, 100, 60);

		DrawStageMenu_Tex stage = camera.AddComponent<DrawStageMenu_Tex>();
		// One stage background per level.
		stage.BackgroundImg = Texs("StageBackground", MenuControl.LevelMax);
		stage.StageButtonImg = Texs("Stage", MenuControl.StageMax);
		stage.PlayerImg = Tex("StagePlayer");
		stage.TitleImg = Tex("StageTitle");
		stage.AddStarGetImg = Tex("Star");
		stage.AddLockImg = Tex("Lock");
		stage.AddCrownImg = Tex("Crown");
		stage.AddScoreBackImg = Tex("ScoreBack");
		stage.ScoreSignImg = Tex("ScoreSign");
		stage.ScoreSignTitleImg = Tex("ScoreSignTitle");
		stage.BackButtonImg = Tex("Back");
		stage.AddScoreNumImg = Texs("d", 10);
		stage.StageScoreNumImg = Texs("D", 10);
		stage.ScoreSignRect = new Rect(690, 560, 220, 60);
		stage.ScoreSignTitleRect = new Rect(560, 560, 130, 60);
		stage.BackgroundRect = new Rect(0, 0, 960, 640);
		// StageButtonRect is filled in place, so it must already hold StageMax entries; buttons go
		// five to a row, 150 apart. Stage 7 is in column 2 and row 1, so its rect is at (430,
		// 120).
		for (int i = 0; i < MenuControl.StageMax; i++) stage.StageButtonRect[i] = new Rect(130 + 150 * (i % 5), 320 - 200 * (i / 5), 120, 120);
		stage.StageButtonAdd = new Rect[] { new Rect(10, 85, 30, 30), new Rect(45, 85, 30, 30), new Rect(80, 85, 30, 30),
			new Rect(35, 35, 50, 50), new Rect(85, 10, 30, 30), new Rect(0, -40, 120, 30) };
		stage.PlayerRect = new Rect(20, 480, 100, 140);
		stage.TitleRect = new Rect(300, 560, 240, 70);
		stage.BackButtonRect = new Rect(20, 20, 100, 60);
		// Four digit slots 25 apart, at x 10, 35, 60 and 85.
		stage.AddScoreNumRect = Rects(4, 10, 3, 22, 24, 25, 0);
		// Five 36x40 digits from x 710: 710, 750, 790, 830 and 870.
		stage.StageScoreNumRect = Rects(5, 710, 570, 36, 40, 40, 0);

		DrawOptionMenu_Tex option = camera.AddComponent<DrawOptionMenu_Tex>();
		option.BackgroundImg = Tex("OptionBackground", 960, 640);
		option.FrameImg = Tex("Frame");
		option.TitleImg = Tex("OptionTitle");
		option.BackButtonImg = Tex("Back");
		option.OptionTextBackImg = Tex("OptionTextBack");
		option.FrameImgs = Texs("FrameS", 6);
		option.OptionIconImg = Texs("OptionIcon", 4);
		// Eight text textures against four text rects; index i and index i + 4 hold the On and Off
		// names of the same option, and DeleteProgress fills both halves.
		option.OptionTextImg = Texs("MusicOn", "SoundOn", "TutorialOn", "DeleteProgress", "MusicOff", "SoundOff", "TutorialOff", "DeleteProgress");
		option.AddOptionSelectImg = Texs("Checked", "Unchecked", "Delete");
		option.BackgroundRect = new Rect(0, 0, 960, 640);
		option.FrameRect = new Rect(200, 100, 560, 440);
		option.TitleRect = new Rect(330, 540, 300, 60);
		option.BackButtonRect = new Rect(20, 20, 100, 60);
		// Eight 70x20 pieces side by side, from x 200 to 690 in steps of 70; the tutorial below
		// uses the same row at y 120.
		option.FrameRects = Rects(8, 200, 100, 70, 20, 70, 0);
		// Each of these four option columns has four rows 90 apart, from y 430 down to 160, so the
		// icon, text, text back and select rects of one row line up.
		option.OptionIconRect = Rects(4, 220, 430, 60, 60, 0, -90);
		option.OptionTextRect = Rects(4, 300, 430, 280, 60, 0, -90);
		option.OptionTextBackRect = Rects(4, 290, 425, 300, 70, 0, -90);
		option.OptionSelectRect = Rects(4, 620, 430, 60, 60, 0, -90);
		PopUpMenu_Tex popup = camera.AddComponent<PopUpMenu_Tex>();
		popup.BackgroundImg = Tex("PopUp");
		popup.YesButtonImg = Tex("Yes");
		popup.NoButtonImg = Tex("No");
		popup.BackgroundRect = new Rect(280, 200, 400, 240);
		popup.YesButtonRect = new Rect(330, 230, 120, 60);
		popup.NoButtonRect = new Rect(510, 230, 120, 60);
		// Built disabled, so its Update does not run until the component is enabled;
		// PopUpMenu_Tex.ClearMenu disables it again.
		popup.enabled = false;

		DrawTutorial_Tex tutorial = camera.AddComponent<DrawTutorial_Tex>();
		// Unlike the other menus, the tutorial background is 170x174, and its rect has that size
		// at the origin.
		tutorial.BackgroundImg = Tex("TutorialBackground", 170, 174);
		tutorial.TitleImg = Tex("TutorialTitle");
		tutorial.FrameImg = Tex("Frame");
		tutorial.ReturnButtonImg = Tex("Return");
		tutorial.BackButtonImg = Tex("Previous");
		tutorial.NextButtonImg = Tex("Next");
		tutorial.FrameImgs = Texs("FrameS", 6);
		tutorial.BackgroundRect = new Rect(0, 0, 170, 174);
		tutorial.TitleRect = new Rect(330, 560, 300, 60);
		tutorial.FrameRect = new Rect(200, 120, 560, 420);
		tutorial.ReturnButtonRect = new Rect(20, 20, 100, 60);
		tutorial.BackButtonRect = new Rect(220, 40, 120, 60);
		tutorial.NextButtonRect = new Rect(620, 40, 120, 60);
		tutorial.TutorPicRect = new Rect(230, 140, 500, 380);
		tutorial.FrameRects = Rects(8, 200, 120, 70, 20, 70, 0);

		// GUIText reads its transform position as viewport fractions, so (0.05, 0.12) is near the
		// lower left; z orders GUI elements.
		GameObject slogan = Obj("Slogan", null, 0.05f, 0.12f, 5);
		slogan.AddComponent<GUIText>();
		slogan.AddComponent<SloganManager>();
		// The close button's rect ends at x 950, inside the 960-wide screen.
		Obj("CloseButton", null, 0, 0, 0).AddComponent<CloseButton>().rect = new Rect(860, 10, 90, 40);
		GameObject draggable = Obj("Draggable", null, 0.01f, 0.47f, 50);
		GUITexture dragTexture = draggable.AddComponent<GUITexture>();
		// The Draggable texture is 80x80 and is drawn through an 80x80 pixel inset.
		dragTexture.texture = Tex("Draggable", 80, 80);
		dragTexture.pixelInset = new Rect(0, 0, 80, 80);
		// Draggable starts at viewport (0.01, 0.47) with z 50, and its border allows 0 to 0.9 on
		// each axis.
		draggable.AddComponent<DraggableTex>().border = new DraggableTex.Border { minX = 0, maxX = 0.9f, minY = 0, maxY = 0.9f };
	}

	// --- the pieces MainGame and EditScene share ---

	const int HoleBlock = 11, TeleportBlockType = 5, ReturnBlockType = 10;
	/// <summary>
	/// Prefabs and unused pieces are parked at least Far units out. Each family has its own z row
	/// (Far, -Far, 2Far, up to 8Far) with entries 3 apart in x, keeping them away from each other
	/// and from the board near the origin.
	/// </summary>
	const float Far = 100;

	// A side's point in a block's own space: side 0 up-right, then clockwise, turned by the block's offset.
	static Vector3 Side(int side, float offset)
	{
		// Each side index is a 60-degree step, and offset adds fractions of a step. With offset 0,
		// side 0 is at 60 degrees, side 1 is at 0 degrees (x = Root3, z = 0) and side 4 is at -180
		// degrees (x = -Root3). Sides 1 and 4 are therefore opposite, and a path between them
		// passes through the centre; an offset of 0.5 turns every side by 30 degrees.
		float angle = (60 - 60 * (side + offset)) * Mathf.PI / 180;
		return new Vector3(MapData.Root3 * (float)System.Math.Cos(angle), 0, MapData.Root3 * (float)System.Math.Sin(angle));
	}

	static GameObject Trigger(string name, GameObject parent, Vector3 at, float radius)
	{
		GameObject g = Sphere(Obj(name, parent, at.x, at.y, at.z), radius, true);
		// Every trigger gets the layer value that Item also gives its items.
		g.layer = Physics.IgnoreRaycastLayer;
		return g;
	}

	// A path straight across the block, from side to side, with its trigger at the side it starts from.
	static GameObject Path(GameObject block, float offset, int from, int to)
	{
		iTweenPath path = block.AddComponent<iTweenPath>();
		// The path name is "from-to", for example "1-4", and its three nodes run side, centre,
		// side.
		path.pathName = from + "-" + to;
		path.nodes = new List<Vector3> { Side(from, offset), Vector3.zero, Side(to, offset) };
		// The nodes stay in the block's own space, but Obj takes world coordinates, hence the
		// block position is added. The trigger name is PathTrigger.TriName followed by the path
		// name.
		return Trigger(PathTrigger.TriName + path.pathName, block, block.transform.position + Side(from, offset), 0.1f);
	}

	// Stand in for the missing block prefabs block00-block019: a plain block, its paths straight across and back
	// (sides 1 and 4 of its own); 11 is the hole, 5 a teleport gate at side 1, 10 sends Melo back at side 4.
	static void BlockPrefabs()
	{
		for (int type = 0; type < 20; type++) {
			// Block type t sits at x Far + 3t on the z = Far row, so the 20 prefabs run from x 100
			// to 157, each with a solid sphere of radius 0.7.
			GameObject block = Sphere(Plane(MapData.BlockName + type, null, Far + 3 * type, 0, Far), 0.7f, false);
			block.AddComponent<Block>();
			// MapData.BlockRotateOff must hold at least 20 entries; the value turns every side
			// point of that block.
			float offset = MapData.BlockRotateOff[type];
			// Each type takes exactly one branch. The hole gets no path at all, only a 0.8 trigger
			// at its centre and the Break sound.
			if (type == HoleBlock) {
				Sound(block, "Break");
				Trigger("HoleTri", block, block.transform.position, 0.8f).AddComponent<HoleTrigger>();
			} else if (type == ReturnBlockType) {
				// The return block has a 1-4 path only; its Return trigger sits at side 4, where
				// that path ends.
				Path(block, offset, 1, 4).AddComponent<PathTrigger>();
				Trigger("Return", block, block.transform.position + Side(4, offset), 0.1f).AddComponent<ReturnBlock>();
			} else if (type == TeleportBlockType) {
				// The trigger of the 1-4 path is itself the gate, carrying the Teleport sound, the
				// Teleport0 tag and TeleportBlock but no PathTrigger; only the 4-1 trigger gets a
				// PathTrigger.
				GameObject gate = Sound(Path(block, offset, 1, 4), "Teleport");
				gate.tag = "Teleport0";
				gate.AddComponent<TeleportBlock>();
				Path(block, offset, 4, 1).AddComponent<PathTrigger>();
			} else {
				Path(block, offset, 1, 4).AddComponent<PathTrigger>();
				Path(block, offset, 4, 1).AddComponent<PathTrigger>();
			}
		}
	}

	// Items let taps through to the block beneath.
	static GameObject Item(int number)
	{
		// Item n sits at x Far + 3n on the z = -Far row, with a trigger sphere of radius 0.25.
		GameObject item = Sphere(Plane(MapData.ItemName + number, null, Far + 3 * number, 0, -Far), 0.25f, true);
		item.layer = Physics.IgnoreRaycastLayer;
		return item;
	}

	// item0 gem, 1 time, 2 crasher, 3 rock, 4 and 8 puzzle pieces, 5 falling stone, 6 fog, 7 time.
	static void ItemPrefabs()
	{
		GameObject star = Item(0);
		star.AddComponent<Star>();
		star.AddComponent<UpDownAnimation>();
		// Each child piece is placed at its item's own world spot: the star glow at Far, the
		// crasher glow at Far + 6 (Item 2), the rock's inside at Far + 9 (Item 3) and the falling
		// stone at Far + 15 (Item 5), raised 0.5.
		Plane("StarGlow", star, Far, 0, -Far);
		Item(1).AddComponent<Timer>();
		GameObject crasher = Item(2);
		crasher.AddComponent<Crasher>();
		crasher.AddComponent<UpDownAnimation>();
		Plane("StarGlow", crasher, Far + 6, 0, -Far);
		GameObject rock = Sound(Item(3), "RockBreak");
		rock.AddComponent<Rigidbody>();
		rock.AddComponent<Rock>();
		Plane("RockInside", rock, Far + 9, 0, -Far).AddComponent<TriggerAnimation>();
		// Item 4 carries puzzle number 2 and item 8 carries puzzle number 1.
		Item(4).AddComponent<Puzzle>().PuzzleNum = 2;
		GameObject stone = Sound(Item(5), "Stone");
		stone.AddComponent<FallenStone>().FallStone = Plane("FallStone", stone, Far + 15, 0.5f, -Far);
		// GetComponent fetches the FallenStone added just above, so the stone plane it holds also
		// gets a TriggerAnimation.
		stone.GetComponent<FallenStone>().FallStone.AddComponent<TriggerAnimation>();
		Item(6).AddComponent<Fog>();
		Item(7).AddComponent<Timer>();
		Item(8).AddComponent<Puzzle>().PuzzleNum = 1;
	}

	static GameObject Player()
	{
		// The player and all its parts are parked at (-10, -10, -10), with a solid sphere of
		// radius 0.1, a Rigidbody and the Lose clip.
		GameObject player = Sound(Sphere(Plane("PLAYER", null, -10, -10, -10), 0.1f, false), "Lose");
		player.AddComponent<Rigidbody>();
		PlayerControl control = player.AddComponent<PlayerControl>();
		control.SideArrow = Hidden(Plane("SideArrow", player, -10, -10, -10));
		string[] states = { "Walk", "WalkHurry", "Stop", "StopHurry", "Lose", "Win", "Rotate", "FallDead", "Run", "RunHurry" };
		// The array is sized STATE_MAX, but only the ten named states are filled, so STATE_MAX
		// must be at least 10 or the loop throws; any further entries stay null.
		control.STATEANIs = new GameObject[PlayerControl.STATE_MAX];
		for (int i = 0; i < states.Length; i++) {
			control.STATEANIs[i] = Plane(states[i], player, -10, -10, -10);
			control.STATEANIs[i].AddComponent<TriggerAnimation>();
			// Only the animation at index STATE_WALK starts active.
			control.STATEANIs[i].active = i == PlayerControl.STATE_WALK;
		}
		return player;
	}

	// The prefabs, containers and scenery that MapData.SETBlockData finds by name; the hole-state pieces where given.
	static void Board(Vector3[] holeStates)
	{
		BlockPrefabs();
		ItemPrefabs();
		for (int i = 0; i < 6; i++) {
			// i 0 and 1 give BlockBackName + "00" and "01"; i 2 to 5 give BlockBreakName + 0 to 3.
			// holeStates must hold at least six points.
			string name = i < 2 ? MapData.BlockBackName + "0" + i : MapData.BlockBreakName + (i - 2);
			GameObject piece = Plane(name, null, holeStates[i].x, holeStates[i].y, holeStates[i].z);
			// Only pieces placed below Far in x get a 0.38 sphere. MainGame's offscreen spots
			// start at x Far and get none, while the editor's palette spots all do.
			if (holeStates[i].x < Far) Sphere(piece, 0.38f, false);
		}
		// TouchMark is parked on the z = 2Far row with a solid sphere of radius 0.35.
		Sphere(Plane(MapData.TouchMarkName, null, Far, 0, 2 * Far), 0.35f, false);
		Plane("PuzzleBack", null, Far, 0, 3 * Far);
		Plane("PuzzleGlow", null, -10, -10, -10).AddComponent<RotateAnimation>();
		Sound(Obj("Blocks", null, 0, 0, 0), "Break");
		Obj("TouchSpheres", null, 0, 0, 0);
		Obj("Items", null, 0, 0, 0);
		Obj("Puzzles", null, 0, 0, 0).AddComponent<PuzzleGlowControl>();
		// The Background carries the BGM source, and its child BackgroundHurry carries BGM_Hurry.
		GameObject background = Sound(Plane("Background", null, 0, -3, 2), "BGM");
		background.AddComponent<ScrollAnimation>();
		Sound(Obj("BackgroundHurry", background, 0, -3, 2), "BGM_Hurry");
		// Four decorations at height -2: i 0 at (-5.5, z 6), 1 at (-5.5, z -2), 2 at (5.5, z 6), 3
		// at (5.5, z -2).
		for (int i = 0; i < 4; i++) Plane("BackDecoration" + i, null, i < 2 ? -5.5f : 5.5f, -2, i % 2 == 0 ? 6 : -2);
		Player();
		GameObject clear = Sound(Sphere(Plane("GameClear", null, 0, 0, -Far), 0.3f, true), "Clear");
		clear.AddComponent<GameClearTrigger>();
		clear.AddComponent<TileAnimation>();
		Plane("Selector", null, -10, -10, -10);
		Plane("Selector_RED", null, -10, -10, -10);
	}

	static Vector3[] Offscreen(int count)
	{
		Vector3[] at = new Vector3[count];
		// Parking spots on the z = 4Far row, 3 apart: Offscreen(6) gives x 100 up to 115.
		for (int i = 0; i < count; i++) at[i] = new Vector3(Far + 3 * i, 0, 4 * Far);
		return at;
	}

	// --- MainGame ---

	public static void MainGame()
	{
		GameObject camera = Obj("Main Camera", null, 0, 10, 2);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>().orthographicSize = 5;
		camera.AddComponent<MapMovement>();
		StateControl state = camera.AddComponent<StateControl>();
		// The three star sockets line up 0.7 apart at x -6.5, -5.8 and -5.1 on z 6.4, with the
		// crasher point below them at z 5.6.
		state.StarSocket1 = Obj("StarSocket1", null, -6.5f, 1, 6.4f);
		state.StarSocket2 = Obj("StarSocket2", null, -5.8f, 1, 6.4f);
		state.StarSocket3 = Obj("StarSocket3", null, -5.1f, 1, 6.4f);
		state.CrasherPoint = Obj("CrasherPoint", null, -6.5f, 1, 5.6f);
		DrawStringControl strings = camera.AddComponent<DrawStringControl>();
		// Each font array has three entries with the same name and size, but each entry is a
		// separate texture object.
		strings.Font1 = new Texture[] { Tex("Font1", 320, 32), Tex("Font1", 320, 32), Tex("Font1", 320, 32) };
		strings.Font2 = new Texture[] { Tex("Font2", 320, 32), Tex("Font2", 320, 32), Tex("Font2", 320, 32) };
		camera.AddComponent<GUIController>();

		Board(Offscreen(6));
		Plane("LoadingImg", null, 0, 6, 2);

		GameObject ui = Obj("small_UI", null, 0, 4, 7);
		TimeBarControl bar = Obj("TimeBar", null, 0, 4, 7.5f).AddComponent<TimeBarControl>();
		// The time and stop bars share one layout: head at x 3.875, body at 0, end at -3.875. The
		// time bar's pieces hang on TimeBar at z 7.5, and the stop bar's pieces hang on small_UI
		// at z 7.
		bar.TimeBarHead = Plane("TimeBarHead", bar.gameObject, 3.875f, 4, 7.5f);
		bar.TimeBarBody = Plane("TimeBarBody", bar.gameObject, 0, 4, 7.5f);
		bar.TimeBarEnd = Plane("TimeBarEnd", bar.gameObject, -3.875f, 4, 7.5f);
		bar.StopBarHead = Plane("StopBarHead", ui, 3.875f, 4, 7);
		bar.StopBarBody = Plane("StopBarBody", ui, 0, 4, 7);
		bar.StopBarEnd = Plane("StopBarEnd", ui, -3.875f, 4, 7);
		// Both locks start hidden, 0.1 above their bars.
		bar.TimeBarLock = Hidden(Plane("TimeBarLock", bar.gameObject, 0, 4.1f, 7.5f));
		bar.StopBarLock = Hidden(Plane("StopBarLock", ui, 0, 4.1f, 7));
		Plane("TimeBarGlow", null, 0, 4.1f, 7.5f);
		Plane("StopBarGlow", null, 0, 4.1f, 7);
		Plane("BlocksGlow", null, 0, -1, 2).AddComponent<AlphaAnimation>();
		// Pause sits at the top right (6.875, z 6.375) and accelerate at the lower right (z -2);
		// AccSound is a child of the accelerate button carrying the Running clip.
		Sound(Button("ButtonPause", null, 6.875f, 6.375f), "Pause").AddComponent<ButtonPause>();
		GameObject acc = Sound(Button("ButtonAcc", null, 6.875f, -2), "Accelerate");
		acc.AddComponent<ButtonAcc>();
		Sound(Obj("AccSound", acc, 6.875f, 5, -2), "Running");

		GameObject itemGet = Sound(Obj("ItemGet", null, 0, 1, 0), "GetItem");
		itemGet.AddComponent<ParticleEmitter>();
		itemGet.AddComponent<ItemGetAnimation>();
		GameObject effect = Obj("WinEffect", null, 0, 4, 0);
		// Both petals are parked on the z = 5Far row, 3 apart.
		effect.AddComponent<WinEffect>().effectitem = new GameObject[] { Plane("Petal0", effect, Far, 4, 5 * Far), Plane("Petal1", effect, Far + 3, 4, 5 * Far) };

		WinLose();
	}

	static GameObject Font(string name, GameObject parent, GameObject[] digits)
	{
		// Every font gets its own DrawScoreFont and its own digit holder, but all of them share
		// the same digit planes, which are not parented to any font.
		GameObject font = Obj(name, parent, 0, 4.3f, 2);
		DrawScoreFont draw = font.AddComponent<DrawScoreFont>();
		draw.AllFont = Obj(name + "Digits", font, 0, 4.3f, 2);
		draw.numFont = digits;
		return font;
	}

	// A comic: its pictures, and a tap at the right edge of the screen (over nothing of the board) steps it;
	// a later comic lies over an earlier one, which stays where it ended.
	static GameObject Comic(string name, GameObject parent, float y)
	{
		GameObject comic = Sphere(Plane(name, parent, 7.5f, y, 2), 1.2f, false);
		comic.AddComponent<ButtonTrigger>();
		return comic;
	}

	static void WinLose()
	{
		GameObject winlose = Obj("WINLOSE", null, 0, 4, 2);
		WinLoseControl control = winlose.AddComponent<WinLoseControl>();
		control.ScoreTitleImg = Texs("LevelTitle", MenuControl.LevelMax);
		control.CountDownTexture = Texs("CountDown", 7);
		control.AchIconTex = Texs("Achievement", (int)Achievement.ACH.Max);

		GameObject[] digits = new GameObject[11];
		// Eleven digit planes, named 0 to 9 and then "-", at x Far to Far + 30 on the z = 6Far
		// row.
		for (int i = 0; i < digits.Length; i++) digits[i] = Plane(i < 10 ? "" + i : "-", null, Far + 3 * i, 4, 6 * Far);
		control.ScoreFont = Font("ScoreFont", winlose, digits);
		control.TitleFont = Font("TitleFont", winlose, digits);
		control.BonusFont = Font("BonusFont", winlose, digits);

		GameObject score = control.DisplayScore = Sound(Plane("DisplayScore", winlose, 0, 4, 2), "ScoreCount");
		control.ScoreTitle = Plane("ScoreTitle", score, 0, 4.1f, 6.1f);
		control.ScorePerfect = Plane("ScorePerfect", score, 2.5f, 4.1f, 1.4f);
		control.ScoreNewRecord = Plane("ScoreNewRecord", score, 4.5f, 4.1f, 0.6f);
		// Four item icons under the score, at x -3, -1.5, 0 and 1.5, with z 3.8.
		control.ScoreItemIcon = Planes("ScoreItemIcon", score, 4, 3.8f);
		control.ScoreName = new GameObject[6];
		// Six name rows 0.8 apart, from z 5.4 down to 1.4.
		for (int i = 0; i < 6; i++) control.ScoreName[i] = Plane("ScoreName" + i, score, -2, 4.2f, 5.4f - 0.8f * i);
		GameObject winButtons = control.DisplayWinButton = Obj("DisplayWinButton", winlose, 0, 4, 2);
		// The score display and the win-button group each get their own Restart, Menu and
		// Nextstage buttons; the objects share names but are separate.
		foreach (GameObject parent in new GameObject[] { score, winButtons }) {
			Button("ButtonRestart", parent, -2, -1.5f).AddComponent<ButtonRestart>();
			Button("ButtonMenu", parent, 0, -1.5f).AddComponent<ButtonMenu>();
			Button("ButtonNextstage", parent, 2, -1.5f).AddComponent<ButtonNextstage>();
		}
		control.DisplayLose = Plane("DisplayLose", winlose, 0, 4, 2);
		control.DisplayPause = Plane("DisplayPause", winlose, 0, 4, 2);
		// The lose and pause displays each get Restart, Menu and Home instead.
		foreach (GameObject parent in new GameObject[] { control.DisplayLose, control.DisplayPause }) {
			Button("ButtonRestart", parent, -2, -1.5f).AddComponent<ButtonRestart>();
			Button("ButtonMenu", parent, 0, -1.5f).AddComponent<ButtonMenu>();
			Button("ButtonHome", parent, 2, -1.5f).AddComponent<ButtonHome>();
		}

		GameObject start = control.DisplayStart = Sound(Obj("DisplayStart", winlose, 0, 4, 2), "CountDown");
		control.GoPlane = Sound(Plane("GoPlane", start, 0, 4.2f, 2), "Go");
		// The comic display is itself a button, with ButtonComic added alongside its
		// ButtonTrigger.
		control.DisplayComic = Button("DisplayComic", winlose, 0, 2);
		control.DisplayComic.AddComponent<ButtonComic>();
		control.DisplayTutorial = Obj("DisplayTutorial", winlose, 0, 4, 2);
		control.TutorialTex = Plane("TutorialTex", control.DisplayTutorial, 0, 4.2f, 2);
		Button("ButtonTutorialOK", control.DisplayTutorial, 3, -1).AddComponent<ButtonTutorialOK>();
		control.DisplayWin = Plane("DisplayWin", winlose, 0, 4, 2);
		control.DisplayWinText = Plane("DisplayWinText", control.DisplayWin, 0, 4.1f, 3);
		control.DisplayWinPerfect = Plane("DisplayWinPerfect", control.DisplayWin, 0, 4.1f, 1);
		control.DisplayGray = Plane("DisplayGray", winlose, 0, 3.5f, 2);
		control.DisplayGray.AddComponent<GrayScaleEffect>();
		control.DisplayBlack = Plane("DisplayBlack", winlose, 0, 3.9f, 2);
		control.DisplayAch = Plane("DisplayAch", winlose, 0, 4.5f, 2);
		control.AchIcon = Plane("AchIcon", control.DisplayAch, -2, 4.6f, 2);
		// GUIText positions are viewport fractions, so the title and description are centred at x
		// 0.5, with the title above.
		control.AchTitle = Obj("AchTitle", control.DisplayAch, 0.5f, 0.55f, 0).AddComponent<GUIText>();
		control.AchDes = Obj("AchDes", control.DisplayAch, 0.5f, 0.45f, 0).AddComponent<GUIText>();
		control.LiteEnding = Plane("LiteEnding", winlose, 0, 4, 2);
		Button("ButtonBuy", control.LiteEnding, 0, 0).AddComponent<ButtonBuy>();

		control.Fireworks = new GameObject[4];
		GameObject spark = Plane("Spark", null, Far, 0, 7 * Far);
		// The spark's MeshFilter receives four vertices, all at the zero vector.
		spark.AddComponent<MeshFilter>().mesh.vertices = new Vector3[4];
		MaterialFadeOut fade = spark.AddComponent<MaterialFadeOut>();
		fade.originColor = Color.white;
		// The fade curve runs from 1 at time 0 down to 0 at time 1.
		fade.curve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
		for (int i = 0; i < 4; i++) {
			// Four spawners on the z = 8Far row, each with the spark as its only prefab and times
			// set to 8; each is stored already hidden.
			RandomInstantiate firework = Obj("Firework" + i, null, Far + 3 * i, 0, 8 * Far).AddComponent<RandomInstantiate>();
			firework.prefabs = new Transform[] { spark.transform };
			firework.times = 8;
			control.Fireworks[i] = Hidden(firework.gameObject);
		}

		GameObject comics = Obj("Comics", winlose, 0, 4, 2);
		control.op = Comic("OP", comics, 4.5f).AddComponent<ComicAnimationOP>();
		control.op.pics = Planes("OPPicture", control.op.gameObject, 4, 2);
		control.op.picitems = Planes("OPItem", control.op.gameObject, 5, 1);
		control.ed = Comic("ED", comics, 4.6f).AddComponent<ComicAnimationED>();
		control.ed.pics = Planes("EDPicture", control.ed.gameObject, 8, 2);
		control.ed.picitems = Planes("EDItem", control.ed.gameObject, 3, 1);
		control.ted = Comic("TED", comics, 4.7f).AddComponent<ComicAnimationTED>();
		control.ted.pics = Planes("TEDPicture", control.ted.gameObject, 9, 2);
		control.ted.picitems = Planes("TEDItem", control.ted.gameObject, 6, 1);
		// These two pieces are children of the first TED picture and of the second TED item.
		Plane("TEDPicture0Inside", control.ted.pics[0], 0, 4.3f, 2);
		Plane("TEDItem1Inside", control.ted.picitems[1], 0, 4.3f, 1);
		// control.dur and levelStart refer to the same component.
		LevelStartAnimation levelStart = control.dur = Obj("LevelStart", comics, 0, 4, 2).AddComponent<LevelStartAnimation>();
		levelStart.LevelName = Plane("LevelName", levelStart.gameObject, 0, 4.2f, 4);
		levelStart.AniMelo = Obj("AniMelo", levelStart.gameObject, -3, 4.2f, 1);
		Plane("AniMeloPicture", levelStart.AniMelo, -3, 4.2f, 1);
		levelStart.AniMeloPic = Texs("LevelMelo", MenuControl.LevelMax);

		// Displays are hidden only after all their children exist, so Hidden's recursive pass
		// reaches every child.
		foreach (GameObject display in new GameObject[] { score, winButtons, control.DisplayLose, control.DisplayPause, start,
			control.DisplayComic, control.DisplayTutorial, control.DisplayWin, control.DisplayGray, control.DisplayBlack,
			control.DisplayAch, control.LiteEnding, control.op.gameObject, control.ed.gameObject, control.ted.gameObject, levelStart.gameObject }) {
			Hidden(display);
		}
	}

	// --- EditScene ---

	// The palette on the right: the blocks EB0-EB19, the items EI0-EI8, then the hole-state pieces.
	public static Vector3 PaletteSlot(int slot) { return new Vector3(5.2f + 0.8f * (slot % 3), 0, 6.7f - 0.8f * (slot / 3)); }

	public static void EditScene()
	{
		GameObject camera = Obj("Main Camera", null, 0, 10, 2);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>().orthographicSize = 5;
		camera.AddComponent<GUIEditor>();
		camera.AddComponent<MapEditorMovement>();
		camera.AddComponent<StateControl>();
		Vector3[] holeStates = new Vector3[6];
		// The hole-state pieces take slots 29 to 34, after the 20 blocks and 9 items; lying below
		// Far in x, they get colliders in Board.
		for (int i = 0; i < 6; i++) holeStates[i] = PaletteSlot(29 + i);
		Board(holeStates);
		// Palette entries are plain planes with 0.38 spheres, separate from the block and item
		// prefabs parked at Far.
		for (int i = 0; i < 20; i++) Sphere(Plane(MapEditorMovement.EditorBlockName + i, null, PaletteSlot(i).x, 0, PaletteSlot(i).z), 0.38f, false);
		for (int i = 0; i < 9; i++) Sphere(Plane(MapEditorMovement.EditorItemName + i, null, PaletteSlot(20 + i).x, 0, PaletteSlot(20 + i).z), 0.38f, false);
	}
}
