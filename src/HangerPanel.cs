using UnityEngine;
/// <summary>
/// 비행기 정보창 패널, 격납고 패널
/// </summary>
public class HangerPanel : MonoBehaviour {
    /// <summary>
    /// Index into Cdata.Plane for the plane on screen; kept in 0..max-1 by goLeft and goRight, so
    /// the enum must have at least max values from 0.
    /// </summary>
    private int idx = 0; // 인덱스
    /// <summary>
    /// The number of Cdata.Plane values; Awake sets it again.
    /// </summary>
    private int max = (int)Cdata.Plane.L; // 비행기의 총 개수 
    private Transform cameraTr; // 카메라 Transform

    // 격납고 화면 패널
    public UIWidget panelWidget; // 비행기 정보창 패널
    public UISprite showSymbolSprite; // 펼침 아이콘
    public UISprite hideSymbolSprite; // 접힘 아이콘
    public GameObject shop_gm; // 비행기 상점 (미보유 비행기)
    public GameObject upgrade_gm; // 업그레이드 UI (보유 비행기)
    public UILabel gold_lbl; // 금화                
    public UILabel silver_lbl; // 은화
    private UpgradePanel upgradePanel; // 업그레이드 패널
    private PlaneStat ps; // 비행기 스텟

    public UILabel name_lbl; // 비행기 이름
    public UILabel cont_lbl; // 비행기 상세정보

    // 비행기 정비하기 (업그레이드)
    public UILabel hpStat_lbl; // 비행기의 HP
    public UILabel altitudeStat_lbl; // 비행기의 고도
    public UILabel damageStat_lbl; // 비행기 총의 데미지
    public UILabel speedStat_lbl; // 비행기의 속도
    public UILabel turnspeedStat_lbl; // 비행기의 회전 속도
    public UILabel maxbombStat_lbl; // 비행기의 적재량
    public UILabel rocketDamageStat_lbl; // 비행기의 로켓 데미지
    public UILabel hpLevel_lbl; // 업그레이드 레벨
    public UILabel altitudeLevel_lbl;
    public UILabel damageLevel_lbl;
    public UILabel speedLevel_lbl;
    public UILabel turnspeedLevel_lbl;
    public UILabel maxbombLevel_lbl;
    public UILabel rocketDamageLevel_lbl;
    public GameObject hpStat_gm; // Next 버튼 오브젝트
    public GameObject altitudeStat_gm;
    public GameObject damageStat_gm;
    public GameObject speedStat_gm;
    public GameObject turnspeedStat_gm;
    public GameObject maxbombStat_gm;
    public GameObject rocketDamageStat_gm;
    private MenuPlaneFanMover[] fanmovers; // 비행기 프로펠러
    // 비행기 종류
    Cdata.Plane plane = Cdata.Plane.airacuda;
    
    /// <summary>
    /// 유니티 Awake 메소드
    /// </summary>
    void Awake() {
        // Resets time scale to 1 when the hangar opens, so LateUpdate's Time.deltaTime-driven
        // camera easing moves.
        Time.timeScale = 1.0f;
        // Starts on the last chosen plane; because planeUI sets choosed_plane only for owned
        // planes, this is normally an owned one.
        idx = (int)Cdata.choosed_plane;
        max = (int)Cdata.Plane.L;
        cameraTr = Camera.main.transform;
        // Collected once here, so propellers created after Awake are never started or stopped by
        // planeUI.
        fanmovers = FindObjectsOfType(typeof(MenuPlaneFanMover)) as MenuPlaneFanMover[];
        upgradePanel = FindObjectOfType(typeof(UpgradePanel)) as UpgradePanel;
        panelWidget.alpha = 1.0f;
        showSymbolSprite.alpha = 1.0f;
        hideSymbolSprite.alpha = 0.0f;
        planeUI();
    }

    /// <summary>
    /// 비행기 정보를 갱신하기 위한 메소드
    /// </summary>
    public void refrshHangarUI() {
        this.idx = (int)Cdata.choosed_plane;
        planeUI();
    }

