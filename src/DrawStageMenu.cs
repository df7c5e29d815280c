/*
 * Draws the stage selection page on each GUI pass, inside an offset group chosen by
 * PlayerData.ScreenType, which indexes every three-entry texture and rect array. Each stage of the
 * current level is a label-styled button; pressing one stores the stage, clears MapData.Block and
 * loads the MainGame scene. Stars drawn over each button show earned progress, or a lock icon.
 */
using UnityEngine;

public class DrawStageMenu : MonoBehaviour
{
	public Texture[] Background=new Texture[3];		
	public Texture[] MenuBackground=new Texture[3];				
	public Texture[] StageButton=new Texture[3];				
	public Texture[] StarIconGet=new Texture[3];	
	public Texture[] StarIconNone=new Texture[3];	
	public Texture[] StarIconLock=new Texture[3];	
	
	public Rect[] ScreenOffest=new Rect[3];	
	public Rect[] StageButtonRect=new Rect[3*StageButtonRectSize];		
	public Rect[] StageButtonAdd=new Rect[3*StageButtonAddSize];	
	public Rect[] BackgroundRect=new Rect[3];
	public Rect[] MenuBackRect=new Rect[3];
	
	private int StageButtonRectOff;
	private int StageButtonAddOff;
										
    /// <summary>
    /// These are static, so they are set before the instance arrays above are sized from them; each
    /// array has room for three blocks of this size.
    /// </summary>
    public static int StageButtonRectSize=MenuControl.StageMax;
    public static int StageButtonAddSize=4;
    
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnGUI()
	{
		GUI.BeginGroup(ScreenOffest[PlayerData.ScreenType]);
		GUI.DrawTexture(BackgroundRect[PlayerData.ScreenType],Background[PlayerData.ScreenType]);
		GUI.DrawTexture(MenuBackRect[PlayerData.ScreenType],MenuBackground[PlayerData.ScreenType]);
		for(int i=0;i<MenuControl.StageMax;i++)
		{
			if( GUI.RepeatButton(StageButtonRect[i+StageButtonRectOff],StageButton[PlayerData.ScreenType],"label"))
			{
					MenuControl.StageNow=i;
					MapData.Block=null;
					Application.LoadLevel("MainGame");
			}
			GUI.BeginGroup(StageButtonRect[i+StageButtonRectOff]);
			// A stage is unlocked once PlayerStageNum reaches its global index; with StageMax 8,
			// stage 2 of level 1 needs 10. A LevelStars[i] of 2 then draws two earned stars and
			// one empty one.
			if(PlayerData.PlayerStageNum>=MenuControl.LevelNow*MenuControl.StageMax+i)
			{
			for(int j=0;j<3;j++)
			{
				if(MenuControl.LevelStars[i]>j)
					GUI.DrawTexture(StageButtonAdd[j+StageButtonAddOff],StarIconGet[PlayerData.ScreenType]);
				else 
					GUI.DrawTexture(StageButtonAdd[j+StageButtonAddOff],StarIconNone[PlayerData.ScreenType]);
			}
			}
			else
			{
				GUI.DrawTexture(StageButtonAdd[3+StageButtonAddOff],StarIconLock[PlayerData.ScreenType]);
			}
			GUI.EndGroup();
		}	
		GUI.EndGroup();
	}

}
