/*
 * Runs one gameplay scene for both the single-player campaign and the Photon multiplayer match,
 * chosen by Cdata.gameType. Awake finds the UI widgets and scene folders, loads prefabs and fills
 * object pools, then Start spawns the player's plane and starts the coroutines for the chosen
 * mode. A shared plane_arr snapshot, refreshed every 0.2 s by findPlanes, feeds enemy spawning,
 * target search, team counters and the campaign win check. Other scripts call back into the
 * singleton for input, bombs, rockets, particles, coins and the end of a round. gameState moving
 * to isOver stops campaign spawning and timing, and OnDestroy records which mode the menu is
 * returned from.
 */
using UnityEngine;
using System.Collections;

public class GameManager : Photon.MonoBehaviour
{
    /// <summary>
    /// Cached scene instance, filled on first access to instnace.
    /// </summary>
    private static GameManager _instance;
    /// <summary>
    /// Looks the object up in the scene only while the cache is null, so the first call after the
    /// scene loads pays for the search and later calls reuse it.
    /// </summary>
    public static GameManager instnace{
        get{
            if(_instance == null)
                _instance = FindObjectOfType<GameManager>();
            return _instance;
        }
    }

    public enum GameState
    {
        isReady,
        isPlaying,
        isOver
    }
    /// <summary>
    /// Set to isOver when a round ends; campaign spawning and the campaign timer check it to stop,
    /// and the mission end methods use it so a round is resolved only once.
    /// </summary>
    public GameState gameState;
    /// <summary>
    /// Result flag read by campaignShowGameResult; true only when campaignMissionComplete ran.
    /// </summary>
    private bool isComplete = false;
    
    public Cdata.GameType gameType;
    /// <summary>
    /// Coin totals added up by campaignGetCoin and shown on the campaign result panel.
    /// </summary>
    private int acc_gold = 0, acc_silver = 0;

    /// <summary>
    /// Campaign spawn progress: generated_cnt counts enemies already spawned, generated_max_cnt is
    /// the total for the stage, set in campaignLevelDesign.
    /// </summary>
    private int generated_cnt = 0, generated_max_cnt = 0;


    //Player 1 - User
    private GameObject user_gm;
    public PlaneMover user_pm;
    public Transform user_tr;
        
    #region FolderObjects
    public Transform particle_room;
    public Transform plane_room;
    public Transform arrow_room;
    public Transform obs_room;
    
    private GameObject planeArrow_prefab;
    public GameObject bullet_prefab;
    public GameObject bomb_prefab;
    public GameObject bomb2_prefab;
    public GameObject bomb3_prefab;
    public GameObject rocket_prefab;
	public GameObject rocketCall_prefab;
	public GameObject rocketSupport_prefab;

    private GameObject part_planeSmoke_prefab;
    private GameObject part_bulletExplosion_prefab;
    private GameObject part_planeExplosion_prefab;
    private GameObject part_bombExplosion_prefab;
    private GameObject part_bombExplosion2_prefab;
    private GameObject part_bombExplosion3_prefab;

    private GameObject coinGold_prefab;
    private GameObject coinSilver_prefab;
    private GameObject audio_prefab;

    public Material[] sky_mats;
    #endregion FolderObjects

    int campaignTimerSec = 0;
    #region UIElements
    UILabel bomb_lbl;
    UILabel remoteCall_lbl;
    UILabel altitude_lbl;
    UILabel redCnt_lbl;
    UILabel blueCnt_lbl;
    UILabel timer_lbl;
    UILabel hpText_lbl;
    public UIPanel loading_panel;
    public UIPanel pause_panel;
	UISlider hp_slider, angry_slider;
	UITextList state_txtlist;
	UITextList chat_txtlist;
    CameraFolower cameraFollower;
	GameObject rocketSupportBtn_gm;
    UIPanel result_panel;
    UIPanel multiResult_panel;
    UIInput chat_input;
	/// <summary>
	/// Latest snapshot of every PlaneMover in the scene, replaced by findPlanes; entries can be
	/// destroyed between refreshes, so readers test for null.
	/// </summary>
	private PlaneMover[] plane_arr;
    #endregion UIElements

