/*
 * Creates a Photon room from the form. Blank room and player names fall back to defaults, popup
 * labels map to a player count and a minute count, and these values go into lobby-visible room
 * properties. A successful create joins the room, and OnJoinedRoom then switches to the game
 * scene; a refused or failed create shows an error.
 */
using UnityEngine;
using System.Collections;

public class MultiRoomPanel : Photon.MonoBehaviour {
	public UIInput roomName_input;
	public UIInput userName_input;
	
	public UIPopupList member_list;
	public UIPopupList timer_list;

	
	public void refreshUserName(){
		userName_input.value = Cdata.user_name;
	}
	
	public void formSubmit(){
		
		//roomName trim (빈값처리)
		string tmp_roomName = roomName_input.value.Trim();
		if(string.Empty.Equals(tmp_roomName)){
			tmp_roomName = "War Zone";
		}
		
		
		//userName trim (빈값처리)
		string tmp_userName = userName_input.value.Trim();
		if(string.Empty.Equals(tmp_userName)){
			tmp_userName = "GUEST";
		}
		Cdata.user_name = tmp_userName;

		
		//member value
		int tmp_member = 2;
		// Labels other than the listed ones keep the defaults of 2 members and 3 minutes.
		switch(member_list.value){
			case "2 MEMBERS":
				tmp_member = 2;
				break;
			case "4 MEMBERS":
				tmp_member = 4;
				break;
			case "6 MEMBERS":
				tmp_member = 6;
				break;
			case "8 MEMBERS":
				tmp_member = 8;
				break;
			case "10 MEMBERS":
				tmp_member = 10;
				break;
		}
		
		//timer value
		int tmp_timer = 3;
		switch(timer_list.value){
			case "3 MIN":
				tmp_timer = 3;
				break;
			case "5 MIN":
				tmp_timer = 5;
				break;
			case "7 MIN":
				tmp_timer = 7;
				break;
			case "10 MIN":
				tmp_timer = 10;
				break;			
		}
		
		//로딩바 보여주기
		MenuManager.instance.open_loading_panel();
		
		RoomOptions option = new RoomOptions();
		option.maxPlayers = (byte)tmp_member;
		// The room properties hold the display name in "r", the timer minutes in "t" and the
		// creation time as UTC ticks in "u". Listing all three for the lobby lets MultiPlayPanel
		// read "r" from the room list.
		option.customRoomProperties  = new ExitGames.Client.Photon.Hashtable(3);
		option.customRoomProperties.Add("r",tmp_roomName);
		option.customRoomProperties.Add("t",tmp_timer);
		option.customRoomProperties.Add("u",System.DateTime.UtcNow.Ticks);	//로비에서 방이 오픈되어있는 시간 체크를 위한
		option.customRoomPropertiesForLobby = new string[]{"r","t","u"};
		
		// A null name lets Photon assign a unique room name. A false result means the request was
		// not sent, while a server-side failure arrives later through OnPhotonCreateRoomFailed.
		bool result = PhotonNetwork.CreateRoom(null, option, null);
		if(result){
			MenuManager.instance.makeSound(SoundData.MenuSFX.Click);
			
			MenuManager.instance.open_loading_panel();
		}else{
			MenuManager.instance.makeSound(SoundData.MenuSFX.Error);
			MenuManager.instance.close_loading_panel();
			MenuManager.instance.showMessage(Cdata.MessageUIType.Alartm , "ERROR" , "Failed to open the room.\nPlease try again." , null, null);
		}
		
		
	}
	
	void OnJoinedRoom(){
		Cdata.gameType = Cdata.GameType.Multi;
		
		PhotonNetwork.LoadLevel("game");
	}
	
	void OnPhotonCreateRoomFailed(){
		MenuManager.instance.makeSound(SoundData.MenuSFX.Error);
		MenuManager.instance.close_loading_panel();
		MenuManager.instance.showMessage(Cdata.MessageUIType.Alartm , "ERROR" , "Failed to open the room.\nPlease try again." , null, null);
	}
}
