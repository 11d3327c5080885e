/*
 * Drives the multiplayer lobby over Photon. beginMultiPlay shows the loading panel and connects
 * with autoJoinLobby off, so OnConnectedToMaster joins the lobby explicitly and OnJoinedLobby
 * swaps the loading panel for this one. The room list is built automatically on the first
 * room-list update and afterwards only when refreshRoomList is called. Disconnects and connection
 * failures hide this panel and the loading panel, and the failures also show a message.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiPlayPanel : Photon.MonoBehaviour {
	
	bool isRoomListInit = false;
	
	UILabel deb_lbl;
	UIGrid scroll_grid;
	UIPanel multiPlayPanel;
	
	GameObject roomname_prefab;
	
	void Awake(){
		multiPlayPanel = GetComponent<UIPanel>();
		deb_lbl = GameObject.Find("UI Root/Multi_panel/Label").GetComponent<UILabel>();
		scroll_grid = GameObject.Find("UI Root/Multi_panel/Window/Panel/Scroll View/Grid").GetComponent<UIGrid>();
		
		roomname_prefab = Resources.Load("UI/MultiplayRoomRow") as GameObject;
		
		
	}
	
	
	//멀피들어가기전 로딩
	public void beginMultiPlay(){
		MenuManager.instance.open_loading_panel();
		PhotonNetwork.autoJoinLobby = false;
		PhotonNetwork.ConnectUsingSettings(Cdata.MultiGameVer);
		
	}
	
	//멀피 나가기전 
	public void endMultiPlay(){
		// While connected, the panel is hidden in OnDisconnectedFromPhoton once the disconnect
		// completes; otherwise it is hidden at once.
		if(PhotonNetwork.connected){
			MenuManager.instance.open_loading_panel();
			PhotonNetwork.Disconnect();
		}else{
			multiPlayPanel.alpha = 0f;
		}
	}
	
	//OnDisconnectedFromPhoton
	void OnDisconnectedFromPhoton(){
		MenuManager.instance.close_loading_panel();
		multiPlayPanel.alpha = 0f;
	}
	
	void OnConnectedToMaster(){
		PhotonNetwork.JoinLobby();
	}
	
	
	void OnJoinedLobby(){
		MenuManager.instance.close_loading_panel();
		multiPlayPanel.alpha = 1f;
	}
	
	//방목록 갱신하기	
	public void refreshRoomList(){
		
		//자식 리스트 루프돌면서 다 지우기
		List<Transform> childs = scroll_grid.GetChildList();
		// Existing rows are destroyed before rebuilding, so each refresh lists only the current
		// rooms.
		for(int i=0; i<childs.Count; i++){
			NGUITools.Destroy(childs[i].gameObject);
		}
		
		
		RoomInfo[] roomlists = PhotonNetwork.GetRoomList();
		
		for(int i=0; i<roomlists.Length; i++){
			GameObject tmp = NGUITools.AddChild(scroll_grid.gameObject, roomname_prefab);

			
			Debug.Log (roomlists[i].name);
			// The displayed name comes from the lobby property "r", which MultiRoomPanel sets and
			// exposes to the lobby. Every listed room must carry it for this lookup.
			tmp.GetComponent<MultiPlayRow>().setRow(roomlists[i].name
				 , roomlists[i].customProperties["r"].ToString()
				 , roomlists[i].playerCount
				 , roomlists[i].maxPlayers
			     );
		}
		
		
		// Reposition lays out the newly added rows in the grid.
		scroll_grid.Reposition();
		
		
	}
	
	
	
	void OnReceivedRoomListUpdate(){
		// isRoomListInit limits the automatic rebuild to the first update.
		if(!isRoomListInit){
			isRoomListInit = true;
			refreshRoomList();
		}
		
	}
	
	
	
	
	void OnConnectionFail(){
		multiPlayPanel.alpha = 0f;
		MenuManager.instance.close_loading_panel();
		MenuManager.instance.showMessage(Cdata.MessageUIType.Alartm , "Message" , "Fail to connect to Server.\nCheck your network enviroment." , null, null);
	}
	
	void OnFailedToConnectToPhoton(){
		multiPlayPanel.alpha = 0f;
		MenuManager.instance.close_loading_panel();
		MenuManager.instance.showMessage(Cdata.MessageUIType.Alartm , "Message" , "Fail to connect to Server.\nCheck your network enviroment." , null, null);
	}
	
	void OnPhotonMaxCccuReached(){
		multiPlayPanel.alpha = 0f;
		MenuManager.instance.close_loading_panel();
		MenuManager.instance.showMessage(Cdata.MessageUIType.Alartm , "Message" , "All rooms are full.\nPlease come back later." , null, null);
	}
	

	
	
}