    #region Sounds
    AudioSource bgm_as, sfx_as;
    AudioClip Click_clip;
    public AudioClip BombDrop_clip;
    public AudioClip BombHit1_clip;
    public AudioClip BombHit2_clip;
    public AudioClip BombHit3_clip;
    public AudioClip BulletFire_clip;
    public AudioClip BulletHit_clip;
    public AudioClip CoinAcc_clip;
    public AudioClip MissionComplete_clip;
    public AudioClip MissionFailed_clip;
    public AudioClip PlaneExplosion_clip;
    public AudioClip PlaneCrash_clip;
    public AudioClip Remote_clip;
    #endregion Sounds
    //Awake----------------------------------------
    void Awake ()
    {
        // Resets the scale because the pause menu sets it to 0 in single play, and a scene left
        // while paused would otherwise start frozen.
        Time.timeScale = 1f;
        gameType = Cdata.gameType;
        #region UIAttach
        hp_slider = GameObject.Find ("UI Root/User_panel/HP/Slider").GetComponent<UISlider> ();
		angry_slider = GameObject.Find ("UI Root/User_panel/HP/AngrySlider").GetComponent<UISlider> ();
		state_txtlist = GameObject.Find ("UI Root/User_panel/State_dialog").GetComponent<UITextList> ();
        loading_panel = GameObject.Find("UI Root/Loading_panel").GetComponent<UIPanel>();
        pause_panel = GameObject.Find("UI Root/Pause_panel").GetComponent<UIPanel>();
		bomb_lbl = GameObject.Find ("UI Root/User_panel/Bomb_btn/Label").GetComponent<UILabel> ();
        hpText_lbl = GameObject.Find("UI Root/User_panel/HP/Slider/HP_Label").GetComponent<UILabel>();
		remoteCall_lbl = GameObject.Find ("UI Root/User_panel/RocketCall_btn/Label").GetComponent<UILabel> ();
        altitude_lbl = GameObject.Find("UI Root/User_panel/Altitude_Label").GetComponent<UILabel>();
        redCnt_lbl = GameObject.Find("UI Root/User_panel/RedCnt_Label").GetComponent<UILabel>();
        blueCnt_lbl = GameObject.Find("UI Root/User_panel/BlueCnt_Label").GetComponent<UILabel>();
        timer_lbl = GameObject.Find("UI Root/User_panel/Timer_Label").GetComponent<UILabel>();
		rocketSupportBtn_gm = GameObject.Find ("UI Root/User_panel/RocketSupport_btn");
        result_panel = GameObject.Find("UI Root/Result_panel").GetComponent<UIPanel>();
        chat_txtlist = GameObject.Find("UI Root/User_panel/Chat_dialog").GetComponent<UITextList>();
        chat_input = GameObject.Find("UI Root/User_panel/Chat_dialog/Input").GetComponent<UIInput>();
        multiResult_panel = GameObject.Find("UI Root/ResultMulti_panel").GetComponent<UIPanel>();
        #endregion UIAttach

        #region ObjectsAttach
        particle_room = GameObject.Find("Particles").GetComponent<Transform>();
        plane_room = GameObject.Find("Planes").GetComponent<Transform>();
        obs_room = GameObject.Find("Obstacles").GetComponent<Transform>();
        arrow_room = GameObject.Find("UI Root/Arrow_panel").GetComponent<Transform> ();

        bullet_prefab = Resources.Load("Particles/Bullet") as GameObject;
		bomb_prefab = Resources.Load ("Particles/Bomb") as GameObject;
		bomb2_prefab = Resources.Load ("Particles/Bomb2") as GameObject;
		bomb3_prefab = Resources.Load ("Particles/Bomb3") as GameObject;

        part_planeExplosion_prefab = Resources.Load("Particles/PlaneExplosion") as GameObject;
        part_bulletExplosion_prefab = Resources.Load("Particles/BulletExplosion") as GameObject;
		part_bombExplosion_prefab = Resources.Load ("Particles/BombExplosion") as GameObject;
		part_bombExplosion2_prefab = Resources.Load ("Particles/BombExplosion2") as GameObject;
		part_bombExplosion3_prefab = Resources.Load ("Particles/BombExplosion3") as GameObject;
		part_planeSmoke_prefab = Resources.Load ("Particles/PlaneSmoke") as GameObject;

		coinGold_prefab = Resources.Load ("Tools/Coin_Gold") as GameObject;
		coinSilver_prefab = Resources.Load ("Tools/Coin_Silver") as GameObject;
		planeArrow_prefab = Resources.Load ("UI/PlaneHPArrow") as GameObject;

		audio_prefab = Resources.Load ("Particles/AudioPrefab") as GameObject;
		rocket_prefab = Resources.Load ("Particles/Rocket") as GameObject;
		rocketCall_prefab = Resources.Load ("Particles/Rocket_call") as GameObject;
		rocketSupport_prefab = Resources.Load ("Particles/Rocket_support") as GameObject;
        #endregion ObjectsAttach

        #region ObjectPooling
        ObjectPool.CreatePool(bullet_prefab, 100);
        ObjectPool.CreatePool(part_bulletExplosion_prefab, 100);
        ObjectPool.CreatePool(part_planeExplosion_prefab, 8);
		ObjectPool.CreatePool(part_bombExplosion_prefab, 20);
        ObjectPool.CreatePool(part_planeSmoke_prefab, 8);
        ObjectPool.CreatePool(coinGold_prefab, 5);
        ObjectPool.CreatePool(coinSilver_prefab, 10);
		ObjectPool.CreatePool (planeArrow_prefab, 10);
		ObjectPool.CreatePool (rocket_prefab, 10);
		ObjectPool.CreatePool (rocketCall_prefab, 24);
		ObjectPool.CreatePool (rocketSupport_prefab, 10);
		ObjectPool.CreatePool (audio_prefab, 20);
        #endregion ObjectPooling

        // Skybox choice per campaign difficulty reads sky_mats[0], [1] and [3], so the array needs
        // at least four materials.
        if (gameType == Cdata.GameType.Single)
        {
            switch (Cdata.stage_level)
            {
                //easy
                case 1: RenderSettings.skybox = sky_mats[1]; break;
                //hard
                case 2: RenderSettings.skybox = sky_mats[0]; break;
                //impossible
                case 3: RenderSettings.skybox = sky_mats[3]; break;
            }
			// The rocket support button stays hidden until refreshAngryBar reaches a multiple of 7
			// kills.
			rocketSupportBtn_gm.SetActive (false);
			angry_slider.value = 0;
        }
        else if (gameType == Cdata.GameType.Multi)
        {
            // Multiplayer removes the blue airport and the single-player rocket buttons and anger
            // bar, then picks any skybox at random.
            Destroy(GameObject.Find("Enviorment/Airport_Blue"));
            NGUITools.Destroy(GameObject.Find("UI Root/User_panel/RocketCall_btn"));
            NGUITools.Destroy(rocketSupportBtn_gm);
            NGUITools.Destroy(angry_slider.gameObject);

            int rndN = Random.Range(0, sky_mats.Length);
            RenderSettings.skybox = sky_mats[rndN];
        }
    }
    //Awake----------------------------------------

