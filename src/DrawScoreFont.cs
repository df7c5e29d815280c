/*
 * Draws integers in the world as one glyph object per digit, cloned from numFont by digit value
 * and parented under AllFont so that CleanFont can remove the whole display at once. The plain
 * overloads place every digit in one call. The coroutine overloads place one digit per delay and
 * stop early once WinLoseControl.isScoring turns false. Each glyph is rotated 180 degrees about Y,
 * scaled to FontScale and spaced FontWidth from its neighbour.
 */
using UnityEngine;
using System.Collections;

public class DrawScoreFont : MonoBehaviour {
	public GameObject AllFont; 
	/// <summary>
	/// Glyph prefabs indexed by digit value 0 to 9; slot 10 holds the extra glyph that DrawOther
	/// places.
	/// </summary>
	public GameObject[] numFont = new GameObject[11] ;
	public Vector3 FontScale = new Vector3(0.4f,0.4f,0.4f);
	public float FontWidth = 0.5f;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void DrawOther(Vector3 pos){
		GameObject aTemp = (GameObject)Instantiate(numFont[10] , pos , Quaternion.Euler(0 , 180 , 0));
		aTemp.transform.localScale = FontScale;
		aTemp.transform.parent = AllFont.transform;
	}

	public void DrawNum(int num , Vector3 pos, bool AlignRight){
		DrawNum(num, pos.x , pos.y , pos.z, AlignRight);
	} 

	public void DrawNum(int num , float x , float y , float z, bool AlignRight){
		// Zero is handled first because both digit loops below draw nothing when num is 0.
		if(num == 0){
			GameObject aTemp = (GameObject)Instantiate(numFont[num] , new Vector3(x,y,z) , Quaternion.Euler(0 , 180 , 0));
			aTemp.transform.localScale = FontScale;
			aTemp.transform.parent = AllFont.transform;
			return;
		}
		// Right alignment peels digits off the low end, so x marks the last digit: 472 puts 2 at
		// x, 7 at x-FontWidth and 4 at x-2*FontWidth.
		if(AlignRight){
			while(num > 0){
				int font = num % 10;
				GameObject aTemp = (GameObject)Instantiate(numFont[font] , new Vector3(x,y,z) , Quaternion.Euler(0 , 180 , 0));
				aTemp.transform.localScale = FontScale;
				aTemp.transform.parent = AllFont.transform;
				num /= 10;
				x -= FontWidth;
			}
		}else{
			//抓大於1(數字位數)
			int temp = 1;
			while(num >= temp){
				temp *= 10;
			}
			
			//由大至小輸出
			int font = -1;
			// temp starts as the smallest power of ten above num (1000 for 472); each pass strips
			// the leading digit, giving 4, 7 and 2 drawn rightward from x.
			while(temp > 1){
				temp /= 10;
				font = num / temp;
				num -= font * temp;
				GameObject aTemp = (GameObject)Instantiate(numFont[font] , new Vector3(x,y,z) , Quaternion.Euler(0 , 180 , 0));
				aTemp.transform.localScale = FontScale;
				aTemp.transform.parent = AllFont.transform;
				x += FontWidth;
			}
		}
	}
	
		
	
	public IEnumerator DrawNum(int num , Vector3 pos, float delay , bool BigtoSmall){
		yield return StartCoroutine(DrawNum(num , pos.x , pos.y , pos.z, delay , BigtoSmall));
	}
	
	public IEnumerator DrawNum(int num , float x , float y , float z, float delay , bool BigtoSmall){
		// When BigtoSmall is false, only this zero case draws anything.
		if(num == 0){
			GameObject aTemp = (GameObject)Instantiate(numFont[num] , new Vector3(x,y,z) , Quaternion.Euler(0 , 180 , 0));
			aTemp.transform.localScale = FontScale;
			aTemp.transform.parent = AllFont.transform;
			yield return 0;
		}
		
		if(BigtoSmall){
			//抓大於1(數字位數)
			int temp = 1;
			while(num >= temp){
				temp *= 10;
			}
			
			//由大至小輸出
			int font = -1;
			while(temp > 1 && WinLoseControl.isScoring){
				temp /= 10;
				font = num / temp;
				num -= font * temp;
				GameObject aTemp = (GameObject)Instantiate(numFont[font] , new Vector3(x,y,z) , Quaternion.Euler(0 , 180 , 0));
				aTemp.transform.localScale = FontScale;
				aTemp.transform.parent = AllFont.transform;
				x += FontWidth;
				yield return new WaitForSeconds(delay);
			}
		}
	}
	
	public IEnumerator DrawCountNum(int num , Vector3 pos, float delay){
		yield return StartCoroutine(DrawCountNum(num , pos.x , pos.y , pos.z, delay));
	}
	
	/// <summary>
	/// Animates a counter: for each digit from the lowest up, glyphs 0 up to that digit replace one
	/// another at one spot, then the spot moves FontWidth left.
	/// </summary>
	public IEnumerator DrawCountNum(int num , float x , float y , float z, float delay){
		if(num == 0){
			GameObject aTemp = (GameObject)Instantiate(numFont[num] , new Vector3(x,y,z) , Quaternion.Euler(0 , 180 , 0));
			aTemp.transform.localScale = FontScale;
			aTemp.transform.parent = AllFont.transform;
			yield break;
		}
		
		// temp stays 10, so the loop runs while digits remain: 305 rolls 0 to 5 at x, shows 0 at
		// x-FontWidth, then rolls 0 to 3 at x-2*FontWidth.
		int temp = 10 ;
		do{
			int font = 0; 
			int target = num % temp;
			GameObject aTemp = null ;
			while(font <= target && WinLoseControl.isScoring){
				if(aTemp != null){
					DestroyImmediate(aTemp);
				}
				aTemp = (GameObject)Instantiate(numFont[font] , new Vector3(x,y,z) , Quaternion.Euler(0 , 180 , 0));
				aTemp.transform.localScale = FontScale;
				aTemp.transform.parent = AllFont.transform;
				font++;
				yield return new WaitForSeconds(delay);
			}
			num /= 10;
			x -= FontWidth;
		}while(temp <= num*10 && WinLoseControl.isScoring);
	}
	
	public void CleanFont(){
		foreach(Transform aTest in AllFont.transform) {
			Destroy(aTest.gameObject);
		}
	}

}
