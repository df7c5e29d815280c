/*
 * Plays an eight-panel comic in four stages, Ani1 to Ani4. Ani1 to Ani3 each start the next stage
 * once their waits end. Every stage raises piccount on entry, so piccount names the stage in
 * progress, and Ani4 sets it to 5 after showing its last item. Start records each object's placed
 * position and hides the panels, so it must run before StartAni. A button release skips ahead: it
 * halts the current stage, snaps that stage's objects to their final state and starts the next
 * stage. At 5 it leaves the comic.
 */
using UnityEngine;
using System.Collections;

public class ComicAnimationED : MonoBehaviour {

	int piccount = 0;
	public GameObject[] pics = new GameObject[8];
	public GameObject[] picitems = new GameObject[3];
	private Vector3[] picspos = new Vector3[8];
	private Vector3[] picitemspos = new Vector3[3];
	
	void Start () {
		for(int i = 0; i < 8; i++){
			pics[i].SetActiveRecursively(false);
			picspos[i] = pics[i].transform.position;
		}
		for(int i = 0; i < 3; i++){
			picitemspos[i] = picitems[i].transform.position;
		}
	}
	
	public void StartAni(){
		// Gives iTween a new, empty tween list before the first stage begins.
		iTween.tweens = new ArrayList();
		piccount = 0;
		StartCoroutine(Ani1());
	}
	
	public IEnumerator Ani1(){
		// Raised before the first yield: StartCoroutine runs synchronously up to that yield, so
		// piccount is already 1 when StartAni returns, and a release during the 0.5 s delay takes
		// the case-1 skip.
		piccount ++;
		yield return new WaitForSeconds(0.5f);
		pics[0].SetActiveRecursively(true);
		// MoveFrom treats the current, placed position as the destination and slides the panel in
		// from 5 units along +z; the positions recorded in Start are these destinations.
		iTween.MoveFrom(pics[0],pics[0].transform.position + Vector3.forward * 5, 0.5f);
		yield return new WaitForSeconds(1f);
		pics[1].SetActiveRecursively(true);
		iTween.MoveFrom(pics[1],pics[1].transform.position + Vector3.forward * 5, 0.5f);
		yield return new WaitForSeconds(1f);
		pics[2].SetActiveRecursively(true);
		iTween.MoveFrom(pics[2],pics[2].transform.position + Vector3.forward * 5, 0.5f);
		yield return new WaitForSeconds(1f);
		
		StartCoroutine(Ani2());
	}
	
	IEnumerator Ani2(){
		piccount ++;
		pics[3].active = true;
		pics[3].renderer.material.color = Color.white;
		iTween.FadeFrom(pics[3],0,0.4f);
		// pics[3] starts its slide from wherever pics[0] sits now, so it appears to come out of
		// the first panel.
		iTween.MoveFrom(pics[3],pics[0].transform.position,0.5f);
		yield return new WaitForSeconds(1f);
		pics[4].active = true;
		pics[4].renderer.material.color = Color.white;
		iTween.FadeFrom(pics[4],0,0.6f);
		yield return new WaitForSeconds(1f);
		picitems[0].active = true;
		picitems[0].renderer.material.color = Color.white;
		// The item pops in: alpha rises from 0 and scale shrinks from 5x over 0.4 s, and the shake
		// begins at 0.35 s, just before the pop ends.
		iTween.ColorFrom(picitems[0],iTween.Hash("a",0,"time",0.4f));
		iTween.ScaleFrom(picitems[0],iTween.Hash("scale",picitems[0].transform.localScale * 5.0f,"time",0.4f,"easetype",iTween.EaseType.easeInQuad));
		iTween.ShakePosition(picitems[0],iTween.Hash("amount",Vector3.one * 0.3f,"time",0.2f,"delay",0.35f));
		yield return new WaitForSeconds(1.2f);
		
		StartCoroutine(Ani3());
	}
	
	IEnumerator Ani3(){
		piccount ++;
		pics[5].SetActiveRecursively(true);
		pics[5].renderer.material.color = Color.white;
		iTween.ColorFrom(pics[5],iTween.Hash("a",0,"time",0.4f));
		iTween.MoveFrom(pics[5],pics[5].transform.position + Vector3.forward * 4, 0.5f);
		yield return new WaitForSeconds(1.5f);
		pics[6].SetActiveRecursively(true);
		pics[6].renderer.material.color = Color.white;
		iTween.ColorFrom(pics[6],iTween.Hash("a",0,"time",0.4f));
		iTween.MoveFrom(pics[6],pics[6].transform.position + Vector3.forward * 4, 0.5f);
		yield return new WaitForSeconds(1.5f);
		
		StartCoroutine(Ani4());
	}
	
