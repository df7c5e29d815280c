/*
 * On release, advances the tutorial to its next page.
 */
using UnityEngine;

public class ButtonTutorialOK : MonoBehaviour {
	
	public void OnButtonPress()
	{
	}
	
	public void OnButtonHold()
	{
		
	}
	public void OnButtonRelease()
	{
		WinLoseControl.setTutorialNext();
	}
}
