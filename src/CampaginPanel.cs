using UnityEngine;

/// <summary>
/// Campaign menu for choosing the difficulty and starting a stage.
/// </summary>
public class CampaginPanel : MonoBehaviour {
	
	public UILabel reward_lbl;		//reward display

	public UIToggle normal_toggle;	//game mode
	public UIToggle hard_toggle;
	public UIToggle impo_toggle;

	/// <summary>
	/// Setting a toggle's value inside setLevelUI can call setStageLevel; this flag stops that call
	/// from overwriting stage_level before the setup ends.
	/// </summary>
	bool isSet = false;	// prevent calling setStageLevel function on the start when toggle is activated first
	
	// Use this for initialization
	void Start () {
		setLevelUI ();
	}

	public void setLevelUI() {	//apply current game mode
		reward_lbl.text = Cdata.stage_reward (Cdata.stage, Cdata.stage_level).ToString("n0");
		// Levels outside 1 to 3 change no toggle.
		switch(Cdata.stage_level) {
		case 1:
			if(!normal_toggle.value) normal_toggle.value = true;
			break;
		case 2:
			if(!hard_toggle.value) hard_toggle.value = true;
			break;
		case 3:
			if(!impo_toggle.value) impo_toggle.value = true;
			break;
		}
		isSet = true;
	}

	/// <summary>
	/// Reads the chosen toggle, with normal first, into stage_level 1, 2 or 3, and shows the new
	/// reward.
	/// </summary>
	public void setStageLevel() {	//prevent calling setStageLevel function on the start when toggle is activated first
		if (!isSet)
			return;
	
		if (normal_toggle.value) {
			Cdata.stage_level = 1;
		} else if (hard_toggle.value) {
			Cdata.stage_level = 2;
		} else if (impo_toggle.value) {
			Cdata.stage_level = 3;
		}
		reward_lbl.text = Cdata.stage_reward (Cdata.stage, Cdata.stage_level).ToString("n0");
		MenuManager.instance.playNormalBtnSound ();
	}

	public void playCampaign() {	//on the campaign start
		MenuManager.instance.playNormalBtnSound();
		MenuManager.instance.open_loading_panel ();
		// The game scene uses this to tell a campaign game from a multiplayer one.
		Cdata.gameType = Cdata.GameType.Single;
		Application.LoadLevel ("game");
	}
}
