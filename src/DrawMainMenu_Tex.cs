/*
 * Runs the title screen. SetMenu builds the background, title, language-specific link icons, the
 * bear, two scrolling clouds and five menu buttons parented under one Glow object, then starts
 * GlowAlpha. That coroutine pulses the alpha of every Glow child and drives the two-frame bear
 * animation through MeloAni each frame. Update scrolls the clouds and, on touch release, hit-tests
 * the Glow children and the link icons, so it depends on SetMenu having created Glow and both
 * clouds first. Update and the pulse loop both read MenuControl.ChangeMenuAniisFinished, and
 * Update also stops while a pop-up is shown.
 */
using UnityEngine;
using System.Collections;

public class DrawMainMenu_Tex : MonoBehaviour
{
	public Texture BackgroundImg;					
	public Texture AndroidBackgroundImg;
	public Texture TitleImg;						
	public Texture TitleLiteImg;			
	public Texture BackCloudImg;			
	public Texture BuyImg;

	public Texture[] TitleLangImg=new Texture[3];		
	public Texture[] MeloImg=new Texture[2];		
	public Texture[] GlowImg=new Texture[6];		
	public Texture[] AndroidGlowImg=new Texture[4];
	public Texture[] PressImg=new Texture[7];
		
	public Rect BackgroundRect;			
	public Rect TitleRect;				
	public Rect TitleLiteRect;			
	public Rect[] TitleLangRect=new Rect[3];		
	public Rect MeloRect;				
	public Rect[] GlowRect=new Rect[6];			
	public Rect[] AndroidGlowRect=new Rect[5];	
	public Rect BackCloudRect;
	public Rect BuyRect;
	public Rect[] TW_PressRect=new Rect[7];
	public Rect[] JP_PressRect=new Rect[7];
	public Rect[] CN_PressRect=new Rect[7];
										
    public float CloudSpeed = 0.5f;
	/// <summary>
	/// Frames per second of the bear animation; at 4, each frame stays up for 0.25 s.
	/// </summary>
	private float MeloAniFPS = 4;

    private const int ICON_FB = 0;
    private const int ICON_GC = 1;
    private const int ICON_HOME = 2;
    private const int ICON_PLURK = 3;
    private const int ICON_QQ = 4;
    private const int ICON_SINA = 5;
    private const int ICON_TWITTER = 6;
	
	/// <summary>
	/// Indexed by the ICON_ constants; slots that SetMenu leaves empty stay null, and Update skips
	/// them.
	/// </summary>
	private GUITexture[] LinkButtons=new GUITexture[7];	// 回應選項
	private GUITexture MeloAniImg = null;
	private float MeloAniTime = 0.0f;
	private int MeloAniCount = 0;

	private GUITexture BuyButton = null;

	//----內部---
	private GameObject[] Clouds=new GameObject[2];		
	private GameObject Glow=null;	
	
	
	// Use this for initialization
	void Start ()
	{

	}
	
	/// <summary>
	/// Advances the bear animation on a fixed clock. It is only called from GlowAlpha, so the bear
	/// stops when that loop ends, and it needs MeloAniImg from SetMenu.
	/// </summary>
	public void MeloAni()
	{
		MeloAniTime += Time.deltaTime;
		// Time accumulates across frames. With MeloAniFPS 4 and three frames of 0.1 s, the total
		// of 0.3 s passes 0.25 and the frame advances; resetting to 0 drops the 0.05 s overshoot.
		if(MeloAniTime >= (1.0f/MeloAniFPS))
		{
			MeloAniTime = 0;
			MeloAniCount++;
			// Wraps the counter, so with two textures it alternates 1, 0, 1 and so on.
			if(MeloAniCount >= MeloImg.Length)
			{
				MeloAniCount = 0;
			}
			MeloAniImg.texture = MeloImg[MeloAniCount];
		}
	}
	
	public IEnumerator GlowAlpha()
	{
		// Every button starts fully transparent at half grey and holds for 0.5 s before pulsing.
		foreach(Transform BarButton in Glow.transform)
		{
			BarButton.gameObject.guiTexture.color=new Color(0.5F,0.5F,0.5F,0);
		}
		yield return new WaitForSeconds(0.5f);
			
		bool fadeIn = true;
		float alpha = 0.0F;
		//碴字後出現光圈
		while(MenuControl.ChangeMenuAniisFinished && this.enabled)
		{
			if(fadeIn)
			{
					   // Alpha moves by the elapsed time, so a full fade in takes about one second
					   // and the fade out another, giving a two-second pulse.
					   alpha+=Time.deltaTime;
					   if(alpha>=1){alpha=1;fadeIn=false;}
					   
						foreach(Transform BarButton in Glow.transform)
						{
							BarButton.gameObject.guiTexture.color=new Color(0.5F,0.5F,0.5F,alpha);
						}
						MeloAni();
						yield return new WaitForEndOfFrame();
			}
			else
			{
						if(alpha<=0){alpha=0;fadeIn=true;}
					   alpha-=Time.deltaTime;
					   
						foreach(Transform BarButton in Glow.transform)
						{
							BarButton.gameObject.guiTexture.color=new Color(0.5F,0.5F,0.5F,alpha);
						}
						MeloAni();
						yield return new WaitForEndOfFrame();
			}
			
		}
	}

