/*
 * Shows a yes/no pop-up as GUITextures grouped under one parent object and handles its taps;
 * SetMenu has to run before Update hit-tests the buttons. Yes wipes every PlayerPrefs key and then
 * reloads progress and achievements. Escape, Yes and No all end in ClearMenu, which destroys the
 * parent, clears MenuControl's pop-up flag and disables this component.
 */
using UnityEngine;

public class PopUpMenu_Tex : MonoBehaviour {

	public Texture BackgroundImg;
	public Texture YesButtonImg;
	public Texture NoButtonImg;

	public Rect BackgroundRect;
	public Rect YesButtonRect;
	public Rect NoButtonRect;

	private GameObject PopUp;
	private GUITexture YesButton;
	private GUITexture NoButton;

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			MenuSoundController.PlaySound(1);
			ClearMenu();
		} else if (InputController.getTouchCount(0) > 0 && InputController.getTouchUp(0)) {
			if (YesButton.HitTest(InputController.position)) {
				MenuSoundController.PlaySound(4);
				PlayerPrefs.DeleteAll();
				// setDefault runs after DeleteAll, so the current sound and tutorial flags are
				// written back and survive the wipe, while getStageNum then reads the default 0.
				PlayerData.setDefault();
				PlayerData.getStageNum();
				Achievement.LoadAchieve();
				ClearMenu();
			} else if (NoButton.HitTest(InputController.position)) {
				MenuSoundController.PlaySound(1);
				ClearMenu();
			}
		}
	}

	public void SetMenu () {
		PopUp = new GameObject("PopUp");
		MenuControl.SetGUITexture("PopUpBackground", BackgroundImg, BackgroundRect, 10, PopUp);
		YesButton = MenuControl.SetGUITexture("YesButton", YesButtonImg, YesButtonRect, 11, PopUp);
		NoButton = MenuControl.SetGUITexture("NoButton", NoButtonImg, NoButtonRect, 11, PopUp);
		MenuControl.PopUpMenuisShow = true;
	}

	public void ClearMenu () {
		Destroy(PopUp);
		MenuControl.PopUpMenuisShow = false;
		enabled = false;
	}
}
