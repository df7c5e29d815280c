/*
 * When the player touches this pickup and the game is still running, it plays the item animation
 * and hands the object to StateControl as a crasher.
 */
using System;
using UnityEngine;

/// <summary>
/// Logs every collider that enters, then reacts only to the player.
/// </summary>
public class Crasher : MonoBehaviour
{
	
	
	void Start()
	{

	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
		
	void OnTriggerEnter(Collider other)
	{
		Debug.Log ("Star Trigger Enter = " + other.name);
		
		if(other.name.Equals(MapData.Player.name) && !StateControl.isGameOver)
		{
			ItemGetAnimation.GetItem(this.transform.position);
			
			Camera.main.GetComponent<StateControl>().addCrasher(gameObject);
		}
	}
	

}
