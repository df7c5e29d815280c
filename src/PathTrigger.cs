/*
 * Moves the player onto a new path block: when the player stays in the trigger with posnow at
 * least 1, it resets progress and stores the block and path id.
 */
using UnityEngine;

public class PathTrigger : MonoBehaviour {

	public static string TriName="PathTri_";


	void OnTriggerStay (Collider other) {
		
		if((PlayerControl.posnow<1f)||!other.name.Equals(MapData.PlayerName))
		{
			return;
		}
	
		if(PlayerControl.ParentNow!=transform.parent.gameObject)
		{
			PlayerControl.posnow=0;
			PlayerControl.ParentNow=transform.parent.gameObject;
			// The path id is the object name with the prefix removed, so "PathTri_3" gives "3".
			PlayerControl.PathNow=gameObject.name.Substring(TriName.Length,gameObject.name.Length-TriName.Length);


		}
	}
}
