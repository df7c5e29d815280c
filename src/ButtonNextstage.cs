/*
 * Advances to the next stage on release and rolls over into the next level when the stage index
 * passes StageMax.
 */
using UnityEngine;

public class ButtonNextstage : MonoBehaviour {

	public void OnButtonPress()
	{
	}

	public void OnButtonHold()
	{
		
	}
	public void OnButtonRelease()
	{
		if(WinLoseControl.isScoring)
		{
			WinLoseControl.jumpScoreAni();
			return ;
		}

		Achievement.CASE_RestartTimesinSameStage();

		// With StageMax 5 and StageNow 4, this gives 5, so the level advances and StageNow
		// restarts at 0.
		MenuControl.StageNow++;
		if(MenuControl.StageNow>=MenuControl.StageMax)
		{
			MenuControl.LevelNow++;
			// Level 5 or 6 shows its own comic and clamps both indices to the last level and stage
			// instead of loading a new map.
			if(MenuControl.LevelNow>=5)
			{
				if(MenuControl.LevelNow==5)
				{
					WinLoseControl.showComic(1);
				}
				else if(MenuControl.LevelNow==6)
				{
					WinLoseControl.showComic(4);
				}
				MenuControl.LevelNow=MenuControl.LevelMax-1;
				MenuControl.StageNow=MenuControl.StageMax-1;
			}
			else
			{
				MenuControl.StageNow=0;

				MenuControl.getLevelStarData(MenuControl.LevelNow);

				WinLoseControl.showComic(2);
				MapData.LOADMapData(MenuControl.StageNow);

				// A new level rebuilds the whole map through a coroutine, while a stage change
				// inside a level only reloads the map data.
				StartCoroutine(Camera.main.GetComponent<MapMovement>().SetMapData());
			}
		}
		else
		{
			MapData.LOADMapData(MenuControl.StageNow);
			MapData.SETMapData();
		}
	}
}
