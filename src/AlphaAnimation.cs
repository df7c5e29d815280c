/*
 * Pulses the material's alpha as a triangle wave from 0 to 1 and back, FPS cycles per second, at a
 * random phase per object.
 */
using UnityEngine;

public class AlphaAnimation : MonoBehaviour {

	float offset;
	public float FPS = 0.2f;

	void Start () {
		offset = Random.value / FPS;
	}
	
	void Update () {
		var val = (Time.time + offset) * FPS % 1f;
		if(val < 0.5f){
			val *= 2f;
		}else{
			val = (1f - val) * 2f;
		}
		renderer.material.SetColor ("_TintColor", new Color(1,1,1,val));
		renderer.material.SetColor ("_Color", new Color(1,1,1,val));
	}
}