    //start
    void Start ()
    {
        cameraFollower = GameObject.FindObjectOfType<CameraFolower>();
        if (gameType == Cdata.GameType.Single)
        {
            Cdata.playCampaignCnt++;

            #region UISetting
            NGUITools.Destroy(chat_txtlist.gameObject);
            NGUITools.Destroy(chat_input.gameObject);
            NGUITools.Destroy(multiResult_panel.gameObject);
            NGUITools.Destroy(GameObject.Find("UI Root/User_panel/Rank_btn").gameObject);
            #endregion UISetting

            // Offline mode lets the Photon-based plane code run with no server connection during
            // the campaign.
            PhotonNetwork.offlineMode = true;

            // The player plane prefab is loaded by the chosen plane name and starts at height 10,
            // 200 units behind the origin.
            user_gm = Instantiate(Resources.Load("Planes/" + Cdata.choosed_plane) as GameObject, new Vector3(0, 10, -200), Quaternion.identity) as GameObject;
            user_tr = user_gm.transform;
            user_tr.parent = plane_room;
            user_gm.SetActive(true);
			
            user_pm = user_gm.GetComponent<PlaneMover>();
            user_pm.setPlane(Cdata.Owner.SingleUser, Cdata.Team.Blue, 1);

            bomb_lbl.text = user_pm.max_bomb.ToString("n0");
            remoteCall_lbl.text = user_pm.cnt_remoteCall.ToString("n0");
            cameraFollower.set(user_tr, user_pm.rader_tr);

            // findPlanes has to start before campaignLevelDesign: a started coroutine runs up to
            // its first yield at once, so plane_arr is already filled when the spawn loop reads
            // plane_arr.Length.
            StartCoroutine(findPlanes());
            StartCoroutine(campaignLevelDesign());
            StartCoroutine(campaignCheckGameOver());
            StartCoroutine(campignBeginTimer());
            
            blueCnt_lbl.text = "1";
            // generated_max_cnt already holds the stage total here, because campaignLevelDesign
            // set it before its first yield.
            redCnt_lbl.text = generated_max_cnt.ToString();
            StartCoroutine(campaignUpdateUI());
        }
        else if (gameType == Cdata.GameType.Multi)
        {
            Cdata.playMultiCnt++;
            NGUITools.Destroy(result_panel.gameObject);

            // Resumes processing of Photon messages that were held back while the scene was
            // loading.
            PhotonNetwork.isMessageQueueRunning = true;
            PhotonNetwork.networkingPeer.loadingLevelAndPausedNetwork = false;

            multiStart();
        }

        beginSound();
    }
    //start

    private void multiStart()
    {
        // Without a live connection the scene cannot join a room, so control goes back to the
        // menu.
        if (!PhotonNetwork.connected)
        {
            Application.LoadLevel("menu");
            return;
        }
        
        StartCoroutine(findPlanes());
		StartCoroutine (multiPlaneCountUpdateUI ());
        // The player plane is created after a one-second delay, so the team counts in
        // multiGenerateUser can include planes already in the room.
        Invoke("multiGenerateUser", 1f);
        StartCoroutine (multiTimer ());
    }

    private void OnMasterClientSwitched(PhotonPlayer pp)
    {
        Debug.Log("OnMasterClientSwitched");
    }
    private void OnPhotonPlayerConnected(PhotonPlayer pp)
    {
        Debug.Log("OnPhotonPlayerConnected");
    }
    private void OnPhotonPlayerDisconnected(PhotonPlayer pp)
    {
        Debug.Log("OnPhotonPlayerDisconnected");
    }

    /// <summary>
    /// Counts down the match length from room properties shared by all clients, so every client
    /// shows the same time and ends together.
    /// </summary>
    IEnumerator multiTimer()
    {
        // "t" holds the length in minutes and "u" the start time in DateTime ticks; both are cast
        // directly, so the room must have been created with those property types.
        int maxSec = (int)PhotonNetwork.room.customProperties["t"] * 60;
        long startTime = (long)PhotonNetwork.room.customProperties["u"];

        while (true)
        {
            // Ticks are 100 ns, so dividing by 10,000,000 gives seconds. Example: t = 5 gives 300
            // s; 75.4 s elapsed floors to 75, leaving 225 s, shown as "3:45".
            int leftSec = maxSec - Mathf.FloorToInt((System.DateTime.UtcNow.Ticks - startTime) / 10000000f);
            timer_lbl.text = Mathf.FloorToInt(leftSec / 60) + ":" + (leftSec % 60).ToString().PadLeft(2, '0');

            //Endgame
            if (leftSec <= 0)
                break;

            yield return new WaitForSeconds(1f);
        }
        
        // An ad is shown after every third multiplayer match, counted by playMultiCnt in Start.
        if (Cdata.playMultiCnt % 3 == 0)
        {
            GetComponent<ADHandler>().showGoogleAd();
        }
        gameState = GameState.isOver;
        multiResult_panel.GetComponent<MultiResultPanel>().refresh(true);
    }

	/// <summary>
	/// Counts team members by tag once per second for the multiplayer score labels.
	/// </summary>
	IEnumerator multiPlaneCountUpdateUI()
	{
		while (true) {
			blueCnt_lbl.text = GameObject.FindGameObjectsWithTag (Cdata.Team.Blue.ToString ()).Length.ToString ();
			redCnt_lbl.text = GameObject.FindGameObjectsWithTag (Cdata.Team.Red.ToString ()).Length.ToString ();
			yield return new WaitForSeconds (1f);
		}
	}

    /// <summary>
    /// Refreshes the HUD labels after planes have moved this frame; HP and remote call labels are
    /// updated only in single play.
    /// </summary>
    void LateUpdate()
    {
		if (user_pm != null) {
			bomb_lbl.text = user_pm.cnt_bomb.ToString ("n0");			
			altitude_lbl.text = user_tr.position.y.ToString("n1") + " m";

            //remain of Singleplay
            if (gameType == Cdata.GameType.Single)
            {
                hpText_lbl.text = user_pm.HP.ToString("n0");
                remoteCall_lbl.text = user_pm.cnt_remoteCall.ToString("n0");
            }
        }

        //ESC Key
        if(Input.GetKey(KeyCode.Escape))
        {
            touchMenuBtn();
        }
    }

