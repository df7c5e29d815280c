using UnityEngine;

public class RotateAnimation : MonoBehaviour {

	public float FPS=0.5f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// FPS is turns per second; 0.5 gives 180 degrees per second.
		gameObject.transform.Rotate(0,360*FPS*Time.deltaTime,0);
	}
}
