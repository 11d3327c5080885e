/*
 * Shows one campaign stage button as locked or open by comparing its GameObject name, parsed as
 * the stage number, with Cdata.opened_stage; picking an open one makes it the current stage.
 */
using UnityEngine;

public class CampaginLevel : MonoBehaviour {

	public GameObject lock_gm;
	public GameObject open_gm;

	// Use this for initialization
	void Start () {
		int stage = int.Parse(name);
		transform.GetComponentInChildren<UILabel> ().text = name;
		UIToggle toggle = GetComponent<UIToggle> ();
		if (stage <= Cdata.opened_stage) {
			lock_gm.SetActive (false);
			open_gm.SetActive (true);
			toggle.enabled = true;
			if(Cdata.stage == stage) {
				toggle.value = true;
			} else {
				toggle.value = false;
			}
		} else {
			lock_gm.SetActive (true);
			open_gm.SetActive (false);
			toggle.enabled = false;
		}
	}
	
	public void play() {
		int stage = int.Parse(name);
		// This rejects locked stages even if the toggle still fires; for example, stage 5 with
		// opened_stage 4 does nothing.
		if (stage > Cdata.opened_stage) return;

		Cdata.stage = stage;
		FindObjectOfType<CampaginPanel>().setLevelUI();
		MenuManager.instance.playNormalBtnSound();
	}
}
