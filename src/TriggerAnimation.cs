/*
 * Plays a sprite-sheet animation once when started, then sends TriggerAnimationEnded to the parent
 * object and stops on its last frame. Start shows frame 0, and Play restarts the run from frame 0.
 */
using UnityEngine;

public class TriggerAnimation : MonoBehaviour {

	public bool isstart=false;

	private float StartTime;
	
	public int uvAnimationTileX = 4;
	public int uvAnimationTileY = 1;
	public float framesPerSecond = 5.0f;

	// Use this for initialization
	void Start () {
		StartTime=Time.time;
		setFrame(0);
	}
	
	// Update is called once per frame
	void Update () {

		// While not started or while paused, the current frame stays as it is.
		if(!isstart||StateControl.isGamePause)
		{

			return;
		}

		// The frame comes from the time since Play or Start. At 5 fps, 1.3 s gives frame 6.
		int index = (int)( (Time.time-StartTime) * framesPerSecond);

		//end --> call functoin
		if(index>=uvAnimationTileX*uvAnimationTileY)
		{
			//transform.parent --> Trigger, transform.parent.parent -->Block
			transform.parent.SendMessage("TriggerAnimationEnded",SendMessageOptions.DontRequireReceiver);
			isstart=false;
			return;
		}
		
		index = index % (uvAnimationTileX*uvAnimationTileY);

		Vector2 size = new Vector2 (1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
		
		// split into horizontal and vertical index
		int row = index % uvAnimationTileX;
		int col = index / uvAnimationTileX;
		
		//build offset
		Vector2 offset = new Vector2(row*size.x, 1.0f - size.y - col*size.y);


		
		renderer.material.SetTextureOffset ("_MainTex", offset);
		renderer.material.SetTextureScale ("_MainTex", size);
	}

	void setFrame(int index)
	{
		index = index % (uvAnimationTileX*uvAnimationTileY);
		//split into horizontal and vertical index
		Vector2 size = new Vector2 (1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);

		int row = index % uvAnimationTileX;
		int col = index / uvAnimationTileX;
		
		//build offset
		Vector2 offset = new Vector2(row*size.x, 1.0f - size.y - col*size.y);

		renderer.material.SetTextureOffset ("_MainTex", offset);
		renderer.material.SetTextureScale ("_MainTex", size);
	}

	/// <summary>
	/// Restarting also resets StartTime, so a replay counts its frames from this call.
	/// </summary>
	void Play()
	{
		setFrame(0);
		isstart=true;
		StartTime=Time.time;
	}
}
