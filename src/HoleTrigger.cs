/*
 * When the player's collider stays in this trigger with posnow at least 1, it makes the parent
 * block current once and sets draw state 7.
 */
using UnityEngine;

public class HoleTrigger : MonoBehaviour {

	void OnTriggerStay (Collider other) {
		
		if((PlayerControl.posnow<1f)||!other.name.Equals(MapData.PlayerName))
		{
			return;
		}
	
		if(PlayerControl.ParentNow!=transform.parent.gameObject)
		{
			//trigger-->block
			PlayerControl.ParentNow=transform.parent.gameObject;
			PlayerControl.SETDrawState(7);
		}

	}

}
