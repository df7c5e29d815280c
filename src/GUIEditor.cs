/*
 * Runs a level editor screen. Start loads level 9999 (the slot that Test Run saves to) and starts
 * SetMapData, which loads the tile images and builds the scene. OnGUI then edits the shared
 * MapData fields through text boxes and buttons. Update keeps a screen-space number label over
 * each block, and it recomputes them only when the screen width changes. saveData writes MapData
 * to a byte file, and it reads each block's current rotation from the scene object with that
 * block's name.
 */
using UnityEngine;
using System.Collections;

public class GUIEditor : MonoBehaviour {
	private float ScreenWidth;
	public string levelnow = "0001";
	public string levelblock = "0";
	public string isBlackS = "isWhite";
	
	/// <summary>
	/// Screen positions for the number labels, indexed by block or puzzle number. The field is
	/// static, so it keeps its values across scene loads until Start clears it.
	/// </summary>
	public static Vector2[] place = new Vector2[MapData.MAXBlockSize + MapData.MAXPuzzleSize]; 
	/// <summary>
	/// Added to every stored value so that small negative numbers fit in a byte. For example, a
	/// hole value of -1 is written as 126.
	/// </summary>
	public static int ByteOff = 127;
	/// <summary>
	/// Relative to the process working directory, not to the asset folders.
	/// </summary>
	public static string LevelPath = "Level/";
	public static string LevelSub = ".bytes";
	
	void Start () 
	{
		
		MapData.isEditor = true;
		MapData.LOADMapData(9999);
	
		StartCoroutine(SetMapData());
		
		// StartCoroutine runs SetMapData only up to its first yield, so this loop still runs
		// before the map is rebuilt.
		for(int i=0;i<place.Length;i++)
		{
			place[i] = new Vector2(0,0);
		}
		

	}
	
	public IEnumerator SetMapData()
	{
		// The asset bundle sits in an assetbundles folder beside the project data folder, chosen
		// by MenuControl.LevelNow.
		string filePath = "file://" + Application.dataPath + "/../assetbundles/" + "Level" + MenuControl.LevelNow + ".unity3d";
		Debug.Log(filePath);
		WWW www = new WWW(filePath);
		yield return www;
		// Block data is set before the download result is checked, so it runs even when loading
		// fails.
		MapData.SETBlockData();

		if (www.error == null) {
			MapData.setLevelImg(www.assetBundle.LoadAll());
			// Unload(false) frees the bundle itself but keeps the assets that LoadAll already
			// returned.
			www.assetBundle.Unload(false);
		}
		

		
		MapData.SETMapData();
	}
	
	void Update() 
	{
		if (Screen.width != ScreenWidth) 
		{
			ScreenWidth = Screen.width;
			// The label anchor is half a unit right of the block's centre, with its z mirrored
			// around 0.7.
			if(MapData.Blocks != null)
			{
				foreach(Transform tran in MapData.Blocks.transform)
				{
					Camera cam = Camera.main;
					Vector3 screenPos = cam.WorldToScreenPoint(new Vector3(tran.transform.position.x+0.5f,tran.transform.position.y, -(tran.transform.position.z -0.7f)));
					place[MapMovement.getBlockNum(tran.gameObject.name)] = new Vector2(screenPos.x,screenPos.y);
				}
			}
		}	
		
	}
	
	void OnGUI()
	{
		GUI.Label (new Rect (5,5,65,20), "Max Time");
		// When parsing fails (for example, the field is cleared), TryParse writes 0 into the
		// MapData value.
		float.TryParse( GUI.TextField (new Rect (65,5,30,20), MapData.MAXTimer+"", 3), out MapData.MAXTimer);
		
		GUI.Label (new Rect (5,30,50,20), "P: Pos");
		int.TryParse( GUI.TextField (new Rect (50,30,22,20), MapData.PlayerPlace+"", 2), out MapData.PlayerPlace);
		GUI.Label (new Rect (75,30,30,20), "Side");
		int.TryParse( GUI.TextField (new Rect (105,30,22,20), MapData.PlayerSide+"", 1), out MapData.PlayerSide);
		
		GUI.Label (new Rect (5,55,50,20), "E: Pos");
		int.TryParse( GUI.TextField (new Rect (50,55,22,20), MapData.ClearPlace+"", 2), out MapData.ClearPlace);
		GUI.Label (new Rect (75,55,30,20), "Side");
		int.TryParse( GUI.TextField (new Rect (105,55,22,20), MapData.ClearSide+"", 1), out MapData.ClearSide);
		
		if(GUI.Button (new Rect (5,80,110,20), "SET   Position"))
		{
			MapData.SETClearGate();
			PlayerControl.SETPlayer();
		}
		if(GUI.Button (new Rect (5,105,110,20), "RESET  Block"))
		{
			ResetBlocks();
			MapData.SETMapData();
		}
		
		
			
		
		if(GUI.Button (new Rect (5,345,80,20), "Load Data"))
		{
			// If levelnow is not numeric, int.Parse throws here.
			MapData.LOADMapData(int.Parse(levelnow));
			MapData.SETMapData();
		}
		if(GUI.Button (new Rect (5,385,80,20), "Save Data"))
		{
			saveData();
		}
			
		
		
		// At most four characters, matching level names such as 0001.
		levelnow = GUI.TextField (new Rect (90,365,40,20), levelnow, 4);
		
		if(GUI.Button (new Rect (5,425,80,20), "Test Run"))
		{
			// Test Run saves to level 9999, the same level that Start loads when the editor opens
			// again.
			levelnow = "9999";
			MenuControl.StageNow = 9999;
			saveData();
			MapData.Block = null;
			Application.LoadLevel("MainGame");
		}
		
		levelblock = GUI.TextField (new Rect (5,460,20,20), levelblock, 1);
		if(GUI.Button (new Rect (40,460,80,20), "SetBlock"))
		{
			// A digit of 1 selects LevelNow 0.
			MenuControl.LevelNow = int.Parse(levelblock) - 1;
			MapData.setLevelImg();
		}
		
		// Each label is drawn once in black, offset by one pixel, and then in white on top, which
		// gives a drop shadow.
		GUI.color = Color.black;
		for(int i=0;i<place.Length;i++)
		{
			GUI.Label (new Rect (place[i].x+1,place[i].y+1, 30,30), string.Empty + i);
		}
		GUI.color = Color.white;
		for(int i=0;i<place.Length;i++)
		{
			GUI.Label (new Rect (place[i].x ,place[i].y, 30,30), string.Empty + i);
		}
	}
	