    /// <summary>
    /// 비행기 정보창 UI 애니메이션 처리
    /// </summary>
    public void togglePanel() {
        // The show icon's alpha stands for the panel state: 0 means hidden, so this branch shows
        // it again.
        if(showSymbolSprite.alpha == 0.0f) {
            panelWidget.alpha = 1.0f;
            showSymbolSprite.alpha = 1.0f;
            hideSymbolSprite.alpha = 0.0f;
        } else {
            panelWidget.alpha = 0.0f;
            showSymbolSprite.alpha = 0.0f;
            hideSymbolSprite.alpha = 1.0f;
        }
    }

    /// <summary>
    /// 왼쪽 버튼을 클릭 했을 때 실행 할 메소드
    /// </summary>
    public void goLeft() {
        // Wraps from the first plane to the last, e.g. idx 0 becomes 12 with max 13.
        idx--;
        if(idx < 0) {
            idx = max - 1;
        }

        planeUI();
        MenuManager.instance.playNormalBtnSound(); // 버튼 효과음
    }

    /// <summary>
    /// 오른쪽 버튼을 클릭 했을 때 실행 할 메소드
    /// </summary>
    public void goRight() {
        // Wraps from the last plane back to 0, so paging never leaves the enum range.
        idx++;
        if(idx >= max) {
            idx = 0;
        }

        planeUI();
        MenuManager.instance.playNormalBtnSound(); // 버튼 효과음
    }
    
