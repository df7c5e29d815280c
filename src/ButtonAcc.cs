/*
 * Acceleration button: each hold call sets PlayerControl.isAcc, press plays a sound and shows the
 * child sound object, and release or a stopped game hides it.
 */
using UnityEngine;

public class ButtonAcc : MonoBehaviour {

	public GameObject childsound;

	// Use this for initialization
	void Start () {
		childsound=transform.GetChild(0).gameObject;
	}
	
	// Update is called once per frame
	void Update () {

		if(!StateControl.isGameStart)
		{
			childsound.active=false;
		}
	}

	public void OnButtonPress()
	{
		// Pressing at or past the map's timer limit arms the achievement flag; release clears it.
		if(StateControl.Timer>=MapData.MAXTimer)
			Achievement.AccalltimeTrigger=true;
		if(PlayerData.Effectenable)
		{audio.Play();}
		if(StateControl.isGameStart)
			childsound.active=true;
	}

	public void OnButtonHold()
	{
		PlayerControl.isAcc=true;

	}
	public void OnButtonRelease()
	{
		Achievement.AccalltimeTrigger=false;
		childsound.active=false;
	}
}
