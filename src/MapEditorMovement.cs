/*
 * Handles touch input for the map editor. On touch down it raycasts to find the object, moves the
 * selector and records the object for that finger. While the touch is held, palette pieces follow
 * the pointer, and a horizontal swipe rotates one block or a ring of three. On release, a tap
 * rotates the object, a dropped piece writes its type into MapData, and hole buttons set
 * BlackState for the next block that is placed. RotateTimer pauses all input until the current
 * tween's time has passed. ResetMapMovement must run before Update, because it finds the two
 * selectors.
 */
using UnityEngine;

public class MapEditorMovement : MonoBehaviour {
	
	public static GameObject Selector;
	public static GameObject Selector_RED;
	public static Vector3 puzzlePosition;
	/// <summary>
	/// Height of the selector above a block. selFar is the height used over a touch mark.
	/// </summary>
	private float selNear = 0.5f;
	private float selFar = 0.5f;
	
	public static float RotateTime1 = 0.25f;
	public static float RotateTime3 = 0.35f;
	public static float RotateTimer = 0.0f;
	/// <summary>
	/// Minimum horizontal pointer travel in pixels before a held touch counts as a swipe.
	/// </summary>
	private int GesRange = 30;
	
	/// <summary>
	/// Parking spot used to hide the selectors.
	/// </summary>
	public static Vector3 def = new Vector3 (-10,-10,-10);
	public static string EditorItemName = "EI";
	public static string EditorBlockName = "EB"; 
	
	/// <summary>
	/// Hole value given to the next block dropped onto the map. -1 matches the default that
	/// ResetBlocks sets.
	/// </summary>
	public static int BlackState = -1;
	public static bool isClickRight = true;
	public static bool isBroken = false;
	public static bool isRecover = true;
	public static bool CantRotateHole = false;
	/// <summary>
	/// Indexed by InputController.fingerId, so only finger ids 0 to 3 fit.
	/// </summary>
	private GameObject[] TouchObject = new GameObject[4];
	private Vector2[] MousePosition = new Vector2[4];
	private float puzzleHeight = 2.0f;
	
