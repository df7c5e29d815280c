/*
 * Plays a four-panel opening comic with five overlay items in four stages, Ani1 to Ani4. Ani1 to
 * Ani3 each start the next stage after their waits. Every stage raises piccount on entry, and Ani4
 * sets it to 5 after its last item appears. Start records each object's placed position and hides
 * the panels. A button release halts all tweens and coroutines, restores the current stage's
 * objects from those positions and starts the next stage. At 5 it leaves for the main menu or the
 * tutorial.
 */
using UnityEngine;
using System.Collections;

public class ComicAnimationOP : MonoBehaviour {

	int piccount = 0;
	public GameObject[] pics = new GameObject[4];
	public GameObject[] picitems = new GameObject[5];
	private Vector3[] picspos = new Vector3[4];
	private Vector3[] picitemspos = new Vector3[5];
	
	void Start () {
		for(int i = 0; i < 4; i++){
			pics[i].SetActiveRecursively(false);
			picspos[i] = pics[i].transform.position;
		}
		for(int i = 0; i < 5; i++){
			picitemspos[i] = picitems[i].transform.position;
		}
	}
	
	public void StartAni(){
		iTween.tweens = new ArrayList();
		piccount = 0;
		StartCoroutine(Ani1());
	}
	
	public IEnumerator Ani1(){
		piccount ++;
		yield return new WaitForSeconds(0.5f);
		pics[0].SetActiveRecursively(true);
		iTween.MoveFrom(pics[0],pics[0].transform.position + Vector3.forward * 5, 1f);
		// Six 0.4 s colour tweens start 0.5 s apart, alternating gray and white, so picitems[0]
		// flashes three times and ends white at 2.9 s. That is after the 2.5 s wait below, so the
		// last tween is still running when Ani2 begins.
		iTween.ColorTo(picitems[0],iTween.Hash("color",Color.gray,"time",0.4f,"delay",0f));
		iTween.ColorTo(picitems[0],iTween.Hash("color",Color.white,"time",0.4f,"delay",0.5f));
		iTween.ColorTo(picitems[0],iTween.Hash("color",Color.gray,"time",0.4f,"delay",1f));
		iTween.ColorTo(picitems[0],iTween.Hash("color",Color.white,"time",0.4f,"delay",1.5f));
		iTween.ColorTo(picitems[0],iTween.Hash("color",Color.gray,"time",0.4f,"delay",2f));
		iTween.ColorTo(picitems[0],iTween.Hash("color",Color.white,"time",0.4f,"delay",2.5f));
		yield return new WaitForSeconds(2.5f);
		
		StartCoroutine(Ani2());
	}
	
	IEnumerator Ani2(){
		piccount ++;
		pics[1].active = true;
		// Shifts pics[1] 10 units right and then tweens it 6.3 back, leaving it 3.7 right of its
		// placed spot. The later MoveTo of 3.7 brings it home: with a placed x of 0, the panel
		// goes to 10, then 3.7, then 0.
		pics[1].transform.position += Vector3.right * 10f;
		iTween.MoveTo(pics[1], pics[1].transform.position -  Vector3.right * 6.3f, 0.5f);
		yield return new WaitForSeconds(1f);
		iTween.Pause();
		picitems[1].active = true;
		picitems[1].renderer.material.color = Color.white;
		iTween.ColorFrom(picitems[1],iTween.Hash("a",0,"time",0.4f));
		iTween.ScaleFrom(picitems[1],iTween.Hash("scale",picitems[1].transform.localScale * 5.0f,"time",0.4f,"easetype",iTween.EaseType.easeInQuad));
		iTween.ShakePosition(picitems[1],iTween.Hash("amount",Vector3.one * 0.3f,"time",0.2f,"delay",0.35f));
		yield return new WaitForSeconds(1f);
		// Uses the panel's current position, 3.7 right of its placed spot after the first slide,
		// so the 3.7 move ends at the recorded position.
		iTween.MoveTo(pics[1], pics[1].transform.position -  Vector3.right * 3.7f, 0.5f);
		yield return new WaitForSeconds(1f);
		picitems[2].active = true;
		picitems[2].renderer.material.color = Color.white;
		iTween.ColorFrom(picitems[2],iTween.Hash("a",0,"time",0.4f));
		iTween.ScaleFrom(picitems[2],iTween.Hash("scale",picitems[2].transform.localScale * 5.0f,"time",0.4f,"easetype",iTween.EaseType.easeInQuad));
		iTween.ShakePosition(picitems[2],iTween.Hash("amount",Vector3.one * 0.3f,"time",0.2f,"delay",0.35f));
		yield return new WaitForSeconds(1f);
		
		StartCoroutine(Ani3());
	}
	
