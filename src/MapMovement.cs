/*
 * Turns touches on the map into block actions: a tap or swipe on a block turns it 60 degrees, one
 * on a touch mark cycles the three blocks around it, and a puzzle piece can be dragged into a hole
 * left by a broken block. Update tracks each finger by InputController.fingerId in TouchObject and
 * MousePosition, picks the target on press, follows drags, and acts on release. Rotations pass
 * CheckRotate1 or CheckRotate3 first, then Rotate1 or Rotate3 start iTween animations and
 * RotateTrigger, which holds the static isRotate flag so no second rotation starts meanwhile.
 * Start loads stage data before the level asset bundle and map build.
 */
using UnityEngine;
using System;
using System.Collections;

public class MapMovement : MonoBehaviour {
	/// <summary>
	/// Size of the per-finger arrays; finger ids of MaxFinger or more are skipped in Update.
	/// </summary>
	public const int MaxFinger = 10;
	/// <summary>
	/// Extra seconds RotateTrigger waits after a tween ends before clearing the player's rotate
	/// flag.
	/// </summary>
	public const float PlayerRotateTime = .25f;
	/// <summary>
	/// Tween time for a single 60-degree turn; Rotate3 also uses it for its 120-degree spins.
	/// </summary>
	public const float RotateTime1 = .25f;
	/// <summary>
	/// Move time for the three-block cycle in Rotate3.
	/// </summary>
	public const float RotateTime3 = .35f;
	public static GameObject Selector;
	public static GameObject Selector_RED;
	public static Vector3 puzzlePosition;
	
	/// <summary>
	/// Selector heights: selNear over blocks and puzzle pieces, selFar over touch marks.
	/// </summary>
	private float selNear = .5f;
	private float selFar = .5f;
	/// <summary>
	/// Object pressed by each finger, indexed by fingerId; null means the release does no block
	/// action for that finger.
	/// </summary>
	private GameObject[] TouchObject = new GameObject[MaxFinger];
	/// <summary>
	/// Screen positions in bands of MaxFinger: slot fingerId holds the press point, slot fingerId +
	/// MaxFinger the first drag point more than 2 units away (x &lt;= 0 meaning none yet), and slot
	/// fingerId + 2 * MaxFinger is zeroed on press.
	/// </summary>
	private Vector2[] MousePosition = new Vector2[MaxFinger * 4];
	/// <summary>
	/// Height at which a dragged puzzle piece floats above the map.
	/// </summary>
	private float puzzleHeight = 2f;
	/// <summary>
	/// Last bundle request, kept static so SetMapData can unload the previous bundle on the next
	/// load.
	/// </summary>
	static WWW www = null;
	/// <summary>
	/// Length of the rotation now running; a value above zero also tells an older RotateTrigger to
	/// stop.
	/// </summary>
	public static float RotateTimer = 0f;
	/// <summary>
	/// Set while a rotation tween runs; CheckRotate1 and CheckRotate3 refuse new rotations then.
	/// </summary>
	public static bool isRotate = false;
	public static Vector3 def = new Vector3(-10,-10,-10);//default
	/// <summary>
	/// Direction a tap turns in; swipes choose their own direction on release.
	/// </summary>
	public static bool isClickRight = true;
	/// <summary>
	/// When set, CheckRotate1 calls Block.addRotate on each single-block turn.
	/// </summary>
	public static bool isBroken = true;
	public static bool isRecover = true;
	/// <summary>
	/// When set, a swipe uses only angle3 if the press was more than ChangeDistance screen units
	/// from the centre, otherwise only angle6, instead of blending them.
	/// </summary>
	public static bool isChangebyDistance = false;
	public static int ChangeDistance = 18;
	/// <summary>
	/// When set, blocks below y 0 cannot be turned; pressing one shows the red selector.
	/// </summary>
	public static bool CantRotateHole = true;

	// Use this for initialization
	void Start () {
		Debug.Log("TESTAAA");
		// Scales the camera by screen height over default height, e.g. 1280 / 640 doubles
		// orthographicSize.
		Camera.main.orthographicSize *= (PlayerData.ScreenHeight / PlayerData.DefaultScreenSize.y);
		Selector = GameObject.Find("Selector");
		Selector_RED = GameObject.Find("Selector_RED");
		MapData.isEditor=false;
		// Stage data is loaded and StateControl reset before the coroutine builds the map.
		MapData.LOADMapData(MenuControl.StageNow);
		Debug.Log ("Start StageNow = "+ MenuControl.StageNow);
		Camera.main.GetComponent<StateControl>().RESETState();
		StartCoroutine(SetMapData());
	}
	
