/*
 * Turns vertical drags on this UI object into down or up steering and stops on release. Drags
 * under 2 units are ignored.
 */
using UnityEngine;

public class DrageEventHandler : MonoBehaviour {

	void OnDrag(Vector2 delta) {
		float val = delta.y;
		if(Mathf.Abs(val) < 2) {
			return;
		}
		if(val > 0) {
			GameManager.instnace.makeDown();
		} else if(val < 0) {
			GameManager.instnace.makeUp();
		}
	}

	void OnPress(bool isDown) {
		if(!isDown) {
			GameManager.instnace.makeStop();
		}
	}
}
