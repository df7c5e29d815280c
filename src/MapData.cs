/*
 * Holds the puzzle board's shared static state and builds the board from it. SETBlockData finds
 * template objects in the scene by name. LOADMapData reads a stage file into four parallel
 * per-cell arrays, or falls back to LOADDefaultData, and setLevelImg skins the templates for the
 * current level. SETMapData then destroys the previous board, builds blocks, touch markers and
 * puzzle slots from those arrays through SetBlock and SetItem, places the clear gate and applies
 * the difficulty. Cells lie on a hexagonal grid spaced by Root3 and BlockRadius, and created
 * objects are found again later by their generated names.
 */
using UnityEngine;

public static class MapData
{
	public const string LoadStagePath = "StageData/" ;
	public const string LoadLevelImgPath = "BlocksImage/Level" ;
	public static AudioClip NormalSound; 
	public static AudioClip EXSound;

	public static float SCALE = 0.99f;

	public static float BlockRadius = 1.0f * SCALE;
	
	/// <summary>
	/// Half the width of a hexagonal cell, √3/2 scaled like BlockRadius; blocks in the same row sit
	/// 2*Root3 apart.
	/// </summary>
	public static float Root3 = 0.86602540378443864676372317075294f * SCALE;
	
	/// <summary>
	/// Set by SETMapData to the on-screen pixel distance of one Root3 step.
	/// </summary>
	public static float BlockScreenWidth = 0.0f;
	
	public static string BlockName = "block0";
	public static string BlockBackName = "blockback";
	public static string BlockBreakName = "blockbreak";
	public static string ItemName = "item";
	/// <summary>
	/// Infix in every generated block and item name; SETMapData switches it between "00" and "11"
	/// on each rebuild.
	/// </summary>
	public static string BlockNamePlus = "00";
	public static bool BlockNamePlusTrigger = true;
	public static string TouchMarkName = "TouchSphere";
	public static string PlayerName = "PLAYER";
	
	public static GameObject[] Block = null;
	public static GameObject[] Item = null;
	public static GameObject[] BlockBack = null;
	public static GameObject[] BlockBreak = null;
	public static GameObject TouchMark = null;
	public static GameObject Player = null;
	public static GameObject Background = null;
	public static GameObject[] BackDecoration = new GameObject[4];
	public static GameObject Blocks = null;
	public static GameObject TouchMarks = null;
	public static GameObject Items = null;
	public static GameObject Puzzles = null;
	public static GameObject PuzzleBack = null;
	public static GameObject PuzzleGlow = null;

	/// <summary>
	/// Parallel arrays with MAXBlockSize board cells followed by MAXPuzzleSize puzzle slots,
	/// holding block type, rotation in 60° steps, hole value and item number, where 0 means no
	/// item.
	/// </summary>
	public static int[] BlocksData = null;
	public static int[] BlocksRotate = null;
	public static int[] BlocksHole = null;
	public static int[] BlocksItems = null;
	public static string BlockPuzzleName = "Puzzle";

	/// <summary>
	/// Indexed by block type; SetBlock subtracts the entry from the stored rotation before
	/// multiplying by 60 degrees.
	/// </summary>
	public static float[] BlockRotateOff = new float[]{0 ,0 ,0 ,0 ,0 ,0 ,0 ,0.5f ,1 ,0 ,0.5f ,0.5f ,1.5f ,0 ,0 ,0 ,0 ,0 ,0 ,0 ,3f ,0, -1}; //反轉角度補償
	public static int BlockRow = 5;
	public static int BlockLine = 5;
	public static int PlayerPlace = 9;
	public static int PlayerSide = 0;
	public static int ClearPlace = 0;
	public static int ClearSide = 4;
	public static float MAXTimer = 15.0f;
	public static float MAXDTimer = 10.0f;
	public static int MAXBlockSize = 19;
	public static int MAXPuzzleSize = 4;
	public static int LevelLength = 4;

	/// <summary>
	/// Counts blocks made since the last rebuild and is appended to path and child names to make
	/// them unique.
	/// </summary>
	private static int BlockCount = 0 ;
	public static bool isEditor = false;

