/*
 * Spins the object speed degrees per frame about z and restarts its scale tween whenever enabled.
 */
using UnityEngine;

public class GlowRoller : MonoBehaviour {
	
	public float speed = 3;
	
	void OnEnable() {
		transform.GetComponent<TweenScale>().ResetToBeginning ();
	}
	
	void LateUpdate () {
		transform.Rotate( new Vector3(0, 0, speed));
	}
}
