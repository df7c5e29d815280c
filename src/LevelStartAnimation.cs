/*
 * Plays the level intro: it shows the level title and number, shifts and speeds up the background
 * scroll, and has the character hop nine times. It then restores the background and position and
 * starts the tutorial. StartAni must be called after Start, because Start records the home
 * position that the end of the intro restores.
 */
using UnityEngine;
using System.Collections;

public class LevelStartAnimation : MonoBehaviour {

	public GameObject LevelName;


	public GameObject AniMelo;

	/// <summary>
	/// One picture for each level, indexed by MenuControl.LevelNow.
	/// </summary>
	public Texture[] AniMeloPic=new Texture[MenuControl.LevelMax];

	private Vector3 AniMelopos;

	/// <summary>
	/// Added to the background at the start and subtracted at the end, so the background returns to
	/// where it was.
	/// </summary>
	private Vector3 BackGroundOff=new Vector3(0,3,2.2f);


	private int JumpCount;
	private float JumpScale=0.88f,JumpWidth=0.4f,JumpHeight=-0.5f; 

	// Use this for initialization
	void Start () {
		AniMelopos=AniMelo.transform.position;
	}
	
	public void StartAni()
	{
		JumpCount=0;
		gameObject.SetActiveRecursively(true);
		// The WinLoseControl two levels up supplies the title images and the number font.
		WinLoseControl temp=gameObject.transform.parent.parent.GetComponent<WinLoseControl>();
		LevelName.renderer.material.mainTexture=temp.ScoreTitleImg[MenuControl.LevelNow];

		temp.TitleFont.GetComponent<DrawScoreFont>().DrawNum(MenuControl.LevelNow+1,new Vector3(0.68f,4.2f,5.52f),false);

		//BackGround
		MapData.Background.transform.position+=BackGroundOff;
		MapData.Background.GetComponent<ScrollAnimation>().framesPerSecond=0.2f;
		MapData.Background.renderer.material.SetTextureOffset("_MainTex",new Vector2(0.38f,0));

		//Melo
		GameObject melo=AniMelo.transform.GetChild(0).gameObject;
		melo.renderer.material.mainTexture=AniMeloPic[MenuControl.LevelNow];
		AniMelo.transform.localScale=new Vector3(1,1,JumpScale);

		StartCoroutine(Jump());
	}

	/// <summary>
	/// Each hop moves 0.4 in x over 0.4 s. The inner object rises for 0.2 s and falls from 0.21 s,
	/// ending at 0.41 s, while the parent's z scale goes from 0.88 to 1 and back. After 0.5 s it
	/// starts the next hop.
	/// </summary>
	IEnumerator Jump()
	{
		JumpCount++;
		GameObject melo=AniMelo.transform.GetChild(0).gameObject;

		iTween.MoveAdd(AniMelo, iTween.Hash("x" , JumpWidth ,"time" , 0.4f ,"delay", 0.0f,"easetype",iTween.EaseType.linear));
		iTween.MoveAdd(melo, iTween.Hash("z" , JumpHeight ,"time" , 0.2f ,"delay", 0.0f,"easetype",iTween.EaseType.easeOutQuad));
		iTween.ScaleTo(AniMelo,iTween.Hash("z",1.0f ,"time" , 0.2f ,"delay", 0.0f,"easetype",iTween.EaseType.easeOutExpo));

		iTween.MoveAdd(melo, iTween.Hash("z" , -JumpHeight ,"time" , 0.2f ,"delay", 0.21f,"easetype",iTween.EaseType.easeInQuad));
		iTween.ScaleTo(AniMelo,iTween.Hash("z",JumpScale ,"time" , 0.2f ,"delay", 0.21f,"easetype",iTween.EaseType.easeInExpo));


		yield return new WaitForSeconds(0.5f);

		// JumpCount reaches 9 on the ninth hop, so the intro makes 9 hops, about 4.5 s and 3.6
		// units of x travel, before it ends.
		if(JumpCount <9)
		{
			StartCoroutine(Jump());
		}
		else
		{
			OnButtonRelease();
		}
	}

	private void OnButtonRelease()
	{
		// Returns the background scroll to its slow in-game speed.
		MapData.Background.GetComponent<ScrollAnimation>().framesPerSecond=0.03f;

		AniMelo.transform.position=AniMelopos;
		MapData.Background.transform.position-=BackGroundOff;

		WinLoseControl.resetState();

		WinLoseControl.setTutorial();
	}
}