	/// <summary>
	/// SETs the block data.
	/// </summary>
	public static void SETBlockData(){
		// Templates are looked up by name, e.g. Block[12] from "block012" and BlockBack[1] from
		// "blockback01"; an entry stays null when its object is absent.
		Block = new GameObject[20];
		for (int count = 0; count < Block.Length ; count++) {
			Block[count] = GameObject.Find(BlockName+count);
		}
		Item = new GameObject[9];
		for (int count = 0; count < Item.Length ; count++) {
			Item[count] = GameObject.Find(ItemName+count);
		}
		BlockBack = new GameObject[2];
		for (int count = 0; count < 2 ; count++) {
			BlockBack[count] = GameObject.Find(BlockBackName+"0"+count);
		}
		BlockBreak = new GameObject[4];
		for (int count = 0; count < 4 ; count++) {
			BlockBreak[count] = GameObject.Find(BlockBreakName+count);
		}
		Player = GameObject.Find(PlayerName);
		TouchMark = GameObject.Find(TouchMarkName);
		Blocks = GameObject.Find("Blocks");
		TouchMarks = GameObject.Find("TouchSpheres");
		Items = GameObject.Find("Items");
		Puzzles = GameObject.Find("Puzzles");
		PuzzleBack = GameObject.Find("PuzzleBack");
		PuzzleGlow = GameObject.Find("PuzzleGlow");
		Background = GameObject.Find("Background");
		for (int count = 0; count < 4 ; count++) {
			BackDecoration[count] = GameObject.Find("BackDecoration"+count);
		}
	}
	
	/// <summary>
	/// Gets the map number.
	/// </summary>
	/// <returns>The map number.</returns>
	public static string GetMapNum(){
		// With LevelLength 4, level 0 stage 2 gives 103 and then "0103".
		return FormatInt(GetMapNum(0),LevelLength);
	}
	
	/// <summary>
	/// Gets the map number.
	/// </summary>
	/// <returns>The map number.</returns>
	/// <param name="none">None.</param>
	public static int GetMapNum(int none){
		return GetMapNum(MenuControl.LevelNow , MenuControl.StageNow);
	}
	
	/// <summary>
	/// Gets the map number.
	/// </summary>
	/// <returns>The map number.</returns>
	/// <param name="level">Level.</param>
	/// <param name="stage">Stage.</param>
	public static int GetMapNum(int level , int stage){
		// Level 1 stage 0 gives 201, so each level owns a run of map numbers starting at
		// level*100+101.
		return stage + 101 + level * 100;
	}
	
	/// <summary>
	/// Formats the int.
	/// </summary>
	/// <returns>The int.</returns>
	/// <param name="num">Number.</param>
	/// <param name="length">Length.</param>
	public static string FormatInt(int num , int length){
		string aReturn = num.ToString();
		// Pads with leading zeros up to length; a number already that long is returned unchanged.
		for(int count = num.ToString().Length ; count < length ; count++){
			aReturn = "0"+aReturn;
		}
		return aReturn;
	}
	
	

