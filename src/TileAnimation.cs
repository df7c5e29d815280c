using UnityEngine;

public class TileAnimation : MonoBehaviour {

	public int StartFrame=0;
	public int TotalFrame=-1;
	public int uvAnimationTileX = 4;
	public int uvAnimationTileY = 1;
	public float framesPerSecond = 5.0f;

	public bool LoopFromStart=true;

	// Use this for initialization
	void Start () {

		// Negative TotalFrame means use every tile in the sheet.
		if(TotalFrame<0)
		{
			TotalFrame=uvAnimationTileX*uvAnimationTileY;
		}

		Vector2 size = new Vector2 (1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);

		// Frames run left to right, then top down; V is flipped since UVs start at the bottom.
		// With 4x2 tiles, frame 5 gives offset (0.25, 0).
		int row=StartFrame%uvAnimationTileX;
		int col=StartFrame/uvAnimationTileX;
		Vector2 offset = new Vector2(row*size.x, 1.0f - size.y - col*size.y);


		renderer.material.SetTextureOffset ("_MainTex", offset);
		renderer.material.SetTextureScale ("_MainTex", size);

	}
	
	// Update is called once per frame
	void Update () {
		int index = (int)( Time.time * framesPerSecond);
		
		// Otherwise frames ping-pong: with 4 frames, 0,1,2,3,2,1 then repeat.
		if(LoopFromStart)
		{
			index = StartFrame+index % TotalFrame;
		}
		else
		{
			//range between 0 - (TotalFrame*2-2)
			int reverseindex=index % (TotalFrame*2-2);
			//range between 0 - TotalFrame-1 -->0 -((TotalFrame-1)*2)
			reverseindex = reverseindex - ((reverseindex/(TotalFrame-1))*2)*(reverseindex-TotalFrame+1);
			//range between 0 - TotalFrame-1 -->start - start+ TotalFrame-1
			index = StartFrame+reverseindex;
		}

		Vector2 size = new Vector2 (1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);

		// split into horizontal and vertical index
		int row = index % uvAnimationTileX;
		int col = index / uvAnimationTileX;
		
		//build offset
		Vector2 offset = new Vector2(row*size.x, 1.0f - size.y - col*size.y);

		renderer.material.SetTextureOffset ("_MainTex", offset);
		renderer.material.SetTextureScale ("_MainTex", size);
	}
}
