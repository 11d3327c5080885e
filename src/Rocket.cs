/*
 * A homing projectile, set up in one of three ways; Update does nothing until one of them sets
 * isSet. setRocket and setTurretRocket chase a given transform and explode after 4.5 seconds.
 * setRocketCall switches its collider off at first, starts searching for the nearest target after
 * 0.5 seconds and then every second, and is recycled quietly after 5 seconds. On any trigger
 * contact it damages a plane it touched, by shooter or by fixed amount, and explodes.
 */
using UnityEngine;
using System.Collections;

public class Rocket : MonoBehaviour
{
	Transform tr;
	Transform enermyTr;
	float damage;
	bool isSet;
	float speed = 2.5f;
	float turnSpeed = 2f;
	Vector3 lastPos = Vector3.zero;
	PlaneMover pm;
	Cdata.CrashType ctype = Cdata.CrashType.Rocket;
	void Awake()
	{
		tr = transform;
	}
	void OnEnable()
	{
		isSet = false;
		
	}
	public void setRocket(Transform _enermyTr, PlaneMover _pm)
	{
		ctype = Cdata.CrashType.Rocket;
		enermyTr = _enermyTr;
		pm = _pm;
		isSet = true;
		Invoke("endThis", 4.5f);
		
	}
	public void setTurretRocket(Transform _enermyTr, float _damage)
	{
		ctype = Cdata.CrashType.TurretRocket;
		enermyTr = _enermyTr;
		isSet = true;
		pm = null;
		damage = _damage;
		Invoke("endThis", 4.5f);
		
	}
	public void setRocketCall(Cdata.Team targetTeam, PlaneMover _pm)
	{
		ctype = Cdata.CrashType.RocketSupport;
		GetComponent<BoxCollider>().enabled = false;
		pm = _pm;
		enermyTr = null;
		isSet = true;
		speed = 4f;
		turnSpeed = 5f;
		// Until a target is found, the rocket steers at the world point tr.forward * 10.
		lastPos = tr.forward * 10;
		Invoke("recycleThis", 5f);
		StartCoroutine(findTargetForRocketCall(targetTeam));
	}	
	IEnumerator findTargetForRocketCall(Cdata.Team targetTeam)
	{
		yield return new WaitForSeconds(0.5f);
		while(true)
		{
			// The collider comes back after the first half second and is set on again with every
			// search.
			GetComponent<BoxCollider>().enabled = true;
			PlaneMover enermy_pm = GameManager.instnace.findMyCloestEnermy(tr.position, targetTeam);
			if(enermy_pm)
			{
				enermyTr = enermy_pm.transform;
			}
			yield return new WaitForSeconds(1f);
			
		}
	}
	
	void Update()
	{
		if(!isSet)
			return;
		if(enermyTr)
		{
			// If the target disappears, the rocket keeps heading for its last known position.
			lastPos = enermyTr.position;
		}
		Quaternion q1 = Quaternion.LookRotation(lastPos - tr.position);
		tr.rotation = Quaternion.Slerp(tr.rotation, q1, Time.deltaTime*turnSpeed);
		// Moves speed*deltaTime*10 per frame, so 2.5 at 60 fps gives about 0.42 units.
		tr.position = Vector3.Lerp(tr.position, tr.position + tr.forward * speed, Time.deltaTime*10);
	}
	void OnTriggerEnter(Collider col)
	{
		if(col.GetComponent<PlaneMover>())
		{
			// A null pm marks a turret rocket, which deals its fixed damage with no shooter
			// credited.
			if(pm == null)
			{
				col.GetComponent<PlaneMover>().hitByRocket((int)ctype, damage);
			}
			else
			{
				col.GetComponent<PlaneMover>().hitByRocket((int)ctype, pm);
			}
		}
		// Any trigger contact ends the rocket, whether or not a plane was hit.
		endThis();
	}
	void recycleThis()
	{
		// Cancels the pending timed call so that a pooled rocket does not run it again after being
		// reused.
		CancelInvoke();
		ObjectPool.Recycle(this.gameObject);
	}
	void endThis()
	{
		CancelInvoke();
		GameManager.instnace.showParticle(Cdata.Particles.BombExplosion2, tr.position, tr.forward, Quaternion.identity);
		ObjectPool.Recycle(this.gameObject);
	}
}
