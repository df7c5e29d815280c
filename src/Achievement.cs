/*
 * Tracks achievement progress as in-memory counters and per-stage flags, saves and restores them
 * through PlayerPrefs, and turns each into a progress value that is compared with a threshold.
 * Gameplay code bumps the counters through the CASE_ methods; SaveAchieve writes them out, and
 * LoadAchieve reads them back before re-checking every achievement. CheckAchievement reads the
 * counters, the stored stage stars and perfect flags, and Ranking totals, then fills
 * AchievePercent and sets AchieveEnable. The tables below are parallel arrays indexed by ACH, so
 * an entry added to one needs a matching entry in each of the others.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Text;

public class Achievement : MonoBehaviour
{
	public const String ACHNAME = "TMHD";
	/// <summary>
	/// One flag per ACH index, in the same order as the title table.
	/// </summary>
	public static bool[] AchieveHide = new bool[]{
		false,//"Not Hungry?"	0
		false,//"Rush Hour"	1
		true,//"Practice makes perfect"	2
		false,//"Ace!"	3
		true,//"You shall not pass!"	4
		true,//"Time flies, my friend"	5
		true,//"You Made It...Not!"	6
		false,//"That's Too Easy!"	7
		false,//"Mine! Mine! All Mine!"	8
		false,//"Lara Croft, I presume?"	9
		false,//"My Precious!"	10
		false,//"Rotary Novice"	11
		false,//"Rotate Role Model"	12
		false,//"Rotary Expert"	13
		false,//"Gentle Breeze"	14
		false,//"Desert Storm"	15
		false,//"Mentor Shower"	16
		false,//"Free Fall"	17
		false,//"Speed of Light"	18
		false,//"Seed Melo"	19
		false,//"Seedling Melo"	20
		false,//"Raw Melo"	21
		false,//"Ripening Melo"	22
		false,//"Juicy Melo"	23
		false,//"Master Melo"	24
		false,//"Dragon's Horde"	25
		false,//"Rotary Master"	26
		false,//"Deep Seismic"	27
		false};//"Perfect Melo"	28
	
	
	
	/// <summary>
	/// Unlock thresholds per ACH index. A positive value is a count or score the progress value
	/// must reach. A negative value is a time limit in seconds, and the achievement unlocks once
	/// the truncated clear time is at or under its absolute value.
	/// </summary>
	public static int[] AchieveLine = new int[]{
		10,		//"Not Hungry?"		
		10,		//"Rush Hour"		
		10,		//"Practice makes perfect"		
		50,		//"Ace!"		
		20,		//"You shall not pass!"				
		20,		//"Time flies, my friend"				
		5,		//"You Made It...Not!"
		25,		//"That's Too Easy!"
		10,		//"Mine! Mine! All Mine!"
		75,		//"Lara Croft, I presume?"
		150,		//"My Precious!"
		1,		//"Rotary Novice"
		25,		//"Rotate Role Model"
		50,		//"Rotary Expert"
		-170,		//"Gentle Breeze"
		-205,		//"Desert Storm"
		-170,		//"Mentor Shower"
		-225,		//"Free Fall"
		-240,		//"Speed of Light"
		10000,		//"Seed Melo"
		25000,		//"Seedling Melo"
		50000,		//"Raw Melo"
		100000,		//"Ripening Melo"
		150000,		//"Juicy Melo"
		250000,		//"Master Melo"
		180,		//"Dragon's Horde"
		60,		//"Rotary Master"
		-265,		//"Deep Seismic"
		300000		};//"Perfect Melo"
	
	/// <summary>
	/// Display titles, index-aligned with ACH and the other tables.
	/// </summary>
	public static String[] AchieveTitle = new String[]{
		"Not Hungry?",
		"Rush Hour",
		"Practice makes perfect",
		"Ace!",
		"You shall not pass!",
		"Time flies, my friend",
		"You Made It...Not!",
		"That's Too Easy!",
		"Mine! Mine! All Mine!",
		"Lara Croft, I presume?",
		"My Precious!",
		"Rotary Novice",
		"Rotate Role Model",
		"Rotary Expert",
		"Gentle Breeze",
		"Desert Storm",
		"Mentor Shower",
		"Free Fall",
		"Speed of Light",
		"Seed Melo",
		"Seedling Melo",
		"Raw Melo",
		"Ripening Melo",
		"Juicy Melo",
		"Master Melo",
		"Dragon's Horde",
		"Rotary Master",
		"Deep Seismic",
		"Perfect Melo"
	};
	/// <summary>
	/// Display descriptions, index-aligned with the titles; the embedded newlines break the text
	/// across two lines.
	/// </summary>
	public static String[] AchieveText = new String[]{
		"Complete 10 stages without \ngetting any gems",
		"Complete 10 stages using \nacceleration",
		"Choose to restart 10 times \nin any stage",
		"Complete stage 5-10",
		"Fail 20 times due to depletion \nof vigor (Yellow Bar)",
		"Fail 20 times due to depletion \nof time (Blue Bar)",
		"Gather 3 gems within any stage \nyet fail 5 times",
		"Estabish new records more than \n25 times for any stage",
		"Gather all gems for any phase",
		"Collect a total of 75 gems",
		"Collect a total of 150 gems",
		"A first perfect pass",
		"Complete 25 stages with perfect \nscores",
		"Complete 50 stages with perfect \nscores",
		"Complete all stages with perfect in \nfirst phase under 170 seconds",
		"Complete all stages with perfect in \nsecond phase under 205 seconds",
		"Complete all stages with perfect in \nthird phase under 170 seconds",
		"Complete all stages with perfect in \nfourth phase under 225 seconds",
		"Complete all stages with perfect in \nfifth phase under 240 seconds",
		"Total scores for all phases over \n10,000 points or more",
		"Total scores for all phases over \n25,000 points or more",
		"Total scores for all phases over \n50,000 points or more",
		"Total scores for all phases over \n100,000 points or more",
		"Total scores for all phases over \n150,000 points or more",
		"Total scores for all phases over \n250,000 points or more",
		"Collect a total of 180 gems",
		"Complete 60 stages with perfect \nscores",
		"Complete all stages with perfect in \nfifth phase under 265 seconds",
		"Total scores for all phases over \n300,000 points or more"
	};
	
	
	
	/// <summary>
	/// Filled by CheckAchievement. For positive thresholds it can pass 100, since the value is not
	/// clamped. For time thresholds it holds the raw seconds instead of a percentage.
	/// </summary>
	public static float[] AchievePercent = new float[(int)ACH.Max];
	/// <summary>
	/// Unlocked flags. Once one is true, CheckAchievement skips that entry and no longer refreshes
	/// its percent.
	/// </summary>
	public static bool[] AchieveEnable = new bool[(int)ACH.Max];
	
		
	/// <summary>
	/// One flag per stage, so clearing the same stage twice without gems still counts once toward
	/// case0.
	/// </summary>
	static bool[]  Get0GemsAndClear = new bool[MenuControl.TotalMax];
	static bool[]  Accalltime = new bool[MenuControl.TotalMax];

	/// <summary>
	/// Neither saved nor loaded; LoadAchieve sets it to zero, so restarts only add up within one
	/// session.
	/// </summary>
	static int RestartTimesinSameStage = 0;
	
	static int DeadbyStrengh = 0;
	static int DeadbyTime = 0;
	
	static int Get3GemsbutDead = 0;
	
	static int NewRecord = 0;
	static int GemsCount = 0;

	static int PerfectCount = 0;

	/// <summary>
	/// Accumulated clear time per level. Levels with nothing stored start at 999.9, which is above
	/// every time limit in the threshold table.
	/// </summary>
	static float[] LevelClearTime = new float[MenuControl.LevelMax];
	
	public static bool GameCenterUpdated = false;
	public static bool AccalltimeTrigger;
	
	/// <summary>
	/// Restores all saved progress and then re-evaluates every achievement, so percentages are
	/// correct before any UI reads them.
	/// </summary>
	public static void LoadAchieve()
	{
			
		bool[] tempbool;
			
		tempbool = MenuControl.StringtoBoolArray(PlayerPrefs.GetString("AchEnable", "0"));
		// A stored string shorter than the expected count is thrown away and the flags are cleared
		// rather than partly filled.
		if(tempbool.Length < (int)Achievement.ACH.Max)
		{
			for(int i=0;i<(int)Achievement.ACH.Max;i++)
			{
				AchieveEnable[i] = false;
			}
		}
		else
		{
			// The loaded array replaces the field, so a longer stored string gives an array longer
			// than ACH.Max.
			AchieveEnable = tempbool;
		}	
			
			tempbool = MenuControl.StringtoBoolArray(PlayerPrefs.GetString("AchGet0Gems", "0"));
			if(tempbool.Length < MenuControl.TotalMax)
			{
				for(int i=0;i<MenuControl.TotalMax;i++)
				{
					Get0GemsAndClear[i] = false;
				}
			}
			else
			{
				Get0GemsAndClear = tempbool;
			}
			
			
			
			
			tempbool = MenuControl.StringtoBoolArray(PlayerPrefs.GetString("AchAcc", "0"));
			if(tempbool.Length < MenuControl.TotalMax)
			{
				for(int i=0;i<MenuControl.TotalMax;i++)
				{
					Accalltime[i] = false;
				}
			}
			else
			{
				Accalltime = tempbool;
			}
		
			// Reset rather than read back, because SaveAchieve never writes this counter.
			RestartTimesinSameStage = 0;
			DeadbyTime = PlayerPrefs.GetInt("DeadbyTime", 0);
			DeadbyStrengh = PlayerPrefs.GetInt("DeadbyStrengh", 0);
			Get3GemsbutDead = PlayerPrefs.GetInt("Get3GemsbutDead", 0);
			NewRecord = PlayerPrefs.GetInt("NewRecord", 0);
			GemsCount = PlayerPrefs.GetInt("GemsCount", 0);
			PerfectCount = PlayerPrefs.GetInt("PerfectCount", 0);
				
			for(int i=0;i<MenuControl.LevelMax;i++)
			{
				LevelClearTime[i] = PlayerPrefs.GetFloat("LevelClearTime"+i, 999.9f);
			}
		
	    // Runs after all state is loaded, because the checks read every counter and flag restored
	    // above.
	    for(ACH myach = ACH.case0; myach < ACH.Max; myach++)
		{
			CheckAchievement(myach);
		}
	}
	
	public static void SendGameCenter()
	{

		
	}
			
	/// <summary>
	/// Mirrors the keys read in LoadAchieve, apart from the restart counter, which stays
	/// session-only.
	/// </summary>
	public static void SaveAchieve()
	{		
			PlayerPrefs.SetString("AchEnable", MenuControl.BoolArraytoString(AchieveEnable));
			PlayerPrefs.SetString("AchGet0Gems", MenuControl.BoolArraytoString(Get0GemsAndClear));
			PlayerPrefs.SetString("AchAcc", MenuControl.BoolArraytoString( Accalltime));
			
			PlayerPrefs.SetInt("DeadbyTime", DeadbyTime);
			PlayerPrefs.SetInt("DeadbyStrengh", DeadbyStrengh);
			PlayerPrefs.SetInt("Get3GemsbutDead", Get3GemsbutDead);
			PlayerPrefs.SetInt("NewRecord", NewRecord);
			PlayerPrefs.SetInt("GemsCount", GemsCount);
			PlayerPrefs.SetInt("PerfectCount", PerfectCount);
				
			for(int i=0;i<MenuControl.LevelMax;i++)
			{
				PlayerPrefs.SetFloat("LevelClearTime"+i, LevelClearTime[i]);
			}
	}
	
	/// <summary>
	/// Sets this stage's flag; repeated calls for the same stage leave the case0 count unchanged.
	/// </summary>
	public static void CASE_Get0GemsAndClear(int stagenum)
	{
		Get0GemsAndClear[stagenum] =true;
	}
	public static void CASE_Accalltime(int stagenum)
	{
		Accalltime[stagenum] =true;
	}
	
	/// <summary>
	/// This overload with no argument resets the restart counter; the other overload adds to it.
	/// </summary>
	public static void CASE_RestartTimesinSameStage()
	{
		RestartTimesinSameStage = 0;
	}
	public static void CASE_RestartTimesinSameStage(int addtive)
	{
		RestartTimesinSameStage+= addtive;
	}
	
	
	public static void CASE_DeadbyTime(int addtive)
	{
		DeadbyTime+= addtive;
	}
	public static void CASE_DeadbyStrengh(int addtive)
	{
		DeadbyStrengh+= addtive;
	}
	
	
	public static void CASE_Get3GemsbutDead(int addtive)
	{
		Get3GemsbutDead+= addtive;
	}
	
	public static void CASE_NewRecord(int addtive)
	{
		NewRecord+= addtive;
	}
	
	public static void CASE_GemsCount(int addtive)
	{
		GemsCount+= addtive;
	}
	
	public static void CASE_PerfectCount(int addtive)
	{
		PerfectCount+= addtive;
	}
	
	/// <summary>
	/// Adds to the level's running total instead of replacing it.
	/// </summary>
	public static void CASE_LevelClearTime(float timer, int level)
	{
		LevelClearTime[level] += timer;
	}

	/// <summary>
	/// Computes a progress value j for one achievement, updates its percent, and unlocks it when j
	/// meets the threshold. Returns true only on the call that newly unlocks it. Already unlocked
	/// entries and failed perfect checks return false without touching the percent.
	/// </summary>
	public static bool CheckAchievement(ACH num)
	{
		int i=(int)num;
		
		if(AchieveEnable[i])
		{
			return false;
		}
		
		int j=0;
		
		switch (num)
		{
		case ACH.case0:
			j=0;
			// Counts the distinct stages marked in the per-stage flag array.
			for(int i1=0;i1<MenuControl.TotalMax;i1++)
			{
				if(Get0GemsAndClear[i1])j++;				
			}			
			break;
		case ACH.case1:	j=0;	
			for(int i1=0;i1<MenuControl.TotalMax;i1++)
			{
				if(Accalltime[i1])j++;
			}			
			break;
		case ACH.case2:
			Debug.Log(" RestartTimesinSameStage = " + RestartTimesinSameStage);
			j= RestartTimesinSameStage;				
			break;
		case ACH.case3:
			j= PlayerData.PlayerStageNum;				
			break;
		case ACH.case4:
			j= DeadbyStrengh;				
			break;
		case ACH.case5:
			j= DeadbyTime;	
			break;	
		case ACH.case6:
			j= Get3GemsbutDead;				
			break;	
		case ACH.case7:
			j= NewRecord;				
			break;	
		
		case ACH.case8:
			j=0;
			int k=0;
			// For each level, counts the stages with at least 3 stars and keeps the largest count
			// across levels. The result is the best single phase, not a total.
			for(int l=0;l<MenuControl.LevelMax;l++)
			{
				int[] stars = MenuControl.StringtoIntArray(PlayerPrefs.GetString("StageStar"+MenuControl.GameMode+l));
			
				for(int i1=0;i1<stars.Length;i1++)
				{
					if(stars[i1]>=3)k++;
				}
				if(j<k)j=k;
				k=0;
			}
			break;
		case ACH.case9:
			j= GemsCount;				
			break;	
		case ACH.case10:
			j= GemsCount;				
			break;
	
		case ACH.case11:
			j= PerfectCount;				
			break;
		case ACH.case12:
			j= PerfectCount;				
			break;
		case ACH.case13:
			j= PerfectCount;				
			break;
	
		case ACH.case14:
			// Any stage in this phase without a perfect flag ends the check early, so the percent
			// keeps its previous value.
			bool[] stagePerfect0 = MenuControl.StringtoBoolArray(PlayerPrefs.GetString("StagePerfect"+MenuControl.GameMode+0, "0000000000"));
			for(int i1=0;i1<stagePerfect0.Length;i1++)
			{
				if(!stagePerfect0[i1])
				{
					return false;					
				}
			}	
			// Also requires stage progress through this phase, at ten stages per phase.
			if(PlayerData.PlayerStageNum < 10)	return false;	
			// Truncates the clear time; 169.8 seconds becomes 169.
			j= (int)LevelClearTime[0];
			break;
		case ACH.case15:
			bool[] stagePerfect1 = MenuControl.StringtoBoolArray(PlayerPrefs.GetString("StagePerfect"+MenuControl.GameMode+1, "0000000000"));
			for(int i1=0;i1<stagePerfect1.Length;i1++)
			{
				if(!stagePerfect1[i1])
				{
					return false;					
				}
			}	
			if(PlayerData.PlayerStageNum < 20)	return false;	
			j= (int)LevelClearTime[1];
			break;
		case ACH.case16:
			bool[] stagePerfect2 = MenuControl.StringtoBoolArray(PlayerPrefs.GetString("StagePerfect"+MenuControl.GameMode+2, "0000000000"));
			for(int i1=0;i1<stagePerfect2.Length;i1++)
			{
				if(!stagePerfect2[i1])
				{
					return false;					
				}
			}	
			if(PlayerData.PlayerStageNum < 30)	return false;	
			j= (int)LevelClearTime[2];
			break;
		case ACH.case17:
			bool[] stagePerfect3 = MenuControl.StringtoBoolArray(PlayerPrefs.GetString("StagePerfect"+MenuControl.GameMode+3, "0000000000"));
			for(int i1=0;i1<stagePerfect3.Length;i1++)
			{
				if(!stagePerfect3[i1])
				{
					return false;					
				}
			}	
			if(PlayerData.PlayerStageNum < 40)	return false;	
			j= (int)LevelClearTime[3];
			break;
		case ACH.case18:
			bool[] stagePerfect4 = MenuControl.StringtoBoolArray(PlayerPrefs.GetString("StagePerfect"+MenuControl.GameMode+4, "0000000000"));
			for(int i1=0;i1<stagePerfect4.Length;i1++)
			{
				if(!stagePerfect4[i1])
				{
					return false;					
				}
			}	
			if(PlayerData.PlayerStageNum < 50)	return false;	
			j= (int)LevelClearTime[4];
			break;
			
		case ACH.case27:
			bool[] stagePerfect5 = MenuControl.StringtoBoolArray(PlayerPrefs.GetString("StagePerfect"+MenuControl.GameMode+5, "0000000000"));
			for(int i1=0;i1<stagePerfect5.Length;i1++)
			{
				if(!stagePerfect5[i1])
				{
					return false;					
				}
			}	
			if(PlayerData.PlayerStageNum < 60)	return false;	
			j= (int)LevelClearTime[5];
			break;
			
		case ACH.case19:
			j= Ranking.getTotalScores();				
			break;
		case ACH.case20:
			j= Ranking.getTotalScores();				
			break;
		case ACH.case21:
			j= Ranking.getTotalScores();				
			break;
		case ACH.case22:
			j= Ranking.getTotalScores();				
			break;
		case ACH.case23:
			j= Ranking.getTotalScores();				
			break;
		case ACH.case24 :
			j= Ranking.getTotalScores();				
			break;
		case ACH.case25 :
			j= GemsCount;				
			break;
		case ACH.case26 :
			j= PerfectCount;				
			break;
		case ACH.case28 :
			j= Ranking.getTotalScores();				
			break;
		}
		
		// Integer arithmetic before the float store: with j = 7 and a threshold of 50, 700/50
		// gives 14.
		AchievePercent[i] = j*100/AchieveLine[i];
		
		if(AchieveLine[i] < 0)
		{	
			// For time limits, a percentage is meaningless, so the raw seconds are stored instead.
			AchievePercent[i] = j;
		}
		
		// Negating both sides turns the check into j <= |line| for time limits. With a threshold
		// of -170, j = 160 passes because -160 >= -170, while j = 180 fails. For positive
		// thresholds, j = 10 against 10 passes.
		if((AchieveLine[i] < 0 ? -j : j) >= AchieveLine[i])
		{
			AchieveEnable[i] = true;
			return true;
		}
		
		return false;

		
	}

	/// <summary>
	/// Indices into the parallel tables; Max is their shared length and the bound used for the
	/// array sizes and the load loop.
	/// </summary>
	public enum ACH
	{
		case0	= 0,
		case1	= 1,
		case2	= 2,
		case3	= 3,
		case4	= 4,
		case5	= 5,
		case6	= 6,
		case7	= 7,
		case8	= 8,
		case9	= 9,
		case10	= 10,
		case11	= 11,
		case12	= 12,
		case13	= 13,
		case14	= 14,
		case15	= 15,
		case16	= 16,
		case17	= 17,
		case18	= 18,
		case19	= 19,
		case20	= 20,
		case21	= 21,
		case22	= 22,
		case23	= 23,
		case24	= 24,
		case25	= 25,
		case26	= 26,
		case27	= 27,
		case28	= 28,
		
		Max = 29		
	};
}
