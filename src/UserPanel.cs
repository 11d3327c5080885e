/*
 * Drives the account panel: it switches between the login, logout and registration forms, checks
 * their input, and posts requests through WWWHelper. Login and registration show a loading panel,
 * attach a one-shot callback to the helper's OnHttpRequest event, and then post. Each callback
 * first detaches itself, then either shows an error message or stores the returned id and pw in
 * Cdata and reloads the "menu" scene. On login, the server's data string is parsed back into
 * Cdata. collectDataToJson builds the same field names and plane record format for store and
 * register requests. Awake must run before any request, since it caches the helper and the loading
 * panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;

public class UserPanel : MonoBehaviour {

  private WWWHelper wh;
  private UIPanel userLoading_panel;
  private UILabel userLoading_lbl;

  public GameObject login_gm;
  public GameObject logout_gm;
  public GameObject regist_gm;

  public UIInput loginId_input;
  public UIInput loginPw_input;

  public UILabel logoutId_lbl;
  public UILabel logoutName_lbl;

  public UIInput registId_input;
  public UIInput registPw_input;
  public UIInput registPw2_input;

  void Awake(){
    wh = WWWHelper.instance;
    // GameObject.Find returns null if nothing is at this path, so GetComponent then throws a
    // NullReferenceException during Awake.
    userLoading_panel = GameObject.Find ("UI Root/UserLoading_panel").GetComponent<UIPanel>();
    userLoading_lbl = userLoading_panel.GetComponentInChildren<UILabel> ();
  }

  /// <summary>
  /// 폼타입에 따라 패널 폼을 변경합니다.
  /// </summary>
  /// <param name="_formId">패널 폼 아이디입니다. CDATA 클래스의 FormID 열거형 상수를 사용합니다.</param>
	public void panelSet(Cdata.FormID _formId)
	{
		// All three forms are hidden first, so after the switch exactly one is active, or none for
		// any other FormID value.
		login_gm.SetActive (false);
		logout_gm.SetActive (false);
		regist_gm.SetActive (false);

		switch (_formId)
		{
			case Cdata.FormID.login :
				login_gm.SetActive (true);
			break;
			case Cdata.FormID.logout :
				// The logout labels are refilled from Cdata on every call, so they show the values
				// held at the time of the call.
				logoutId_lbl.text = Cdata.user_id;
				logoutName_lbl.text = Cdata.user_name;
				logout_gm.SetActive (true);
			break;
			case Cdata.FormID.regist :
				regist_gm.SetActive (true);
			break;
		}

		// The panel is shown whichever form was chosen.
		MenuManager.instance.show_panel (GetComponent<UIPanel>());
	}

  /// <summary>
  /// 로그인 폼을 체크합니다(아이디 5자 이상, 비밀번호 5자 이상).
  /// 아이디 및 비밀번호는 소문자 영문과 숫자 조합이어야 합니다.
  /// 폼 체크를 통과 하게되면 doLogin() 함수를 통해 로그인이 진행됩니다.
  /// </summary>
	public void formCheckLogin()
	{
		string str = loginId_input.value;
		// The pattern matches any character outside lowercase a-z and 0-9, so a match rejects the
		// input. For example, "abc12" passes, "Abc12" fails at 'A', and "abcd" fails on length 4.
		string regexStr = "[^a-z0-9]";

		if (string.Empty.Equals (str) || str.Length < 5 || Regex.IsMatch (str, regexStr))
		{
			//얼럿창띄우기
			MenuManager.instance.makeSound (SoundData.MenuSFX.Error);
			loginId_input.isSelected = true;
			MenuManager.instance.showMessage (Cdata.MessageUIType.Alartm, Lang.notice, Lang.chkIDForm, null, null);
			return;
		}

		// The password is checked only once the ID passes, so each attempt shows one alert and
		// focuses the first bad field.
		str = loginPw_input.value;
		if (string.Empty.Equals (str) || str.Length < 5 || Regex.IsMatch (str, regexStr))
		{
			MenuManager.instance.makeSound (SoundData.MenuSFX.Error);
			loginPw_input.isSelected = true;
			MenuManager.instance.showMessage (Cdata.MessageUIType.Alartm, Lang.notice, Lang.chkPWForm, null, null);
			return;
		}

        doLogin(loginId_input.value, loginPw_input.value);
	}

  /// <summary>
  /// 서버에 login 요청을 보내 로그인합니다.
  /// 성공하면 플레이어pref를 지운 후 로그인한 사용자 id와 pw를 저장하고, 문자열로 전송받은 유저 데이터를 파싱해 게임데이터 클래스에 업데이트 합니다.
  /// </summary>
  public void doLogin(string id, string pw)
  {
    // Only the failure branches of the callback hide the loading panel; on success the scene
    // reload replaces it.
    MenuManager.instance.show_panel(userLoading_panel);
    userLoading_lbl.text = Lang.loading;

    Dictionary<string, string> d = new Dictionary<string, string>();
    d.Add("id", id);
    d.Add("pw", pw);
    
    // The handler is attached just before the post and removes itself when it runs, so it handles
    // one response per call.
    wh.OnHttpRequest += doLoginCB;
    wh.post((int)Cdata.FormID.login, d);
  }
  
  private void doLoginCB(int id, WWW www)
  {
    wh.OnHttpRequest -= doLoginCB;
    
    if (www.error == null)
    {
      JSONObject j = new JSONObject(www.text);
      
      // The status is read as a float. Any value other than 200 shows the generic network error,
      // even though the server did answer.
      if (j.GetField("status").f != 200)
      {
        MenuManager.instance.makeSound (SoundData.MenuSFX.Error);
        MenuManager.instance.hide_panel(userLoading_panel);
        MenuManager.instance.showMessage (Cdata.MessageUIType.Alartm, Lang.notice, Lang.networkError, null,null);
        return;
      }
      
      // Prefs are cleared before the server values are applied, so parsing starts from an empty
      // PlayerPrefs store.
      PlayerPrefs.DeleteAll();

      Cdata.user_id = j.GetField("id").str;
      Cdata.user_pw = j.GetField("pw").str;
      
      parseDataToJson(j.GetField("data").str);

      Application.LoadLevel("menu");
    }    
    else {
      MenuManager.instance.makeSound (SoundData.MenuSFX.Error);
      MenuManager.instance.hide_panel(userLoading_panel);
      MenuManager.instance.showMessage (Cdata.MessageUIType.Alartm, Lang.notice, Lang.networkError, null, null);
    }
  }
  
  public void parseDataToJson(string jsonStr)
  {
     // Every counter is read as a string and passed through int.Parse, which throws
     // FormatException on non-numeric text. This mirrors collectDataToJson, which writes each
     // value with ToString.
     JSONObject j = new JSONObject(jsonStr);

    Cdata.playCampaignCnt = int.Parse(j.GetField("playCampaignCnt").str);
    Cdata.playMultiCnt = int.Parse(j.GetField("playMultiCnt").str);
    Cdata.ADCnt = int.Parse(j.GetField("ADCnt").str);
    Cdata.gold = int.Parse(j.GetField("gold").str);
    Cdata.silver = int.Parse(j.GetField("silver").str);
    Cdata.bomb = int.Parse(j.GetField("bomb").str);
    Cdata.remoteCall = int.Parse(j.GetField("remoteCall").str);
    Cdata.userRank = int.Parse(j.GetField("userRank").str);
    Cdata.crashedPlaneCounter = int.Parse(j.GetField("crashedPlaneCounter").str);
    Cdata.opened_stage = int.Parse(j.GetField("opened_stage").str);
    
    // The list is comma separated. RemoveEmptyEntries drops the trailing comma, so "x,y," yields
    // two entries, and an empty string yields none.
    string[] str = j.GetField("user_opened_planes").str.Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
    for (int i = 0; i < str.Length; i++) {
      Cdata.add_user_plane((Cdata.Plane)Cdata.planeS2I(str[i]));
    }
    
    Cdata.user_name = j.GetField("user_name").str;
    
    // Records are separated by '|', as in "plane=P,hp=2,altitude=1,...|plane=Q,...|". The trailing
    // empty record is dropped, and each record's first pair names the plane.
    str = j.GetField("planeReinforce").str.Split(new char[]{'|'}, System.StringSplitOptions.RemoveEmptyEntries);
    
    for (int i = 0; i < str.Length; i++) {
      string[] tstr = str[i].Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
      string[] tstr2 = tstr[0].Split(new char[]{'='}, System.StringSplitOptions.RemoveEmptyEntries);
      Cdata.Plane p = (Cdata.Plane)(Cdata.planeS2I(tstr2[1]));

      // The loop starts at 1 because tstr[0] is the plane pair. Keys not listed in the switch are
      // skipped silently.
      for (int j2 = 1; j2 < tstr.Length; j2++) {
        tstr2 = tstr[j2].Split(new char[]{'='}, System.StringSplitOptions.RemoveEmptyEntries);
        // A pair such as "hp=" splits into one element, so tstr2[1] throws
        // IndexOutOfRangeException.
        int lv = int.Parse(tstr2[1]);

        switch(tstr2[0])
        {
          case "hp":
            // Here the flag is true and lv is passed. collectDataToJson calls the same methods
            // with 0 and false and appends their return values.
            Cdata.plane_hp_level(p, lv, true); break;
          case "altitude":
            Cdata.plane_altitude_level(p, lv, true); break;
          case "damage":
            Cdata.plane_damage_level(p, lv, true); break;
          case "speed":
            Cdata.plane_speed_level(p, lv, true); break;
          case "tspeed":
            Cdata.plane_turn_speed_level(p, lv, true); break;
          case "bomb":
            Cdata.plane_max_bomb_level(p, lv, true); break;
          case "rdamage":
            Cdata.plane_rocket_damage_level(p, lv, true); break;
        }
      }
    }    
  }

  /// <summary>
  /// 게임데이터의 모든 데이터를 PlayerPref에서 삭제 후, 씬을 재로드합니다.
  /// </summary>
  public void doLogout()
  {
    // Every key is cleared, not just account keys, before the menu scene reloads.
    PlayerPrefs.DeleteAll();
    Application.LoadLevel("menu");
  }

  /// <summary>
  /// 로그인 된 계정에 데이터를 저장합니다.
  /// </summary>
  public void doStore()
  {
    Dictionary<string, string> d = new Dictionary<string, string>();
    d.Add("id", Cdata.user_id);
    d.Add("pw", Cdata.user_pw);
    d.Add("data", collectDataToJson());

    // No OnHttpRequest handler is attached here, so this class does not act on the store response.
    wh.post((int)Cdata.FormID.store, d);
  }

  private string collectDataToJson()
  {
    Dictionary<string, string> d = new Dictionary<string, string>();
    d.Add("playCampaignCnt", Cdata.playCampaignCnt.ToString());
    d.Add("playMultiCnt", Cdata.playMultiCnt.ToString());
    d.Add("ADCnt", Cdata.ADCnt.ToString());
    d.Add("gold", Cdata.gold.ToString());
    d.Add("silver", Cdata.silver.ToString());
    d.Add("bomb", Cdata.bomb.ToString());
    d.Add("remoteCall", Cdata.remoteCall.ToString());
    d.Add("userRank", Cdata.userRank.ToString());
    d.Add("crashedPlaneCounter", Cdata.crashedPlaneCounter.ToString());
    d.Add("opened_stage", Cdata.opened_stage.ToString());
    // This value is read straight from PlayerPrefs rather than Cdata. GetString returns an empty
    // string when the key is absent, which parseDataToJson turns into no planes.
    d.Add("user_opened_planes", PlayerPrefs.GetString("user_opened_planes"));
    d.Add("user_name", Cdata.user_name);

    StringBuilder sb = new StringBuilder();
    // Every enum value from 0 up to, but not including, Cdata.Plane.L gets one record ending in
    // '|'. With two planes the string is "plane=A,...,rdamage=n|plane=B,...,rdamage=n|".
    for (int i = 0, len = (int)Cdata.Plane.L; i < len; i++)
    {
      Cdata.Plane p = (Cdata.Plane)i;

      // The enum name is written here, and parseDataToJson passes it back to planeS2I, so the two
      // must agree.
      sb.Append("plane=" + p.ToString() + ",");
      sb.Append("hp=" + Cdata.plane_hp_level(p, 0, false) + ",");
      sb.Append("altitude=" + Cdata.plane_altitude_level(p, 0, false) + ",");
      sb.Append("damage=" + Cdata.plane_damage_level(p, 0, false) + ",");
      sb.Append("speed=" + Cdata.plane_speed_level(p, 0, false) + ",");
      sb.Append("tspeed=" + Cdata.plane_turn_speed_level(p, 0, false) + ",");
      sb.Append("bomb=" + Cdata.plane_max_bomb_level(p, 0, false) + ",");
      sb.Append("rdamage=" + Cdata.plane_rocket_damage_level(p, 0, false) + "|");
    }

    d.Add("planeReinforce", sb.ToString());

    // All values are strings, so the JSON carries numbers as text, which is what parseDataToJson
    // expects.
    JSONObject j = new JSONObject(d);
    return j.ToString();
  }
	
	public void showRegistForm()
	{
		// This toggles the forms directly instead of going through panelSet, so show_panel is not
		// called and the logout form is left as it was.
		login_gm.SetActive (false);
		regist_gm.SetActive (true);
	}

  /// <summary>
  /// 가입폼 입력 값을 체크합니다.
  /// 완료되면 doRegist() 를 통해 회원가입을 진행합니다.
  /// </summary>
	public void formCheckRegist()
	{
		string str = registId_input.value;
		string regexStr = "[^a-z0-9]";
		
		if (string.Empty.Equals (str) || str.Length < 5 || Regex.IsMatch (str, regexStr))
		{
			MenuManager.instance.makeSound (SoundData.MenuSFX.Error);
			registId_input.isSelected = true;
			MenuManager.instance.showMessage (Cdata.MessageUIType.Alartm, Lang.notice, Lang.chkIDForm, null, null);
			return;
		}
		
		str = registPw_input.value;
		if (string.Empty.Equals (str) || str.Length < 5 || Regex.IsMatch (str, regexStr))
		{
			MenuManager.instance.makeSound (SoundData.MenuSFX.Error);
			registPw_input.isSelected = true;
			MenuManager.instance.showMessage (Cdata.MessageUIType.Alartm, Lang.notice, Lang.chkPWForm, null, null);
			return;
		}
	
		str = registPw2_input.value;
		// Equals is an exact ordinal comparison, made only after the first password passes the
		// format check.
		if (!str.Equals (registPw_input.value))
		{
			MenuManager.instance.makeSound (SoundData.MenuSFX.Error);
			registPw2_input.isSelected = true;
			MenuManager.instance.showMessage (Cdata.MessageUIType.Alartm, Lang.notice, Lang.chkPW2Form, null, null);
			return;
		}

      doRegist(registId_input.value, registPw_input.value);
	}
	
	private void doRegist(string id, string pw)
  {
    MenuManager.instance.show_panel(userLoading_panel);
    userLoading_lbl.text = Lang.loading;

    Dictionary<string, string> d = new Dictionary<string, string>();
    d.Add("id", id);
    d.Add("pw", pw);
    // The player's current local data is sent along with the new account.
    d.Add("data", collectDataToJson());
    
    wh.OnHttpRequest += doRegistCB;
    wh.post((int)Cdata.FormID.regist, d);
  }

  private void doRegistCB(int id, WWW www)
  {
    wh.OnHttpRequest -= doRegistCB;
    
    if (www.error == null)
    {
      JSONObject j = new JSONObject(www.text);
      // On failure, the server's "err" text is shown instead of the generic network message.
      if (j.GetField("status").f != 200)
      {
        MenuManager.instance.hide_panel(userLoading_panel);
        MenuManager.instance.makeSound (SoundData.MenuSFX.Error);
        MenuManager.instance.showMessage (Cdata.MessageUIType.Alartm, Lang.notice, j.GetField("err").str, null, null);
        return;
      }
      
      // Unlike login, PlayerPrefs are not cleared and no data is parsed, so local game data
      // carries over into the menu scene.
      Cdata.user_id = j.GetField("id").str;
      Cdata.user_pw = j.GetField("pw").str;

      Application.LoadLevel("menu");
    }    
    else {
      MenuManager.instance.hide_panel(userLoading_panel);
      MenuManager.instance.makeSound (SoundData.MenuSFX.Error);
      MenuManager.instance.showMessage (Cdata.MessageUIType.Alartm, Lang.notice, Lang.networkError, null,null);
    }
  }
}