    public void addStateTxt(string str)
    {
        state_txtlist.Add(str);
    }

    #region Chatting calls
    public void multiplayChatSubmit()
    {
        // Chat goes through the player's plane, so nothing is sent before the plane exists; input
        // that is blank after trimming is ignored and left in the field.
        if (user_pm)
        {
            string str = chat_input.value.Trim();
            if (string.Empty.Equals(str))
                return;
            
            user_pm.sendChatMsg(str);
            chat_input.value = string.Empty;
        }
    }

    public void multiplayAddChat(string msg)
    {
        chat_txtlist.Add(msg);
    }
    #endregion Chatting calls

    #region Multiplayer calls
    /// <summary>
    /// Balances teams by joining the smaller one; on a tie the new player goes to Red. Example: 2
    /// Blue and 2 Red gives Red; 3 Blue and 4 Red gives Blue.
    /// </summary>
    void multiGenerateUser()
    {
        int blue_cnt = GameObject.FindGameObjectsWithTag(Cdata.Team.Blue.ToString()).Length;
        int red_cnt = GameObject.FindGameObjectsWithTag(Cdata.Team.Red.ToString()).Length;

        Cdata.Team myTeam = Cdata.Team.Blue;
        Vector3 genPosiiton = Vector3.zero;
        Quaternion genRotation = Quaternion.identity;

        if (blue_cnt >= red_cnt)
        {
            myTeam = Cdata.Team.Red;
            // The int overload of Random.Range excludes the top value, so the height is 10 to 49.
            // Red starts on the far positive-z side facing back toward the origin.
            genPosiiton = new Vector3(0, Random.Range(10, 50), Random.Range(250f, 300f));
            genRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        }
        else
        {
            myTeam = Cdata.Team.Blue;
            genPosiiton = new Vector3(0, Random.Range(10, 50), Random.Range(-300f, -250f));
            genRotation = Quaternion.identity;
        }

        string user_path = "Planes/" + Cdata.choosed_plane;
        // PhotonNetwork.Instantiate creates the plane on every client in the room, unlike the
        // local Instantiate used in the campaign.
        user_gm = PhotonNetwork.Instantiate(user_path, genPosiiton, genRotation, 0);
        user_tr = user_gm.transform;
        user_tr.parent = plane_room;
        user_gm.SetActive(true);

        user_pm = user_gm.GetComponent<PlaneMover>();
        user_pm.setPlane(Cdata.Owner.MultiUser, myTeam, 1);
        bomb_lbl.text = user_pm.max_bomb.ToString("n0");
        cameraFollower.set(user_tr, user_pm.rader_tr);
    }
    #endregion Multiplayer calls

    #region Singleplayer calls
    /// <summary>
    /// Builds a campaign stage: places turrets, then spawns red CPU planes over time until the
    /// stage total is reached, the round ends or the player is gone.
    /// </summary>
    IEnumerator campaignLevelDesign()
    {
		int stage = Cdata.stage;
        //Turrets
        GameObject turret_prefab = Resources.Load("Turret/Turret") as GameObject;
        int turretCnt = 0;
        // Turret count per difficulty: easy has none; hard is ceil(stage / 4), so stage 5 gives 2;
        // impossible is ceil(stage / 2), so stage 5 gives 3. Turrets are placed in a row along z,
        // 50 units apart.
        switch (Cdata.stage_level)
        {
            //easy
            case 1: break;
            //hard
            case 2: turretCnt = Mathf.CeilToInt(stage / 4f); break;
            //impossible
            case 3: turretCnt = Mathf.CeilToInt(stage / 2f); break;
        }
        for (int i = 0; i < turretCnt; i++)
        {
            Vector3 pos = Vector3.zero;
            pos.z = i * 50;

            GameObject tGm = Instantiate(turret_prefab, pos, Quaternion.identity) as GameObject;
            tGm.transform.parent = obs_room;
        }

        //Enemy flying
        generated_cnt = 0;
		// The base enemy total is the stage number, scaled by difficulty. Example, stage 5: easy
		// 5, hard floor(5 × 2.7) = 13, impossible floor(5 × 5.5) = 27.
		generated_max_cnt = stage;
        int level = 1;
        int con_plane_cnt = 0;
        // Limit on planes alive at once, checked against plane_arr, which also holds the player's
        // plane.
        int con_plane_max_cnt = 5;        
        switch (Cdata.stage_level)
        {
            //easy
            case 1: level = 1; break;
            //hard
            case 2:
				if(stage <= 4) level = 2;
				else if(stage <= 8) level = 3;
				else level = 4;

				generated_max_cnt = Mathf.FloorToInt(generated_max_cnt * 2.7f);
                con_plane_max_cnt = 5;
                break;
            //impossible
            case 3:
				if(stage <= 4) level = 4;
				else if(stage <= 8) level = 6;
				else level = 8;

				generated_max_cnt = Mathf.FloorToInt(generated_max_cnt * 5.5f);
                con_plane_max_cnt = 8;
                break;
        }
        
        //setting plane kind by stage
        int rand_max_idx = 0;
        // Caps the enemy kinds drawn from Cdata.Plane: stages up to 4 use indices 0 to 3, up to 8
        // use 0 to 6, up to 12 use 0 to 9. Above 12 the cap stays 0, so only the first kind
        // spawns.
        if(stage <= 4) rand_max_idx = 3;
        else if(stage <= 8) rand_max_idx = 6;
        else if(stage <= 12) rand_max_idx = 9;

        //make
        while (generated_cnt < generated_max_cnt && gameState != GameState.isOver && user_tr != null)
        {
            con_plane_cnt = plane_arr.Length;
            // While the field is full the loop waits 3 s before checking again; after each spawn
            // it waits 0.5 s.
            if (con_plane_cnt < con_plane_max_cnt)
            {
                Vector3 gPos = user_tr.position;
                gPos.x = 0;
                gPos.y = Random.Range(10f, 30f);
                gPos.z = 100;

                if (user_tr)
                {
                    // Enemies appear 100 to 200 units from the player along z: behind when the
                    // player is at z 120 or more, ahead otherwise. They face either 0° or 180° at
                    // random.
                    if (user_tr.position.z >= 120)
                        gPos.z = user_tr.position.z - Random.Range(100f, 200f);
                    else
                        gPos.z = user_tr.position.z + Random.Range(100f, 200f);
                }

                Quaternion rot = Quaternion.Euler(new Vector3(0, Random.Range(0, 2) * 180, 0));
                // The upper bound is exclusive, so the + 1 makes rand_max_idx itself a possible
                // kind.
                Cdata.Plane enermyPlane = (Cdata.Plane)Random.Range(0, rand_max_idx + 1);
               
                GameObject cpu_gm = Instantiate(Resources.Load("Planes/" + enermyPlane.ToString()) as GameObject, gPos, rot) as GameObject;
                cpu_gm.transform.parent = plane_room;
                PlaneMover pm = cpu_gm.GetComponent<PlaneMover>();
                pm.setPlane(Cdata.Owner.SingleCPU, Cdata.Team.Red, level);
                setArrowUI(pm);
                
                generated_cnt++;
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                yield return new WaitForSeconds(3f);
            }
        }

        yield return null;
    }
	
