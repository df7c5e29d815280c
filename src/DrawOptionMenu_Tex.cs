/*
 * Runs the options page. SetMenu builds an on pair and an off pair of check mark and label
 * textures at the same spot for each of four options, and SetOptionSelectImg shows one pair and
 * hides the other. Update toggles the music, effect and tutorial flags in PlayerData on tap and
 * refreshes the pair, opens the PopUpMenu_Tex dialog for the reset option, and leaves to state 2
 * on the back button or Escape. Input is ignored during menu transitions and while a pop-up is
 * shown.
 */
using UnityEngine;

public class DrawOptionMenu_Tex : MonoBehaviour {

//--------------------圖片資源--------------------
	public Texture BackgroundImg;					//背景圖片
	public Texture FrameImg;						//框框圖
	public Texture TitleImg;						//標題圖
	public Texture BackButtonImg;					//返回鈕
	public Texture OptionTextBackImg;				//選項文字背景
	public Texture[] FrameImgs=new Texture[6];		//框框邊緣圖
	public Texture[] OptionIconImg=new Texture[4];	//選項Icon圖
	public Texture[] OptionTextImg=new Texture[8];	//選項文字
	public Texture[] AddOptionSelectImg=new Texture[2];	//選項勾勾
	
//--------------------座標資訊--------------------
	public Rect BackgroundRect;
	public Rect FrameRect;							//框框圖座標
	public Rect TitleRect;							//標題圖座標
	public Rect BackButtonRect;						//返回鈕
	public Rect[] FrameRects=new Rect[8];			//框框圖座標
	public Rect[] OptionIconRect=new Rect[4];		//選項Icon圖座標
	public Rect[] OptionTextRect=new Rect[4];		//選項文字座標
	public Rect[] OptionTextBackRect=new Rect[4];	//選項文字背景座標
	public Rect[] OptionSelectRect=new Rect[4];		//選項勾勾座標
//--------------------選項種類宣告--------------------
	private const int OptionBGM=0;					//選項:'背景音樂'
	private const int OptionEffect=1;				//選項:'音效'
	private const int OptionTutorial=2;			//選項:'基礎說明'
	private const int OptionReset=3;				//選項:'刪除行程'
	private const int OptionNum=4;

//-----------------GUI相關-----------------
	private GUITexture BackButton;
	/// <summary>
	/// Slots 0 to 3 hold each option's on texture, and slots OptionNum+i (4 to 7) hold the off
	/// texture of the same option; buttonTexts follows the same layout.
	/// </summary>
	private GUITexture[] buttons=new GUITexture[8];
	private GUITexture[] buttonTexts=new GUITexture[8];
//-----------------------------------------------------
//遊戲啟動時
//-----------------------------------------------------
	void Start () {
	}
	
	void Update () {
//退出	
		if(!MenuControl.ChangeMenuAniisFinished || MenuControl.PopUpMenuisShow)
			return;
		
			// Escape also returns to state 2, but unlike the back button it does not call
			// PlayerData.setDefault.
			if(Input.GetKeyDown(KeyCode.Escape))
		{
			MenuSoundController.PlaySound(1);
			MenuControl.changeMenuState(2);
		}
//觸碰事件
		else if(InputController.getTouchCount()>0) 
		{
			if(InputController.getTouchUp())
			{
				// Only the first four slots are hit-tested. After a handled option the method
				// returns, so the back button is not checked on the same release.
				for(int i=0;i<OptionNum;i++)
				{
					if(buttons[i].HitTest(InputController.position))
					{	
						MenuSoundController.PlaySound(4);
						switch(i)
						{
						case OptionBGM:	//-----------音樂
							PlayerData.BGMenable=!PlayerData.BGMenable;
							// Music restarts only if it is not already playing, and it stops when
							// turned off.
							if(PlayerData.BGMenable && !MenuSoundController.controller.gameObject.audio.isPlaying)
							{
								MenuSoundController.controller.gameObject.audio.Play();
							}
							else if(!PlayerData.BGMenable)
							{
								MenuSoundController.controller.gameObject.audio.Stop();
							}
							SetOptionSelectImg(i,PlayerData.BGMenable);
							break;
						case OptionEffect:	//-----------音效
							PlayerData.Effectenable=!PlayerData.Effectenable;
							SetOptionSelectImg(i,PlayerData.Effectenable);
							break;
						case OptionTutorial:	//-----------教學
							PlayerData.TutorialEnable=!PlayerData.TutorialEnable;
							SetOptionSelectImg(i,PlayerData.TutorialEnable);
							break;
						case OptionReset:	//-----------跳出對話
							// The reset option toggles nothing; it enables the dialog component on
							// this object and builds its page.
							this.gameObject.GetComponent<PopUpMenu_Tex>().enabled=true;
							this.gameObject.GetComponent<PopUpMenu_Tex>().SetMenu();
							break;
						}
						return;
					}
				}			
				if(BackButton.HitTest(InputController.position))
				{
					MenuSoundController.PlaySound(1);					
					PlayerData.setDefault();
					MenuControl.changeMenuState(2);	//------------返回主程式
				}			
			}
		}
	}
	
