/*
 * Draws a Close button at rect; clicking it quits the application.
 */
using UnityEngine;

public class CloseButton : MonoBehaviour {
public Rect rect;

	// Use this for initialization
	void Start () {
	}

	void OnGUI () {
    if(GUI.Button(rect, "Close")) {
        Application.Quit();
    }
	}
}
