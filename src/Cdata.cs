/*
 * Game-wide settings, tables and save-data accessors, grouped in one static class. Most properties
 * go straight to PlayerPrefs on every get and set, with no cached copy, so a value written
 * anywhere is seen at once by every later read. Several keys depend on other stored values:
 * stage_level builds its key from stage, and getUserRankByCount reads crashedPlaneCounter. The
 * unlocked-plane list is kept as one comma-joined string of enum names. Planes are decoded by
 * scanning the Plane enum up to its L member.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game-wide enums, price tables and save data; every persisted value is read and written straight
/// through PlayerPrefs, so each get returns the stored value or the default given here.
/// </summary>
public static class Cdata {
	//---------------------
	public enum GameType { Single, Multi};
	//---------------------
	public enum Scene {Menu, Campaign, Multi};
	//---------------------
	public enum Lang {en, kr};
	//---------------------
	public enum CoinType { gold, silver};
	//---------------------
	public enum CoinSize { big, med, small};
	//---------------------
	public enum Team {Red, Blue}
	//---------------------
	public enum Particles { Bullet, PlaneExplosion, PlaneCrash, BulletExplosion, BombExplosion, BombExplosion2, BombExplosion3, CoinAcc}
	//---------------------
	public enum FormID {regist, login, store, logout}
	//---------------------
	public enum MessageUIType { Select, Alartm}
	//---------------------
	public enum CrashType {Crash, Bullet, Bomb, Landing, Rocket, RocketSupport, TurretRocket}
	//---------------------
	public enum PlaneSize {S, M, L}
	//---------------------
	public static string MultiGameVer
	{
		get
		{
			// The value is a constant, so every build reports the same string no matter what is
			// stored.
			return "ACR_13";
		}
		// The empty setter discards any assignment, so writing MultiGameVer has no effect.
		set { }
	}
	//---------------------
	public enum Owner { SingleUser, SingleCPU, MultiUser, MultiOther, MultiCPU, L }
	//---------------------
	public static GameType gameType
	{
		get
		{
			// Stored as an int, so reordering the enum members changes what existing saves decode
			// to.
			return (GameType)PlayerPrefs.GetInt("gameType", (int)GameType.Single);
		}
		set
		{
			PlayerPrefs.SetInt("gameType", (int)value);
		}
	}
	//---------------------
	public static Scene FromWhere
	{
		get
		{
			return (Scene)PlayerPrefs.GetInt("FromWhere", (int)Scene.Menu);
		}
		set
		{
			PlayerPrefs.SetInt("FromWhere", (int)value);
		}
	}
	//---------------------
	public static Lang lang
	{
		get
		{
			return (Lang)PlayerPrefs.GetInt("lang", (int)Lang.en);
		}
		set
		{
			PlayerPrefs.SetInt("lang", (int)value);
		}

	}
	//---------------------
	public enum Plane
	{
		p47,
		spitfire,
		kawasaki,
		gruman,
		zero,
		corsair,
		nakajimatorpedo,
		p40, 
		airacuda,
		p38_light,
		martin_bomber,
		stirling_bomber,
		stuka,
		/// <summary>
		/// L must stay last: planeS2I and user_opened_planes loop up to (int)Plane.L, so a plane
		/// added after it is never matched.
		/// </summary>
		L
	}
	//---------------------
	public static int planeS2I(string str)
	{
		// Returns 0 (p47) when no name matches, so an unknown string quietly maps to the first
		// plane. For example, "zero" returns 4.
		int returnVal=0;
		int _max= (int)Plane.L;
		for(int i=0;i<_max;i++)
		{
			// The comparison is exact and case-sensitive, and a null str throws
			// NullReferenceException here.
			if(str.Equals(((Cdata.Plane)i).ToString()))
			{
				returnVal=i;
				break; 
			}
		}
		return returnVal;
	}
	//---------------------
	public enum BombType {Bomb1, Bomb2, Bomb3}
	//------------------------------------
	public enum PlaneReinforceComponent { HP, Altitude, GunDamage, Speed, TurnSpeed, MaxBomb, RocketDamage}
	//------------------------------------
	public static PlaneReinforceCoin getReforceCoins(int _level)
	{
		float[] _array=null;
		// A level outside 1 to 10 leaves _array null, so the returned object gets none of the
		// fields assigned below.
		switch(_level)
		{
			case 1:
				_array=new float[]{100f, 0f, 100f, 0f};
				break; 
			case 2:
				_array=new float[]{100f, 0f, 100f, 0f};
				break; 
			case 3:
				_array=new float[]{100f, 0f, 90f, 0f};
				break; 
			case 4:
				_array=new float[]{90f, 0f, 70f, 5f};
				break; 
			case 5:
				_array=new float[]{90f, 0f, 60f, 10f};
				break; 
			case 6:
				_array=new float[]{90f, 0f, 50f, 15f};
				break;
			case 7:
				_array=new float[]{80f, 0f, 40f, 20f};
				break;
			case 8:
				_array=new float[]{60f, 0f, 40f, 25f};
				break;
			case 9:
				_array=new float[]{50f, 0f, 30f, 30f};
				break;
			case 10:
				_array=new float[]{50f, 0f, 30f, 35f};
				break;
		}

		PlaneReinforceCoin PRC=new PlaneReinforceCoin();
		if(_array!=null)
		{
			// Gold cost grows by 5 per level and silver is always 170 times gold: level 1 costs 13
			// gold and 2210 silver, level 10 costs 58 gold and 9860 silver.
			PRC.gold=13 + 5*(_level-1);
			// Level 4 works out as gold = 13 + 5*3 = 28 and silver = 28*170 = 4760.
			PRC.silver=PRC.gold*170;
			// Array order is gold up, gold down, silver up, silver down; gold never downgrades at
			// any level.
			PRC.gold_upgrade_pro=_array[0];
			PRC.gold_downgrade_pro=_array[1];
			PRC.silver_upgrade_pro=_array[2];
			PRC.silver_downgrade_pro=_array[3];
		}

		return PRC;
	}
	//------------------------------------------------------------------
	public static int playCampaignCnt
	{
		// These counters are plain stored ints that start at 0, and nothing in this class
		// increments them.
		set{PlayerPrefs.SetInt("playCampaignCnt", value);}
		get{return PlayerPrefs.GetInt("playCampaignCnt", 0);}
	}
	public static int playMultiCnt
	{
		set{PlayerPrefs.SetInt("playMultiCnt", value);}
		get{return PlayerPrefs.GetInt("playMultiCnt", 0);}
	}
	public static int ADCnt
	{
		set{PlayerPrefs.SetInt("ADCnt", value);}
		get{return PlayerPrefs.GetInt("ADCnt", 0);}
	}
	//------------------------------------------------------------------
	public static int gold
	{
		set{PlayerPrefs.SetInt("gold", value);}
		// A missing key starts a new player with 50 gold and 5000 silver.
		get{return PlayerPrefs.GetInt("gold", 50);}
	}
	public static int silver
	{
		set{PlayerPrefs.SetInt("silver", value);}
		get{return PlayerPrefs.GetInt("silver", 5000);}
	}

	/// <summary>
	/// A new player starts with 50 bombs and 5 remote calls when these keys are missing.
	/// </summary>
	public static int bomb
	{
		set{PlayerPrefs.SetInt("bomb", value);}
		get{return PlayerPrefs.GetInt("bomb", 50);}
	}

	public static int remoteCall
	{
		set{PlayerPrefs.SetInt("remoteCall", value);}
		get{return PlayerPrefs.GetInt("remoteCall", 5);}
	}
	//------------------------------------
	public static int bombPrice=45;
	/// <summary>
	/// These prices are static fields, not PlayerPrefs entries, so any change to them lasts only
	/// while the game runs.
	/// </summary>
	public static int remoteCallPrice=515;

	//------------------------------------------------------------------
	public static int getUserRankByCount()
	{
		// The thresholds are tested from highest to lowest, and the first match wins. For example,
		// 6000 crashes gives rank 6, 49 gives rank 2, and 50 gives rank 3. Each comparison reads
		// crashedPlaneCounter from PlayerPrefs again.
		int _rank=1;
		if(crashedPlaneCounter>=1000000)
		{
			_rank=11;
		}else if(crashedPlaneCounter>=300000)
		{
			_rank=10;
		}else if(crashedPlaneCounter>=100000)
		{
			_rank=9;
		}else if(crashedPlaneCounter >= 50000)
		{
			_rank=8;
		}else if(crashedPlaneCounter >= 10000)
		{
			_rank=7;
		}else if(crashedPlaneCounter >= 5000)
		{
			_rank=6;
		}else if(crashedPlaneCounter >= 500)
		{
			_rank=5;
		}else if(crashedPlaneCounter >= 100)
		{
			_rank=4;
		}else if(crashedPlaneCounter >= 50)
		{
			_rank=3;
		}else if(crashedPlaneCounter >= 10)
		{
			_rank=2;
		}
		return _rank;
	}
	//------------------------------------------------------------------
	public static int userRankReward(int rank)
	{
		// A rank outside 1 to 11 falls through every case and earns 0.
		int reward=0;
		switch(rank)
		{
			case 1:
				reward=500;
				break;
			case 2:
				reward=1000;
				break;
			case 3:
				reward=1500;
				break;
			case 4:
				reward=2000;
				break;
			case 5:
				reward=3000;
				break;
			case 6:
				reward=4500;
				break;
			case 7:
				reward=6000;
				break;
			case 8:
				reward=7000;
				break;
			case 9:
				reward=9000;
				break;
			case 10:
				reward=12000;
				break;
			case 11:
				reward=25000;
				break;
		}
		return reward;
	}
	//------------------------------------------------------------------
	public static int userRank
	{
		// Returns whatever was last stored, with a default of 1. It does not recompute from
		// crashedPlaneCounter; getUserRankByCount does that separately.
		set{PlayerPrefs.SetInt("userRank", value);}
		get{return PlayerPrefs.GetInt("userRank", 1);}
	}
	//------------------------------------------------------------------
	public static int crashedPlaneCounter
	{
		set{PlayerPrefs.SetInt("crashedPlaneCounter", value);}
		get{return PlayerPrefs.GetInt("crashedPlaneCounter", 0);}
	}
	//------------------------------------------------------------------
	public static Plane choosed_plane
	{
		set{
			PlayerPrefs.SetInt("choosed_plane", (int)value);
		}
		get{
			// The stored int is cast with no range check, so an out-of-range number yields a Plane
			// value with no named member.
			return (Plane)PlayerPrefs.GetInt("choosed_plane", (int)Plane.p47);
		}
	}
	//------------------------------------------------------------------	
	public static int opened_stage
	{
		set
		{
			// Only ever raises the stored value, so replaying an earlier stage never locks later
			// ones.
			if(Cdata.opened_stage < value)
			{
				PlayerPrefs.SetInt("opened_stage", value);
			}
		}
		// Stage 1 is open from the start, before anything is saved.
		get{return PlayerPrefs.GetInt("opened_stage", 1);}
	}
	//------------------------------------
	public static int stage
	{
		set{PlayerPrefs.SetInt("stage", value);}
		get
		{
			return PlayerPrefs.GetInt("stage", 1);
		}
	}
	//------------------------------------
	public static int stage_level
	{
		// The key depends on the current stage, so set Cdata.stage before reading or writing this;
		// stage 3 uses "stage3_level".
		set{
			PlayerPrefs.SetInt("stage"+Cdata.stage+"_level", value);
		}
		get{
			return PlayerPrefs.GetInt("stage"+Cdata.stage+"_level", 1);
		}
	}

	/// <summary>
	/// Reward is stage times a rate picked by level and by stage band (1-4, 5-8, 9 and up); stage 5
	/// at level 2 gives 5*805 = 4025. A level outside 1 to 3 gives 0.
	/// </summary>
	public static int stage_reward(int stage, int level)
	{
		int val=0;
		switch(level)
		{
			case 1:
				if(stage<=4)
				{
					// Stage 4 at level 1 gives 4*205 = 820, and stage 9 at level 3 gives 9*1450 =
					// 13050.
					val=stage*205;
				}else if(stage<=8){
					val=stage*405;
				}else{
					val=stage*595;
				}
				break;
			case 2:
				if(stage<=4)
				{
					val=stage*605;
				}else if(stage<=8){
					val=stage*805;
				}else{
					val=stage*955;
				}
				break;
			case 3:
				if(stage<=4)
				{
					val=stage*950;
				}else if(stage<=8){
					val=stage*1200;
				}else{
					val=stage*1450;
				}
				break;
		}
		return val;
	}

	//------------------------------------
	public static bool user_opened_planes(Plane _plane)
	{
		// Decodes the whole stored string on every call, then scans the result linearly.
		List<Plane> list=Cdata.user_opened_planes();
		for(int i=0; i<list.Count; i++)
		{
			if(list[i].Equals(_plane))
			{
				return true;
			}
		}
		return false;
	}
	//------------------------------------
	public static void add_user_plane(Plane _plane)
	{
		// The membership check stops the same name from being appended twice through this method.
		if(!Cdata.user_opened_planes(_plane))
		{
			// Defaulting to "p47" means the first unlock stores "p47,spitfire", so p47 stays owned
			// after the key is first written.
			string _res=PlayerPrefs.GetString("user_opened_planes", Cdata.Plane.p47.ToString());
			PlayerPrefs.SetString("user_opened_planes", _res+","+_plane.ToString());
		}
	}
	//------------------------------------
	public static List<Plane> user_opened_planes()
	{
		string _res=PlayerPrefs.GetString("user_opened_planes", Cdata.Plane.p47.ToString());

		// RemoveEmptyEntries drops blanks from stray commas, so "p47,,zero" splits into just "p47"
		// and "zero".
		string[] _array=_res.Split(new string[]{","}, System.StringSplitOptions.RemoveEmptyEntries);

		List<Plane> plane_list=new List<Plane>();
		// Reached only when the stored string holds nothing but commas.
		if(_array.Length>0)
		{
			int _max=((int)Plane.L);
			// The outer loop runs in enum order, so the list is sorted by enum value and not by
			// unlock order. For example, "zero,p47" yields p47 then zero. Names matching no plane
			// below L are dropped, and a name stored twice is added twice.
			for(int i=0; i<_max; i++)
			{
				for(int j=0; j<_array.Length; j++)
				{
					if((((Plane)i).ToString()).Equals(_array[j]))
					{
						plane_list.Add((Plane)i);
					}
				}	
			}
		}else{
			// With no usable entries, the player still owns p47.
			plane_list.Add(Cdata.Plane.p47);
		}

		return plane_list;
	}
	//------------------------------------
	public static string user_name
	{
		set{PlayerPrefs.SetString("user_name", value);}
		// A player who has not set a name reads back "Captain".
		get{return PlayerPrefs.GetString("user_name", "Captain");}
	}
	//------------------------------------
	public static string user_id
	{
		set{PlayerPrefs.SetString("user_id", value);}
		get{return PlayerPrefs.GetString("user_id", string.Empty);}
	}
	//------------------------------------
	public static string user_pw
	{
		set{PlayerPrefs.SetString("user_pw", value);}
		get{return PlayerPrefs.GetString("user_pw", null);}
	}
	//------------------------------------
	public static int plane_hp_level(Plane plane, int value, bool isSet = false)
	{
		// Each plane_*_level method is a combined getter and setter. With isSet true it stores
		// value and returns it unchanged. Otherwise it ignores value and returns the stored level,
		// which defaults to 1. The key joins the plane name and a suffix, such as
		// "spitfire_level_hp", so each plane has its own levels.
		string _key=plane.ToString()+"_level_hp";
		if(isSet)
		{
			PlayerPrefs.SetInt(_key, value);
		}else{
			value=PlayerPrefs.GetInt(_key, 1);
		}
		return value;
	}
	//------------------------------------
	public static int plane_altitude_level(Plane plane, int value, bool isSet = false)
	{
		// Uses the same get-or-set pattern, keyed per plane with "_level_altitude".
		string _key=plane.ToString()+"_level_altitude";
		if(isSet)
		{
			PlayerPrefs.SetInt(_key, value);
		}else{
			value=PlayerPrefs.GetInt(_key, 1);
		}
		return value;
	}
	//------------------------------------
	public static int plane_damage_level(Plane plane, int value, bool isSet = false)
	{
		string _key=plane.ToString()+"_level_damage";
		if(isSet)
		{
			PlayerPrefs.SetInt( _key, value);
		}else{
			value=PlayerPrefs.GetInt( _key, 1);
		}
		return value;
	}
	//------------------------------------
	public static int plane_speed_level(Plane plane, int value, bool isSet = false)
	{
		// The speed and turn-speed keys differ only by "_turn", so "p40_level_speed" and
		// "p40_level_turn_speed" are two separate entries.
		string _key=plane.ToString()+"_level_speed";
		if(isSet)
		{
			PlayerPrefs.SetInt( _key, value);
		}else{
			value=PlayerPrefs.GetInt( _key, 1);
		}
		return value;
	}
	//------------------------------------
	public static int plane_turn_speed_level(Plane plane, int value, bool isSet = false)
	{
		string _key=plane.ToString()+"_level_turn_speed";
		if(isSet)
		{
			PlayerPrefs.SetInt( _key, value);
		}else{
			value=PlayerPrefs.GetInt( _key, 1);
		}
		return value;
	}
	//------------------------------------
	public static int plane_max_bomb_level(Plane plane, int value, bool isSet = false)
	{
		// Only the key suffix "_level_max_bomb" sets this apart from the other level accessors.
		string _key=plane.ToString()+"_level_max_bomb";
		if(isSet)
		{
			PlayerPrefs.SetInt( _key, value);
		}else{
			value=PlayerPrefs.GetInt( _key, 1);
		}
		return value;
	}
	//------------------------------------
	public static int plane_rocket_damage_level(Plane plane, int value, bool isSet = false)
	{
		// The stored key is spelled "_level_ocket_damage"; renaming it would reset every saved
		// rocket-damage level to 1.
		string _key=plane.ToString()+"_level_ocket_damage";
		if(isSet)
		{
			PlayerPrefs.SetInt( _key, value);
		}else{
			value=PlayerPrefs.GetInt( _key, 1);
		}
		return value;
	}
	//------------------------------------
	public static bool firstMenuScene
	{
		set
		{
			// PlayerPrefs has no bool, so true is saved as 1 and any other stored value reads back
			// as false.
			int _val=0;
			if(value==true)
			{
				_val=1;
			}
			PlayerPrefs.SetInt("firstMenuScene", _val);
		}
		get
		{
			// A missing key reads as 0, so before the first write this reports false.
			int _val=PlayerPrefs.GetInt("firstMenuScene", 0);
			if(_val==1)return true;
			return false;
		}
	}
}
