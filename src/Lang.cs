/*
 * Supplies the game's interface texts in Korean or English, choosing between them each time a
 * property is read by testing the shared Cdata.lang setting. Each text is a static, get-only
 * property with its own two-way branch. Nothing is cached and no state is held, so a property can
 * be read at any time and a language change applies from the next read. The Comment enum lists the
 * same texts as keys, but nothing in this class maps a key to its property, and the two lists
 * follow different orders, so both must be edited together.
 */
using UnityEngine;

/// <summary>
/// Interface texts; each property returns Korean when Cdata.lang is kr and English for every other
/// language.
/// </summary>
public static class Lang {

	/// <summary>
	/// Keys for the text entries; notEnoughSilverGotoShop has a property but no key here.
	/// </summary>
	public enum Comment {
		/// <summary>
		/// Members take implicit int values from 0 in declaration order. hangar is 0, timer is 18
		/// and networkError, the last, is 68, so inserting a key mid-list renumbers every key after
		/// it.
		/// </summary>
		hangar,
		shop,
		campaign,
		multi,
		bombShop,
		normal,
		hard,
		impossible,
		reward,
		retry,
		missionComplete,
		missionFailed,
		play,
		create,
		multiRoom,
		result,
		red,
		blue,
		timer,
		playerCount,
		freeCoin,
		weight,
		muzzle,
		coolTime,
		bombDamage,
		hp,
		altitude,
		gunDamage,
		speed,
		turnSpeed,
		maxBomb,
		reinforce,
		upgrade,
		/// <summary>
		/// doPurchase, notEnoughGold, notEnoughSilver and notEnoughGoldGotoShop are the purchase
		/// texts, and they have sentence-case English properties rather than all-caps labels.
		/// </summary>
		doPurchase,
		notEnoughGold,
		notEnoughSilver,
		notEnoughGoldGotoShop,
		downgraded,
		upgradeFailed,
		upgradeSuccess,
		loading,
		message,
		notice,
		ok,
		menu,
		close,
		quit,
		resume,
		gameStart,
		yes,
		no,
		congratulation,
		done,
		back,
		roomName,
		userName,
		remoteBombing,
		gotoGarage,
		adNotReady,
		rocketDamage,
		saving,
		userAccount,
		login,
		logOut,
		userRegist,
		chkIDForm,
		chkPWForm,
		chkPW2Form,
		/// <summary>
		/// A key appended after this one keeps every existing value unchanged.
		/// </summary>
		networkError,
	}

	/// <summary>
	/// Every getter repeats the same Cdata.lang test, so a third language needs its own branch in
	/// each property; without one, that language gets the English text.
	/// </summary>
	public static string networkError {
		get {
			// The Korean text is read again on each access, so a language change shows up at once.
			if(Cdata.lang == Cdata.Lang.kr) return "네트워크 접속에 문제가 있습니다. 다시한번 시도해 주세요.";
			else return "Network error occured. Please try again.";
		}
	}


	/// <summary>
	/// Returns only the message text; no ID validation is done in this class, so changing the rule
	/// elsewhere means updating this text by hand.
	/// </summary>
	public static string chkIDForm {
		get {
			// The Korean rule also asks for at least 5 characters, while the English text leaves
			// the length out.
			if(Cdata.lang == Cdata.Lang.kr) return "아이디는 소문자와 숫자로만 구성되며 최소 5글자 이상이 되어야 합니다.";
			else return "Only small letters and numbers are vaild for ID";
		}
	}

	/// <summary>
	/// As with chkIDForm, this is only the wording of a password rule, with no check attached.
	/// </summary>
	public static string chkPWForm {
		get {
			// As with the ID rule, only the Korean text gives the 5-character minimum.
			if(Cdata.lang == Cdata.Lang.kr) return "비밀번호는 알파벳과 숫자로만 구성되며 최소 5글자 이상이 되어야 합니다.";
			else return "Only alphabet and numbers are vaild for PASSWORD";
		}
	}

	public static string chkPW2Form {
		get {
			// Shown when the second password entry doesn't match the first.
			if(Cdata.lang == Cdata.Lang.kr) return "비밀번호가 일치하지 않습니다.";
			else return "Passwords are not matched.";
		}
	}

