/*
 * Drives the menu scene through text commands on Play and checks the user panel's register, login
 * and logout against a local AccountServer. Each test gets a fresh server on a free loopback port.
 * WWWHelper.serverUrl, a static shared by every request, is pointed at that server in the
 * constructor and restored in Dispose. The static helpers build tap and type commands on the user
 * panel's paths, and Until waits out the server's asynchronous replies before assertions read
 * Cdata or the message label.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class AccountTests : IDisposable
{
	const string Form = "UI Root/User_panel";
	const string Msg = "UI Root/Message_panel/body_lbl";
	readonly AccountServer server;
	/// <summary>
	/// Read before the constructor body replaces the static, so Dispose can put back the address
	/// the other tests expect.
	/// </summary>
	readonly string url = WWWHelper.serverUrl;

	public AccountTests()
	{
		// Port 0 lets the system pick a free port; the listener is stopped again so AccountServer
		// can bind that number.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server = new AccountServer(port);
		WWWHelper.serverUrl = "http://localhost:" + port + "/";
	}
	public void Dispose()
	{
		server.Stop();
		WWWHelper.serverUrl = url;
	}

	/// <summary>
	/// fields alternates input name and value, so its length must be even. The pair registId_input,
	/// pilot1 types pilot1 into that input of the user panel.
	/// </summary>
	static void Fill(Play play, params string[] fields)
	{
		for (int i = 0; i < fields.Length; i += 2) play.Run("type \"" + Form + "/" + fields[i] + "\" \"" + fields[i + 1] + "\"");
	}
	static void Register(Play play, string id, string pw, string pw2)
	{
		play.Run("tap MenuManager showUserPanel", "tap \"" + Form + "\" showRegistForm");
		Fill(play, "registId_input", id, "registPw_input", pw, "registPw2_input", pw2);
		play.Run("tap \"" + Form + "\" formCheckRegist");
	}
	static void Login(Play play, string id, string pw)
	{
		play.Run("tap MenuManager showUserPanel");
		Fill(play, "loginId_input", id, "loginPw_input", pw);
		play.Run("tap \"" + Form + "\" formCheckLogin");
	}
	/// <summary>
	/// Splitting on the marker gives one more piece than it occurs: an output with two menu loads
	/// splits into three pieces, giving 2.
	/// </summary>
	static int Loads(Play play) { return play.output.ToString().Split("scene: menu").Length - 1; }

	[Fact]
	public void TheUserPanelOffersLoginOrLogout()
	{
		using (Play play = Play.Menu())
		{
			play.Run("tap MenuManager showUserPanel");
			Assert.Equal("alpha 1", play.Show(Form));
			Assert.NotNull(GameObject.Find(Form + "/login_gm"));
			Assert.Null(GameObject.Find(Form + "/logout_gm"));
		}
		using (Play play = Play.Menu("{\"user_id\":\"pilot1\",\"user_name\":\"Ace\"}"))
		{
			play.Run("tap MenuManager showUserPanel");
			Assert.Null(GameObject.Find(Form + "/login_gm"));
			Assert.Equal("pilot1", play.Show(Form + "/logoutId_lbl"));
			Assert.Equal("Ace", play.Show(Form + "/logoutName_lbl"));
		}
	}

	[Fact]
	public void RegisteringChecksTheFormAndSavesTheAccount()
	{
		using Play play = Play.Menu();
		Register(play, "abc1", "secret1", "secret1");
		// The first three attempts are refused on the form itself with a message, and no account
		// is made, as the empty user_id below confirms.
		Assert.Equal("Only small letters and numbers are vaild for ID", play.Show(Msg));
		Assert.Equal("btn_error playing", play.Show("MainCamera/SFX1"));
		Register(play, "pilot1", "Secret1", "Secret1");
		Assert.Equal(Lang.chkPWForm, play.Show(Msg));
		Register(play, "pilot1", "secret1", "secret2");
		Assert.Equal("Passwords are not matched.", play.Show(Msg));
		Assert.Equal("", Cdata.user_id);
		Register(play, "pilot1", "secret1", "secret1");
		play.Until(() => Cdata.user_id == "pilot1");
		Assert.Equal("secret1", Cdata.user_pw);
		// A successful registration ends with the menu loading again, making two menu loads in the
		// output.
		play.Run("wait 0.04");
		Assert.Equal(2, Loads(play));
	}

	[Fact]
	public void ATakenIdIsRefusedWithTheServersMessage()
	{
		using Play play = Play.Menu();
		Register(play, "pilot1", "secret1", "secret1");
		play.Until(() => Cdata.user_id == "pilot1");
		play.Run("tap \"" + Form + "\" doLogout", "wait 0.04");
		Register(play, "pilot1", "other22", "other22");
		play.Until(() => play.Show(Msg) == "The id is already taken.");
		Assert.Equal("alpha 0", play.Show("UI Root/UserLoading_panel"));
		Assert.Equal("", Cdata.user_id);
	}

	[Fact]
	public void LoggingInRestoresTheStoredDataAndLoggingOutClearsIt()
	{
		using Play play = Play.Menu("{\"user_opened_planes\":\"p47,stuka\",\"stuka_level_speed\":\"4\",\"opened_stage\":\"3\",\"crashedPlaneCounter\":\"9\"}");
		Register(play, "pilot1", "secret1", "secret1");
		play.Until(() => Cdata.user_id == "pilot1");
		// The purchase made here is what login restores later: silver 5,000 becomes 4,100 and
		// bombs 50 become 70.
		play.Run("wait 0.04", "type \"UI Root/Base_panel/UserData\" Ace", "tap MenuManager setUserName", "tap MenuManager purchaseBombx20");
		// Coming back to the menu while logged in stores the data.
		play.Run("load menu", "wait 0.02");
		Assert.Equal(3, Loads(play));
		bool stored = false;
		// The flag turns true only on an error-free reply to the store form, so Until waits for
		// the data to reach the server before logging out.
		WWWHelper.instance.OnHttpRequest += (id, www) => stored = id == (int)Cdata.FormID.store && www.error == null;
		play.Until(() => stored);
		play.Run("tap \"" + Form + "\" doLogout", "wait 0.04");
		Assert.Equal("", Cdata.user_id);
		// Logging out puts back the defaults: 5,000 silver, 50 gold and no stuka.
		Assert.Equal("5,000", play.Show("UI Root/Base_panel/Silver/Label"));
		Assert.Equal("50", play.Show("UI Root/Base_panel/Gold/Label"));
		Assert.False(Cdata.user_opened_planes(Cdata.Plane.stuka));

		Login(play, "pilot1", "secret1");
		play.Until(() => Cdata.user_id == "pilot1");
		play.Run("wait 0.04");
		Assert.Equal("4,100", play.Show("UI Root/Base_panel/Silver/Label"));
		Assert.Equal(70, Cdata.bomb);
		Assert.Equal("Ace", Cdata.user_name);
		Assert.Equal(3, Cdata.opened_stage);
		Assert.Equal(9, Cdata.crashedPlaneCounter);
		Assert.True(Cdata.user_opened_planes(Cdata.Plane.stuka));
		Assert.Equal(4, Cdata.plane_speed_level(Cdata.Plane.stuka, 0));
	}

	[Fact]
	public void AWrongPasswordOrNoServerGivesTheNetworkError()
	{
		using Play play = Play.Menu();
		// A capital letter fails the ID check before any request is sent. The next login names an
		// account not yet registered, so it ends in the network error.
		Login(play, "Pilot1", "secret1");
		Assert.Equal(Lang.chkIDForm, play.Show(Msg));
		Login(play, "pilot1", "secret");
		play.Until(() => play.Show(Msg) == Lang.networkError);
		Register(play, "pilot1", "secret1", "secret1");
		play.Until(() => Cdata.user_id == "pilot1");
		play.Run("wait 0.04", "tap \"" + Form + "\" doLogout", "wait 0.04");
		Login(play, "pilot1", "secret2");
		play.Until(() => play.Show(Msg) == Lang.networkError);
		// With the server stopped, even the right password ends in the network error and leaves
		// the user logged out.
		server.Stop();
		play.Run("tap \"UI Root/Message_panel/confirm_btn\" OnClick");
		Login(play, "pilot1", "secret1");
		play.Until(() => play.Show("UI Root/Message_panel") == "alpha 1");
		Assert.Equal(Lang.networkError, play.Show(Msg));
		Assert.Equal("", Cdata.user_id);
	}
}