	IEnumerator Ani3(){
		piccount ++;
		pics[2].SetActiveRecursively(true);
		pics[2].renderer.material.color = Color.white;
		// Fades in from transparent black over 2 s while sliding from pics[1]'s position over 1 s;
		// the 3 s wait covers both.
		iTween.ColorFrom(pics[2],iTween.Hash("r",0,"g",0,"b",0,"a",0,"time",2));
		iTween.MoveFrom(pics[2],pics[1].transform.position, 1f);
		yield return new WaitForSeconds(3f);
		
		StartCoroutine(Ani4());
	}
	
	IEnumerator Ani4(){
		piccount ++;
		pics[3].active = true;
		iTween.MoveFrom(pics[3],pics[3].transform.position + Vector3.right * 10, 1f);
		yield return new WaitForSeconds(1.5f);
		// The shake starts 0.9 s after the panel arrives and lasts 2 s.
		iTween.ShakePosition(pics[3],iTween.Hash("amount",Vector3.one * 0.02f,"time",2f,"delay",0.9f));
		picitems[3].active = true;
		picitems[3].renderer.material.color = Color.white;
		iTween.ColorFrom(picitems[3],iTween.Hash("a",0f,"time",2.2f));
		// Drifts in from 2 units right over 3 s while fading in over 2.2 s; the 3.5 s wait lets
		// both finish before the last item shows.
		iTween.MoveFrom(picitems[3],picitems[3].transform.position + Vector3.right * 2f, 3f);
		yield return new WaitForSeconds(3.5f);
		picitems[4].renderer.material.color = Color.white;
		picitems[4].active = true;
		// Loops as a blink until iTween.Stop halts it.
		iTween.ColorTo(picitems[4],iTween.Hash("a",0,"time",0.5f,"looptype",iTween.LoopType.pingPong));
		piccount ++;
	}
	
	IEnumerator STOPALL(){
		yield return new WaitForSeconds(0.05f);
		Debug.Log("!!!!!!!!");
	}

	public void OnButtonRelease(){
		iTween.Stop();
		StopAllCoroutines();
		switch(piccount){
		case 0:
			StartCoroutine(Ani1());
			break;
		case 1:
			pics[0].SetActiveRecursively(true);		
			pics[0].transform.position = picspos[0];
			// White is the colour picitems[0]'s final flash ends on.
			picitems[0].renderer.material.color = Color.white;
			StartCoroutine(Ani2());
			break;
		case 2:
			pics[1].SetActiveRecursively(true);		
			// Ani2 moved pics[1] away from its recorded position before tweening it back, so the
			// recorded position is where it ends.
			pics[1].transform.position = picspos[1];
			picitems[1].renderer.material.color = Color.white;
			picitems[1].transform.localScale = Vector3.one;
			picitems[1].transform.position = picitemspos[1];
			picitems[2].renderer.material.color = Color.white;
			picitems[2].transform.localScale = Vector3.one;
			picitems[2].transform.position = picitemspos[2];
			StartCoroutine(Ani3());
			break;
		case 3:
			pics[2].SetActiveRecursively(true);
			pics[2].renderer.material.color = Color.white;
			pics[2].transform.position = picspos[2];
			StartCoroutine(Ani4());
			break;
		case 4:
			pics[3].SetActiveRecursively(true);
			pics[3].transform.position = picspos[3];
			picitems[3].renderer.material.color = Color.white;
			picitems[3].transform.position = picitemspos[3];
			picitems[4].renderer.material.color = Color.white;
			picitems[4].transform.position = picitemspos[4];
			// Ani4, which would set piccount to 5, has been stopped, so the skip raises it here.
			piccount ++;
			break;
		case 5:
			// Goes to the main menu only when MenuControl.getTotalNow() returns exactly 49; any
			// other value hands off to WinLoseControl.setTutorial().
			if(MenuControl.getTotalNow() == 49){
				Application.LoadLevel("MainMenu");
				MenuControl.changeMenuState(2,-1,-1);	
			}else{
				WinLoseControl.setTutorial();
			}
			break;
		}
	}
}
