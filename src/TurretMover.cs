using UnityEngine;
using System.Collections;

/// <summary>
/// Red-team turret that fires rockets at the nearest Blue-tagged object within radarDistance, once
/// every coolTime seconds, and is destroyed by any trigger contact.
/// </summary>
public class TurretMover : MonoBehaviour {

	Transform tr;
	public Transform muzzleTr;
	float radarDistance = 70f;	//radar radius
	float coolTime = 3f;	// repeat time
	float damage = 10f;		//rocket damage

	// Use this for initialization
	void Start () {
		// Setting the tag in code means the turret always counts as Red, whatever tag the prefab
		// has.
		tag = Cdata.Team.Red.ToString ();	//turret belongs to the red team
		tr = transform;
		StartCoroutine(findBlueEnermy());	//start auto radar
	}

	IEnumerator findBlueEnermy() {
		while(true) {
			// The search runs once per cycle, not per frame, so targets that show up during the
			// wait are only seen on the next pass.
			GameObject[] gms = GameObject.FindGameObjectsWithTag(Cdata.Team.Blue.ToString());
			Transform targetTr = null;
			float min = 0;
			for (int i = 0; i < gms.Length; i++) {
				float dis = Vector3.Distance(tr.position, gms[i].transform.position);
				// min of 0 stands for "nothing picked yet", so a target at exactly distance 0
				// doesn't lock the choice.
				if (min == 0) {				//check the team member with shortest distance
					min = dis;
					targetTr = gms[i].transform;
				} else if (min > dis) {
					min = dis;
					targetTr = gms[i].transform;
				}
			}
			//if the team member is whithin radar, try to locate an rocket
			if(min <= radarDistance && targetTr != null) {
				GameManager.instnace.fireTurretRocket(muzzleTr.position, targetTr, damage);
			}

			// Also runs before the first search, so the first rocket can leave right at Start.
			yield return new WaitForSeconds(coolTime);	//wait for next down
		}
	}

	/// <summary>
	/// Any trigger contact destroys the turret; only a PlaneMover takes damage, but every contact
	/// still drops the coin and the explosion.
	/// </summary>
	void OnTriggerEnter(Collider col) {		//when rocket is crashed, remove this object
		if(col.GetComponent<PlaneMover>()) {	
			col.GetComponent<PlaneMover>().hitByRocket((int)Cdata.CrashType.TurretRocket, damage);
		}
		GameManager.instnace.showParticle(Cdata.Particles.BombExplosion2, tr.position + tr.up, Vector3.zero, Quaternion.identity);
		GameManager.instnace.spawnCoin(Cdata.CoinType.silver, Cdata.CoinSize.med, tr.position + tr.up);
		Destroy(gameObject);
	}
}
