using UnityEngine;
using System.Collections.Generic;

public class MessagePanel : MonoBehaviour {
	public UIButton yes_btn;
	public UIButton no_btn;
	public UIButton confirm_btn;
	
	public UILabel title_lbl;
	public UILabel body_lbl;
	
	UIPanel panel;
	
	//callbacks of the message shown last
	EventDelegate last_e1;
	EventDelegate last_e2;
	
	//init
	public void Awake(){
		panel = GetComponent<UIPanel>();
		
		//set base callback
		EventDelegate tmp_del = new EventDelegate();
		tmp_del.Set(this,"finishedEvent");
		yes_btn.onClick.Add(tmp_del);
		no_btn.onClick.Add(tmp_del);
		confirm_btn.onClick.Add(tmp_del);
	}
	
	//close simbol having callback
	private void finishedEvent(){
		MenuManager.instance.playNormalBtnSound();
		panel.alpha = 0f;
	}
	
	
	/*
	 * 타입에 따라서 유아이 다르게 보여주기
	 */ 
	public void setMessagePanel(
			Cdata.MessageUIType _type
			 , string _title
			 , string _body
			 , EventDelegate _e1
			 , EventDelegate _e2
		){
		
		//remove the callbacks of the previous message
		yes_btn.onClick.Remove(last_e1);
		no_btn.onClick.Remove(last_e2);
		confirm_btn.onClick.Remove(last_e1);
		last_e1 = _e1;
		last_e2 = _e2;
		
		title_lbl.text = _title;
		body_lbl.text = _body;
		
		
		//기본 타입별 유아이 대략 나눔..
		if(_type == Cdata.MessageUIType.Select){
			confirm_btn.gameObject.SetActive(false);
			yes_btn.gameObject.SetActive(true);
			no_btn.gameObject.SetActive(true);
			
			//중복 체크후 넣어주기
			if(yes_btn.onClick.Contains(_e1)){
				yes_btn.onClick.Remove(_e1);
			}
			yes_btn.onClick.Add(_e1);
			
			if(no_btn.onClick.Contains(_e2)){
				no_btn.onClick.Remove(_e2);
			}
			no_btn.onClick.Add(_e2);
			
			
			
		}else if(_type == Cdata.MessageUIType.Alartm){
			confirm_btn.gameObject.SetActive(true);
			yes_btn.gameObject.SetActive(false);
			no_btn.gameObject.SetActive(false);
			//중복 체크후 넣어주기
			if(confirm_btn.onClick.Contains(_e1)){
				confirm_btn.onClick.Remove(_e1);
			}
			confirm_btn.onClick.Add(_e1);
		}
		
		
		panel.alpha = 1f;
		
	}
}
