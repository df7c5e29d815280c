/*
 * Runs the overlay screens around a level: opening comic, tutorial pages, start countdown,
 * block-clearing celebration, win and lose panels with achievement pop-ups, the score tally and
 * pause. Static methods forward each request by SendMessage to the matching ...Local method on the
 * WINLOSE object found in Start, so callers need no reference and IEnumerator targets run as
 * coroutines. A typical path is setComic, then a comic or the tutorial pages, then setStart's
 * countdown; after play, BreakBlock leads to setWin and the score tally, or setLose runs instead.
 * Shared static flags carry state between calls, and ResetStateLocal stops this component's
 * running sequences.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WinLoseControl : MonoBehaviour {
	public GameObject DisplayScore;
	/// <summary>
	/// Matches case 5 of showComicLocal, which resets state and shows LiteEnding.
	/// </summary>
	public const int Lite_Ending = 5;
	public GameObject ScorePerfect;
	/// <summary>
	/// Indexed by MenuControl.LevelNow in setScoreLocal, so it needs one entry per level.
	/// </summary>
	public Texture[] ScoreTitleImg=new Texture[MenuControl.LevelMax];
	public GameObject ScoreFont;
	public GameObject TitleFont;
	public GameObject BonusFont;
	public GameObject ScoreTitle;
	/// <summary>
	/// Slots 0 to 2 are the star icons shown for StarCount above 0, 1 and 2; slot 3 is shown with
	/// the rotations row.
	/// </summary>
	public GameObject[] ScoreItemIcon=new GameObject[4];
	/// <summary>
	/// Row anchors read by index: 0 basic, 1 seconds, 2 stars, 3 rotations, 4 perfect bonus, 5
	/// total; each number is drawn at x = ScoreOff with the anchor's y and z.
	/// </summary>
	public GameObject[] ScoreName=new GameObject[5];
	
	private DrawScoreFont Font;
	
	
	/// <summary>
	/// X coordinate at which every score number on the tally screen is drawn.
	/// </summary>
	public float ScoreOff=3;
		
	public GameObject ScoreNewRecord;
	
	public GameObject DisplayStart;
	/// <summary>
	/// Index 0 is shown during the intro, 1 to 5 are the five countdown steps, and 6 is the final
	/// image scaled in just before play starts.
	/// </summary>
	public Texture[] CountDownTexture=new Texture[7];
	public GameObject GoPlane;
	
	public GameObject DisplayComic;
	
	public GameObject DisplayTutorial;
	public GameObject TutorialTex;
	
	public GameObject DisplayWin;
	public GameObject DisplayWinText;
	
	public GameObject DisplayWinPerfect;
	public GameObject DisplayWinButton;
	
	public GameObject DisplayLose;
	/// <summary>
	/// Dim layer shown behind the tutorial, the start intro and the pause panel.
	/// </summary>
	public GameObject DisplayGray;
	public GameObject DisplayBlack;
	public GameObject DisplayPause;
	
	public GameObject DisplayAch;
	public GameObject AchIcon;
	public Texture[] AchIconTex;
	public GUIText AchDes;
	public GUIText AchTitle;
	
	/// <summary>
	/// Set in Start by name lookup; every static forwarder sends to it, and only resetState checks
	/// it for null.
	/// </summary>
	static GameObject WINLOSE;
	
	
	/// <summary>
	/// Started by showComicLocal: op for case 0, ed for case 1, dur for case 3 and ted for case 4.
	/// </summary>
	public ComicAnimationOP op;
	public ComicAnimationED ed;
	public ComicAnimationTED ted;
	public LevelStartAnimation dur;
	
	public GameObject LiteEnding;
	
	/// <summary>
	/// Must run before any static forwarder is used, since they all send to the object found here.
	/// </summary>
	void Start () {
		WINLOSE=GameObject.Find ("WINLOSE");
		Font=ScoreFont.GetComponent <DrawScoreFont>();
		//since the achievements text objects aren't directories, need to do align manually
		AchDes.gameObject.transform.position=new Vector3(0.5f-(0.5f-AchDes.gameObject.transform.position.x)*PlayerData.DefaultScreenSize.x/PlayerData.ScreenWidth,
                                                              0.5f-(0.5f-AchDes.gameObject.transform.position.y)*PlayerData.DefaultScreenSize.y/PlayerData.ScreenHeight,
                                                              AchDes.gameObject.transform.position.z);
		// Same scaling as for AchDes: the offset from the viewport centre 0.5 is multiplied by
		// default size over actual size, e.g. x = 0.9 with a ratio of 0.5 gives 0.5 - (-0.4 × 0.5)
		// = 0.7; z is kept.
		AchTitle.gameObject.transform.position=new Vector3(0.5f-(0.5f-AchTitle.gameObject.transform.position.x)*PlayerData.DefaultScreenSize.x/PlayerData.ScreenWidth,
                                                              0.5f-(0.5f-AchTitle.gameObject.transform.position.y)*PlayerData.DefaultScreenSize.y/PlayerData.ScreenHeight,
                                                              AchTitle.gameObject.transform.position.z);
	}
	
	#region Fuction
	#region set and control
	/// <summary>
	/// Index of the next tutorial page; setTutorialLocal sets it to 1 after the first page, and
	/// setTutorialNextLocal increments it only when the requested page exists.
	/// </summary>
	int tutorialNext=0;
	/// <summary>
	/// True while the animated tally runs; set by setScoreLocal, cleared at its end or by
	/// drawScoreLocal, and it ends the ScoreScreenButton loop.
	/// </summary>
	public static bool isScoring=false;
	/// <summary>
	/// Read by setStartLocal: when false the intro beeps twice over two seconds; when true it waits
	/// two silent seconds and, in modes up to normal, runs the five-step countdown.
	/// </summary>
	public static bool willCountDown=false;
	
	public GameObject[] Fireworks;
	
	/// <summary>
	/// Previous best score; drawn on the score screen, and a TotalScore above it shows the
	/// new-record label. Nothing in this class assigns it.
	/// </summary>
	public static int BestScorePre=0;
	/// <summary>
	/// Set by setPauseLocal to the last requested state and cleared by ResetStateLocal.
	/// </summary>
	public static bool isShowPause=false;
	
	
	#region SET
	/// <summary>
	/// DontRequireReceiver means a missing ...Local method is ignored silently; a null WINLOSE is
	/// not guarded here.
	/// </summary>
	public static void setTutorial(){WINLOSE.SendMessage ("setTutorialLocal", SendMessageOptions.DontRequireReceiver);}
	public static void setComic () {WINLOSE.SendMessage ("setComicLocal", SendMessageOptions.DontRequireReceiver);}
	public static void showComic (int num) {
		WINLOSE.SendMessage ("showComicLocal",num, SendMessageOptions.DontRequireReceiver);
	}
	public static void setTutorialNext(){WINLOSE.SendMessage ("setTutorialNextLocal", SendMessageOptions.DontRequireReceiver);}
	public static void setStart(){
		WINLOSE.SendMessage ("setStartLocal", SendMessageOptions.DontRequireReceiver);
	}
	public static void setBreakBlock(){
		WINLOSE.SendMessage ("BreakBlockLocal", SendMessageOptions.DontRequireReceiver);
	}
	public static void setWin () {WINLOSE.SendMessage ("setWinLocal", SendMessageOptions.DontRequireReceiver);}
	public static void setLose () {WINLOSE.SendMessage ("setLoseLocal", SendMessageOptions.DontRequireReceiver);}
	
	public static void setPause(bool show){
		WINLOSE.SendMessage ("setPauseLocal",show, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Ends the animated tally early by running drawScoreLocal, which draws all final values at
	/// once.
	/// </summary>
	public static void jumpScoreAni(){
		WINLOSE.SendMessage ("drawScoreLocal", SendMessageOptions.DontRequireReceiver);
	}
	/// <summary>
	/// The null check lets this run safely before Start has found WINLOSE.
	/// </summary>
	public static void resetState () {if(WINLOSE!=null)WINLOSE.SendMessage ("ResetStateLocal", SendMessageOptions.DontRequireReceiver);}
	
	public void setTutorialNextLocal(){
		// Path is Tutorial/D<tutorial number>_<tutorialNext>; for tutorial 3, the first call after
		// page D3 loads Tutorial/D3_1, the next Tutorial/D3_2.
		Texture temp= Resources.Load("Tutorial/D"+DrawTutorial_Tex.TutorialNum[MenuControl.getTotalNow ()]+"_"+tutorialNext) as Texture;
		if(temp!=null){
			TutorialTex.renderer.material.mainTexture=  temp;
			tutorialNext++;
		}else{
			// No further page: hide the panels, then begin the level start sequence.
			resetState ();
			setStart();
		}
	}
	
	/// <summary>
	/// In stage 0, level 0 plays the opening comic and any other level plays the level-start
	/// animation; any other stage goes straight to the tutorial check.
	/// </summary>
	public void setComicLocal () {
		if (MenuControl.StageNow == 0) {
			switch (MenuControl.LevelNow) {
			case 0:
				showComicLocal(0);
				break;
			default:
				showComicLocal(3);
				break;
			}
		} else {
			setTutorial();
		}
	}
	public void showComicLocal (int num){
		// Cases 1, 4 and 5 reset state first, which also stops this component's coroutines; cases
		// 0, 1 and 4 show the black backdrop. Numbers outside 0 to 5 do nothing.
		switch (num) {
		case 0:
			DisplayBlack.active=true;
			op.gameObject.active=true;
			op.StartAni();
			break;
		case 1:
			resetState ();
			DisplayBlack.active=true;
			ed.gameObject.active=true;
			ed.StartAni();
			break;
		case 2:
			DisplayComic.active=true;
			break;
		case 3:
			dur.gameObject.active=true;
			dur.StartAni();
			break;
		case 4:
			resetState ();
			DisplayBlack.active=true;
			ted.gameObject.active=true;
			ted.StartAni();
			break;
		case 5:
			resetState ();
			// The lite ending is only activated with its children; no animation is started here.
			LiteEnding.SetActiveRecursively(true);
			break;
		}
	}
	 
	/// <summary>
	/// Falls back to setStart when tutorials are off, the total index is at or past TotalMax, this
	/// stage's tutorial number is negative, or its first image is missing; otherwise shows the
	/// first page over the gray layer.
	/// </summary>
	public void setTutorialLocal () {
		DisplayComic.SetActiveRecursively(false);
		
		if (!PlayerData.TutorialEnable) {
			setStart ();
			return;
		}
		// Checked before TutorialNum is indexed below, so an index at or past TotalMax never
		// reaches that lookup.
		if (MenuControl.getTotalNow () >= MenuControl.TotalMax) {
			setStart ();
			return;
		}
		if (DrawTutorial_Tex.TutorialNum [MenuControl.getTotalNow ()] < 0) {
			setStart ();
			return;
		}
		Texture temp= Resources.Load("Tutorial/D"+DrawTutorial_Tex.TutorialNum[MenuControl.getTotalNow ()]) as Texture;
		if(temp!=null){
			// Set to 1 so the next page requested is D<n>_1.
			tutorialNext=1;
			TutorialTex.renderer.material.mainTexture=  temp;
			DisplayGray.active=true;
			DisplayTutorial.SetActiveRecursively(true);
		}else{
			setStart();
		}
	}
	
	/// <summary>
	/// Shows the level and stage title, waits two seconds, optionally counts down, shows the final
	/// image for one second, then calls StaticGameStart and hides the start panel. That takes 3 s
	/// without the countdown and 8 s with it.
	/// </summary>
	public IEnumerator setStartLocal () {
		
		StateControl.StartGame();
		
		DisplayGray.active=true;
		DisplayStart.SetActiveRecursively(true);
		
		// Draws LevelNow+1 and StageNow+1 at x -0.35 and 0.35 with DrawOther at x 0, e.g. level 0
		// stage 2 shows 1 and 3.
		TitleFont.GetComponent <DrawScoreFont> ().DrawNum(MenuControl.LevelNow+1 , 
                                                                new Vector3(-0.35f,3.2f,-1.2f), false);
		TitleFont.GetComponent <DrawScoreFont> ().DrawOther(new Vector3(0,3.2f,-1.2f));
		TitleFont.GetComponent <DrawScoreFont> ().DrawNum(MenuControl.StageNow+1 , 
                                                                new Vector3(0.35f,3.2f,-1.2f), false);
		
		GoPlane.renderer.material.mainTexture=CountDownTexture[0];
		//Start Game
		if(!WinLoseControl.willCountDown){
			if(PlayerData.Effectenable)DisplayStart.audio.Play();
			yield return new WaitForSeconds(1);
			if(PlayerData.Effectenable)DisplayStart.audio.Play();
			yield return new WaitForSeconds(1);
		}else{
			yield return new WaitForSeconds(2);	
		}
		DisplayGray.active=false;
		//CountDown
		StateControl.isGameOver=false;
		// isGameOver is cleared and isGamePause set before the countdown; the next game-state call
		// is StaticGameStart at the very end.
		StateControl.isGamePause=true;
		// The countdown runs only when willCountDown is set and GameMode is at or below normal.
		if(MenuControl.GameMode<=MenuControl.Mode.normal&&WinLoseControl.willCountDown){
			if(PlayerData.Effectenable)DisplayStart.audio.Play();
			// Pushed 5 units forward for the countdown images and moved back by the same amount
			// afterwards, so the final image appears at the plane's original place.
			GoPlane.transform.position+=Vector3.forward*5;
			GoPlane.renderer.material.mainTexture=CountDownTexture[1];
			yield return new WaitForSeconds(1);
			if(PlayerData.Effectenable)DisplayStart.audio.Play();
			GoPlane.renderer.material.mainTexture=CountDownTexture[2];
			yield return new WaitForSeconds(1);
			if(PlayerData.Effectenable)DisplayStart.audio.Play();
			GoPlane.renderer.material.mainTexture=CountDownTexture[3];
			yield return new WaitForSeconds(1);
			if(PlayerData.Effectenable)DisplayStart.audio.Play();
			GoPlane.renderer.material.mainTexture=CountDownTexture[4];			
			yield return new WaitForSeconds(1);
			if(PlayerData.Effectenable)DisplayStart.audio.Play();
			GoPlane.renderer.material.mainTexture=CountDownTexture[5];			
			yield return new WaitForSeconds(1);
			GoPlane.transform.position-=Vector3.forward*5;
		}
		if(PlayerData.Effectenable)GoPlane.audio.Play();
		GoPlane.renderer.material.mainTexture=CountDownTexture[6];
		// Scales from Vector3.one to the plane's current scale over one second, matching the wait
		// below.
		iTween.ScaleFrom(GoPlane,Vector3.one,1);
		yield return new WaitForSeconds(1);
		StateControl.StaticGameStart();
		DisplayStart.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Moves GameClear down 5 units, destroys every item, hides four back decorations, then sends
	/// each block flying back and spinning, 0.1 s apart, before starting the win timer and the
	/// fireworks.
	/// </summary>
	public IEnumerator BreakBlockLocal () {
		GameObject.Find("GameClear").transform.position-=Vector3.up*5;
		foreach (Transform child in MapData.Items.transform){
			Destroy(child.gameObject);
		}
		for (int i=0;i<4;i++){
			MapData.BackDecoration[i].active=false;
		}
		
		foreach (Transform child in MapData.Blocks.transform){
			// Children of Blocks whose names lack the BlockName prefix are left in place.
			if(!child.name.StartsWith(MapData.BlockName))continue;
			// Each block moves 11 units back along z over 1.2 s with easeInCirc while turning 240
			// degrees about y over 3 s.
			iTween.MoveTo(child.gameObject,iTween.Hash(
            "position",child.gameObject.transform.position-Vector3.forward*11,
            "time",1.2f,
            "easetype",iTween.EaseType.easeInCirc));
            iTween.RotateAdd(child.gameObject,iTween.Hash(
            "y",240f,
            "time",3f,
            "easetype",iTween.EaseType.linear));
            yield return  new WaitForSeconds(0.1f);
		}
		yield return  new WaitForSeconds(1);
		// Started, not yielded: setWin arrives three seconds later while the 24 fireworks, which
		// take 1.2 to 7.2 s to spawn, are still going.
		StartCoroutine (breakBlockNext());
        WinEffect.StartPlay = false;
        GameObject FireParent=new GameObject("FireParent");
		// Prefab index 0 to 3 (the int Random.Range excludes 4), so Fireworks needs at least four
		// entries; x in -4 to 3.8, y 3.6, z in -0.2 to 6.7, scale 0.8 to 5.4.
		for(int i=0;i<24;i++){
			int num=Random.Range(0,4);
            GameObject temp=Instantiate(Fireworks[num], 
                    new Vector3(Random.Range(-4.0f, 3.8f), 3.6f, Random.Range(-0.2f, 6.7f)),
                    Quaternion.identity) as GameObject;
            temp.transform.parent=FireParent.transform;
            temp.transform.localScale = Vector3.one * Random.Range(0.8f, 5.4f);
			temp.active=true;
			yield return  new WaitForSeconds(Random.Range(0.05f,0.3f));
		}
        yield return new WaitForSeconds(1.2f);
        // Destroying the parent removes every spawned firework with it.
        Destroy(FireParent);
        PlayerControl.control.STATEANIs[5].transform.localScale = Vector3.one;
	}
	
	public IEnumerator breakBlockNext () {
		yield return new WaitForSeconds(3);
		setWin();
	}
	
	/// <summary>
	/// Shows the win panel; the perfect label is hidden when not perfect, otherwise scaled in from
	/// (24,1,6) with a camera shake 0.4 s in. Then saves achievements and shows one pop-up per
	/// achievement CheckAchievement reports, waiting one second before the first.
	/// </summary>
	public IEnumerator setWinLocal () {
		DisplayWin.SetActiveRecursively(true);
		
		if (!StateControl.isPerfect()) {
			DisplayWinPerfect.active = false;
		}else{
			iTween.ScaleFrom(DisplayWinPerfect,
                            iTween.Hash("scale",new Vector3(24,1,6),
                            "time",0.6f));
                            
            iTween.ShakePosition(Camera.main.gameObject,iTween.Hash(
            "amount",Vector3.one*0.2f,
            "time",0.5f,
            "delay",0.4f));
		}
		
		bool isfirst=true;
		Achievement.SaveAchieve ();
		// AchIconTex and AchieveTitle are indexed by the same i, so both need an entry for every
		// ACH value below Max.
		for(int i=0;i<(int)Achievement.ACH.Max;i++){
		if(Achievement.CheckAchievement ((Achievement.ACH)i)){
			if(isfirst)yield return new WaitForSeconds(1);
			isfirst=false;
			DisplayAch.active=true;
			// Backdrop is set to 70% opaque black, then faded in from alpha 0 over 0.3 s.
			DisplayAch.renderer.material.color=new Color(0,0,0,0.7f);
			iTween.FadeFrom(DisplayAch,0,0.3f);
			yield return new WaitForSeconds(0.3f);
			// Children appear only after the backdrop fade and are hidden before it fades out;
			// re-activating the root alone keeps the backdrop for its 0.3 s fade-out. Each pop-up
			// lasts about 2.6 s.
			DisplayAch.SetActiveRecursively(true);
			AchIcon.renderer.material.mainTexture=AchIconTex[i];
			AchTitle.text=Achievement.AchieveTitle[i];
			yield return new WaitForSeconds(2);
			DisplayAch.SetActiveRecursively(false);
			DisplayAch.active=true;
			iTween.FadeTo(DisplayAch,0,0.3f);
			yield return new WaitForSeconds(0.3f);
			DisplayAch.active=false;
		}
		}
		yield return new WaitForSeconds(0.8f);
		WinEffect.StartPlay = false;
		yield return new WaitForSeconds(1.2f);
		// setStartLocal counts down for modes at or below normal while scoring runs at or above
		// it, so normal mode gets both.
		if (MenuControl.GameMode >= MenuControl.Mode.normal){
			StartCoroutine (setScoreLocal());
		}
		else { 
			DisplayWinButton.SetActiveRecursively(true);
		} 
	}
	
	/// <summary>
	/// Same achievement pop-ups as the win screen, without the one-second wait before the first,
	/// and each shown index is logged.
	/// </summary>
	public IEnumerator setLoseLocal () {
		DisplayLose.SetActiveRecursively(true);
		Renderer[] list= DisplayLose.GetComponentsInChildren <Renderer>();
		foreach (Renderer l in list) {
			// Forced opaque white first, since FadeFrom animates from alpha 0 to the colour
			// currently set.
			l.material.SetColor("_Color",new Color(1,1,1,1));
			iTween.FadeFrom(l.gameObject,0,0.5f);
		}
		Achievement.SaveAchieve ();
		for(int i=0;i<(int)Achievement.ACH.Max;i++){
		if(Achievement.CheckAchievement ((Achievement.ACH)i)){
			DisplayAch.active=true;
			DisplayAch.renderer.material.color=new Color(0,0,0,0.7f);
			iTween.FadeFrom(DisplayAch,0,0.3f);
			yield return new WaitForSeconds(0.3f);
			DisplayAch.SetActiveRecursively(true);
			AchIcon.renderer.material.mainTexture=AchIconTex[i];
			AchTitle.text=Achievement.AchieveTitle[i];
			yield return new WaitForSeconds(2);
			DisplayAch.SetActiveRecursively(false);
			DisplayAch.active=true;
			iTween.FadeTo(DisplayAch,0,0.3f);
			yield return new WaitForSeconds(0.3f);
			DisplayAch.active=false;
			Debug.Log("Achievement Enable: "+i);
		}
		}
	}
	
	/// <summary>
	/// Hides the win panel, shows the level's score title and the score panel, and sets isScoring.
	/// Rows count up in order basic, seconds, stars, rotations, perfect bonus only when perfect,
	/// then total, spaced by the waits below; most steps also check isScoring.
	/// </summary>
	public IEnumerator setScoreLocal () {
		DisplayWin.active=false;
		DisplayWinText.active=false;
		DisplayWinPerfect.active=false;
		ScoreTitle.renderer.material.mainTexture=ScoreTitleImg[MenuControl.LevelNow];
		DisplayScore.SetActiveRecursively(true);
		isScoring=true;
		// Runs alongside the tally, watching for a touch release while isScoring stays true.
		StartCoroutine(ScoreScreenButton());
		
		// All four icons start hidden and are switched on as their rows are reached.
		for (int i = 0; i < ScoreItemIcon.Length; i++) {
			ScoreItemIcon [i].active = false;
		}
		ScoreNewRecord.active = false;
		ScorePerfect.active = StateControl.isPerfect();
		
		TitleFont.GetComponent <DrawScoreFont> ().DrawNum(MenuControl.LevelNow+1 , 
                                                                new Vector3(-0.35f,4.2f,6.1f), false);
		TitleFont.GetComponent <DrawScoreFont> ().DrawOther(new Vector3(0,4.2f,6.1f));
		TitleFont.GetComponent <DrawScoreFont> ().DrawNum(MenuControl.StageNow+1 , 
                                                                new Vector3(0.35f,4.2f,6.1f), false);
		BonusFont.GetComponent <DrawScoreFont> ().DrawNum(BestScorePre,new Vector3(3,4.3f,7.4f),true);
		if(PlayerData.Effectenable)DisplayScore.audio.Play();
		//basic score
		if(isScoring)StartCoroutine (Font.DrawCountNum(StateControl.BasicScore, 
				new Vector3(ScoreOff,ScoreName[0].transform.position.y,ScoreName[0].transform.position.z), 0.03f));
		yield return new WaitForSeconds(0.5f);
		//Sec
		if(isScoring)StartCoroutine (Font.DrawCountNum(StateControl.SecScore, 
				new Vector3(ScoreOff,ScoreName[1].transform.position.y,ScoreName[1].transform.position.z), 0.03f));
		//star
		
		for (int i = 0; i < 3; i++) {
			// Star icons are reset to scale 0.05 and opaque white, the values ScaleFrom and
			// ColorFrom below animate toward.
			ScoreItemIcon [i].transform.localScale = Vector3.one * 0.05f;
			ScoreItemIcon [i].renderer.material.color = Color.white;
		}
		
		// One icon per collected star, e.g. StarCount 2 shows icons 0 and 1, each fading in and
		// shrinking from (6,1,6) over 0.4 s, with the item-get effect at its position 0.3 s later.
		if (StateControl.StarCount > 0&&isScoring) {
			yield return new WaitForSeconds(0.1f);
			ScoreItemIcon [0].active=true;
			iTween.ColorFrom(ScoreItemIcon [0],iTween.Hash("a",0f,"time",0.4f)); 
			iTween.ScaleFrom(ScoreItemIcon [0],iTween.Hash("scale",new Vector3(6,1,6),"time",0.4f));
			yield return new WaitForSeconds(0.3f);
			ItemGetAnimation.GetItem (ScoreItemIcon [0].transform.position);
		}
		if (StateControl.StarCount > 1&&isScoring) {
			yield return new WaitForSeconds(0.1f);
			ScoreItemIcon [1].active=true;
			iTween.ColorFrom(ScoreItemIcon [1],iTween.Hash("a",0f,"time",0.4f)); 
			iTween.ScaleFrom(ScoreItemIcon [1],iTween.Hash("scale",new Vector3(6,1,6),"time",0.4f));
			yield return new WaitForSeconds(0.3f);
			ItemGetAnimation.GetItem (ScoreItemIcon [1].transform.position);
		}
		if (StateControl.StarCount > 2&&isScoring) {
			yield return new WaitForSeconds(0.1f);
			ScoreItemIcon [2].active=true;
			iTween.ColorFrom(ScoreItemIcon [2],iTween.Hash("a",0f,"time",0.4f)); 
			iTween.ScaleFrom(ScoreItemIcon [2],iTween.Hash("scale",new Vector3(6,1,6),"time",0.4f));
			yield return new WaitForSeconds(0.3f);
			ItemGetAnimation.GetItem (ScoreItemIcon [2].transform.position);
		}
		//star count 
		yield return new WaitForSeconds(0.2f);
		if(isScoring)StartCoroutine (Font.DrawCountNum(StateControl.StarScore, 
				new Vector3(ScoreOff,ScoreName[2].transform.position.y,ScoreName[2].transform.position.z), 0.03f));
		//time
		yield return new WaitForSeconds(0.5f);
		ScoreItemIcon [3].active=true;
		yield return new WaitForSeconds(0.1f);
		// The rotation count is drawn 1.765 units right of the rotations row anchor, before that
		// row's score counts up.
		BonusFont.GetComponent <DrawScoreFont> ().DrawNum(StateControl.RotateCount,ScoreName[3].transform.position+Vector3.right*1.765f,true);
		if(isScoring)StartCoroutine (Font.DrawCountNum(StateControl.RotateScore, 
				new Vector3(ScoreOff,ScoreName[3].transform.position.y,ScoreName[3].transform.position.z), 0.03f));
		yield return new WaitForSeconds(0.5f);
		//perfect
		if(isScoring&&StateControl.isPerfect()){
			StartCoroutine (Font.DrawCountNum(StateControl.RotateBonus, 
				new Vector3(ScoreOff,ScoreName[4].transform.position.y,ScoreName[4].transform.position.z), 0.03f));
			yield return new WaitForSeconds(0.5f);
		}
		//del per
		if(isScoring)StartCoroutine (Font.DrawCountNum(StateControl.TotalScore, 
				new Vector3(ScoreOff,ScoreName[5].transform.position.y,ScoreName[5].transform.position.z), 0.03f));
		
		yield return new WaitForSeconds(1);
		if(PlayerData.Effectenable)DisplayScore.audio.Stop();
		// Strictly greater: a total equal to the previous best shows no new-record label.
		if (BestScorePre <StateControl.TotalScore ) {
			ScoreNewRecord.active=true;
			ScoreNewRecord.renderer.material.color=Color.white;
			iTween.ScaleFrom(ScoreNewRecord,iTween.Hash("scale",new Vector3(4.8f,1,4.8f),"time",0.6f));
			
			iTween.ShakePosition(Camera.main.gameObject,iTween.Hash(
            "amount",Vector3.one*0.2f,
            "time",0.5f,
            "delay",0.4f));
            
			// The label stays for 3 s, then fades to transparent over 2 s.
			iTween.FadeTo(ScoreNewRecord,iTween.Hash("alpha",0f,"time",2f,"delay",3f));
		}
		yield return new WaitForSeconds(1);
		// Clearing the flag ends the ScoreScreenButton loop.
		isScoring=false;
	}
	
	
	/// <summary>
	/// Polls each frame for a release of touch 0 while isScoring holds; a release calls
	/// drawScoreLocal, which stops this loop along with the others.
	/// </summary>
	public IEnumerator ScoreScreenButton () {
		while (isScoring) {
			if (InputController.getTouchUp (0)) {
				drawScoreLocal ();
			}
			yield return new WaitForEndOfFrame ();
		}
	}	
	
	/// <summary>
	/// Jumps to the finished score screen by redrawing every value directly with DrawNum at the
	/// same positions setScoreLocal uses, so both must be kept in step when the layout changes.
	/// </summary>
	public void drawScoreLocal () {
		isScoring = false;
		if(PlayerData.Effectenable)DisplayScore.audio.Stop();		
		// The count-ups were started with this component's StartCoroutine, so they stop here too,
		// and CleanFont then clears their partly drawn digits.
		StopAllCoroutines ();
		Font.CleanFont ();
		TitleFont.GetComponent <DrawScoreFont> ().DrawNum(MenuControl.LevelNow+1 , 
                                                                new Vector3(-0.35f,4.2f,6.1f), false);
		TitleFont.GetComponent <DrawScoreFont> ().DrawOther(new Vector3(0,4.2f,6.1f));
		TitleFont.GetComponent <DrawScoreFont> ().DrawNum(MenuControl.StageNow+1 , 
                                                                new Vector3(0.35f,4.2f,6.1f), false);
		BonusFont.GetComponent <DrawScoreFont> ().DrawNum(BestScorePre,new Vector3(3,4.3f,7.4f),true);
		Font.DrawNum(StateControl.BasicScore, new Vector3(ScoreOff,ScoreName [0].transform.position.y,ScoreName [0].transform.position.z), true);
		Font.DrawNum(StateControl.SecScore, new Vector3(ScoreOff,ScoreName [1].transform.position.y,ScoreName [1].transform.position.z), true);
		
		
		for (int i = 0; i < 3; i++) {
			ScoreItemIcon [i].transform.localScale = Vector3.one * 0.05f;
			ScoreItemIcon [i].renderer.material.color = Color.white;
		}
		
		if (StateControl.StarCount > 0) {
			ScoreItemIcon [0].active=true;
		}
		if (StateControl.StarCount > 1) {
			ScoreItemIcon [1].active=true;
		}
		if (StateControl.StarCount > 2) {
			ScoreItemIcon [2].active=true;
		}
		Font.DrawNum(StateControl.StarScore, new Vector3(ScoreOff,ScoreName [2].transform.position.y,ScoreName [2].transform.position.z), true);
		ScoreItemIcon [3].active=true;
		BonusFont.GetComponent <DrawScoreFont> ().DrawNum(StateControl.RotateCount,ScoreName[3].transform.position+Vector3.right*1.765f,true);
		Font.DrawNum(StateControl.RotateScore, new Vector3(ScoreOff,ScoreName [3].transform.position.y,ScoreName [3].transform.position.z), true);
		if (StateControl.isPerfect()) {
			Font.DrawNum(StateControl.RotateBonus, new Vector3(ScoreOff,ScoreName [4].transform.position.y,ScoreName [4].transform.position.z), true);
		}
		Font.DrawNum(StateControl.TotalScore, new Vector3(ScoreOff,ScoreName [5].transform.position.y,ScoreName [5].transform.position.z), true);
		// Set straight to scale 0.8 rather than scaled in; when shown it still fades out after 3
		// s.
		ScoreNewRecord.transform.localScale = Vector3.one*0.8f;
		ScoreNewRecord.active = BestScorePre < StateControl.TotalScore;
		if (ScoreNewRecord.active) {
			ScoreNewRecord.renderer.material.color = Color.white;
			iTween.FadeTo(ScoreNewRecord,iTween.Hash("alpha",0f,"time",2f,"delay",3f));
        }
	}
	
	
	/// <summary>
	/// Showing activates the pause panel over the gray layer and fades each renderer in from alpha
	/// 0 over 0.1 s after forcing it opaque white; hiding turns both off.
	/// </summary>
	public void setPauseLocal(bool show){
		isShowPause=show;
		if(show){
			DisplayPause.SetActiveRecursively(true);
			DisplayGray.active=true;
			Renderer[] list= DisplayPause.GetComponentsInChildren <Renderer>();
			foreach (Renderer l in list) {
				l.material.SetColor("_Color",new Color(1,1,1,1));
				iTween.FadeFrom(l.gameObject,0,0.1f);
			}
		}else{
			DisplayGray.active=false;
			DisplayPause.SetActiveRecursively(false);
		}
		
	}
	
	/// <summary>
	/// Stops this component's coroutines, restores full audio volume, clears drawn digits, stops
	/// the win effect and hides the overlay panels; only win, lose and pause are null-checked, so
	/// the others must be assigned.
	/// </summary>
	public void ResetStateLocal () {
		StopAllCoroutines ();
		isShowPause=false;
		AudioListener.volume=1;
		Font.CleanFont();
		WinEffect.StartPlay=false;
		DisplayAch.SetActiveRecursively(false);
		DisplayComic.SetActiveRecursively(false);
		DisplayTutorial.SetActiveRecursively(false);
		DisplayScore.SetActiveRecursively(false);
		DisplayStart.SetActiveRecursively(false);
		if(DisplayWin!=null){
			DisplayWin.SetActiveRecursively(false);
		}
		if(DisplayLose!=null){
			DisplayLose.SetActiveRecursively(false);
		}
		if(DisplayPause!=null){
		DisplayPause.SetActiveRecursively(false);
		}
		// Reset to 60% opaque black before hiding, so the next screen that shows the gray layer
		// gets the standard dim.
		DisplayGray.renderer.material.color=new Color(0,0,0,0.6f);
		DisplayGray.active=false;
	}
	
	#endregion
	#endregion
	#endregion	
}
