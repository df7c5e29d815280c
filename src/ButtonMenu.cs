/*
 * Main-menu button for the result screen, which restores full listener volume before leaving.
 */
using UnityEngine;

public class ButtonMenu : MonoBehaviour {
	
	public void OnButtonPress()
	{
	}
	
	public void OnButtonHold()
	{
		
	}
	public void OnButtonRelease()
	{
		// While the score tally animates, a release only skips it to the end.
		if(WinLoseControl.isScoring)
		{
			WinLoseControl.jumpScoreAni();
			return ;
		}

		AdMobAndroid.destroyBanner();
		Application.LoadLevel("MainMenu");
		AudioListener.volume=1.0f;
		WinLoseControl.showComic(2);
		MenuControl.changeMenuState(4,-1,0);

	}
}