	IEnumerator Ani4(){
		piccount ++;
		pics[7].active = true;
		pics[7].renderer.material.color = Color.white;
		iTween.ColorFrom(pics[7],iTween.Hash("a",0,"time",0.4f));
		iTween.MoveFrom(pics[7],pics[7].transform.position + Vector3.forward * 5, 1f);
		yield return new WaitForSeconds(1.3f);
		picitems[1].active = true;
		picitems[1].renderer.material.color = Color.white;
		iTween.ColorFrom(picitems[1],iTween.Hash("a",0,"time",0.9f));
		// The starting scale is 0.3 times picitems[0]'s local scale, not picitems[1]'s own.
		iTween.ScaleFrom(picitems[1],iTween.Hash("scale",picitems[0].transform.localScale * 0.3f,"time",1f,"easetype",iTween.EaseType.easeInQuad));
		iTween.ShakePosition(picitems[1],iTween.Hash("amount",Vector3.one * 0.07f,"time",1.3f,"delay",0.1f));
		yield return new WaitForSeconds(2f);
		picitems[2].active = true;
		picitems[2].renderer.material.color = Color.white;
		// The pingPong loop keeps picitems[2] blinking between opaque and transparent until
		// iTween.Stop halts it.
		iTween.ColorTo(picitems[2],iTween.Hash("a",0,"time",0.5f,"looptype",iTween.LoopType.pingPong));
		piccount ++;
	}
	
	IEnumerator STOPALL(){
		yield return new WaitForSeconds(0.05f);
		Debug.Log("!!!!!!!!");
	}

	public void OnButtonRelease(){
		// Tweens are halted first so that the positions, scales and colours set below are not
		// overwritten by a tween still running. Stopping coroutines keeps the interrupted stage
		// from also starting the next one.
		iTween.Stop();
		StopAllCoroutines();
		// Example: a release while Ani2 runs (piccount 2) restores pics[3], pics[4] and
		// picitems[0], then starts Ani3, which raises piccount to 3.
		switch(piccount){
		case 0:
			StartCoroutine(Ani1());
			break;
		case 1:
			pics[0].SetActiveRecursively(true);
			pics[1].SetActiveRecursively(true);
			pics[2].SetActiveRecursively(true);
			// A halted MoveFrom leaves a panel partway along its path, so each panel is put back
			// at the position recorded in Start.
			pics[0].transform.position = picspos[0];	
			pics[1].transform.position = picspos[1];
			pics[2].transform.position = picspos[2];
			StartCoroutine(Ani2());
			break;
		case 2:
			pics[3].SetActiveRecursively(true);
			pics[3].renderer.material.color = Color.white;
			pics[3].transform.position = picspos[3];
			pics[4].SetActiveRecursively(true);
			pics[4].renderer.material.color = Color.white;
			pics[4].transform.position = picspos[4];
			picitems[0].active = true;
			picitems[0].renderer.material.color = Color.white;
			// Sets the item to unit scale, undoing a ScaleFrom halted midway.
			picitems[0].transform.localScale = Vector3.one;
			picitems[0].transform.position = picitemspos[0];
			StartCoroutine(Ani3());
			break;
		case 3:
			pics[5].SetActiveRecursively(true);
			pics[5].transform.position = picspos[5];
			pics[6].SetActiveRecursively(true);
			pics[6].transform.position = picspos[6];
			StartCoroutine(Ani4());
			break;
		case 4:
			pics[7].SetActiveRecursively(true);
			pics[7].renderer.material.color = Color.white;
			pics[7].transform.position = picspos[7];
			picitems[1].active = true;
			picitems[1].renderer.material.color = Color.white;
			picitems[1].transform.localScale = Vector3.one;
			picitems[1].transform.position = picitemspos[1];
			picitems[2].renderer.material.color = Color.white;
			picitems[2].active = true;
			// Ani4, which would set piccount to 5, has just been stopped, so the skip raises it
			// here and the next release takes case 5.
			piccount ++;
			break;
		case 5:
			// When MenuControl.LevelMax is 5 or less the comic returns to the main menu. Otherwise
			// it selects level 5, stage 0, loads that level's star data and the stage's map data,
			// and runs the main camera's MapMovement.SetMapData as a coroutine on this component.
			if(MenuControl.LevelMax <= 5){
			WinLoseControl.showComic(2);
				Application.LoadLevel("MainMenu");
				MenuControl.changeMenuState(2,-1,-1);
			}else{
				MenuControl.LevelNow = 5;
				MenuControl.StageNow = 0;
				MenuControl.getLevelStarData(MenuControl.LevelNow);
				WinLoseControl.showComic(2);
				MapData.LOADMapData(MenuControl.StageNow);
				StartCoroutine(Camera.main.GetComponent<MapMovement>().SetMapData());
			}
			break;
		}
	}
	
}
