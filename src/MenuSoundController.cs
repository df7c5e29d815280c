/*
 * Plays the menu music on Start and plays effect clips by index through one static instance set in
 * Awake. Both obey PlayerData's on/off flags, and PlaySound does nothing while no instance has
 * woken.
 */
using UnityEngine;

public class MenuSoundController : MonoBehaviour {

	public static MenuSoundController controller;
	public AudioClip[] Sounds = new AudioClip[5];	//0:stage start 1:back 3:refuse 4:button

	void Awake () {
		controller = this;
	}

	void Start () {
		if (PlayerData.BGMenable) {
			audio.Play();
		}
	}

	public static void PlaySound (int num) {
		if (PlayerData.Effectenable && controller != null) {
			controller.audio.PlayOneShot(controller.Sounds[num]);
		}
	}
}
