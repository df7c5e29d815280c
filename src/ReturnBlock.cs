/*
 * Any collider that enters makes this block the player's parent and resets path progress to 0.
 */
using UnityEngine;

public class ReturnBlock : MonoBehaviour {
	
	void OnTriggerEnter (Collider other) {
		PlayerControl.posnow=0;
		PlayerControl.ParentNow=transform.parent.gameObject;
		Debug.Log("ParentNow = "+transform.parent); 
	}
}
