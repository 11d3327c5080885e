/*
 * Controls one plane in a side-on battle, where x is held at 0 so all flight stays in the y–z
 * plane. setPlane picks the mode. User planes take upgraded stats and run moveThis, with 3 seconds
 * of invulnerability. CPU planes take level-based stats and run moveCPU, with findEnermy
 * retargeting every second. Both run makeFire, which shoots while isFire is set. Damage comes in
 * through hit and the two hitByRocket overloads; the call that takes HP to zero kills the plane
 * and runs fallDown, locally or by Photon RPC. Touching Terrain runs planeCrash. Remote copies
 * take their pose and stats from OnPhotonSerializeView and ease toward them in Update.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(PhotonView))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(CapsuleCollider))]

public class PlaneMover : Photon.MonoBehaviour
{
	Transform tr;
	public string player_name;
	public string uid;
	public int player_rank = 1;
	
	public Cdata.Plane plane = Cdata.Plane.airacuda;
	public float HP = 100f;
	float maxHP;
	public bool powerOverWhelming;
	public float altitude= 40f;
	public float gun_damage = 5f;
	public float cool_time = 0.3f;
	public float speed = 10f;
	public float turn_speed = 250f;
	public int max_bomb = 10;
	public int cnt_bomb = 10;
	public int bomb_damage = 40;
	public int cnt_remoteCall = 10;
	public int rocketDamage = 10;
	float CPU_attacable_distance = 35f;
	
	public PlaneMover enermy_pm;
	public Transform rader_tr;
	GameObject smoke_gm;
	public Transform[] propeller_trs;
	public Transform[] gun_trs;
	public enum Propellar_dir
	{
		x,
		y,
		z
	}
	public Propellar_dir propellar_dir = Propellar_dir.y;
	/// <summary>
	/// A fixed step is used for both coroutine waits and per-step movement. A speed of 10 moves 0.2
	/// units per step, about 10 units a second when the waits are honoured.
	/// </summary>
	float DeltaTime = 0.02f;
	
	public Cdata.Owner owner;
	public Cdata.Team myTeam = Cdata.Team.Blue;
	public Cdata.Team enermyTeam;
	public bool isAlive = true;
	
	IEnumerator moveIE;
	IEnumerator moveCPUIE;
	IEnumerator findEnermyIE;
	IEnumerator fireIE;
	public bool goUp = false;
	public bool goDown = false;
	public bool isFire = false;
	public bool isTurn = false;
	public bool isFalling = false;
	GameObject planeArrow_gm;
	Cdata.GameType gameType;
	PhotonView pv;
	Quaternion next_rot;
	Vector3 next_pos;
	
	public GameObject muptiplay_body;
	public int crashedPlaneCounter = 0;
	
	void OnEnable ()
	{
		// A new uid is made every time the object is enabled, so a re-enabled plane never keeps
		// its old one.
		uid = System.Guid.NewGuid().ToString();
		// Gravity stays off in normal flight; only dropByAltitude and fallDown turn it on.
		rigidbody.useGravity = false;
	}
	
	void Awake()
	{
		tr = transform;
		pv = GetComponent<PhotonView>();
		// gameType is read once here and decides, for the object's life, whether effects run
		// locally or go out as RPCs.
		gameType = GameManager.instnace.gameType;
	}
	
	public void setPlaneArrow(GameObject _planeArrow_gm)
	{
		planeArrow_gm = _planeArrow_gm;
	}
	public void setPlane(Cdata.Owner _owner, Cdata.Team _team, int _level)
	{
		this.isAlive = true;
		this.owner = _owner;
		this.myTeam = _team;
		if(myTeam == Cdata.Team.Blue)
		{
			enermyTeam = Cdata.Team.Red;
		}
		else
		{
			enermyTeam = Cdata.Team.Blue;
		}
		// The tag becomes the team name. moveCPU compares hit tags against enermyTeam.ToString(),
		// so this tag is what enemy CPUs aim at.
		tag = myTeam.ToString();
		
		if(owner == Cdata.Owner.SingleUser || owner == Cdata.Owner.MultiUser)
		{
			if(owner == Cdata.Owner.MultiUser)
			{
				this.name = _team.ToString();
			}
			else
			{
				this.name = "user";
			}
			this.player_name = Cdata.user_name;
			this.player_rank = Cdata.userRank;
			PlaneStat ps = new PlaneStat(plane);
			
			this.HP = ps.hp( Cdata.plane_hp_level(plane, 0, false) );
			this.maxHP = this.HP;
			this.altitude = ps.altitude( Cdata.plane_altitude_level(plane, 0, false));
			this.gun_damage = ps.gunDamage( Cdata.plane_damage_level(plane, 0, false) );
			this.cool_time = ps.coolTime();
			this.speed = ps.speed( Cdata.plane_speed_level(plane, 0, false) );
			this.turn_speed = ps.turnSpeed( Cdata.plane_turn_speed_level(plane, 0 , false) );
			this.max_bomb = ps.maxBombs( Cdata.plane_max_bomb_level(plane, 0, false) );
			// The bomb count is capped by the global bomb stock, so a stat of 12 with a stock of 5
			// gives 5 bombs.
			if(this.max_bomb > Cdata.bomb)
			{
				this.max_bomb = Cdata.bomb;
			}
			this.cnt_bomb = this.max_bomb;
			this.bomb_damage = ps.bombDamage();
			this.cnt_remoteCall = Cdata.remoteCall;
			this.rocketDamage = ps.rocketDamage( Cdata.plane_rocket_damage_level(plane, 0, false) );
			
			this.pv.enabled = false;
			moveIE = moveThis();
			StartCoroutine(moveIE);
			fireIE = makeFire ();
			StartCoroutine (fireIE);
			// Sets powerOverWhelming for 3 seconds, during which every damage path returns before
			// touching HP.
			StartCoroutine(checkPowerOverWhelming());
		}
		else if(owner == Cdata.Owner.SingleCPU || owner == Cdata.Owner.MultiCPU)
		{
			this.name = "cpu";
			this.player_name = this.name;
			PlaneStat ps = new PlaneStat(plane);
			
			this.HP = ps.hp(_level);
			this.maxHP = this.HP;
			this.altitude = ps.altitude(_level);
			this.gun_damage = ps.gunDamage(_level);
			this.cool_time = ps.coolTime();
			// CPU planes fly at 60 percent of their stat speed, so a stat of 10 gives 6.
			this.speed = ps.speed(_level)*0.6f;
			this.turn_speed = ps.turnSpeed(_level);
			this.max_bomb = ps.maxBombs(_level);
			this.cnt_bomb = this.max_bomb;
			this.bomb_damage = ps.bombDamage();
			
			// Only single-player CPUs turn off the PhotonView; multiplayer CPUs keep it.
			if(owner == Cdata.Owner.SingleCPU)
			{
				pv.enabled = false;
			}
			moveCPUIE = moveCPU();
			StartCoroutine(moveCPUIE);
			findEnermyIE = findEnermy();
			StartCoroutine(findEnermyIE);
			
			fireIE = makeFire ();
			StartCoroutine (fireIE);
			
		}
	}
	void FixedUpdate ()
	{
		// While alive, x is forced back to 0 each physics step. After death this stops, so
		// fallDown's sideways push can move the plane off the plane of play.
		if(isAlive)
		{
			Vector3 tmpPos = this.tr.position;
			tmpPos.x = 0;
			this.tr.position = tmpPos;
		}
	}
	void Update ()
	{
		for(int i = 0; i < propeller_trs.Length; i++)
		{
			// Propellers spin at 2000 degrees a second about the axis chosen by propellar_dir.
			float amount = (2000 * Time.deltaTime);
			if(propellar_dir == Propellar_dir.y)
			{
				propeller_trs[i].Rotate(0, amount, 0);
			}
			else if(propellar_dir == Propellar_dir.z)
			{
				propeller_trs[i].Rotate(0, 0, amount);
			}
			else if(propellar_dir == Propellar_dir.x)
			{
				propeller_trs[i].Rotate(amount, 0, 0);
			}
		}
		if(owner == Cdata.Owner.MultiOther)
		{
			// Remote copies close a share of the gap each frame; with deltaTime*10 at 60 fps that
			// is about a sixth of the remaining distance.
			tr.position = Vector3.Slerp(tr.position, next_pos, Time.deltaTime * 10f);
			tr.rotation = Quaternion.Slerp(tr.rotation, next_rot, Time.deltaTime * 10f);
			
		}
	}
	void LateUpdate ()
	{
		if(owner == Cdata.Owner.SingleUser || owner == Cdata.Owner.MultiUser)
		{
			// Only local user planes push their HP to the HUD.
			GameManager.instnace.refreshHPBar(HP, maxHP);
		
		}
	}
	IEnumerator checkPowerOverWhelming()
	{
		powerOverWhelming = true;
		yield return new WaitForSeconds(3f);
		powerOverWhelming = false;
	}
	IEnumerator makeFire()
	{
		// The loop ends once isAlive is false. While firing it shoots once from each gun, then
		// waits cool_time; otherwise it checks again every 0.01 seconds.
		while(isAlive)
		{
			if(isFire)
			{
				int max = gun_trs.Length;
				for(int i = 0; i < max; i++)
				{
					if(gameType == Cdata.GameType.Single)
					{
						showFire(gun_trs[i].position + gun_trs[i].forward, gun_trs[i].forward, gun_damage);
					}
					else if(gameType == Cdata.GameType.Multi)
					{
						// The RPC goes to All, so every client, the sender included, spawns the
						// bullet once.
						pv.RPC("showFire", PhotonTargets.All, gun_trs[i].position + gun_trs[i].forward, gun_trs[i].forward, gun_damage);
					}
				}
				yield return new WaitForSeconds(cool_time);
			
			}
			else
			{
				yield return new WaitForSeconds(0.01f);
			}
			
		}
	}
	[PunRPC]
	public void showFire(Vector3 _pos, Vector3 _dir, float _damage)
	{
		// Bullets come from the pool and are given this plane as their owner. The _damage argument
		// is not passed on here.
		GameObject bullet = ObjectPool.Spawn(GameManager.instnace.bullet_prefab, _pos);
		bullet.transform.parent = GameManager.instnace.particle_room;
		bullet.SetActive(true);
		bullet.GetComponent<Bullet>().setBullet(_dir, this);
	
	}
	
	//============================== BOMB AND MISSLE
	public void makeBomb(Cdata.BombType bombType, Vector3 _pos, Vector3 _dir, float _damage)
	{
		if(gameType == Cdata.GameType.Single)
		{
			showBomb((int)bombType, _pos, _dir, _damage);
		}
		if(gameType == Cdata.GameType.Multi)
		{
			// Multiplayer sends the bomb type as an int, because showBomb casts it back to the
			// enum.
			pv.RPC("showBomb", PhotonTargets.All, (int)bombType, _pos, _dir, _damage);
		}
	}
	[PunRPC]
	public void showBomb(int _bombType, Vector3 _pos, Vector3 _dir, float _damage)
	{
		Cdata.BombType bombType = (Cdata.BombType)_bombType;
		// Bomb1 comes from the pool, Bomb2 and Bomb3 are instantiated fresh, and Bomb3 is turned
		// 90 degrees about y. Any other type spawns nothing.
		if(bombType == Cdata.BombType.Bomb1)
		{
			GameObject bomb = ObjectPool.Spawn(GameManager.instnace.bomb_prefab, _pos);
			bomb.transform.parent = GameManager.instnace.particle_room;
			bomb.SetActive(true);
			bomb.GetComponent<Bomb>().setBomb(bombType, _dir, this);
		}
		else if(bombType == Cdata.BombType.Bomb2)
		{
			GameObject bomb = Instantiate(GameManager.instnace.bomb2_prefab, _pos, Quaternion.identity) as GameObject;
			bomb.transform.parent = GameManager.instnace.particle_room;
			bomb.GetComponent<Bomb>().setBomb(bombType, _dir, this);
		}
		else if(bombType == Cdata.BombType.Bomb3)
		{
			Quaternion rot = Quaternion.Euler(new Vector3(0, 90f, 0));
			GameObject bomb = Instantiate(GameManager.instnace.bomb3_prefab, _pos, rot) as GameObject;
			bomb.transform.parent = GameManager.instnace.particle_room;
			bomb.GetComponent<Bomb>().setBomb(Cdata.BombType.Bomb3, _dir, this);
		}
	}
	
	
	IEnumerator findEnermy()
	{
		enermy_pm = null;
		// Searches once a second for the nearest enemy and never stops on its own. moveCPU handles
		// a null result by heading for a fixed point.
		while(true)
		{
			enermy_pm = GameManager.instnace.findMyCloestEnermy(tr.localPosition, enermyTeam);
			yield return new WaitForSeconds(1f);
		}
	}
	
	IEnumerator moveCPU()
	{
		while(isAlive)
		{
			RaycastHit hit;
			// The ray starts one unit ahead of the radar point and reaches 35 units. It fires only
			// when the first thing hit has the enemy team tag, so anything in between blocks the
			// shot.
			if(Physics.Raycast(rader_tr.position + tr.forward, tr.forward, out hit,CPU_attacable_distance))
			{
				if(hit.transform.CompareTag(enermyTeam.ToString()))
				{
					isFire = true;
				}
				else
				{
					isFire = false;
				}
			}
			else
			{
				isFire = false;
			}
			// Going above the altitude ceiling starts a forced drop. isFalling is set first so
			// only one dropByAltitude runs at a time.
			if(altitude < tr.position.y && !isFalling )
			{
				isFalling = true;
				StartCoroutine(dropByAltitude());
			}
			if(!isFalling)
			{
				Vector3 tmpPos = tr.position;
				tmpPos += (DeltaTime * speed * tr.forward);
				tmpPos.x = 0;
				tr.position = tmpPos;
				if(enermy_pm!=null)
				{
					Vector3 tpos = enermy_pm.tr.position;
					Vector3 mypos = this.transform.position;
					tpos.x = 0;
					mypos.x = 0;
					// The aim direction is flattened to the y–z plane, and the quaternion's z part
					// is zeroed before the slerp.
					Quaternion q1 = Quaternion.LookRotation(tpos - mypos, tr.up);
					q1.z=  0;
					tr.rotation = Quaternion.Slerp(tr.rotation, q1, Time.deltaTime*1.4f);
				}
				else
				{
					// With no enemy, the CPU steers toward the fixed point (0, 10, 250), turning a
					// little slower.
					Vector3 tpos = new Vector3(0, 10, 250);
					Vector3 mypos = this.transform.position;
					tpos.x = 0;
					mypos.x = 0;
					Quaternion q1 = Quaternion.LookRotation(tpos - mypos, tr.up);
					q1.z=  0;
					tr.rotation = Quaternion.Slerp(tr.rotation, q1 , Time.deltaTime * 1.35f);
				}
			}
			yield return new WaitForSeconds(DeltaTime);
		}
	}
	IEnumerator dropByAltitude()
	{
		rigidbody.useGravity = true;
		// Spends 60 steps of 0.02 seconds, about 1.2 seconds, easing toward nose-down.
		for(int i = 0; i < 60; i++)
		{
			Quaternion falldown_rot = Quaternion.Euler(new Vector3(90, 0, 0));
			tr.rotation = Quaternion.Lerp(tr.rotation, falldown_rot, Time.deltaTime*3f);
			yield return new WaitForSeconds(DeltaTime);
		}
		// A plane that is still alive stops falling and picks up flight again. A dead one keeps
		// gravity on.
		if(isAlive)
		{
			rigidbody.useGravity = false;
			rigidbody.velocity = Vector3.zero;
		}
		isFalling = false;
	}
	/// <summary>
	/// makeUp, makeDown and makeStop set flags that exclude each other; moveThis reads them on its
	/// next step.
	/// </summary>
	public void makeUp()
	{
		goUp = true;
		goDown = false;
	}
	public void makeDown()
	{
		goUp = false;
		goDown = true;
	}
	public void makeStop()
	{
		goUp = false;
		goDown = false;
	}
	public void makeTurn()
	{
		StartCoroutine(moveTurn());
	}
	IEnumerator moveTurn()
	{
		// This guard blocks overlapping rolls, and rolls while falling or dead.
		if(!isTurn && !isFalling && isAlive)
		{
			isTurn = true;
			// The collider is off during the roll, so nothing can hit the plane while it turns.
			collider.enabled = false;
			// fromZ is a counter, not the real angle, and the roll always takes 12 steps of 15
			// degrees. At z 10, fromZ is 180 and toZ is 0. At z 200, fromZ is 360 and toZ is 180,
			// and the counter goes 15, 30 and so on up to 180.
			int fromZ = tr.eulerAngles.z >= 180 ? 360 : 180;
			int toZ =  (fromZ + 180 ) % 360;
			while(fromZ != toZ)
			{
				Quaternion setRot = Quaternion.Euler(tr.eulerAngles + new Vector3(0f, 0f, 15f));
				tr.rotation = setRot;
				Vector3 tpos = tr.position;
				tpos.x = 0;
				tr.position = tpos;
				yield return new WaitForSeconds(DeltaTime);
				fromZ =  (fromZ + 15 ) % 360;
			}
			collider.enabled = true;
			isTurn = false;
		}
	}
	
	IEnumerator moveThis()
	{
		float tumbleIdx = 0;
		while(isAlive)
		{
			if(altitude < tr.position.y && !isFalling )
			{
				isFalling = true;
				StartCoroutine(dropByAltitude());
			}
			
			if(!isFalling)
			{
				// Always moves forward along the nose while not falling, and even while rolling.
				tr.position +=  (DeltaTime * speed) * tr.forward;
				
				if(!isTurn)
				{
					if(goUp)
					{
						tr.Rotate(-turn_speed * DeltaTime , 0, 0);
					}
					else if(goDown)
					{
						tr.Rotate(turn_speed * DeltaTime, 0, 0);
					}
					else
					{
						// tumbleIdx goes to Mathf.Sin as radians, so steps of 0.1 give one full
						// bob about every 63 steps, with up to 0.02 units of height per step.
						tumbleIdx = (tumbleIdx + 0.1f ) % 360;
						
						Vector3 tmpPos = tr.position;
						tmpPos.y += (Mathf.Sin(tumbleIdx) * 0.02f);
						tr.position = tmpPos;
					}
				}
			}
			yield return new WaitForSeconds(DeltaTime);
		}
	}
	
	void OnTriggerEnter(Collider col) {
		
		// Touching a live enemy plane deals Crash damage equal to that plane's current HP. Planes
		// on the same team are ignored.
		if(isAlive && col.transform.GetComponent<PlaneMover>())
		{
			PlaneMover pm = col.transform.GetComponent<PlaneMover>();
			if(pm.myTeam == this.myTeam)
			{
				return;
			
			}
			
			GameManager.instnace.showParticle(Cdata.Particles.PlaneCrash, tr.position, Vector3.zero, Quaternion.identity);
			hit((int)Cdata.CrashType.Crash, pm);
		}
		if(col.gameObject.CompareTag("Terrain") )
		{
			if(gameType == Cdata.GameType.Multi && pv.isMine)
			{
				// In multiplayer only the owning copy sends the crash, so planeCrash runs once on
				// every client. Other copies do nothing here.
				pv.RPC("planeCrash", PhotonTargets.All);
			}
			else if(gameType == Cdata.GameType.Single)
			{
				// The suicide message appears only if the plane was not already shot down.
				if(isAlive)
				{
					if(myTeam == Cdata.Team.Red)
					{
						GameManager.instnace.addStateTxt("[ff0000]"+ this.player_name + " [ffffff]suicide itself");
					}
					else if(myTeam == Cdata.Team.Blue)
					{
						GameManager.instnace.addStateTxt("[0000ff]"+ this.player_name + " [ffffff]suicide itself");
					}
				}
				planeCrash();
			}
		}
	}
	public void hitByRocket(int _ctype, float _damage)
	{
		
			
		// This overload takes a fixed damage with no shooter. It is used by turret rockets and
		// gives no kill credit.
		if(powerOverWhelming || _damage <= 0 || HP <= 0)
		{
			return;
		}
		HP -= _damage;
		// The isAlive check makes the death branch run once. It does not run after the game is
		// over, even though HP may already have gone below zero.
		if(HP <= 0 && isAlive && GameManager.instnace.gameState != GameManager.GameState.isOver)
		{
			HP = 0;
			isAlive = false;
			string playerStr = string.Empty;
			if(myTeam == Cdata.Team.Blue)
			{
				playerStr = "[0000ff]" ;
			}
			else
			{
				playerStr = "[ff0000]" ;
			}
			string str = playerStr + this.player_name + " [ffffff]" + " hits by Enermys Rocket";
			GameManager.instnace.addStateTxt(str);
			
			if(gameType == Cdata.GameType.Multi)
			{
				pv.RPC("fallDown", PhotonTargets.All);
			}
			else if(gameType == Cdata.GameType.Single)
			{
				fallDown();
			}
		}
	
	}
	public void hitByRocket(int _ctype, PlaneMover _pm)
	{
		Cdata.CrashType ctype = (Cdata.CrashType) _ctype;
		float ctype_damage = 0;
		// Rocket deals the shooter's rocketDamage, and RocketSupport deals 15 times that, so 10
		// becomes 150. Any other type is ignored.
		if(ctype == Cdata.CrashType.Rocket)
		{
			ctype_damage = _pm.rocketDamage;
		}
		else if(ctype == Cdata.CrashType.RocketSupport)
		{
			ctype_damage =_pm.rocketDamage * 15;
		}
		else
		{
			return;
		}
		
		if(powerOverWhelming || ctype_damage <= 0 || HP <= 0)
		{
			return;
		}
		HP -= ctype_damage;
		if(HP <= 0 && isAlive && GameManager.instnace.gameState != GameManager.GameState.isOver)
		{
			HP = 0;
			isAlive = false;
			string playerStr = string.Empty;
			if(myTeam == Cdata.Team.Blue)
			{
				playerStr = "[0000ff]" ;
			}
			else
			{
				playerStr = "[ff0000]" ;
			}
			string str = playerStr + this.player_name + " [ffffff]" + " hits by " + ((ctype == Cdata.CrashType.Rocket) ? "Guided Missile" : "Carpet Boming" );
			GameManager.instnace.addStateTxt(str);
			_pm.addCrashedPlaneCount();
			if(gameType == Cdata.GameType.Multi)
			{
				pv.RPC("fallDown", PhotonTargets.All);
			}
			else if(gameType == Cdata.GameType.Single)
			{
				fallDown();
			}
		}
	}

	[PunRPC]
	public void hit(int _ctype, PlaneMover _pm)
	{
		if(powerOverWhelming)
		{
			return;
		}
		// Bullet uses the attacker's gun_damage, Bomb uses its bomb_damage, and Crash uses its
		// current HP. Any other type gives 0 and returns.
		Cdata.CrashType ctype = (Cdata.CrashType) _ctype;
		float ctype_damage = 0;
		if(ctype == Cdata.CrashType.Bullet)
		{
			ctype_damage = _pm.gun_damage;
		}
		else if(ctype == Cdata.CrashType.Bomb)
		{
			ctype_damage = _pm.bomb_damage;
		}
		else if(ctype == Cdata.CrashType.Crash)
		{
			ctype_damage = _pm.HP;
		}
		if(ctype_damage <= 0)
			return;
		HP -= ctype_damage;
		if(HP <= 0 && isAlive && GameManager.instnace.gameState != GameManager.GameState.isOver)
		{
			HP = 0;
			isAlive = false;
			string str = null;
			string attackerStr = string.Empty ;
			string cryStr = string.Empty ;
			if(myTeam == Cdata.Team.Blue)
			{
				cryStr = "[0000ff]" ;
			}
			else
			{
				cryStr = "[ff0000]" ;
			}
			if(_pm.myTeam == Cdata.Team.Blue)
			{
				attackerStr = "[0000ff]";
			}
			else
			{
				attackerStr = "[ff0000]";
			}
			
			// The kill line lists the attacker in team colour, then the crash type name, then the
			// victim in team colour.
			str = attackerStr + _pm.player_name + " [ffffff]" + ctype.ToString() + " " + cryStr + this.player_name;
			GameManager.instnace.addStateTxt(str);
			// Kill credit goes to the attacker. Only a SingleUser attacker updates the anger bar.
			_pm.addCrashedPlaneCount();
			if(gameType == Cdata.GameType.Multi)
			{
				pv.RPC("fallDown", PhotonTargets.All);
			}
			else if(gameType == Cdata.GameType.Single)
			{
				fallDown();
			}
		}
	}
	public void addCrashedPlaneCount()
	{
		this.crashedPlaneCounter++;
		if(owner == Cdata.Owner.SingleUser)
		{
			GameManager.instnace.refreshAngryBar(this.crashedPlaneCounter);
		}
	}
	[PunRPC]
	void fallDown()
	{
		// Only single-player CPU planes drop a coin. Stage 1 drops small silver, stage 2 medium,
		// and stage 3 big silver, with a 9 in 100 chance (rolls 91 to 99) of medium gold instead.
		// Other stages drop small silver.
		if(gameType == Cdata.GameType.Single && owner == Cdata.Owner.SingleCPU)
		{
			Cdata.CoinType ctype = Cdata.CoinType.silver;
			Cdata.CoinSize csize = Cdata.CoinSize.small;
			switch(Cdata.stage_level)
			{
			case 1:
				csize = Cdata.CoinSize.small;
				break;
			case 2:
				csize = Cdata.CoinSize.med;
				break;
			case 3:
				csize = Cdata.CoinSize.big;
				int artifactType = Random.Range(0,100);
				if(artifactType > 90)
				{
					ctype = Cdata.CoinType.gold;
					csize = Cdata.CoinSize.med;
				}
				break;
			}
			GameManager.instnace.spawnCoin(ctype, csize, tr.position);

		}
		rigidbody.useGravity = true;
		
		// The integer Random.Range(0,2) gives 0 or 1, and 0 is mapped to -1. So idx is ±1, which
		// picks the side of both the push and the spin.
		float idx = Random.Range(0,2);
		if(idx < 1)
		{
			idx = -1;
		}
		rigidbody.AddForce(tr.right * speed * 30f * idx);
		Vector3 tvec = new Vector3(
			0,
			rigidbody.mass* Random.Range(60, 120) * idx ,
			rigidbody.mass * Random.Range(60, 200) * idx
		);
		// The spin is scaled by mass, with random y and z sizes, so heavier bodies tumble alike.
		rigidbody.AddRelativeTorque(tvec);
		
		if(planeArrow_gm)
		{
			// Returns the marker handed over by setPlaneArrow. The smoke effect is kept so
			// planeCrash can recycle it.
			ObjectPool.Recycle(planeArrow_gm);
		}
		smoke_gm = GameManager.instnace.showPlaneSmoke(tr);
		smoke_gm.SetActive(true);
	}
	[PunRPC]
	void planeCrash()
	{
		// Stops the fire loop and the user flight loop. In single play, Destroy also ends the CPU
		// loops, because coroutines stop with their object.
		GameManager.instnace.showParticle(Cdata.Particles.PlaneExplosion, tr.position, Vector3.zero, Quaternion.identity);
		if(smoke_gm)
		{
			ObjectPool.Recycle(smoke_gm);
		}
		if(fireIE != null)
		{
			StopCoroutine(fireIE);
		}
		if(moveIE!=null)
		{
			StopCoroutine(moveIE);
		}
		if(gameType == Cdata.GameType.Single)
		{
			if(owner == Cdata.Owner.SingleUser)
			{
				GameManager.instnace.campaignMissionFaliure();
			}
			Destroy(this.gameObject);
		}
		else if(gameType == Cdata.GameType.Multi)
		{
			// In multiplayer the plane stays in the scene, hidden and without collision, until
			// multiplayRevival brings it back.
			this.GetComponent<CapsuleCollider>().enabled = false;
			muptiplay_body.SetActive(false);
			StartCoroutine(multiplayRevival());
			
			if(pv.isMine)
			{
				GameManager.instnace.multiplayUserDead();
			}
		}
	}
	IEnumerator multiplayRevival()
	{
		// The body comes back after 3 seconds and the collider 0.1 seconds later. HP and isAlive
		// are not reset here.
		yield return new WaitForSeconds(3f);
		muptiplay_body.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		this.GetComponent<CapsuleCollider>().enabled = true;
	}
	
	public void sendChatMsg(string msg)
	{
		if(pv)
		{
			if(myTeam == Cdata.Team.Blue)
			{
				// Adds the sender's name in team colour. The RPC goes to All, so the sender's own
				// chat also shows it.
				msg = "[0000ff]["+ player_name + "][ffffff]" + msg;
			}
			else if(myTeam == Cdata.Team.Red)
			{
				msg = "[ff0000][" + player_name + "][ffffff]" + msg;
			}
			pv.RPC("receiveChatMsg", PhotonTargets.All, msg);
		}
	}
	[PunRPC]
	void receiveChatMsg(string msg)
	{
		GameManager.instnace.multiplayAddChat(msg);
	}
	
	bool isPhotonViewSet = false;
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
        // The writer sends 13 values in a fixed order, and the reader must take them back in that
        // same order and with the same types.
        if (stream.isWriting) 
		{
			stream.SendNext(tr.position);
            stream.SendNext(tr.rotation);
			stream.SendNext(HP);
			stream.SendNext(gun_damage);
			stream.SendNext(cool_time);
			stream.SendNext(speed);
			stream.SendNext(turn_speed);
			stream.SendNext(bomb_damage);
			stream.SendNext(maxHP);
			stream.SendNext(myTeam);
			stream.SendNext(player_name);
			stream.SendNext(player_rank);
			stream.SendNext(this.crashedPlaneCounter);
			
        }
		else
		{
			next_pos = (Vector3)stream.ReceiveNext();
			next_rot = (Quaternion) stream.ReceiveNext();
			HP = (float)stream.ReceiveNext();
			
			gun_damage = (float)stream.ReceiveNext();
			
			cool_time = (float)stream.ReceiveNext();
			speed = (float)stream.ReceiveNext();
			turn_speed = (float)stream.ReceiveNext();
			bomb_damage = (int)stream.ReceiveNext();
			maxHP = (float)stream.ReceiveNext();
			
			// The team arrives as an int and is cast back to the enum.
			myTeam = (Cdata.Team)(int)stream.ReceiveNext();
			player_name = (string)stream.ReceiveNext();
			player_rank = (int)stream.ReceiveNext();
			crashedPlaneCounter = (int) stream.ReceiveNext();
			// Only the first packet sets up the remote copy: owner, tag, parent, starting pose,
			// enemy team and arrow marker. Later packets only update values.
			if(!isPhotonViewSet)
			{
				isPhotonViewSet = true;
				this.owner = Cdata.Owner.MultiOther;
				tag = myTeam.ToString();
				tr.parent = GameManager.instnace.plane_room;
				tr.position = next_pos;
				tr.rotation = next_rot;
				if(myTeam == Cdata.Team.Blue)
				{
					enermyTeam = Cdata.Team.Red;
				}
				else
				{
					enermyTeam = Cdata.Team.Blue;
				}
				GameManager.instnace.setArrowUI(this);
			}
		}
    }
}
