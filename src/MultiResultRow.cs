/*
 * Fills one scoreboard row. The reward label stays hidden from Awake until setRow is called with
 * isGameOver true.
 */
using UnityEngine;

public class MultiResultRow : MonoBehaviour {

	public UILabel rank_lbl;
	public UILabel reward_lbl;
	public UILabel crashed_lbl;
	public UILabel userName_lbl;
	public UISprite userRank_sprite;

	void Awake() {
		reward_lbl.gameObject.SetActive(false);		//hide the reward sentence because the reward is shown when game is over
	}

	public void setRow(int rank, string userName, int userRank, int crashedCnt, int reward, bool isGameOver) {
		rank_lbl.text = rank.ToString();
		userName_lbl.text = userName;
		// Sprites are named by rank number, so rank 3 needs a sprite called cls_3.
		userRank_sprite.spriteName = "cls_" + userRank;
		crashed_lbl.text = crashedCnt + " CRASHED";
		if(isGameOver) {
			reward_lbl.gameObject.SetActive(true);
			reward_lbl.text = reward.ToString("n0");
		}
	}

}
