/*
 * Checks the fixed tables in Cdata and PlaneStat and the rules for saved planes and stages. Only
 * tests that need saved data start a Play, so PlayerPrefs reads the seeded JSON. The rest call the
 * tables directly.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>The tables and saved-data rules that the menu and the matches rest on.</summary>
public class RulesTests
{
	/// <summary>
	/// Rank thresholds: 9 kills is still rank 1, 10 is rank 2, 500 is rank 5, and a million is rank
	/// 11.
	/// </summary>
	[Theory]
	[InlineData(9, 1)]
	[InlineData(10, 2)]
	[InlineData(500, 5)]
	[InlineData(1000000, 11)]
	public void RankFollowsTheKillCount(int kills, int rank)
	{
		using Play play = new Play("{\"crashedPlaneCounter\":\"" + kills + "\"}");
		Assert.Equal(rank, Cdata.getUserRankByCount());
	}

	[Fact]
	public void StageRewardsDependOnLevelAndBand()
	{
		Assert.Equal(4 * 205, Cdata.stage_reward(4, 1));
		Assert.Equal(5 * 805, Cdata.stage_reward(5, 2));
		Assert.Equal(9 * 1450, Cdata.stage_reward(9, 3));
		// Band 4 has no reward, so the result is 0.
		Assert.Equal(0, Cdata.stage_reward(3, 4));
	}

	[Fact]
	public void UpgradePricesAndOddsFollowTheLevel()
	{
		PlaneReinforceCoin first = Cdata.getReforceCoins(1), last = Cdata.getReforceCoins(10);
		// Level 1 costs 13 gold or 2,210 silver and always succeeds. At level 10 the cost is 58
		// gold or 9,860 silver, with 30 to go up and 35 to go down. Past level 10 the gold cost is
		// 0.
		Assert.Equal((13, 2210, 100f), (first.gold, first.silver, first.silver_upgrade_pro));
		Assert.Equal((58, 9860, 30f, 35f), (last.gold, last.silver, last.silver_upgrade_pro, last.silver_downgrade_pro));
		Assert.Equal(0, Cdata.getReforceCoins(11).gold);
	}

	[Fact]
	public void PlaneStatsGrowByLevelAndSize()
	{
		Assert.Equal(194, new PlaneStat(Cdata.Plane.corsair).hp(3));
		Assert.Equal(121, new PlaneStat(Cdata.Plane.p47).hp(3));
		Assert.Equal(275, new PlaneStat(Cdata.Plane.martin_bomber).hp(3));
		Assert.Equal(40, new PlaneStat(Cdata.Plane.corsair).maxBombs(3));
		Assert.Equal(24, new PlaneStat(Cdata.Plane.p47).speed(3));
		Assert.Equal(24, new PlaneStat(Cdata.Plane.stirling_bomber).rocketDamage(2));
		Assert.Equal((41, 8000), (new PlaneStat(Cdata.Plane.spitfire).needGold(), new PlaneStat(Cdata.Plane.spitfire).needSilver()));
	}

	[Fact]
	public void SavedPlanesAndStagesKeepTheirRules()
	{
		using Play play = new Play("{\"user_opened_planes\":\",,\",\"opened_stage\":\"4\"}");
		// Empty names in the saved list are skipped. An empty result falls back to p47.
		Assert.Equal(new List<Cdata.Plane> { Cdata.Plane.p47 }, Cdata.user_opened_planes());
		Cdata.opened_stage = 2;
		// Saving a lower stage does not lower the opened stage, so it stays 4.
		Assert.Equal(4, Cdata.opened_stage);
		Cdata.add_user_plane(Cdata.Plane.stuka);
		Cdata.add_user_plane(Cdata.Plane.stuka);
		// A plane already owned is not added twice. A new one is appended to the raw saved string
		// with a comma.
		Assert.Equal(",,,stuka", UnityEngine.PlayerPrefs.GetString("user_opened_planes"));
		// An unknown plane name maps to 0.
		Assert.Equal(0, Cdata.planeS2I("unknown"));
		Assert.Equal(12, Cdata.planeS2I("stuka"));
	}
}
