using UnityEngine;

public class UpDownAnimation : MonoBehaviour {

	public float Range=0.1f;
	public float FPS=0.2f;
	float offset;
	float PreOffZ=0;

	// Use this for initialization
	void Start () {
		offset=Random.value/FPS;
	}
	
	// Update is called once per frame
	void Update () {
		float OffZ=Mathf.Sin(((Time.time+offset)*FPS%1.0f)*Mathf.PI*2)*Range;
		// Adds only the change since last frame, keeping other z motion intact.
		transform.position=new Vector3(transform.position.x,transform.position.y,transform.position.z+OffZ-PreOffZ);
		PreOffZ=OffZ;
	}
}
