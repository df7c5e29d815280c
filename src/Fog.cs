/*
 * Fades this fog object to fully transparent over half a second when the player enters, then
 * destroys it.
 */
using System;
using UnityEngine;

public class Fog : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if(other.name.Equals(MapData.Player.name) && !StateControl.isGameOver)
		{
			// iTween calls Delete by name on completion, so renaming that method stops the
			// destroy.
			iTween.FadeTo(this.gameObject, iTween.Hash("alpha", 0f, "time", 0.5f, "oncomplete", "Delete"));		
		}
		
	}
	
	public void Delete()
	{
		GameObject.Destroy(gameObject);
	}
}
