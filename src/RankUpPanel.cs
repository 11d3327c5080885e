/*
 * Shows a rank-up notice with the new rank's badge and silver reward; Cdata changes only when
 * closeRankUp runs.
 */
using UnityEngine;

public class RankUpPanel : MonoBehaviour {
	public UISprite rank_sprite;
	public UILabel rankReward_lbl;
	
	int rank;
	int reward;
	UIPanel panel;
	
	void Awake(){
		panel = GetComponent<UIPanel>();
	}
	
	public void setRankUp(int _rank){
		panel.alpha = 1f;
		MenuManager.instance.makeSound(SoundData.MenuSFX.RankUp);
		
		rank = _rank;
		reward = Cdata.userRankReward(rank);
		
		
		rank_sprite.spriteName = "cls_"+rank;
		rankReward_lbl.text = reward.ToString("n0");
	}
	
	public void closeRankUp(){
		MenuManager.instance.playNormalBtnSound();
		
		// The new rank and silver are applied only on close, after which the coin labels are
		// refreshed.
		Cdata.userRank = rank;
		Cdata.silver += reward;
		MenuManager.instance.refreshCoinUI();
		
		panel.alpha = 0f;
	}
	
	
}
