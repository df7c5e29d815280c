/*
 * Shows slogan lines one at a time in a loop: each line slides in to CenterX, holds, then slides
 * out to EndX before the next begins.
 */
using UnityEngine;
using System.Collections;

public class SloganManager : MonoBehaviour
{
	//文字の設定
	public string[] slogan = new string[]{
		"Keep Your Journey now!", 
		"Desert, Snow Hill, Canyon, Swamp...",
		"More Surprise Are Waiting ~",
		"And Melo Need More Gems ..."
	};
	public float MoveTime = 0.5f;	//移動時間
	public float WaitTime = 3.0f;	//ストップ時間
	public float StartX = 0.05f;	//画面外左X座標
	public float CenterX = 0.2f;	//画面中央X座標
	public float EndX = 0.35f;		//画面外右X座標

	/// <summary>
	/// Rescales the offset from viewport center 0.5 by default size over current size; e.g. x 0.7
	/// with default width 960 on a 1920 screen gives 0.5 + 0.2 * 0.5 = 0.6.
	/// </summary>
	void Start ()
	{
		// スクリーン解像度に追従するように座標を補正
		transform.position = new Vector3(0.5f - (0.5f - transform.position.x) * PlayerData.DefaultScreenSize.x / PlayerData.ScreenWidth, 
				0.5f - (0.5f - transform.position.y) * PlayerData.DefaultScreenSize.y / PlayerData.ScreenHeight, transform.position.z);

		//コルーチンをスタートさせる
		StartCoroutine(RunSlogan());
	}
	
	//コルーチンの作成
	public IEnumerator RunSlogan()
	{
		yield return new WaitForSeconds(0.1f);

		//配列の数値
		int sloganNum = 0;
		while(true) {
			//左端に現在の配列番号の文字を設置
			guiText.text = slogan[sloganNum];
		
			//テキスト配列番号を次の配列値を格納
			sloganNum++;
			// Wrapping to 0 makes the slogans repeat from the first.
			if (sloganNum >= slogan.Length) {
				sloganNum = 0;
			}
		
			transform.localPosition = new Vector3(StartX, transform.localPosition.y, 0);
		
			//移動
			iTween.MoveTo(gameObject, iTween.Hash("x",CenterX,"time", MoveTime));
		
			//待ち時間
			yield return new WaitForSeconds(MoveTime + WaitTime);//文字の長さ・スタート位置・終了位置によって調整くさず

			Debug.Log ("TEST");

			// Starts only after the entry move and hold time have both elapsed.
			iTween.MoveTo(gameObject, iTween.Hash("x",EndX,"time",MoveTime));

			//通過してから次を呼ぶ感覚
			yield return new WaitForSeconds(MoveTime + 0.2f);
		}
	}
}
