using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
[ExecuteInEditMode ()]
public class GUIController : MonoBehaviour {
	
	string TouchControl="ChangeByDistanece";
	public static string statestring="";
	
	string levelnow="01";

	bool isShowRank=false;
	string[] RankingName;
	int[] RankingScore;

	// Use this for initialization
	void Start () {
		if(MapMovement.isChangebyDistance){TouchControl="ChangeByDistanece";}
		else {TouchControl="ChangeByPercent";}
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKey(KeyCode.LeftAlt)){
			PlayerControl.isAcc=true;
		}
	}
	
	
	void OnGUI () {

		if(GUI.Button(new Rect (10, 10, 120, 50), TouchControl))
		{
			MapMovement.isChangebyDistance=!MapMovement.isChangebyDistance;
			if(MapMovement.isChangebyDistance){TouchControl="ChangeByDistanece";}
			else {TouchControl="ChangeByPercent";}
		}
		
		int changeDistance;
		if(int.TryParse(GUI.TextField(new Rect (150, 10, 50, 50),""+MapMovement.ChangeDistance,4),out changeDistance))
		{
			MapMovement.ChangeDistance=changeDistance;
		}

		if(isShowRank)
		{
			GUI.color=Color.black;
			for(int i=0;i<10;i++)
			{
				GUI.Label(new Rect (321, 11+20*i, 100, 20), RankingName[i]);
				GUI.Label(new Rect (441, 11+20*i, 100, 20), ""+RankingScore[i]);
			}
			GUI.color=Color.white;
			for(int i=0;i<10;i++)
			{
				GUI.Label(new Rect (320, 10+20*i, 100, 20), RankingName[i]);
				GUI.Label(new Rect (440, 10+20*i, 100, 20), ""+RankingScore[i]);
			}
		}

		levelnow=GUI.TextField(new Rect (100, 120, 50, 50),levelnow,4);
		int stageNow;
		if (GUI.Button (new Rect (10, 120, 80, 50), "LEVEL") && int.TryParse(levelnow, out stageNow)) {
					
			Debug.Log("ReStart");
			statestring="";
			MenuControl.StageNow=stageNow;
			MapData.LOADMapData(MenuControl.StageNow);
			MapData.SETMapData();
			
		}

		if (GUI.Button (new Rect (15, 340, 60, 40), "ReStart")) {
			Debug.Log("ReStart");
			statestring="";
			MapData.LOADMapData(MenuControl.StageNow);
			MapData.SETMapData();
			
		}

		if (GUI.Button (new Rect (110, 340, 60, 40), "Back")) {

			MapData.Block=null;
			Application.LoadLevel("EditScene");
		}

		GUIStyle mystyle=new GUIStyle();
		mystyle.fontSize=25;
		GUI.Label (new Rect (25, 18, 30, 20), ""+StateControl.Timer);
		GUI.Label (new Rect (25, 70, 100, 20), ""+statestring);
	}
}