	void Start () 
	{
	    
	}
	public static void ResetMapMovement ()
	{
		Selector = GameObject.Find("Selector");
		Selector_RED = GameObject.Find("Selector_RED");
		Selector.transform.position = def;
		Selector_RED.transform.position = def;
		isClickRight = true;
		RotateTimer = 0.0f;
	}
	void Update() 
	{

        StateControl.isGameOver = true;
		// While a rotation tween is still playing, the timer counts down and all touches are
		// ignored. It is then clamped to zero.
		RotateTimer -= Time.deltaTime;
		if(RotateTimer > 0.0f)
			return;
		
		RotateTimer = 0.0f;
		
		int touchCount = InputController.getTouchCount(0);
		for(int i=0;i<touchCount;i++)
		{
			if(InputController.getTouchDown(i))
			{
				// Clears the finger's previous object, so a miss leaves nothing to drag or rotate.
				TouchObject[InputController.fingerId] = null;
				Ray ray;
				RaycastHit hit;
				ray = Camera.main.ScreenPointToRay(InputController.position );
				if (Physics.Raycast(ray, out hit)) 
				{
					Debug.Log("Hit = " + hit.collider.name);
					if(hit.collider.name.StartsWith(MapData.BlockName))
					{
						Selector.transform.position = new Vector3( hit.collider.transform.position.x,selNear,hit.collider.transform.position.z);
					}
					else if(hit.collider.name.StartsWith(MapData.TouchMarkName))
					{
						// The selector is shown over a touch mark only when three blocks surround
						// it.
						GameObject[] nearBlocks = getNearBlocks(MapData.Blocks.transform, hit.collider.transform);
						if( nearBlocks != null)
						{
							Selector.transform.position = new Vector3( hit.collider.transform.position.x,selFar,hit.collider.transform.position.z);
						}
					}
					if(CantRotateHole)
					{
						// With CantRotateHole set, an object below y = 0 is marked with the red
						// selector instead and gets no further handling.
						if(hit.collider.transform.position.y < 0.0f)
						{
							
							Selector_RED.transform.position = Selector.transform.position;
							Selector.transform.position = def;
							continue;
							
						}
					}
					// The start point used to measure swipe distance while the touch is held.
					MousePosition[InputController.fingerId] = InputController.position; 
					
					TouchObject[InputController.fingerId] = hit.collider.gameObject;
					
					if(hit.collider.name.StartsWith(EditorItemName)|| hit.collider.name.StartsWith(EditorBlockName) )
					{
						// Remembers where the palette piece came from, so it can be sent back
						// there on release.
						puzzlePosition = hit.collider.transform.position;
						TouchObject[InputController.fingerId] =  hit.collider.transform.gameObject;
						TouchObject[InputController.fingerId].transform.position = 
							GetMousePosition(puzzleHeight);
						Selector.transform.position = new Vector3( hit.collider.transform.position.x,puzzleHeight+selNear,hit.collider.transform.position.z);
					}
					else
					{
						ButtonTrigger but = hit.collider.GetComponent<ButtonTrigger>();
						if(but != null)
						{
							but.ButtonPress();
						}
					}
					
				}
			}
			else if(InputController.getTouch(i))
			{
				// A finger whose down-touch hit nothing skips straight to the button-hold raycast
				// below.
				if(TouchObject[InputController.fingerId] != null)
				{
					if(TouchObject[InputController.fingerId].name.StartsWith(EditorBlockName)||
						TouchObject[InputController.fingerId].name.StartsWith(EditorItemName))
					{
						TouchObject[InputController.fingerId].transform.position = 
							GetMousePosition(puzzleHeight);
						Selector.transform.position = new Vector3(TouchObject[InputController.fingerId].transform.position.x,puzzleHeight + selNear, TouchObject[InputController.fingerId].transform.position.z);
						continue;
					}
					else if(InputController.position.x - MousePosition[InputController.fingerId].x > GesRange && 
						TouchObject[InputController.fingerId] != null)
					{
						// A rightward swipe, such as from x = 100 to x = 131, rotates one block,
						// or the three blocks around a touch mark, clockwise.
						if(TouchObject[InputController.fingerId].name.StartsWith(MapData.BlockName))
						{
							if(CheckRotate1(TouchObject[InputController.fingerId]))
							{
								Rotate1(TouchObject[InputController.fingerId] , true);
							}
						}
						else if(TouchObject[InputController.fingerId].name.StartsWith(MapData.TouchMarkName))
						{
							GameObject[] nearBlocks = getNearBlocks(MapData.Blocks.transform, TouchObject[InputController.fingerId].transform);
							if(nearBlocks != null)
							{
								if( CheckRotate3(nearBlocks)  )
								{
									Rotate3(nearBlocks , true);
								}
							}
						}
						
						// Clearing the object allows only one swipe per touch, and the release
						// that follows does no tap rotation.
						TouchObject[InputController.fingerId] = null;
						Selector.transform.position = def;
						continue;
						
					}
					else if(InputController.position.x - MousePosition[InputController.fingerId].x < -GesRange && 
						TouchObject[InputController.fingerId] != null)
					{
						// Mirror of the rightward swipe: a move of more than 30 pixels to the left
						// rotates the other way.
						if(TouchObject[InputController.fingerId].name.StartsWith(MapData.BlockName))
						{
							if( CheckRotate1(TouchObject[InputController.fingerId])  )
							{
								Rotate1(TouchObject[InputController.fingerId] ,false);
							}
								
						}
						else if(TouchObject[InputController.fingerId].name.StartsWith(MapData.TouchMarkName))
						{
							GameObject[] nearBlocks = getNearBlocks(MapData.Blocks.transform, TouchObject[InputController.fingerId].transform);
							if(nearBlocks != null)
							{
								if( CheckRotate3(nearBlocks)  )
								{
									Rotate3(nearBlocks , false);
								}
							}
						}
						
						
						TouchObject[InputController.fingerId] =  null;
						Selector.transform.position = def;
						continue;
					}
				}
				// Reached when no drag or swipe took the touch. The object under the finger gets a
				// button hold.
				Ray ray;
				RaycastHit hit;
				ray = Camera.main.ScreenPointToRay(InputController.position);
				if (Physics.Raycast(ray, out hit)) 
				{
					ButtonTrigger but = hit.collider.GetComponent<ButtonTrigger>();
					if(but != null)
					{
						but.ButtonHold();
					}
					
				}
			}// Touched
			else if(InputController.getTouchUp(i))
			{
				// The selector hides on every release, even when nothing was dragged.
				Selector.transform.position = def;
				if(TouchObject[InputController.fingerId] != null)
				{
					if(TouchObject[InputController.fingerId].name.StartsWith(MapData.BlockName))
					{
						if(CantRotateHole)
						{
							if(TouchObject[InputController.fingerId].transform.position.y < 0.0f)
							{
								
								continue;
								
							}
						}
						
						// A release with no swipe counts as a tap and rotates in the direction set
						// by isClickRight.
						if( CheckRotate1(TouchObject[InputController.fingerId]) )
						{
							Rotate1(TouchObject[InputController.fingerId],isClickRight);
						}
						continue;
						
					}
					else if(TouchObject[InputController.fingerId].name.StartsWith(MapData.TouchMarkName))
					{
						 		
						GameObject[] nearBlocks = getNearBlocks(MapData.Blocks.transform, TouchObject[InputController.fingerId].transform);
						if(nearBlocks != null)
						{
							// The ring does not turn when CheckRotate3 refuses it, for example
							// when it holds PlayerControl.ParentNow.
							if( !CheckRotate3(nearBlocks)  )
							{
								continue;
							}
							Rotate3(nearBlocks,isClickRight);
							continue;
						}
					}
					else if(TouchObject[InputController.fingerId].name.StartsWith(EditorBlockName)||
						TouchObject[InputController.fingerId].name.StartsWith(EditorItemName))
					{
						Ray ray;
						ray = Camera.main.ScreenPointToRay(InputController.position);
						// Layer 2 is the built-in Ignore Raycast layer, so the dragged piece does
						// not block the ray to what lies under it.
						TouchObject[InputController.fingerId].layer = 2;
						RaycastHit hit;
						if(Physics.Raycast(ray, out hit) && TouchObject[InputController.fingerId].name.StartsWith(EditorBlockName))
						{
							if(hit.collider.name.StartsWith(MapData.BlockName) || hit.collider.name.StartsWith(MapData.BlockPuzzleName))
							{
								
								Debug.Log("getTouchUp hit.name = " + hit.collider.name );
								int id = -1;
								if(hit.collider.name.StartsWith(MapData.BlockName))
								{
									id = getBlockNum(hit.collider.name);
									// The block type is the number after EditorBlockName in the
									// piece's name. The hole value comes from the last hole button
									// pressed.
									MapData.BlocksData[id] = getNum(TouchObject[InputController.fingerId].name, EditorBlockName);
									MapData.BlocksHole[id] = BlackState;
									MapData.SetBlock(id,MapData.BlockName,hit.collider.transform.position , true);
								}
								else
								{
									id = getPuzzleNum(hit.collider.name);
									MapData.BlocksData[id] = getNum(TouchObject[InputController.fingerId].name, EditorBlockName);
									MapData.BlocksHole[id] = BlackState;
									MapData.SetBlock(id,MapData.BlockPuzzleName,hit.collider.transform.position , true);
								}
								
								// Once dropped, the palette piece goes back to its slot and its
								// layer is set back to 9.
								TouchObject[InputController.fingerId].transform.position = puzzlePosition;
								TouchObject[InputController.fingerId].layer= 9;
								
							}
							else
							{
								TouchObject[InputController.fingerId].transform.position = puzzlePosition;
								TouchObject[InputController.fingerId].layer= 9;
							}
						}
						else if(Physics.Raycast(ray, out hit) && TouchObject[InputController.fingerId].name.StartsWith(EditorItemName))
						{
							// Item numbers are stored one higher than the piece's suffix. For
							// example, a suffix of 0 stores item 1.
							MapData.SetItem(hit.collider.gameObject , getNum(TouchObject[InputController.fingerId].name, EditorItemName)+1);
						
							TouchObject[InputController.fingerId].transform.position = puzzlePosition;
							TouchObject[InputController.fingerId].layer= 9;
						}
						else
						{
							TouchObject[InputController.fingerId].transform.position = puzzlePosition;
							TouchObject[InputController.fingerId].layer= 9;
						}
						
						TouchObject[InputController.fingerId] = null;
						continue;
				
					}
				}
				// A release on anything other than a held object may be a hole button or a break
				// button.
				Ray releaseRay;
				RaycastHit releaseHit;
				releaseRay = Camera.main.ScreenPointToRay(InputController.position);
				if (Physics.Raycast(releaseRay, out releaseHit)) 
				{
					if(releaseHit.collider.name.StartsWith(MapData.BlockBackName))
					{
						int backnum = getNum(releaseHit.collider.name , MapData.BlockBackName);
						// Back button 0 selects hole -1 and button 1 selects -2. Any other number
						// leaves BlackState unchanged.
						switch(backnum)
						{
						case 0:
							BlackState = -1;
							break;
						case 1:
							BlackState = -2;
							break;
						}
						
						Selector_RED.transform.position = new Vector3( releaseHit.collider.transform.position.x,selNear,releaseHit.collider.transform.position.z);
					}
					else if(releaseHit.collider.name.StartsWith(MapData.BlockBreakName))
					{
						// The break button's own number becomes the hole value.
						BlackState = getNum(releaseHit.collider.name , MapData.BlockBreakName);
						Selector_RED.transform.position = new Vector3( releaseHit.collider.transform.position.x,selNear,releaseHit.collider.transform.position.z);

					}
					
					
					ButtonTrigger but = releaseHit.collider.GetComponent<ButtonTrigger>();
					if(but != null)
					{
						but.ButtonRelease();
					}
					
				}
			}// UP
		}
	
	}
	
