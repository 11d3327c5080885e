/*
 * Fills the campaign end screen. It replaces the bgm clip with a one-shot win or fail sound,
 * writes the coins and time to labels, adds kills and coins to Cdata, and unlocks the next stage
 * on a first clear. Close and retry show the loading panel before reloading a scene.
 */
using UnityEngine;

public class CampaignResultPanel : MonoBehaviour {

	public UILabel title_lbl;
	public UILabel gold_lbl;
	public UILabel silver_lbl;
	public UILabel reward_lbl;
	public UILabel time_lbl;
	public UISprite reward_sprite;

	public void campaignResultSet(bool isComplete, int _gold, int _silver, int _destroy_enermy, Cdata.CoinType rewardCoinType, int _reward, int _sec) {
		AudioSource bgm = GameObject.Find("Main Camera/bgm").GetComponent<AudioSource>();
		AudioClip bgmClip;
		if (isComplete) {
			title_lbl.text = Lang.missionComplete;
			bgmClip = Resources.Load("Sound/mission_complete") as AudioClip;
		} else {
			title_lbl.text = Lang.missionFailed;
			bgmClip = Resources.Load("Sound/mission_fail") as AudioClip;
		}
		bgm.Stop ();
		bgm.clip = bgmClip;
		bgm.loop = false;
		bgm.Play ();

		gold_lbl.text = _gold.ToString("n0");
		silver_lbl.text = _silver.ToString("n0");
		if(rewardCoinType == Cdata.CoinType.gold) {
			reward_sprite.spriteName = "coin_gold";
		} else {
			reward_sprite.spriteName = "coin_silver";
		}
		reward_lbl.text = _reward.ToString("n0");
		// The integer _sec is split into zero-padded minutes and seconds, so 125 gives "02:05".
		time_lbl.text = Mathf.FloorToInt(_sec / 60).ToString().PadLeft(2, '0') + ":" + (_sec % 60).ToString().PadLeft(2, '0');

		Cdata.crashedPlaneCounter += _destroy_enermy;		//save user data
		Cdata.gold += _gold;
		Cdata.silver += _silver;
		// The reward goes to the gold or silver pool that matches its coin type, on top of the
		// coins already picked up.
		if(rewardCoinType == Cdata.CoinType.gold) {
			Cdata.gold += _reward;
		} else if(rewardCoinType == Cdata.CoinType.silver) {
			Cdata.silver += _reward;
		}

		// Only clearing the newest open stage unlocks another. Stage 12 is the last, so clearing
		// it leaves progress unchanged.
		if (isComplete && Cdata.stage == Cdata.opened_stage) {		//check stage progress
			if (Cdata.stage < 12) {
				Cdata.opened_stage = Cdata.stage + 1;
				Cdata.stage = Cdata.opened_stage;
			}
		}
	}

	public void touchClose() {
		GameManager.instnace.loading_panel.alpha = 1;
		Application.LoadLevel ("menu");
	}

	public void touchRetry() {
		GameManager.instnace.loading_panel.alpha = 1;
		Application.LoadLevel ("game");
	}
}