	/// <summary>
	/// Takes a pooled arrow under arrow_room and links it both ways: the arrow follows the plane,
	/// and the plane keeps the arrow.
	/// </summary>
	public void setArrowUI(PlaneMover _pm)
	{
		GameObject uiArr = ObjectPool.Spawn (planeArrow_prefab, arrow_room);
		uiArr.SetActive (true);
		uiArr.GetComponent<PlaneArrowFollower> ().setArrowFollower (_pm);
        _pm.setPlaneArrow(uiArr);
	}

    IEnumerator campignBeginTimer()
    {
        // Counts whole seconds of play for the result panel; the count stops at game over or when
        // the player's transform is gone.
        while (gameState != GameState.isOver && user_tr != null)
        {
            campaignTimerSec++;
            yield return new WaitForSeconds(1f);
        }
    }

	IEnumerator findPlanes()
	{
		// Refreshes plane_arr every 0.2 s, so other methods see planes spawned or destroyed since
		// the last pass with up to that delay.
		while (true) {
			plane_arr = FindObjectsOfType<PlaneMover> ();
			yield return new WaitForSeconds (0.2f);
		}
	}

	/// <summary>
	/// Linear search of plane_arr for the nearest living plane on the given team; null when there
	/// is none.
	/// </summary>
	public PlaneMover findMyCloestEnermy(Vector3 myPos, Cdata.Team enermy_team)
	{
		PlaneMover res = null;
		if (plane_arr != null && plane_arr.Length > 0) {
			float dist = 0;
			for (int i = 0; i < plane_arr.Length; i++) {
				if (plane_arr [i] == null || plane_arr [i].myTeam != enermy_team || plane_arr [i].HP <= 0)
					continue;

                Vector3 target_pos = plane_arr[i].transform.position;
                float tmp_dist = Vector3.Distance(myPos, target_pos);

                // dist == 0 means no candidate has been picked yet, so the first valid plane is
                // taken and later ones replace it only when nearer.
                if (dist == 0 || tmp_dist < dist)
                {
                    dist = tmp_dist;
					res = plane_arr[i];
                }
            }
        }

        return res;
    }
    #endregion Singleplayer calls

	#region PlaneMove calls
    /// <summary>
    /// The input handlers do nothing until the player's plane exists.
    /// </summary>
    public void makeUp()
    {
        if (user_gm)
            user_pm.makeUp();
    }

    public void makeDown()
    {
        if (user_gm)
            user_pm.makeDown();
    }

    public void makeStop()
    {
        if (user_gm)
            user_pm.makeStop();
    }

    public void makeFire()
    {
        if (user_gm)
			user_pm.isFire = true;
    }

    public void makeStopFire()
    {
        if (user_gm)
			user_pm.isFire = false;
    }

    public void makeTurn()
    {
        if (user_gm)
            user_pm.makeTurn();
    }

    public void refreshHPBar(float cur_hp, float max_hp)
    {
        // Shows HP as a 0 to 1 fraction; max_hp must be non-zero.
        hp_slider.value = cur_hp / max_hp;
    }

	public void refreshAngryBar(int killCnt)
	{
		// Fills the bar by kills mod 7. Example: 3 kills give 3/7 ≈ 0.43. At 7, 14 and so on, the
		// bar resets to 0 and the rocket support button appears.
		if (killCnt <= 0 || killCnt % 7 != 0) {
			angry_slider.value = (killCnt % 7) / 7f;
		} else {
			angry_slider.value = 0;
			rocketSupportBtn_gm.SetActive (true);
		}
	}
	#endregion PlaneMove calls
	#region Particle calls
	/// <summary>
	/// Attaches a pooled smoke effect to the plane at its local origin, so the smoke moves with it;
	/// the caller gets the object back to handle it later.
	/// </summary>
	public GameObject showPlaneSmoke (Transform plane_tr)
	{
		GameObject gm = ObjectPool.Spawn (part_planeSmoke_prefab, plane_tr.position);
		gm.transform.parent = plane_tr;
		gm.transform.localPosition = Vector3.zero;
		gm.SetActive (true);
		
		return gm;
	}