	/// <summary>
	/// The pointer is converted at depth 0, and then only the world height is replaced by the given
	/// value.
	/// </summary>
	public Vector3 GetMousePosition(float z)
	{
		Vector3 pos = InputController.position;
		pos.z = 0.0f;
		Vector3 worldPos = Camera.main.ScreenToWorldPoint(pos);
		worldPos.y = z;
		return worldPos;
	}
	
	public void PuzzleMouseDown()
	{
	
	}
	public void PuzzleMouseUp()
	{

	}
	
	public static int getPuzzleNum(string puzzlename)
	{
		return getNum(puzzlename, MapData.BlockPuzzleName + MapData.BlockNamePlus );
	}
	
	public static int getBlockNum(string blockname)
	{
		return getNum(blockname, MapData.BlockName + MapData.BlockNamePlus );
	}
	
	public static int getNum(string name, string head)
	{
		// Parses everything after the prefix. int.Parse throws when that remainder is not a
		// number.
		return 	int.Parse(name.Substring(head.Length, name.Length - head.Length));
	}
	public static void SETBlockMaterial(GameObject tar , int state)
	{
		// Goes from full white at state 0 down to half grey when state equals Block.MaxRotate.
		float gray = 1.0f - 0.5f*state / Block.MaxRotate;
		tar.renderer.material.SetColor ("_Color",  new Color( gray , gray , gray ,1));
	}
	public static void BreakBlock(GameObject tar)
	{
		// Turns the block into type 0 in the data and then replaces its scene object. The new
		// object keeps the old name and parent, so name lookups such as saveData's still find it.
		MapData.BlocksData[getBlockNum(tar.name)] = 0;
		GameObject block = (GameObject) GameObject.Instantiate(MapData.Block[0],
			tar.transform.position, 
			Quaternion.Euler(0,60* MapData.BlockRotateOff[0],0));
		block.name = tar.name;
		block.transform.parent = tar.transform.parent;
		SETBlockMaterial(block, Block.MaxRotate);
		GameObject.Destroy(tar);
	}
	
