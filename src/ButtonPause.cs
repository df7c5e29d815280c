/*
 * Pause button that fades game audio out when pausing and restores it when resuming. Release does
 * nothing unless a game is running and not over.
 */
using UnityEngine;
using System.Collections;

public class ButtonPause : MonoBehaviour {

	public void OnButtonPress()
	{
		if(PlayerData.Effectenable)
		{
			audio.Play();
		}

	}

	public IEnumerator SoundControl(bool enable)
	{
		float volume=0;

		if(enable)
		{
			MapData.Background.audio.Pause();
			MapData.Background.transform.GetChild(0).audio.Pause();
			volume=1.0f;

			// The volume drops by 3 per second from 1, so the fade-out lasts about a third of a
			// second.
			while (volume > 0.0f)
			{
				volume -= Time.deltaTime*3;
				AudioListener.volume = volume;
				yield return new WaitForEndOfFrame();
			}
			AudioListener.volume = 0;
		}
		else
		{
			if(PlayerData.BGMenable)
			{
				// On resume, the main track plays only after the timer passes TimerTrigger1 plus
				// 1; before that the child track plays.
				if(StateControl.Timer>StateControl.TimerTrigger1+1)
				{
					MapData.Background.audio.Play();
				}
				else
				{
					MapData.Background.transform.GetChild(0).audio.Play();
				}
			}
			AudioListener.volume = 1.0f;
			Debug.Log("SoundControl = "+AudioListener.volume);
		}
	}

	public void OnButtonHold()
	{
		
	}
	public void OnButtonRelease()
	{
		if( !StateControl.isGameStart||StateControl.isGameOver){
			return;}
		
		StateControl.isGamePause=!StateControl.isGamePause;


		// Stopping the running fade first keeps a late fade-out step from overwriting the volume
		// that a resume sets.
		StopAllCoroutines();
		StartCoroutine(SoundControl(StateControl.isGamePause));

		
		WinLoseControl.setPause(StateControl.isGamePause);
	}
}
