/*
 * Plays a nine-panel comic with six overlay items in four stages, Ani1 to Ani4. Ani1 to Ani3 each
 * start the next stage after their waits. Every stage raises piccount on entry, and Ani4 sets it
 * to 5 after a final 2 s wait. Start records each object's placed position and hides the panels. A
 * button release halts all tweens and coroutines, restores the current stage's objects to their
 * recorded positions, colours and unit scale, and starts the next stage. At 5 it returns to the
 * main menu.
 */
using UnityEngine;
using System.Collections;

public class ComicAnimationTED : MonoBehaviour {

	int piccount = 0;
	public GameObject[] pics = new GameObject[9];
	public GameObject[] picitems = new GameObject[6];
	private Vector3[] picspos = new Vector3[9];
	private Vector3[] picitemspos = new Vector3[6];
	
	void Start () {
		for(int i = 0; i < 9; i++){
			pics[i].SetActiveRecursively(false);
			picspos[i] = pics[i].transform.position;
		}
		for(int i = 0; i < 6; i++){
			picitemspos[i] = picitems[i].transform.position;
		}
	}
	
	public void StartAni(){
		iTween.tweens = new ArrayList();
		piccount = 0;
		StartCoroutine(Ani1());
	}
	
	public IEnumerator Ani1(){
		// Raised before the first yield, so piccount is 1 as soon as StartAni returns and a
		// release during the opening delay takes the case-1 skip.
		piccount ++;
		yield return new WaitForSeconds(0.5f);
		pics[0].SetActiveRecursively(true);
		// Moves the first child 5 units right before the parent's bounce. MoveAdd then pushes it a
		// further 5 over 1 s. The case-1 skip instead sets the child's local position to zero.
		pics[0].transform.GetChild(0).position += Vector3.right * 5f;
		// The Hash form is used so the drop from 5 units along +z can take bounce easing.
		iTween.MoveFrom (pics[0], iTween.Hash ("position",pics[0].transform.position + Vector3.forward*5f,
			                                      "time",1f,
			                                      "easetype",iTween.EaseType.bounce));
		iTween.MoveAdd(pics[0].transform.GetChild(0).gameObject,Vector3.right * 5f,1f);
		yield return new WaitForSeconds(1.5f);
		pics[1].SetActiveRecursively(true);
		pics[1].renderer.material.color = Color.white;
		iTween.ColorFrom(pics[1],iTween.Hash("a",0,"time",0.4f));
		// Slides in from 3 units left while its alpha rises from 0.
		iTween.MoveFrom(pics[1],pics[1].transform.position - Vector3.right * 3f, 0.5f);
		yield return new WaitForSeconds(0.7f);
		picitems[0].active = true;
		picitems[0].renderer.material.color = Color.white;
		iTween.ColorFrom(picitems[0],iTween.Hash("a",0,"time",0.4f));
		iTween.ScaleFrom(picitems[0],iTween.Hash("scale",picitems[0].transform.localScale * 5.0f,"time",0.4f,"easetype",iTween.EaseType.easeInQuad));
		iTween.ShakePosition(picitems[0],iTween.Hash("amount",Vector3.one * 0.3f,"time",0.2f,"delay",0.35f));
		yield return new WaitForSeconds(1f);
		
		StartCoroutine(Ani2());
	}
	