	public void Rotate1(GameObject tar , bool isRight)
	{
		// Turns the block by 60 degrees in one step, and RotateTimer holds off input until the
		// tween ends.
		iTween.RotateTo(tar , new Vector3(tar.transform.eulerAngles.x , tar.transform.eulerAngles.y + (isRight?60:-60) , tar.transform.eulerAngles.z ) , RotateTime1);
		
		RotateTimer = RotateTime1;
	}
	
	public void Rotate3(GameObject[] tar , bool isRight)
	{
		if(isRight)
		{
			// Each block moves to its neighbour's current position. Vector3 is a value type, so
			// each target is fixed at the time of the call, even though the blocks move
			// afterwards.
			iTween.MoveTo(tar[0], tar[1].transform.position , RotateTime3);
			iTween.MoveTo(tar[1] , tar[2].transform.position , RotateTime3);
			iTween.MoveTo(tar[2] , tar[0].transform.position , RotateTime3);
			
			// Each block in the ring also spins by 120 degrees, two 60-degree steps, as it moves.
			iTween.RotateTo(tar[0] , new Vector3(tar[0].transform.eulerAngles.x , tar[0].transform.eulerAngles.y +120 , 
				tar[0].transform.eulerAngles.z ) , RotateTime1);
			iTween.RotateTo(tar[1] , new Vector3(tar[1].transform.eulerAngles.x , tar[1].transform.eulerAngles.y +120 , 
				tar[1].transform.eulerAngles.z ) , RotateTime1);
			iTween.RotateTo(tar[2] , new Vector3(tar[2].transform.eulerAngles.x , tar[2].transform.eulerAngles.y +120 , 
				tar[2].transform.eulerAngles.z ) , RotateTime1);
		}
		else
		{
			iTween.MoveTo(tar[0], tar[2].transform.position , RotateTime3);
			iTween.MoveTo(tar[1] , tar[0].transform.position , RotateTime3);
			iTween.MoveTo(tar[2] , tar[1].transform.position , RotateTime3);
			
			iTween.RotateTo(tar[0] , new Vector3(tar[0].transform.eulerAngles.x , tar[0].transform.eulerAngles.y -120 , 
				tar[0].transform.eulerAngles.z ) , RotateTime1);
			iTween.RotateTo(tar[1] , new Vector3(tar[1].transform.eulerAngles.x , tar[1].transform.eulerAngles.y -120 , 
				tar[1].transform.eulerAngles.z ) , RotateTime1);
			iTween.RotateTo(tar[2] , new Vector3(tar[2].transform.eulerAngles.x , tar[2].transform.eulerAngles.y -120 , 
				tar[2].transform.eulerAngles.z ) , RotateTime1);
		}
		// Input waits for the longer movement time, not the spin time.
		RotateTimer = RotateTime3;
	}
	public bool CheckRotate1(GameObject tar)
	{
		// When isBroken is set, every rotation is counted on the block's Block component. The
		// check itself never refuses.
		if(isBroken)
		{
			tar.GetComponent<Block>().addRotate();
		}
		return true;
	}
	public bool CheckRotate3(GameObject[] tar)
	{

		for(int i=0;i<3;i++)
		{
			// A ring that contains PlayerControl.ParentNow is refused.
			if(tar[i] == PlayerControl.ParentNow)
			{
				return false;
			}
		}
		return true;
	}
	
