/*
 * Sets the text of a UILabel on the same object at Start to a localized string taken from Lang,
 * chosen by the public comment field. Each case of the switch copies the matching Lang string; an
 * unmatched value leaves str null, so the label keeps its existing text. Objects without a UILabel
 * are left alone.
 */
using UnityEngine;

public class LabelLanguageConverter : MonoBehaviour {
	/// <summary>
	/// Public, so it is serialized and set per label on the object; its value selects which Lang
	/// string this label shows.
	/// </summary>
	public Lang.Comment comment;

	/// <summary>
	/// Runs once at Start; changing comment or the Lang strings afterwards does not update the
	/// label.
	/// </summary>
	void Start () {
		// Unity's implicit bool conversion on the component makes this false when no UILabel is
		// attached, skipping all work.
		if(GetComponent<UILabel>()){
		// Stays null unless a case below matches, which is what the null check at the end relies
		// on.
		string str = null;
		// Each case reads the Lang member whose name matches the enum member, so adding a
		// Lang.Comment value needs a matching case here or the label is left unchanged.
		switch(comment){
		case Lang.Comment.roomName:
			str = Lang.roomName;
			break;
		case Lang.Comment.userName:
			str = Lang.userName;
			break;
		case Lang.Comment.hangar:
			str = Lang.hangar;
			break;
		case Lang.Comment.shop:
			str = Lang.shop;
			break;
		case Lang.Comment.campaign:
			str = Lang.campaign;
			break;
		case Lang.Comment.multi:
			str = Lang.multi;
			break;
		case Lang.Comment.bombShop:
			str = Lang.bombShop;
			break;
		case Lang.Comment.normal:
			str = Lang.normal;
			break;
		case Lang.Comment.hard:
			str = Lang.hard;
			break;
		case Lang.Comment.impossible:
			str = Lang.impossible;
			break;
		// Lang.reward is the same string ADHandler uses as the title of its coin reward message.
		case Lang.Comment.reward:
			str = Lang.reward;
			break;
		case Lang.Comment.retry:
			str = Lang.retry;
			break;  
		case Lang.Comment.missionComplete:
			str = Lang.missionComplete;
			break;
		case Lang.Comment.missionFailed:
			str = Lang.missionFailed;
			break;
		case Lang.Comment.play:
			str = Lang.play;
			break;
		case Lang.Comment.create:
			str = Lang.create;
			break;
		case Lang.Comment.multiRoom:
			str = Lang.multiRoom;
			break;
		case Lang.Comment.result:
			str = Lang.result;
			break;
		case Lang.Comment.red:
			str = Lang.red;
			break;
		case Lang.Comment.blue:
			str = Lang.blue;
			break;
		case Lang.Comment.timer:
			str = Lang.timer;
			break;
		case Lang.Comment.playerCount:
			str = Lang.playerCount;
			break;
		case Lang.Comment.freeCoin:
			str = Lang.freeCoin;
			break;
		case Lang.Comment.weight:
			str = Lang.weight;
			break;
		case Lang.Comment.muzzle:
			str = Lang.muzzle;
			break;
		case Lang.Comment.coolTime:
			str = Lang.coolTime;
			break;
		case Lang.Comment.bombDamage:
			str = Lang.bombDamage;
			break;
		case Lang.Comment.hp:
			str = Lang.hp;
			break;
		case Lang.Comment.altitude:
			str = Lang.altitude;
			break;
		case Lang.Comment.gunDamage:
			str = Lang.gunDamage;
			break;
		case Lang.Comment.speed:
			str = Lang.speed;
			break;
		case Lang.Comment.turnSpeed:
			str = Lang.turnSpeed;
			break;
		case Lang.Comment.maxBomb:
			str = Lang.maxBomb;
			break;
		case Lang.Comment.reinforce:
			str = Lang.reinforce;
			break;
		case Lang.Comment.upgrade:
			str = Lang.upgrade;
			break;
		case Lang.Comment.doPurchase:
			str = Lang.doPurchase;
			break;
		case Lang.Comment.notEnoughGold:
			str = Lang.notEnoughGold;
			break;
		case Lang.Comment.notEnoughSilver:
			str = Lang.notEnoughSilver;
			break;
		case Lang.Comment.notEnoughGoldGotoShop:
			str = Lang.notEnoughGoldGotoShop;
			break;
		case Lang.Comment.downgraded:
			str = Lang.downgraded;
			break;
		case Lang.Comment.upgradeFailed:
			str = Lang.upgradeFailed;
			break;
		case Lang.Comment.upgradeSuccess:
			str = Lang.upgradeSuccess;
			break;
		case Lang.Comment.loading:
			str = Lang.loading;
			break;
		case Lang.Comment.message:
			str = Lang.message;
			break;
		case Lang.Comment.notice:
			str = Lang.notice;
			break;
		case Lang.Comment.ok:
			str = Lang.ok;
			break;
		case Lang.Comment.menu:
			str = Lang.menu;
			break;
		case Lang.Comment.close:
			str = Lang.close;
			break;
		case Lang.Comment.quit:
			str = Lang.quit;
			break;
		case Lang.Comment.resume:
			str = Lang.resume;
			break;
		case Lang.Comment.gameStart:
			str = Lang.gameStart;
			break;
		case Lang.Comment.yes:
			str = Lang.yes;
			break;
		case Lang.Comment.no:
			str = Lang.no;
			break;
		case Lang.Comment.congratulation:
			str = Lang.congratulation;
			break;
		case Lang.Comment.done:
			str = Lang.done;
			break;
		case Lang.Comment.back:
			str = Lang.back;
			break;
		case Lang.Comment.remoteBombing :
			str = Lang.remoteBombing;
			break;
		case Lang.Comment.gotoGarage :
			str = Lang.gotoGarage;
			break; 
		// adNotReady is also the text ADHandler shows in its alert when no interstitial is loaded.
		case Lang.Comment.adNotReady :
			str = Lang.adNotReady;
			break;
		case Lang.Comment.rocketDamage :
			str = Lang.rocketDamage;
			break;
		case Lang.Comment.saving :
			str = Lang.saving;
			break;

		case Lang.Comment.userAccount :
			str = Lang.userAccount;
			break;
		
		case Lang.Comment.login :
			str = Lang.login;
			break;
		
		case Lang.Comment.logOut :
			str = Lang.logOut;
			break;
		
		case Lang.Comment.userRegist :
			str = Lang.userRegist;
			break;	
		
		case Lang.Comment.chkIDForm :
			str = Lang.chkIDForm;
			break;			
		
		case Lang.Comment.chkPWForm :
			str = Lang.chkPWForm;
			break;			
		
		case Lang.Comment.chkPW2Form :
			str = Lang.chkPW2Form;
			break;			
		
		case Lang.Comment.networkError :
			str = Lang.networkError;
			break;			
		}





			// Skips assignment for unmatched values, and also if the chosen Lang string is itself
			// null, keeping the label's text from the scene.
			if(str != null){
			GetComponent<UILabel>().text = str;
		}
		}
	}
}