	IEnumerator Ani2(){
		piccount ++;
		pics[2].active = true;
		pics[2].renderer.material.color = Color.white;
		iTween.FadeFrom(pics[2],0,0.4f);
		// Comes in from just one unit along +z, a shorter approach than the other panels.
		iTween.MoveFrom(pics[2],pics[2].transform.position + Vector3.forward, 0.5f);
		yield return new WaitForSeconds(1f);
		picitems[1].SetActiveRecursively(true);
		// The colour is set on the first child's renderer; SetActiveRecursively has activated that
		// child too.
		picitems[1].transform.GetChild(0).gameObject.renderer.material.color = Color.white;
		iTween.ColorFrom(picitems[1],iTween.Hash("a",0,"time",0.9f));
		// The starting scale is 0.7 times picitems[0]'s local scale, not picitems[1]'s own.
		iTween.ScaleFrom(picitems[1],iTween.Hash("scale",picitems[0].transform.localScale * 0.7f,"time",0.8f,"easetype",iTween.EaseType.easeInQuad));
		iTween.ShakePosition(picitems[1],iTween.Hash("amount",Vector3.one * 0.04f,"time",1f,"delay",0.3f));
		yield return new WaitForSeconds(1f);
		pics[3].active = true;
		pics[3].renderer.material.color = Color.white;
		iTween.FadeFrom(pics[3],0,0.4f);
		iTween.MoveFrom(pics[3],pics[3].transform.position + Vector3.forward * 5, 0.5f);
		yield return new WaitForSeconds(1f);
		pics[4].active = true;
		pics[4].renderer.material.color = Color.white;
		iTween.FadeFrom(pics[4],0,0.4f);
		// Starts 10 units out, twice pics[3]'s distance, so it covers more ground in the same 0.5
		// s.
		iTween.MoveFrom(pics[4],pics[4].transform.position + Vector3.forward * 10, 0.5f);
		yield return new WaitForSeconds(1f);
		
		StartCoroutine(Ani3());
	}
	
	IEnumerator Ani3(){
		piccount ++;
		pics[5].SetActiveRecursively(true);
		pics[5].renderer.material.color = Color.white;
		iTween.ColorFrom(pics[5],iTween.Hash("a",0,"time",0.4f));
		// Accelerating easeInCubic makes the panel land hard at 0.4 s; the shake at 0.5 s follows
		// right after the landing.
		iTween.MoveFrom(pics[5],iTween.Hash("position",pics[5].transform.position + Vector3.forward * 7,"time",0.4f,"easetype",iTween.EaseType.easeInCubic));
		iTween.ShakePosition(pics[5],iTween.Hash("amount",Vector3.one * 0.15f,"time",0.1f,"delay",0.5f));
		yield return new WaitForSeconds(1.2f);
		pics[6].SetActiveRecursively(true);
		pics[6].renderer.material.color = Color.white;
		iTween.ColorFrom(pics[6],iTween.Hash("a",0,"time",0.4f));
		// Each of pics[6] and pics[7] starts from the previous panel's position, so each appears
		// to come out of the one before.
		iTween.MoveFrom(pics[6],pics[5].transform.position, 0.5f);
		yield return new WaitForSeconds(1.2f);
		pics[7].SetActiveRecursively(true);
		iTween.MoveFrom(pics[7],pics[6].transform.position,0.3f);
		yield return new WaitForSeconds(0.4f);
		picitems[2].SetActiveRecursively(true);
		// A 0.03 s shake gives a single short jolt.
		iTween.ShakePosition(picitems[2],iTween.Hash("amount",Vector3.one * 0.09f,"time",0.03f));
		yield return new WaitForSeconds(0.5f);
		
		StartCoroutine(Ani4());
	}
	
	IEnumerator Ani4(){
		piccount ++;
		pics[8].active = true;
		pics[8].renderer.material.color = Color.white;
		// Fades in from black over 1 s.
		iTween.ColorFrom(pics[8],Color.black,1f);
		yield return new WaitForSeconds(0.6f);
		// The three items fade in and grow from 0.3x scale together, each over about 1 s.
		picitems[3].active = true;
		picitems[4].active = true;
		picitems[5].active = true;
		picitems[3].renderer.material.color = Color.white;
		iTween.ColorFrom(picitems[3],iTween.Hash("a",0,"time",0.9f));
		iTween.ScaleFrom(picitems[3],iTween.Hash("scale",picitems[3].transform.localScale * 0.3f,"time",1f,"easetype",iTween.EaseType.easeInQuad));
		picitems[4].renderer.material.color = Color.white;
		iTween.ColorFrom(picitems[4],iTween.Hash("a",0,"time",0.9f));
		iTween.ScaleFrom(picitems[4],iTween.Hash("scale",picitems[4].transform.localScale * 0.3f,"time",1f,"easetype",iTween.EaseType.easeInQuad));
		picitems[5].renderer.material.color = Color.white;
		iTween.ColorFrom(picitems[5],iTween.Hash("a",0,"time",0.9f));
		iTween.ScaleFrom(picitems[5],iTween.Hash("scale",picitems[5].transform.localScale * 0.3f,"time",1f,"easetype",iTween.EaseType.easeInQuad));
		yield return new WaitForSeconds(2f);
		// Set only after the 2 s wait, so a release during that wait still takes case 4.
		piccount ++;
	}
	
