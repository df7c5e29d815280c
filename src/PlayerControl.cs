/*
 * Moves the player along the current iTween path, with posnow running from 0 to 1, and shows one
 * animation object per state from STATEANIs. Speed follows StateControl.Timer, rotation set
 * through SetRotate halts the player, and reaching the path end drains StateControl.DTimer while
 * moving refills it. SETPlayer must run first, because the static members use the control it sets.
 */
using UnityEngine;
using System.Collections;

public class PlayerControl : MonoBehaviour
{
	public const int STATE_WALK = 0;
	public const int STATE_WALK_S = 1;
	public const int STATE_STOP = 2;
	public const int STATE_STOP_S = 3;
	public const int STATE_LOSE = 4;
	public const int STATE_WIN = 5;
	public const int STATE_ROTATE = 6;
	public const int STATE_FALLDEAD = 7;
	public const int STATE_RUN = 8;
	public const int STATE_RUN_S = 9;
	public const int STATE_MAX = 10;
	/// <summary>
	/// Block the player stands on; MapMovement compares its name to protect it.
	/// </summary>
	public static GameObject ParentNow;
	public static string PathNow = string.Empty;
	/// <summary>
	/// Progress along PathNow, 0 at the start and 1 at the end.
	/// </summary>
	public static float posnow = 1;
	public float MAXspeed = 0.35f;
	public float MAXspeed2= 0.45f;
	public float MAXspeed3= 0.55f;
	public float SpeedAcc = 2.2f;
	public static float speed = 0.5f;
	public static bool isAcc = false;
	public static bool isRotate = false;
	public GameObject SideArrow;
	
