/*
 * Runs a collectible coin. set turns type and size into a value, caches the user transform and
 * starts spinning plus a 60-second expiry. LateUpdate pulls the coin toward the user once within
 * range, and contact with the single user's plane credits it.
 */
using UnityEngine;

public class CoinRoller : MonoBehaviour {
	private Transform tr;
	private Transform user_tr;
	private float speed=7f;
	/// <summary>
	/// Stays 10 if the type is neither gold nor silver.
	/// </summary>
	private int val=10;
	private Cdata.CoinType coinType;
	private Cdata.CoinSize coinSize=Cdata.CoinSize.small;
	private float magnaticDistance=20f;
	private bool isReady=false;
	//----------------------------------
	void OnEnable()
	{
		// A coin reused from the pool stays still until set runs again.
		isReady=false;
	}
	void Awake () {
		tr=transform;
	}

	public void set(Cdata.CoinType _coinType, Cdata.CoinSize _coinSize)
	{
		coinType=_coinType;
		coinSize=_coinSize;
		if(coinType==Cdata.CoinType.gold)
		{
			switch(coinSize)
			{
				case Cdata.CoinSize.small:
					val=1;
					break;
				case Cdata.CoinSize.med:
					val=5;
					break;
				case Cdata.CoinSize.big:
					val=10;
					break;
			}
		}else if(coinType==Cdata.CoinType.silver)
		{
			switch(coinSize)
			{
				case Cdata.CoinSize.small:
					val=20;
					break;
				case Cdata.CoinSize.med:
					val=50;
					break;
				case Cdata.CoinSize.big:
					val=100;
					break;
			}
		}
		user_tr=GameManager.instnace.user_tr;
		isReady=true;
		Invoke("endThis", 60f);
	}
	//----------------------------------
	void LateUpdate () {
		if(isReady)
		{
			tr.Rotate(new Vector3(0,0, speed));
		}
		if(user_tr)
		{
			float tr_distance=Vector3.Distance(tr.position, user_tr.position);
			if(tr_distance<= magnaticDistance)
			{
				// Each frame closes a fixed share of the gap, so the pull slows as the coin nears
				// the user.
				tr.position= Vector3.Slerp(tr.position, user_tr.position, Time.deltaTime*4f);
			}
		}
	}
	void OnTriggerEnter(Collider col)
	{
		if(col.GetComponent<PlaneMover>())
		{
			PlaneMover _pm=col.GetComponent<PlaneMover>();
			// Planes of other owners pass through without collecting.
			if(_pm.owner==Cdata.Owner.SingleUser)
			{
				GameManager.instnace.showParticle(Cdata.Particles.CoinAcc, tr.position, Vector3.zero, Quaternion.identity);
				GameManager.instnace.campaignGetCoin(coinType, val);
				endThis();
			}
		}
	}
	//----------------------------------
	private void endThis()
	{
		// Drops the pending expiry, so a coin collected early is not recycled a second time.
		CancelInvoke();
		ObjectPool.Recycle(gameObject);
	}
}
