using UnityEngine;

public class PlaneReinforceCoin {
  	//강화 2번 실패했다가 성공했을때와 1번 실패했다가 성공했을때의 코스트와 확률이 달라짐.
  	public int gold;
  	/// <summary>
  	/// Gold and silver each carry their own cost and upgrade/downgrade probabilities.
  	/// </summary>
  	public float gold_upgrade_pro;
	public float gold_downgrade_pro;

	public int silver;
	public float silver_upgrade_pro;
	public float silver_downgrade_pro;
}