	/// <summary>
	/// Index into STATEANIs of the animation now shown.
	/// </summary>
	public static int STATE_NOW = STATE_WALK;
	public GameObject[] STATEANIs;
	public static PlayerControl control;
	/// <summary>
	/// Consecutive frames spent at the path end.
	/// </summary>
	public static int stopcount = 0;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
		// While paused the player is held on the path, at its start until the game starts; after
		// game over it is no longer placed.
		if (StateControl.isGameOver || StateControl.isGamePause) {
			if (PathNow != string.Empty && !StateControl.isGameOver) {
				if (StateControl.isGameStart) {
					iTween.PutOnPath (this.gameObject, iTweenPath.GetPath (PathNow), posnow);
				} else {
					iTween.PutOnPath (this.gameObject, iTweenPath.GetPath (PathNow), 0);
				}
				setArrowSide ();
			}
			return;
		}
		if (PathNow.Equals (string.Empty)) {
			return;
		}
		float spdNow = 0;
		if (!isRotate) {
			// Speed tier chosen by Timer against the two triggers, checked in order.
			if (StateControl.Timer > StateControl.TimerTrigger1) {
				spdNow = MAXspeed;
			} else if (StateControl.Timer > StateControl.TimerTrigger2) {
				spdNow = MAXspeed2;
			} else {
				spdNow = MAXspeed3;
			}
			// Eases speed toward SpeedAcc times the tier and must be requested every frame; e.g.
			// speed 0.35, target 0.77, deltaTime 0.02 gives 0.35 + 0.42 * 0.02 = 0.3584.
			if (isAcc) {
				spdNow *= SpeedAcc;
				speed += (spdNow-speed) * Time.deltaTime;
				isAcc = false;
				
			} else {
				speed = spdNow;
			}
		} else {
			speed = 0;
		}
		
		
		posnow += speed * Time.deltaTime;
		if (isRotate) {
			setArrowSide ();
			SETDrawState (STATE_ROTATE);
		} else if (posnow > 1) {
			posnow = 1;
			stopcount ++;//for fix priority on the same block reaching.
			// The first five frames at the end only hold position; from the sixth, DTimer drains
			// in normal mode or above (else held just under MAXDTimer) and a stop state follows
			// WaitForCollider's delay.
			if (stopcount < 6) {
				iTween.PutOnPath (this.gameObject, iTweenPath.GetPath (PathNow), posnow);
				return;
			} else {
				if(MenuControl.GameMode >= MenuControl.Mode.normal){
					StateControl.DTimer -= Time.deltaTime;
				}else{
					StateControl.DTimer = MapData.MAXDTimer - 0.01f;
				}
				if (StateControl.DTimer < StateControl.StopTimeTrigger || StateControl.Timer < StateControl.TimerTrigger1) {
					StartCoroutine(WaitForCollider(STATE_STOP_S));
				} else {
					StartCoroutine(WaitForCollider(STATE_STOP));
				}
			}
		} else {
			stopcount = 0;
			// Speed still easing toward an accelerated target shows the run animation.
			if (speed != spdNow) {
				if (StateControl.Timer < StateControl.TimerTrigger1) {
					SETDrawState (STATE_RUN_S);
				} else {
					SETDrawState (STATE_RUN);
				}
			} else if (StateControl.Timer < StateControl.TimerTrigger1) {
				SETDrawState (STATE_WALK_S);
			} else {
				SETDrawState (STATE_WALK);
			}
			// Moving refills DTimer at a quarter of real time, capped at MAXDTimer; 4 seconds adds
			// 1.
			StateControl.DTimer += Time.deltaTime / 4;
			if(StateControl.DTimer > MapData.MAXDTimer){
				StateControl.DTimer = MapData.MAXDTimer;
			}
		}
		iTween.PutOnPath(this.gameObject, iTweenPath.GetPath(PathNow),posnow);
	}
	
	/// <summary>
	/// Switches 0.07 seconds later only if the player is still at the path end and the game is not
	/// over.
	/// </summary>
	public IEnumerator WaitForCollider (int nextstate)
	{
		yield return new WaitForSeconds (0.07f);
		if (posnow >= 1 && !StateControl.isGameOver) {
			SETDrawState (nextstate);
		}
	}
	
	/// <summary>
	/// Also shows the side arrow while rotating.
	/// </summary>
	public static void SetRotate (bool Rotate)
	{
		isRotate = Rotate;
		control.SideArrow.SetActiveRecursively (Rotate);
	}
	
	/// <summary>
	/// Places the arrow near the path end, facing the end point.
	/// </summary>
	public void setArrowSide ()
	{
		iTween.PutOnPath (SideArrow, iTweenPath.GetPath (PathNow), 0.99f);
		SideArrow.transform.LookAt (iTween.PointOnPath (iTweenPath.GetPath (PathNow), 1f));
	}
	
	/// <summary>
	/// A repeated state is ignored; otherwise the old animation is hidden and the new one shown.
	/// Stop states shake the camera unless coming from STATE_STOP; falling ends the game once its
	/// move completes through iTweenEndTrigger.
	/// </summary>
	public static void SETDrawState (int nextState){
		if(STATE_NOW == nextState){
			return;
		}
		control.STATEANIs[STATE_NOW].active = false;
		int preState = STATE_NOW;
		STATE_NOW = nextState;
		control.STATEANIs[STATE_NOW].active = true;
		switch(STATE_NOW){
			case STATE_STOP:
			case STATE_STOP_S:
			if(preState != STATE_STOP){
			iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("amount", Vector3.one * 0.1f, "time", 0.3F));
			}
			break;
			case STATE_WIN:
			WinEffect.StartPlay = true;
			if(PlayerData.Effectenable){
				GameObject.Find("GameClear").audio.Play();
			}
			if(MenuControl.StageNow >= MenuControl.StageMax-1){//final
				WinLoseControl.setBreakBlock();
			}
			
			iTween.ScaleTo(control.STATEANIs[STATE_WIN], iTween.Hash("scale", Vector3.one * 2f, "time", 0.7f));
			iTween.MoveTo(control.transform.gameObject, iTween.Hash("position", new Vector3(0,3f,0.526f), "time", 0.7f, "easetype", iTween.EaseType.easeOutQuad)); 
			control.STATEANIs[STATE_NOW].SendMessage("Play",SendMessageOptions.RequireReceiver);
				break;
			
			case STATE_LOSE:
				if(PlayerData.Effectenable){
					control.audio.Play();
				}
				iTween.ScaleTo(control.STATEANIs[STATE_LOSE], iTween.Hash("scale", Vector3.one * 2f, "time", 0.7f));
				iTween.MoveTo(control.transform.gameObject, iTween.Hash("position", new Vector3(0,3f,0.526f), "time", 0.7f, "easetype", iTween.EaseType.easeOutQuad)); 
				control.STATEANIs[STATE_NOW].SendMessage("Play",SendMessageOptions.RequireReceiver);
				break;
				case STATE_FALLDEAD:
				StateControl.isGameOver = true;
				control.STATEANIs[STATE_FALLDEAD].transform.localScale = Vector3.one;
				iTween.ScaleTo(control.STATEANIs[STATE_FALLDEAD], iTween.Hash("scale", Vector3.one * 0.2f, "time", 1.1f, "easetype", iTween.EaseType.easeInQuad));
				iTween.MoveTo(MapData.Player, iTween.Hash("position", ParentNow.transform.position, "time", 1.2f,"oncomplete","iTweenEndTrigger"));
				
				break;
			default:break;
		}
		
	}
	
	public void iTweenEndTrigger(){
		switch(STATE_NOW){
			case STATE_FALLDEAD:
			StateControl.GameOver();
			break;
			default:break;
		}
		
	}
	
	/// <summary>
	/// Hides the finished animation and shows the win or lose screen; a win on the final stage
	/// returns without showing it.
	/// </summary>
	public void TriggerAnimationEnded(){
		control.STATEANIs[STATE_NOW].active = false;
		if (StateControl.isWin) {
				if(MenuControl.StageNow >= MenuControl.StageMax-1){//final
						return;
				}
				STATEANIs[STATE_WIN].transform.localScale=Vector3.one;
				WinLoseControl.setWin();
		} else {
			STATEANIs[STATE_LOSE].transform.localScale=Vector3.one;
			WinLoseControl.setLose();
		}
	}
	
	public static void SETPlayer ()
	{
		control = MapData.Player.GetComponent<PlayerControl> ();
		SETDrawState (STATE_WALK);
		SETPlayer (MapData.PlayerPlace, MapData.PlayerSide, true);
	}
	
	/// <summary>
	/// Places the player on block number place and resets progress; PathNow is left empty, so
	/// Update does nothing until a path is set.
	/// </summary>
	public static void SETPlayer (int place, int side, bool resetspeed)
	{
		SetRotate (false);
		GameObject plcurr = GameObject.Find (MapData.BlockName + MapData.BlockNamePlus + place);
		Vector3 tempPosi = plcurr.transform.position;
		if (resetspeed) {
			speed = control.MAXspeed;
		}
		posnow = 1;
		ParentNow = null;
		PathNow = string.Empty;
		stopcount = 0;
		
		MapData.setSide (MapData.Player, tempPosi, side);
	}
	
}
