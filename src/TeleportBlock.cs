/*
 * Teleport gate that pairs with another gate carrying the same "Teleport" tag number in the
 * current map. The first stay of the player makes this block current, and a later stay moves the
 * player to the paired gate.
 */
using UnityEngine;

public class TeleportBlock : MonoBehaviour {

	public int TeleportNum;
	private GameObject AnotherGate;

	// Use this for initialization
	void Start () {
		setAnotherGate();
	}

	void Update () {
	}

	void setAnotherGate()
	{
		// The pair is the first tagged gate with a different name whose grandparent is
		// MapData.Blocks; if none is found, AnotherGate stays null.
		GameObject[] Gates=GameObject.FindGameObjectsWithTag("Teleport"+TeleportNum);

		foreach(GameObject ga in Gates)
		{
			if(ga.name.Equals(name) || ga.transform.parent.parent!=MapData.Blocks.transform)
			{
				continue;
			}
			AnotherGate=ga;
			break;
		}
	}
	
	
	void OnTriggerStay (Collider other) {

		if((PlayerControl.posnow<1f)||!other.name.Equals(MapData.PlayerName))
		{
			return;
		}

		// Entering from another block only takes this path; teleporting waits for a later stay on
		// the same block.
		if(PlayerControl.ParentNow!=transform.parent.gameObject)
		{
			PlayerControl.posnow=0;
			PlayerControl.ParentNow=transform.parent.gameObject;
			PlayerControl.PathNow=gameObject.name.Substring(PathTrigger.TriName.Length,gameObject.name.Length-PathTrigger.TriName.Length);
		}
		else if(AnotherGate==null)
		{
			// The pair may not exist yet at Start, so the lookup is repeated until one is found.
			setAnotherGate();
		}
		else
		{
			if(PlayerData.Effectenable)
			{
				gameObject.audio.Play();
			}
			other.transform.position=AnotherGate.transform.position;
			// Resetting posnow to 0 makes the destination gate's check return early until progress
			// reaches 1 again, so the player is not sent straight back.
			PlayerControl.posnow=0;
			PlayerControl.ParentNow=AnotherGate.transform.parent.gameObject;
			PlayerControl.PathNow=AnotherGate.name.Substring(PathTrigger.TriName.Length,AnotherGate.name.Length-PathTrigger.TriName.Length);
		}

	}
}