    /// <summary>
    /// Plane UI 설정 메소드
    /// </summary>
    public void planeUI() {
        // Every panel field, ps and the camera target derive from this cast; idx outside the enum
        // would give an unnamed Plane.
        plane = (Cdata.Plane)idx; // Plane 설정
        
        ps = new PlaneStat(plane); // 비행기 스텟정보
        // Ownership decides both which sub-panel shows and whether this plane becomes the chosen
        // one.
        bool isBuy = Cdata.user_opened_planes(plane); // 지금 보고있는 비행기를 소유했는가?

        // 비행기 이름 설정
        name_lbl.text = plane.ToString().Replace("_", " ").ToUpper();

        // 비행기 기본속성
        cont_lbl.text = 
            Lang.weight + " : " + ps.weight().ToString("n0") + " KG\n"
          + Lang.muzzle + " : " + ps.gunsNum() + "\n"
          + Lang.coolTime + " : " + ps.coolTime() + "s\n"
          + Lang.bombDamage + " : " + ps.bombDamage().ToString("n0");

        // 보유하고 있는 비행기라면 프로펠러를 돌이게 한다.
        for(int i = 0; i < fanmovers.Length; i++) {
            // Only the viewed plane spins its propeller, and only when owned; all others are
            // stopped on every refresh.
            if(fanmovers[i].plane == plane && isBuy) {
                fanmovers[i].rolling = true; // 지금 보고있는 비행기
            } else {
                fanmovers[i].rolling = false; // 다른 비행기
            }
        }

        if(isBuy) { // 보유 비행기일 경우
            // Browsing onto an owned plane selects it at once; browsing onto a locked one leaves
            // the previous choice.
            Cdata.choosed_plane = plane;

            // 비행기 정비 UI 설정
            shop_gm.SetActive(false);
            upgrade_gm.SetActive(true);
            
            float x = 0.0f;
            int level = 0;

            // 비행기 HP 설정
            level = Cdata.plane_hp_level(plane, 0, false);
            x = ps.hp(level);
            hpStat_lbl.text = x.ToString("n0"); // 비행기 HP
            hpLevel_lbl.text = "Lv." + level;
            // Level 10 is treated as the cap: the Next button is hidden at 10 or above.
            if(level >= 10) { // 최대 레벨이라면
                hpStat_gm.SetActive(false);
            } else {
                hpStat_gm.SetActive(true);
            }

            // 비행기 고도 설정
            level = Cdata.plane_altitude_level(plane, 0, false);
            x = ps.altitude(level);
            altitudeStat_lbl.text = x.ToString("n0"); // 비행기 고도
            altitudeLevel_lbl.text = "Lv." + level;
            if(level >= 10) { // 최대 레벨이라면
                altitudeStat_gm.SetActive(false);
            } else {
                altitudeStat_gm.SetActive(true);
            }

            // 비행기 총알 데미지 설정
            level = Cdata.plane_damage_level(plane, 0, false);
            x = ps.gunDamage(level);
            damageStat_lbl.text = x.ToString("n0"); // 총 데미지
            damageLevel_lbl.text = "Lv." + level;
            if(level >= 10) { // 최대 레벨이라면
                damageStat_gm.SetActive(false);
            } else {
                damageStat_gm.SetActive(true);
            }

            // 비행기 속도 설정
            level = Cdata.plane_speed_level(plane, 0, false);
            x = ps.speed(level);
            speedStat_lbl.text = x.ToString("n0"); // 비행기 속도
            speedLevel_lbl.text = "Lv." + level;
            if(level >= 10) { // 최대 레벨이라면
                speedStat_gm.SetActive(false);
            } else {
                speedStat_gm.SetActive(true);
            }

            // 비행기 회전 속도 설정
            level = Cdata.plane_turn_speed_level(plane, 0, false);
            x = ps.turnSpeed(level);
            turnspeedStat_lbl.text = x.ToString("n0"); // 비행기 회전 속도
            turnspeedLevel_lbl.text = "Lv." + level;
            if(level >= 10) { // 최대 레벨이라면
                turnspeedStat_gm.SetActive(false);
            } else {
                turnspeedStat_gm.SetActive(true);
            }

            // 비행기 최대 탑재량 설정
            level = Cdata.plane_max_bomb_level(plane, 0, false);
            x = ps.maxBombs(level);
            maxbombStat_lbl.text = x.ToString("n0"); // 비행기 최대 폭탄 탑재량
            maxbombLevel_lbl.text = "Lv." + level;
            if(level >= 10) { // 최대 레벨이라면
                maxbombStat_gm.SetActive(false);
            } else {
                maxbombStat_gm.SetActive(true);
            }

            // 비행기 로켓 데미지 설정
            level = Cdata.plane_rocket_damage_level(plane, 0, false);
            x = ps.rocketDamage(level);
            rocketDamageStat_lbl.text = x.ToString("n0"); // 비행기 로켓 데미지
            rocketDamageLevel_lbl.text = "Lv." + level;
            if(level >= 10) { // 최대 레벨이라면
                rocketDamageStat_gm.SetActive(false);
            } else {
                rocketDamageStat_gm.SetActive(true);
            }
        } else { // 미보유 비행기 UI 설정
            shop_gm.SetActive(true);
            upgrade_gm.SetActive(false);

            // Both prices are shown; which one is charged depends on the button clicked in
            // purchasePlane.
            gold_lbl.text = ps.needGold().ToString("n0");
            silver_lbl.text = ps.needSilver().ToString("n0");
        }
    }

    /// <summary>
    /// 비행기 업그레이드 버튼을 클릭했을 때 실행 될 메소드
    /// </summary>
    /// <param name="_tr">타겟 Transfom</param>
    public void upgradeComponent(Transform _tr) {
        string name = _tr.name;
        Cdata.PlaneReinforceComponent component = Cdata.PlaneReinforceComponent.HP;
        // Order matters: "TurnSpeed" is tested before "Speed" because a TurnSpeed name also
        // contains "Speed". A name matching none stays HP.
        if(name.Contains("HP")) component = Cdata.PlaneReinforceComponent.HP;
        else if(name.Contains("Altitude")) component = Cdata.PlaneReinforceComponent.Altitude;
        else if(name.Contains("GunDamage")) component = Cdata.PlaneReinforceComponent.GunDamage;
        else if(name.Contains("TurnSpeed")) component = Cdata.PlaneReinforceComponent.TurnSpeed;
        else if(name.Contains("Speed")) component = Cdata.PlaneReinforceComponent.Speed;
        else if(name.Contains("MaxBomb")) component = Cdata.PlaneReinforceComponent.MaxBomb;
        else if(name.Contains("RocketDamage")) component = Cdata.PlaneReinforceComponent.RocketDamage;
        // Uses the plane field, so upgrades apply to the plane currently on screen.
        upgradePanel.set(plane, component);
        MenuManager.instance.playNormalBtnSound(); // 버튼 효과음
    }

