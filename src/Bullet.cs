/*
 * Moves a pooled bullet in a straight line. setBullet stores the direction and the shooter, plays
 * the fire clip and schedules recycle after 3 seconds. Any trigger contact hits a PlaneMover if
 * there is one, shows an explosion and recycles.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	private Vector3 dir=Vector3.zero;
	private bool isDone=false;
	private PlaneMover pm;
	private AudioSource speaker;
	void Awake () {
		speaker=GetComponent<AudioSource>();
	}

	//------------------------------
	public void setBullet(Vector3 _dir, PlaneMover _pm)
	{
		name="bullet";
		isDone=false;
		dir=_dir;
		pm=_pm;
		speaker.clip=GameManager.instnace.BulletFire_clip;
		speaker.Play();
		Invoke ("recycle", 3f);
	}
	
	//------------------------------
	// Update is called once per frame
	void Update () {
		Vector3 tar_pos=transform.position;
		// The step is five times dir per frame and is not scaled by time, so speed follows the
		// frame rate.
		tar_pos+=dir*5;
		transform.position=tar_pos;
	}
	//------------------------------
	void OnTriggerEnter(Collider col)
	{
		if(col.transform.GetComponent<PlaneMover>())
		{
			col.transform.GetComponent<PlaneMover>().hit((int)Cdata.CrashType.Bullet, pm);
		}
		GameManager.instnace.showParticle(Cdata.Particles.BulletExplosion, transform.position, Vector3.zero, Quaternion.identity);
		recycle();
	}
	//------------------------------
	void recycle()
	{
		// The timer and a collision can both reach here; only the first one pools the object.
		if(isDone)return;
		isDone=true;
		CancelInvoke();
		ObjectPool.Recycle(gameObject);
	}
}
