/*
 * Drives a dropped bomb. setBomb arms it with a type, a per-frame offset and the dropping plane,
 * plays the drop clip and schedules goOut after 5 seconds, while Update eases it along that
 * offset. On trigger contact, Bomb1 hits only the plane it touched, while Bomb2 and Bomb3 hit
 * every PlaneMover within 3 or 7 units. Every contact except with another Bomb then calls goOut.
 * The isDone flag lets goOut run once, whether the timer or a collision reaches it first.
 */
using UnityEngine;

[RequireComponent(typeof (AudioSource))]
[RequireComponent(typeof (Rigidbody))]
public class Bomb : MonoBehaviour {
	private Vector3 dir=Vector3.zero;
	private Cdata.BombType bombType;
	private bool isDone=false;
	private PlaneMover pm;
	private AudioSource speaker;
	void Awake () {
		speaker=GetComponent<AudioSource>();
	}

	//------------------------------
	public void setBomb(Cdata.BombType _bombType, Vector3 _dir, PlaneMover _pm)
	{
		bombType=_bombType;
		isDone=false;
		// The object name follows the type in lower case, so Bomb2 becomes "bomb2".
		name=_bombType.ToString().ToLower();
		dir=_dir;
		pm=_pm;
		speaker.clip=GameManager.instnace.BombDrop_clip;
		speaker.Play();
		// Fallback so a bomb that touches nothing still explodes; goOut cancels this timer when a
		// collision comes first.
		Invoke ("goOut", 5f);
	}
	
	//------------------------------
	void Update () {
		Vector3 tar_pos=transform.position;
		tar_pos+=dir;
		// Slerp with t = deltaTime*2 covers only part of dir per frame, for example about 3% at 60
		// fps.
		transform.position=Vector3.Slerp(transform.position , tar_pos, Time.deltaTime*2f);
	}
	//------------------------------
	
	void OnTriggerEnter(Collider col)
	{
		// Bombs touching each other are ignored, so one bomb cannot set off another.
		if(col.GetComponent<Bomb>())return;
		if(bombType==Cdata.BombType.Bomb1)
		{
			if(col.transform.GetComponent<PlaneMover>())
			{
				col.transform.GetComponent<PlaneMover>().hit((int)Cdata.CrashType.Bomb, pm);
			}
		}else if (bombType == Cdata.BombType.Bomb2 || bombType == Cdata.BombType.Bomb3) {
			float dis=3f;
			if(bombType == Cdata.BombType.Bomb3)
			{
				dis=7f;
			}
			// The sphere catches every PlaneMover in range, which can include the dropping plane
			// itself.
			Collider[] col_array=Physics.OverlapSphere(transform.position, dis);
			for(int i=0;i<col_array.Length;i++)
			{
				if(col_array[i].GetComponent<PlaneMover>())
				{
					col_array[i].GetComponent<PlaneMover>().hit((int)Cdata.CrashType.Bomb, pm);	
				}
			}
		}
		goOut();
	}
	//------------------------------
	private void goOut()
	{
		// Prevents a second explosion and pooling when the timer and a collision both arrive.
		if(isDone)return;
		isDone=true;
		CancelInvoke();
		Quaternion _rot=Quaternion.identity;
		if(bombType==Cdata.BombType.Bomb1)
		{
			GameManager.instnace.showParticle(Cdata.Particles.BombExplosion, transform.position, Vector3.zero, _rot);
			gameObject.SetActive(false);
			// Only Bomb1 goes back to the pool; the other types are destroyed below.
			ObjectPool.Recycle(gameObject);
		}else if(bombType==Cdata.BombType.Bomb2)
		{
			GameManager.instnace.showParticle(Cdata.Particles.BombExplosion2, transform.position, Vector3.zero, _rot);
			Destroy(gameObject);
		}else if(bombType==Cdata.BombType.Bomb3)
		{

			_rot=Quaternion.Euler(new Vector3(90f, 0 ,90f));
			GameManager.instnace.showParticle(Cdata.Particles.BombExplosion3, transform.position, Vector3.zero, _rot);
			Destroy(gameObject);
		}
	}
}