	public GameObject[] getNearBlocks(Transform childs , Transform center)
	{
		GameObject[] near = new GameObject[3];
		int count = 0;
		foreach (Transform tran in childs)
		{
			{
				// Collects the first three children within BlockRadius plus 0.1 of the centre, in
				// child order. If there are fewer than three, it returns null.
				if( Vector3.Distance( tran.position , center.position) < MapData.BlockRadius +0.1)
				{
					near[count] = tran.gameObject;
					count ++;
					if(count >= 3)
					{
						break;
					}
				}
			}
		}
		if(count < 3)
			return null;
		
		GameObject swap = null;
		// Only near[0] and near[1] can be swapped, depending on how the three lie in x and z. This
		// sets the direction in which Rotate3 cycles them.
		if(near[0].transform.position.z == near[1].transform.position.z)//Verticle
		{
			if( near[0].transform.position.z < near[2].transform.position.z)
			{
				if(near[0].transform.position.x < near[1].transform.position.x)
				{
					swap = near[0];
					near[0] = near[1];
					near[1] = swap;
				}
			}
			else
			{
				if(near[0].transform.position.x > near[1].transform.position.x)
				{
					swap = near[0];
					near[0] = near[1];
					near[1] = swap;
				}
			}
			
		}
		else if(near[0].transform.position.z < near[1].transform.position.z)//topLeft - botRight
		{
			if(near[0].transform.position.x > near[2].transform.position.x)
			{
				swap = near[0];
				near[0] = near[1];
				near[1] = swap; 
			}
		}
		else// TopRight - botLeft
		{
			if(near[0].transform.position.x < near[2].transform.position.x)
			{
				swap = near[0];
				near[0] = near[1];
				near[1] = swap; 
			}
		}
		return near;
		
		
	}
	

		
	
}
