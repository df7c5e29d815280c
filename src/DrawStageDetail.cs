/*
 * Holds inspector-assigned textures and rectangles for a stage detail page: three-entry sets for
 * backgrounds, menu backs, titles and stage images, plus five rank name and score positions. Its
 * methods have empty bodies, so it draws nothing.
 */
using UnityEngine;

public class DrawStageDetail : MonoBehaviour {
						
	public Texture[] BackgroundImg=new Texture[3];	
	public Texture[] MenuBackgroundImg=new Texture[3];										
	public Texture[] TitleImg=new Texture[6];	
	public Texture[] StageImg=new Texture[3];	
	
	public Rect[] BackgroundRect=new Rect[3];
	public Rect[] MenuBackRect=new Rect[3];
	public Rect[] TitleRect=new Rect[3];
	public Rect[] StageImgRect=new Rect[3];
	
	public const int RankNum=5;
	public Vector2[] RannkName=new Vector2[5];
	public Vector2[] RannkScore=new Vector2[5];

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void SetMenu()	//建立此頁GUI
	{
				
	}
}
