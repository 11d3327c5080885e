/*
 * Runs the main menu scene. On load it picks the UI language from the system language, caches NGUI
 * widgets by their scene paths, starts the Soomla store and the looping menu audio, fills the
 * currency and item labels from Cdata, and opens whichever panel the previous scene calls for.
 * Other panels reach it through the static instance to play sounds, show messages, toggle the
 * loading panel and refresh labels. Shop methods spend silver or gold held in Cdata and then
 * refresh the labels, while real-money purchases come back asynchronously through the Soomla
 * purchase event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Soomla.Store;


public class MenuManager : MonoBehaviour {
	static MenuManager _instance;
	
	
	
	
	/// <summary>
	/// Finds the scene's MenuManager on first access and caches it; while none exists it returns
	/// null and searches again on the next access.
	/// </summary>
	public static MenuManager instance {
		get{
			if( _instance == null){
				_instance = FindObjectOfType<MenuManager>();
			}
			
			return _instance;
		}
	}
	
	//내부변수
	private MessagePanel msg_panel;							//메시지 패널
	public HangerPanel hangar_panel;						//행거 패널
	private UISprite userBadge_sprite;						//user badge 이미지
	private UISprite user_sprite;							//user_icon 이미지
	private UIInput userName_input;							//user_name 인풋
	private UILabel gold_lbl;								//gold Lbl
	private UILabel silver_lbl;								//silver Lbl
	private UILabel bomb_lbl;								//bomb Lbl
	private UILabel remoteCall_lbl;							//remoteCall_lbl
	public UIPanel shop_panel;								//상점패널
	public UIPanel loading_panel;							//로딩패널
	
	private AudioSource bgm1_as;							//추상오디오 bgm1
	private AudioSource bgm2_as;							//추상오디오 bgm2
	private AudioSource sfx1_as;							//추상오디오 sfx1
	private AudioSource sfx2_as;							//추상오디오 sfx2
	private AudioClip UpgradeTry_clip;						//앱그레이드 시작
	private AudioClip UpgradeFail_clip;						//업그레이드 실패
	private AudioClip UpgradeSuccess_clip;					//업그레이드 성공
	private AudioClip UpgradeDown_clip;						//업그레이드 파괴
	private AudioClip Coin_clip;							//코인 복사사운드
	private AudioClip Click_clip;							//클릭 기본음
	private AudioClip Error_clip;							//에러음
	private AudioClip Rankup_clip;							//랭크업음
	
	
	
	
	/// <summary>
	/// Awake runs before any Start in the scene, so the widgets cached here are ready for Start
	/// below and for other components' Start methods that call into MenuManager.
	/// </summary>
	void Awake(){
		// Only a system language of Korean selects Cdata.Lang.kr; every other language falls back
		// to English.
		if( Application.systemLanguage.ToString().Equals("Korean")){
			Cdata.lang = Cdata.Lang.kr;
		}else{
			Cdata.lang = Cdata.Lang.en;
		}
		
		// Each GameObject.Find path must match the scene hierarchy exactly; if an object is
		// renamed or moved, Find returns null and GetComponent throws here.
		userBadge_sprite = GameObject.Find("UI Root/Base_panel/UserData/Sprite").GetComponent<UISprite>();
		userName_input = GameObject.Find("UI Root/Base_panel/UserData").GetComponent<UIInput>();
		shop_panel = GameObject.Find("UI Root/Shop_panel").GetComponent<UIPanel>();
		loading_panel = GameObject.Find("UI Root/Loading_panel").GetComponent<UIPanel>();
		
		hangar_panel = FindObjectOfType<HangerPanel>();
		msg_panel = FindObjectOfType<MessagePanel>();
		gold_lbl = GameObject.Find("UI Root/Base_panel/Gold/Label").GetComponent<UILabel>();
		silver_lbl = GameObject.Find("UI Root/Base_panel/Silver/Label").GetComponent<UILabel>();
		bomb_lbl = GameObject.Find("UI Root/Base_panel/Bomb/Label").GetComponent<UILabel>();
		remoteCall_lbl = GameObject.Find("UI Root/Base_panel/RemoteCall/Label").GetComponent<UILabel>();
		user_sprite = GameObject.Find("UI Root/Base_panel/UserData/User").GetComponent<UISprite>();
		// The version label shows the same Cdata.MultiGameVer string that MultiPlayPanel passes to
		// Photon when connecting.
		GameObject.Find("UI Root/Main_panel/Ver_Label").GetComponent<UILabel>().text = Cdata.MultiGameVer;
	}
	
	
	void Start(){
		// OnDestroy removes this handler again, so reloading the menu does not stack purchase
		// handlers.
		StoreEvents.OnMarketPurchase += onMarketPurchase;
		SoomlaStore.Initialize(new SoomlaShoppingCenter());
		
		
		
		// The coroutine runs synchronously up to its first yield, so the audio sources and clips
		// that makeSound needs are set before the calls below. RankUpPanel.setRankUp, for example,
		// plays a sound.
		StartCoroutine(makeBgmSound());
		// Badge sprite names are "cls_" followed by the rank number, so rank 3 shows "cls_3".
		// RankUpPanel uses the same scheme.
		userBadge_sprite.spriteName = "cls_"+Cdata.userRank;
		userName_input.value = Cdata.user_name;
		
		GameObject.Find("UI Root/Bomb_panel/Body/Panel/BombSilver/Label").GetComponent<UILabel>().text = Cdata.bombPrice.ToString("n0");
		GameObject.Find("UI Root/RmoteCall_panel/Body/Panel/RocketSilver/Label").GetComponent<UILabel>().text = Cdata.remoteCallPrice.ToString("n0");
		refreshCoinUI();
		refreshBombUI();
		// FromWhere holds the scene the player came back from. Returning from the campaign reopens
		// the campaign panel, and returning from multiplayer reconnects to Photon through
		// MultiPlayPanel.
		if(Cdata.FromWhere == Cdata.Scene.Campaign){
			show_panel(GameObject.Find("UI Root/Campaign_panel").GetComponent<UIPanel>());
		}else if(Cdata.FromWhere == Cdata.Scene.Multi){
			FindObjectOfType<MultiPlayPanel>().beginMultiPlay();
		}
		
		
		//유저 랭크 체크
		int rank = Cdata.getUserRankByCount();
		// The rank computed from play counts is compared with the stored rank. For example, with a
		// stored rank of 2 and a computed rank of 3, the panel opens for rank 3. RankUpPanel
		// stores the new rank and pays its reward only when it is closed.
		if(rank > 1 && rank != Cdata.userRank){
			RankUpPanel rankUp = GameObject.Find("UI Root/RankUp_panel").GetComponent<RankUpPanel>();
			rankUp.setRankUp(rank);
		}
		
		
		//게임이 맨 첨 씬 이냐.
		if(Cdata.firstMenuScene){
			// The first menu load only clears the flag. On later loads, a non-empty user_id counts
			// as logged in, and doStore is called on a UserPanel if one exists.
			Cdata.firstMenuScene = false;
		}else{
			//유저 데이터로그인상태유지
			if(!string.Empty.Equals(Cdata.user_id)){
				UserPanel userPanel = FindObjectOfType<UserPanel>();
				if(userPanel != null){
					userPanel.doStore();
				}
			}
		}
	}
	
	
	
	/// <summary>
	/// "n0" formats with group separators and no decimals, so 12345 shows as "12,345" under an
	/// English culture.
	/// </summary>
	public void refreshCoinUI(){
		gold_lbl.text = Cdata.gold.ToString("n0");
		silver_lbl.text = Cdata.silver.ToString("n0");
	}
	public void refreshBombUI(){
		bomb_lbl.text = Cdata.bomb.ToString("n0");
		remoteCall_lbl.text = Cdata.remoteCall.ToString("n0");
	}
	
	
	//panel 보이기
	public void show_panel( UIPanel _panel ){
		// Panels are shown and hidden only through alpha; the GameObject stays active either way.
		_panel.alpha = 1f;
	}
	
	//panel 숨기기
	public void hide_panel( UIPanel _panel ){
		_panel.alpha = 0f;
	}
	
	
	
	//유저 버튼 눌렀을때
	public void showUserPanel(){
		//로그인 안된 경우 로그인 폼 보여주기
		if(string.Empty.Equals(Cdata.user_id)){
			// An empty user_id selects the login form and any other value selects the logout form.
			// A UserPanel must exist in the scene.
			FindObjectOfType<UserPanel>().panelSet(Cdata.FormID.login);
		//로그인 된 경우 로그아웃 폼으로
		}else{
			FindObjectOfType<UserPanel>().panelSet(Cdata.FormID.logout);
		}
	}
	
	
	
	//샵 관련 -------------------------------------------------------------------
	//폭란구매버튼
	public void purchaseBomb(){
		// Spending down to exactly zero is allowed: with 500 silver and a price of 500, the
		// purchase succeeds and leaves 0.
		if(Cdata.silver < Cdata.bombPrice){
			//에러
			makeSound(SoundData.MenuSFX.Error);
			showMessage(Cdata.MessageUIType.Alartm,Lang.notice, Lang.notEnoughSilver , null, null);
		}else{
			//폭탄구매
			makeSound(SoundData.MenuSFX.Coin);
			Cdata.silver -= Cdata.bombPrice;
			Cdata.bomb += 1;
			refreshCoinUI();
			refreshBombUI();
		}
	}
	
	public void purchaseBombx20(){
		// The batch costs exactly twenty single purchases with no discount, so a price of 300
		// makes 6,000 for 20 bombs. If silver falls short, none are bought.
		int bombx20_price = Cdata.bombPrice * 20;
		if(Cdata.silver < bombx20_price){
			//에러
			makeSound(SoundData.MenuSFX.Error);
			showMessage(Cdata.MessageUIType.Alartm,Lang.notice, Lang.notEnoughSilver , null, null);
		}else{
			//폭탄구매
			makeSound(SoundData.MenuSFX.Coin);
			Cdata.silver -= bombx20_price;
			Cdata.bomb += 20;
			refreshCoinUI();
			refreshBombUI();
		}
	}
	/// <summary>
	/// This follows the same rule as purchaseBomb but charges remoteCallPrice and adds to
	/// remoteCall.
	/// </summary>
	public void purchaseRemoteCall(){
		if(Cdata.silver < Cdata.remoteCallPrice){
			//에러
			makeSound(SoundData.MenuSFX.Error);
			showMessage(Cdata.MessageUIType.Alartm,Lang.notice, Lang.notEnoughSilver , null, null);
		}else{
			//원격호출구매
			makeSound(SoundData.MenuSFX.Coin);
			Cdata.silver -= Cdata.remoteCallPrice;
			Cdata.remoteCall += 1;
			refreshCoinUI();
			refreshBombUI();
		}
	}
	public void purchaseRemoteCallx20(){
		int remotex20_price = Cdata.remoteCallPrice * 20;
		if(Cdata.silver < remotex20_price){
			//에러
			makeSound(SoundData.MenuSFX.Error);
			showMessage(Cdata.MessageUIType.Alartm,Lang.notice, Lang.notEnoughSilver , null, null);
		}else{
			//원격호출구매
			makeSound(SoundData.MenuSFX.Coin);
			Cdata.silver -= remotex20_price;
			Cdata.remoteCall += 20;
			refreshCoinUI();
			refreshBombUI();
		}
	}
	
		
	
	//골드 교환 버튼
	public void exchngerGold2Silver(){
		// Each press trades 10 gold for 1300 silver. With 25 gold, two presses leave 5, and a
		// third press is refused.
		if(Cdata.gold >= 10){
			//가능
			makeSound(SoundData.MenuSFX.Coin);
			Cdata.gold -= 10;
			Cdata.silver += 1300;
			refreshCoinUI();
		}else{
			makeSound(SoundData.MenuSFX.Error);
			showMessage(Cdata.MessageUIType.Alartm,Lang.notice, Lang.notEnoughGold, null, null);
		}
	}
	
	
	
	//실제 상점 구때 버튼
	public void purchaseCoin(Transform _tr){
		// The button's Transform name selects the pack by substring, and a name matching none of
		// them falls back to SILVER_PACK_1.
		playNormalBtnSound();
		string name = _tr.name;
		
		string itemId = SoomlaShoppingCenter.SILVER_PACK_1.ItemId;
		if(name.Contains("silver1")){
			itemId = SoomlaShoppingCenter.SILVER_PACK_1.ItemId;
		}else if(name.Contains("silver2")){
			itemId = SoomlaShoppingCenter.SILVER_PACK_2.ItemId;
		}else if(name.Contains("silver3")){
			itemId = SoomlaShoppingCenter.SILVER_PACK_3.ItemId;
		}else if(name.Contains("gold1")){
			itemId = SoomlaShoppingCenter.GOLD_PACK_1.ItemId;
		}else if(name.Contains("gold2")){
			itemId = SoomlaShoppingCenter.GOLD_PACK_2.ItemId;
		}else if(name.Contains("gold3")){
			itemId = SoomlaShoppingCenter.GOLD_PACK_3.ItemId;
		}
		
		// BuyItem only starts the market purchase. Cdata does not change until Soomla raises
		// OnMarketPurchase.
		StoreInventory.BuyItem(itemId);
	}
		
	//인앱 구매 완료 처리 
	void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra){
		if(pvi.ItemId.Equals(SoomlaShoppingCenter.SILVER_PACK_1.ItemId)){
			Cdata.silver += SoomlaShoppingCenter.SILVER_PACK_1.CurrencyAmount;
		}else if(pvi.ItemId.Equals(SoomlaShoppingCenter.SILVER_PACK_2.ItemId)){
			Cdata.silver += SoomlaShoppingCenter.SILVER_PACK_2.CurrencyAmount;
		}else if(pvi.ItemId.Equals(SoomlaShoppingCenter.SILVER_PACK_3.ItemId)){
			Cdata.silver += SoomlaShoppingCenter.SILVER_PACK_3.CurrencyAmount;
		}else if(pvi.ItemId.Equals(SoomlaShoppingCenter.GOLD_PACK_1.ItemId)){
			Cdata.gold += SoomlaShoppingCenter.GOLD_PACK_1.CurrencyAmount;
		}else if(pvi.ItemId.Equals(SoomlaShoppingCenter.GOLD_PACK_2.ItemId)){
			Cdata.gold += SoomlaShoppingCenter.GOLD_PACK_2.CurrencyAmount;
		}else if(pvi.ItemId.Equals(SoomlaShoppingCenter.GOLD_PACK_3.ItemId)){
			Cdata.gold += SoomlaShoppingCenter.GOLD_PACK_3.CurrencyAmount;
		}
		
		refreshCoinUI();
	}
	//---------------------------------------------------------------------------
	
	
	
	
	
	
	
	//광고보고 상점 버튼
	public void showADandGiveCoin(){
		//플레이 횟수로 광고 가능 여부 체크
		int ADSum = Cdata.playMultiCnt + Cdata.playCampaignCnt;
		// Total plays across both modes unlock the reward ad: with 2 multiplayer plays, 3 campaign
		// plays and an ADCnt of 5, the ad is shown.
		if(ADSum >= Cdata.ADCnt){
			playNormalBtnSound();
			// ADHandler must sit on the same GameObject as MenuManager.
			GetComponent<ADHandler>().showGoogldADWithReward();
		}else{
			makeSound(SoundData.MenuSFX.Error);
			MenuManager.instance.showMessage(Cdata.MessageUIType.Alartm, Lang.notice , Lang.adNotReady, null, null);
		}
	}
	
	
	
	
	
	
	
	//로딩 패널 보기
	public void open_loading_panel(){
		loading_panel.alpha = 1f;
	}
	
	//로딩 패널 닫기
	public void close_loading_panel(){
		loading_panel.alpha = 0f;
	}
	
	
	//메시지 패널
	public void showMessage(Cdata.MessageUIType _type, string _title, string _body, EventDelegate _e1 = null, EventDelegate _e2 = null){
		// _e1 is attached to the confirm button for Alartm or the yes button for Select, and _e2
		// to the no button. With null callbacks, the buttons only close the panel.
		msg_panel.setMessagePanel(_type, _title, _body, _e1, _e2);
	}
	
	
	
	//sfx bgm 관련 정리..
	IEnumerator makeBgmSound(){
		// Runs for the lifetime of the MenuManager. The part before the first yield caches the
		// audio sources and loads every clip from Resources.
		bgm1_as = GameObject.Find("MainCamera/BGM1").GetComponent<AudioSource>();
		bgm2_as = GameObject.Find("MainCamera/BGM2").GetComponent<AudioSource>();
		sfx1_as = GameObject.Find("MainCamera/SFX1").GetComponent<AudioSource>();
		sfx2_as = GameObject.Find("MainCamera/SFX2").GetComponent<AudioSource>();
		Click_clip = Resources.Load("Sound/btn_click") as AudioClip;
		Error_clip = Resources.Load("Sound/btn_error") as AudioClip;
		Coin_clip = Resources.Load("Sound/coin") as AudioClip;
		UpgradeTry_clip = Resources.Load("Sound/upgrade_try") as AudioClip;
		UpgradeFail_clip = Resources.Load("Sound/upgrade_fail") as AudioClip;
		UpgradeSuccess_clip = Resources.Load("Sound/upgrade_success") as AudioClip;
		UpgradeDown_clip = Resources.Load("Sound/upgrade_fail_down") as AudioClip;
		Rankup_clip = Resources.Load("Sound/rankup") as AudioClip;
		
		//bgm
		bgm1_as.clip = Resources.Load("Sound/BGM/menu_bgm") as AudioClip;
		// BGM1 loops the menu music at 0.2 volume, while BGM2 carries the random ambient effects
		// below.
		bgm1_as.loop = true;
		bgm1_as.volume = 0.2f;
		bgm1_as.Play();
		
		//sfx
		List<AudioClip> sfxClips = new List<AudioClip>();
		sfxClips.Add(Resources.Load("Sound/BGM/menu_sfx_chainsaw") as AudioClip);
		sfxClips.Add(Resources.Load("Sound/BGM/menu_sfx_hammer") as AudioClip);
		sfxClips.Add(Resources.Load("Sound/BGM/menu_sfx_spin") as AudioClip);
		sfxClips.Add(Resources.Load("Sound/BGM/menu_sfx_work") as AudioClip);
		while(true){
			// Integer Random.Range excludes its upper bound, so the wait is 3 to 9 whole seconds.
			// A new effect starts only once the previous one has finished.
			yield return new WaitForSeconds(Random.Range(3,10));
			if(!bgm2_as.isPlaying){
				int idx = Random.Range(0,sfxClips.Count);
				bgm2_as.clip = sfxClips[idx];
				bgm2_as.Play();
				// Index 1 is the hammer clip, which is restarted four more times at one-second
				// steps, five strikes in all.
				if(idx == 1){
					yield return new WaitForSeconds(1f);
					bgm2_as.Play();
					yield return new WaitForSeconds(1f);
					bgm2_as.Play();
					yield return new WaitForSeconds(1f);
					bgm2_as.Play();
					yield return new WaitForSeconds(1f);
					bgm2_as.Play();
				}
			}
		}
	}
	
	//게임내 효과음 재생
	public void makeSound(SoundData.MenuSFX sfx){
		// Volumes are reset on every call, so the 0.3 volume set for RankUp lasts only until the
		// next sound. Click and Error use sfx1_as and the rest use sfx2_as, so a coin or upgrade
		// sound does not cut off a click.
		sfx1_as.volume = 1f;
		sfx2_as.volume = 1f;
		AudioSource tmp_as = sfx1_as;
		switch(sfx){
			case SoundData.MenuSFX.Click:
				tmp_as = sfx1_as;
				tmp_as.clip = Click_clip;
				break;
			case SoundData.MenuSFX.Error:
				tmp_as = sfx1_as;
				tmp_as.clip = Error_clip;
				break;
			case SoundData.MenuSFX.Coin:
				tmp_as = sfx2_as;
				tmp_as.clip = Coin_clip;
				break;
			case SoundData.MenuSFX.UpgradeDown:
				tmp_as = sfx2_as;
				tmp_as.clip = UpgradeDown_clip;
				break;
			case SoundData.MenuSFX.UpgradeFail:
				tmp_as = sfx2_as;
				tmp_as.clip = UpgradeFail_clip;
				break;
			case SoundData.MenuSFX.UpgradeSuccess:
				tmp_as = sfx2_as;
				tmp_as.clip = UpgradeSuccess_clip;
				break;
			case SoundData.MenuSFX.UpgradeTry:
				tmp_as = sfx2_as;
				tmp_as.clip = UpgradeTry_clip;
				break;
			case SoundData.MenuSFX.RankUp:
				tmp_as = sfx2_as;
				tmp_as.clip = Rankup_clip;
				tmp_as.volume = 0.3f;
				break;
			
		}
		tmp_as.Play();
	}
	
	
	public void playNormalBtnSound(){
		makeSound(SoundData.MenuSFX.Click);
	}
	
	public void quitApplication(){
		playNormalBtnSound();
		Application.Quit();
	}
	
	
	
	//유저네임 setting
	public void setUserName(){
		// Blank or whitespace-only input keeps the current Cdata.user_name, since "  " trims to
		// empty. Otherwise the trimmed text is stored.
		string tmp_name = userName_input.value.Trim();
		if(string.Empty.Equals(tmp_name)){
			tmp_name = Cdata.user_name;
		}
		Cdata.user_name = tmp_name;
	}
	
	/// <summary>
	/// Removes the purchase handler so a destroyed MenuManager receives no purchases, and resets
	/// FromWhere to Menu, which Start treats as neither campaign nor multiplayer.
	/// </summary>
	void OnDestroy(){
		StoreEvents.OnMarketPurchase -= onMarketPurchase;
		Cdata.FromWhere = Cdata.Scene.Menu;
	}
}
