/*
 * Plays campaign matches through Play and checks flight, combat, pooled projectiles and coins,
 * rocket support and the end of a mission by reading live objects, Cdata and UI labels. Each test
 * starts from the menu, optionally with saved prefs given as JSON, and taps the campaign panel
 * into a match. It then moves planes directly, or sends commands and waits game time. User reaches
 * the player's plane through GameManager.instnace and Cpu finds the CPU plane by its path, so both
 * must be read after the match has loaded.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
	const string Ui = "UI Root/User_panel/";

	/// <summary>Starts a campaign match from the menu's campaign panel.</summary>
	static Play Match(string prefs = null)
	{
		// The short wait gives the game scene time to load before callers look up the planes.
		Play play = Play.Menu(prefs);
		play.Run("tap \"UI Root/Campaign_panel\" playCampaign", "wait 0.04");
		return play;
	}
	static PlaneMover User { get { return GameManager.instnace.user_pm; } }
	static PlaneMover Cpu { get { return GameObject.Find("Planes/cpu").GetComponent<PlaneMover>(); } }

	/// <summary>Puts the CPU plane ahead of the user, flying away at the same height and speed.</summary>
	static PlaneMover CpuAhead(float distance)
	{
		PlaneMover cpu = Cpu;
		// Identity rotation points the nose along +z, the same axis the distance is added on.
		cpu.transform.position = User.transform.position + new Vector3(0, 0, distance);
		cpu.transform.rotation = Quaternion.identity;
		cpu.speed = User.speed;
		return cpu;
	}

	[Fact]
	public void TheMatchStartsWithTheSavedPlaneAndTheStagesEnemies()
	{
		using Play play = Match("{\"choosed_plane\":\"1\",\"user_opened_planes\":\"p47,spitfire\",\"spitfire_level_hp\":\"3\",\"bomb\":\"4\",\"stage\":\"5\",\"opened_stage\":\"5\",\"stage5_level\":\"2\"}");
		Assert.Equal(Cdata.Plane.spitfire, User.plane);
		Assert.Equal(121, User.HP);
		Assert.Equal(4, User.max_bomb);
		Assert.Equal("4", play.Show(Ui + "Bomb_btn/Label"));
		Assert.Equal("121", play.Show(Ui + "HP/Slider/HP_Label"));
		Assert.Equal("13", play.Show(Ui + "RedCnt_Label"));
		Assert.Equal("1", play.Show(Ui + "BlueCnt_Label"));
		Assert.Equal(2, Object.FindObjectsOfType<TurretMover>().Length);
		Assert.Equal("sky0", RenderSettings.skybox.name);
		// The CPU plane's turn speed must equal its plane's turnSpeed at level 3.
		Assert.Equal(new PlaneStat(Cpu.plane).turnSpeed(3), Cpu.turn_speed);
		Assert.StartsWith("BGM/ingame_bgm", play.Show("Main Camera/bgm"));
		play.Run("wait 1");
		// The altitude label shows the height to one decimal, so a height of 12.34 reads 12.3 m.
		Assert.Equal(User.transform.position.y.ToString("n1") + " m", play.Show(Ui + "Altitude_Label"));
	}

	[Fact]
	public void DraggingClimbsOrDivesAndReleaseHolds()
	{
		using Play play = Match();
		// Dragging by -5 noses up. eulerAngles wraps a negative pitch into 0..360, so -20 degrees
		// reads 340, which is above 300.
		play.Run("drag \"" + Ui + "Drag\" -5", "wait 0.1", "release \"" + Ui + "Drag\"");
		float pitch = User.transform.eulerAngles.x;
		Assert.True(pitch > 300, "nose up");
		play.Run("wait 0.5");
		// After release the pitch holds to one decimal, and the climb has carried the plane above
		// 11.
		Assert.Equal(pitch, User.transform.eulerAngles.x, 1);
		Assert.True(User.transform.position.y > 11);
		// A drag of only 1 does not set goDown. A drag of 5 does, and the pitch then lies between
		// 0 and 90, nose down.
		play.Run("drag \"" + Ui + "Drag\" 1");
		Assert.False(User.goDown);
		play.Run("drag \"" + Ui + "Drag\" 5", "wait 0.2");
		Assert.True(User.transform.eulerAngles.x > 0 && User.transform.eulerAngles.x < 90, "nose down");
		// Climbing and diving never drift the plane sideways.
		Assert.Equal(0, User.transform.position.x);
	}

	[Fact]
	public void MakeTurnRollsHalfATurn()
	{
		using Play play = Match();
		play.Run("tap GameManager makeTurn", "wait 0.1");
		// The collider is off while the roll runs and back on once the plane sits at 180 degrees
		// of roll.
		Assert.False(User.collider.enabled);
		play.Run("wait 0.3");
		Assert.Equal(180, User.transform.eulerAngles.z, 1);
		Assert.True(User.collider.enabled);
	}

	[Fact]
	public void AboveItsAltitudeThePlaneStalls()
	{
		using Play play = Match();
		// Five units above its altitude the plane stalls, and half a second later it has lost more
		// than one unit of height.
		User.transform.position = new Vector3(0, User.altitude + 5, 0);
		play.Run("wait 0.5");
		Assert.True(User.isFalling);
		Assert.True(User.transform.position.y < User.altitude + 4);
	}

	[Fact]
	public void TheCameraFollowsAtTheChosenAngleAndArrowsPointAtCpus()
	{
		using Play play = Match();
		play.Run("tap GameManager makeCameraMove", "wait 0.02");
		Vector3 offset = User.transform.position - Camera.main.transform.position;
		// The camera sits 50 units off at an angle of 1 radian: 50 × cos 1 ≈ 27.02 along x and 50
		// × sin 1 ≈ 42.07 along z.
		Assert.Equal(50 * Mathf.Cos(1), offset.x, 2);
		Assert.Equal(50 * Mathf.Sin(1), offset.z, 2);
		// The single arrow's slider follows the CPU plane's HP fraction, so halving that HP reads
		// 0.5.
		PlaneArrowFollower arrow = Object.FindObjectsOfType<PlaneArrowFollower>().Single();
		PlaneMover cpu = Cpu;
		cpu.HP /= 2;
		play.Run("wait 0.02");
		Assert.Equal(0.5f, arrow.GetComponent<UISlider>().value, 2);
	}

	[Fact]
	public void BulletsHitForTheGunDamageAndReusedOnesReturnToThePool()
	{
		using Play play = Match();
		PlaneMover cpu = CpuAhead(30);
		// High HP keeps the CPU plane alive through both bursts. The test expects exactly one
		// gun_damage per burst, and every bullet back in the pool by 0.3 s after each burst.
		cpu.HP = 10000;
		play.Run("tap GameManager makeFire", "wait 0.1", "tap GameManager makeStopFire", "wait 0.3");
		play.Run("tap GameManager makeFire", "wait 0.1", "tap GameManager makeStopFire", "wait 0.3");
		Assert.Empty(Object.FindObjectsOfType<Bullet>());
		Assert.Equal(10000 - 2 * User.gun_damage, cpu.HP);
	}

	[Fact]
	public void CpuPlanesTurnTowardTheirEnemyAndFireWhenTheyFaceIt()
	{
		using Play play = Match();
		PlaneMover cpu = CpuAhead(60);
		// With the user halted, the CPU plane must turn round: a forward.z below -0.5 means it
		// points back toward the user.
		User.speed = 0;
		play.Run("wait 3");
		Assert.True(cpu.transform.forward.z < -0.5f, "turns toward the user");
		// Up to 30 steps of 0.1 s wait for the first hit. HP starts at 100 and must drop without
		// reaching 0.
		for (int i = 0; i < 30 && User.HP == 100; i++) play.Run("wait 0.1");
		Assert.InRange(User.HP, 1, 99);
	}

	[Fact]
	public void BombsOfEachPlaneSpendBothStocks()
	{
		// The spitfire drops one bomb2 and the martin_bomber drops five bomb1. Each drop lowers
		// the saved stock from 50 by 1 or by 5, and the spitfire's match count goes from 10 to 9.
		using (Play play = Match("{\"choosed_plane\":\"1\",\"user_opened_planes\":\"p47,spitfire\"}"))
		{
			play.Run("tap GameManager fireBomb");
			Assert.Equal("bomb2", Object.FindObjectsOfType<Bomb>().Single().name);
			Assert.Equal(9, User.cnt_bomb);
			Assert.Equal(49, Cdata.bomb);
		}
		using (Play play = Match("{\"choosed_plane\":\"10\",\"user_opened_planes\":\"p47,martin_bomber\"}"))
		{
			play.Run("tap GameManager fireBomb");
			Assert.Equal(5, Object.FindObjectsOfType<Bomb>().Count(b => b.name == "bomb1"));
			Assert.Equal(45, Cdata.bomb);
			// Bombs that went back to the pool explode and go back again when reused.
			play.Run("wait 5.1", "tap GameManager fireBomb", "wait 5.1");
			Assert.Empty(Object.FindObjectsOfType<Bomb>());
		}
	}

	[Fact]
	public void ABombHitsWhatItTouchesAndBlastsHitPlanesInRange()
	{
		using Play play = Match("{\"choosed_plane\":\"12\",\"user_opened_planes\":\"p47,stuka\"}");
		PlaneMover cpu = Cpu;
		cpu.HP = 5000;
		cpu.speed = 0;
		// The CPU plane is stopped just below and behind the user, so the falling stuka bomb
		// reaches it. The blast costs 1000 HP, taking it from 5000 to 4000.
		cpu.transform.position = User.transform.position + new Vector3(0, -6, -4);
		play.Run("tap GameManager fireBomb", "wait 1");
		// A stuka's Bomb3 hits every plane within 7 units for its bomb damage.
		Assert.Equal(4000, cpu.HP);
		Assert.Empty(Object.FindObjectsOfType<Bomb>());
	}

	[Fact]
	public void TheRocketRingSpendsTheStockAndDownsTheEnemy()
	{
		using Play play = Match();
		// One call launches a ring of eight rockets and spends one remote call, 5 down to 4, which
		// the button label shows.
		play.Run("tap GameManager fireRocketCall", "wait 0.02");
		Assert.Equal(8, Object.FindObjectsOfType<Rocket>().Length);
		Assert.Equal(4, Cdata.remoteCall);
		Assert.Equal("4", play.Show(Ui + "RocketCall_btn/Label"));
		play.Run("wait 5");
		Assert.Contains("hits by Carpet Boming", play.Show(Ui + "State_dialog"));
		Assert.Equal(1, User.crashedPlaneCounter);
	}

	[Fact]
	public void ARingRocketReusedFromThePoolKeepsItsOwnFiveSeconds()
	{
		using Play play = Match();
		// The CPU plane is stopped far off, so it is not a target. The second ring fires at 1 s,
		// and the count is read at 5.2 s, after the first ring's five seconds are up.
		Cpu.speed = 0;
		Cpu.transform.position += new Vector3(0, 0, 3000);
		play.Run("tap GameManager fireRocketCall", "wait 1", "tap GameManager fireRocketCall", "wait 4.2");
		// The first ring is gone; five of the second, among them the two that went back early and
		// were reused, fly on until 6 s.
		Assert.Equal(5, Object.FindObjectsOfType<Rocket>().Length);
	}

	[Fact]
	public void EachSeventhKillOffersRocketSupport()
	{
		using Play play = Match();
		// Six kills fill the angry slider to 6/7 ≈ 0.857 with no button shown. The seventh kill
		// shows the button and empties the slider.
		for (int i = 0; i < 6; i++) User.addCrashedPlaneCount();
		Assert.Null(GameObject.Find(Ui + "RocketSupport_btn"));
		Assert.Equal(6 / 7f, play.Get<UISlider>(Ui + "HP/AngrySlider").value, 3);
		User.addCrashedPlaneCount();
		Assert.NotNull(GameObject.Find(Ui + "RocketSupport_btn"));
		Assert.Equal(0, play.Get<UISlider>(Ui + "HP/AngrySlider").value);
		play.Run("tap GameManager fireRocketSupport");
		// Rocket support fires ten rockets and hides its button again.
		Assert.Equal(10, Object.FindObjectsOfType<Rocket>().Length);
		Assert.Null(GameObject.Find(Ui + "RocketSupport_btn"));
	}

	[Fact]
	public void TurretsFireAtBluePlanesInRangeAndFallToWhatTouchesThem()
	{
		using Play play = Match("{\"stage5_level\":\"2\",\"stage\":\"5\",\"opened_stage\":\"5\"}");
		TurretMover turret = Object.FindObjectsOfType<TurretMover>().First();
		// The user hovers 40 above and 20 behind the turret. Within 3.1 s a rocket must have
		// appeared within 30 units of the turret.
		User.transform.position = turret.transform.position + new Vector3(0, 40, -20);
		play.Run("wait 3.1");
		Assert.Contains(Object.FindObjectsOfType<Rocket>(), r => Vector3.Distance(r.transform.position, turret.transform.position) < 30);
		// Setting the CPU plane on top of the turret makes them touch; the turret is destroyed and
		// leaves exactly one coin.
		Cpu.transform.position = turret.transform.position + new Vector3(0, 2, 0);
		play.Run("wait 0.04");
		// The overloaded == is used here, so a destroyed turret compares equal to null.
		Assert.True(turret == null);
		Assert.Single(Object.FindObjectsOfType<CoinRoller>());
	}

	[Fact]
	public void AKilledPlaneFallsWithSmokeAndExplodesOnTheGround()
	{
		using Play play = Match();
		PlaneMover cpu = CpuAhead(30);
		// At 1 HP the first hit kills. The user is credited with one kill, and the state dialog
		// names both sides with colour codes.
		cpu.HP = 1;
		play.Run("tap GameManager makeFire", "wait 0.1", "tap GameManager makeStopFire", "wait 0.2");
		Assert.False(cpu.isAlive);
		Assert.Equal(1, User.crashedPlaneCounter);
		Assert.Equal("[0000ff]Captain [ffffff]Bullet [ff0000]cpu", play.Show(Ui + "State_dialog"));
		Assert.True(cpu.rigidbody.useGravity);
		// The smoke's audio source is parented to the falling plane. Three seconds later the plane
		// has reached the ground and been destroyed.
		Assert.Equal(cpu.transform, Object.FindObjectsOfType<AudioSource>().First(a => a.name.StartsWith("PlaneSmoke")).transform.parent);
		Assert.Single(Object.FindObjectsOfType<CoinRoller>());
		play.Run("wait 3");
		Assert.True(cpu == null);
	}

	[Fact]
	public void CoinsNearTheUserFlyToItAndAreCollected()
	{
		using Play play = Match();
		// A big gold coin 10 up and 10 ahead is drawn to the user and collected within a second.
		GameManager.instnace.spawnCoin(Cdata.CoinType.gold, Cdata.CoinSize.big, User.transform.position + new Vector3(0, 10, 10));
		play.Run("wait 1");
		Assert.Empty(Object.FindObjectsOfType<CoinRoller>());
		// The collected coin, reused at once, keeps its full minute.
		GameManager.instnace.spawnCoin(Cdata.CoinType.gold, Cdata.CoinSize.big, new Vector3(0, -500, 0));
		// 59.5 s is just under the coin's full minute, so the coin spawned far below is still
		// there.
		play.Run("wait 59.5");
		Assert.Single(Object.FindObjectsOfType<CoinRoller>());
		User.transform.position = new Vector3(0, 200, 0);
		Cpu.HP = 0;
		GameManager.instnace.campaignMissionFaliure();
		play.Run("wait 2.1");
		// The result shows the 10 gold of the one collected coin, and the stock goes from 50 to
		// 60.
		Assert.Equal("10", play.Show("UI Root/Result_panel/gold_lbl"));
		Assert.Equal(60, Cdata.gold);
	}

	[Fact]
	public void AllEnemiesDownCompletesTheStageAndUnlocksTheNext()
	{
		using Play play = Match("{\"playCampaignCnt\":\"2\"}");
		// With the last enemy gone, the result panel is still hidden at 2 s and shown by 4 s. A
		// reward of 205 takes silver from 5000 to 5205 and opens stage 2.
		Object.Destroy(Cpu.gameObject);
		play.Run("wait 2");
		Assert.Equal("alpha 0", play.Show("UI Root/Result_panel"));
		play.Run("wait 2");
		Assert.Equal("MISSION COMPLETE", play.Show("UI Root/Result_panel/title_lbl"));
		Assert.Equal("205", play.Show("UI Root/Result_panel/reward_lbl"));
		Assert.Equal(5205, Cdata.silver);
		Assert.Equal(2, Cdata.opened_stage);
		Assert.Equal(2, Cdata.stage);
		// Closing the result goes back to the menu with the campaign panel shown.
		play.Run("tap \"UI Root/Result_panel\" touchClose", "wait 0.04");
		Assert.Equal("alpha 1", play.Show("UI Root/Campaign_panel"));
	}

	[Fact]
	public void CrashingTheUsersPlaneFailsTheMissionAndRetryPlaysAgain()
	{
		using Play play = Match();
		// A drag of 5 held for 0.2 s dives the plane into the ground within 1.5 s.
		play.Run("drag \"" + Ui + "Drag\" 5", "wait 0.2", "release \"" + Ui + "Drag\"", "wait 1.5");
		Assert.Contains("suicide itself", play.Show(Ui + "State_dialog"));
		play.Run("wait 2.1");
		Assert.Equal("MISSION FAILED", play.Show("UI Root/Result_panel/title_lbl"));
		Assert.Equal("0", play.Show("UI Root/Result_panel/reward_lbl"));
		Assert.Equal(1, Cdata.opened_stage);
		// Retry starts a new match, raising playCampaignCnt to 2 and giving a user plane again.
		play.Run("tap \"UI Root/Result_panel\" touchRetry", "wait 0.04");
		Assert.Equal(2, Cdata.playCampaignCnt);
		Assert.NotNull(User);
	}

	[Fact]
	public void PauseStopsTheMatchUntilResumed()
	{
		using Play play = Match();
		// Escape pauses the match: timeScale 0 keeps the plane still through a whole second of
		// waiting.
		play.Run("key Escape");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("alpha 1", play.Show("UI Root/Pause_panel"));
		Vector3 at = User.transform.position;
		play.Run("wait 1");
		Assert.Equal(at, User.transform.position);
		play.Run("tap GameManager touchResumeBtn", "wait 0.2");
		Assert.NotEqual(at, User.transform.position);
		play.Run("tap GameManager touchMenuBtn", "tap GameManager touchMenuExitBtn", "wait 0.04");
		// The text after the first game load must contain a menu load, and timeScale is back to 1
		// after leaving.
		Assert.Contains("scene: menu", play.output.ToString().Split("scene: game")[1]);
		Assert.Equal(1, Time.timeScale);
	}
}
