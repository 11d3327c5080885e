using UnityEngine;

/// <summary>
/// Splash screen that moves on to the menu after 3 seconds.
/// </summary>
public class IntroManager : MonoBehaviour {

	void Awake() {
		// Set in Awake so the flag is in place before the menu scene reads it.
		Cdata.firstMenuScene = true;		//mark to start menu music
	}

	void Start () {
		Invoke ("goMenu", 3.0f);	// wait for 3 seconds
	}

	void goMenu() {
		Application.LoadLevel ("menu");
	}
}
