/*
 * Lists one multiplayer room: setRow stores its name and counts and fills the labels, and doPlay,
 * unless the room is full, swaps the multiplayer panel for loading and joins by name.
 */
using UnityEngine;

public class MultiPlayRow : Photon.MonoBehaviour {
	public UILabel roomname_lbl;
	public UILabel cnt_lbl;

	private string roomName;
	private int curPlayers;
	private int maxPlayers;
	
	/// <summary>
	/// Only _roomName is used to join; _roomTitle is just shown. For example, counts 3 and 4
	/// display as "3/4".
	/// </summary>
	public void setRow(string _roomName, string _roomTitle,int _curPlayers, int _maxPlayers){
		curPlayers = _curPlayers;
		maxPlayers = _maxPlayers;
		roomName = _roomName;
		roomname_lbl.text = _roomTitle;
		cnt_lbl.text = curPlayers+"/"+maxPlayers;
	}
	
	//룸에 들어가기
	public void doPlay(){
		//자리 체크
		if(curPlayers >= maxPlayers){
			return;
		}
		
		//멀피 패널 내리기
		MenuManager.instance.hide_panel(GameObject.Find("UI Root/Multi_panel").GetComponent<UIPanel>());
		
		//로딩 패널 보여주기
		MenuManager.instance.open_loading_panel();
		
		//방 이름을 넘겨줘서 연결하기
		PhotonNetwork.JoinRoom(roomName);
	}
}
