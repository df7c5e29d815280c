/*
 * Scrolls the material horizontally across uvAnimationTileX tiles, wrapping when it reaches the
 * end.
 */
using UnityEngine;

public class ScrollAnimation : MonoBehaviour {

	public int uvAnimationTileX = 2;
        
	public float framesPerSecond = 0.5f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	// The UV offset is converted back to tile units. With 2 tiles, an offset of 0.25 is tile
	// position 0.5; the time step is added, the result wraps at 2, and it is scaled back by 0.5.
	float offsetX=renderer.material.mainTextureOffset.x*uvAnimationTileX;

	offsetX+=Time.deltaTime*framesPerSecond;
	offsetX%=uvAnimationTileX;

	Vector2 size = new Vector2 (1.0f / uvAnimationTileX, 1.0f);
	
		Vector2 offset = new Vector2(offsetX*size.x, 0);
		renderer.material.SetTextureOffset ("_MainTex", offset);
		renderer.material.SetTextureScale ("_MainTex", size);
	
	}
}
