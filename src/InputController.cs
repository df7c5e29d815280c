/*
 * Wraps Unity touch input in static queries. Each getter checks that touch index num exists and is
 * in one phase group (began; moved or stationary; ended), and on a match stores that touch's
 * finger id and position in the shared fields before returning true.
 */
using UnityEngine;

public static class InputController {
	
	/// <summary>
	/// Screen position of the last touch matched by any getter; it is left unchanged when a call
	/// returns false.
	/// </summary>
	public static Vector3 position;
	
	public static int mousebuttonnow; 
	//0:No Touch	1-x:Touch in x+1
	
	public static int TouchCount=0;
	public static int fingerId;
	public static int getTouchCount (int mousebutton = 0) {
		return Input.touchCount;
	}
	
	public static bool getTouchDown (int num = 0) {
		if (Input.touchCount > num) {
			if (Input.GetTouch (num).phase == TouchPhase.Began) {
				fingerId=Input.GetTouch (num).fingerId;
				position=Input.GetTouch(num).position;
				return true;
			}
		}
		return false;
	}


	public static bool getTouch(int num = 0) {
		if (Input.touchCount > num) {
			if (Input.GetTouch (num).phase == TouchPhase.Moved || Input.GetTouch (num).phase == TouchPhase.Stationary) {
				fingerId=Input.GetTouch (num).fingerId;
				position=Input.GetTouch(num).position;
				return true;
			}
		}
		return false;
	}

	
	public static bool getTouchUp(int num = 0){
		if (Input.touchCount >num) {
			if (Input.GetTouch (num).phase == TouchPhase.Ended) {
				fingerId=Input.GetTouch (num).fingerId;
				position=Input.GetTouch(num).position;
				return true;
			}
		}
		return false;
	}
}