	/// <summary>
	/// Sets the level image.
	/// </summary>
	/// <param name="Textures">Textures.</param>
	public static void setLevelImg (Object[] Textures)
	{
		if (Textures == null) {
			return;
		}
		// With fewer than seven assets, not even the base skins are present, so nothing is
		// changed.
		if (Textures.Length < 7) {
			return;
		}
		
		// The first seven assets skin the backing and block types 1 to 4, 6 and 7; each later tier
		// adds more types only when the level and the asset count reach it.
		BlockBack [0].renderer.material.mainTexture = Textures [0] as Texture;
		Block [1].renderer.material.mainTexture = Textures [1] as Texture;
		Block [2].renderer.material.mainTexture = Textures [2] as Texture;
		Block [3].renderer.material.mainTexture = Textures [3] as Texture;
		Block [4].renderer.material.mainTexture = Textures [4] as Texture;
		Block [6].renderer.material.mainTexture = Textures [5] as Texture;
		Block [7].renderer.material.mainTexture = Textures [6] as Texture;
		
		// Each tier stops here for its own level or when too few assets remain. The last five
		// assets go to PuzzleBack, the decorations, the background texture and two audio clips,
		// but only when the count matches this tier exactly; 12 here uses entries 7 to 11.
		if (MenuControl.LevelNow == 0 || Textures.Length < 10) {
			if (Textures.Length == 12) {
				PuzzleBack.renderer.material.mainTexture = Textures[Textures.Length-5] as Texture;
				for(int count = 0 ; count < 4 ; count++){
					BackDecoration[count].renderer.material.mainTexture = Textures [Textures.Length - 4] as Texture;
				}
				Background.renderer.material.mainTexture = Textures [Textures.Length - 3] as Texture;
				Background.audio.clip = Textures [Textures.Length - 2] as AudioClip;
				Background.transform.GetChild(0).audio.clip = Textures [Textures.Length - 1] as AudioClip;
			}
			return;
		}
		
		Block [11].renderer.material.mainTexture = Textures [7] as Texture;
		Block [8].renderer.material.mainTexture = Textures [9] as Texture;
		Block [9].renderer.material.mainTexture = Textures [8] as Texture;
		
		if (MenuControl.LevelNow == 1 || Textures.Length < 11) {
			if (Textures.Length == 15) {
				PuzzleBack.renderer.material.mainTexture = Textures[Textures.Length-5] as Texture;
				for(int count = 0 ; count < 4 ; count++){
					BackDecoration[count].renderer.material.mainTexture = Textures [Textures.Length - 4] as Texture;
				}
				Background.renderer.material.mainTexture = Textures [Textures.Length - 3] as Texture;
				Background.audio.clip = Textures [Textures.Length - 2] as AudioClip;
				Background.transform.GetChild(0).audio.clip = Textures [Textures.Length - 1] as AudioClip;
			}
			return;
		}
		
		// Entry 10 skins block types 17, 18 and 19 alike.
		Block [17].renderer.material.mainTexture = Textures [10] as Texture;
		Block [18].renderer.material.mainTexture = Textures [10] as Texture;
		Block [19].renderer.material.mainTexture = Textures [10] as Texture;
		
		if (MenuControl.LevelNow == 2 || Textures.Length < 16) {
			if (Textures.Length == 16) {
				PuzzleBack.renderer.material.mainTexture = Textures[Textures.Length-5] as Texture;
				for(int count = 0 ; count < 4 ; count++){
					BackDecoration[count].renderer.material.mainTexture = Textures [Textures.Length - 4] as Texture;
				}
				Background.renderer.material.mainTexture = Textures [Textures.Length - 3] as Texture;
				Background.audio.clip = Textures [Textures.Length - 2] as AudioClip;
				Background.transform.GetChild(0).audio.clip = Textures [Textures.Length - 1] as AudioClip;
			}
			return;
		}
		
		Block [12].renderer.material.mainTexture = Textures [11] as Texture;
		Block [13].renderer.material.mainTexture = Textures [12] as Texture;
		Block [14].renderer.material.mainTexture = Textures [13] as Texture;
		Block [15].renderer.material.mainTexture = Textures [15] as Texture;
		Block [16].renderer.material.mainTexture = Textures [14] as Texture;
		
		if (Textures.Length == 21) {
			PuzzleBack.renderer.material.mainTexture = Textures[Textures.Length-5] as Texture;
			for(int count = 0 ; count < 4 ; count++){
				BackDecoration[count].renderer.material.mainTexture = Textures [Textures.Length - 4] as Texture;
			}
			Background.renderer.material.mainTexture = Textures [Textures.Length - 3] as Texture;
			Background.audio.clip = Textures [Textures.Length - 2] as AudioClip;
			Background.transform.GetChild(0).audio.clip = Textures [Textures.Length - 1] as AudioClip;
		}
	
	}

