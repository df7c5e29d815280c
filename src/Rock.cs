/*
 * A rock that locks the paths of the block it rests on until the player arrives holding a crasher.
 * The crasher then reactivates the block's children and plays the break animation.
 */
using System;
using UnityEngine;

public class Rock : MonoBehaviour
{
	bool isRoadActive;
		
	GameObject ParentBlock;
	SphereCollider Scollider;	
	
	// Use this for initialization
	void Start()
	{
		ParentBlock = null;
		isRoadActive = false;
		Scollider = (SphereCollider)collider;
		// Divides by the local scale so the trigger's world radius stays 0.5 whatever the rock's
		// scale is.
		Scollider.radius = 0.5f/gameObject.transform.localScale.x;
	}

	// Update is called once per frame
	void Update()
	{
		
	}
	
	/// <summary>
	/// Removing the rigidbody keeps the rock from moving under physics while it is edited.
	/// </summary>
	public void SetEditor()
	{
		Destroy(rigidbody);		
	}
	
	/// <summary>
	/// Runs on every physics step while overlapping, so path deactivation is reapplied as long as
	/// the rock sits on its block.
	/// </summary>
	void OnTriggerStay(Collider other)
	{
		if(MapData.Player != null && other.name.Equals(MapData.Player.name))
		{
			if(StateControl.haveCrasher())
			{
				isRoadActive = true;
				Camera.main.GetComponent<StateControl>().DeleteCrasher();
				this.audio.Play();
				// Reactivates every child of the parent block, the path triggers included, so the
				// player can pass.
				foreach(Transform rocktemp in ParentBlock.transform)
				{
					rocktemp.gameObject.active = isRoadActive;
				}
				this.transform.GetChild(0).SendMessage("Play");
				
			}
		}
		else if(Vector3.Distance(other.gameObject.transform.position, gameObject.transform.position) < 0.5f 
			&& other.name.StartsWith(MapData.BlockName))
		{
	
			// Adopts the overlapping block as the parent and widens the trigger to 0.9 world units
			// so it can reach the player on that block.
			ParentBlock = other.transform.gameObject;
			Scollider.radius = 0.9f/gameObject.transform.localScale.x;
			if(MapData.BlocksHole[MapMovement.getBlockNum(ParentBlock.name)] == -3)			
				return;
			
			// Sets each path trigger under the block to the road state, which stays inactive until
			// the rock is crushed.
			foreach(Transform pathtemp in ParentBlock.transform)
			{
				if(pathtemp.name.StartsWith(PathTrigger.TriName))
					pathtemp.gameObject.active = isRoadActive;
			}
			
		}
	}
	
	/// <summary>
	/// Removes the rock once its break animation reports that it is done.
	/// </summary>
	void TriggerAnimationEnded()
	{
		Destroy(this.gameObject);
	}
}
