/*
 * A trap that drops a stone after the player enters and hits the player only if they are still on
 * the same path when it lands.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FallenStone : MonoBehaviour
{
	public GameObject FallStone;
	
	public float FallenTime = 0.3f;
	public float AtkPower = 5.0f;
	String StoneParent;
	
	// Use this for initialization
	void Start()
	{
		FallStone.active = false;
	}
	
		
	void OnTriggerEnter(Collider other)
	{
		if(other.name.Equals(MapData.Player.name) && !StateControl.isGameOver)
		{
			// Stores the player's path at entry so the coroutine can tell whether the player has
			// moved off it by the time the stone lands.
			StoneParent = PlayerControl.PathNow;

			StartCoroutine(StoneFall());
			
			FallStone.active = true;
			FallStone.SendMessage("Play");
		}
	}
	
	
	/// <summary>
	/// Counts only unpaused frame time, so a pause extends the delay. A hit rotates the player,
	/// drains DTimer by AtkPower with a floor of 0, and plays a sound if effects are on. Rotation
	/// is switched off 0.5 seconds later whether or not the player was hit.
	/// </summary>
	public IEnumerator StoneFall()
	{
		float timecount = 0;
				
		while(timecount < FallenTime)
		{
			if(!StateControl.isGamePause)
				timecount+=Time.deltaTime;
			
			yield return new WaitForEndOfFrame();
				
		}
		
		if(PlayerControl.PathNow.StartsWith(StoneParent))
		{
			PlayerControl.SetRotate(true);
			
			StateControl.DTimer -= AtkPower;
			if(StateControl.DTimer < 0)
				StateControl.DTimer = 0;
			
			if(PlayerData.Effectenable)
				this.audio.Play();
		}
		
		yield return new WaitForSeconds(0.5f);
		
		PlayerControl.SetRotate(false);
	}
	
	/// <summary>
	/// Hides the stone visual again so the trap's falling stone no longer shows.
	/// </summary>
	public void TriggerAnimationEnded()
	{
		FallStone.active = false;
	}
}
