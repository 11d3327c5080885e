using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Posts forms to the account server and reports each finished request through OnHttpRequest.
/// </summary>
public class WWWHelper : MonoBehaviour {
	/// <summary>
	/// The account server's address, a setting (ACCOUNT_SERVER_URL) that points at this machine.
	/// </summary>
	public static string serverUrl = System.Environment.GetEnvironmentVariable("ACCOUNT_SERVER_URL") ?? "http://localhost:5080/";

	static WWWHelper _instance;
	public static WWWHelper instance {
		get{
			if(_instance == null){
				_instance = FindObjectOfType<WWWHelper>();
				if(_instance == null){
					_instance = new GameObject("WWWHelper").AddComponent<WWWHelper>();
				}
			}
			return _instance;
		}
	}

	public delegate void HttpRequestHandler(int id, WWW www);
	public event HttpRequestHandler OnHttpRequest;

	//id is a Cdata.FormID; its name ends the address
	public void post(int id, Dictionary<string, string> data){
		WWWForm form = new WWWForm();
		foreach(KeyValuePair<string, string> field in data){
			form.AddField(field.Key, field.Value);
		}
		WWW www = new WWW(serverUrl + ((Cdata.FormID)id).ToString(), form);
		StartCoroutine(waitRequest(id, www));
	}

	IEnumerator waitRequest(int id, WWW www){
		yield return www;
		if(OnHttpRequest != null){
			OnHttpRequest(id, www);
		}
	}
}
