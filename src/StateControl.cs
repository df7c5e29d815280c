/*
 * Holds the round's shared static state (timers, star, crasher and rotation counts, and the start,
 * pause, over and win flags) and drives it. Update counts the clock down, switches the music and
 * calls GameOver when a timer runs out, while GameClear settles achievements, star data and the
 * score. A round runs RESETState first, which leaves isGameOver set so nothing ticks, then
 * GameStart or StaticGameStart, which clear it. Crashers queue in tempCrasher until DeleteCrasher
 * removes the oldest.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateControl : MonoBehaviour 
{
    public static int Score;
    public static int StarCount;
    static int CrasherCount;
    public static int RotateCount;

    public const int SecBonus = 15;
    /// <summary>
    /// Both timers are replaced by the map maximums in RESETState; Update here counts only Timer
    /// down.
    /// </summary>
    public static float Timer = 15f;
    public static float DTimer = 5f;
    /// <summary>
    /// Below TimerTrigger1 the music switches and the bars glow, and between the two triggers the
    /// background scroll speeds up; StopTimeTrigger is the DTimer level where the stop bar glows.
    /// </summary>
    public static float TimerTrigger1 = 20f;
    public static float TimerTrigger2 = 10f;
    public static float StopTimeTrigger = 5f;

    public const int StarBonus = 300;
    public const int RotateBonus = 1000;
    public const int RotateDBonus = 100;
    public static int BasicScore = 1000;
    public static int SecScore;
    public static int StarScore;
    public static int RotateScore;
    public static int TotalScore;
    
    public GameObject StarSocket1;
    public GameObject StarSocket2;
    public GameObject StarSocket3;
    public GameObject CrasherPoint;

    public List<GameObject> tempCrasher = new List<GameObject>(); 

    public static bool isGameStart = false;
    public static bool isGamePause = false;
    public static bool isGameOver = false;
    public static bool isWin = false;

	// Use this for initialization
	void Start () 
    {

	}

    /// <summary>
    /// StarCount is raised before the checks, so the first star goes to socket 1, the second to
    /// socket 2 and so on; a fourth or later star is counted but not moved or stripped. Each placed
    /// star loses its StarGlow children and its UpDownAnimation.
    /// </summary>
    public void addStar(GameObject star)
    {
	    StarCount++;

        if(StarCount ==1)
        {
            iTween.MoveTo(star, StarSocket1.transform.position + Vector3.up * 0.1f, 0.35f);
            foreach (Transform child in star.transform)
            {
                if (child.gameObject.name.Equals("StarGlow"))
                {
                    Destroy(child.gameObject);
                }
            }

            Destroy(star.GetComponent<UpDownAnimation>());
        }

        if (StarCount == 2)
        {
            iTween.MoveTo(star, StarSocket2.transform.position + Vector3.up * 0.1f, 0.35f);
            foreach (Transform child in star.transform)
            {
                if (child.gameObject.name.Equals("StarGlow"))
                {
                    Destroy(child.gameObject);
                }
            }

            Destroy(star.GetComponent<UpDownAnimation>());
        }

        if(StarCount == 3)
        {
            iTween.MoveTo(star, StarSocket3.transform.position + Vector3.up * 0.1f, 0.35f);
            foreach (Transform child in star.transform)
            {
                if (child.gameObject.name.Equals("StarGlow"))
                {
                    Destroy(child.gameObject);
                }
            }

            Destroy(star.GetComponent<UpDownAnimation>());
        }
    }

    public void addCrasher(GameObject crasher)
    {
        CrasherCount++;
        tempCrasher.Add(crasher);
        iTween.MoveTo(crasher, CrasherPoint.transform.position + Vector3.up * 0.1f, 0.35f);
        foreach (Transform child in crasher.transform)
        {
            if (child.gameObject.name.Equals("StarGlow"))
            {
                Destroy(child.gameObject);
            }
        }

        Destroy(crasher.GetComponent<UpDownAnimation>());
    }

    /// <summary>
    /// At least one crasher must be queued (see haveCrasher); on an empty list the index and
    /// RemoveAt throw.
    /// </summary>
    public void DeleteCrasher()
    {
        CrasherCount--;
        Destroy(tempCrasher[0]);
        tempCrasher.RemoveAt(0);
        
    }

    public static bool haveCrasher()
    {
        return CrasherCount > 0;
    }
    
    public void resetData()
    {

    }

    /// <summary>
    /// If the app is paused while the game is not, the ButtonPause object is sent its release
    /// message so the usual pause path runs.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        if (!isGamePause && pause)
        {
            GameObject.Find("ButtonPause").SendMessage("OnButtonRelease");
        }
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (isGameOver || isGamePause)
            return;
        // In modes below normal, Timer stays fixed.
        if (MenuControl.GameMode >= MenuControl.Mode.normal)
        {
            Timer -= Time.deltaTime;
        }

        //音樂播放判斷
        if (PlayerData.BGMenable)
        {
            // Below TimerTrigger1 + 1 seconds the background track is swapped for its first
            // child's track, and above it is swapped back; at exactly that value neither branch
            // runs. With TimerTrigger1 at 20, the swap happens once Timer drops under 21.
            if (Timer < TimerTrigger1 + 1 && MapData.Background.audio.isPlaying)
            {
                MapData.Background.audio.Stop();
                MapData.Background.transform.GetChild(0).audio.Play();
            }
            else if (Timer > TimerTrigger1 + 1 && !MapData.Background.audio.isPlaying)
            {
                MapData.Background.audio.Play();
                MapData.Background.transform.GetChild(0).audio.Stop();
            }
        }


        // Time is checked first, so if both timers hit zero together only the time achievement
        // fires; GameOver sets isGameOver, so the early return stops later calls.
        if(Timer <= 0)
        {
            Achievement.CASE_DeadbyTime(1);
            GameOver();
        }
        else if(DTimer <= 0)
        {
            Achievement.CASE_DeadbyStrengh(1);
            GameOver();
        }
	}

    /// <summary>
    /// Leaves isGameOver true and isGameStart false, so Update stays idle until a start method
    /// clears the flag.
    /// </summary>
    public void RESETState()
    {
        WinLoseControl.resetState();
        Timer = MapData.MAXTimer;
        DTimer = MapData.MAXDTimer;
        Achievement.AccalltimeTrigger = false;
        Score = 0;
        StarCount = 0;
        CrasherCount = 0;
        tempCrasher.Clear();
        RotateCount = 0;
        isGameOver = true;
        isGameStart = false;
    }

    public static void GameOver()
    {
        AdMobAndroid.destroyBanner();

        if (PlayerData.BGMenable)
        {
            MapData.Background.audio.Stop();
            MapData.Background.transform.GetChild(0).audio.Stop();
        }
        if (StarCount == 3)
            Achievement.CASE_Get3GemsbutDead(1);

        PlayerControl.SETDrawState(PlayerControl.STATE_LOSE);
        isGameStart = false;
        isGameOver = true;
        isWin = false;
        
        Debug.Log("GameOver");
    }


    public static void GameClear()
    {
        AdMobAndroid.destroyBanner();

        if (PlayerData.BGMenable)
        {
            MapData.Background.audio.Stop();
            MapData.Background.transform.GetChild(0).audio.Stop();
        } 
        if (StarCount == 0)
            Achievement.CASE_Get0GemsAndClear(MenuControl.StageNow + MenuControl.LevelNow * MenuControl.StageMax);

        if (Achievement.AccalltimeTrigger)
            Achievement.CASE_Accalltime(MenuControl.StageNow + MenuControl.LevelNow * MenuControl.StageMax);
        
        PlayerControl.SETDrawState(PlayerControl.STATE_WIN);
        isGameStart = false;
        isGameOver = true;
        isWin = true;
        
        Debug.Log("GameClear");
        MenuControl.setStarData(MenuControl.LevelNow, MenuControl.StageNow, StarCount,isPerfect());
        // The stage index is StageNow + LevelNow * StageMax, as in the achievement calls above;
        // index + 1 is passed on.
        PlayerData.setStageNum(MenuControl.StageNow + MenuControl.LevelNow * MenuControl.StageMax + 1);

        #region ScoreCalulate
        // Score is a 1000 base + Timer * 15 truncated + 300 per star + (1000 - 100 per rotation,
        // floored at 0), plus another 1000 when perfect. Example: 12.7 s, 2 stars and 3 rotations
        // give 1000 + 190 + 600 + 700 = 2490; 10 s, 3 stars and no rotations give 1000 + 150 + 900
        // + 1000 + 1000 = 4050.
        BasicScore = RotateBonus;
        SecScore = (int)(Timer * SecBonus);

        StarScore = StarCount * StarBonus;

        RotateScore = RotateBonus - RotateCount * RotateDBonus;
        if (RotateScore < 0) RotateScore = 0;

        TotalScore = BasicScore + SecScore + StarScore + RotateScore;

        if (isPerfect())
            TotalScore += RotateBonus;

        // The old best is read before the new score is stored; only normal or higher modes write a
        // rank.
        WinLoseControl.BestScorePre = Ranking.GetSingleStageRank(MapData.GetMapNum());
        if (MenuControl.GameMode >= MenuControl.Mode.normal) 
            Ranking.SetSingleStageRank(MapData.GetMapNum(), TotalScore);
        #endregion
    }

    public static bool isPerfect()
    {
        if (StarCount < 3 || RotateCount > 0)
            return false;

        return true;
    }

    public static void StartGame()
    {
        PlayerControl.SETPlayer();
        MapData.Player.transform.localScale = Vector3.one * 6;
        // The player starts at six times size and shrinks to 0.7 over one second; the 0.8 s delay
        // makes the camera shake start near the end of the shrink.
        iTween.ScaleTo(MapData.Player, iTween.Hash("scale", Vector3.one * 0.7f,"time", 1.0f));
        iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("amount",Vector3.one *0.1f , "time", 0.5f,"delay",0.8f));

    }

    public static void StaticGameStart()
    {
        float density = AdMobAndroid.getScreenDensity();
        AdMobAndroid.init("YOUR_ADMOB_PUBLISHER_ID");
        // Centres the banner by offsetting 160 density-scaled units left of mid-screen, 50 such
        // units above the bottom edge.
        AdMobAndroid.createBanner(AdMobAndroidAd.Banner, Screen.width / 2 - (160 * density), Screen.height - (50 * density));

        Debug.Log("GameStart");
        isGameStart = true;
        isGameOver = false;
        if (!WinLoseControl.isShowPause)
            isGamePause = false;

        if (Achievement.CheckAchievement(Achievement.ACH.case2))
            Achievement.SaveAchieve();
    }

    public void GameStart()
    {
        float density = AdMobAndroid.getScreenDensity();
        AdMobAndroid.init("YOUR_ADMOB_PUBLISHER_ID");
        AdMobAndroid.createBanner(AdMobAndroidAd.Banner, Screen.width / 2 - (160 * density), Screen.height - (50 * density));

        Debug.Log("GameStart");
        isGameStart = true;
        isGameOver = false;
        if (!WinLoseControl.isShowPause)
            isGamePause = false;
    }



}
