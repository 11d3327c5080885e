/*
 * Exercises the multiplayer lobby, room creation and a running match, each starting from the menu.
 * Lobby adds rooms with room commands before the lobby opens. Opened moves every listed room's
 * start time back in its u property, and Match joins the first row and waits for the user's plane.
 * A room command gives a name, the player count, the maximum players and a number the timer checks
 * treat as minutes. Start times are real UTC ticks, so timer checks depend on wall-clock time as
 * well as on stepped game time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MultiplayerTests
{
	const string Grid = "UI Root/Multi_panel/Window/Panel/Scroll View/Grid";
	const string Ui = "UI Root/User_panel/";

	static Play Lobby(params string[] rooms)
	{
		Play play = Play.Menu();
		// Rooms must exist before beginMultiPlay, because the list is filled when the lobby opens.
		foreach (string room in rooms) play.Run("room " + room);
		play.Run("tap \"UI Root/Multi_panel\" beginMultiPlay");
		Assert.Equal("alpha 1", play.Show("UI Root/Loading_panel"));
		// The loading panel hides and the list is filled after 0.04 seconds of stepped time.
		play.Run("wait 0.04");
		return play;
	}
	/// <summary>Moves the start of every room back, as if it had opened that many seconds ago.</summary>
	static void Opened(double secondsAgo)
	{
		// u holds the room's start as UTC ticks. Subtracting secondsAgo makes the match timer run
		// as if that time had passed.
		foreach (RoomInfo r in PhotonNetwork.GetRoomList()) r.customProperties["u"] = System.DateTime.UtcNow.AddSeconds(-secondsAgo).Ticks;
	}
	static string[] Rows()
	{
		// Each row reads as name and count, for example "Alpha 1/4" for a room with 1 of 4
		// players.
		return GameObject.Find(Grid).GetComponent<UIGrid>().GetChildList()
			.Select(r => r.GetComponent<MultiPlayRow>().roomname_lbl.text + " " + r.GetComponent<MultiPlayRow>().cnt_lbl.text).ToArray();
	}
	/// <summary>Joins the lobby's first room and waits for the user's plane.</summary>
	static Play Match(string room, double openedAgo = 0)
	{
		Play play = Lobby(room);
		Opened(openedAgo);
		// The user's plane appears about a second after joining, so 1.2 seconds are stepped.
		play.Run("tap \"" + Grid + "/MultiplayRoomRow(Clone)\" doPlay", "wait 1.2");
		return play;
	}
	/// <summary>
	/// The user's plane in the running match, or null before it appears.
	/// </summary>
	static PlaneMover User { get { return GameManager.instnace.user_pm; } }

	[Fact]
	public void TheLobbyListsTheRoomsAndLeavingHidesIt()
	{
		using Play play = Lobby("Alpha 1 4 5");
		Assert.True(PhotonNetwork.connected);
		Assert.Equal("alpha 0", play.Show("UI Root/Loading_panel"));
		Assert.Equal("alpha 1", play.Show("UI Root/Multi_panel"));
		Assert.Equal(new[] { "Alpha 1/4" }, Rows());
		// New rooms appear only after refreshRoomList is tapped.
		play.Run("room \"Beta zone\" 3 6 7", "tap \"UI Root/Multi_panel\" refreshRoomList", "wait 0.02");
		Assert.Equal(new[] { "Alpha 1/4", "Beta zone 3/6" }, Rows());
		// Rows are laid out 100 units apart, from 0 downwards.
		Assert.Equal(new[] { 0f, -100f }, GameObject.Find(Grid).GetComponent<UIGrid>().GetChildList().Select(r => r.localPosition.y));
		play.Run("tap \"UI Root/Multi_panel\" endMultiPlay", "wait 0.04");
		Assert.False(PhotonNetwork.connected);
		Assert.Equal("alpha 0", play.Show("UI Root/Multi_panel"));
	}

	[Fact]
	public void ARowJoinsItsRoomUnlessItIsFull()
	{
		using Play play = Lobby("Full 2 2 3", "Open 1 4 3");
		// Full has 2 of 2 players, so its row joins no room and the lobby stays open.
		play.Run("tap \"" + Grid + "/MultiplayRoomRow(Clone)[0]\" doPlay", "wait 0.04");
		Assert.Null(PhotonNetwork.room);
		Assert.Equal("alpha 1", play.Show("UI Root/Multi_panel"));
		play.Run("tap \"" + Grid + "/MultiplayRoomRow(Clone)[1]\" doPlay");
		Assert.Equal("alpha 0", play.Show("UI Root/Multi_panel"));
		play.Run("wait 0.04");
		Assert.Equal("Open", PhotonNetwork.room.customProperties["r"]);
		// Joining adds the user to the one player already there.
		Assert.Equal(2, PhotonNetwork.room.playerCount);
		Assert.Equal(Cdata.GameType.Multi, Cdata.gameType);
		Assert.Contains("scene: game", play.output.ToString());
	}

	[Fact]
	public void TheRoomFormCreatesARoomWithItsDefaults()
	{
		using Play play = Lobby();
		const string Form = "UI Root/MultiRoom_panel/";
		play.Run("tap \"UI Root/MultiRoom_panel\" refreshUserName");
		Assert.Equal("Captain", play.Show(Form + "userName_input"));
		// A blank name is saved as GUEST. "6 MEMBERS" sets 6 as the maximum players and "7 MIN"
		// sets 7 as the timer.
		play.Run("type \"" + Form + "userName_input\" \"  \"", "type \"" + Form + "member_list\" \"6 MEMBERS\"",
			"type \"" + Form + "timer_list\" \"7 MIN\"", "tap \"UI Root/MultiRoom_panel\" formSubmit", "wait 0.04");
		Assert.Equal("GUEST", Cdata.user_name);
		RoomInfo room = PhotonNetwork.GetRoomList().Single();
		// With no room name given, the room is called War Zone.
		Assert.Equal("War Zone", room.customProperties["r"]);
		Assert.Equal(7, room.customProperties["t"]);
		Assert.Equal(6, room.maxPlayers);
		Assert.Equal(Cdata.GameType.Multi, Cdata.gameType);
		Assert.Contains("scene: game", play.output.ToString());
	}

	[Fact]
	public void ARoomThatCannotBeCreatedClosesTheLoadingScreen()
	{
		using Play play = Lobby();
		// Without a connection the room cannot be created, so the loading screen closes and a
		// message is shown.
		PhotonNetwork.Disconnect();
		play.Run("tap \"UI Root/MultiRoom_panel\" formSubmit");
		Assert.Equal("alpha 0", play.Show("UI Root/Loading_panel"));
		Assert.Equal("Failed to open the room.\nPlease try again.", play.Show("UI Root/Message_panel/body_lbl"));
	}

	[Fact]
	public void WithoutAConnectionTheMatchGoesBackToTheMenu()
	{
		using Play play = Play.Menu("{\"gameType\":\"1\"}");
		play.Run("load game", "wait 0.04");
		Assert.EndsWith("scene: game\nscene: menu\n", play.output.ToString().Replace("\r", ""));
	}

	[Fact]
	public void TheUserJoinsTheSmallerTeamAfterASecond()
	{
		using Play play = Lobby("Alpha 1 4 5");
		// The room opened 61.5 seconds ago with 5 minutes, so a little under 4 minutes remain.
		Opened(61.5);
		play.Run("tap \"" + Grid + "/MultiplayRoomRow(Clone)\" doPlay", "wait 0.9");
		// After 0.9 seconds the plane does not exist yet, and by 1.2 seconds it does.
		Assert.Null(User);
		play.Run("wait 0.3");
		// Both teams are empty, and the user goes to red. Red starts with z between 240 and 300
		// and a heading of 180 degrees.
		Assert.Equal(Cdata.Team.Red, User.myTeam);
		Assert.InRange(User.transform.position.z, 240, 300);
		Assert.Equal(180, User.transform.eulerAngles.y, 1);
		play.Run("wait 1");
		Assert.Equal("1", play.Show(Ui + "RedCnt_Label"));
		Assert.Equal("0", play.Show(Ui + "BlueCnt_Label"));
		// About 5:00 − 1:01.5 − 3.2 s of steps leaves a time between 3:50 and 3:59.
		Assert.Matches("^3:5[0-9]$", play.Show(Ui + "Timer_Label"));
	}

	[Fact]
	public void ACrashedPlaneComesBackAfterThreeSeconds()
	{
		using Play play = Match("Alpha 1 4 5");
		// A height of 1 counts as a crash, so the plane's body is hidden.
		User.transform.position = new Vector3(0, 1, 270);
		play.Run("wait 0.1");
		Assert.False(User.muptiplay_body.activeSelf);
		play.Run("wait 3.1");
		Assert.True(User.muptiplay_body.activeSelf);
		// The plane comes back about three seconds later, at a height of at least 5.
		Assert.True(User.transform.position.y >= 5);
	}

	[Fact]
	public void AtTheEndKillsEarnSilverAndLeavingReturnsToTheLobby()
	{
		using Play play = Match("Alpha 1 4 1", 58.5);
		User.crashedPlaneCounter = 3;
		play.Run("tap GameManager touchRankBtn", "wait 0.02");
		Assert.Equal("alpha 1", play.Show("UI Root/ResultMulti_panel"));
		// Kills are not paid out before the end, so silver is still 5,000.
		Assert.Equal(5000, Cdata.silver);
		play.Run("tap \"UI Root/ResultMulti_panel\" close");
		Assert.Equal("alpha 0", play.Show("UI Root/ResultMulti_panel"));
		// The real sleep lets the UTC-based timer run out. The stepped wait then handles the end.
		System.Threading.Thread.Sleep(1600);
		play.Run("wait 1.1");
		Assert.Equal("0:00", play.Show(Ui + "Timer_Label"));
		Assert.Equal("LEAVE", play.Show("UI Root/ResultMulti_panel/close_lbl"));
		// Three kills pay 150 silver each: 450, which gives 5,450 in total. The kill count is
		// saved.
		Assert.Equal("450", play.Show("UI Root/ResultMulti_panel/reg_grid/Red0/reward_lbl"));
		Assert.Equal(5450, Cdata.silver);
		Assert.Equal(3, Cdata.crashedPlaneCounter);
		// After the end the close button reads LEAVE. It leaves the room and goes back to the
		// lobby, and the room is left with its one original player.
		play.Run("tap \"UI Root/ResultMulti_panel\" close", "wait 0.1");
		Assert.Equal("alpha 1", play.Show("UI Root/Multi_panel"));
		Assert.Equal(1, PhotonNetwork.GetRoomList().Single().playerCount);
	}

	[Fact]
	public void ChatSendsTheTrimmedTextWithTheTeamColourAndName()
	{
		using Play play = Match("Alpha 1 4 5");
		// Text of only spaces is not sent.
		play.Run("type \"" + Ui + "Chat_dialog/Input\" \"   \"", "tap GameManager multiplayChatSubmit");
		Assert.Empty(play.Get<UITextList>(Ui + "Chat_dialog").lines);
		play.Run("type \"" + Ui + "Chat_dialog/Input\" \" hi all \"", "tap GameManager multiplayChatSubmit");
		// Spaces are cut, and the line starts with red for the user's team and the name in
		// brackets. The input is then cleared.
		Assert.Equal("[ff0000][Captain][ffffff]hi all", play.Show(Ui + "Chat_dialog"));
		Assert.Equal("", play.Show(Ui + "Chat_dialog/Input"));
	}
}
