/*
 * Draws the round's two countdown bars from StateControl's Timer and DTimer each frame, shrinking
 * each body and sliding its head to match the remaining fraction, and turns on glows as the timers
 * run low. Start finds the glow objects by name and keeps them in static fields, which the static
 * flash methods also use, so those methods work only after a Start has run.
 */
using UnityEngine;

public class TimeBarControl : MonoBehaviour {
    
    public GameObject TimeBarHead;
    public GameObject TimeBarBody;
    public GameObject TimeBarEnd;

    public GameObject StopBarHead;
    public GameObject StopBarBody;
    public GameObject StopBarEnd;

    public GameObject TimeBarLock;
    public GameObject StopBarLock;

    static GameObject StopBar;
    static GameObject StopBarGlow;
    static GameObject TimeBarGlow;
    static GameObject BlocksGlow;


    public float TimeBarBodyMax = 1f;

    public float TimeBarLeft = -3.875f;
    public float TimeBarRight = 3.875f;
    public float TimeBarLength = 7.5f;

    public float StopBarBodyMax = 1f;

    public float StopBarLeft = -3.875f;
    public float StopBarRight = 3.875f;
    public float StopBarLength = 7.5f;

	// Use this for initialization
	void Start () 
    {
        // Lock overlays show in easy or lower modes, where StateControl does not count Timer down.
        if (MenuControl.GameMode <= MenuControl.Mode.easy)
        {
            TimeBarLock.active = true;
            StopBarLock.active = true;
        }

        StopBar = GameObject.Find("small_UI");
        TimeBarGlow = GameObject.Find("TimeBarGlow");
        StopBarGlow = GameObject.Find("StopBarGlow");
        BlocksGlow = GameObject.Find("BlocksGlow");

        // This 0.05 offset pairs with the 0.95 texture scale set in Update.
        TimeBarBody.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.05f, 0f));
        StopBarBody.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.05f, 0f));
        
        
	}

    public static void GlowBarFlashStart()
    {
        StopBarGlow.active = true;
        iTween.ShakePosition(StopBar, Vector3.one * 0.15f, 1.0f);
    }

    public static void GlowBarFlashEnd()
    {
        StopBarGlow.active = false;
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (StateControl.Timer < StateControl.TimerTrigger1 && !StateControl.isGameOver)
        {
            TimeBarGlow.active = true;
            BlocksGlow.active = true;

            // Scroll speed is 0.03 plus 0.06 per second spent under TimerTrigger1, updated only
            // while Timer is above TimerTrigger2 and the game is not paused. With triggers 20 and
            // 10, Timer 15 gives 0.33, and below 10 the speed stays near 0.63.
            if(StateControl.Timer > StateControl.TimerTrigger2 && !StateControl.isGamePause)
                MapData.Background.GetComponent<ScrollAnimation>().framesPerSecond = 0.03f + 0.06f * (StateControl.TimerTrigger1 - StateControl.Timer);
        }
        else
        {
            TimeBarGlow.active = false;
            BlocksGlow.active = false;
        }

        float temp = StateControl.Timer / MapData.MAXTimer;
        TimeBarBody.transform.localScale = new Vector3(TimeBarBodyMax * temp, TimeBarBody.transform.localScale.y, TimeBarBody.transform.localScale.z);
        TimeBarBody.renderer.material.SetTextureScale("_MainTex", new Vector2(temp * 0.95f, 1.0f));
        // Head x = TimeBarRight - TimeBarLength * (1 - fraction): full time puts it at 3.875, half
        // at 0.125, none at -3.625.
        TimeBarHead.transform.localPosition = new Vector3(TimeBarRight - TimeBarLength * (1 - temp), TimeBarHead.transform.localPosition.y, TimeBarHead.transform.localPosition.z);

        // While the player rotates, the glow is left as it is, so a flash started by
        // GlowBarFlashStart is not switched off here.
        if (StateControl.DTimer < StateControl.StopTimeTrigger)
            StopBarGlow.active = true;
        else if (!PlayerControl.isRotate)
            StopBarGlow.active = false;

        temp = StateControl.DTimer / MapData.MAXDTimer;
        StopBarBody.transform.localScale = new Vector3(StopBarBodyMax * temp, StopBarBody.transform.localScale.y, StopBarBody.transform.localScale.z);
        StopBarBody.renderer.material.SetTextureScale("_MainTex", new Vector2(temp * 0.95f, 1.0f));
        StopBarHead.transform.localPosition = new Vector3(StopBarRight - StopBarLength * (1 - temp), StopBarHead.transform.localPosition.y, StopBarHead.transform.localPosition.z);
	}
}