	#endregion Particle calls
	#region FireRocket calls
	//Turret rocket
	public void fireTurretRocket(Vector3 firePos, Transform targetTr, float _damage)
	{
		// The rocket is placed and reset after Spawn, so a pooled instance does not keep its old
		// pose; the Rocket component may be on a child.
		GameObject gm = ObjectPool.Spawn(rocket_prefab, particle_room);
		gm.transform.position = firePos;
		gm.transform.rotation = Quaternion.identity;
		gm.SetActive (true);
		
		Rocket r = gm.GetComponentInChildren<Rocket>();
		r.setTurretRocket(targetTr, _damage);
	}

	//Angry reaction
	public void fireRocketSupport()
	{
		// Spends the button shown by refreshAngryBar, then launches 10 support rockets in a line
		// in front of the camera.
		if (user_pm != null && user_pm.isAlive) {
			rocketSupportBtn_gm.SetActive (false);

			sfx_as.clip = Remote_clip;
			sfx_as.Play();

			// The start point is offset from the camera, and each rocket steps 1 down and 5 back.
			// The first rocket is at y + 4, z + 10 and the tenth at y − 5, z − 35, all rotated 90°
			// about y.
			Vector3 firePos = cameraFollower.transform.position;
			firePos.x -= 2f;
			firePos.y += 5f;
			firePos.z += 15f;

			for (int i = 0; i < 10; i++) {
				firePos.y -= 1f;
				firePos.z -= 5f;
				
				GameObject gm = ObjectPool.Spawn (rocketSupport_prefab, firePos, Quaternion.Euler (0, 90, 0));
				gm.SetActive (true);
				gm.GetComponent<Rocket> ().setRocketCall (user_pm.enermyTeam, user_pm);
				gm.transform.parent = particle_room;
			}
		}
	}
	
	//Remote Rocket
	public void fireRocketCall()
	{
		// Each use lowers both the plane's remaining calls and the saved Cdata.remoteCall count.
		if (user_pm != null && user_pm.isAlive && user_pm.cnt_remoteCall > 0) {
			sfx_as.clip = Remote_clip;
			sfx_as.Play();

			user_pm.cnt_remoteCall--;
			Cdata.remoteCall--;

			// Eight rockets leave the player's position with pitch 0°, 45°, … 315°, which covers a
			// full circle about the x axis.
			for (int i = 0; i < 8; i++) {
				Quaternion tmp_rot = Quaternion.Euler (45*i, 0, 0);
				Vector3 tmp_pos = user_tr.position;
				
				GameObject gm = ObjectPool.Spawn (rocketCall_prefab, tmp_pos, tmp_rot);
				gm.SetActive (true);
				gm.GetComponent<Rocket> ().setRocketCall (user_pm.enermyTeam, user_pm);
				gm.transform.parent = particle_room;
			}
		}
    }
    #endregion FireRocket calls
    #region FireBomb calls
    //Bomb Attack
    public void fireBomb()
    {
        // Bombers drop a salvo, martin_bomber 5 and stirling_bomber 7 bombs; other planes drop 1.
        // The loop stops early once the plane runs out.
        if (user_pm != null && user_pm.isAlive && user_pm.cnt_bomb > 0)
        {
			int fire_max = 1;
            if (user_pm.plane == Cdata.Plane.martin_bomber)
                fire_max = 5;
            else if (user_pm.plane == Cdata.Plane.stirling_bomber)
                fire_max = 7;

			for(int i=0; i<fire_max; i++)
            {
                if (user_pm.cnt_bomb <= 0)
                    break;

                user_pm.cnt_bomb--;
                Cdata.bomb--;

                // This local user_tr hides the field of the same name and is read from user_gm.
                Transform user_tr = user_gm.transform;
                Cdata.BombType bombType = Cdata.BombType.Bomb1;
                if (user_pm.plane == Cdata.Plane.spitfire)
                    bombType = Cdata.BombType.Bomb2;
                else if (user_pm.plane == Cdata.Plane.stuka)
                    bombType = Cdata.BombType.Bomb3;                  

                Vector3 firePos = Vector3.zero;
                switch (user_pm.plane)
                {
                    case Cdata.Plane.p38_light:
                    case Cdata.Plane.martin_bomber:
                    case Cdata.Plane.stirling_bomber:
                        // Bombs start below the plane, lower for the larger planes listed above,
                        // and spread along forward by (i − 2) × 2. Example with 5 bombs: offsets
                        // −4, −2, 0, 2, 4.
                        firePos = user_tr.position - (user_tr.up * 3.8f) + (user_tr.forward * (i - 2) * 2f); break;
                    default:
                        firePos = user_tr.position - (user_tr.up * 2.5f) + (user_tr.forward * (i - 2) * 2f); break;
                }

                // The third argument grows by 3 units along forward per bomb index, so bomb 0 gets
                // zero.
                user_pm.makeBomb(bombType, firePos, user_tr.forward * i * 3f, user_pm.bomb_damage);
            }
        }
    }
    #endregion FireBomb calls

	#region Yield effect calls
	/// <summary>
	/// Coins use their own pools per type and are parented under particle_room; CoinRoller receives
	/// the type and size.
	/// </summary>
	public void spawnCoin(Cdata.CoinType _coinType, Cdata.CoinSize _coinSize, Vector3 pos)
	{
		switch (_coinType) {
		case Cdata.CoinType.gold:
			GameObject gGm = ObjectPool.Spawn(coinGold_prefab, pos, Quaternion.Euler(new Vector3(-90,-90,0)));
			gGm.transform.parent = particle_room;
			gGm.SetActive(true);
			gGm.GetComponent<CoinRoller>().set(_coinType, _coinSize);
			break;
		case Cdata.CoinType.silver:
			GameObject sGm = ObjectPool.Spawn(coinSilver_prefab, pos, Quaternion.Euler(new Vector3(-90,-90,0)));
			sGm.transform.parent = particle_room;
			sGm.SetActive(true);
			sGm.GetComponent<CoinRoller>().set(_coinType, _coinSize);
			break;
		}
	}

