/*
 * Draws integers on the immediate-mode GUI from a texture holding the digits 0–9 side by side in
 * equal-width cells. Text can be aligned left, right or center around a given point.
 */
using UnityEngine;

public class DrawStringControl : MonoBehaviour {

	public Texture[] Font1 = new Texture[3];
	public Texture[] Font2 = new Texture[3];
	public static DrawStringControl control;
	public const int Align_Left = 0;
	public const int Align_Right = 1;
	public const int Align_Center = 2;
	void Start(){
		control = Camera.main.GetComponent<DrawStringControl>();
	}
	void Update(){
		
	}
	void OnGUI(){
	}
	/// <summary>
	/// Uses the Font1 texture for PlayerData.ScreenType and draws nothing when that texture is
	/// null. If Start has not yet set the component, it looks it up on the main camera.
	/// </summary>
	public static void DrawNum(int num, Vector2 position, int font, int align) {
		if(control==null){
			control = Camera.main.GetComponent<DrawStringControl>();
		}
		if(control.Font1[PlayerData.ScreenType]!=null){
			DrawNum(num,position,control.Font1[PlayerData.ScreenType],align);
		}
	}
	public static void DrawNum(int num, Vector2 position, Texture font, int align) {
		
		int fontSize = font.width / 10;
		string numStr = "" + num;
		int x = (int)position.x;
		int y = (int)position.y;
		
		// Right alignment ends the text at x and center alignment centers it there. With a
		// 200-pixel-wide strip each digit is 20 wide, so 42 right-aligned at x 100 starts at 60.
		if (align == Align_Right)
			x -= numStr.Length * fontSize;
		else if (align == Align_Center)
			x -= numStr.Length * fontSize / 2;
		
		for (int i = 0; i < numStr.Length; i++) {
			// Each digit gets a one-cell clipping group, and the full strip is drawn shifted left
			// by digit times cell width so only that digit's cell falls inside.
			GUI.BeginGroup(new Rect(x, y, fontSize,  font.height));
			GUI.DrawTexture(new Rect(-fontSize * int.Parse(numStr.Substring(i, 1)), 0, font.width, font.height), font, ScaleMode.ScaleAndCrop);
			GUI.EndGroup();
			x += fontSize;
		}
	}
	
}
