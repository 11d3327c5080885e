/*
 * Logs names of colliding or triggering objects; entering a trigger slows game time to 0.2.
 */
using UnityEngine;

public class TriggerChecker : MonoBehaviour {
	void OnTriggerEnter(Collider col){
		Debug.Log (col.name);
		Time.timeScale = 0.2f;
	}

	void OnCollisionEnter(Collision col){
		Debug.Log (col.transform.name);
	}
}