	/// <summary>
	/// Sets the level image.
	/// </summary>
	public static void setLevelImg(){
		// Loads every asset under the level folder, e.g. "BlocksImage/Level2" for level 2.
		Object[] aTemp = Resources.LoadAll(LoadLevelImgPath+MenuControl.LevelNow , typeof(Object));
		setLevelImg(aTemp);
	}

	/// <summary> 
	/// Laods the map data.
	/// </summary>
	/// <param name="level">Level.</param>
	public static void LOADMapData (int level)
	{
		try {
			// The path comes from MenuControl's current level and stage, e.g. "StageData/0103"; if
			// no such asset exists, EXMap is null and the resulting exception lands in the catch
			// below.
			TextAsset EXMap = Resources.Load (LoadStagePath + GetMapNum() , typeof(TextAsset)) as TextAsset;
			byte[] data = EXMap.bytes;
			
			if (data != null) {
				Debug.Log ("Load Data");
				BlocksData = new int[MAXBlockSize + MAXPuzzleSize];
				BlocksRotate = new int[MAXBlockSize + MAXPuzzleSize];
				BlocksHole = new int[MAXBlockSize + MAXPuzzleSize];
				BlocksItems = new int[MAXBlockSize + MAXPuzzleSize];
				
				MAXTimer = 120.0f;
				// Byte 0 is not read here; bytes 1 to 4 give the player's cell and side and the
				// clear gate's cell and side.
				PlayerPlace = data [1];
				PlayerSide = data [2];
				ClearPlace = data [3];
				ClearSide = data [4];		

				// From byte 5 on, the file holds four bytes per cell for all 23 cells, each
				// shifted by GUIEditor.ByteOff, so a complete file is at least 97 bytes; a shorter
				// one throws.
				int count = 5;
					
				for (int SuitCount = 0; SuitCount < MAXBlockSize + MAXPuzzleSize ; SuitCount++) {
					BlocksData [SuitCount] = data [count++] - GUIEditor.ByteOff;
					BlocksRotate [SuitCount] = data [count++] - GUIEditor.ByteOff;
					BlocksHole [SuitCount] = data [count++] - GUIEditor.ByteOff;
					BlocksItems [SuitCount] = data [count++] - GUIEditor.ByteOff;
				}
				
				Debug.Log ("LOAD FINISH");
				
			}
			
			
		} catch {
			// Any failure, including a missing or short file, loads the built-in map instead.
			LOADDefaultData ();
		}
	}



