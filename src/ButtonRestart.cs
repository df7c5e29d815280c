/*
 * On release, restarts the current stage by reloading its map data, unless the score animation is
 * still running.
 */
using UnityEngine;

public class ButtonRestart : MonoBehaviour {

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

		// Records a restart in the same stage before the map reloads.
		Achievement.CASE_RestartTimesinSameStage(1);
		
		MapData.LOADMapData(MenuControl.StageNow);
		
		MapData.SETMapData();

	}
}
