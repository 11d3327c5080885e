/*
 * Drives the menu through a fresh Play host per test and checks what its panels show and what
 * Cdata holds afterwards. Most tests start at the menu through Play.Menu, which skips the intro,
 * and can seed saved data as JSON of strings. Commands are text passed to play.Run: wait steps
 * game time, tap names an object path and a handler, type fills an input, load changes scene.
 * play.Show reads a label or panel back as a string such as "alpha 1" or "playing". Dispose resets
 * the engine and deletes the prefs file, so no test sees another's state.
 */
using System.Globalization;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Object paths under the UI root; Hangar has no trailing slash because it is also tapped as an
	/// object.
	/// </summary>
	const string Base = "UI Root/Base_panel/";
	const string Msg = "UI Root/Message_panel/";
	const string Hangar = "UI Root/Hangar_panel";

	[Fact]
	public void IntroLeadsToTheMenuWithTheStartingCoins()
	{
		using Play play = new Play();
		// At 2.9 seconds the intro has not finished, but the flag for the first menu visit is
		// already set.
		play.Run("wait 2.9");
		Assert.True(Cdata.firstMenuScene);
		// By 4.0 seconds in total the menu scene has loaded.
		play.Run("wait 1.1");
		Assert.Contains("scene: menu", play.output.ToString());
		Assert.Equal("50", play.Show(Base + "Gold/Label"));
		// Numbers are shown with group separators, so 5000 silver reads "5,000".
		Assert.Equal("5,000", play.Show(Base + "Silver/Label"));
		Assert.Equal("50", play.Show(Base + "Bomb/Label"));
		Assert.Equal("5", play.Show(Base + "RemoteCall/Label"));
		Assert.Equal("ACR_13", play.Show("UI Root/Main_panel/Ver_Label"));
	}

	[Fact]
	public void MenuStartsItsMusicAndFillsItsLabels()
	{
		using Play play = Play.Menu();
		Assert.Equal("BGM/menu_bgm playing", play.Show("MainCamera/BGM1"));
		Assert.True(play.Get<AudioSource>("MainCamera/BGM1").loop);
		// The second music track starts later, so the test waits ten seconds before checking it.
		play.Run("wait 10");
		Assert.StartsWith("BGM/menu_sfx_", play.Show("MainCamera/BGM2"));
		Assert.Equal("cls_1", play.Show(Base + "UserData/Sprite"));
		Assert.Equal("Captain", play.Show(Base + "UserData"));
		// The bomb and rocket panels show the single prices, 45 and 515 silver, which the purchase
		// tests below rely on.
		Assert.Equal("45", play.Show("UI Root/Bomb_panel/Body/Panel/BombSilver/Label"));
		Assert.Equal("515", play.Show("UI Root/RmoteCall_panel/Body/Panel/RocketSilver/Label"));
		Assert.Equal("alpha 0", play.Show("UI Root/Campaign_panel"));
	}

	[Fact]
	public void BackFromACampaignOpensTheCampaignPanelAndFromMultiplayerTheLobby()
	{
		// FromWhere 1 means the player came back from a campaign, so the campaign panel is visible
		// at once.
		using (Play play = Play.Menu("{\"FromWhere\":\"1\"}"))
			Assert.Equal("alpha 1", play.Show("UI Root/Campaign_panel"));
		using (Play play = Play.Menu("{\"FromWhere\":\"2\"}"))
		{
			// The multiplayer panel opens only after a short delay, so the test steps 0.1 seconds
			// first.
			play.Run("wait 0.1");
			Assert.Equal("alpha 1", play.Show("UI Root/Multi_panel"));
		}
	}

	[Fact]
	public void RankUpShowsTheRewardAndClosingSavesIt()
	{
		using Play play = Play.Menu("{\"crashedPlaneCounter\":\"50\"}");
		Assert.Equal("alpha 1", play.Show("UI Root/RankUp_panel"));
		Assert.Equal("cls_3", play.Show("UI Root/RankUp_panel/rank_sprite"));
		// The rank 3 reward is 1,500 silver.
		Assert.Equal("1,500", play.Show("UI Root/RankUp_panel/rankReward_lbl"));
		play.Run("tap \"UI Root/RankUp_panel\" closeRankUp");
		Assert.Equal(3, Cdata.userRank);
		// Closing the panel credits the reward: 5,000 + 1,500 = 6,500.
		Assert.Equal("6,500", play.Show(Base + "Silver/Label"));
		Assert.Equal("alpha 0", play.Show("UI Root/RankUp_panel"));
	}

	[Fact]
	public void BombsAndRocketsAreBoughtWithSilver()
	{
		using Play play = Play.Menu();
		// One bomb, twenty bombs and one rocket: 5,000 − 45 − 900 − 515 = 3,540 silver, and bombs
		// become 50 + 1 + 20 = 71.
		play.Run("tap MenuManager purchaseBomb", "tap MenuManager purchaseBombx20", "tap MenuManager purchaseRemoteCall");
		Assert.Equal("3,540", play.Show(Base + "Silver/Label"));
		Assert.Equal("71", play.Show(Base + "Bomb/Label"));
		Assert.Equal("6", play.Show(Base + "RemoteCall/Label"));
		Assert.Equal("coin playing", play.Show("MainCamera/SFX2"));
	}

	[Fact]
	public void TooLittleSilverGivesTheMessageAndChangesNothing()
	{
		using Play play = Play.Menu();
		// Twenty rockets cost more than the starting 5,000 silver.
		play.Run("tap MenuManager purchaseRemoteCallx20");
		Assert.Equal("Not enough Silver", play.Show(Msg + "body_lbl"));
		Assert.Equal("btn_error playing", play.Show("MainCamera/SFX1"));
		// A failed purchase spends no silver and adds no rockets.
		Assert.Equal(5000, Cdata.silver);
		Assert.Equal(5, Cdata.remoteCall);
	}

	[Fact]
	public void GoldIsExchangedForSilverWhileThereAreTen()
	{
		using Play play = Play.Menu("{\"gold\":\"15\"}");
		// Each exchange takes 10 gold for 1,300 silver. From 15 gold the first tap gives 5 gold
		// and 6,300 silver, and the second fails because only 5 gold remain.
		play.Run("tap MenuManager exchngerGold2Silver", "tap MenuManager exchngerGold2Silver");
		Assert.Equal("5", play.Show(Base + "Gold/Label"));
		Assert.Equal("6,300", play.Show(Base + "Silver/Label"));
		Assert.Equal("Not enough Gold", play.Show(Msg + "body_lbl"));
	}

	[Fact]
	public void CoinPacksAreCreditedOnlyWhenTheBillingIsPaid()
	{
		using Play play = Play.Menu();
		// The menu is loaded again so the billing setup can run. The purchase is then made with
		// billing unpaid.
		play.Run("load menu", "wait 0.1", "tap MenuManager purchaseCoin silver1");
		Assert.Equal(5000, Cdata.silver);
		// The paid flag is reset in finally so a failed assertion cannot leave it on for later
		// tests.
		Billing.SetPaidForTest(true);
		try { play.Run("tap MenuManager purchaseCoin gold2", "tap MenuManager purchaseCoin silver3"); }
		finally { Billing.SetPaidForTest(false); }
		// The gold2 pack adds 12,000 gold to the 50 and silver3 adds 1,600,000 silver to the
		// 5,000.
		Assert.Equal("12,050", play.Show(Base + "Gold/Label"));
		Assert.Equal("1,605,000", play.Show(Base + "Silver/Label"));
	}

	[Fact]
	public void AnAdGivesFreeCoinsOncePerPlay()
	{
		using Play play = Play.Menu();
		// After 0.2 seconds the ad has not finished, so nothing has been credited yet.
		play.Run("tap MenuManager showADandGiveCoin", "wait 0.2");
		Assert.Equal(5000, Cdata.silver);
		play.Run("wait 0.2");
		// The prize may be gold or silver, so either balance growing passes.
		Assert.True(Cdata.silver > 5000 || Cdata.gold > 50);
		Assert.StartsWith("+ ", play.Show(Msg + "body_lbl"));
		// A second ad in the same play is refused with a message.
		play.Run("tap MenuManager showADandGiveCoin");
		Assert.StartsWith("AD IS NOT READY", play.Show(Msg + "body_lbl"));
	}

	[Fact]
	public void TheHangarPagesThroughThePlanesAndChoosesOwnedOnes()
	{
		using Play play = Play.Menu("{\"user_opened_planes\":\"p47,stuka\"}");
		MenuPlaneFanMover p47 = play.Get<MenuPlaneFanMover>("Hangar/p47/propeller");
		MenuPlaneFanMover stuka = play.Get<MenuPlaneFanMover>("Hangar/stuka/propeller");
		Assert.True(p47.rolling);
		// goLeft moves to the next plane. An owned plane is chosen and only its propeller turns.
		play.Run("tap \"" + Hangar + "\" goLeft");
		Assert.Equal("STUKA", play.Show(Hangar + "/name_lbl"));
		Assert.Equal(Cdata.Plane.stuka, Cdata.choosed_plane);
		Assert.True(stuka.rolling && !p47.rolling);
		play.Run("tap \"" + Hangar + "\" goLeft");
		Assert.Equal("STIRLING BOMBER", play.Show(Hangar + "/name_lbl"));
		// Stirling bomber is not owned, so its price is shown and the choice stays on stuka.
		Assert.Equal("200,000", play.Show(Hangar + "/silver_lbl"));
		Assert.Equal(Cdata.Plane.stuka, Cdata.choosed_plane);
		Assert.False(stuka.rolling);
		// Two steps right lead back from the stirling bomber to P47.
		play.Run("tap \"" + Hangar + "\" goRight", "tap \"" + Hangar + "\" goRight");
		Assert.Equal("P47", play.Show(Hangar + "/name_lbl"));
		play.Run("wait 2");
		// The camera moves over two seconds to within half a unit of its hangar view.
		Assert.True(Vector3.Distance(Camera.main.transform.position, new Vector3(0, 3.5f, -7)) < 0.5f);
		// togglePanel hides the panel widget and shows it again on the next tap.
		play.Run("tap \"" + Hangar + "\" togglePanel");
		Assert.Equal("alpha 0", play.Show(Hangar + "/panelWidget"));
		play.Run("tap \"" + Hangar + "\" togglePanel");
		Assert.Equal("alpha 1", play.Show(Hangar + "/panelWidget"));
	}

	[Fact]
	public void APlaneIsBoughtOnceWithTheCoinOnItsButton()
	{
		using Play play = Play.Menu();
		// The plane to the right of P47 is the spitfire. It costs 8,000 silver or 41 gold, so
		// silver fails with the starting 5,000.
		play.Run("tap \"" + Hangar + "\" goRight", "tap \"" + Hangar + "\" purchasePlane Silver");
		Assert.Equal("Not enough Silver", play.Show(Msg + "body_lbl"));
		play.Run("tap \"" + Hangar + "\" purchasePlane Gold");
		// 50 − 41 = 9 gold left. The bought plane becomes the choice and starts at level 1.
		Assert.Equal("9", play.Show(Base + "Gold/Label"));
		Assert.True(Cdata.user_opened_planes(Cdata.Plane.spitfire));
		Assert.Equal(Cdata.Plane.spitfire, Cdata.choosed_plane);
		Assert.Equal("Lv.1", play.Show(Hangar + "/hpLevel_lbl"));
		// A plane that is already owned is not bought again, so gold stays at 9.
		play.Run("tap \"" + Hangar + "\" purchasePlane Gold");
		Assert.Equal(9, Cdata.gold);
	}

	[Fact]
	public void AnUpgradeIsPaidAndResolvedTwoSecondsLater()
	{
		using Play play = Play.Menu();
		// At level 1, turn speed goes from 200 to 210 for 2,210 silver.
		play.Run("tap \"" + Hangar + "\" upgradeComponent TurnSpeed");
		Assert.Equal("UPGRADE TURNSPEED", play.Show("UI Root/Upgrade_panel/title_lbl"));
		Assert.Equal("200", play.Show("UI Root/Upgrade_panel/from_lbl"));
		Assert.Equal("210", play.Show("UI Root/Upgrade_panel/to_lbl"));
		Assert.Equal("2,210", play.Show("UI Root/Upgrade_panel/silver_lbl"));
		play.Run("tap \"UI Root/Upgrade_panel\" upgradeBySilver", "wait 1.9");
		// Silver is taken at once (5,000 − 2,210 = 2,790), but the level stays 1 until the result
		// is resolved about two seconds later.
		Assert.Equal(2790, Cdata.silver);
		Assert.Equal(1, Cdata.plane_turn_speed_level(Cdata.Plane.p47, 0));
		play.Run("wait 0.2");
		// Level 1 upgrades always succeed.
		Assert.Equal(2, Cdata.plane_turn_speed_level(Cdata.Plane.p47, 0));
		Assert.Equal("Lv.2", play.Show(Hangar + "/turnspeedLevel_lbl"));
		Assert.Equal("Upgrade complete!", play.Show(Msg + "body_lbl"));
	}

	[Fact]
	public void TooLittleForAnUpgradeOffersTheShop()
	{
		using Play play = Play.Menu("{\"gold\":\"5\"}");
		// An HP upgrade at level 1 costs 13 gold, more than the seeded 5.
		play.Run("tap \"" + Hangar + "\" upgradeComponent HP", "tap \"UI Root/Upgrade_panel\" upgradeByGold");
		Assert.Equal("Not enough Gold. Are you going to Shop?", play.Show(Msg + "body_lbl"));
		// A select message has yes and no buttons but no confirm button.
		Assert.Null(GameObject.Find(Msg + "confirm_btn"));
		Assert.Equal(5, Cdata.gold);
		// No closes the message without opening the shop.
		play.Run("tap \"" + Msg + "no_btn\" OnClick");
		// The next message's yes runs its own callbacks only, not the earlier message's.
		MenuManager.instance.showMessage(Cdata.MessageUIType.Select, "Message", "Next");
		// Yes on this plain select message leaves the shop hidden.
		play.Run("tap \"" + Msg + "yes_btn\" OnClick");
		Assert.Equal("alpha 0", play.Show("UI Root/Shop_panel"));
		// The same message raised by the failed upgrade opens the shop on yes and closes the
		// message.
		play.Run("tap \"UI Root/Upgrade_panel\" upgradeByGold", "tap \"" + Msg + "yes_btn\" OnClick");
		Assert.Equal("alpha 1", play.Show("UI Root/Shop_panel"));
		Assert.Equal("alpha 0", play.Show("UI Root/Message_panel"));
	}

	[Fact]
	public void AnAlarmHasOneButtonThatClosesIt()
	{
		using Play play = Play.Menu("{\"gold\":\"5\"}");
		play.Run("tap MenuManager exchngerGold2Silver");
		Assert.Equal("NOTICE", play.Show(Msg + "title_lbl"));
		Assert.Null(GameObject.Find(Msg + "yes_btn"));
		play.Run("tap \"" + Msg + "confirm_btn\" OnClick");
		Assert.Equal("alpha 0", play.Show("UI Root/Message_panel"));
	}

	[Fact]
	public void TheCampaignPanelOffersOpenStagesAndStartsTheGame()
	{
		using Play play = Play.Menu("{\"opened_stage\":\"2\"}");
		const string Stages = "UI Root/Campaign_panel/Stages/";
		// Stage 2 is open and stage 3 is locked, because opened_stage is 2.
		Assert.NotNull(GameObject.Find(Stages + "2/open_gm"));
		Assert.NotNull(GameObject.Find(Stages + "3/lock_gm"));
		// Tapping a locked stage leaves the selected stage at 1.
		play.Run("tap \"" + Stages + "3\" play");
		Assert.Equal(1, Cdata.stage);
		// The impossible toggle sets the level to 3 and turns the normal toggle off.
		play.Run("tap \"" + Stages + "2\" play", "tap \"UI Root/Campaign_panel/impo_toggle\" OnClick");
		Assert.Equal(3, Cdata.stage_level);
		// The reward shown for stage 2 on that level is 1,900 silver.
		Assert.Equal("1,900", play.Show("UI Root/Campaign_panel/reward_lbl"));
		Assert.Equal("off", play.Show("UI Root/Campaign_panel/normal_toggle"));
		// Starting a campaign shows the loading panel and sets a single-player game. The game
		// scene loads on the next step.
		play.Run("tap \"UI Root/Campaign_panel\" playCampaign");
		Assert.Equal("alpha 1", play.Show("UI Root/Loading_panel"));
		Assert.Equal(Cdata.GameType.Single, Cdata.gameType);
		play.Run("wait 0.1");
		Assert.Contains("scene: game", play.output.ToString());
	}

	[Fact]
	public void TheUserNameIsSavedTrimmedAndNeverEmpty()
	{
		using Play play = Play.Menu();
		// Spaces around the name are cut before it is saved.
		play.Run("type \"UI Root/Base_panel/UserData\" \"  Ace \"", "tap MenuManager setUserName");
		Assert.Equal("Ace", Cdata.user_name);
		// A name of only spaces is not saved, and the earlier name stays.
		play.Run("type \"UI Root/Base_panel/UserData\" \"   \"", "tap MenuManager setUserName");
		Assert.Equal("Ace", Cdata.user_name);
	}

	[Fact]
	public void TextsFollowTheSystemLanguage()
	{
		CultureInfo culture = CultureInfo.CurrentUICulture;
		// The UI culture is set to Korean before the host starts, because texts are chosen at
		// start. It is restored in finally.
		CultureInfo.CurrentUICulture = new CultureInfo("ko-KR");
		try
		{
			using Play play = Play.Menu();
			Assert.Equal("격납고", play.Show("UI Root/Main_panel/hangar_Label"));
			// The loading tip is in Hangul syllables, and its author line still starts with "- ".
			Assert.Matches("[가-힣]", play.Show("UI Root/Loading_panel/txt_lbl"));
			Assert.StartsWith("- ", play.Show("UI Root/Loading_panel/cont_lbl"));
		}
		finally { CultureInfo.CurrentUICulture = culture; }
		using Play english = Play.Menu();
		Assert.Equal("HANGAR", english.Show("UI Root/Main_panel/hangar_Label"));
		string author = english.Show("UI Root/Loading_panel/cont_lbl");
		Assert.StartsWith("- ", author);
		// The author's name after "- " is not part of the tip text.
		Assert.DoesNotContain(author.Substring(2), english.Show("UI Root/Loading_panel/txt_lbl"));
	}

	[Fact]
	public void QuitEndsTheProgram()
	{
		using Play play = Play.Menu();
		// Execute is called directly, not through Run, because the test needs its result: false
		// for the quit command. The click sound still plays.
		Assert.False(play.host.Execute("tap MenuManager quitApplication"));
		Assert.Equal("btn_click playing", play.Show("MainCamera/SFX1"));
	}
}