	public static string login {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "로그인";
			else return "LOG IN";
		}
	}

	public static string logOut {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "로그아웃";
			else return "LOG OUT";
		}
	}

	/// <summary>
	/// The English text is the single word REGIST, not a full sentence.
	/// </summary>
	public static string userRegist {
		get {
			// This label is used on the button that creates a new account.
			if(Cdata.lang == Cdata.Lang.kr) return "등록";
			else return "REGIST";
		}
	}

	public static string userAccount {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "사용자 계정";
			else return "USER ACCOUNT";
		}
	}

	/// <summary>
	/// The Korean text is a full sentence while the English one is a single word, so a field sized
	/// for SAVING may clip the Korean.
	/// </summary>
	public static string saving {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "데이터 저장 중 입니다";
			else return "SAVING";
		}
	}

	/// <summary>
	/// roomName and userName are field labels in all caps, unlike the sentence-case messages
	/// further down.
	/// </summary>
	public static string roomName {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "방 이름";
			else return "ROOM NAME";
		}
	}

	public static string userName {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "이름";
			else return "USER NAME";
		}
	}

	public static string gotoGarage {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "격납고로 이동";
			else return "GO TO HANGAR";
		}
	}

	/// <summary>
	/// Its key sits near the end of the enum, after adNotReady, while the property comes early in
	/// the class, which shows that property order carries no link to key values.
	/// </summary>
	public static string rocketDamage {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "로켓 데미지";
			else return "ROCKET DAMAGE";
		}
	}

	public static string adNotReady {
		get {
			// The "\n" splits the message into two lines in both languages.
			if(Cdata.lang == Cdata.Lang.kr) return "광고가 모두 소모 되었습니다.\n추후에 다시 이용해 주세요.";
			else return "AD IS NOT READY.\nPLEASE, COME BACK LATER.";
		}
	}

	/// <summary>
	/// hangar is enum value 0 and the first of the main-menu labels that follow.
	/// </summary>
	public static string hangar {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "격납고";
			else return "HANGAR";
		}
	}
	
	public static string shop {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "상점";
			else return "SHOP";
		}
	}

	public static string campaign {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "캠페인";
			else return "CAMPAIGN";
		}
	}
	
	/// <summary>
	/// The English label is shortened to MULTI while the Korean one is the full word.
	/// </summary>
	public static string multi {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "멀티플레이";
			else return "MULTI";
		}
	}

	public static string bombShop {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "폭탄 사기";
			else return "BOMB SHOP";
		}
	}

	public static string normal {
		get {
			// Difficulty label for stage_level 1; hard and impossible follow as 2 and 3.
			if(Cdata.lang == Cdata.Lang.kr) return "초보자";
			else return "NORMAL";
		}
	}

	public static string hard {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "숙련자";
			else return "HARD";
		}
	}

	public static string impossible {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "초고수";
			else return "IMPOSSIBLE";
		}
	}

	public static string reward {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "보상";
			else return "REWARD";
		}
	}

	public static string retry {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "다시하기";
			else return "RETRY";
		}
	}

	public static string missionComplete {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "미션 성공";
			else return "MISSION COMPLETE";
		}
	}

	public static string missionFailed {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "미션 실패";
			else return "MISSION FAILED";
		}
	}

	public static string play {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "플레이";
			else return "PLAY";
		}
	}

	/// <summary>
	/// create and multiRoom share the same Korean text, so in Korean the two cannot be told apart
	/// by their text alone.
	/// </summary>
	public static string create {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "방만들기";
			else return "CREATE";
		}
	}

	public static string multiRoom {
		get {
			// The Korean text here is the same as for create.
			if(Cdata.lang == Cdata.Lang.kr) return "방만들기";
			else return "MULTIPLAY ROOM";
		}
	}

	public static string result {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "결과";
			else return "RESULT";
		}
	}

	/// <summary>
	/// red and blue are display text only; the team tags set in TurretMover come from Cdata.Team
	/// names, not from these strings.
	/// </summary>
	public static string red {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "레드";
			else return "RED";
		}
	}
	public static string blue {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "블루";
			else return "BLUE";
		}
	}

	/// <summary>
	/// The Korean label carries a minutes unit in parentheses, while the English TIMER has no unit.
	/// </summary>
	public static string timer {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "시간(분)";
			else return "TIMER";
		}
	}

	public static string playerCount {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "플레이어수";
			else return "PLAYERS";
		}
	}

	/// <summary>
	/// freeCoin is a plain label and holds no amount; any count has to be added by the caller.
	/// </summary>
	public static string freeCoin {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "무료 코인";
			else return "FREE COIN";
		}
	}

	public static string weight {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "무게";
			else return "WEIGHT";
		}
	}

	/// <summary>
	/// muzzle, coolTime, bombDamage, hp, altitude, gunDamage, speed, turnSpeed and maxBomb form a
	/// block of part and plane stat labels, all in all-caps English.
	/// </summary>
	public static string muzzle {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "총포수";
			else return "MUZZLE";
		}
	}

	public static string coolTime {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "쿨타임";
			else return "COOLTIME";
		}
	}

	public static string bombDamage {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "폭탄 데미지";
			else return "BOMB DAMAGE";
		}
	}

	public static string hp {
		get {
			// Both languages use "HP".
			if(Cdata.lang == Cdata.Lang.kr) return "HP";
			else return "HP";
		}
	}

	public static string altitude {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "최대고도";
			else return "ALTITUDE";
		}
	}
	
	public static string gunDamage {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "총 데미지";
			else return "GUN DAMAGE";
		}
	}
	public static string speed {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "속도";
			else return "SPEED";
		}
	}
	public static string turnSpeed {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "회전속도";
			else return "TURN SPEED";
		}
	}
	public static string maxBomb {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "최대 폭탄";
			else return "MAX BOMB";
		}
	}
	/// <summary>
	/// reinforce and upgrade are separate labels with different Korean wording, so they are not
	/// interchangeable.
	/// </summary>
	public static string reinforce {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "부품 강화";
			else return "REINFORCE";
		}
	}

	public static string upgrade {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "업그레이드";
			else return "UPGRADE";
		}
	}

	/// <summary>
	/// The English text is Buy in mixed case, unlike the nearby all-caps labels.
	/// </summary>
	public static string doPurchase {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "구매하기";
			else return "Buy";
		}
	}

	public static string notEnoughGold {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "금화가 부족합니다.";
			else return "Not enough Gold";
		}
	}

	public static string notEnoughSilver {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "은화가 부족합니다.";
			else return "Not enough Silver";
		}
	}

	/// <summary>
	/// Both GotoShop texts end in a question, while notEnoughGold and notEnoughSilver are plain
	/// statements.
	/// </summary>
	public static string notEnoughGoldGotoShop {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "금화가 부족합니다. 상점으로 이동하시겠습니까?";
			else return "Not enough Gold. Are you going to Shop?";
		}
	}

	/// <summary>
	/// Reached only through this property, since the enum has no matching key.
	/// </summary>
	public static string notEnoughSilverGotoShop {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "은화가 부족합니다. 상점으로 이동하시겠습니까?";
			else return "Not enough Silver. Are you going to Shop?";
		}
	}

	public static string downgraded {
		get {
			// The Korean message is longer than the English one and splits across lines at "\n".
			if(Cdata.lang == Cdata.Lang.kr) return "업그레이드에 실패하고 부품이 부셔져 버려져 다운그레이드가 되었습니다.\n황금 코인 업그레이드는 확률을 높이고 다운그레이드 되지 않습니다.";
			else return "Upgrade failed!\nComponent is broken and downgraded.\nGold coin raise probability and prevent to downgrade.";
		}
	}

	public static string upgradeFailed {
		get {
			// Unlike downgraded, this text is for a failure where the part keeps its level.
			if(Cdata.lang == Cdata.Lang.kr) return "업그레이드에 실패하였습니다. \n황금 코인 업그레이드는 확률을 높이고 다운그레이드 되지 않습니다.";
			else return "Upgrade failed\nGold coin raise probability and prevent to downgrade.";
		}
	}

	/// <summary>
	/// A single-line message in both languages, unlike the failure texts above, which contain line
	/// breaks.
	/// </summary>
	public static string upgradeSuccess {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "업그레이드에 성공하였습니다.";
			else return "Upgrade complete!";
		}
	}

	/// <summary>
	/// The English LOADING has no trailing dots or ellipsis, so any animation has to add them.
	/// </summary>
	public static string loading {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "로딩중";
			else return "LOADING";
		}
	}

	public static string message {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "메시지";
			else return "MESSAGE";
		}
	}

	/// <summary>
	/// message and notice are separate title words with different texts in both languages.
	/// </summary>
	public static string notice {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "알림";
			else return "NOTICE";
		}
	}

	public static string ok {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "확인";
			else return "OK";
		}
	}

	public static string menu {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "메뉴";
			else return "MENU";
		}
	}

	public static string close {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "닫기";
			else return "CLOSE";
		}
	}

	public static string quit {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "나가기";
			else return "QUIT";
		}
	}

	public static string resume {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "되돌아가기";
			else return "RESUME";
		}
	}

	/// <summary>
	/// gameStart and play are distinct properties with different texts, START and PLAY in English.
	/// </summary>
	public static string gameStart {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "게임시작";
			else return "START";
		}
	}

	/// <summary>
	/// yes and no return short single words in both languages.
	/// </summary>
	public static string yes {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "예";
			else return "YES";
		}
	}

	public static string no {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "아니오";
			else return "NO";
		}
	}

	public static string congratulation {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "축하합니다";
			else return "CONGRATULATIONS";
		}
	}

	/// <summary>
	/// done and ok differ in both languages, so they are not interchangeable as button texts.
	/// </summary>
	public static string done {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "완료";
			else return "DONE";
		}
	}


	/// <summary>
	/// The Korean text is longer than BACK, which matters where the button width is fixed.
	/// </summary>
	public static string back {
		get {
			if(Cdata.lang == Cdata.Lang.kr) return "뒤로가기";
			else return "BACK";
		}
	}


	public static string remoteBombing {
		get {
			// The Korean and English labels name this feature differently.
			if(Cdata.lang == Cdata.Lang.kr) return "로켓 폭격";
			else return "MULTI ROCKETS";
		}
	}

}
