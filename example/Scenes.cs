// The placeholder scenes and prefabs: the objects the scripts look up, by path, tag or type, with the components
// they get and their inspector fields wired to blank child objects. No art and no layout beyond that.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scenes
{
	/// <summary>
	/// Path-to-object map of the current build; Build and RegisterResources each start a fresh one,
	/// so Obj reuses, and PathOf finds, only objects made since then.
	/// </summary>
	static Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();

	/// <summary>Finds or makes the object at the path, adding the components it lacks.</summary>
	public static GameObject Obj(string path, params Type[] components)
	{
		// A known path is reused, so repeated calls gather components on one object:
		// UI/PlaneHPArrow gets both the UISlider and the PlaneArrowFollower.
		if (!made.TryGetValue(path, out GameObject go))
		{
			int cut = path.LastIndexOf('/');
			go = new GameObject(path.Substring(cut + 1));
			// Parents are made first by the recursive call, each keyed by its full path: "UI
			// Root/Base_panel/Gold/Label" makes UI Root, Base_panel and Gold on the way. A path
			// with no slash (cut is -1) makes a root object named by the whole path.
			if (cut > 0) go.transform.parent = Obj(path.Substring(0, cut)).transform;
			made[path] = go;
		}
		// Only types not yet present are added, so asking again for a type the object already
		// holds keeps the existing component and its settings.
		foreach (Type t in components)
			if (go.GetComponent(t) == null) go.AddComponent(t);
		return go;
	}
	public static T Add<T>(string path) where T : Component { return (T)Obj(path, typeof(T)).GetComponent(typeof(T)); }
	static string PathOf(Component c) { return PathOf(c.gameObject); }
	/// <summary>
	/// Linear reverse lookup; an object not made through Obj since the last reset makes First throw
	/// InvalidOperationException.
	/// </summary>
	static string PathOf(GameObject g) { return made.First(kv => kv.Value == g).Key; }

	/// <summary>Gives each empty public field of the script (an object or a widget) a blank child named after the field.</summary>
	public static T Wire<T>(T script) where T : Component
	{
		string path = PathOf(script);
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
		{
			if (f.GetValue(script) != null) continue;
			// A field named x on the script at UI Root/User_panel gets the child UI
			// Root/User_panel/x; a component field gets such a child holding that type.
			if (f.FieldType == typeof(GameObject)) f.SetValue(script, Obj(path + "/" + f.Name));
			// The game's own scripts are found at run time, not wired.
			else if (typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType.Assembly != typeof(Cdata).Assembly)
				f.SetValue(script, Obj(path + "/" + f.Name, f.FieldType).GetComponent(f.FieldType));
		}
		return script;
	}
	static UIPanel Panel(string path, float alpha)
	{
		UIPanel p = Add<UIPanel>(path);
		// Host's show command lists only panels above zero, so 1 marks a panel as on screen and 0
		// as hidden.
		p.alpha = alpha;
		return p;
	}

	/// <summary>The engine's scene loader: builds the named scene.</summary>
	public static void Build(string scene)
	{
		// A fresh map per scene, so names from the previous scene or from the prefabs are not
		// reused as parents.
		made = new Dictionary<string, GameObject>();
		switch (scene)
		{
			case "intro": Obj("IntroManager", typeof(IntroManager)); break;
			case "menu": Menu(); break;
			case "game": Game(); break;
			case "si": Si(); break;
			default: throw new ArgumentException("no scene " + scene);
		}
	}

	/// <summary>
	/// Each becomes a clip registered as Sound/ plus the name, with the subfolder kept: Sound/coin,
	/// Sound/BGM/menu_bgm.
	/// </summary>
	static readonly string[] sounds = {
		"btn_click", "btn_error", "coin", "upgrade_try", "upgrade_fail", "upgrade_success", "upgrade_fail_down", "rankup",
		"bomb_drop", "bomb_hit1", "bomb_hit2", "bomb_hit3", "bullet_fire", "bullet_hit", "coin_achieve", "mission_complete",
		"mission_fail", "plane_explosion", "plane_crash", "remote_btn", "BGM/menu_bgm", "BGM/menu_sfx_chainsaw",
		"BGM/menu_sfx_hammer", "BGM/menu_sfx_spin", "BGM/menu_sfx_work", "BGM/ingame_bgm1", "BGM/ingame_bgm2",
		"BGM/ingame_bgm3", "BGM/ingame_bgm_impossible1", "BGM/ingame_bgm_impossible2", "BGM/ingame_bgm_impossible3" };

	/// <summary>Registers the blank clips and the placeholder prefabs with Resources.</summary>
	public static void RegisterResources()
	{
		foreach (string s in sounds) Resources.Register("Sound/" + s, new AudioClip { name = s });
		// The prefabs are built between BeginBuild and EndBuild in a map of their own, since
		// Prefab uses each one's path there as its Resources key.
		Engine.BeginBuild();
		made = new Dictionary<string, GameObject>();
		Prefab(Wire(Add<MultiPlayRow>("UI/MultiplayRoomRow")).gameObject);
		// One plane prefab per Cdata.Plane value below L, registered as Planes/ plus the value's
		// name.
		for (int i = 0; i < (int)Cdata.Plane.L; i++) Prefab(Plane((Cdata.Plane)i));
		// Bullets and rockets are kinematic; the three bombs are not, which per Trigger makes them
		// fall.
		Prefab(Trigger("Particles/Bullet", new Vector3(2, 4, 2), true, typeof(Bullet), typeof(AudioSource)));
		foreach (string b in new[] { "Bomb", "Bomb2", "Bomb3" })
			Prefab(Trigger("Particles/" + b, Vector3.one * 1.5f, false, typeof(Bomb), typeof(AudioSource)));
		foreach (string p in new[] { "PlaneExplosion", "BulletExplosion", "BombExplosion", "BombExplosion2", "BombExplosion3", "PlaneSmoke", "AudioPrefab" })
			Prefab(Obj("Particles/" + p, typeof(AudioSource)));
		foreach (string r in new[] { "Rocket", "Rocket_call", "Rocket_support" })
			Prefab(Trigger("Particles/" + r, Vector3.one, true, typeof(Rocket)));
		foreach (string c in new[] { "Coin_Gold", "Coin_Silver" })
			Prefab(Obj("Tools/" + c, typeof(CoinRoller), typeof(BoxCollider)));
		// The arrow object carries the slider itself, besides any children Wire adds for the
		// follower's empty fields.
		Add<UISlider>("UI/PlaneHPArrow");
		Prefab(Wire(Add<PlaneArrowFollower>("UI/PlaneHPArrow")).gameObject);
		TurretMover turret = Add<TurretMover>("Turret/Turret");
		BoxCollider box = Add<BoxCollider>("Turret/Turret");
		// A height of 4 centred 2 up puts the box from the turret's origin to 4 above it.
		box.size = new Vector3(4, 4, 4);
		box.center = new Vector3(0, 2, 0);
		// Wire supplies the muzzle child first; it is then set 5 up, above the box's top at 4.
		Wire(turret).muzzleTr.localPosition = new Vector3(0, 5, 0);
		Prefab(turret.gameObject);
		// Coins become 2 by 2 by 2 triggers, looked up through the same map they were built in.
		foreach (GameObject coin in new[] { "Tools/Coin_Gold", "Tools/Coin_Silver" }.Select(c => made[c]))
		{
			coin.GetComponent<BoxCollider>().isTrigger = true;
			coin.GetComponent<BoxCollider>().size = new Vector3(2, 2, 2);
		}
		Engine.EndBuild();
	}
	/// <summary>An object with a trigger box and a rigidbody, kinematic or falling.</summary>
	static GameObject Trigger(string path, Vector3 size, bool kinematic, params Type[] scripts)
	{
		GameObject go = Obj(path, scripts.Concat(new[] { typeof(BoxCollider), typeof(Rigidbody) }).ToArray());
		go.GetComponent<BoxCollider>().size = size;
		go.GetComponent<BoxCollider>().isTrigger = true;
		go.GetComponent<Rigidbody>().isKinematic = kinematic;
		return go;
	}
	/// <summary>A plane with its radar, guns ahead of its box, propeller and body.</summary>
	static GameObject Plane(Cdata.Plane plane)
	{
		string path = "Planes/" + plane;
		PlaneMover pm = Add<PlaneMover>(path);
		pm.plane = plane;
		// The same object as pm's, since Obj reuses the path; the other components are added to
		// it.
		GameObject go = Obj(path, typeof(PhotonView), typeof(AudioSource), typeof(Rigidbody), typeof(CapsuleCollider));
		go.GetComponent<CapsuleCollider>().isTrigger = true;
		go.GetComponent<CapsuleCollider>().size = new Vector3(4, 3, 6);
		go.GetComponent<Rigidbody>().useGravity = false;
		// One child per gun of the plane's stat, from gun0 up; at 3.5 along z they sit 0.5 ahead
		// of half the capsule's length of 6.
		pm.gun_trs = Enumerable.Range(0, new PlaneStat(plane).gunsNum()).Select(i => Obj(path + "/gun" + i).transform).ToArray();
		foreach (Transform gun in pm.gun_trs) gun.localPosition = new Vector3(0, 0, 3.5f);
		pm.propeller_trs = new[] { Obj(path + "/propeller").transform };
		// The radar child comes from Wire and is then moved 2 ahead.
		Wire(pm).rader_tr.localPosition = new Vector3(0, 0, 2);
		pm.muptiplay_body = Obj(path + "/body");
		return go;
	}
	static void Prefab(GameObject go)
	{
		Engine.MakePrefab(go);
		// The key is the path the object was built at, such as Particles/Bullet or Planes/ plus a
		// plane name.
		Resources.Register(made.First(kv => kv.Value == go).Key, go);
	}

	// ------------------------------------------------------------------ menu
	static void Menu()
	{
		GameObject manager = Obj("MenuManager", typeof(MenuManager), typeof(ADHandler));
		Camera cam = Add<Camera>("MainCamera");
		cam.tag = "MainCamera";
		foreach (string a in new[] { "BGM1", "BGM2", "SFX1", "SFX2" }) Add<AudioSource>("MainCamera/" + a);

		Panel("UI Root/Base_panel", 1);
		Add<UIInput>("UI Root/Base_panel/UserData");
		Add<UISprite>("UI Root/Base_panel/UserData/Sprite");
		Add<UISprite>("UI Root/Base_panel/UserData/User");
		foreach (string c in new[] { "Gold", "Silver", "Bomb", "RemoteCall" }) Add<UILabel>("UI Root/Base_panel/" + c + "/Label");
		Panel("UI Root/Main_panel", 1);
		Add<UILabel>("UI Root/Main_panel/Ver_Label");
		Lang.Comment[] titles = { Lang.Comment.hangar, Lang.Comment.shop, Lang.Comment.campaign, Lang.Comment.multi, Lang.Comment.userAccount };
		foreach (Lang.Comment c in titles)
			Obj("UI Root/Main_panel/" + c + "_Label", typeof(UILabel), typeof(LabelLanguageConverter)).GetComponent<LabelLanguageConverter>().comment = c;

		// In this scene only the Base, Main and Hangar panels start at 1; the rest start hidden at
		// 0.
		Panel("UI Root/Shop_panel", 0);
		foreach (string pack in new[] { "silver1", "silver2", "silver3", "gold1", "gold2", "gold3" }) Obj("UI Root/Shop_panel/" + pack);
		Panel("UI Root/Bomb_panel", 0);
		Add<UILabel>("UI Root/Bomb_panel/Body/Panel/BombSilver/Label");
		Panel("UI Root/RmoteCall_panel", 0);
		Add<UILabel>("UI Root/RmoteCall_panel/Body/Panel/RocketSilver/Label");
		Panel("UI Root/Loading_panel", 0);
		Wire(Add<LoadingPanel>("UI Root/Loading_panel"));

		Panel("UI Root/Message_panel", 0);
		Wire(Add<MessagePanel>("UI Root/Message_panel"));
		Panel("UI Root/RankUp_panel", 0);
		Wire(Add<RankUpPanel>("UI Root/RankUp_panel"));

		// Hangar: the 13 planes with their propellers, and the info panel.
		for (int i = 0; i < (int)Cdata.Plane.L; i++)
		{
			Cdata.Plane plane = (Cdata.Plane)i;
			// Hangar planes stand 30 apart on x, plane i at i times 30, so the fourth is at 90.
			Obj("Hangar/" + plane).transform.position = new Vector3(i * 30f, 0, 0);
			Add<MenuPlaneFanMover>("Hangar/" + plane + "/propeller").plane = plane;
		}
		Panel("UI Root/Hangar_panel", 1);
		HangerPanel hangar = Wire(Add<HangerPanel>("UI Root/Hangar_panel"));
		// PathOf needs shop_gm to be an object that Wire made through Obj; the buttons become its
		// children.
		foreach (string b in new[] { "Silver", "Gold" }) Obj(PathOf(hangar.shop_gm) + "/" + b);
		// One child per PlaneReinforceComponent name under the upgrade object.
		foreach (string b in Enum.GetNames(typeof(Cdata.PlaneReinforceComponent))) Obj(PathOf(hangar.upgrade_gm) + "/" + b);
		Panel("UI Root/Upgrade_panel", 0);
		UpgradePanel upgrade = Wire(Add<UpgradePanel>("UI Root/Upgrade_panel"));
		// Adds the tween and the GlowRoller to the glow object that Wire made.
		Obj(PathOf(upgrade.glow_gm), typeof(TweenScale), typeof(GlowRoller));

		// Campaign: the 12 stage buttons and the three difficulty toggles.
		Panel("UI Root/Campaign_panel", 0);
		CampaginPanel campaign = Add<CampaginPanel>("UI Root/Campaign_panel");
		foreach (string t in new[] { "normal_toggle", "hard_toggle", "impo_toggle" })
		{
			UIToggle toggle = Add<UIToggle>("UI Root/Campaign_panel/" + t);
			// Group 1 makes the three difficulty toggles exclusive among themselves, apart from
			// the stage toggles in group 2.
			toggle.group = 1;
			// Each change calls the panel's setStageLevel by name through EventDelegate.
			toggle.onChange.Add(new EventDelegate(campaign, "setStageLevel"));
		}
		// Wired after the toggles, so a field at one of their paths gets the existing toggle
		// rather than a new object.
		Wire(campaign);
		for (int s = 1; s <= 12; s++)
		{
			string path = "UI Root/Campaign_panel/Stages/" + s;
			// Group 2 lets only one stage be chosen at a time; the label exists before the stage
			// script is wired.
			Obj(path, typeof(UIToggle)).GetComponent<UIToggle>().group = 2;
			Add<UILabel>(path + "/Label");
			Wire(Add<CampaginLevel>(path));
		}

		// Multiplayer lobby and room form.
		Panel("UI Root/Multi_panel", 0);
		Add<MultiPlayPanel>("UI Root/Multi_panel");
		Add<UILabel>("UI Root/Multi_panel/Label");
		Add<UIGrid>("UI Root/Multi_panel/Window/Panel/Scroll View/Grid");
		Panel("UI Root/MultiRoom_panel", 0);
		MultiRoomPanel room = Wire(Add<MultiRoomPanel>("UI Root/MultiRoom_panel"));
		// The starting choices of the room form's two lists, set after Wire fills these fields.
		room.member_list.value = "2 MEMBERS";
		room.timer_list.value = "3 MIN";

		// User account.
		Panel("UI Root/UserLoading_panel", 0);
		Add<UILabel>("UI Root/UserLoading_panel/Label");
		Panel("UI Root/User_panel", 0);
		Wire(Add<UserPanel>("UI Root/User_panel"));
	}

	// ------------------------------------------------------------------ game
	static void Game()
	{
		GameManager manager = Add<GameManager>("GameManager");
		Obj("GameManager", typeof(ADHandler));
		manager.sky_mats = Enumerable.Range(0, 4).Select(i => new Material { name = "sky" + i }).ToArray();
		Camera cam = Add<Camera>("Main Camera");
		cam.tag = "MainCamera";
		Add<CameraFolower>("Main Camera");
		Add<AudioSource>("Main Camera/bgm");
		Add<AudioSource>("Main Camera/sfx");
		Add<Camera>("UI Root/Camera").orthographic = true;
		foreach (string room in new[] { "Particles", "Planes", "Obstacles", "UI Root/Arrow_panel", "Enviorment/Airport_Blue" }) Obj(room);
		GameObject terrain = Obj("Enviorment/Terrain", typeof(BoxCollider));
		terrain.tag = "Terrain";
		// A slab 4000 wide and 2 thick, centred at y -1, so its top lies at y 0.
		terrain.GetComponent<BoxCollider>().size = new Vector3(4000, 2, 4000);
		terrain.transform.position = new Vector3(0, -1, 0);

		const string user = "UI Root/User_panel/";
		Panel("UI Root/User_panel", 1);
		Add<UISlider>(user + "HP/Slider");
		Add<UISlider>(user + "HP/AngrySlider");
		Add<UITextList>(user + "State_dialog");
		Add<UITextList>(user + "Chat_dialog");
		Add<UIInput>(user + "Chat_dialog/Input");
		foreach (string l in new[] { "HP/Slider/HP_Label", "Bomb_btn/Label", "RocketCall_btn/Label", "Altitude_Label", "RedCnt_Label", "BlueCnt_Label", "Timer_Label" })
			Add<UILabel>(user + l);
		Obj(user + "RocketSupport_btn");
		Obj(user + "Rank_btn");
		Add<DrageEventHandler>(user + "Drag");

		Panel("UI Root/Loading_panel", 0);
		Wire(Add<LoadingPanel>("UI Root/Loading_panel"));
		Panel("UI Root/Pause_panel", 0);
		Panel("UI Root/Result_panel", 0);
		Wire(Add<CampaignResultPanel>("UI Root/Result_panel"));
		Panel("UI Root/ResultMulti_panel", 0);
		MultiResultPanel result = Add<MultiResultPanel>("UI Root/ResultMulti_panel");
		// Ten rows per team, Red0 to Red9 under reg_grid and Blue0 to Blue9 under blue_grid, each
		// wired.
		result.red_rows = Enumerable.Range(0, 10).Select(i => Wire(Add<MultiResultRow>("UI Root/ResultMulti_panel/reg_grid/Red" + i))).ToArray();
		result.blue_rows = Enumerable.Range(0, 10).Select(i => Wire(Add<MultiResultRow>("UI Root/ResultMulti_panel/blue_grid/Blue" + i))).ToArray();
		// Wire leaves the row arrays alone, since arrays are neither GameObject nor Component.
		Wire(result);
	}

	// ------------------------------------------------------------------ si
	static void Si()
	{
		si_cam_target marker = Add<si_cam_target>("Marker");
		Camera cam = Add<Camera>("Main Camera");
		cam.tag = "MainCamera";
		Add<si_camera>("Main Camera").cam_target = marker.transform;
		Add<si_screen_shot>("Main Camera");
	}
}
