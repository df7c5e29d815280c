/*
 * Stores a block's rotation step and sets its material through MapMovement; a negative step blocks
 * further increments and skips the material.
 */
using UnityEngine;

public class Block : MonoBehaviour {

	public static int MaxRotate = 3;

	private int RotateNow;

	public void addRotate()
	{
		if(RotateNow<0)
		{
			return;
		}

		setRotate(RotateNow+1);
	}

	public void setRotate(int num)
	{
		RotateNow=num;
		if(num>=0)
			MapMovement.SETBlockMaterial(gameObject,num);
	}

}