	public void ResetBlocks ()
	{
		// New int arrays start at zero, so every block type, rotation and item is cleared. Only
		// the hole values are set to -1 below.
		MapData.BlocksData = new int[MapData.MAXBlockSize+MapData.MAXPuzzleSize];
		MapData.BlocksRotate = new int[MapData.MAXBlockSize+MapData.MAXPuzzleSize];
		MapData.BlocksHole = new int[MapData.MAXBlockSize+MapData.MAXPuzzleSize];
		MapData.BlocksItems = new int[MapData.MAXBlockSize+MapData.MAXPuzzleSize];
		for(int j=0;j<MapData.MAXBlockSize+MapData.MAXPuzzleSize;j++)
		{
			MapData.BlocksHole[j] = -1;
		}
		for(int j=0;j<MapData.MAXPuzzleSize;j++)
		{	
			MapData.BlocksData[MapData.MAXBlockSize + j] = 0;
		}
		
	}
	
	private void saveData(){
	
		try{
		// The level number is padded to MapData.LevelLength. If it doesn't parse, nothing is
		// written.
		levelnow = MapData.FormatInt(int.Parse(levelnow), MapData.LevelLength);
		}
		catch(System.Exception ex)
		{
			Debug.Log("saveData Error = " + ex.ToString());
			return;
		}
		
		System.IO.FileStream fs = new System.IO.FileStream(LevelPath + levelnow + LevelSub, System.IO.FileMode.OpenOrCreate);
        if (fs != null)
        {
            Debug.Log("Save Level");
			// The file starts with 5 header bytes, then 4 bytes per block (type, rotation, hole,
			// item), then 4 bytes per puzzle slot.
			fs.WriteByte((byte)MapData.MAXTimer);
			fs.WriteByte((byte)MapData.PlayerPlace);
			fs.WriteByte((byte)MapData.PlayerSide);
			fs.WriteByte((byte)MapData.ClearPlace);
			fs.WriteByte((byte)MapData.ClearSide);
			for(int i=0;i<MapData.MAXBlockSize;i++)
			{	
				fs.WriteByte( (byte)(MapData.BlocksData[i] + ByteOff) );
				// Rotation is the scene angle in 60-degree steps plus the block type's offset. For
				// example, y = 120 with an offset of 1 gives 3, which is stored as 130.
				int rotate = (int)Mathf.Round(GameObject.Find(MapData.BlockName + MapData.BlockNamePlus + i).transform.eulerAngles.y /60 + MapData.BlockRotateOff[MapData.BlocksData[i]]);
				fs.WriteByte( (byte)(rotate + ByteOff) );
				fs.WriteByte( (byte)(MapData.BlocksHole[i] + ByteOff) );
				fs.WriteByte( (byte)(MapData.BlocksItems[i] + ByteOff) );
			}
			
			for(int i=0;i<MapData.MAXPuzzleSize;i++)
			{
				fs.WriteByte( (byte)(MapData.BlocksData[MapData.MAXBlockSize+i] + ByteOff) );
				// Puzzle slots store no rotation or item, so both are written as ByteOff, which is
				// 0 after the offset is removed.
				fs.WriteByte( (byte)ByteOff);
				fs.WriteByte( (byte)(MapData.BlocksHole[MapData.MAXBlockSize+i] + ByteOff) );
				fs.WriteByte( (byte)ByteOff);
			}
			
			fs.Close();
        }
        else
            Debug.Log("Scae Level Stream Open Error");

	}
}
