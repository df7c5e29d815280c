/*
 * Lets a GUITexture be dragged by mouse inside a world-space border, and resized while the "a" key
 * is held.
 */
using UnityEngine;

public class DraggableTex : MonoBehaviour {
	[System.Serializable]  
	public class Border{
		public float minX;
		public float maxX;
		public float minY;
		public float maxY;
	}
	
	private Vector3 lastMousePosition;
	public float length=0.1f;
	public Border border; 
	
	private Texture TexNow;

	void Awake () {
		TexNow=guiTexture.texture;
	}
	
	void Update(){
		// When the texture is swapped, the inset is reset to the new texture's pixel size so the
		// image is drawn at 1:1.
		if(guiTexture.texture!=TexNow)
		{
			TexNow=guiTexture.texture;
			guiTexture.pixelInset = new Rect(0f, 0f, guiTexture.texture.width, guiTexture.texture.height);
		}
	}

	void OnMouseDown(){

			lastMousePosition = GetClampedMousePosition();

	}


	/// <summary>
	/// Keeps the mouse position inside the screen so a pointer outside the window cannot produce an
	/// oversized drag delta.
	/// </summary>
	Vector3 GetClampedMousePosition()
	{
		Vector3 mousePosition = Input.mousePosition;
		mousePosition.x = Mathf.Clamp (mousePosition.x , 0f, Screen.width);
		mousePosition.y = Mathf.Clamp (mousePosition.y , 0f, Screen.height);
		Debug.Log("x = "+mousePosition.x);
		return mousePosition;

	}


	void OnMouseDrag(){

		Vector3 change = GetClampedMousePosition() - lastMousePosition;	

		// With a full-screen camera, this scales the pixel delta to viewport units, so a 100 px
		// move on a 1000 px wide screen gives 0.1.
		change = Camera.main.ScreenToViewportPoint(change);
		if(Input.GetKey("a"))
		{
			Debug.Log("TEST");
			// Adds the mouse delta in pixels to the inset's width and height, which grows or
			// shrinks the texture instead of moving it.
			guiTexture.pixelInset = new Rect(guiTexture.pixelInset.x, guiTexture.pixelInset.y,
			                                 guiTexture.pixelInset.width+Input.mousePosition.x - lastMousePosition.x,
			                                 guiTexture.pixelInset.height+Input.mousePosition.y - lastMousePosition.y );

			lastMousePosition = GetClampedMousePosition();
		}
		
		// normal translation
		else if( Input.GetMouseButton(0) )
		{
		transform.position += change;
		
		Vector3 pos = transform.position;
			
			pos.x = Mathf.Clamp(pos.x ,border.minX,border.maxX);
			pos.y = Mathf.Clamp(pos.y ,border.minY,border.maxY);
			
			transform.position = pos;
			
		// The reference point is reset after each step so the next drag event measures only new
		// movement.
		lastMousePosition = GetClampedMousePosition();
		}

	}
}