	/// <summary>
	/// Spawns the pooled effect for the given kind and plays its matching clip on the object's own
	/// AudioSource. The _dir argument is not read.
	/// </summary>
	public void showParticle(Cdata.Particles _p, Vector3 _pos, Vector3 _dir, Quaternion rot)
	{
		GameObject tmpGm;
		AudioSource as1;

		switch (_p) {
		case Cdata.Particles.PlaneExplosion:
			tmpGm = ObjectPool.Spawn (part_planeExplosion_prefab, _pos, rot);
			tmpGm.transform.parent = particle_room;
			tmpGm.SetActive (true);
			as1 = tmpGm.GetComponent<AudioSource>();
			as1.clip = PlaneExplosion_clip;
			as1.Play();
			break;
		case Cdata.Particles.BulletExplosion:
			tmpGm = ObjectPool.Spawn (part_bulletExplosion_prefab, _pos, rot);
			tmpGm.transform.parent = particle_room;
			tmpGm.SetActive (true);
			as1 = tmpGm.GetComponent<AudioSource>();
			as1.clip = BulletHit_clip;
			as1.Play();
			break;
		case Cdata.Particles.BombExplosion:
			tmpGm = ObjectPool.Spawn (part_bombExplosion_prefab, _pos, rot);
			tmpGm.transform.parent = particle_room;
			tmpGm.SetActive (true);
			as1 = tmpGm.GetComponent<AudioSource>();
			as1.clip = BombHit1_clip;
			as1.Play();
			break;
		case Cdata.Particles.BombExplosion2:
			tmpGm = ObjectPool.Spawn (part_bombExplosion2_prefab, _pos, rot);
			tmpGm.transform.parent = particle_room;
			tmpGm.SetActive (true);
			as1 = tmpGm.GetComponent<AudioSource>();
			as1.clip = BombHit2_clip;
			as1.Play();
			break;
		case Cdata.Particles.BombExplosion3:
			tmpGm = ObjectPool.Spawn (part_bombExplosion3_prefab, _pos, rot);
			tmpGm.transform.parent = particle_room;
			tmpGm.SetActive (true);
			as1 = tmpGm.GetComponent<AudioSource>();
			as1.clip = BombHit3_clip;
			as1.Play();
			break;
		case Cdata.Particles.CoinAcc:
			tmpGm = ObjectPool.Spawn(audio_prefab, _pos, rot);
			tmpGm.transform.parent = particle_room;
			tmpGm.SetActive (true);
			as1 = tmpGm.GetComponent<AudioSource>();
			as1.clip = CoinAcc_clip;
			as1.Play();
            // The coin and crash sounds use the generic audio prefab, so this method returns them
            // to the pool after the clip time; the explosion effects are not recycled here.
            StartCoroutine(recycleObjectCo(tmpGm, 2f));
			break;
		case Cdata.Particles.PlaneCrash:
            tmpGm = ObjectPool.Spawn(audio_prefab, _pos, rot);
            tmpGm.transform.parent = particle_room;
            tmpGm.SetActive(true);
            as1 = tmpGm.GetComponent<AudioSource>();
			as1.clip = PlaneCrash_clip;
			as1.Play();
			StartCoroutine(recycleObjectCo(tmpGm, 3f));
			break;
		}
	}

    IEnumerator recycleObjectCo(GameObject _gm, float _sec)
    {
        yield return new WaitForSeconds(_sec);
        ObjectPool.Recycle(_gm);
    }

    #endregion Yield effect calls

    #region End game calls
	/// <summary>
	/// Resets the same networked plane instead of creating a new one: it moves it to a random point
	/// for its team and re-runs setPlane to restore its stats.
	/// </summary>
	private void multiplayRevival()
	{
		Cdata.Team myteam = user_pm.myTeam;
		Vector3 pos = Vector3.zero;
		Quaternion rot = Quaternion.identity;
		if (myteam == Cdata.Team.Blue) {
			// Blue revives at z 300 to 350 facing 180°, and Red at z −350 to −300 facing forward.
			pos = new Vector3 (0, Random.Range (5, 35), Random.Range (300f, 350f));
			rot = Quaternion.Euler (new Vector3 (0, 180, 0));
		} else {
			pos = new Vector3 (0, Random.Range (5, 35), Random.Range (-350f, -300f));
			rot = Quaternion.identity;
		}
		
		user_tr.position = pos;
		user_tr.rotation = rot;
		user_pm.setPlane (Cdata.Owner.MultiUser, myteam, 1);
		bomb_lbl.text = user_pm.max_bomb.ToString ("n0");
	}
	
	public void multiplayUserDead()
	{
		//revival after 3 seconds
		Invoke("multiplayRevival", 3);
    }

    public void campaignMissionFaliure()
    {
        // Ends the campaign as failed; returns at once if the round is already over, so a later
        // complete or fail call cannot change the result.
        if (gameState == GameState.isOver) return;

        isComplete = false;
        gameState = GameState.isOver;
        StartCoroutine(campaignShowGameResult());
    }
    private void campaignMissionComplete()
    {
        if (gameState == GameState.isOver) return;

        isComplete = true;
        gameState = GameState.isOver;
        StartCoroutine(campaignShowGameResult());
    }
    /// <summary>
    /// Shows an ad every third campaign run, waits 2 s, then fills the result panel. The silver
    /// stage reward is paid only on success.
    /// </summary>
    IEnumerator campaignShowGameResult()
    {
        if (Cdata.playCampaignCnt % 3 == 0)
        {
            GetComponent<ADHandler>().showGoogleAd();
        }
        yield return new WaitForSeconds(2f);
        result_panel.alpha = 1;
        
        int reward_silver = 0;
        if (isComplete)
        {
            reward_silver = Cdata.stage_reward(Cdata.stage, Cdata.stage_level);
        }

        result_panel.GetComponentInChildren<CampaignResultPanel>().campaignResultSet(isComplete, acc_gold, acc_silver, user_pm.crashedPlaneCounter,
                                                        Cdata.CoinType.silver, reward_silver, campaignTimerSec);
    }
    #endregion End game calls
    #region Campaign mode calls
    /// <summary>
    /// Once a second, updates the labels with planes from plane_arr; red also counts enemies not
    /// spawned yet. Example: total 13, spawned 10, 2 red alive gives 13 − 10 + 2 = 5.
    /// </summary>
    IEnumerator campaignUpdateUI()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            int redCnt = 0, blueCnt = 0;
			for(int i=0;i<plane_arr.Length;i++)
            {
				// Any entry not tagged Red, null entries included, is counted toward blue.
				if(plane_arr[i] != null && plane_arr[i].CompareTag("Red"))
                {
                    redCnt++;
                }
                else
                {
                    blueCnt++;
                }
            }

