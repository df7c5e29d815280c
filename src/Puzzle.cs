/*
 * A pickup that puts its piece number into the first free puzzle slot, shows the piece at that
 * slot's position with a glow, and removes itself.
 */
using System;
using UnityEngine;

public class Puzzle : MonoBehaviour
{
	public int PuzzleNum;
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.name.Equals(MapData.Player.name) && !StateControl.isGameOver)
		{
			ItemGetAnimation.GetItem(this.transform.position);
			// Puzzle slots sit in BlocksData after the regular blocks; a value of 0 or less marks
			// a slot as free.
			for(int i=MapData.MAXBlockSize; i<MapData.MAXBlockSize + MapData.MAXPuzzleSize; i++)
			{			
				if(MapData.BlocksData[i] <= 0)
				{
					MapData.BlocksData[i] = PuzzleNum;
					// The x position is Root3*2*(slot - 1.5) for slot index 0, 1, 2 and so on, so
					// slot 0 lands at -3*Root3. Every slot sits 2.5 block radii back along z.
					MapData.SetBlock(i, MapData.BlockPuzzleName, Vector3.zero + Vector3.right * (MapData.Root3 * 2 * (i - MapData.MAXBlockSize - 1.5f)) - Vector3.forward * 2.5f * MapData.BlockRadius, false);
					MapData.Puzzles.SendMessage("StartGlow",Vector3.zero + Vector3.right * (MapData.Root3 * 2 * (i - MapData.MAXBlockSize - 1.5f)) - Vector3.forward * 2.5f * MapData.BlockRadius + Vector3.up,SendMessageOptions.DontRequireReceiver);
				GameObject.Destroy(this.gameObject);
					return;
				}			
			}	
			// When no slot is free, the pickup is still consumed without being placed.
			GameObject.Destroy(this.gameObject);
			
			
		}
	}
	

}
