/*
 * Opens an external store address when the button is released.
 */
using UnityEngine;

public class ButtonBuy : MonoBehaviour {
	
	public void OnButtonPress()
	{
	}

	public void OnButtonHold()
	{
		
	}
	public void OnButtonRelease()
	{
		Application.OpenURL("itms://itunes.com/apps/turningmelo");

	
	}
}
