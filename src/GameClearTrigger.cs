/*
 * Ends the stage as cleared when the player enters; unlike the pickups, it does not check
 * isGameOver.
 */
using System;
using UnityEngine;

public class GameClearTrigger : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		Debug.Log ("Clear Trigger Enter = " + other.name);
		
		if(other.name.Equals(MapData.Player.name))
		{
			StateControl.GameClear();
			
		}
	}
}