	void Update () {
		// Input and cloud scrolling pause during the menu transition and while a pop-up is open.
		if(!MenuControl.ChangeMenuAniisFinished || MenuControl.PopUpMenuisShow)
			return;

        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
		}
		
//繽紛雲
			for(int i=0;i<2;i++)
			{
					// Each cloud drifts left by CloudSpeed units per second, and its partner is
					// found with (i+1)%2.
					Clouds[i].transform.position+=(Vector3.left*Time.deltaTime*CloudSpeed);
					// Once the partner has passed the left edge and this cloud is the further left
					// of the two, this cloud jumps right by two texture widths as a fraction of
					// screen width. For example, a 512 px cloud on a 1024 px screen moves by 1.0,
					// which puts it past its partner so the pair keeps tiling.
					if(Clouds[(i+1)%2].transform.position.x<0)
					{
						if(Clouds[i].transform.position.x<Clouds[(i+1)%2].transform.position.x)
							Clouds[i].transform.position+=(Vector3.right*BackCloudImg.width*2/Screen.width);
					}
			}
		
			
		if(InputController.getTouchCount()>0)
		{
			// Only a release acts; press and hold frames return early, so a tap is handled once.
			if(InputController.getTouchDown())
				return;
			else if(InputController.getTouch())
				return;
			else if(InputController.getTouchUp())
			{
				foreach(Transform BarButton in Glow.transform)
				{
					if(BarButton.gameObject.guiTexture.HitTest(InputController.position))
					{	
						MenuSoundController.PlaySound(4);
						// The action comes from the last character of the child's name, so button
						// names must end in a single digit, from Button0 to Button9.
						switch(int.Parse(BarButton.gameObject.name.Substring(BarButton.gameObject.name.Length-1)))
						{
							case 0:
								MenuControl.GameMode=MenuControl.Mode.normal;
								PlayerData.getStageNum();
								MenuControl.changeMenuState(3);
								break;
							case 1:
								MenuControl.GameMode=MenuControl.Mode.easy;
								PlayerData.getStageNum();
								MenuControl.changeMenuState(3);
                                break;
							case 2:
								MenuControl.changeMenuState(13);
								break;
							case 3:
								MenuControl.changeMenuState(7);
								break;
							case 4:
								MenuControl.changeMenuState(6);
								break;
						}
					}
				}
				// Link icons are checked from the highest index down, and the first hit returns,
				// so the buy button is not tested on that release. A Glow hit does not return, so
				// the icons are still tested after it.
				for(int i=LinkButtons.Length-1;i>=0;i--)
				{
					if(LinkButtons[i]!=null)
					{
						if(LinkButtons[i].HitTest(InputController.position))
						{
							MenuSoundController.PlaySound(4);
							switch(i)
							{
							case 0:
								Application.OpenURL("http://www.facebook.com/pages/Turning-Melo/115790461855241");
								break;
							case 2:
								Application.OpenURL("http://melo-app.example");
								break;
							case 3:
								Application.OpenURL("http://www.plurk.com/TurningMelo");
								break;
							case 4:
								Application.OpenURL("http://t.qq.com/TurningMelo");
								break;
							case 5:
								Application.OpenURL("http://www.weibo.com/2345448742");
								break;
							case 6:
								Application.OpenURL("http://twitter.com/#!/turningmelo");
								break;
							}
							return;
						}
					}
						
				}
                
                	if(BuyButton!=null)
                		{
                			if(BuyButton.HitTest(InputController.position))
                			{
                				MenuSoundController.PlaySound(4);
                				Application.OpenURL("itms://itunes.com/apps/turningmelo");
                			}
                		}
                
				
			}
				
		}
		
	}
	
	public void ClearMenu()
	{
		// Destroying the Glow parent also removes every menu button under it.
		Object.Destroy(Glow);
	}
	
	public void SetMenu()
	{

		// Replacing Glow on each call keeps repeated SetMenu calls from stacking a second set of
		// buttons.
		if(Glow!=null)Object.Destroy(Glow);	
		Glow=new GameObject("Glow");
			
		MenuControl.SetGUITexture("Background",AndroidBackgroundImg	,BackgroundRect,0);
		MenuControl.SetGUITexture("Title",TitleImg,TitleRect,2);
		// A negative language skips the localized title; non-negative values index the three-entry
		// TitleLang arrays.
		if(PlayerData.LanguageNow>=0)
		{
			MenuControl.SetGUITexture("TitleLang",TitleLangImg[PlayerData.LanguageNow],TitleLangRect[PlayerData.LanguageNow],3);
		}
		
		// Each language creates only its own icons, so the others stay null and Update's hit test
		// skips them. Languages not listed fall back to the Japan layout.
		switch(PlayerData.LanguageNow)
		{
			case (int)PlayerData.LanguageType.English:
				LinkButtons[ICON_TWITTER]=MenuControl.SetGUITexture("ICON_TWITTER",PressImg[ICON_TWITTER],TW_PressRect[ICON_TWITTER],3);
				LinkButtons[ICON_FB]=MenuControl.SetGUITexture("ICON_FB",PressImg[ICON_FB],TW_PressRect[ICON_FB],4);
				LinkButtons[ICON_PLURK]=MenuControl.SetGUITexture("ICON_PLURK",PressImg[ICON_PLURK],TW_PressRect[ICON_PLURK],5);
				LinkButtons[ICON_HOME]=MenuControl.SetGUITexture("ICON_HOME",PressImg[ICON_HOME],TW_PressRect[ICON_HOME],6);
				break;
			case (int)PlayerData.LanguageType.Japan:
				LinkButtons[ICON_TWITTER]=MenuControl.SetGUITexture("ICON_TWITTER",PressImg[ICON_TWITTER],JP_PressRect[ICON_TWITTER],3);
				LinkButtons[ICON_FB]=MenuControl.SetGUITexture("ICON_FB",PressImg[ICON_FB],JP_PressRect[ICON_FB],4);
				LinkButtons[ICON_HOME]=MenuControl.SetGUITexture("ICON_HOME",PressImg[ICON_HOME],JP_PressRect[ICON_HOME],5);
				break;
			case (int)PlayerData.LanguageType.ChineseT:
				LinkButtons[ICON_QQ]=MenuControl.SetGUITexture("ICON_QQ",PressImg[ICON_QQ],CN_PressRect[ICON_QQ],3);
				LinkButtons[ICON_SINA]=MenuControl.SetGUITexture("ICON_SINA",PressImg[ICON_SINA],CN_PressRect[ICON_SINA],4);
				LinkButtons[ICON_HOME]=MenuControl.SetGUITexture("ICON_HOME",PressImg[ICON_HOME],CN_PressRect[ICON_HOME],5);
				break;
			default:
				LinkButtons[ICON_TWITTER]=MenuControl.SetGUITexture("ICON_TWITTER",PressImg[ICON_TWITTER],JP_PressRect[ICON_TWITTER],3);
				LinkButtons[ICON_FB]=MenuControl.SetGUITexture("ICON_FB",PressImg[ICON_FB],JP_PressRect[ICON_FB],4);
				LinkButtons[ICON_HOME]=MenuControl.SetGUITexture("ICON_HOME",PressImg[ICON_HOME],JP_PressRect[ICON_HOME],5);
				break;
		}
		
		MeloAniImg=MenuControl.SetGUITexture("Melo",MeloImg[0],MeloRect,2);			//泰迪熊
		// Cloud1 starts one texture width to the right of Cloud0, so together they span two widths
		// for the scrolling in Update.
		Clouds[0]=MenuControl.SetGUITexture("Cloud0",BackCloudImg,BackCloudRect,1).gameObject;
		Clouds[1]=MenuControl.SetGUITexture("Cloud1",BackCloudImg,
		new Rect(BackCloudRect.x+BackCloudImg.width,BackCloudRect.y,0,0),1).gameObject;		//背景雲
			
		// Only x and y are rescaled, by the ratio of PlayerData's screen size to the real screen.
		// For example, x 200 with ScreenWidth 960 on a 1280 px screen becomes 150, while width and
		// height pass through unchanged.
		Rect[] TempGlowRect=new Rect[5];
		
		for(int i=0;i<5;i++)
		{
			TempGlowRect[i]=new Rect(AndroidGlowRect[i].x*PlayerData.ScreenWidth/Screen.width, 
				AndroidGlowRect[i].y*PlayerData.ScreenHeight/Screen.height,
				AndroidGlowRect[i].width,
				AndroidGlowRect[i].height);
		}
		
		// Parenting to Glow lets GlowAlpha and Update find these five through Glow's children, and
		// their names end in the digit that Update's switch reads. Button0 uses GlowImg; the rest
		// use AndroidGlowImg 0 to 3.
		MenuControl.SetGUITexture("Button0",GlowImg[0],TempGlowRect[0],2,Glow);				//預備
		MenuControl.SetGUITexture("Button1",AndroidGlowImg[0],TempGlowRect[1],2,Glow);				//新故事
		MenuControl.SetGUITexture("Button2",AndroidGlowImg[1],TempGlowRect[2],2,Glow);				//續故事
		MenuControl.SetGUITexture("Button3",AndroidGlowImg[2],TempGlowRect[3],2,Glow);				//額外
		MenuControl.SetGUITexture("Button4",AndroidGlowImg[3],TempGlowRect[4],2,Glow);				//選項	
			
		// Started last because GlowAlpha immediately walks Glow's children, which must exist by
		// then.
		StartCoroutine(GlowAlpha());
	
	}

}