	/// <summary>
	/// Loads the level bundle, then builds the map; on a load error the map is still built but
	/// setLevelImg is skipped.
	/// </summary>
	public IEnumerator SetMapData()
	{
		// Unload(false) frees the old bundle while keeping assets already loaded from it.
		if (www != null && www.error == null) {	//reset assetBundle if exist
			www.assetBundle.Unload(false);
		}

		// Bundle is "Level" plus MenuControl.LevelNow, read from the assets folder inside the
		// Android package through a jar:file URL.
		string filePath = "jar:file://" + Application.dataPath +"!/assets/" + "Level" + MenuControl.LevelNow+".unity3d";
		www = new WWW(filePath);
		yield return www;
		// Block prefabs are set up only on the first load.
		if (MapData.Block == null) {
			MapData.SETBlockData();
		}
		if (www.error == null) {
			MapData.setLevelImg(www.assetBundle.LoadAll());
		}
		MapData.SETMapData();
	}
	
	/// <summary>
	/// Moves both selectors back to def and clears the tap direction and rotation flags.
	/// </summary>
	public static void ResetMapMovement() {
		Selector.transform.position = def;
		Selector_RED.transform.position = def;
		isClickRight = true;
		isRotate = false;
		RotateTimer = 0f;
	}

	
	// Update is called once per frame
	void Update () {
		// Nothing happens if no ButtonPause object exists.
		if(Input.GetKeyDown(KeyCode.Escape)){	//if press Back button by Android.
			GameObject buttonpause = GameObject.Find("ButtonPause");
			if(buttonpause!=null){
				buttonpause.SendMessage("OnButtonRelease",SendMessageOptions.RequireReceiver);
			}
		}
		// Each touch is handled as a press, hold or release; per-finger arrays are indexed by
		// InputController.fingerId, not by i.
		for(int i = 0, count = InputController.getTouchCount(0); i < count && i < MaxFinger; i++) { //true when there are not touch then do not run.
			if (InputController.getTouchDown(i)) {
				if (InputController.fingerId >= MaxFinger) {
					continue ;
				}
				// Cleared first so a press that hits nothing, or a locked block, leaves this
				// finger with no release action.
				TouchObject[InputController.fingerId] = null; //Finger index id
				Ray ray = Camera.main.ScreenPointToRay(InputController.position);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit)) {
						// Selector shows over a pressed block, or over a touch mark only when
						// three blocks surround it.
						if(hit.collider.name.StartsWith(MapData.BlockName)){
							Selector.transform.position = new Vector3(hit.collider.transform.position.x,selNear,hit.collider.transform.position.z);
						}
						else if(hit.collider.name.StartsWith(MapData.TouchMarkName)){
							GameObject[] nearBlocks = getNearBlocks(MapData.Blocks.transform, hit.collider.transform);
							if(nearBlocks != null){
							Selector.transform.position = new Vector3(hit.collider.transform.position.x,selFar,hit.collider.transform.position.z);
							}
						}
					// A hole (y below 0) with CantRotateHole set, or, in hard mode or above, the
					// player's own block, swaps in the red selector and records nothing for this
					// finger.
					if((CantRotateHole && hit.collider.transform.position.y < 0) || (MenuControl.GameMode >= MenuControl.Mode.hard && hit.collider.name.Equals(PlayerControl.ParentNow.name))){
						Selector_RED.transform.position = Selector.transform.position;
						Selector.transform.position = def;
					}else{	
						// Press point stored and drag slots zeroed; x <= 0 in the second band
						// later means the finger never moved more than 2 units.
						MousePosition[InputController.fingerId] = InputController.position;
						MousePosition[InputController.fingerId + MaxFinger] = Vector2.zero;
						MousePosition[InputController.fingerId + MaxFinger * 2] = Vector2.zero;
						
						TouchObject[InputController.fingerId] = hit.collider.gameObject;
						// A puzzle piece keeps its home position in puzzlePosition and is lifted
						// to puzzleHeight under the pointer; anything else with a ButtonTrigger
						// gets ButtonPress.
						if(hit.collider.name.StartsWith(MapData.BlockPuzzleName)){
							puzzlePosition = hit.collider.transform.position;
							TouchObject[InputController.fingerId] = hit.collider.transform.gameObject;
							TouchObject[InputController.fingerId].transform.position = GetMousePosition(puzzleHeight);
			Selector.transform.position = new Vector3(hit.collider.transform.position.x,puzzleHeight + selNear,hit.collider.transform.position.z);
						}
						else{
							ButtonTrigger ButtonCheck = hit.collider.GetComponent<ButtonTrigger>();
							if(ButtonCheck != null){
								ButtonCheck.ButtonPress();
							}
						}
						
					}
				}
			}else if(InputController.getTouch(i) ) {
				//drag script
				if (InputController.fingerId >= MaxFinger) {
					continue ;
				}
				// A held puzzle piece follows the pointer and skips the button hold check below.
				if(TouchObject[InputController.fingerId] != null){
					if(TouchObject[InputController.fingerId].name.StartsWith(MapData.BlockPuzzleName)){
						TouchObject[InputController.fingerId].transform.position = GetMousePosition(puzzleHeight);
		Selector.transform.position = new Vector3(TouchObject[InputController.fingerId].transform.position.x,puzzleHeight + selNear,TouchObject[InputController.fingerId].transform.position.z);
						continue;
					}else{
						// Records, once, the first point more than 2 screen units from the press;
						// release uses it to tell a tap from a swipe and to measure the swipe's
						// bend.
						if(MousePosition[InputController.fingerId + MaxFinger].x <= 0 && Vector2.Distance(MousePosition[InputController.fingerId] , InputController.position) > 2f){
							MousePosition[InputController.fingerId + MaxFinger] = InputController.position;
							}
					}
				}
				// Holds reach any ButtonTrigger under the finger, whatever this finger pressed.
				Ray ray2 = Camera.main.ScreenPointToRay(InputController.position);
				RaycastHit hit2;
				if (Physics.Raycast(ray2, out hit2)) {
					ButtonTrigger buttonTrigger2 = hit2.collider.GetComponent<ButtonTrigger>();
					if(buttonTrigger2 != null){
						buttonTrigger2.ButtonHold();
					}
				}
			}else if(InputController.getTouchUp(i)) {
				//up
				if (InputController.fingerId >= MaxFinger) {
					continue ;
				}
				// Any release hides both selectors, even with other fingers still down.
				Selector.transform.position = def;
				Selector_RED.transform.position = def;
				if(TouchObject[InputController.fingerId] != null ){
					// A tap is a release within a fifth of BlockScreenWidth of the press point, or
					// one that never passed the 2-unit drag mark; with BlockScreenWidth 100, a
					// release 15 units away is a tap.
					if(Vector2.Distance(MousePosition[InputController.fingerId] , InputController.position) < MapData.BlockScreenWidth / 5 || MousePosition[InputController.fingerId + MaxFinger].x <= 0){
					
						if(TouchObject[InputController.fingerId].name.StartsWith(MapData.BlockName)){
							if(CantRotateHole){
								if(TouchObject[InputController.fingerId].transform.position.y < 0){
									continue;
								}
							}
							// A tap turns the block in the isClickRight direction, or cycles the
							// three blocks around a mark; a mark with fewer than three neighbours
							// does nothing.
							if(CheckRotate1(TouchObject[InputController.fingerId])){
								Rotate1(TouchObject[InputController.fingerId], isClickRight);
							}
							TouchObject[InputController.fingerId] = null;
							continue;
						}else if(TouchObject[InputController.fingerId].name.StartsWith(MapData.TouchMarkName)){
							GameObject[] nearBlocks = getNearBlocks(MapData.Blocks.transform, TouchObject[InputController.fingerId].transform);
							if(nearBlocks != null){
								if(!CheckRotate3(nearBlocks)){
									continue;
								}
								Rotate3(nearBlocks, isClickRight);
								TouchObject[InputController.fingerId] = null;
								continue;
							}
						}
						
						
					}else{// double finger move block
						// Swipe: the direction comes from two screen-space angles measured around
						// the block or mark centre.
						if(TouchObject[InputController.fingerId].name.StartsWith(MapData.BlockName) || TouchObject[InputController.fingerId].name.StartsWith(MapData.TouchMarkName)){
						Vector3 tempCenter = Camera.main.WorldToScreenPoint(TouchObject[InputController.fingerId].transform.position);
						
						// dis1 is the press point's distance from the centre; angle1 is its
						// bearing from the centre and angle2 the bearing of the whole swipe, both
						// via atan2(dx, dy), so angle3 is how far the swipe runs off the radial
						// line.
						float dis1 = Vector3.Distance(tempCenter, new Vector3(MousePosition[InputController.fingerId].x, MousePosition[InputController.fingerId].y, tempCenter.z));
						float angle1 = Mathf.Atan2((MousePosition[InputController.fingerId].x -tempCenter.x), (MousePosition[InputController.fingerId].y -tempCenter.y));
						float angle2 = Mathf.Atan2((InputController.position.x -MousePosition[InputController.fingerId].x), (InputController.position.y -MousePosition[InputController.fingerId].y));
						float angle3 = angle1 - angle2;
						
						// angle4 is the first drag segment's direction and angle5 the rest of the
						// swipe, both via atan2(dy, dx), so angle6 is how much the swipe bent.
						float angle4 = Mathf.Atan2((MousePosition[InputController.fingerId + MaxFinger].y -MousePosition[InputController.fingerId].y), (MousePosition[InputController.fingerId + MaxFinger].x -MousePosition[InputController.fingerId].x));
						float angle5 = Mathf.Atan2((InputController.position.y - MousePosition[InputController.fingerId + MaxFinger].y), (InputController.position.x -MousePosition[InputController.fingerId + MaxFinger].x));
						float angle6 = angle5 - angle4;
						float rotationSet = 0f;
						
						
						if(isChangebyDistance){
							if(dis1 > ChangeDistance){
								rotationSet = angle3;
							}else{
								rotationSet = angle6;
							}
						}else{
							// Reflects angle3 back toward -PI/2..PI/2; e.g. 2.0 becomes PI - 2.0 =
							// 1.14 and 3.5 becomes -(3.5 - PI) = -0.36.
							if(angle3 > Mathf.PI){
								angle3 = -(angle3 - Mathf.PI);
							}else if(angle3 > Mathf.PI/2){
								angle3 = Mathf.PI - angle3;
							}else if(angle3 < -Mathf.PI){
								angle3 = -(angle3 + Mathf.PI);
							}else if(angle3 < -Mathf.PI/2){
								angle3 = -Mathf.PI - angle3;
							}
							
							// angle6 is reflected the same way.
							if(angle6 > Mathf.PI){
								angle6 = -(angle6 - Mathf.PI);
							}else if(angle6 > Mathf.PI/2){
								angle6 = Mathf.PI - angle6;
							}else if(angle6 < -Mathf.PI){
								angle6 = -(angle6 + Mathf.PI);
							}else if(angle6 < -Mathf.PI/2){
								angle6 = -Mathf.PI - angle6;
							}
							// Blends by press distance: at dis1 = BlockScreenWidth / 4,
							// rotationSet = 0.25 * angle3 + 0.75 * angle6, so presses near the
							// centre lean on the swipe's bend and far ones on its direction.
							rotationSet = angle3 * dis1 / MapData.BlockScreenWidth + angle6 * (1 - dis1 / MapData.BlockScreenWidth);
						}
						
						// Read as (0 < rotationSet < PI) or rotationSet < -PI, which turns with
						// isRight false; e.g. 0.5 gives false and -0.5 gives true.
						if(rotationSet > 0 && rotationSet < Mathf.PI || rotationSet < -Mathf.PI){
							if(TouchObject[InputController.fingerId].name.StartsWith(MapData.BlockName)){
								if(CheckRotate1(TouchObject[InputController.fingerId])){
									Rotate1(TouchObject[InputController.fingerId], false);
								}
							}else if(TouchObject[InputController.fingerId].name.StartsWith(MapData.TouchMarkName)){
								GameObject[] nearBlocks = getNearBlocks(MapData.Blocks.transform, TouchObject[InputController.fingerId].transform);
								if(nearBlocks != null && CheckRotate3(nearBlocks)){
									Rotate3(nearBlocks, false);
								}
							}
							
							TouchObject[InputController.fingerId] = null;
							continue;
						}else{
							if(TouchObject[InputController.fingerId].name.StartsWith(MapData.BlockName)){
								if(CheckRotate1(TouchObject[InputController.fingerId])){
									Rotate1(TouchObject[InputController.fingerId], true);
								}
							}else if(TouchObject[InputController.fingerId].name.StartsWith(MapData.TouchMarkName)){
								GameObject[] nearBlocks = getNearBlocks(MapData.Blocks.transform, TouchObject[InputController.fingerId].transform);
								if(nearBlocks != null && CheckRotate3(nearBlocks)){
									Rotate3(nearBlocks, true);
								}
							}
							TouchObject[InputController.fingerId] = null;
							continue;
						}
						}
						
						
					}
					// A dropped piece goes to layer 2, Unity's Ignore Raycast layer, so the ray
					// finds what lies under it instead of the piece.
					if(TouchObject[InputController.fingerId].name.StartsWith(MapData.BlockPuzzleName)){
						Ray ray3 = Camera.main.ScreenPointToRay(InputController.position);		
						TouchObject[InputController.fingerId].layer = 2;
						RaycastHit hit3;
						if (Physics.Raycast(ray3, out hit3)) {
							if(hit3.collider.name.StartsWith(MapData.BlockName) && !(PlayerControl.ParentNow.name.Equals(hit3.collider.name))){
								// Fills only a block below y 0 that is not the player's block and
								// whose BlocksHole entry is the -3 written by BreakBlock: the
								// piece's BlocksData value moves to the hole's index, the piece
								// takes the hole's name and parent, and the hole object is
								// destroyed.
								if(hit3.collider.transform.position.y < 0 && MapData.BlocksHole[getBlockNum(hit3.collider.name)] == -3){
									Debug.Log("isHole");
									MapData.BlocksHole[getBlockNum(hit3.collider.name)] = -1;
			MapData.BlocksData[getBlockNum(hit3.collider.name)] = MapData.BlocksData[getPuzzleNum(TouchObject[InputController.fingerId].name)];
									MapData.BlocksData[getPuzzleNum(TouchObject[InputController.fingerId].name)] = -1;
									TouchObject[InputController.fingerId].name = hit3.collider.name;
									TouchObject[InputController.fingerId].transform.parent = hit3.collider.transform.parent;
									TouchObject[InputController.fingerId].transform.position = new Vector3(hit3.collider.transform.position.x,0, hit3.collider.transform.position.z);//put into block hole
									TouchObject[InputController.fingerId].layer = 9;
									
									GameObject.Destroy(hit3.collider.transform.gameObject);
									TouchObject[InputController.fingerId] = null;
									continue;
								}
							}
						}
						// Any other drop returns the piece to where it was picked up.
						TouchObject[InputController.fingerId].transform.position = puzzlePosition;
						TouchObject[InputController.fingerId].layer = 9;
						TouchObject[InputController.fingerId] = null;
						continue;
					}
				}
			// Releases that reach here also go to any ButtonTrigger under the finger.
			Ray ray = Camera.main.ScreenPointToRay(InputController.position);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit)) {
					ButtonTrigger buttonTrigger = hit.collider.GetComponent<ButtonTrigger>();
					if(buttonTrigger != null){
						buttonTrigger.ButtonRelease();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Converts the pointer to world space; the argument, though named z, is written to y, the axis
	/// used for height by the selectors and hole checks.
	/// </summary>
	public Vector3 GetMousePosition(float z){
		
		Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(InputController.position.x, InputController.position.y, 0));
			pos.y = z;
		return pos;
	}
	
	public void PuzzleMouseDown(){
	
	}
	public void PuzzleMouseUp(){
		
	}

	static public int getPuzzleNum(string puzzlename){
		return getNum(puzzlename, MapData.BlockPuzzleName+MapData.BlockNamePlus);
	}
	
	static public int getBlockNum(string blockname){
		return getNum(blockname, MapData.BlockName+MapData.BlockNamePlus);
	}
	
	/// <summary>
	/// Parses what follows head in name, e.g. head plus "12" gives 12; a name shorter than head or
	/// a non-numeric suffix is logged and gives -1.
	/// </summary>
	static public int getNum(string name, string head){
		try{
			return int.Parse(name.Substring(head.Length, name.Length - head.Length));
		}catch(Exception e){
			Debug.Log("getNum Error = " + e.ToString());
			return -1;
		}
	}
	
	/// <summary>
	/// A state past Block.MaxRotate breaks the block; otherwise the first child named
	/// BlockBreakName is replaced by BlockBreak[state] under the same name, so the next call finds
	/// it.
	/// </summary>
	static public void SETBlockMaterial(GameObject tar, int state){
		if(state > Block.MaxRotate){
			BreakBlock(tar);
			return;
		}
		foreach (Transform childs in tar.transform) {
			if (childs.name.Equals(MapData.BlockBreakName)) {
				GameObject temp = (GameObject) GameObject.Instantiate(MapData.BlockBreak[state], childs.position, childs.rotation);
				temp.name = childs.name;
				temp.transform.parent = tar.transform;
				GameObject.Destroy(childs.gameObject);
				return;
			}
		}
	}
	
	/// <summary>
	/// Marks the block's data 11 and its hole entry -3, which the puzzle drop in Update checks, and
	/// puts Block[11] in its place with the same name and parent so its index is kept.
	/// </summary>
	static public void BreakBlock(GameObject tar){
		MapData.Blocks.audio.Play();
		MapData.BlocksData[getBlockNum(tar.name)]=11;//break
		MapData.BlocksHole[getBlockNum(tar.name)]=-3;
		
		// Placed 0.001 lower; for a block at y 0 that puts it below 0, which Update's hole checks
		// test.
		GameObject temp = (GameObject) GameObject.Instantiate(MapData.Block[11], tar.transform.position + (Vector3.up * -0.001f), Quaternion.Euler(0,60f * MapData.BlockRotateOff[0],0));
		temp.name = tar.name;
		temp.audio.Play();
		temp.transform.parent = tar.transform.parent;
		// A break under the player starts the fall, which ends the game.
		if(PlayerControl.ParentNow.name.Equals(tar.name)){
			PlayerControl.SETDrawState(PlayerControl.STATE_FALLDEAD);
		}
		GameObject.Destroy(tar);
		
	}
	
	/// <summary>
	/// Turns one block 60 degrees; with the player on it, hard mode or above skips the turn, and
	/// normal mode takes one second off DTimer (or empties it when at most 1) and flashes the time
	/// bar.
	/// </summary>
	public void Rotate1(GameObject tar, bool isRight){
		if(tar.name.Equals(PlayerControl.ParentNow.name)){//if player on this block.
			if(MenuControl.GameMode >= MenuControl.Mode.hard) {	//no rotate
				return;
			}else if (MenuControl.GameMode >= MenuControl.Mode.normal) {	//DRotate
				if(StateControl.DTimer > 1f ){
					StateControl.DTimer --;
				}else{
					StateControl.DTimer=0f;
				}
				TimeBarControl.GlowBarFlashStart();
			}
			// The player stays flagged as rotating until RotateTrigger clears it.
			StateControl.RotateCount ++;
			PlayerControl.SetRotate(true);
		}
		iTween.RotateTo(tar, new Vector3(tar.transform.eulerAngles.x, 
                                         tar.transform.eulerAngles.y + (isRight?60:-60), 
                                         tar.transform.eulerAngles.z), 
		                RotateTime1);
		RotateTimer = RotateTime1;
		StartCoroutine(RotateTrigger());
	}
	
	/// <summary>
	/// Keeps isRotate set for RotateTimer seconds, then waits PlayerRotateTime more before
	/// releasing the player; if a newer rotation sets RotateTimer meanwhile, this one exits and
	/// leaves that release to the newer trigger.
	/// </summary>
	public IEnumerator RotateTrigger() {
		isRotate = true;
		yield return new WaitForSeconds(RotateTimer);
		RotateTimer = 0f;
		isRotate = false;
		float timer = 0f;
		while(timer < PlayerRotateTime){
			if(RotateTimer > 0){
				yield break;
			}
			timer += Time.deltaTime;
			yield return 0;
		}
		PlayerControl.SetRotate(false);
	}
	
	/// <summary>
	/// Cycles three blocks: right moves 0 to 1's place, 1 to 2's and 2 to 0's, each spun 120
	/// degrees; left goes the other way. Moves take RotateTime3, spins RotateTime1.
	/// </summary>
	public void Rotate3(GameObject[] tar, bool isRight){
		if(StateControl.isGameOver){
			return;
		}
		
		if(isRight){
			iTween.MoveTo(tar[0], tar[1].transform.position,RotateTime3);
			iTween.MoveTo(tar[1], tar[2].transform.position,RotateTime3);
			iTween.MoveTo(tar[2], tar[0].transform.position,RotateTime3);
			
			iTween.RotateTo(tar[0], new Vector3(tar[0].transform.eulerAngles.x,
		                                         tar[0].transform.eulerAngles.y + 120,
		                                        tar[0].transform.eulerAngles.z),
			                RotateTime1);
			iTween.RotateTo(tar[1], new Vector3(tar[1].transform.eulerAngles.x,
		                                         tar[1].transform.eulerAngles.y + 120,
		                                        tar[1].transform.eulerAngles.z),
			                RotateTime1);
			iTween.RotateTo(tar[2], new Vector3(tar[2].transform.eulerAngles.x,
		                                         tar[2].transform.eulerAngles.y + 120,
		                                        tar[2].transform.eulerAngles.z),
			                RotateTime1);
			
			
		}else{
			iTween.MoveTo(tar[0], tar[2].transform.position,RotateTime3);
			iTween.MoveTo(tar[1], tar[0].transform.position,RotateTime3);
			iTween.MoveTo(tar[2], tar[1].transform.position,RotateTime3);
			
			iTween.RotateTo(tar[0], new Vector3(tar[0].transform.eulerAngles.x,
		                                         tar[0].transform.eulerAngles.y - 120,
		                                        tar[0].transform.eulerAngles.z),
			                RotateTime1);
			iTween.RotateTo(tar[1], new Vector3(tar[1].transform.eulerAngles.x,
		                                         tar[1].transform.eulerAngles.y - 120,
		                                        tar[1].transform.eulerAngles.z),
			                RotateTime1);
			iTween.RotateTo(tar[2], new Vector3(tar[2].transform.eulerAngles.x,
		                                         tar[2].transform.eulerAngles.y - 120,
		                                        tar[2].transform.eulerAngles.z),
			                RotateTime1);
		}
		// isRotate is held for the longer move time.
		RotateTimer = RotateTime3;
		StartCoroutine(RotateTrigger());
	}
	/// <summary>
	/// Refuses during game over or a running rotation; otherwise counts a rotation on the block's
	/// Block component when isBroken is set, before the turn runs.
	/// </summary>
	public bool CheckRotate1(GameObject tar){
		if(StateControl.isGameOver || isRotate){
			return false;
		}
		if(isBroken){
			tar.GetComponent<Block>().addRotate();
		}
		return true;
	}
	
	/// <summary>
	/// Refuses during a running rotation or if any of the three is the player's block; game over is
	/// checked in Rotate3.
	/// </summary>
	public bool CheckRotate3(GameObject[] tar){
		if(isRotate){
			return false;
		}
		for(int i = 0;i<3;i++){
			if(tar[i] == PlayerControl.ParentNow){//if player on the block.
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Takes the first three children within BlockRadius + 0.1 of center, null when fewer, then may
	/// swap near[0] and near[1] by their z and x against near[2], so Rotate3's cycle order follows
	/// position rather than child order.
	/// </summary>
	public GameObject[] getNearBlocks(Transform childs, Transform center){
		GameObject[] near = new GameObject[3];
		int count = 0;
		foreach (Transform child in childs) {
			if (Vector3.Distance (child.position, center.position) < MapData.BlockRadius + 0.1) {
					near[count] = child.gameObject;
					count ++;
					if(count >= 3){
						break;
					}
				}
		}
		if(count < 3){
			return null;
		}
		//serialized
		GameObject swap = null;
		if(near[0].transform.position.z == near[1].transform.position.z){
			if(near[0].transform.position.z < near[2].transform.position.z){
				if(near[0].transform.position.x < near[1].transform.position.x){
					swap = near[0];
					near[0] = near[1];
					near[1] = swap;
				}
			}else{
				if(near[0].transform.position.x > near[1].transform.position.x){
					swap = near[0];
					near[0] = near[1];
					near[1] = swap;
				}
			}
		}else if(near[0].transform.position.z < near[1].transform.position.z){
			if(near[0].transform.position.x > near[2].transform.position.x){
				swap = near[0];
				near[0] = near[1];
				near[1] = swap;
			}
		}else{
			if(near[0].transform.position.x < near[2].transform.position.x){
				swap = near[0];
				near[0] = near[1];
				near[1] = swap;
			}
		}
		return near;
	}
	
}