    /// <summary>
    /// 비행기 구매 버튼을 클릭했을 때 실행 될 메소드
    /// </summary>
    /// <param name="_tr">타겟 Transform</param>
    public void purchasePlane(Transform _tr) {
        // 이미 구매한 비행기라면
        if(Cdata.user_opened_planes(plane)) {
            // Guards against paying twice for a plane already owned.
            return;
        }
        
        // 은화로 구매하는 비행기
        if(_tr.name.Contains("Silver")) {
            // Button name decides the currency; a name with neither "Silver" nor "Gold" does
            // nothing.
            int needQ = ps.needSilver();
            // Equal balance is enough: buying with exactly needQ leaves 0 coins.
            if(needQ > Cdata.silver) {
                // 재화 부족
                MenuManager.instance.showMessage(Cdata.MessageUIType.Alartm, Lang.hangar, Lang.notEnoughSilver, null, null);
                MenuManager.instance.makeSound(SoundData.MenuSFX.Error);
            } else {
                // 구매
                Cdata.silver -= needQ;
                Cdata.add_user_plane(plane);
                // Refresh after adding the plane so the upgrade panel replaces the shop and the
                // plane becomes chosen.
                planeUI();
                MenuManager.instance.refreshCoinUI();
                MenuManager.instance.makeSound(SoundData.MenuSFX.Coin);
            }
        } else if(_tr.name.Contains("Gold")) { // 금화로 구매하는 비행기
            int needQ = ps.needGold();
            if(needQ > Cdata.gold) {
                // 재화 부족
                MenuManager.instance.showMessage(Cdata.MessageUIType.Alartm, Lang.hangar, Lang.notEnoughGold, null, null);
                MenuManager.instance.makeSound(SoundData.MenuSFX.Error);
            } else {
                // 구매
                Cdata.gold -= needQ;
                Cdata.add_user_plane(plane);
                planeUI();
                MenuManager.instance.refreshCoinUI();
                MenuManager.instance.makeSound(SoundData.MenuSFX.Coin);
            }
        }
    }

    /// <summary>
    /// 카메라의 vector를 계산하여 부드러운 카메라 워킹을 구현
    /// </summary>
    void LateUpdate() {
        // Expects a child of "Hangar" named exactly as the enum value; Find runs every frame.
        Transform tr = GameObject.Find("Hangar/" + plane.ToString()).GetComponent<Transform>();
        Vector3 point = new Vector3(0.0f, 3.5f, -7.0f); // 카메라 위치 값
        // Per-plane camera offsets; the default frames most planes, and the larger -10.2 back-off
        // suits the bigger models listed.
        if(plane == Cdata.Plane.corsair || plane == Cdata.Plane.nakajimatorpedo) {
            point = new Vector3(0.0f, 2.6f, -8.5f);
        } else if(plane == Cdata.Plane.stirling_bomber || plane == Cdata.Plane.p38_light || plane == Cdata.Plane.martin_bomber ) {
            point = new Vector3(0.0f, 3.5f, -10.2f);
        }
        point = point + tr.position; // 카메라 위치 값 목표 값

        // 목표위치까지 시간에 따라 보간
        cameraTr.position = Vector3.Slerp(cameraTr.position, point, Time.deltaTime * 3f);

        // 현재 카메라가 바라보는 방향을 타겟을 바라보는 방향으로 보간
        Vector3 direction = (tr.position - cameraTr.position) + new Vector3(0.0f, -0.3f, 0f);
        Quaternion rotation = Quaternion.LookRotation(direction);
        cameraTr.rotation = Quaternion.Slerp(cameraTr.rotation, rotation, Time.deltaTime * 3f);
    }
}
