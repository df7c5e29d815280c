/*
 * On release, a menu total of exactly 49 returns to the main menu; any other total starts the
 * tutorial.
 */
using UnityEngine;

public class ButtonComic : MonoBehaviour {
	
	public void OnButtonPress()
	{
	}

	public void OnButtonHold()
	{
		
	}
	public void OnButtonRelease()
	{
		if(MenuControl.getTotalNow()==49)
		{
			Application.LoadLevel("MainMenu");
			MenuControl.changeMenuState(2,-1,-1);
		}
		else
		{
			WinLoseControl.setTutorial();
		}
	}
}
