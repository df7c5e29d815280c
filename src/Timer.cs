/*
 * A pickup that adds AddTime seconds to the stage timer, capped at MAXTimer, and then removes
 * itself.
 */
using System;
using UnityEngine;

public class Timer : MonoBehaviour
{
	
	public float AddTime = 15.0f;
	
	void OnTriggerEnter(Collider other)
	{
		if(other.name.Equals(MapData.Player.name) && !StateControl.isGameOver)
		{
			ItemGetAnimation.GetItem(this.transform.position);
			
			StateControl.Timer += AddTime;
			// The cap applies after adding, so with a timer of 50 and a cap of 60, adding 15
			// leaves 60.
			if(StateControl.Timer > MapData.MAXTimer) StateControl.Timer = MapData.MAXTimer;
			
			// At or above the first timer trigger, the background scroll drops to its slow frame
			// rate.
			if(StateControl.Timer >= StateControl.TimerTrigger1)
				MapData.Background.GetComponent<ScrollAnimation>().framesPerSecond = 0.03f;
			
			GameObject.Destroy(this.gameObject);
			
		}
	}
}
