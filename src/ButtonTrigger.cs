/*
 * Turns press and hold calls into press, hold and release messages on the same object, and swaps
 * between the normal and pressed textures.
 */
using UnityEngine;

public class ButtonTrigger : MonoBehaviour {
	
	/// <summary>
	/// Holds the button that is currently pressed across all instances, so a second button cannot
	/// start while one is down.
	/// </summary>
	static GameObject ButtonNow=null;

	public Texture NormalPIC;
	public Texture PressPIC;

	private bool isPressPic=false;
	private bool isHold=false;

	
	// Update is called once per frame
	public void Update () {

		// Each frame clears isHold, so ButtonHold must arrive again before the next Update. A
		// frame without a hold call releases the button.
		if(isHold)
		{
			isHold=false;
			if(!isPressPic)
			{
				isPressPic=true;
				renderer.material.SetTexture("_MainTex",PressPIC);
			}
		}
		else if(isPressPic)
		{
			ButtonRelease();
			isPressPic=false;
			renderer.material.SetTexture("_MainTex",NormalPIC);
		}


	}

	
	public void ButtonPress()
	{
		if(ButtonNow==null)
		{
			ButtonNow=gameObject;
		}
		else
		{
			return ;
		}
		isHold=true;
		isPressPic=true;
		renderer.material.SetTexture("_MainTex",PressPIC);
		SendMessage("OnButtonPress",SendMessageOptions.DontRequireReceiver);
	}
	
	public void ButtonHold()
	{
		isHold=true;
		SendMessage("OnButtonHold",SendMessageOptions.DontRequireReceiver);
	}
	
	public void ButtonRelease()
	{
		// Only the button that took ButtonNow sends a release; any other instance returns without
		// sending one.
		if(ButtonNow!=gameObject)
		{
			return ;
		}

		ButtonNow=null;
		isHold=false;
		isPressPic=false;
		renderer.material.SetTexture("_MainTex",NormalPIC);
		SendMessage("OnButtonRelease",SendMessageOptions.DontRequireReceiver);
	}
}
