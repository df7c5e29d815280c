/*
 * On release, removes the ad banner, loads the main menu and resets win/lose state before queuing
 * comic 2.
 */
using UnityEngine;

public class ButtonHome : MonoBehaviour {

	public void OnButtonPress()
	{
	}

	public void OnButtonHold()
	{
		
	}
	public void OnButtonRelease()
	{
		AdMobAndroid.destroyBanner();
		Application.LoadLevel("MainMenu");

		WinLoseControl.resetState();
		WinLoseControl.showComic(2);
		MenuControl.changeMenuState(2,-1,-1);
	}
}
