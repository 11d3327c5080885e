/*
 * Builds the multiplayer scoreboard from every PlaneMover in the scene, splitting players by team
 * and ranking them by kills. At game over it also pays the local player, and close then leaves to
 * the menu instead of hiding the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MultiResultPanel : Photon.MonoBehaviour {

	public MultiResultRow[] red_rows;
	public MultiResultRow[] blue_rows;

	public UIGrid reg_grid;
	public UIGrid blue_grid;

	public UILabel close_lbl;

	/// <summary>
	/// Set by refresh and read by close to choose between leaving the match and hiding the panel.
	/// </summary>
	bool isGameOver;

	public void refresh(bool _isGameOver) {
		GetComponent<UIPanel>().alpha = 1;
		isGameOver = _isGameOver;

		if (isGameOver) {
			close_lbl.text = "LEAVE";
		} else {
			close_lbl.text = "CLOSE";
		}

		// Every row is hidden first, so rows from an earlier refresh with more players do not
		// linger.
		for(int i = 0; i < red_rows.Length; i++) {			//initialize
			red_rows[i].gameObject.SetActive(false);
		}

		for(int i = 0; i < blue_rows.Length; i++) {
			blue_rows[i].gameObject.SetActive(false);
		}

		List<PlaneMover> lstAll = FindObjectsOfType<PlaneMover>().ToList();		//get all user

		List<PlaneMover> lstRed = new List<PlaneMover>();
		List<PlaneMover> lstBlue = new List<PlaneMover>();
		
		int red_crashCnt = 0;	// count enermy's crash count
		int blue_crashCnt = 0;
		for (int i = 0; i < lstAll.Count; i++) {
			if(lstAll[i].myTeam == Cdata.Team.Blue) {
				blue_crashCnt += lstAll[i].crashedPlaneCounter;
				lstBlue.Add(lstAll[i]);
			} else if(lstAll[i].myTeam == Cdata.Team.Red) {
				red_crashCnt += lstAll[i].crashedPlaneCounter;
				lstRed.Add(lstAll[i]);
			}
		}

		// The team with more total kills earns 150 silver per kill and the other team earns 100; a
		// tie pays both 100. For example, red 7 against blue 5 pays red 150 per kill.
		int silver_per_red = 100;		//give silver depends on enermy's crash count
		int silver_per_blue = 100;
		if(red_crashCnt > blue_crashCnt) {
			silver_per_red = 150;
		} else if(red_crashCnt < blue_crashCnt) {
			silver_per_blue = 150;
		}

		// Negating CompareTo sorts in descending order, so the top scorer gets rank 1.
		lstRed.Sort (delegate(PlaneMover p1, PlaneMover p2) {		//sord by crash count
						return -1 * p1.crashedPlaneCounter.CompareTo(p2.crashedPlaneCounter);
					});
		lstBlue.Sort (delegate(PlaneMover p1, PlaneMover p2) {		//sord by crash count
			return -1 * p1.crashedPlaneCounter.CompareTo(p2.crashedPlaneCounter);
		});

		// Each team needs at least as many rows as it has players, because rows are indexed by
		// position.
		for(int i = 0; i < lstRed.Count; i++) {				//display red user's result
			red_rows[i].gameObject.SetActive(true);
			red_rows[i].setRow(i + 1, lstRed[i].player_name, lstRed[i].player_rank, lstRed[i].crashedPlaneCounter,
			                   lstRed[i].crashedPlaneCounter * silver_per_red, isGameOver);
		}

		for(int i = 0; i < lstBlue.Count; i++) {				//display blue user's result
			blue_rows[i].gameObject.SetActive(true);
			blue_rows[i].setRow(i + 1, lstBlue[i].player_name, lstBlue[i].player_rank, lstBlue[i].crashedPlaneCounter,
			                   lstBlue[i].crashedPlaneCounter * silver_per_blue, isGameOver);
		}

		// Only the local player's silver is saved, at the rate of that player's team; other rows
		// only display their reward.
		if (isGameOver) {					// save user data on the game over
			PlaneMover user_pm = GameManager.instnace.user_pm;
			Cdata.crashedPlaneCounter += user_pm.crashedPlaneCounter;
			if(user_pm.myTeam == Cdata.Team.Blue) {
				Cdata.silver += user_pm.crashedPlaneCounter * silver_per_blue;
			} else if(user_pm.myTeam == Cdata.Team.Red) {
				Cdata.silver += user_pm.crashedPlaneCounter * silver_per_red;
			}
		}
	}

	public void close() {
		if (isGameOver) {
			Application.LoadLevel ("menu");
		} else {
			GetComponent<UIPanel>().alpha = 0;
		}
	}
}
