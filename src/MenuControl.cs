using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuControl : MonoBehaviour {

	public const int LevelMax = 6;
	public const int StageMax = 10;
	public const int TotalMax = LevelMax * StageMax;

	public static class Mode {
		public const int easy = 0;
		public const int normal = 1;
		public const int hard = 2;
	}

	public static int LevelNow = 0;
	public static int StageNow = 0;
	public static int GameMode = Mode.normal;

	/// <summary>
	/// Holds the stars and perfects of one level only, StageMax entries, refilled by
	/// getLevelStarData for whichever level it read last.
	/// </summary>
	public static int[] LevelStars = new int[StageMax];
	public static bool[] LevelPerfects = new bool[StageMax];

	public static bool ChangeMenuAniisFinished = true;
	public static bool PopUpMenuisShow = false;
	public static Vector2 EffectScale_Center = new Vector2(0.5f, 0.5f);

	public Texture FadeImg;
	public float MenuAniTime = 0.3f;

	static MenuControl control;
	static bool isLoaded = false;
	static int MenuState = 2;	//2:main 3:level 4:stage 6:option 7:tutorial 11:play 13:continue
	static int MenuAniIn = -1;
	static List<GameObject> GUIObjects = new List<GameObject>();
	int PageState = -1;

	void Awake () {
		control = this;
		// Awake runs each time the menu scene loads, and the static flag limits player data and
		// achievements to one load per run.
		if (!isLoaded) {
			isLoaded = true;
			PlayerData.getDefault();
			PlayerData.getStageNum();
			Achievement.LoadAchieve();
		}
	}

	void Start () {
		// Every page starts disabled. ChangeMenu then shows only the page for MenuState, with the
		// in-animation last requested.
		foreach (int state in new int[]{2, 3, 4, 6, 7}) {
			Page(state).enabled = false;
		}
		StartCoroutine(ChangeMenu(-1, MenuAniIn));
	}

	public static int getTotalNow () {
		return LevelNow * StageMax + StageNow;
	}

	public static void changeMenuState (int state) {
		changeMenuState(state, 0, 0);
	}

	//aniOut, aniIn: -1 none, 1 zoom about EffectScale_Center, else fade
	public static void changeMenuState (int state, int aniOut, int aniIn) {
		MenuState = state;
		MenuAniIn = aniIn;
		// Before any menu exists, only the state is kept, and Start shows it when the menu loads.
		if (control != null) {
			control.StartCoroutine(control.ChangeMenu(aniOut, aniIn));
		}
	}

	IEnumerator ChangeMenu (int aniOut, int aniIn) {
		ChangeMenuAniisFinished = false;
		yield return StartCoroutine(MenuAni(aniOut, false));
		if (PageState >= 0) {
			ShowPage(PageState, false);
		}
		foreach (GameObject obj in GUIObjects) {
			Destroy(obj);
		}
		GUIObjects.Clear();
		PageState = -1;
		// Play loads MainGame and leaves MenuState at 4, so a return to the menu opens the stage
		// page. No page is shown here.
		if (MenuState == 11) {
			Application.LoadLevel("MainGame");
			MenuState = 4;
		} else {
			if (MenuState == 13) {
				PlayerData.getStageNum();
				// Continue picks the level of the next stage: 23 stages done gives level 2, and
				// all 60 is capped at level 5.
				LevelNow = Mathf.Min(PlayerData.PlayerStageNum / StageMax, LevelMax - 1);
				getLevelStarData(LevelNow);
				MenuState = 4;
			}
			PageState = MenuState;
			ShowPage(PageState, true);
			yield return StartCoroutine(MenuAni(aniIn, true));
		}
		ChangeMenuAniisFinished = true;
	}

	IEnumerator MenuAni (int ani, bool aniIn) {
		if (ani < 0) {
			yield break;
		}
		GUITexture cover = null;
		// Zoom keeps each object's inset to scale from and to restore. Fade covers the screen
		// instead.
		Rect[] insets = new Rect[ani == 1 ? GUIObjects.Count : 0];
		if (ani == 1) {
			for (int i = 0; i < insets.Length; i++) {
				if (GUIObjects[i] != null) {
					insets[i] = GUIObjects[i].guiTexture.pixelInset;
				}
			}
		} else {
			cover = SetGUITexture("Fade", FadeImg, new Rect(0, 0, Screen.width, Screen.height), 100);
		}
		Vector2 center = new Vector2(EffectScale_Center.x * Screen.width, EffectScale_Center.y * Screen.height);
		for (float time = 0; time < MenuAniTime; time += Time.deltaTime) {
			// rate runs 0 to 1 going out and 1 to 0 coming in. Zoom grows an inset by 1 + rate
			// about the centre: x 100 with centre 480 at rate 1 gives 480 + (100 - 480) * 2 =
			// -280. The fade cover reaches half alpha.
			float rate = aniIn ? 1 - time / MenuAniTime : time / MenuAniTime;
			if (cover != null) {
				cover.color = new Color(0, 0, 0, rate * 0.5f);
			}
			for (int i = 0; i < insets.Length; i++) {
				if (GUIObjects[i] != null) {
					Rect r = insets[i];
					GUIObjects[i].guiTexture.pixelInset = new Rect(center.x + (r.x - center.x) * (1 + rate), center.y + (r.y - center.y) * (1 + rate), r.width * (1 + rate), r.height * (1 + rate));
				}
			}
			yield return null;
		}
		// The loop stops before rate reaches its end value, so the original insets are put back
		// exactly.
		for (int i = 0; i < insets.Length; i++) {
			if (GUIObjects[i] != null) {
				GUIObjects[i].guiTexture.pixelInset = insets[i];
			}
		}
		if (cover != null) {
			Destroy(cover.gameObject);
		}
	}

	MonoBehaviour Page (int state) {
		switch (state) {
		case 3: return GetComponent<DrawLevelMenu_Tex>();
		case 4: return GetComponent<DrawStageMenu_Tex>();
		case 6: return GetComponent<DrawOptionMenu_Tex>();
		case 7: return GetComponent<DrawTutorial_Tex>();
		default: return GetComponent<DrawMainMenu_Tex>();
		}
	}

	void ShowPage (int state, bool show) {
		MonoBehaviour page = Page(state);
		page.enabled = show;
		// Every page type needs public parameterless SetMenu and ClearMenu methods, which are
		// found by name.
		page.GetType().GetMethod(show ? "SetMenu" : "ClearMenu").Invoke(page, null);
	}

	public static GUITexture SetGUITexture (string name, Texture texture, Rect rect, int depth) {
		return SetGUITexture(name, texture, rect, depth, null);
	}

	public static GUITexture SetGUITexture (string name, Texture texture, Rect rect, int depth, GameObject parent) {
		GameObject obj = new GameObject(name);
		obj.transform.position = new Vector3(0, 0, depth);
		// Zero scale makes the GUITexture draw at its pixelInset in pixels, and z orders it by
		// depth.
		obj.transform.localScale = Vector3.zero;
		if (parent != null) {
			obj.transform.parent = parent.transform;
		}
		GUITexture tex = obj.AddComponent<GUITexture>();
		tex.texture = texture;
		tex.pixelInset = rect;
		// Registered so that the next page change destroys it.
		GUIObjects.Add(obj);
		return tex;
	}

	public static Rect AddRect (Rect a, Rect b) {
		return new Rect(a.x + b.x, a.y + b.y, b.width, b.height);
	}

	public static int[] StringtoIntArray (string data) {
		int[] array = new int[data.Length];
		for (int i = 0; i < data.Length; i++) {
			array[i] = data[i] - '0';
		}
		return array;
	}

	public static bool[] StringtoBoolArray (string data) {
		bool[] array = new bool[data.Length];
		for (int i = 0; i < data.Length; i++) {
			array[i] = data[i] == '1';
		}
		return array;
	}

	public static string BoolArraytoString (bool[] array) {
		string data = "";
		foreach (bool b in array) {
			data += b ? "1" : "0";
		}
		return data;
	}

	public static void getLevelStarData (int level) {
		// Keys join mode and level, so normal level 0 is StageStar10. A missing key gives an empty
		// string and so all zeros.
		int[] stars = StringtoIntArray(PlayerPrefs.GetString("StageStar" + GameMode + level));
		bool[] perfects = StringtoBoolArray(PlayerPrefs.GetString("StagePerfect" + GameMode + level));
		for (int i = 0; i < StageMax; i++) {
			LevelStars[i] = i < stars.Length ? stars[i] : 0;
			LevelPerfects[i] = i < perfects.Length && perfects[i];
		}
	}

	public static void setStarData (int level, int stage, int stars, bool perfect) {
		getLevelStarData(level);
		// Only a better result counts, and the achievement gets the gain: going from 1 to 3 stars
		// adds 2.
		if (stars > LevelStars[stage]) {
			Achievement.CASE_GemsCount(stars - LevelStars[stage]);
			LevelStars[stage] = stars;
		}
		if (perfect && !LevelPerfects[stage]) {
			Achievement.CASE_PerfectCount(1);
			LevelPerfects[stage] = true;
		}
		string data = "";
		// One digit per stage with no separator, so counts must stay 0 to 9 to read back through
		// StringtoIntArray.
		foreach (int star in LevelStars) {
			data += star;
		}
		PlayerPrefs.SetString("StageStar" + GameMode + level, data);
		PlayerPrefs.SetString("StagePerfect" + GameMode + level, BoolArraytoString(LevelPerfects));
		PlayerPrefs.Save();
	}
}