            blueCnt_lbl.text = blueCnt.ToString();
            redCnt = generated_max_cnt - generated_cnt + redCnt;
            redCnt_lbl.text = redCnt.ToString();
        }
    }

    /// <summary>
    /// Every 2 s, checks for the win: all enemies spawned and the only plane left is the player's,
    /// matched by uid. It then ends the mission once and stops.
    /// </summary>
    IEnumerator campaignCheckGameOver()
    {
        while (true)
        {
            yield return new WaitForSeconds(2f);
            if (generated_cnt == generated_max_cnt && plane_arr.Length == 1 && plane_arr[0].uid.Equals(user_pm.uid))
            {
                campaignMissionComplete();
                break;
            }
        }
    }

    /// <summary>
    /// Adds the coin value to the matching total; other coin types are ignored.
    /// </summary>
    public void campaignGetCoin(Cdata.CoinType _type, int val)
    {
        if (_type == Cdata.CoinType.gold)
        {
            acc_gold += val;
        }
        else if (_type == Cdata.CoinType.silver)
        {
            acc_silver += val;
        }
    }
    #endregion Campaign mode calls
    #region Button touches
    //Menu btn
    public void touchMenuExitBtn()
    {
        loading_panel.alpha = 1;
        Application.LoadLevel("menu");
    }

    //Resume btn
    public void touchResumeBtn()
    {
        // The game is paused only in single play; in multiplayer the pause panel appears while the
        // match keeps running.
        if (gameType == Cdata.GameType.Single)
        {
            Time.timeScale = 1f;
        }
        pause_panel.alpha = 0f;
    }

    //RankBtn
    public void touchRankBtn()
    {
        multiResult_panel.GetComponent<MultiResultPanel>().refresh(false);
    }

    //Menu btn
    public void touchMenuBtn()
    {
        if (gameType == Cdata.GameType.Single)
        {
            Time.timeScale = 0f;
        }
        pause_panel.alpha = 1f;
    }
    #endregion Button touches

    #region Sound effects
    private void beginSound()
    {
        bgm_as = GameObject.Find("Main Camera/bgm").GetComponent<AudioSource>();
        sfx_as = GameObject.Find("Main Camera/sfx").GetComponent<AudioSource>();

        Click_clip = Resources.Load("Sound/btn_click") as AudioClip;
        BombDrop_clip = Resources.Load("Sound/bomb_drop") as AudioClip;
        BombHit1_clip = Resources.Load("Sound/bomb_hit1") as AudioClip;
        BombHit2_clip = Resources.Load("Sound/bomb_hit2") as AudioClip;
        BombHit3_clip = Resources.Load("Sound/bomb_hit3") as AudioClip;
        BulletFire_clip = Resources.Load("Sound/bullet_fire") as AudioClip;
        BulletHit_clip = Resources.Load("Sound/bullet_hit") as AudioClip;
        CoinAcc_clip = Resources.Load("Sound/coin_achieve") as AudioClip;
        MissionComplete_clip = Resources.Load("Sound/mission_complete") as AudioClip;
        MissionFailed_clip = Resources.Load("Sound/mission_fail") as AudioClip;
        PlaneExplosion_clip = Resources.Load("Sound/plane_explosion") as AudioClip;
        PlaneCrash_clip = Resources.Load("Sound/plane_crash") as AudioClip;
		Remote_clip = Resources.Load("Sound/remote_btn") as AudioClip;

        int rndBGM = Random.Range(1, 4);
        AudioClip curBGM;
        if (gameType == Cdata.GameType.Single && Cdata.stage_level == 3)
        {
            curBGM = Resources.Load("Sound/BGM/ingame_bgm_impossible" + rndBGM) as AudioClip;
        }
        else
        {
            curBGM = Resources.Load("Sound/BGM/ingame_bgm" + rndBGM) as AudioClip;
        }
        bgm_as.clip = curBGM;
        bgm_as.volume = 0.2f;
        bgm_as.loop = true;
        bgm_as.Play();
    }

    public void playNormalBtnSound()
    {
        sfx_as.clip = Click_clip;
        sfx_as.Play();
    }

    /* etc callbacks */
    public void makeCameraMove()
    {
        // Cycles the camera range through 0, 1, 2, 3, 4 and back to 0.
        cameraFollower.cameraRange = (cameraFollower.cameraRange + 1) % 5;
    }

    /// <summary>
    /// Records the mode being left in Cdata.FromWhere, so the menu scene can tell where it came
    /// from. Leaving multiplayer also disconnects from Photon.
    /// </summary>
    private void OnDestroy()
    {
        if (gameType == Cdata.GameType.Multi)
        {
            PhotonNetwork.Disconnect();
            Cdata.FromWhere = Cdata.Scene.Multi;
        }
        else if (gameType == Cdata.GameType.Single)
            Cdata.FromWhere = Cdata.Scene.Campaign;
    }
    #endregion Sound effects
}