	/// <summary>
	/// Laods the default data.
	/// </summary>
	public static void LOADDefaultData ()
	{
		BlockRow = 5;
		BlockLine = 5;
		// Rows shrink by one per step away from the middle, so BlockLineHelf*(BlockLineHelf+1)
		// cells are missing from the 5×5 rectangle: 25 - 6 + 4 puzzle slots gives 23 entries,
		// matching MAXBlockSize + MAXPuzzleSize.
		int BlockLineHelf = BlockLine/2 ;
		MAXTimer = 45.0f;
		PlayerPlace = 18;
		PlayerSide = 0;
		ClearPlace = 12;
		ClearSide = 5;
		BlocksData = new int[BlockRow * BlockLine - BlockLineHelf * (BlockLineHelf+1) + MAXPuzzleSize];
		BlocksRotate = new int[BlockRow * BlockLine - BlockLineHelf * (BlockLineHelf+1) + MAXPuzzleSize];
		BlocksHole = new int[BlockRow * BlockLine - BlockLineHelf * (BlockLineHelf+1) + MAXPuzzleSize];
		BlocksItems = new int[BlockRow * BlockLine - BlockLineHelf * (BlockLineHelf+1) + MAXPuzzleSize];
		Debug.Log("BlocksData.Length = "+BlocksData.Length);
		
		// Entries 0 to 18 are the board cells in the order SETMapData builds them, row by row;
		// entries 19 to 22 are the puzzle slots.
		BlocksData[0]=6;
		BlocksData[1]=7;
		BlocksData[2]=11;
		BlocksData[3]=3;
		BlocksData[4]=1;
		BlocksData[5]=1;
		BlocksData[6]=3;
		BlocksData[7]=0;
		BlocksData[8]=2;
		BlocksData[9]=4;
		BlocksData[10]=1;
		BlocksData[11]=0;
		BlocksData[12]=1;
		BlocksData[13]=4;
		BlocksData[14]=2;
		BlocksData[15]=17;
		BlocksData[16]=0;
		BlocksData[17]=17;
		BlocksData[18]=1;
		
		BlocksRotate[0]=0;
		BlocksRotate[1]=0;
		BlocksRotate[2]=0;
		BlocksRotate[3]=2;
		BlocksRotate[4]=5;
		BlocksRotate[5]=0;
		BlocksRotate[6]=0;
		BlocksRotate[7]=0;
		BlocksRotate[8]=5;
		BlocksRotate[9]=3;
		BlocksRotate[10]=5;
		BlocksRotate[11]=0;
		BlocksRotate[12]=1;
		BlocksRotate[13]=0;
		BlocksRotate[14]=2;
		BlocksRotate[15]=0;
		BlocksRotate[16]=0;
		BlocksRotate[17]=0;
		BlocksRotate[18]=5;
		
		BlocksHole[0]=-1;
		BlocksHole[1]=-1;
		BlocksHole[2]=-3;
		BlocksHole[3]=-1;
		BlocksHole[4]=0;
		BlocksHole[5]=2;
		BlocksHole[6]=1;
		BlocksHole[7]=-1;
		BlocksHole[8]=-1;
		BlocksHole[9]=-2;
		BlocksHole[10]=-1;
		BlocksHole[11]=-1;
		BlocksHole[12]=-1;
		BlocksHole[13]=-2;
		BlocksHole[14]=-1;
		BlocksHole[15]=-1;
		BlocksHole[16]=-1;
		BlocksHole[17]=-1;
		BlocksHole[18]=-1;
		
		BlocksData[19]=1;
		BlocksData[20]=0;
		BlocksData[21]=0;
		BlocksData[22]=0;
		
		BlocksRotate[19]=0;
		BlocksRotate[20]=0;
		BlocksRotate[21]=0;
		BlocksRotate[22]=0;

		BlocksHole[19]=-1;
		BlocksHole[20]=-1;
		BlocksHole[21]=-1;
		BlocksHole[22]=-1;
		
		// Cells not listed keep the default 0, which SetItem treats as no item.
		BlocksItems[1]=8;
		BlocksItems[4]=1;
		BlocksItems[5]=4;
		BlocksItems[6]=3;
		BlocksItems[9]=1;
		BlocksItems[13]=1;
		BlocksItems[14]=9;
		BlocksItems[3]=7;
		BlocksItems[8]=7;
	}
				
	/// <summary>
	/// Sets the clear gate.
	/// </summary>
	public static void SETClearGate ()
	{
		
		// Relies on SETMapData having built the blocks under the current BlockNamePlus, since the
		// clear cell is found by its generated name.
		setSide (GameObject.Find ("GameClear"), GameObject.Find (BlockName + BlockNamePlus + ClearPlace).transform.position, ClearSide );
		GameObject.Find ("GameClear").audio.Stop ();
	}
	
	/// <summary>
	/// Sets the side.
	/// </summary>
	/// <param name="tar">Tar.</param>
	/// <param name="pos">Position.</param>
	/// <param name="side">Side.</param>
	public static void setSide (GameObject tar, Vector3 pos, int side)
	{
		// Moves tar to the midpoint of one edge of a hexagon centred at pos: 1 and 4 are the +x
		// and -x edges, 0 and 5 the +z pair, 2 and 3 the -z pair. The 0.75*BlockRadius offset
		// equals Root3*sin60°, and any other side value leaves tar where it is.
		switch (side) {
		case 0:
			tar.transform.position = new Vector3 (pos.x + 0.5f * MapData.Root3, pos.y, pos.z + 0.75f * MapData.BlockRadius);
			break;
		case 1:
			tar.transform.position = new Vector3 (pos.x + MapData.Root3, pos.y, pos.z);
			break;
		case 2:
			tar.transform.position = new Vector3 (pos.x + 0.5f * MapData.Root3, pos.y, pos.z - 0.75f * MapData.BlockRadius);
			break;
		case 3:
			tar.transform.position = new Vector3 (pos.x - 0.5f * MapData.Root3, pos.y, pos.z - 0.75f * MapData.BlockRadius);
			break;
		case 4:
			tar.transform.position = new Vector3 (pos.x - MapData.Root3, pos.y, pos.z);
			break;
		case 5:
			tar.transform.position = new Vector3 (pos.x - 0.5f * MapData.Root3, pos.y, pos.z + 0.75f * MapData.BlockRadius);
			break;
		default:
			
			break;
		}
	}

