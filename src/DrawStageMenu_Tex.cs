/*
 * Builds and drives the stage-select screen for the current level. SetMenu creates the background,
 * one button per stage, and each stage's stars, crown, lock and score overlays; Update turns
 * touches and Escape into menu changes. SetMenu must run before Update handles input, because
 * Update uses the StageButton and BackButton textures and the StageScore object that SetMenu
 * creates. Per-stage score badges sit under StageScore, which Update fades in and out through
 * StageAlpha every three seconds when the game mode is normal or higher. A stage is locked by
 * comparing its global index (level times StageMax plus stage) with PlayerData.PlayerStageNum.
 */
using UnityEngine;
using System.Collections;

public class DrawStageMenu_Tex : MonoBehaviour {
	public Texture[] BackgroundImg=new Texture[MenuControl.LevelMax];
	public Texture[] StageButtonImg=new Texture[MenuControl.StageMax];
	public Texture PlayerImg;
	public Texture TitleImg;
	public Texture AddStarGetImg;
	public Texture AddLockImg;
	public Texture AddCrownImg;
	public Texture AddScoreBackImg;
	public Texture ScoreSignImg;
	public Texture ScoreSignTitleImg;
	public Texture BackButtonImg;
	
	public Texture[] AddScoreNumImg=new Texture[10];
	public Texture[] StageScoreNumImg=new Texture[10];
	
	public Rect ScreenOffest;
	public Rect ScoreSignRect;
	public Rect ScoreSignTitleRect;
	public Rect BackgroundRect;
	public static int StageButtonRectSize = MenuControl.StageMax;
	public Rect[] StageButtonRect= new Rect[StageButtonRectSize];
	public static int StageButtonAddSize = 6;
	public Rect[] StageButtonAdd = new Rect[StageButtonAddSize];
	public Rect PlayerRect;
	public Rect TitleRect;
	public Rect BackButtonRect;
	public Rect[] AddScoreNumRect=new Rect[4];
	public Rect[] StageScoreNumRect=new Rect[5];
	private GUITexture[] StageButton= new GUITexture[MenuControl.StageMax];
	private GUITexture BackButton;
	