	IEnumerator STOPALL(){
		yield return new WaitForSeconds(0.05f);
		Debug.Log("!!!!!!!!");
	}

	public void OnButtonRelease(){
		// Tweens are halted before the values below are restored so no running tween overwrites
		// them. Stopping coroutines keeps the interrupted stage from chaining on as well.
		iTween.Stop();
		StopAllCoroutines();
		switch(piccount){
		case 0:
			StartCoroutine(Ani1());
			break;
		case 1:
			pics[0].SetActiveRecursively(true);
			pics[1].SetActiveRecursively(true);
			pics[1].renderer.material.color = Color.white;
			pics[0].transform.position = picspos[0];	
			// The child goes back to the parent's origin rather than to where Ani1's moves would
			// have left it.
			pics[0].transform.GetChild(0).localPosition = Vector3.zero;
			pics[1].transform.position = picspos[1];
			picitems[0].active = true;
			picitems[0].renderer.material.color = Color.white;
			picitems[0].transform.localScale = Vector3.one;
			picitems[0].transform.position = picitemspos[0];
			StartCoroutine(Ani2());
			break;
		case 2:
			pics[2].SetActiveRecursively(true);
			pics[2].renderer.material.color = Color.white;
			pics[2].transform.position = picspos[2];
			pics[3].SetActiveRecursively(true);
			pics[3].renderer.material.color = Color.white;
			pics[3].transform.position = picspos[3];
			pics[4].SetActiveRecursively(true);
			pics[4].renderer.material.color = Color.white;
			pics[4].transform.position = picspos[4];
			picitems[1].SetActiveRecursively(true);
			// Like Ani2, this colours picitems[1]'s first child rather than picitems[1] itself.
			picitems[1].transform.GetChild(0).gameObject.renderer.material.color = Color.white;
			picitems[1].transform.localScale = Vector3.one;
			picitems[1].transform.position = picitemspos[1];
			StartCoroutine(Ani3());
			break;
		case 3:
			pics[5].SetActiveRecursively(true);
			pics[5].renderer.material.color = Color.white;
			pics[5].transform.position = picspos[5];
			pics[6].SetActiveRecursively(true);
			pics[6].renderer.material.color = Color.white;
			pics[6].transform.position = picspos[6];
			pics[7].SetActiveRecursively(true);
			pics[7].renderer.material.color = Color.white;
			pics[7].transform.position = picspos[7];
			picitems[2].active = true;
			picitems[2].transform.position = picitemspos[2];
			StartCoroutine(Ani4());
			break;
		case 4:
			pics[8].SetActiveRecursively(true);
			pics[8].renderer.material.color = Color.white;
			pics[8].transform.position = picspos[8];
			picitems[3].active = true;
			picitems[3].renderer.material.color = Color.white;
			picitems[3].transform.localScale = Vector3.one;
			picitems[3].transform.position = picitemspos[3];
			picitems[4].active = true;
			picitems[4].renderer.material.color = Color.white;
			picitems[4].transform.localScale = Vector3.one;
			picitems[4].transform.position = picitemspos[4];
			picitems[5].active = true;
			picitems[5].renderer.material.color = Color.white;
			picitems[5].transform.localScale = Vector3.one;
			picitems[5].transform.position = picitemspos[5];
			// Ani4, which would set piccount to 5, has been stopped, so the skip raises it here.
			piccount ++;
			break;
		case 5:
			Application.LoadLevel("MainMenu");
			WinLoseControl.showComic(2);
			MenuControl.changeMenuState(2,-1,-1);
			break;
		}
	}
}