	/// <summary>
	/// Sets the map data.
	/// </summary>
	/// <returns><c>true</c>, if map data was set, <c>false</c> otherwise.</returns>
	public static bool SETMapData()
	{
		// Templates are looked up only once, on first use.
		if(Block == null){
			SETBlockData();
		}
		Player.audio.Stop();
		Background.audio.Stop();
		Background.transform.GetChild(0).audio.Stop();
		Background.GetComponent<ScrollAnimation>().framesPerSecond = 0.03f;
		
		Camera.main.GetComponent<StateControl>().RESETState();
		
		int count = 0;
		//Delete
		if(Player != null){
			// The player is moved away and detached before the blocks are destroyed, so it does
			// not go down with a block it is parented to.
			Player.transform.position = new Vector3(-10 , -10 ,-10);
			Player.transform.parent = null;
		}
		if (Blocks != null) {
			iTweenPath.ClearPath();
			count = Blocks.transform.GetChildCount ();
			// Destroy takes effect at the end of the frame, so the child count and indices stay
			// stable while this loop runs.
			for (int count2 = 0; count2 < count; count2++) {
				GameObject.Destroy (Blocks.transform.GetChild (count2).gameObject);
			}
		}
		if (TouchMarks != null) {
			count = TouchMarks.transform.GetChildCount ();
			for (int count2 = 0; count2 < count; count2++) {
				GameObject.Destroy (TouchMarks.transform.GetChild (count2).gameObject);
			}
		}
		if (Items != null) {
			count = Items.transform.GetChildCount ();
			for (int count2 = 0; count2 < count; count2++) {
				iTween.Stop (Items.transform.GetChild (count2).gameObject);
				GameObject.Destroy (Items.transform.GetChild (count2).gameObject);
			}
		}
		if (Puzzles != null) {
			foreach (Transform child in Puzzles.transform) {
				GameObject.Destroy (child.gameObject);
			}
		}

		
		for (int count2 = 0; count2 < 4; count2++) {
			BackDecoration [count2].active = true;
		}
		BlockCount = 0;
		// The old blocks still exist until the end of this frame, so switching the name infix
		// keeps name lookups from matching them instead of the new ones.
		BlockNamePlusTrigger = !BlockNamePlusTrigger;
		
		if (BlockNamePlusTrigger) {
			BlockNamePlus = "00";
		} else {
			BlockNamePlus = "11";
		}
		
		int paint = 0 ;
		
		//Set Block
		for(int row = 0 ; row < BlockLine ; row++){
			// Cells per row: with 5 and 5, the rows hold 3, 4, 5, 4 and 3 blocks (19, equal to
			// MAXBlockSize), each centred on x = 0, with rows 1.5*BlockRadius apart in z; paint is
			// the cell index.
			int BlockPriRow = BlockRow - Mathf.Abs( row - BlockLine/2 ); 
			float x = -(BlockPriRow-1) * MapData.Root3;
			for(int line = 0 ; line < BlockPriRow ; line++){
				SetBlock(paint , BlockName , Vector3.zero + Vector3.right * (x + 2 * line * Root3) + Vector3.forward * (row*(BlockRadius + BlockRadius/2)) , false);
				paint++;
			}
			bool DrawTouchTrigger = false;
			// Markers start Root3 left of the row's first block.
			x -= Root3;
			
			// The last row gets no markers, since they lie between a row and the next one.
			if(row == BlockLine - 1){
				continue;
			}
			
			
			// The 2n+1 markers step Root3 along x while alternating z between BlockRadius/2 and
			// BlockRadius above the row, tracing a zigzag toward the next row; each is named by
			// row and index, e.g. "TouchSphere0,4".
			for(int line = 0 ; line < BlockPriRow * 2 + 1 ; line++){
				GameObject aTemp = (GameObject)GameObject.Instantiate(TouchMark , Vector3.zero + Vector3.right * (x + line * Root3) + Vector3.forward * (row*(BlockRadius + BlockRadius/2) + (DrawTouchTrigger?BlockRadius:BlockRadius/2)) , Quaternion.identity);
				DrawTouchTrigger = !DrawTouchTrigger;
				aTemp.transform.parent = TouchMarks.transform;
				aTemp.name = TouchMarkName+row+","+line;
			}
		}
		
		// Pixel width of one Root3 step, measured between two neighbouring markers of row 0; it
		// needs the markers just built and Camera.main.
		BlockScreenWidth = Camera.main.WorldToScreenPoint(GameObject.Find(TouchMarkName+"0,4").transform.position).x - Camera.main.WorldToScreenPoint(GameObject.Find(TouchMarkName+"0,3").transform.position).x;

		//Puzzle
		for(int PuzzleDrawCount = 0 ; PuzzleDrawCount < MAXPuzzleSize ; PuzzleDrawCount++){
			// Slots sit at x = -3, -1, 1 and 3 times Root3 and z = -2.5*BlockRadius, one unit
			// down, and the block is lifted back to y = 0 above its backing.
			Vector3 tempPos = Vector3.zero + Vector3.right * (Root3 * 2 * (PuzzleDrawCount - 1.5f)) - Vector3.forward * 2.5f * BlockRadius - Vector3.up;
			GameObject BackTemp = (GameObject)GameObject.Instantiate(PuzzleBack , tempPos , Quaternion.identity);
			BackTemp.transform.parent = Puzzles.transform;
			// Outside the editor, an empty slot (type 0) gets only its backing.
			if(BlocksData[MAXBlockSize+PuzzleDrawCount] > 0 || isEditor){
				SetBlock(MAXBlockSize+PuzzleDrawCount , BlockPuzzleName , ( tempPos + Vector3.up ) , false);
			}
		}
		
		
		SETClearGate ();
		//遊戲難度影響
		if(!isEditor) MapMovement.ResetMapMovement();
		MapEditorMovement.ResetMapMovement();
		
		setDiffcult();
		// The editor returns here, skipping removal of the loading image and the comic intro.
		if(isEditor){
			return true;
		}
		
		GameObject.Destroy(GameObject.Find("LoadingImg"));
		//動畫效果
		WinLoseControl.setComic();
		return true;
	}
	