	private GameObject StageScore;
	private float StageScoreTime;
	void Awake(){
		
	}
	// Use this for initialization
	void Start () {
	
	}
	/// <summary>
	/// Fades every direct child of StageScore between transparent and opaque over about one second,
	/// since alpha moves by Time.deltaTime each frame while RGB stays at 0.5 gray. Fading in
	/// activates the object first so the children show while alpha rises; fading out deactivates it
	/// only after alpha reaches zero.
	/// </summary>
	public IEnumerator StageAlpha(bool fadein){
		if(fadein){
			StageScore.SetActiveRecursively(true);
			float alpha=0f;
			while(alpha<1){
				alpha+=Time.deltaTime;
				foreach(Transform child in StageScore.transform){
					child.gameObject.guiTexture.color = new Color(0.5f,0.5f,0.5f,alpha);
				}
				yield return new WaitForEndOfFrame();
			}
		}else{
			float alpha=1;
			while(alpha>0){
				alpha-=Time.deltaTime;
				foreach(Transform child in StageScore.transform){
					child.gameObject.guiTexture.color = new Color(0.5f,0.5f,0.5f,alpha);
				}
				yield return new WaitForEndOfFrame();
			}
			StageScore.SetActiveRecursively(false);
		}
	}
	// Update is called once per frame
	void Update () {
		// Input is ignored until the menu transition animation has finished.
		if(!MenuControl.ChangeMenuAniisFinished){
			return;
		}
		if(Input.GetKeyDown(KeyCode.Escape)){
			MenuControl.changeMenuState(3, 0, 0);
			MenuSoundController.PlaySound(1);
			// Hides the score overlay on leaving; every exit path below does the same.
			StageScore.SetActiveRecursively(false);
			return;
		}
		// Every three seconds the overlay toggles, fading opposite to StageScore's current active
		// state; a fade lasts about one second, so it ends before the next toggle.
		if(Time.time>StageScoreTime+3&&MenuControl.GameMode>=MenuControl.Mode.normal){
			StageScoreTime = Time.time;
			StartCoroutine(StageAlpha(!StageScore.active));
		}
		if(InputController.getTouchCount(0) > 0)
			if(InputController.getTouchUp(0)){
				// Buttons are tested from the last stage down, so where rects overlap the
				// higher-numbered stage wins, and the first hit ends the method.
				for(int i = MenuControl.StageMax-1; i>=0; i--)
					if(StageButton[i].HitTest(InputController.position))
					{
						// A stage is locked when its global index exceeds the player's progress:
						// with StageMax 10, level 2 stage 3 has index 23 and needs PlayerStageNum
						// of at least 23. Tapping a locked stage only plays sound 3.
						if(MenuControl.LevelNow*MenuControl.StageMax+i>PlayerData.PlayerStageNum){
							MenuSoundController.PlaySound(3);
							return;
						}
						MenuControl.StageNow = i;
						MapData.Block = null;
						Debug.Log("InputController StageNow = "+MenuControl.StageNow+",d = "+i);
						// The touch point is stored as a 0–1 fraction of the screen size: a touch
						// at (240, 160) on a 480×320 screen gives (0.5, 0.5).
						MenuControl.EffectScale_Center = new Vector2(InputController.position.x/Screen.width,
							InputController.position.y/Screen.height);
						MenuControl.changeMenuState(11, 1, -1);
						MenuSoundController.PlaySound(0);
						StageScore.SetActiveRecursively(false);
						return;
					}
				if(BackButton.HitTest(InputController.position)){
					MenuControl.changeMenuState(3, 0, 0);
					MenuSoundController.PlaySound(1);
					StageScore.SetActiveRecursively(false);
				}
			}
	}
	public void SetMenu(){
		
		// Empty parent that collects the per-stage score badges so StageAlpha can fade them as one
		// group.
		StageScore = new GameObject("StageScore");
		Rect[] StageButtonAddR = new Rect[StageButtonAddSize];
		// Offset rects get x and y scaled by PlayerData's screen size over the actual Screen size,
		// while width and height stay unscaled. Indices 0–2 place stars, 3 the lock, 4 the crown
		// and 5 the score backing.
		for(int i=0;i<StageButtonAddSize;i++){
			StageButtonAddR[i] = new Rect(	StageButtonAdd[i].x*PlayerData.ScreenWidth/Screen.width,
											StageButtonAdd[i].y*PlayerData.ScreenHeight/Screen.height,
											StageButtonAdd[i].width,
											StageButtonAdd[i].height);
		}
		// Digit offsets inside a score backing, scaled the same way.
		Rect[] AddScoreNumRectM = new Rect[4];
		for(int i=0;i<4;i++){
			AddScoreNumRectM[i] = new Rect(	AddScoreNumRect[i].x*PlayerData.ScreenWidth/Screen.width,
											AddScoreNumRect[i].y*PlayerData.ScreenHeight/Screen.height,
											AddScoreNumRect[i].width,
											AddScoreNumRect[i].height);
		}
		MenuControl.SetGUITexture("Background",
					BackgroundImg[MenuControl.LevelNow],
					BackgroundRect,0);	
		if(MenuControl.GameMode>=MenuControl.Mode.normal){// OpenStageScore
			MenuControl.SetGUITexture("ScoreSign",ScoreSignImg ,ScoreSignRect,1);
			MenuControl.SetGUITexture("ScoreSignTitle",ScoreSignTitleImg ,ScoreSignTitleRect,2);
			int ScoreNum = Ranking.getLevelScores(MenuControl.LevelNow);
			// Writes the level score as five digits, filled right to left from the lowest digit:
			// 1234 shows as 01234, and any digits above the fifth are dropped.
			for(int i=4;i>=0;i--){
				MenuControl.SetGUITexture("StageScore"+i,
					StageScoreNumImg[ScoreNum%10],
					StageScoreNumRect[i],
					3);
				ScoreNum/=10;
			}
				
		}
		for(int i = 0; i<MenuControl.StageMax; i++){
			StageButton[i] = MenuControl.SetGUITexture("Button"+i,
					StageButtonImg[i],
					StageButtonRect[i],2);
			// Unlocked stages get decorations; the rest get a lock icon.
			if(PlayerData.PlayerStageNum>=MenuControl.LevelNow*MenuControl.StageMax+i){
				if(MenuControl.GameMode>=MenuControl.Mode.normal){
					// The backing and its digits are parented to StageScore so they fade with it;
					// stars and crown are not.
					MenuControl.SetGUITexture("ScoreBack"+i,
						AddScoreBackImg,
						MenuControl.AddRect(StageButtonRect[i],StageButtonAddR[5]),
						4).gameObject.transform.parent = StageScore.transform;
				int IntScoreNum = Ranking.GetSingleStageRank(MapData.FormatInt(
						MapData.GetMapNum(MenuControl.LevelNow, i),MapData.LevelLength));
					// Four digits per stage, with the least significant in slot 3, each placed by
					// adding its offset to the backing's rect.
					for(int k=3;k>=0;k--){
						MenuControl.SetGUITexture("Score"+k,
							AddScoreNumImg[IntScoreNum%10],
							MenuControl.AddRect(MenuControl.AddRect(StageButtonRect[i],StageButtonAddR[5]),AddScoreNumRectM[k]),
							5).gameObject.transform.parent = StageScore.transform;
						IntScoreNum/=10;
					}
				}
				// Draws one star per earned star, up to three: a LevelStars value of 2 fills slots
				// 0 and 1.
				for(int j=0;j<3;j++)
					if(MenuControl.LevelStars[i]>j){
						MenuControl.SetGUITexture("star"+i+j,
							AddStarGetImg,
							MenuControl.AddRect(StageButtonRect[i],StageButtonAddR[j]),3);
					}
				if(MenuControl.LevelPerfects[i]){
						MenuControl.SetGUITexture("Crown"+i,
							AddCrownImg,
							MenuControl.AddRect(StageButtonRect[i],StageButtonAddR[4]),3);
				}
			}else{
				MenuControl.SetGUITexture("lock"+i,
							AddLockImg,
							MenuControl.AddRect(StageButtonRect[i],StageButtonAddR[3]),3);
			}
		}
		MenuControl.SetGUITexture("player",
				PlayerImg,
				PlayerRect,6);
		MenuControl.SetGUITexture("title",
				TitleImg,
				TitleRect,6);
		BackButton = MenuControl.SetGUITexture("BackButton",
				BackButtonImg,
				BackButtonRect,3);
		// Starts hidden and resets the timer, so the first fade-in comes about three seconds after
		// SetMenu.
		StageScore.SetActiveRecursively(false);
		StageScoreTime = Time.time;
	}
	public void ClearMenu(){
		
	}
}
