using UnityEngine;

public class MapEditorMovement : MonoBehaviour {
	
	public static GameObject Selector;
	public static GameObject Selector_RED;
	public static Vector3 puzzlePosition;
	private float selNear = 0.5f;
	private float selFar = 0.5f;
	
	public static float RotateTime1 = 0.25f;
	public static float RotateTime3 = 0.35f;
	public static float RotateTimer = 0.0f;
	private int GesRange = 30;
	
	public static Vector3 def = new Vector3 (-10,-10,-10);
	public static string EditorItemName = "EI";
	public static string EditorBlockName = "EB"; 
	
	public static int BlackState = -1;
	public static bool isClickRight = true;
	public static bool isBroken = false;
	public static bool isRecover = true;
	public static bool CantRotateHole = false;
	private GameObject[] tempT = new GameObject[4];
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
		RotateTimer -= Time.deltaTime;
		if(RotateTimer > 0.0f)
			return;
		
		RotateTimer = 0.0f;
		
		int touchCount = InputController.getTouchCount(0);
		for(int i=0;i<touchCount;i++)
		{
			if(InputController.getTouchDown(i))
			{
				tempT[InputController.fingerId] = null;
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
						GameObject[] aa = getNearBlocks(MapData.Blocks.transform, hit.collider.transform);
						if( aa != null)
						{
							Selector.transform.position = new Vector3( hit.collider.transform.position.x,selFar,hit.collider.transform.position.z);
						}
					}
					if(CantRotateHole)
					{
						if(hit.collider.transform.position.y < 0.0f)
						{
							
							Selector_RED.transform.position = Selector.transform.position;
							Selector.transform.position = def;
							continue;
							
						}
					}
					MousePosition[InputController.fingerId] = InputController.position; 
					
					tempT[InputController.fingerId] = hit.collider.gameObject;
					
					if(hit.collider.name.StartsWith(EditorItemName)|| hit.collider.name.StartsWith(EditorBlockName) )
					{
						puzzlePosition = hit.collider.transform.position;
						tempT[InputController.fingerId] =  hit.collider.transform.gameObject;
						tempT[InputController.fingerId].transform.position = 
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
				if(tempT[InputController.fingerId] != null)
				{
					if(tempT[InputController.fingerId].name.StartsWith(EditorBlockName)||
						tempT[InputController.fingerId].name.StartsWith(EditorItemName))
					{
						tempT[InputController.fingerId].transform.position = 
							GetMousePosition(puzzleHeight);
						Selector.transform.position = new Vector3(tempT[InputController.fingerId].transform.position.x,puzzleHeight + selNear, tempT[InputController.fingerId].transform.position.z);
						continue;
					}
					else if(InputController.position.x - MousePosition[InputController.fingerId].x > GesRange && 
						tempT[InputController.fingerId] != null)
					{
						if(tempT[InputController.fingerId].name.StartsWith(MapData.BlockName))
						{
							if(CheckRotate1(tempT[InputController.fingerId]))
							{
								Rotate1(tempT[InputController.fingerId] , true);
							}
						}
						else if(tempT[InputController.fingerId].name.StartsWith(MapData.TouchMarkName))
						{
							GameObject[] aa = getNearBlocks(MapData.Blocks.transform, tempT[InputController.fingerId].transform);
							if(aa != null)
							{
								if( CheckRotate3(aa)  )
								{
									Rotate3(aa , true);
								}
							}
						}
						
						tempT[InputController.fingerId] = null;
						Selector.transform.position = def;
						continue;
						
					}
					else if(InputController.position.x - MousePosition[InputController.fingerId].x < -GesRange && 
						tempT[InputController.fingerId] != null)
					{
						if(tempT[InputController.fingerId].name.StartsWith(MapData.BlockName))
						{
							if( CheckRotate1(tempT[InputController.fingerId])  )
							{
								Rotate1(tempT[InputController.fingerId] ,false);
							}
								
						}
						else if(tempT[InputController.fingerId].name.StartsWith(MapData.TouchMarkName))
						{
							GameObject[] aa = getNearBlocks(MapData.Blocks.transform, tempT[InputController.fingerId].transform);
							if(aa != null)
							{
								if( CheckRotate3(aa)  )
								{
									Rotate3(aa , false);
								}
							}
						}
						
						
						tempT[InputController.fingerId] =  null;
						Selector.transform.position = def;
						continue;
					}
				}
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
				Selector.transform.position = def;
				if(tempT[InputController.fingerId] != null)
				{
					if(tempT[InputController.fingerId].name.StartsWith(MapData.BlockName))
					{
						if(CantRotateHole)
						{
							if(tempT[InputController.fingerId].transform.position.y < 0.0f)
							{
								
								continue;
								
							}
						}
						
						if( CheckRotate1(tempT[InputController.fingerId]) )
						{
							Rotate1(tempT[InputController.fingerId],isClickRight);
						}
						continue;
						
					}
					else if(tempT[InputController.fingerId].name.StartsWith(MapData.TouchMarkName))
					{
						 		
						GameObject[] aa = getNearBlocks(MapData.Blocks.transform, tempT[InputController.fingerId].transform);
						if(aa != null)
						{
							if( !CheckRotate3(aa)  )
							{
								continue;
							}
							Rotate3(aa,isClickRight);
							continue;
						}
					}
					else if(tempT[InputController.fingerId].name.StartsWith(EditorBlockName)||
						tempT[InputController.fingerId].name.StartsWith(EditorItemName))
					{
						Ray ray;
						ray = Camera.main.ScreenPointToRay(InputController.position);
						tempT[InputController.fingerId].layer = 2;
						RaycastHit hit;
						if(Physics.Raycast(ray, out hit) && tempT[InputController.fingerId].name.StartsWith(EditorBlockName))
						{
							if(hit.collider.name.StartsWith(MapData.BlockName) || hit.collider.name.StartsWith(MapData.BlockPuzzleName))
							{
								
								Debug.Log("getTouchUp hit.name = " + hit.collider.name );
								int id = -1;
								if(hit.collider.name.StartsWith(MapData.BlockName))
								{
									id = getBlockNum(hit.collider.name);
									MapData.BlocksData[id] = getNum(tempT[InputController.fingerId].name, EditorBlockName);
									MapData.BlocksHole[id] = BlackState;
									MapData.SetBlock(id,MapData.BlockName,hit.collider.transform.position , true);
								}
								else
								{
									id = getPuzzleNum(hit.collider.name);
									MapData.BlocksData[id] = getNum(tempT[InputController.fingerId].name, EditorBlockName);
									MapData.BlocksHole[id] = BlackState;
									MapData.SetBlock(id,MapData.BlockPuzzleName,hit.collider.transform.position , true);
								}
								
								tempT[InputController.fingerId].transform.position = puzzlePosition;
								tempT[InputController.fingerId].layer= 9;
								
							}
							else
							{
								tempT[InputController.fingerId].transform.position = puzzlePosition;
								tempT[InputController.fingerId].layer= 9;
							}
						}
						else if(Physics.Raycast(ray, out hit) && tempT[InputController.fingerId].name.StartsWith(EditorItemName))
						{
							MapData.SetItem(hit.collider.gameObject , getNum(tempT[InputController.fingerId].name, EditorItemName)+1);
						
							tempT[InputController.fingerId].transform.position = puzzlePosition;
							tempT[InputController.fingerId].layer= 9;
						}
						else
						{
							tempT[InputController.fingerId].transform.position = puzzlePosition;
							tempT[InputController.fingerId].layer= 9;
						}
						
						tempT[InputController.fingerId] = null;
						continue;
				
					}
				}
				Ray releaseRay;
				RaycastHit releaseHit;
				releaseRay = Camera.main.ScreenPointToRay(InputController.position);
				if (Physics.Raycast(releaseRay, out releaseHit)) 
				{
					if(releaseHit.collider.name.StartsWith(MapData.BlockBackName))
					{
						int backnum = getNum(releaseHit.collider.name , MapData.BlockBackName);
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
	
	public Vector3 GetMousePosition(float z)
	{
		Vector3 pos = (Vector3)InputController.position;
		pos.z = 0.0f;
		Vector3 hoge = Camera.main.ScreenToWorldPoint(pos);
		hoge.y = z;
		return hoge;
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
		return 	int.Parse(name.Substring(head.Length, name.Length - head.Length));
	}
	public static void SETBlockMaterial(GameObject tar , int state)
	{
		float gg = 1.0f - 0.5f*(((float) state)) /  ((float)Block.MaxRotate);
		tar.renderer.material.SetColor ("_Color",  new Color( gg , gg , gg ,1));
	}
	public static void BreakBlock(GameObject tar)
	{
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
		iTween.RotateTo(tar , new Vector3(tar.transform.eulerAngles.x , tar.transform.eulerAngles.y + (isRight?60:-60) , tar.transform.eulerAngles.z ) , RotateTime1);
		
		RotateTimer = RotateTime1;
	}
	
	public void Rotate3(GameObject[] tar , bool isRight)
	{
		if(isRight)
		{
			iTween.MoveTo(tar[0], tar[1].transform.position , RotateTime3);
			iTween.MoveTo(tar[1] , tar[2].transform.position , RotateTime3);
			iTween.MoveTo(tar[2] , tar[0].transform.position , RotateTime3);
			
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
		RotateTimer = RotateTime3;
	}
	public bool CheckRotate1(GameObject tar)
	{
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
			if(tar[i] == PlayerControl.ParentNow)
			{
				return false;
			}
		}
		return true;
	}
	
	public GameObject[] getNearBlocks(Transform childs , Transform center)
	{
		GameObject[] th = new GameObject[3];
		int count = 0;
		foreach (Transform tran in childs)
		{
			{
				if( Vector3.Distance( tran.position , center.position) < MapData.BlockRadius +0.1)
				{
					th[count] = tran.gameObject;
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
		
		GameObject tempGO2 = null;
		if(th[0].transform.position.z == th[1].transform.position.z)//Verticle
		{
			if( th[0].transform.position.z < th[2].transform.position.z)
			{
				if(th[0].transform.position.x < th[1].transform.position.x)
				{
					tempGO2 = th[0];
					th[0] = th[1];
					th[1] = tempGO2;
				}
			}
			else
			{
				if(th[0].transform.position.x > th[1].transform.position.x)
				{
					tempGO2 = th[0];
					th[0] = th[1];
					th[1] = tempGO2;
				}
			}
			
		}
		else if(th[0].transform.position.z < th[1].transform.position.z)//topLeft - botRight
		{
			if(th[0].transform.position.x > th[2].transform.position.x)
			{
				tempGO2 = th[0];
				th[0] = th[1];
				th[1] = tempGO2; 
			}
		}
		else// TopRight - botLeft
		{
			if(th[0].transform.position.x < th[2].transform.position.x)
			{
				tempGO2 = th[0];
				th[0] = th[1];
				th[1] = tempGO2; 
			}
		}
		return th;
		
		
	}
	

		
	
}
