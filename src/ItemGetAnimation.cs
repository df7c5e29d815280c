/*
 * Start stores this object's ParticleEmitter statically; GetItem then, if effects are enabled,
 * plays its audio and emits there.
 */
using UnityEngine;

public class ItemGetAnimation : MonoBehaviour {

	public static ParticleEmitter effect;
	
	void Start () {
		effect = GetComponent<ParticleEmitter>();
	}
	
	void Update () {
	
	}
	
	public static void GetItem(Vector3 position){
		if(!PlayerData.Effectenable)
			return;
		effect.audio.Play();
		effect.transform.position = position;
		effect.Emit();
	}
}