	public static void SetBlock( int count , string Startname , Vector3 position , bool ClearPre){
		if(ClearPre){
			GameObject PreBlock = GameObject.Find(Startname+BlockNamePlus+count);
			if(PreBlock != null){
				foreach(iTweenPath aPath in PreBlock.GetComponents<iTweenPath>()){
					iTweenPath.ClearPath(aPath.pathName);
				}
				GameObject.Destroy(PreBlock);
			}
		}
		// Rotation is 60° per step minus the type's compensation; type 7 with rotation 2 turns
		// 60*(2-0.5) = 90°.
		GameObject obj = (GameObject)GameObject.Instantiate(Block[BlocksData[count]] , position , Quaternion.Euler(0 , 60 * (BlocksRotate[count] - BlockRotateOff[ BlocksData[count] ]) , 0));
		obj.transform.parent = Blocks.transform;
		obj.name = Startname+BlockNamePlus+count;
		iTweenPath[] itp = obj.GetComponents<iTweenPath>();
		// The ",BlockCount" suffix keeps path and child names unique for each block; paths are
		// registered with iTweenPath only outside the editor.
		for(int itpCount = 0 ; itpCount < itp.Length ; itpCount++){
			itp[itpCount].pathName+=","+BlockCount;
			if(!isEditor){
				itp[itpCount].AddPath();
			}
		}
		foreach(Transform a in obj.transform){
			a.gameObject.name += ","+BlockCount;
		}
		BlockCount ++;
		

		obj.GetComponent<Block>().setRotate(BlocksHole[count]);
		
		// A hole value below -1 sinks the block by 0.001 so that its y is negative, which
		// setDiffcult checks to leave it unrotated, and it gets the second backing instead of the
		// first.
		if(BlocksHole[count] < -1){
			obj.transform.position = obj.transform.position + Vector3.up * (-0.001f);
			GameObject objr = (GameObject)GameObject.Instantiate(BlockBack[1] , obj.transform.position + Vector3.up * (-0.5f) , obj.transform.rotation);
			objr.transform.parent = obj.transform;
		}else{
			GameObject objr = (GameObject)GameObject.Instantiate(BlockBack[0] , obj.transform.position + Vector3.up * (-0.5f) , obj.transform.rotation);
			objr.transform.parent = obj.transform;
		}
		
		// Hole values 0 to 3 choose a BlockBreak overlay placed just below the block.
		if(BlocksHole[count] >= 0){
			
			GameObject obji = (GameObject)GameObject.Instantiate(BlockBreak[BlocksHole[count]] , obj.transform.position + Vector3.up * (-0.1f) , obj.transform.rotation);
			obji.name = MapData.BlockBreakName;
			obji.transform.parent = obj.transform;
		}
		// An item already shown for this cell is not duplicated.
		if(GameObject.Find(ItemName+BlockNamePlus+","+count) == null){
			SetItem(obj);
		}
	}
	
