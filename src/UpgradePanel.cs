/*
 * Shows and runs a random upgrade of one plane component, such as HP or speed. set reads the
 * component's stored level from Cdata, asks PlaneStat for the stat at that level and the next,
 * loads costs and odds into prc, and fills the labels. upgradeByGold or upgradeBySilver checks the
 * balance and deducts it, then starts a coroutine that waits, rolls a random number and passes the
 * outcome to hadleUpgrade. hadleUpgrade writes the new level back to Cdata and calls set again.
 * set must run before either upgrade method, because plane, component and prc are the shared state
 * those methods read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UpgradePanel : MonoBehaviour {
    public UILabel title_lbl;
    public UILabel from_lbl;
    public UILabel fromlvl_lbl;
    public UILabel to_lbl;
    public UILabel tolvl_lbl;
    public UILabel gold_lbl;
    public UILabel silver_lbl;
    /// <summary>
    /// Holds the costs and odds for the level now on display. set replaces it, and the upgrade
    /// methods and the coroutine read it.
    /// </summary>
    PlaneReinforceCoin prc;
    public GameObject glow_gm;
    Cdata.PlaneReinforceComponent component;
    /// <summary>
    /// Stays corsair until set is called.
    /// </summary>
    Cdata.Plane plane = Cdata.Plane.corsair;
	/// <summary>
	/// The glow stays hidden until a purchase starts a roll. prc gets an object here so the upgrade
	/// methods have something to read even before set runs.
	/// </summary>
	void Awake () {
        prc = new PlaneReinforceCoin();
        glow_gm.SetActive(false);
	}
    /// <summary>
    /// Each case reads the stored level for the chosen component and asks PlaneStat for the value
    /// at that level and at level + 1. Costs come from getReforceCoins for the current level, so
    /// the price is for moving from that level to the next.
    /// </summary>
    public void set(Cdata.Plane _plane, Cdata.PlaneReinforceComponent _component)
    {
        plane = _plane;
        component = _component;
        PlaneStat stat = new PlaneStat(plane);
        int level = 1;
        float current_value = 0;
        float next_value = 0;
        // If no case matches, level stays 1, both values stay 0, and prc keeps whatever it held
        // before.
        switch (component)
        {
            case Cdata.PlaneReinforceComponent.HP:
                level = Cdata.plane_hp_level(plane, 0);
                current_value = stat.hp(level);
                next_value = stat.hp(level+1);
                prc = Cdata.getReforceCoins(level);
                break;
            case Cdata.PlaneReinforceComponent.Altitude:
                level = Cdata.plane_altitude_level(plane, 0);
                current_value = stat.altitude(level);
                next_value = stat.altitude(level + 1);
                prc = Cdata.getReforceCoins(level);
                break;
            case Cdata.PlaneReinforceComponent.GunDamage:
                level = Cdata.plane_damage_level(plane, 0);
                current_value = stat.gunDamage(level);
                next_value = stat.gunDamage(level + 1);
                prc = Cdata.getReforceCoins(level);
                break;
            case Cdata.PlaneReinforceComponent.Speed:
                level = Cdata.plane_speed_level(plane, 0);
                current_value = stat.speed(level);
                next_value = stat.speed(level + 1);
                prc = Cdata.getReforceCoins(level);
                break;
            case Cdata.PlaneReinforceComponent.TurnSpeed:
                level = Cdata.plane_turn_speed_level(plane, 0);
                current_value = stat.turnSpeed(level);
                next_value = stat.turnSpeed(level + 1);
                prc = Cdata.getReforceCoins(level);
                break;
            case Cdata.PlaneReinforceComponent.MaxBomb:
                level = Cdata.plane_max_bomb_level(plane, 0);
                current_value = stat.maxBombs(level);
                next_value = stat.maxBombs(level + 1);
                prc = Cdata.getReforceCoins(level);
                break;
            case Cdata.PlaneReinforceComponent.RocketDamage:
                level = Cdata.plane_rocket_damage_level(plane, 0);
                current_value = stat.rocketDamage(level);
                next_value = stat.rocketDamage(level + 1);
                prc = Cdata.getReforceCoins(level);
                break;
        }
        // The title shows the enum member's name in upper case, not a localized string.
        title_lbl.text = Lang.upgrade +" "+ component.ToString().ToUpper();
        // The "n0" format adds group separators and no decimals, so fractional speed values are
        // rounded for display.
        from_lbl.text = current_value.ToString("n0");
        fromlvl_lbl.text = "Lv."+ level.ToString();
        to_lbl.text = next_value.ToString("n0");
        tolvl_lbl.text = "Lv." + (level + 1).ToString();
        gold_lbl.text = prc.gold.ToString("n0");
        silver_lbl.text = prc.silver.ToString("n0");
        // Makes the panel visible again, since hadleUpgrade may have hidden it by setting alpha to
        // 0.
        GetComponent<UIPanel>().alpha = 1;
    }
    /// <summary>
    /// This method is reached by name through the EventDelegate built in the upgrade methods, so
    /// renaming it breaks that callback.
    /// </summary>
    void movetoShop()
    {

        MenuManager.instance.show_panel(MenuManager.instance.shop_panel);
        
    }
    /// <summary>
    /// A shortage shows a select message whose callback opens the shop, and the method returns
    /// without charging. Otherwise the gold is taken before the roll, so it is spent whatever the
    /// outcome.
    /// </summary>
    public void upgradeByGold()
    {
        if (Cdata.gold < prc.gold)
        {
            EventDelegate ed = new EventDelegate();
            ed.Set(this, "movetoShop");
            MenuManager.instance.showMessage(Cdata.MessageUIType.Select, "Message", Lang.notEnoughGoldGotoShop, ed);
            MenuManager.instance.makeSound(SoundData.MenuSFX.Error);
            return;
        }
        // Deducts the cost and refreshes the coin display before the delayed roll starts.
        Cdata.gold -= prc.gold;
        MenuManager.instance.refreshCoinUI();

        // The glow stays on for the whole two-second wait and is turned off at the end of
        // upgradeResule.
        glow_gm.SetActive(true);
        StartCoroutine(upgradeResule(Cdata.CoinType.gold));
        MenuManager.instance.makeSound(SoundData.MenuSFX.Coin);
    }
    /// <summary>
    /// Works like upgradeByGold but uses the silver balance, the silver price and, later, the
    /// silver odds.
    /// </summary>
    public void upgradeBySilver()
    {
        if (Cdata.silver < prc.silver)
        {
            EventDelegate ed = new EventDelegate();
            ed.Set(this, "movetoShop");
            MenuManager.instance.showMessage(Cdata.MessageUIType.Select, "Message", Lang.notEnoughSilverGotoShop, ed);
            MenuManager.instance.makeSound(SoundData.MenuSFX.Error);
            return;
        }
        Cdata.silver -= prc.silver;
        MenuManager.instance.refreshCoinUI();

        glow_gm.SetActive(true);
        MenuManager.instance.makeSound(SoundData.MenuSFX.Coin);
        StartCoroutine(upgradeResule(Cdata.CoinType.silver));
    }
    /// <summary>
    /// Waits 0.3 s, plays the try sound, then waits 1.7 s more before rolling, so the result
    /// arrives two seconds after the purchase.
    /// </summary>
    IEnumerator upgradeResule(Cdata.CoinType _coinType)
    {
        yield return new WaitForSeconds(0.3f);
        MenuManager.instance.makeSound(SoundData.MenuSFX.UpgradeTry);
        yield return new WaitForSeconds(1.7f);
        

        // Both arguments are int literals, so the int overload runs and r is a whole number from 0
        // to 99.
        float r = UnityEngine.Random.Range(0, 100);
        if (_coinType == Cdata.CoinType.gold)
        {
            // The thresholds are cumulative. With gold_upgrade_pro 60 and gold_downgrade_pro 80, r
            // 0–59 upgrades, 60–79 downgrades and 80–99 fails. That is 60%, 20% and 20%, and if
            // the downgrade value is not above the upgrade value, a downgrade can't happen.
            if (r < prc.gold_upgrade_pro)
            {
              hadleUpgrade(UpgradeState.Upgraded);
            }
            else if (r < prc.gold_downgrade_pro)
            {
                hadleUpgrade(UpgradeState.Downgraded);
            }
            else
            {
                hadleUpgrade(UpgradeState.Failed);
            }
        }
        else if (_coinType == Cdata.CoinType.silver)
        {
            // Uses the same cumulative threshold scheme as the gold branch, but with the silver
            // odds.
            if (r < prc.silver_upgrade_pro)
            {
                hadleUpgrade(UpgradeState.Upgraded);
            }
            else if (r < prc.silver_downgrade_pro)
            {
                hadleUpgrade(UpgradeState.Downgraded);
            }
            else
            {
                hadleUpgrade(UpgradeState.Failed);
            }
        }
        // Runs after hadleUpgrade has already shown its message.
        glow_gm.SetActive(false);
    }
    /// <summary>
    /// Applies one roll's outcome. It reads the level again from Cdata rather than reusing the
    /// value from set, then writes that level plus or minus one back for the current component.
    /// </summary>
    void hadleUpgrade(UpgradeState _state)
    {

        string text = string.Empty;
        int level = 1;
        switch (_state)
        {
            case UpgradeState.Upgraded:
                switch (component)
                {
                    case Cdata.PlaneReinforceComponent.HP:
                        level = Cdata.plane_hp_level(plane, 0);
                        Cdata.plane_hp_level(plane, level + 1, true);
                        break;
                    case Cdata.PlaneReinforceComponent.Altitude:
                        level = Cdata.plane_altitude_level(plane, 0);
                        Cdata.plane_altitude_level(plane, level + 1, true);
                        break;
                    case Cdata.PlaneReinforceComponent.GunDamage:
                        level = Cdata.plane_damage_level(plane, 0);
                        Cdata.plane_damage_level(plane, level + 1, true);
                        break;
                    case Cdata.PlaneReinforceComponent.Speed:
                        level = Cdata.plane_speed_level(plane, 0);
                        Cdata.plane_speed_level(plane, level + 1, true);
                        break;
                    case Cdata.PlaneReinforceComponent.TurnSpeed:
                        level = Cdata.plane_turn_speed_level(plane, 0);
                        Cdata.plane_turn_speed_level(plane, level + 1, true);
                        break;
                    case Cdata.PlaneReinforceComponent.MaxBomb:
                        level = Cdata.plane_max_bomb_level(plane, 0);
                        Cdata.plane_max_bomb_level(plane, level + 1, true);
                        break;
                    case Cdata.PlaneReinforceComponent.RocketDamage:
                        level = Cdata.plane_rocket_damage_level(plane, 0);
                        Cdata.plane_rocket_damage_level(plane, level + 1, true);
                        break;
                }
                // set runs after the write, so the labels, the next value and prc move to the new
                // level.
                text = Lang.upgradeSuccess;
                set(plane, component);
                // Refreshes the hangar view so it shows the changed stat too.
                MenuManager.instance.hangar_panel.planeUI();
                // level still holds the level before the upgrade. From 9, the stored level becomes
                // 10 and the panel is hidden by alpha 0, after set has made it visible.
                if(level >= 9)
                {
                    GetComponent<UIPanel>().alpha = 0;
                }
                MenuManager.instance.makeSound(SoundData.MenuSFX.UpgradeSuccess);
                break;
            // Writes level - 1 for the current component, then refreshes this panel and the hangar
            // view the same way as an upgrade.
            case UpgradeState.Downgraded:
                switch (component)
                {
                    case Cdata.PlaneReinforceComponent.HP:
                        level = Cdata.plane_hp_level(plane, 0);
                        Cdata.plane_hp_level(plane, level - 1, true);
                        break;
                    case Cdata.PlaneReinforceComponent.Altitude:
                        level = Cdata.plane_altitude_level(plane, 0);
                        Cdata.plane_altitude_level(plane, level - 1, true);
                        break;
                    case Cdata.PlaneReinforceComponent.GunDamage:
                        level = Cdata.plane_damage_level(plane, 0);
                        Cdata.plane_damage_level(plane, level - 1, true);
                        break;
                    case Cdata.PlaneReinforceComponent.Speed:
                        level = Cdata.plane_speed_level(plane, 0);
                        Cdata.plane_speed_level(plane, level - 1, true);
                        break;
                    case Cdata.PlaneReinforceComponent.TurnSpeed:
                        level = Cdata.plane_turn_speed_level(plane, 0);
                        Cdata.plane_turn_speed_level(plane, level - 1, true);
                        break;
                    case Cdata.PlaneReinforceComponent.MaxBomb:
                        level = Cdata.plane_max_bomb_level(plane, 0);
                        Cdata.plane_max_bomb_level(plane, level - 1, true);
                        break;
                    case Cdata.PlaneReinforceComponent.RocketDamage:
                        level = Cdata.plane_rocket_damage_level(plane, 0);
                        Cdata.plane_rocket_damage_level(plane, level - 1, true);
                        break;
                }
                set(plane, component);
                MenuManager.instance.hangar_panel.planeUI();
                text = Lang.downgraded;
                MenuManager.instance.makeSound(SoundData.MenuSFX.UpgradeDown);
                break;
            // The level is left alone, but the coins were already deducted in the upgrade method.
            case UpgradeState.Failed:
                text = Lang.upgradeFailed;
                MenuManager.instance.makeSound(SoundData.MenuSFX.UpgradeFail);
                break;
        }

        // All three outcomes end with this alert, using the text chosen in their case.
        MenuManager.instance.showMessage(Cdata.MessageUIType.Alartm, Lang.message, text);
    }
    
    /// <summary>
    /// The three possible results of one roll, used only inside this class.
    /// </summary>
    enum UpgradeState
    {
        Upgraded,
        Downgraded,
        Failed
    }
}
/// <summary>
/// Looks up per-plane stats from tables indexed by the plane enum's integer value. Each table has
/// 13 entries, so the index must be 0 to 12. Level-based methods add a per-level step to the
/// table's base value.
/// </summary>
public class PlaneStat
{
    Cdata.Plane plane;
    /// <summary>
    /// Only the six planes listed in the constructor get L or M. Other planes keep
    /// default(PlaneSize), and hp uses its 1.1 factor unless that default is M or L.
    /// </summary>
    Cdata.PlaneSize planeSize;
    // plane static
    int plane_idx;
    /// <summary>
    /// These cached fields use 0 to mean not yet loaded, so a table entry of 0 is looked up again
    /// on every call.
    /// </summary>
    int _weight;
    int _gunNum;
    float _cooltime;
    int _gold;
    int _silver;
    public PlaneStat(Cdata.Plane _plane)
    {
        plane = _plane;
        plane_idx = (int)plane;
        switch (plane)
        {
            case Cdata.Plane.p38_light:
            case Cdata.Plane.martin_bomber:
            case Cdata.Plane.stirling_bomber:
                planeSize = Cdata.PlaneSize.L;
                break;
            case Cdata.Plane.corsair:
            case Cdata.Plane.nakajimatorpedo:
            case Cdata.Plane.airacuda:
                planeSize = Cdata.PlaneSize.M;
                break;
        }
    }
    /// <summary>
    /// Loads the weight from the table on the first call and caches it.
    /// </summary>
    public int weight()
    {
        if (_weight == 0)
        {
            List<int> list =new List<int>(){
		        1700,
                1600,
                1550,
                1700,
                1800,
                5500,
                6000,
                1500,
                5000,
                120000,
		        150000,
		        180000,
		        1800
            };
            _weight = list[plane_idx];
        }
        return _weight;
    }
    /// <summary>
    /// Grows HP geometrically. For a base of 100 on an M plane, level 3 gives floor(100 × 1.07²) =
    /// floor(114.49) = 114, and level 4 gives floor(122.5) = 122. Level 1 always returns the base
    /// value.
    /// </summary>
    public int hp(int level)
    {
        int hp = 0;
        List<int> list = new List<int>(){
		100,
        100,
        130,
        130,
        100,
        170,
        170,
        95,
        185,
        250,
        250,
        250,
        120
        };
        hp = list[plane_idx];
        float hp_varying = 1.1f;
        if (planeSize == Cdata.PlaneSize.M)
        {
            hp_varying = 1.07f;
        }
        else if (planeSize == Cdata.PlaneSize.L)
        {
            hp_varying = 1.05f;
        }
        // Mathf.FloorToInt drops the fraction, so small bases may take several levels to gain a
        // point.
        hp = Mathf.FloorToInt(hp * Mathf.Pow(hp_varying, level - 1));
        return hp;
    }
    /// <summary>
    /// Adds 1 per level above 1. A base of 150 at level 5 gives 154.
    /// </summary>
    public int altitude(int level)
    {
        int alt = 0;
        List<int> list = new List<int>(){		
		150,
        150,
        150,
        150,
        150,
        155,
        155,
        150,
        155,
        160,
        160,
        160,
        152	};
        alt = list[plane_idx];
        alt += 1 * (level - 1);
        return alt;
    }
    /// <summary>
    /// Loads the gun count from the table on the first call and caches it.
    /// </summary>
    public int gunsNum()
    {
        
            if (_gunNum == 0)
            {
                List<int> list = new List<int>(){
		        1,
                1,
                1,
                1,
                1,
                2,
                2,
                1,
                3,
                1,
                3,
                2,
                1
		        };
                _gunNum = list[plane_idx];
            }
            return _gunNum;
        
    }
    /// <summary>
    /// Adds 2 per level above 1. A base of 10 at level 4 gives 16.
    /// </summary>
    public int gunDamage(int level)
    {
        int dmg = 0;
        List<int> list = new List<int>(){
		10,
        11,
        11,
        12,
        13,
        15,
        16,
        17,
        20,
        20,
        25,
        35,
        15	};
        dmg = list[plane_idx];
        dmg += 2 * (level - 1);
        return dmg;
    }
    /// <summary>
    /// Loads the cool time from the table on the first call and caches it, using 0 as the
    /// not-loaded marker.
    /// </summary>
    public float coolTime()
    {
        if (_cooltime == 0)
        {
            List<float> list = new List<float>(){
		0.25f,
	    0.25f,
	    0.25f,
	    0.25f,
	    0.25f,
	    0.3f,
	    0.3f,
	    0.25f,
	    0.3f,
	    0.15f,
	    0.3f,
	    0.35f,
	    0.15f
};
            _cooltime = list[plane_idx];
        }
        return _cooltime;
    }
    /// <summary>
    /// Adds 2 per level above 1, in float arithmetic. A base of 20 at level 3 gives 24.
    /// </summary>
    public float speed(int level)
    {
        float spd = 0;
        List<float> list = new List<float>(){
		20,
        25,
        20,
        20,
        20,
        18,
        18,
        25,
        10,
        10,
        10,
        10,
        23	};
        spd = list[plane_idx];
        spd += 2 * (level - 1f);
        return spd;
    }
    /// <summary>
    /// Adds 10 per level above 1. A base of 200 at level 3 gives 220.
    /// </summary>
    public float turnSpeed(int level)
    {
        float tspd = 0;
        List<float> list = new List<float>(){
		200,
	    200,
	    200,
	    200,
	    200,
	    180,
	    180,
	    210,
	    180,
	    150,
	    150,
	    150,
	    220};
        tspd = list[plane_idx];
        tspd += 10 * (level - 1);
        return tspd;


    }
    /// <summary>
    /// Adds 10 bombs per level above 1. A base of 20 at level 4 gives 50.
    /// </summary>
    public int maxBombs(int level)
    {
        int numBombs = 0;
        List<int> list = new List<int>(){
		10,
        10,
        10,
        10,
        10,
        20,
        20,
        8,
        20,
        100,
        220,
        400,
        15
        };
        numBombs = list[plane_idx];
        numBombs += 10 * (level - 1);
        return numBombs;
    }
    /// <summary>
    /// Returns a fixed value per plane from the table, with no level scaling and no caching.
    /// </summary>
    public int bombDamage()
    {
        int dmg;
        List<int> list = new List<int>(){
		100,
        220,
        100,
        100,
        100,
        110,
        110,
        100,
        110,
        110,
        110,
        110,
        1000};
        dmg = list[plane_idx];
        return dmg;
    }
    /// <summary>
    /// Ignores the plane and depends only on level. Level 1 gives 17, level 2 gives 24, and level 0
    /// would give 10.
    /// </summary>
    public int rocketDamage(int level)
    {
        int dmg = 10 + (level * 7);
        return dmg;
    }
    /// <summary>
    /// Loads the gold price per plane from the table and caches it. The entry at index 0 is 0, so
    /// that plane reads the table on every call.
    /// </summary>
    public int needGold()
    {
        if(_gold == 0)
        {
            List<int> list = new List<int>(){
                0,
                41,
                43,
                51,
                153,
                153,
                282,
                282,
                307,
                769,
                769,
                1025,
                1025
            };
            _gold = list[plane_idx];
        }
        return _gold;
    }
    /// <summary>
    /// Loads the silver price per plane in the same way. Index 0 again holds 0, so that plane is
    /// never cached.
    /// </summary>
    public int needSilver()
    {
        if(_silver == 0)
        {
            List<int> list = new List<int>(){
                0,
                8000,
                8500,
                10000,
                30000,
                30000,
                55000,
                55000,
                60000,
                150000,
                150000,
                200000,
                200000
            };
            _silver = list[plane_idx];
        }
        return _silver;
    }
}