	public void SetOptionSelectImg(int num,bool enable)	//啟動勾勾
	{
		// Slot num is shown when enable is true, and slot OptionNum+num is shown when it is false.
		// For example, num 1 with false shows slot 5 and hides slot 1.
		buttons[num].gameObject.active=enable;
		buttonTexts[num].gameObject.active=enable;
		buttons[OptionNum+num].gameObject.active=!enable;
		buttonTexts[OptionNum+num].gameObject.active=!enable;
	}
	
	public void ClearMenu()
	{
	
	}
	
	public void SetMenu()	//建立此頁GUI
	{
		MenuControl.SetGUITexture("Background",BackgroundImg	,BackgroundRect,0);
		
		// The first three options get distinct on and off textures. The reset option is built
		// separately below with the same check texture for both states, so it looks the same
		// whichever pair shows.
		for(int i=0;i<3;i++)
		{
			MenuControl.SetGUITexture("OptionTextBack"+i,OptionTextBackImg,OptionTextBackRect[i],1);
			buttons[i]=MenuControl.SetGUITexture("OptionSelect"+i,AddOptionSelectImg[0],OptionSelectRect[i],3);//勾勾
			buttonTexts[i]=MenuControl.SetGUITexture("OptionText"+i,OptionTextImg[i],OptionTextRect[i],2);//文字
			buttons[OptionNum+i]=MenuControl.SetGUITexture("OptionSelectF"+i,AddOptionSelectImg[1],OptionSelectRect[i],3);//勾勾
			buttonTexts[OptionNum+i]=MenuControl.SetGUITexture("OptionTextF"+i,OptionTextImg[OptionNum+i],OptionTextRect[i],2);//文字
		}
		MenuControl.SetGUITexture("OptionTextBack"+3,OptionTextBackImg,OptionTextBackRect[3],1);
		
		buttons[OptionReset]=MenuControl.SetGUITexture("OptionSelect"+3,AddOptionSelectImg[0+2],OptionSelectRect[3],3);//勾勾
		buttonTexts[OptionReset]=MenuControl.SetGUITexture("OptionText"+3,OptionTextImg[OptionReset],OptionTextRect[3],2);//文字
		buttons[OptionReset+OptionNum]=MenuControl.SetGUITexture("OptionSelectF"+3,AddOptionSelectImg[0+2],OptionSelectRect[3],3);//勾勾
		buttonTexts[OptionReset+OptionNum]=MenuControl.SetGUITexture("OptionTextF"+3,OptionTextImg[OptionReset+OptionNum],OptionTextRect[3],2);//文字
		
		SetOptionSelectImg(OptionBGM,PlayerData.BGMenable);				//背景音樂
		SetOptionSelectImg(OptionEffect,PlayerData.Effectenable);			//音效
		SetOptionSelectImg(OptionTutorial,PlayerData.TutorialEnable);		//基礎說明
		// Reset has no stored flag, so it always shows its on pair.
		SetOptionSelectImg(OptionReset,true);								//刪除行程
		
		MenuControl.SetGUITexture("OptionIcons",OptionIconImg[0],OptionIconRect[0],4);	//毛毛熊
		MenuControl.SetGUITexture("Frame",FrameImg,FrameRect,6);						//框框
	
		// The five edge pieces each use their own texture and rect with the frame's trailing value
		// 6; FrameImgs[5] is then placed at rects 5, 6 and 7 with value 5.
		for(int i=0;i<5;i++){			
			MenuControl.SetGUITexture("FrameS",FrameImgs[i],FrameRects[i],6);
		}
		
		MenuControl.SetGUITexture("FrameS",FrameImgs[5],FrameRects[5],5);
		MenuControl.SetGUITexture("FrameS",FrameImgs[5],FrameRects[6],5);
		MenuControl.SetGUITexture("FrameS",FrameImgs[5],FrameRects[7],5);

		
		// Kept so that Update can hit-test the back button.
		BackButton=MenuControl.SetGUITexture("BackButton",BackButtonImg,BackButtonRect,7);			//返回
		MenuControl.SetGUITexture("Title",TitleImg,TitleRect,7);									//標題圖
	}
}