	public static void SetItem(GameObject targetBlock , int itemnum){
		// The new item is recorded first so that the SetItem call below spawns from the updated
		// array.
		BlocksItems[MapMovement.getBlockNum(targetBlock.name)] = itemnum;
		
		try{
			// The old item, if shown, is destroyed; errors here are only logged.
			GameObject.Destroy(GameObject.Find(ItemName+BlockNamePlus+","+MapMovement.getBlockNum(targetBlock.name)));
		}catch(System.Exception e){
			Debug.Log("SetItem Error = "+e.ToString());
		}
		SetItem (targetBlock);
	}
		
	public static void SetItem(GameObject targetBlock){
		int count = MapMovement.getBlockNum(targetBlock.name);
		// Only board cells get items, never puzzle slots at index MAXBlockSize and above; item
		// numbers start at 1, so item 3 uses Item[2].
		if(count >= 0 && count < MAXBlockSize && BlocksItems[count] > 0){
			GameObject objItem = (GameObject)GameObject.Instantiate(Item[BlocksItems[count]-1] , targetBlock.transform.position + Vector3.up * 0.2f, Quaternion.identity);
			objItem.name = ItemName+BlockNamePlus+","+count;
			objItem.transform.parent = Items.transform;
		}
	}
	

	/// <summary>
	/// Sets the diffcult.
	/// </summary>
	public static void setDiffcult(){
		// Modes other than easy and hard change nothing.
		switch(MenuControl.GameMode){
		
		case MenuControl.Mode.easy:
			StateControl.DTimer = MAXDTimer = 10.0f;
			break;
		
		case MenuControl.Mode.hard:
			StateControl.DTimer = MAXDTimer = 5.0f;
			//隨機旋轉
			foreach(Transform child in Blocks.transform){
				// Hard mode turns every block except the player's by a random multiple of 60°; the
				// integer Random.Range excludes 6, so the turn is 0 to 300°.
				if( !child.gameObject.name.Equals(BlockName + BlockNamePlus + PlayerPlace)){
					Vector3 BlockPosition = child.gameObject.transform.position;
					
					//在黑洞裡面的方塊不能動
					if(BlockPosition.y < 0){
						continue;
					}
					child.gameObject.transform.Rotate(0 , 60 * Random.Range( 0 , 6 ) , 0);
				}
			}
			break;
		}	
	}
}
