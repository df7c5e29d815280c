/*
 * Draws the level-select screen as GUITextures through MenuControl and handles taps on it. SetMenu
 * has to run before Update reaches a tap, because Update hit-tests the buttons that SetMenu
 * stores. Both methods apply the same lock rule: a level is locked while its index times StageMax
 * exceeds PlayerData.PlayerStageNum. So level 0 is never locked for any progress of zero or more,
 * and level 2 opens once PlayerStageNum reaches 2 * StageMax.
 */
using UnityEngine;

public class DrawLevelMenu_Tex : MonoBehaviour {
	public Texture BackgroundImg;
	public Texture[] LevelButtonImg = new Texture[MenuControl.LevelMax];
	public Texture AddLockImg;
	public Texture BackButtonImg;

	public Rect BackgroundRect;
	public Rect[] LevelButtonRect = new Rect[MenuControl.LevelMax];
	public Rect AddLockRect;
	public Rect BackButtonRect;

	private GUITexture[] LevelButton = new GUITexture[MenuControl.LevelMax];
	private GUITexture BackButton;

	void Update () {
		// Keys and taps are ignored until the menu-change animation reports it has finished.
		if(!MenuControl.ChangeMenuAniisFinished){
			return;
		}
		if(Input.GetKeyDown(KeyCode.Escape)){
			MenuSoundController.PlaySound(1);
			MenuControl.changeMenuState(2, 0, 0);
			return;
		}
		if(InputController.getTouchCount(0) > 0 && InputController.getTouchUp(0)){
			// Buttons are tested in index order, and the first hit ends the frame, so overlapping
			// rects favour the lower level.
			for(int i = 0; i < MenuControl.LevelMax; i++)
				if(LevelButton[i].HitTest(InputController.position)){
					if(i*MenuControl.StageMax > PlayerData.PlayerStageNum){
						MenuSoundController.PlaySound(3);
						return;
					}
					MenuSoundController.PlaySound(4);
					// An open level becomes LevelNow and has its star data loaded before the menu
					// state changes to 4.
					MenuControl.LevelNow = i;
					MenuControl.getLevelStarData(i);
					MenuControl.changeMenuState(4, 0, 0);
					return;
				}
			if(BackButton.HitTest(InputController.position)){
				MenuSoundController.PlaySound(1);
				MenuControl.changeMenuState(2, 0, 0);
			}
		}
	}

	public void SetMenu(){
		MenuControl.SetGUITexture("Background", BackgroundImg, BackgroundRect, 0);
		for(int i = 0; i < MenuControl.LevelMax; i++){
			LevelButton[i] = MenuControl.SetGUITexture("Level"+i, LevelButtonImg[i], LevelButtonRect[i], 2);
			if(i*MenuControl.StageMax > PlayerData.PlayerStageNum){
				MenuControl.SetGUITexture("lock"+i, AddLockImg, MenuControl.AddRect(LevelButtonRect[i], AddLockRect), 3);
			}
		}
		BackButton = MenuControl.SetGUITexture("BackButton", BackButtonImg, BackButtonRect, 3);
	}

	public void ClearMenu(){
	}
}
