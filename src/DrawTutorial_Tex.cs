/*
 * Shows a tutorial screen that pages through images loaded from Resources, with next, back and
 * return buttons. TutorialNum lists image ids and skips -1 entries; each id has a base image
 * "Tutorial/D" plus the id, and optional numbered variants with an underscore suffix. PicCount
 * indexes TutorialNum and PicAdd selects the variant, where -1 means nothing of that entry is
 * shown yet and 0 means the base image. SetMenu resets both and shows the first image; after that,
 * nextPic and backPic move this shared cursor in either direction, wrapping at
 * MenuControl.TotalMax.
 */
using UnityEngine;

public class DrawTutorial_Tex : MonoBehaviour {

	public Texture BackgroundImg;
	public Texture TitleImg;
	public Texture FrameImg;
	public Texture ReturnButtonImg;
	public Texture BackButtonImg;
	public Texture NextButtonImg;
	public Texture[] FrameImgs=new Texture[6];

	public Rect BackgroundRect;
	public Rect TitleRect;
	public Rect FrameRect;
	public Rect ReturnButtonRect;
	public Rect BackButtonRect;
	public Rect NextButtonRect;

	public Rect TutorPicRect;
	public Rect[] FrameRects=new Rect[8];

	private const float BackgroundWidth = 170f;
	private const float BackgroundHeight = 174f;
	private GUITexture NextButton;
	private GUITexture BackButton;
	private GUITexture ReturnButton;
	private GUITexture TutorPic;
	public static int[] TutorialNum = {113,114,137,136,
		139,115,-1,
		112,-1,-1,116,-1,-1,-1,-1,
		117,-1,-1,-1,-1,
		118,111,-1,-1,-1,119,-1,-1,-1,-1,120,-1,-1,-1,-1,121,-1,-1,-1,-1,122,-1,-1,-1,-1,-1,-1,-1,-1,-1,
		145,-1,-1,-1,-1,-1,-1,-1,-1,-1};
	private int PicAdd=-1;
	private int PicCount=0;
	/// <summary>
	/// Input waits for the menu transition and is ignored while a popup is showing.
	/// </summary>
	void Update () {
		if(!MenuControl.ChangeMenuAniisFinished||MenuControl.PopUpMenuisShow){
			return;
		}
		if(Input.GetKeyDown(KeyCode.Escape)){
			MenuSoundController.PlaySound(1);
			MenuControl.changeMenuState(2, 2, 2);
		}else if(InputController.getTouchCount(0) > 0)
			if(InputController.getTouchUp(0)){
				if(NextButton.HitTest(InputController.position)){
					MenuSoundController.PlaySound(4);
					TutorPic.texture=nextPic();
						
				}else if(BackButton.HitTest(InputController.position)){
					MenuSoundController.PlaySound(4);
					TutorPic.texture=backPic();
				}else if(ReturnButton.HitTest(InputController.position)){
					MenuSoundController.PlaySound(1);
					MenuControl.changeMenuState(2, -1, -1);
				}
				
			}
	
	}
	/// <summary>
	/// Steps backward. From the current variant it tries lower suffixes down to _0, then the base
	/// image. When an entry is used up it moves to the previous entry with PicAdd 3, so that entry
	/// is tried as _2, _1, _0, then base. Negative entries are skipped, index -1 wraps to
	/// TotalMax-1, and the loop runs until something loads.
	/// </summary>
	public Texture backPic(){
		while(true){
			Debug.Log("PicCount = "+PicCount+"PicAdd = "+PicAdd);
			if(TutorialNum[PicCount]<0){
				PicCount-=1;
				PicAdd = 3;
			}else{
				while(PicAdd>0){
					PicAdd--;
					Texture ret = Resources.Load("Tutorial/D"+TutorialNum[PicCount]+"_"+PicAdd) as Texture;
					if(ret!=null){
						return ret;
					}else if(PicAdd==0){
						ret = Resources.Load("Tutorial/D"+TutorialNum[PicCount]) as Texture;
						if(ret!=null){
							return ret;
						}
					
					}
				}
				PicCount-=1;
				PicAdd = 3;
			}
			
			if(PicCount<0){
				PicCount=MenuControl.TotalMax-1;
			}
		}
	}
	/// <summary>
	/// Steps forward. A new entry first shows its base image, which is returned even if it fails to
	/// load; later calls try _1, _2 and so on. The first missing variant moves to the next entry's
	/// base, and past TotalMax-1 the index wraps to 0.
	/// </summary>
	public Texture nextPic(){
		Debug.Log("PicCount = "+PicCount+"PicAdd = "+PicAdd);
		while(PicCount<MenuControl.TotalMax){
			if(TutorialNum[PicCount]<0){
				PicCount+=1;
				PicAdd=-1;
			}else{
				PicAdd+=1;
				Texture ret =null;
				if(PicAdd==0){
					ret = Resources.Load("Tutorial/D"+TutorialNum[PicCount]) as Texture;
					return ret;
				}else{ 	
					ret = Resources.Load("Tutorial/D"+TutorialNum[PicCount]+"_"+PicAdd) as Texture;
					if(ret!=null){
						return ret;
					}else{
						PicCount+=1;
						PicAdd=-1;
					}
				}
				
			}
			if(PicCount>=MenuControl.TotalMax){
				PicCount=0;
			}	
		}
		return null;
	}
	public void ClearMenu(){
	}
	public void SetMenu(){
		// PicAdd -1 makes the first nextPic return the base image of entry 0, or of the first
		// non-negative entry.
		PicCount=0;
		PicAdd=-1;
		// Tile counts cover the remaining screen plus one, and the inclusive loops add one more.
		// For a width of 480 from x 0 that is 480/170 = 2, plus 1, giving tiles 0 through 3. Tiles
		// are spaced by the fixed 170×174 step, not by the rect's size.
		int newwidth = (int)((PlayerData.ScreenWidth - BackgroundRect.x) / BackgroundWidth) + 1;
		int newheight = (int)((PlayerData.ScreenHeight - BackgroundRect.y) / BackgroundHeight) + 1;
		
		for(int i = 0; i <= newwidth; i++)
			for(int ii = 0; ii <= newheight; ii++)
				MenuControl.SetGUITexture("Background",
					BackgroundImg,
					new Rect(BackgroundRect.x + BackgroundWidth *i, BackgroundRect.y + BackgroundHeight * ii, BackgroundRect.width, BackgroundRect.height),0);
		
		MenuControl.SetGUITexture("Title",
					TitleImg,
					TitleRect,3);
		MenuControl.SetGUITexture("Frame",
			FrameImg,
			FrameRect,2);
		for(int i=0;i<5;i++){
			MenuControl.SetGUITexture("FrameS",
			FrameImgs[i],
			FrameRects[i],2);
		}
		// FrameImgs[5] is reused for the last three frame rects.
		MenuControl.SetGUITexture("FrameS",
			FrameImgs[5],
			FrameRects[5],1);
		MenuControl.SetGUITexture("FrameS",
			FrameImgs[5],
			FrameRects[6],1);
		MenuControl.SetGUITexture("FrameS",
			FrameImgs[5],
			FrameRects[7],1);

		TutorPic = MenuControl.SetGUITexture("TutorPic",
				nextPic(),TutorPicRect,1);
		NextButton = MenuControl.SetGUITexture("NextButton",
			NextButtonImg,
			NextButtonRect,3);
		ReturnButton = MenuControl.SetGUITexture("ReturnButton",
			ReturnButtonImg,
			ReturnButtonRect,3);
		BackButton = MenuControl.SetGUITexture("BackButton",
			BackButtonImg,
			BackButtonRect,3);
	}
}
