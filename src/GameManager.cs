/*
 * Runs the whole game from one scene-wide instance. Awake looks up every panel, effect, weapon
 * model and stage by hierarchy path, loads sprites, bullet prefabs and sounds from Resources, and
 * wires the buttons to EventBtn or to direct handlers. Start builds the shop pages, restores
 * progress from PlayerPrefs and signs in to Google Play Games. A run goes EventBtn(GAME) →
 * SetStage → SetNextStage, which activates one stage or a boss; EventShoot spends the bullet, and
 * the public DefeatGame, KillBoss, HitCube and All_StageClear bring the outcome back into this
 * flow. The shared fields nStage, nBulletCount, nCube and nHaveGun carry state between steps,
 * while the cube count, gun ownership and gift timer are saved to PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Random = UnityEngine.Random;

public class GameManager : MonoBehaviour
{

    /// <summary>
    /// Set to the waking instance in Awake, so it stays null until Awake has run. The public
    /// members below are the entry points reached through it.
    /// </summary>
    public static GameManager gManager;
    /// <summary>
    /// Indices 0 to 5 index the six-slot Menu array. GIFT and RANKING (6 and 7) have no panel,
    /// which is why EventBtn never passes them to SetMenu.
    /// </summary>
    public const int TITLE = 0;
    public const int GAME = 1;
    public const int LOSE = 2;
    public const int SETTING = 3;
    public const int SHOP = 4;
    public const int BOSS = 5;
    public const int GIFT = 6;
    public const int RANKING = 7;

    /// <summary>
    /// REWARD and BONUS index popUpBtn and pick the SetPopUp branch. REWARD_AD and CONTINUE_AD are
    /// the values ShowAD stores in nAdType.
    /// </summary>
    const int REWARD = 0;
    const int BONUS = 1;
    public const int REWARD_AD = 0;
    public const int CONTINUE_AD = 1;
    const int REVIEW = 0;

    /// <summary>
    /// Indices into the six-clip Sound array that Awake loads.
    /// </summary>
    public const int SHOT = 0;
    public const int HIT = 1;
    public const int BUTTON = 2;
    public const int CUBE = 3;
    public const int BOSS_START = 4;
    public const int BOSS_DEFEAT = 5;

    /// <summary>
    /// Grade indices 0 to 4 form the first dimension of Gun, prefBullet, spGun, nHaveGun and the
    /// name and colour tables. The price of any gun is 200 × (grade + 1), so a RARE gun (2) costs
    /// 600 cubes and a LEGEND gun (4) costs 1000.
    /// </summary>
    public const int NORMAL = 0;
    public const int MAGIC = 1;
    public const int RARE = 2;
    public const int UNIQUE = 3;
    public const int LEGEND = 4;

    /// <summary>
    /// Highest index of the 61-entry Stage array. Firing at this stage or beyond makes the camera
    /// follow the bullet.
    /// </summary>
    public const int LAST_STAGE = 60;

    /// <summary>
    /// Update writes this back into Application.targetFrameRate whenever the value differs from it.
    /// </summary>
    private int nTargetFrame = 60;

    GameObject[] Menu;
    GameObject TitleBottom;
    GameObject TitleLayout;
    GameObject Company;
    GameObject RewardPopUp;
    GameObject QuitPopUp;
    GameObject Temp;

    Button btnStart;
    Button btnRestart;
    Button btnChange;
    Button btnGift;
    Button btnRanking;
    Button btnSetting;
    Button btnBack;

    GameObject[] LoseMenu;
    Button btnAD_continue;
    Button btnAD_continue2;
    Button btnReview_2;
    Button btnChange_2;
    Button btnRanking_2;
    Button btnSetting_2;


    /// <summary>
    /// Written by ShowAD just before the rewarded ad is requested. It records which button asked
    /// for the ad.
    /// </summary>
    public int nAdType;
    /// <summary>
    /// Set to 0 when a run starts and raised by ContinueGame. SetDefeatGame offers a continue only
    /// while this is below 1, which allows one continue per run.
    /// </summary>
    public int nContinueCount;

    /// <summary>
    /// Counts seconds while the ad-continue panel (LoseMenu[1]) is visible. At 6.5 s Update
    /// replaces that panel with the main lose panel.
    /// </summary>
    public float fLoseTimer;

    GameObject[] popUpBtn;
    Button btnBonusYes;
    Button btnBonusNo;
    Button btnRewardYes;
    Image imgPopUpGun;
    Text txPopUpGun;
    Text txPopUpMessage;

    /// <summary>
    /// Set by StartBonusGame and cleared by BackToTitle. While it is true, EventShoot swaps to the
    /// bonus camera.
    /// </summary>
    bool isBonusGame;

    Button btnQuitYes;
    Button btnQuitNo;

    Button btnSound;
    Image imgSoundBG; 
    Text txSound;
    Button btnVibration;
    Image imgVibeBG;
    Text txVibration;

    Text txSoundOnOff;
    Text txVibrationOnOff;

    /// <summary>
    /// Index 0 colours the background image and the label, and index 1 colours the toggle button
    /// itself, in both SoundOnOff and VibeOnOff.
    /// </summary>
    Color[] OnColor;
    Color[] OffColor;

    /// <summary>
    /// 1 means on and 0 means off. The toggles move these values between 0 and 1 and do not save
    /// them.
    /// </summary>
    int nSoundOn;
    public int nVibeOn;

    Button btnReview;

    GameObject Field;
    GameObject Effect;
    public GameObject EffHit;
    public GameObject[] EffEnemyHit;
    public GameObject EffTeleportHit;
    public GameObject EffCubeHit;
    public GameObject EffBigCubeHit;
    public GameObject[] EffBossHit;
    public GameObject[] EffBossGrade;
    public GameObject EffBonusHit;
    public GameObject EffClear;

    GameObject Player;
    GameObject Weapon;
    GameObject[] gunGrade;
    /// <summary>
    /// Weapon models found at Weapon/&lt;Grade&gt;/&lt;number&gt;. SelectGun leaves only the
    /// equipped one active.
    /// </summary>
    GameObject[,] Gun;
    GameObject Target;
    GameObject shootPoint;
    /// <summary>
    /// Loaded from Resources/Prefab/Bullet/Bullet{grade}_{number}; for example, MAGIC gun 7 loads
    /// Bullet1_7. EventShoot instantiates the entry for the equipped gun.
    /// </summary>
    GameObject[,] prefBullet;

    GameObject Bonus;

    Animator playerAnimator;
    Button btnShoot;

    Vector3 cameraPos;
    /// <summary>
    /// Indexed by chapter (nStage / 20), so stages 0–19 use entry 0 and stage 60 uses entry 3.
    /// </summary>
    Vector3[] playerPos;

    public int nFirstUser;
    /// <summary>
    /// 1 marks an owned gun and 0 an unowned one. Each cell is saved under
    /// HaveGun_{grade}_{number}.
    /// </summary>
    public int[,] nHaveGun;

    GameObject Enemies;
    GameObject Bosses;
    GameObject[] Boss;
    GameObject[] Stage;
    GameObject[] Enemy;
    /// <summary>
    /// targetPos is indexed by stage and places Target on normal stages; bossPos is indexed by
    /// chapter and places the boss on boss stages.
    /// </summary>
    Vector3[] targetPos;
    Vector3[] bossPos;

    GameObject Top;
    GameObject TempBullet;

    GameObject objCube;
    GameObject objReward; // 기프트 보상
    GameObject objGameClear;
    Text txAllStageClear;
    Text txStage;
    Text txClearStage;
    public Text txGetScore;
    Text txCube;
    Text txReward;

    /// <summary>
    /// nStage is the current stage, from 0 to LAST_STAGE. nFinalStage comes from PlayerPrefs and is
    /// shown on the title screen. nBulletCount is the number of shots left, and EventShoot fires
    /// only while it is above 0.
    /// </summary>
    public int nStage;
    public int nCube;
    public int nFinalStage;
    public int nBulletCount;

    /// <summary>
    /// isGameStart makes SetNextStage pause 2 s before building the next stage; DefeatGame clears
    /// it so a continue starts without that pause. isClearShoot drives the bullet-following camera
    /// in Update.
    /// </summary>
    bool isGameStart;
    bool isClearShoot;

    GameObject Camera;
    Camera MainCamera;
    GameObject BonusCamera;
    GameObject RewardCamera;

    //Shop
    GameObject ShopLayout;
    GameObject ShopContent;
    GameObject prefScroll;
    GameObject[] objScroll;
    public Vector2[] scrollPos;

    Button btnBuy;
    Button btnAD;
    Image imgMyGun;
    Image imgGunGrade;
    Text txGunGrade;
    Text txGunPrice;
    Text txMyGun;
    Image imgSelect;

    /// <summary>
    /// Filled by CreateScroll. SelectGun reparents imgSelect onto imgGun, so CreateScroll must run
    /// before the first SelectGun.
    /// </summary>
    Image[,] imgGun;
    Button[,] btnGun;
    Sprite[,] spGun;

    Vector4[] gradeColor;

    string[,] strGunName;
    string[] strGunGrade;

    /// <summary>
    /// The gun currently shown in the shop, which BuyGun will buy. It can be a gun the player does
    /// not own.
    /// </summary>
    int nBuyGunGrade;
    int nBuyGunNumber;

    /// <summary>
    /// The equipped gun. It changes only to an owned gun, and SelectGun saves it as LastSelectGrade
    /// and LastSelectNum.
    /// </summary>
    int nLastSelectGunGrade;
    int nLastSelectGunNumber;

    public RectTransform ContentRect;

    public int nNowTap;

    /// <summary>
    /// Anchored x offsets of the shop content, one per grade page, stepping by 720. Opening the
    /// shop with a UNIQUE gun equipped (3) scrolls to -2160.
    /// </summary>
    public float[] fScrollPosX;


    Text txTimer;

    /// <summary>
    /// The gift countdown is lastBoxOpen − fTimer seconds. With lastBoxOpen at 300 and fTimer
    /// counting up from 0, a box becomes ready after five minutes.
    /// </summary>
    float lastBoxOpen;
    float fTimer = 0f;

    int minute;
    int second;

    Button btnAdRemoveBtn;
    int adRemove;

    /// <summary>
    /// Counts defeats while ads are on. SetDefeatGame shows an interstitial and resets the count at
    /// 5.
    /// </summary>
    int InterstitialAdCount;

    public AudioSource transformAS;
    public AudioClip[] Sound;

    /// <summary>
    /// When isTestMode is on, EventBtn(GAME) starts the run at Stage_ instead of 0.
    /// </summary>
    [Header("테스트 모드")]
    public bool isTestMode;
    [Header("테스트할 스테이지 번호 / 보스 스테이지 - 9 (+10의 배수)")]
    public int Stage_;

    /// <summary>
    /// Loop counters kept as fields and reused by many methods, so a loop body must not call
    /// another method that loops on them.
    /// </summary>
    int ii;
    int kk;

    /// <summary>
    /// Every lookup uses a fixed child path, and .gameObject or GetComponent on a missing child
    /// throws here. Menu is filled first because most later paths start from a Menu entry.
    /// </summary>
    void Awake()
    {
        gManager = this;

        Menu = new GameObject[6];
        Menu[TITLE] = transform.Find("TitleUI").gameObject;
        Menu[GAME] = transform.Find("GameUI").gameObject;
        Menu[LOSE] = transform.Find("LoseUI").gameObject;
        Menu[SETTING] = transform.Find("SettingUI").gameObject;
        Menu[SHOP] = transform.Find("ShopUI").gameObject;
        Menu[BOSS] = transform.Find("BossUI").gameObject;
        TitleBottom = Menu[TITLE].transform.Find("Bottom").gameObject;
        TitleLayout = TitleBottom.transform.Find("Layout").gameObject;
        Company = Menu[SETTING].transform.Find("txCompany").gameObject;
        RewardPopUp = transform.Find("RewardPopUp").gameObject;

        QuitPopUp = transform.Find("QuitPopUp").gameObject;

        Temp = transform.Find("Temp").gameObject;

        LoseMenu = new GameObject[2];
        LoseMenu[0] = Menu[LOSE].transform.Find("Main").gameObject;
        LoseMenu[1] = Menu[LOSE].transform.Find("Sub").gameObject;
        // The Sub panel holds the rewarded-ad continue. The Main panel's btnContinue continues for
        // free and is shown only when ads are removed.
        btnAD_continue = LoseMenu[1].transform.Find("btnAD").GetComponent<Button>();
        btnAD_continue.onClick.AddListener(() =>
        {
            ShowAD(CONTINUE_AD);
        });
        btnAD_continue2 = LoseMenu[0].transform.Find("btnContinue").GetComponent<Button>();
        btnAD_continue2.onClick.AddListener(() =>
        {
            ContinueGame();
        });
        btnReview_2 = LoseMenu[0].transform.Find("Layout/btnReview").GetComponent<Button>();
        btnReview_2.onClick.AddListener(() =>
        {
            EventBtnWebpage(REVIEW);
        });
        btnChange_2 = LoseMenu[0].transform.Find("Layout/btnChange").GetComponent<Button>();
        btnChange_2.onClick.AddListener(() =>
        {
            EventBtn(SHOP);
        });
        btnRanking_2 = LoseMenu[0].transform.Find("Layout/btnRanking").GetComponent<Button>();
        btnRanking_2.onClick.AddListener(() =>
        {
            EventBtn(RANKING);
        });
        btnSetting_2 = LoseMenu[0].transform.Find("Layout/btnSetting").GetComponent<Button>();
        btnSetting_2.onClick.AddListener(() =>
        {
            EventBtn(SETTING);
        });

        btnReview = TitleLayout.transform.Find("btnReview").GetComponent<Button>();
        btnReview.onClick.AddListener(() =>
        {
            EventBtnWebpage(REVIEW);
        });

        // Start and Restart both go through EventBtn(GAME), so a restart resets the run exactly
        // like a fresh start.
        btnStart = TitleBottom.transform.Find("btnStart").GetComponent<Button>();
        btnStart.onClick.AddListener(() =>
        {
            EventBtn(GAME);
        });
        btnRestart = LoseMenu[0].transform.Find("btnRestart").GetComponent<Button>();
        btnRestart.onClick.AddListener(() =>
        {
            EventBtn(GAME);
        });
        btnChange = TitleLayout.transform.Find("btnChange").GetComponent<Button>();
        btnChange.onClick.AddListener(() =>
        {
            EventBtn(SHOP);
        });
        btnGift = TitleLayout.transform.Find("btnGift").GetComponent<Button>();
        btnGift.onClick.AddListener(() =>
        {
            EventBtn(GIFT);
        });
        btnRanking = TitleLayout.transform.Find("btnRanking").GetComponent<Button>();
        btnRanking.onClick.AddListener(() =>
        {
            EventBtn(RANKING);
        });
        btnSetting = Menu[TITLE].transform.Find("btnSetting").GetComponent<Button>();
        btnSetting.onClick.AddListener(() =>
        {
            EventBtn(SETTING);
        });
        // The shared back button sends every panel to the title through EventBtn(TITLE), which
        // also resets nStage and hides the stages.
        btnBack = transform.Find("btnBack").GetComponent<Button>();
        btnBack.onClick.AddListener(() =>
        {
            EventBtn(TITLE);
        });

        // The reward pop-up holds two button groups: a single OK for boss rewards and a yes/no
        // pair for the bonus offer. SetPopUp shows one group.
        popUpBtn = new GameObject[2];
        popUpBtn[REWARD] = RewardPopUp.transform.Find("btnYes").gameObject;
        popUpBtn[BONUS] = RewardPopUp.transform.Find("btnBonusGame").gameObject;
        btnRewardYes = popUpBtn[REWARD].GetComponent<Button>();
        btnRewardYes.onClick.AddListener(() =>
        {
            RewardPopUp.SetActive(false);
        });
        btnBonusYes = popUpBtn[BONUS].transform.Find("btnYes").GetComponent<Button>();
        btnBonusYes.onClick.AddListener(() =>
        {
            StartBonusGame();
        });
        // Declining the bonus game still gives the ordinary random cube gift.
        btnBonusNo = popUpBtn[BONUS].transform.Find("btnNo").GetComponent<Button>();
        btnBonusNo.onClick.AddListener(() =>
        {
            StartCoroutine(RewardGiftBox());
        });

        btnQuitYes = QuitPopUp.transform.Find("imgBG/btnYes").GetComponent<Button>();
        btnQuitYes.onClick.AddListener(() =>
        {
            Application.Quit();
        });
        btnQuitNo = QuitPopUp.transform.Find("imgBG/btnNo").GetComponent<Button>();
        btnQuitNo.onClick.AddListener(() =>
        {
            QuitPopUp.SetActive(false);
        });

        btnSound = Menu[SETTING].transform.Find("btnSound").GetComponent<Button>();
        btnSound.onClick.AddListener(() =>
        {
            SoundOnOff();
        });
        imgSoundBG = btnSound.transform.Find("imgBG").GetComponent<Image>();
        txSound = Menu[SETTING].transform.Find("txSound").GetComponent<Text>();
        btnVibration = Menu[SETTING].transform.Find("btnVibration").GetComponent<Button>();
        btnVibration.onClick.AddListener(() =>
        {
            VibeOnOff();
        });
        imgVibeBG = btnVibration.transform.Find("imgBG").GetComponent<Image>();
        txVibration = Menu[SETTING].transform.Find("txVibration").GetComponent<Text>();

        txSoundOnOff = btnSound.transform.Find("txSound").GetComponent<Text>();
        txVibrationOnOff = btnVibration.transform.Find("txVibration").GetComponent<Text>();

        OnColor = new Color[2];
        OffColor = new Color[2];
        // Vector4 converts implicitly to Color, giving RGBA values in the 0–1 range.
        OnColor[0] = new Vector4(0.14f, 0.71f, 1f, 1f);
        OnColor[1] = new Vector4(0.15f, 0.41f, 0.8f, 1f);
        OffColor[0] = new Vector4(0.7f, 0.75f, 0.79f, 1f);
        OffColor[1] = new Vector4(0.35f, 0.38f, 0.44f, 1f);

        imgPopUpGun = RewardPopUp.transform.Find("imgOutLine/imgCube").GetComponent<Image>();
        txPopUpGun = imgPopUpGun.transform.Find("txGun").GetComponent<Text>();
        txPopUpMessage = RewardPopUp.transform.Find("txMessage").GetComponent<Text>();

        Field = GameObject.Find("Field");
        Effect = Field.transform.Find("Effect").gameObject;
        EffHit = Effect.transform.Find("EffHit").gameObject;
        EffEnemyHit = new GameObject[3];
        for (ii = 0; ii < EffEnemyHit.Length; ii++)
        {
            EffEnemyHit[ii] = Effect.transform.Find("EffEnemyHit_" + ii.ToString()).gameObject;
        }
        EffTeleportHit = Effect.transform.Find("EffHit3").gameObject;
        EffCubeHit = Effect.transform.Find("EffCubeHit").gameObject;
        EffBigCubeHit = Effect.transform.Find("EffBigCubeHit").gameObject;
        EffBossHit = new GameObject[10];
        for (ii = 0; ii < EffBossHit.Length; ii++)
        {
            EffBossHit[ii] = Effect.transform.Find("EffBossHit_" + ii.ToString()).gameObject;
        }
        EffBossGrade = new GameObject[10];
        for (ii = 0; ii < EffBossGrade.Length; ii++)
        {
            EffBossGrade[ii] = Effect.transform.Find("EffBoss_" + ii.ToString()).gameObject;
        }
        EffBonusHit = Effect.transform.Find("EffBonusHit").gameObject;
        EffClear = Effect.transform.Find("EffClear").gameObject;

        Player = Field.transform.Find("Player").gameObject;
        Weapon = Player.transform.Find("Weapon").gameObject;
        gunGrade = new GameObject[5];
        gunGrade[NORMAL] = Weapon.transform.Find("Normal").gameObject;
        gunGrade[MAGIC] = Weapon.transform.Find("Magic").gameObject;
        gunGrade[RARE] = Weapon.transform.Find("Rare").gameObject;
        gunGrade[UNIQUE] = Weapon.transform.Find("Unique").gameObject;
        gunGrade[LEGEND] = Weapon.transform.Find("Legend").gameObject;
        // 5 grades × 12 guns. Each model is the child named by its number under its grade node.
        Gun = new GameObject[gunGrade.Length, 12];
        for (ii = 0; ii < gunGrade.Length; ii++)
        {
            for (kk = 0; kk < Gun.GetLength(1); kk++)
            {
                Gun[ii, kk] = gunGrade[ii].transform.Find(kk.ToString()).gameObject;
            }
        }
        Target =  Field.transform.Find("Target").gameObject;
        shootPoint = Player.transform.Find("sPoint").gameObject;
        Bonus = Field.transform.Find("Bonus").gameObject;

        prefBullet = new GameObject[gunGrade.Length, 12];
        for (ii = 0; ii < gunGrade.Length; ii++)
        {
            for (kk = 0; kk < prefBullet.GetLength(1); kk++)
            {
                prefBullet[ii, kk] = Resources.Load<GameObject>("Prefab/Bullet/Bullet" + ii.ToString() + "_" + kk.ToString());
            }
        }

        playerAnimator = Weapon.GetComponent<Animator>();
        btnShoot = Menu[GAME].transform.Find("btnShoot").GetComponent<Button>();
        btnShoot.onClick.AddListener(() =>
        {
            EventShoot();
        });

        // Default camera offset under the Camera node. Both the defeat path and the clear path
        // restore it after the clear shot moves the camera.
        cameraPos = new Vector3(0, 3, 7.5f);
        playerPos = new Vector3[4];
        playerPos[0] = new Vector3(-0.04f, 0, -1);
        playerPos[1] = new Vector3(-0.04f, 0, -1.5f);
        playerPos[2] = new Vector3(-0.04f, 0, -2);
        playerPos[3] = new Vector3(-0.04f, 0, -2);

        nHaveGun = new int[gunGrade.Length, 12];

        Enemies = Field.transform.Find("Enemies").gameObject;
        Bosses = Field.transform.Find("Boss").gameObject;
        Boss = new GameObject[10];
        for (ii = 0; ii < Boss.Length; ii++)
        {
            Boss[ii] = Bosses.transform.Find(ii.ToString()).gameObject;
        }
        Camera = Field.transform.Find("Camera").gameObject;
        MainCamera = Camera.transform.Find("MainCamera").GetComponent<Camera>();
        BonusCamera = Camera.transform.Find("BonusCamera").gameObject;
        RewardCamera = Camera.transform.Find("RewardCamera").gameObject;

        // Stage0 to Stage60 under Enemies. Enemy[i] is child "0" of stage i.
        Stage = new GameObject[61];
        for (ii = 0; ii < Stage.Length; ii++)
        {
            Stage[ii] = Enemies.transform.Find("Stage" + ii.ToString()).gameObject;
        }
        Enemy = new GameObject[Stage.Length];
        for (ii = 0; ii < Enemy.GetLength(0); ii++)
        {
            Enemy[ii] = Stage[ii].transform.Find("0").gameObject;
        }
        Top = Menu[GAME].transform.Find("Top").gameObject;


        // Target offsets per stage. Boss stages (9, 19, …, 59) are placed with bossPos instead, so
        // SetNextStage does not read their slots here.
        targetPos = new Vector3[61];
        for (ii = 0; ii < 19; ii++)
        {
            targetPos[ii] = new Vector3(0, 0, 1);
        }
        targetPos[20] = new Vector3(-1, 0, 0);
        targetPos[21] = new Vector3(1, 0, 2);
        targetPos[22] = new Vector3(1, 0, 0.5f);
        targetPos[23] = new Vector3(-1, 0, 1);
        targetPos[24] = new Vector3(-1, 0, 2);
        targetPos[24] = new Vector3(1, 0, -1);
        targetPos[25] = new Vector3(-1, 0, 2);
        targetPos[26] = new Vector3(-1, 0, 0.68f);
        targetPos[27]= new Vector3(0, 0, 1);
        targetPos[28] = new Vector3(-1, 0, 0);
        targetPos[30] = new Vector3(0, 0, 2);
        targetPos[31] = new Vector3(1, 0, -0.5f);
        targetPos[32] = new Vector3(1, 0, 2);
        targetPos[33] = new Vector3(1, 0, 1);
        targetPos[34] = new Vector3(-1, 0, -1);
        targetPos[35] = new Vector3(1, 0, 2);
        targetPos[36] = new Vector3(1, 0, -1);
        targetPos[37] = new Vector3(0.5f, 0, 1.5f);
        targetPos[38] = new Vector3(0, 0, 0);
        targetPos[40] = new Vector3(1, 0, 2);
        targetPos[41] = new Vector3(0, 0, 2);
        targetPos[42] = new Vector3(0, 0, 2.5f);
        targetPos[43] = new Vector3(-1, 0, -1);
        targetPos[44] = new Vector3(0, 0, 2.5f);
        targetPos[45] = new Vector3(0, 0, 2.5f);
        targetPos[46] = new Vector3(1, 0, 2);
        targetPos[47] = new Vector3(0, 0, 2.5f);
        targetPos[48] = new Vector3(0, 0, 2.5f);
        targetPos[50] = new Vector3(0, 0, 2.5f);
        targetPos[51] = new Vector3(0, 0, 2.5f);
        targetPos[52] = new Vector3(1, 0, 1);
        targetPos[53] = new Vector3(0, 0, 2.5f);
        targetPos[54] = new Vector3(0, 0, 2.5f);
        targetPos[55] = new Vector3(0, 0, 2.5f);
        targetPos[56] = new Vector3(1, 0, -3);
        targetPos[57] = new Vector3(0, 0, 2.5f);
        targetPos[58] = new Vector3(0, 0, 2.5f);
        // Stage 60 puts the target far down the z axis, which is why the final shot uses the
        // following camera.
        targetPos[LAST_STAGE] = new Vector3(0, 0, 90); // 60
        // Indexed by chapter 0–2. Stage 60 is chapter 3 but is not a boss stage, because (60 + 1)
        // % 10 ≠ 0.
        bossPos = new Vector3[3];
        bossPos[0] = new Vector3(0, 0, 1);
        bossPos[1] = new Vector3(-1, 0, 1);
        bossPos[2] = new Vector3(0, 0, 2.25f);
        txStage = Menu[GAME].transform.Find("txStage").GetComponent<Text>();
        txClearStage = Menu[TITLE].transform.Find("txClearStage").GetComponent<Text>();
        txGetScore = Menu[LOSE].transform.Find("txScore").GetComponent<Text>();

        //Bonus
        objCube = transform.Find("imgCube").gameObject;
        txCube = objCube.transform.Find("txCubeNum").GetComponent<Text>();
        objReward = transform.Find("imgReward").gameObject;
        objGameClear = Field.transform.Find("Clear/Clear").gameObject;
        txReward = objReward.transform.Find("txReward").GetComponent<Text>();

        txAllStageClear = transform.Find("txClear").GetComponent<Text>();

        // Needs Stage, Enemy, Boss and EffBossGrade filled, so it runs after all of them are set
        // up.
        DisableStageAll();

        //Shop
        ShopLayout = Menu[SHOP].transform.Find("Layout").gameObject;
        ShopContent = Menu[SHOP].transform.Find("Scroll View/Viewport/Content").gameObject;
        // Template for the five grade pages that CreateScroll instantiates in Start.
        prefScroll = Resources.Load<GameObject>("UI/PrefScroll");

        btnBuy = ShopLayout.transform.Find("btnBuy").GetComponent<Button>();
        btnBuy.onClick.AddListener(() => { BuyGun(); });
        btnAD = ShopLayout.transform.Find("btnAD").GetComponent<Button>();
        btnAD.onClick.AddListener(() => { ShowAD(REWARD_AD); });
        imgMyGun = Menu[SHOP].transform.Find("imgMyGun").GetComponent<Image>();
        imgGunGrade = Menu[SHOP].transform.Find("imgGrade").GetComponent<Image>();
        txGunGrade = imgGunGrade.transform.Find("txGrade").GetComponent<Text>();
        txGunPrice = btnBuy.transform.Find("imgCube/txPrice").GetComponent<Text>();
        txMyGun = imgMyGun.transform.Find("txMyGun").GetComponent<Text>();
        imgSelect = transform.Find("imgSelect").GetComponent<Image>();

        imgGun = new Image[gunGrade.Length, 12];
        btnGun = new Button[gunGrade.Length, 12];
        spGun = new Sprite[gunGrade.Length, 12];
        // Sprites load from Resources/Gun/<Grade>/<number>, one per cell of the 5 × 12 grid.
        for (ii = 0; ii < spGun.GetLength(1); ii++)
        {
            spGun[NORMAL, ii] = Resources.Load<Sprite>("Gun/Normal/" + ii.ToString());
            spGun[MAGIC, ii] = Resources.Load<Sprite>("Gun/Magic/" + ii.ToString());
            spGun[RARE, ii] = Resources.Load<Sprite>("Gun/Rare/" + ii.ToString());
            spGun[UNIQUE, ii] = Resources.Load<Sprite>("Gun/Unique/" + ii.ToString());
            spGun[LEGEND, ii] = Resources.Load<Sprite>("Gun/Legend/" + ii.ToString());
        }

        // Tint for the grade badge in the shop, indexed by grade.
        gradeColor = new Vector4[gunGrade.Length];
        gradeColor[NORMAL] = Color.white;
        gradeColor[MAGIC] = new Vector4(0.098f, 0.521f, 0.875f, 1f);
        gradeColor[RARE] = new Vector4(1f, 0.89f, 0.168f, 1f);
        gradeColor[UNIQUE] = new Vector4(0.713f, 0.258f, 1f, 1f);
        gradeColor[LEGEND] = new Vector4(1f, 0.27f, 0.27f, 1f);

        // Names shown under each shop cell and in the shop header, indexed like Gun.
        strGunName = new string[gunGrade.Length, 12];
        // NORMAL
        strGunName[NORMAL, 0] = "WHITE";
        strGunName[NORMAL, 1] = "MAUSER";
        strGunName[NORMAL, 2] = "TOMSON";
        strGunName[NORMAL, 3] = "PEPPER";
        strGunName[NORMAL, 4] = "MUSKET";
        strGunName[NORMAL, 5] = "ROCKET";
        strGunName[NORMAL, 6] = "MINTCHOCO";
        strGunName[NORMAL, 7] = "SWORD";
        strGunName[NORMAL, 8] = "P90";
        strGunName[NORMAL, 9] = "PURPLE";
        strGunName[NORMAL, 10] = "UMBRELLA";
        strGunName[NORMAL, 11] = "FIRE";
        // MAGIC
        strGunName[MAGIC, 0] = "GAZI";
        strGunName[MAGIC, 1] = "BANANA";
        strGunName[MAGIC, 2] = "FLUTE";
        strGunName[MAGIC, 3] = "WHITE .2";
        strGunName[MAGIC, 4] = "ROCKET .2";
        strGunName[MAGIC, 5] = "GUITAR";
        strGunName[MAGIC, 6] = "WAVE";
        strGunName[MAGIC, 7] = "DONUT";
        strGunName[MAGIC, 8] = "BOAT";
        strGunName[MAGIC, 9] = "BBQ";
        strGunName[MAGIC, 10] = "KETCHAP";
        strGunName[MAGIC, 11] = "ICECREAM";
        // RARE
        strGunName[RARE, 0] = "PIANO";
        strGunName[RARE, 1] = "TACO";
        strGunName[RARE, 2] = "TOP";
        strGunName[RARE, 3] = "PIG";
        strGunName[RARE, 4] = "CHICK";
        strGunName[RARE, 5] = "SNAIL";
        strGunName[RARE, 6] = "CACTUS";
        strGunName[RARE, 7] = "TRUMPET";
        strGunName[RARE, 8] = "DOG";
        strGunName[RARE, 9] = "LASER";
        strGunName[RARE, 10] = "STAFF";
        strGunName[RARE, 11] = "PELICANA";
        // UNIQUE
        strGunName[UNIQUE, 0] = "SMILE";
        strGunName[UNIQUE, 1] = "SYRINGE";
        strGunName[UNIQUE, 2] = "SPRAY";
        strGunName[UNIQUE, 3] = "CUPID";
        strGunName[UNIQUE, 4] = "SPIDER";
        strGunName[UNIQUE, 5] = "THRASH";
        strGunName[UNIQUE, 6] = "SULDIER";
        strGunName[UNIQUE, 7] = "CROSS";
        strGunName[UNIQUE, 8] = "WING";
        strGunName[UNIQUE, 9] = "BEE";
        strGunName[UNIQUE, 10] = "WHITE .3";
        strGunName[UNIQUE, 11] = "CRACKER";
        // LEGEND
        strGunName[LEGEND, 0] = "DEVA.";
        strGunName[LEGEND, 1] = "SHARK";
        strGunName[LEGEND, 2] = "CHAOS";
        strGunName[LEGEND, 3] = "ROSE";
        strGunName[LEGEND, 4] = "UMBRELLA .2";
        strGunName[LEGEND, 5] = "WADOW";
        strGunName[LEGEND, 6] = "THOR";
        strGunName[LEGEND, 7] = "SPACE";
        strGunName[LEGEND, 8] = "BOLT";
        strGunName[LEGEND, 9] = "YAMATO";
        strGunName[LEGEND, 10] = "MINI";
        strGunName[LEGEND, 11] = "NAR";

        strGunGrade = new string[gunGrade.Length];
        strGunGrade[NORMAL] = "NORMAL";
        strGunGrade[MAGIC] = "MAGIC";
        strGunGrade[RARE] = "RARE";
        strGunGrade[UNIQUE] = "UNIQUE";
        strGunGrade[LEGEND] = "LEGEND";

        ContentRect = ShopContent.GetComponent<RectTransform>();
        fScrollPosX = new float[5];
        fScrollPosX[NORMAL] = 0;
        fScrollPosX[MAGIC] = -720;
        fScrollPosX[RARE] = -1440;
        fScrollPosX[UNIQUE] = -2160;
        fScrollPosX[LEGEND] = -2880;

        //Gift
        txTimer = btnGift.transform.Find("txTimer").GetComponent<Text>();

        // Starts the ad-removal purchase. When ads are already removed, ResetAllBtnPosition hides
        // this button.
        btnAdRemoveBtn = Menu[SETTING].transform.Find("btnAdRemove").GetComponent<Button>();
        btnAdRemoveBtn.onClick.AddListener(() =>
        {
            IAP_AdRemove();
        });

        transformAS = transform.GetComponent<AudioSource>();
        // Clips are indexed by the SHOT…BOSS_DEFEAT constants; SetMenu, EventShoot and the reward
        // coroutines play them.
        Sound = new AudioClip[6];
        Sound[SHOT] = Resources.Load<AudioClip>("Sound/Gun");
        Sound[HIT] = Resources.Load<AudioClip>("Sound/Hit");
        Sound[BUTTON] = Resources.Load<AudioClip>("Sound/Button");
        Sound[CUBE] = Resources.Load<AudioClip>("Sound/Cube");
        Sound[BOSS_START] = Resources.Load<AudioClip>("Sound/Boss_Start");
        Sound[BOSS_DEFEAT] = Resources.Load<AudioClip>("Sound/Boss_Defeat");

        // Defaults that LoadData partly overwrites in Start. Sound and vibration start on each
        // launch.
        nStage = 0;
        nFinalStage = 0;
        nBulletCount = 1;
        nSoundOn = 1;
        nVibeOn = 1;

        // Turning vSync off lets targetFrameRate take effect, since Unity ignores the target frame
        // rate while vSyncCount is above zero.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = nTargetFrame;

    }

    /// <summary>
    /// CreateScroll must precede LoadData, because LoadData ends in SelectGun, which needs the
    /// imgGun cells. The two waits give the splash object Temp about 3 s before the title appears.
    /// </summary>
    IEnumerator Start()
    {
        CreateScroll();
        LoadData();
        Screen.SetResolution(720, 1280, true);
        yield return new WaitForSeconds(2);
        // For ad-free players, the banner is hidden 2 s after launch.
        if (adRemove == 1)
        {
            AdmobManager.admob.bannerView.Hide();
        }
        yield return new WaitForSeconds(1f);
        Temp.SetActive(false);
        // LoadData has already raised nFirstUser for a new player, so saving it here makes later
        // launches take the returning-player branch.
        PlayerPrefs.SetInt("FirstUser", nFirstUser);
        // Saves the gift countdown twice a second, so a restart resumes it within about half a
        // second of where it stopped.
        InvokeRepeating("SavedTimer", 0, 0.5f);
        SetMenu(TITLE);
        SettingGameUI();

        // The Play Games client is configured with defaults, then initialised and activated before
        // Login authenticates.
        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

        Login();
    }

    void Login()
    {
        // The sign-in result is not used. SetLeaderBoard and ShowLeaderboard check
        // Social.localUser.authenticated themselves.
        PlayGamesPlatform.Instance.Authenticate(isSuccess =>
        {
        });
    }

    // Leaderboard
    void SetLeaderBoard()
    {
        // Submits the best stage reached, and only for a signed-in user.
        if (Social.localUser.authenticated == true) {
            PlayGamesPlatform.Instance.ReportScore(nFinalStage, "LEADERBOARD_ID_PLACEHOLDER", success =>
            {
            });
        }
    }

    void ShowLeaderboard()
    {
        if (Social.localUser.authenticated == false)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success == true)
                {
                    Social.ShowLeaderboardUI();
                }
            });
        }
        PlayGamesPlatform.Instance.ShowLeaderboardUI();

    }

    /// <summary>
    /// Reached from EventBtn(RANKING). It submits the score first, then opens the leaderboard.
    /// </summary>
    void LeaderBoard()
    {
        SetLeaderBoard();
        ShowLeaderboard();
    }



    /// <summary>
    /// Each frame this keeps the frame rate, advances the gift timer, handles the Android back key,
    /// times the lose panels and moves the clear-shot camera.
    /// </summary>
    private void Update()
    {

        // 타겟 프레임
        if (Application.targetFrameRate != nTargetFrame)
        {
            Application.targetFrameRate = nTargetFrame;
        }

        GiftBoxTimeCheck();

        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // On the title screen, the back key toggles the quit pop-up. On the lose or
                // setting panel it calls SetMenu(TITLE) directly rather than EventBtn(TITLE), so
                // nStage and the stage objects are left as they are.
                if (Menu[TITLE].activeInHierarchy == true)
                {
                    if (QuitPopUp.activeInHierarchy == false)
                    {
                        QuitPopUp.SetActive(true);
                    }
                    else
                    {
                        QuitPopUp.SetActive(false);
                    }
                }
                if (Menu[LOSE].activeInHierarchy == true || Menu[SETTING].activeInHierarchy == true)
                {
                    btnBack.gameObject.SetActive(false);
                    SetMenu(TITLE);
                }
            }
        }

        if (LoseMenu[1].activeInHierarchy == true)
        {
            fLoseTimer += Time.deltaTime;
            // For example, at 60 fps the 6.5 s limit is reached after about 390 frames. The timer
            // then restarts from zero for the next defeat.
            if (fLoseTimer >= 6.5f)
            {
                fLoseTimer = 0;
                LoseMenu[1].SetActive(false);
                LoseMenu[0].SetActive(true);
            }
        }

        if (isClearShoot == true)
        {
            if (TempBullet != null)
            {
                // Each frame the camera closes 5 × deltaTime of its remaining gap to a point 3 up
                // and 8 back from the bullet, which is about 8% per frame at 60 fps. The follow
                // stops when TempBullet is destroyed.
                MainCamera.transform.localPosition = Vector3.Lerp(MainCamera.transform.localPosition, 
                    TempBullet.transform.position + new Vector3(0, 3, 8), Time.deltaTime * 5);
            }
        }

    }

    void SavedTimer()
    {
        // LoadData reads this back as fTimer, so the gift cooldown survives restarts.
        PlayerPrefs.SetFloat("SaveLastTime", fTimer);
    }

    void IAP_AdRemove()
    {
        // Result_AdRemove applies the effect of a successful purchase.
        UnityIAPManager.IAPManager.BuyNonConsumable();
    }

    /// <summary>
    /// Saves the ad-free flag, then hides both the purchase button and the banner.
    /// </summary>
    public void Result_AdRemove()
    {
        adRemove = 1;
        PlayerPrefs.SetInt("AdRemove", adRemove);
        ResetAllBtnPosition();
        AdmobManager.admob.bannerView.Hide();
    }

    void ResetAllBtnPosition()
    {
        btnAdRemoveBtn.gameObject.SetActive(false);

    }

    /// <summary>
    /// Also fills minute and second from the remaining time. For example, with lastBoxOpen at 300
    /// and fTimer at 125.4, fLast is 174.6, which gives minute 2 and second 54, and the box is not
    /// ready. Zero or negative time means ready.
    /// </summary>
    bool IsGiftBoxReady()
    {
        float fLast = lastBoxOpen - fTimer;

        minute = Mathf.FloorToInt(fLast / 60f);
        second = Mathf.FloorToInt(fLast - minute * 60);

        if (fLast <= 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Returning players get their guns, cubes, ad flag and last selection restored. New players
    /// get only NORMAL gun 0 and an immediately ready gift box. Either way, it ends by setting the
    /// gift button and equipping the gun.
    /// </summary>
    public void LoadData()
    {
        nFirstUser = PlayerPrefs.GetInt("FirstUser");
        nFinalStage = PlayerPrefs.GetInt("FinalStage");
        // nFirstUser above 0 marks a returning player. Start saves it as 1 after a new player's
        // first load.
        if (nFirstUser > 0)
        {
            for (ii = 0; ii < nHaveGun.GetLength(0); ii++)
            {
                for (kk = 0; kk < nHaveGun.GetLength(1); kk++)
                {
                    nHaveGun[ii, kk] = PlayerPrefs.GetInt("HaveGun_" + ii.ToString() + "_" + kk.ToString());
                }
            }

            // Resumes the saved countdown. If the app stopped before SavedTimer saved fTimer,
            // PlayerPrefs returns 0.
            fTimer = PlayerPrefs.GetFloat("SaveLastTime");
            lastBoxOpen = 300; // 바로 보상을 얻을 수 없도록 설정하기 위해 fTimer보다 큰 값을 대입. 
            nCube = PlayerPrefs.GetInt("HaveCube");

            adRemove = PlayerPrefs.GetInt("AdRemove");
            if (adRemove == 1)
            {
                ResetAllBtnPosition();
            }

            nLastSelectGunGrade = PlayerPrefs.GetInt("LastSelectGrade");
            nLastSelectGunNumber = PlayerPrefs.GetInt("LastSelectNum");
        }

        else
        {
            for (ii = 0; ii < nHaveGun.GetLength(0); ii++)
            {
                for (kk = 0; kk < nHaveGun.GetLength(1); kk++)
                {
                    nHaveGun[ii, kk] = 0;
                }
            }

            // The starter gun is saved at once, so it stays owned on the next launch.
            nHaveGun[NORMAL, 0] = 1;
            PlayerPrefs.SetInt("HaveGun_" + NORMAL.ToString() + "_" + 0.ToString(), nHaveGun[NORMAL, 0]);

            // Both timers are 0, so fLast is 0 and IsGiftBoxReady reports the gift ready at once.
            lastBoxOpen = 0;
            fTimer = 0;

            adRemove = 0;
            PlayerPrefs.SetInt("AdRemove", adRemove);

            nLastSelectGunGrade = NORMAL;
            nLastSelectGunNumber = 0;

            nFirstUser++;
        }

       // If the box is not ready, the timer text is left for GiftBoxTimeCheck to fill on the next
       // frame.
       if (IsGiftBoxReady() == false)
       {
           btnGift.interactable = false;
       }
       else
       {
           btnGift.interactable = true;
           txTimer.text = "Click!";
       }

        SelectGun(nLastSelectGunGrade, nLastSelectGunNumber);

    }

    /// <summary>
    /// Buys the gun SelectGun last showed and charges 200 × (grade + 1) cubes. For example, MAGIC
    /// costs 400, so 450 cubes become 50. Whether the price is affordable is decided only by
    /// SelectGun enabling btnBuy.
    /// </summary>
    public void BuyGun()
    {
        nHaveGun[nBuyGunGrade, nBuyGunNumber] = 1;
        PlayerPrefs.SetInt("HaveGun_" + nBuyGunGrade.ToString() + "_" + nBuyGunNumber.ToString(), nHaveGun[nBuyGunGrade, nBuyGunNumber]);
        nCube -= 200 * (nBuyGunGrade + 1);
        PlayerPrefs.SetInt("HaveCube", nCube);
        SettingGameUI();
        btnBuy.gameObject.SetActive(false);
        nLastSelectGunGrade = nBuyGunGrade;
        nLastSelectGunNumber = nBuyGunNumber;
        for (ii = 0; ii < gunGrade.Length; ii++)
        {
            gunGrade[ii].SetActive(false);
            for (kk = 0; kk < Gun.GetLength(1); kk++)
            {
                Gun[ii, kk].SetActive(false);
            }
        }
        // With the gun now owned, SelectGun saves it as the equipped gun and hides the buy button.
        SelectGun(nLastSelectGunGrade, nLastSelectGunNumber);
    }

    /// <summary>
    /// nAdType is set before the ad is requested, so it is in place before any reward handling
    /// runs.
    /// </summary>
    void ShowAD(int n)
    {
        nAdType = n;
        UnityAdsHelper.unityAds.ShowRewardedAd();
    }

    /// <summary>
    /// Shows the chosen gun in the shop with its grade, price and selection frame. An owned gun
    /// becomes the equipped one and is saved; an unowned gun is only previewed. The 3D model always
    /// follows the equipped gun. For example, choosing unowned LEGEND 3 with 900 cubes shows a
    /// price of 1000, disables Buy, and keeps the old model.
    /// </summary>
    public void SelectGun(int Grade, int Number)
    {

        switch (Grade)
        {
            case NORMAL:
            case MAGIC:
            case RARE:
            case UNIQUE:
            case LEGEND:
                // The buy button is enabled only when the cube count covers the price.
                if (nCube >= 200 * (Grade + 1))
                {
                    btnBuy.interactable = true;
                }
                else
                {
                    btnBuy.interactable = false;
                }
                break;
        }

        nBuyGunGrade = Grade;
        nBuyGunNumber = Number;

        btnBuy.gameObject.SetActive(true);
        imgMyGun.sprite = spGun[Grade, Number];
        imgGunGrade.color = gradeColor[Grade];
        txGunGrade.text = strGunGrade[Grade];
        txGunPrice.text = (200 * (Grade + 1)).ToString();
        txMyGun.text = strGunName[Grade, Number];
        // Moves the selection frame onto the chosen cell and centres it there.
        imgSelect.transform.SetParent(imgGun[Grade, Number].transform);
        imgSelect.transform.localPosition = Vector3.zero;
        imgSelect.SetNativeSize();

        for (ii = 0; ii < gunGrade.Length; ii++)
        {
            gunGrade[ii].SetActive(false);
            for (kk = 0; kk < Gun.GetLength(1); kk++)
            {
                Gun[ii, kk].SetActive(false);
            }
        }

        if (nHaveGun[Grade, Number] == 1)
        {
            nLastSelectGunGrade = Grade;
            nLastSelectGunNumber = Number;
            PlayerPrefs.SetInt("LastSelectGrade", nLastSelectGunGrade);
            PlayerPrefs.SetInt("LastSelectNum", nLastSelectGunNumber);
            btnBuy.gameObject.SetActive(false);
        }
        // Uses the equipped gun, not Grade/Number, so previewing an unowned gun leaves the held
        // weapon unchanged.
        gunGrade[nLastSelectGunGrade].SetActive(true);
        Gun[nLastSelectGunGrade, nLastSelectGunNumber].SetActive(true);
    }

    /// <summary>
    /// Dispatches menu buttons. It shows the cube counter, hides the back button, does the case's
    /// own work, switches panels for every id except GIFT and RANKING, and finally refreshes the
    /// stage and cube texts.
    /// </summary>
    void EventBtn(int n)
    {
        objCube.SetActive(true);
        btnBack.gameObject.SetActive(false);
        switch (n)
        {
            case TITLE:
                nStage = 0;
                // The counter is raised both when going back to the title and when starting a
                // game. Stages that finish with the bullet spent need at least one bullet
                // again.
                nBulletCount++;
                DisableStageAll();
                break;
            case GAME:
                // Starts a run from stage 0 with the chapter-0 camera and player position, no
                // continues used and one more bullet. SetStage then builds the stage after the 2 s
                // pause if isGameStart is still set.
                nStage = 0;
                fLoseTimer = 0;
                nContinueCount = 0;
                MainCamera.fieldOfView = 75;
                Player.transform.localPosition = playerPos[0];
                if (isTestMode == true)
                {
                    nStage = Stage_;
                }
                nBulletCount++;
                SetStage();
                break;
            case SETTING:
                btnBack.gameObject.SetActive(true);
                break;
            case SHOP:
                btnBack.gameObject.SetActive(true);
                // Opens the shop on the equipped gun's grade page, using the fScrollPosX offsets.
                imgMyGun.sprite = spGun[nLastSelectGunGrade, nLastSelectGunNumber];
                txMyGun.text = strGunName[nLastSelectGunGrade, nLastSelectGunNumber];
                nNowTap = nLastSelectGunGrade;
                ContentRect.anchoredPosition = new Vector2(fScrollPosX[nLastSelectGunGrade], 0);
                SelectGun(nLastSelectGunGrade, nLastSelectGunNumber);
                break;
            case GIFT:
                // Random.Range on ints excludes 10, giving 0 to 9. Only 0 offers the bonus game, a
                // 10% chance; the other 90% give the cube gift directly.
                int nValue = Random.Range(0, 10);

                if (nValue < 1)
                {
                    SetPopUp(BONUS);
                }
                else  // 기프트 보상
                {
                    StartCoroutine(RewardGiftBox());
                }
                break;
            case RANKING:
                LeaderBoard();
                break;
        } if (n != GIFT && n != RANKING)
        {
            // GIFT and RANKING have no Menu panel (6 and 7 lie outside the six entries), so the
            // current panel stays on screen.
            SetMenu(n);
        } SettingGameUI();
    }

    void EventBtnWebpage(int n)
    {
        switch (n)
        {
            // Opens the game's store page in the platform browser or store app.
            case REVIEW:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.Dorrizo.Oneshot"); // 원샷 링크
                break;
        }
    }
    
   /// <summary>
   /// Hides the title, switches to the reward camera, then rolls and saves the cubes after 1 s. It
   /// shows the amount, plays the cube sound 0.2 s later, and restores the title after 1.8 s more,
   /// about 3 s in total. It then restarts the gift cooldown.
   /// </summary>
   IEnumerator RewardGiftBox()
    {
        RewardPopUp.SetActive(false);
        Menu[TITLE].SetActive(false);
        MainCamera.gameObject.SetActive(false);
        RewardCamera.SetActive(true);
        yield return new WaitForSeconds(1f);

        // Range(0, 10) gives 10 values, 0-9: values 0-1 give 30-40 cubes, 2-4 give 20-30, and 5-9
        // give 10-20 (the upper int bound is excluded).
        int nTemp = Random.Range(0, 10);
        int nCubeNum = 0;

        if (nTemp < 2) // 20%
        {
            nCubeNum = Random.Range(30, 41);
        }
        else if (nTemp >= 2 && nTemp < 5) // 30%
        {
            nCubeNum = Random.Range(20, 31);
        }
        else // 50%
        {
            nCubeNum = Random.Range(10, 21);
        }

        // The cubes are saved before the animation finishes, so they are kept even if the app
        // closes during it.
        nCube += nCubeNum;

        PlayerPrefs.SetInt("HaveCube", nCube);
        txReward.text = nCubeNum.ToString();
        objReward.SetActive(true);
        SettingGameUI();
        yield return new WaitForSeconds(0.2f);
        transformAS.PlayOneShot(Sound[CUBE]);
        yield return new WaitForSeconds(1.8f);
        Menu[TITLE].SetActive(true);
        MainCamera.gameObject.SetActive(true);
        RewardCamera.SetActive(false);
        objReward.SetActive(false);
        RewardResult();   
    }

    /// <summary>
    /// Restarts the 300 s cooldown from zero and saves it. Disabling the button lets
    /// GiftBoxTimeCheck resume counting.
    /// </summary>
    void RewardResult()
    {
        fTimer = 0;
        lastBoxOpen = 300;
        PlayerPrefs.SetFloat("SaveLastTime", fTimer);
        btnGift.interactable = false;
    }

    /// <summary>
    /// Turns off all 61 stages with their enemies and all 10 bosses with their grade effects.
    /// SetNextStage then enables only the one it needs.
    /// </summary>
    public void DisableStageAll()
    {
        for (ii = 0; ii < Stage.Length; ii++)
        {
            Stage[ii].SetActive(false);
            Enemy[ii].SetActive(false);
        }
        for (ii = 0; ii < Boss.Length; ii++)
        {
            Boss[ii].SetActive(false);
            EffBossGrade[ii].SetActive(false);
        }
    }

    /// <summary>
    /// Public wrapper so SetNextStage can be started from outside the class.
    /// </summary>
    public void SetStage()
    {
        StartCoroutine(SetNextStage());
    }

    /// <summary>
    /// Reuses the game panel with the stage label, top bar and Target hidden and the Bonus field
    /// shown. It gives exactly one bullet, and isBonusGame makes EventShoot switch to the bonus
    /// camera.
    /// </summary>
    void StartBonusGame()
    {
        RewardPopUp.SetActive(false);
        Menu[TITLE].SetActive(false);
        Menu[GAME].SetActive(true);
        txStage.gameObject.SetActive(false);
        Top.SetActive(false);
        btnShoot.gameObject.SetActive(true);
        Target.SetActive(false);
        Bonus.SetActive(true);
        isBonusGame = true;
        nBulletCount = 1;
    }

    /// <summary>
    /// Public end of the bonus round, which runs BackToTitle.
    /// </summary>
    public void returnBonusGame()
    {
        StartCoroutine(BackToTitle());
    }

    /// <summary>
    /// Shows the "50" reward for 2 s, then undoes everything StartBonusGame and EventShoot changed:
    /// cameras, labels, panels, Target/Bonus and the flag. It then restarts the gift cooldown.
    /// </summary>
    IEnumerator BackToTitle()
    {
        txReward.text = "50";
        objReward.SetActive(true);
        yield return new WaitForSeconds(2f);
        objReward.SetActive(false);
        BonusCamera.SetActive(false);
        MainCamera.gameObject.SetActive(true);
        txStage.gameObject.SetActive(true);
        Top.SetActive(true);
        Menu[TITLE].SetActive(true);
        Menu[GAME].SetActive(false);
        Target.SetActive(true);
        Bonus.SetActive(false);
        EffBonusHit.SetActive(false);
        isBonusGame = false;
        RewardResult();
    }

    /// <summary>
    /// Public entry point for a defeated boss. The reward runs as a coroutine so it can wait.
    /// </summary>
    public void KillBoss()
    {
        StartCoroutine(RewardBoss());
    }

    /// <summary>
    /// After 0.5 s it plays the defeat sound and opens the reward pop-up. It then moves to the next
    /// stage with one bullet while the pop-up is still showing.
    /// </summary>
    IEnumerator RewardBoss()
    {
        yield return new WaitForSeconds(0.5f);
        transformAS.PlayOneShot(Sound[BOSS_DEFEAT]);
        SetPopUp(REWARD);
        // The run moves on only now, so the reward above is for the boss's own chapter.
        nStage++;
        nBulletCount = 1;
        SetStage();
    }

    public void All_StageClear()
    {
        StartCoroutine(AllReset_GameClear());
    }

    /// <summary>
    /// After the clear, returns to the title by way of EventBtn(TITLE), which resets the stage and
    /// hides all stages, then shows the clear object. The clear shot's camera follow and hidden
    /// stage label end here, so the next run plays as a fresh one.
    /// </summary>
    IEnumerator AllReset_GameClear()
    {
        // The clear text shows after 2 s and stays for 3 s before the reset.
        yield return new WaitForSeconds(2f);
        txAllStageClear.gameObject.SetActive(true);
        yield return new WaitForSeconds(3f);
        txAllStageClear.gameObject.SetActive(false);
        EventBtn(TITLE);
        objGameClear.SetActive(true);
        EffClear.SetActive(false);
        isClearShoot = false;
        txStage.gameObject.SetActive(true);
        MainCamera.transform.localPosition = cameraPos;
    }

    /// <summary>
    /// Shows only the requested button group. REWARD grants cubes here: the chapter comes from
    /// nStage / 20, and Random.Range(5, 10) gives 5 to 9. For example, beating the boss at stage 29
    /// (chapter 1) gives 10 to 18 cubes, which are saved at once. The BONUS case sets only the
    /// text.
    /// </summary>
    void SetPopUp(int n)
    {
        for (ii = 0; ii < popUpBtn.Length; ii++)
        {
            popUpBtn[ii].SetActive(false);
        }
        popUpBtn[n].SetActive(true);
        if (n == REWARD)
        {
            int nChapter = nStage / 20;
            int nValue = Random.Range(5, 10) * (nChapter + 1);
            nCube += nValue;
            PlayerPrefs.SetInt("HaveCube", nCube);
            txPopUpMessage.text = "BOSS DEFEAT!";
            txPopUpGun.text = "+" + nValue.ToString();
        }
        else
        {
            txPopUpMessage.text = "BONUS GAME!";
            txPopUpGun.text = "+50";
        }

        RewardPopUp.SetActive(true);
    }

    /// <summary>
    /// Shrinks the stage label from 1 towards 0 at 5 units per second, about 0.2 s, then forces it
    /// to exactly zero. SetNextStage restores it to full size.
    /// </summary>
    IEnumerator ChangeScaleStageUI()
    {
        int nValue = 1;
        float fChangeValue = 0;
        while (fChangeValue <= 1)
        {
            txStage.transform.localScale = new Vector3(nValue - fChangeValue, nValue - fChangeValue, nValue - fChangeValue);
            fChangeValue += 5 * Time.deltaTime;
            yield return null;
        }
        txStage.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Public; brings a hit cube back after 2 s. The coroutine does not stop if the cube's stage is
    /// disabled in the meantime.
    /// </summary>
    public void HitCube(GameObject cube)
    {
        StartCoroutine(SetActiveCube(cube));
    }

    IEnumerator SetActiveCube(GameObject cube)
    {
        yield return new WaitForSeconds(2f);
        cube.SetActive(true);
    }

    /// <summary>
    /// isGameStart is cleared at once, so a later ContinueGame rebuilds the stage without the 2 s
    /// pause.
    /// </summary>
    public void DefeatGame(GameObject enemy) // 적공격에 맞았을 시
    {
        isGameStart = false;
        StartCoroutine(SetDefeatGame(enemy));
    }

    IEnumerator SetDefeatGame(GameObject enemy) // 적공격에 맞았을 시
    {

        // Waits 2 s so the hit can play out before the lose screen appears.
        yield return new WaitForSeconds(2f);

        // A defeat ends the last stage's shot as the clear does, so the camera follow and hidden
        // stage label end here too.
        isClearShoot = false;
        txStage.gameObject.SetActive(true);
        MainCamera.transform.localPosition = cameraPos;
        btnBack.gameObject.SetActive(true);
        SetMenu(LOSE);
        LoseMenu[0].SetActive(false);
        LoseMenu[1].SetActive(false);
        btnAD_continue2.gameObject.SetActive(false);

        // With ads on, a player past stage 0 who has not continued sees the ad-continue panel
        // first, and Update swaps it for the main panel after 6.5 s. Ad-free players go straight
        // to the main panel, with the free continue button shown once per run.
        if (adRemove < 1)
        {
            if (nStage >= 1 && nContinueCount < 1)
            {
                LoseMenu[1].SetActive(true);
            }
            else
            {
                LoseMenu[0].SetActive(true);
            }
        }
        else
        {
            LoseMenu[0].SetActive(true);
            if (nContinueCount < 1)
            {
                btnAD_continue2.gameObject.SetActive(true);
            }
        }

        // Counts only while ads are on. For example, the fifth such defeat shows an interstitial
        // and resets the count to 0.
        if (adRemove < 1)
        {
            InterstitialAdCount++;
        }

        if (InterstitialAdCount >= 5)
        {
            AdmobManager.admob.ShowInterstitialAd();
            InterstitialAdCount = 0;
        }

        // Re-enables the enemy passed in by DefeatGame, so a continue replays the stage with it
        // present.
        enemy.SetActive(true);
    }

    /// <summary>
    /// Shows the boss panel for 1.2 s, plays the boss sound, waits 0.8 s and returns to the game
    /// panel, 2 s in total. SetMenu skips the click sound for BOSS and GAME.
    /// </summary>
    IEnumerator BossDirection()
    {
        SetMenu(BOSS);
        yield return new WaitForSeconds(1.2f);
        transformAS.PlayOneShot(Sound[BOSS_START]);
        yield return new WaitForSeconds(0.8f);
        SetMenu(GAME);

    }

    IEnumerator SetGameMap()
    {
        // Camera settings per chapter. For example, stage 45 is chapter 2, giving field of view
        // 100 and playerPos[2]. Chapter 0 never reaches here from SetNextStage, so its 0 is not
        // applied.
        int nChapter = nStage / 20;
        float fMaxCameraView = 0;
        switch (nChapter)
        {
            case 0:
                break;
            case 1:
                fMaxCameraView = 90;
                break;
            case 2:
                fMaxCameraView = 100;
                break;
            case 3:
                fMaxCameraView = 100;
                break;
        }
        MainCamera.transform.SetParent(Camera.transform);
        MainCamera.transform.localPosition = cameraPos;
        Player.transform.localPosition = playerPos[nChapter];
        MainCamera.fieldOfView = fMaxCameraView;

        yield return null;
    }

    /// <summary>
    /// Builds the stage nStage points at. It shrinks the label (except on stage 0), clears every
    /// stage, waits 2 s mid-run, adjusts the camera for chapters 1–3, activates the stage and its
    /// enemy or a random boss, resets the effects and weapon pose, and finally re-enables shooting.
    /// </summary>
    IEnumerator SetNextStage()
    {
        if (nStage != 0)
        {
            yield return StartCoroutine(ChangeScaleStageUI());
        }

        DisableStageAll();

        // The 2 s pause applies between stages of a running game. After a defeat the flag is
        // false, so a continue starts immediately.
        if (isGameStart == true)
        {
            yield return new WaitForSeconds(2f);
        }

        int Chapter = nStage / 20;
        if (Chapter > 0)
        {
            yield return StartCoroutine(SetGameMap());
        }

        Stage[nStage].SetActive(true);

        // Boss stages are those where nStage + 1 is a multiple of 10: 9, 19, 29, 39, 49 and 59.
        // For example, stage 29 is chapter 1 and places one of the 10 bosses, picked at random, at
        // bossPos[1].
        if ((nStage + 1) % 10 == 0)
        {
            int nBoss = Random.Range(0, 10);
            yield return StartCoroutine(BossDirection());
            Target.SetActive(false);
            Boss[nBoss].transform.localPosition = bossPos[Chapter];
            Bosses.SetActive(true);
            Boss[nBoss].SetActive(true);
            Enemy[nStage].SetActive(true);
            EffBossGrade[nBoss].transform.localPosition = bossPos[Chapter];
            EffBossGrade[nBoss].SetActive(true);
        }
        else
        {
            Enemy[nStage].SetActive(true);
            // Normal stages move the shared Target to this stage's offset and hide every boss-hit
            // effect left from an earlier boss.
            Target.transform.localPosition = targetPos[nStage];
            Target.SetActive(true);
            Bosses.SetActive(false);
            for (ii = 0; ii < EffBossHit.Length; ii++)
            {
                EffBossHit[ii].SetActive(false);
            }
        }

        // Restores the label that ChangeScaleStageUI shrank; SettingGameUI then writes the new
        // stage number.
        txStage.transform.localScale = Vector3.one;
        SettingGameUI();

        EffHit.SetActive(false);
        for (ii = 0; ii < EffEnemyHit.Length; ii++)
        {
            EffEnemyHit[ii].SetActive(false);
        }
        EffTeleportHit.SetActive(false);
        EffCubeHit.SetActive(false);
        EffBigCubeHit.SetActive(false);
        EffClear.SetActive(false);
        // Disabling and rebinding the animator puts the weapon back in its rest pose until
        // EventShoot enables it for the next shot.
        playerAnimator.enabled = false;
        playerAnimator.Rebind();
        btnBack.gameObject.SetActive(false);
        btnShoot.gameObject.SetActive(true);
        isGameStart = true;
    }

    /// <summary>
    /// Refreshes the best stage on the title, the current stage in game, and the cube counter.
    /// Callers use it after any of these change.
    /// </summary>
    public void SettingGameUI()
    {
        txClearStage.text = "STAGE " + nFinalStage.ToString();
        txStage.text = "STAGE " + nStage.ToString();
        txCube.text = nCube.ToString();
    }

    /// <summary>
    /// Sound and recoil play on every press, but a bullet spawns only while nBulletCount is above
    /// 0. The shoot button is hidden after the press until SetNextStage or StartBonusGame shows it
    /// again.
    /// </summary>
    void EventShoot()
    {
        // Source volume scales every later PlayOneShot on this AudioSource, including the UI
        // sounds.
        transformAS.volume = 0.2f;
        transformAS.PlayOneShot(Sound[SHOT]);
        playerAnimator.enabled = true;
        playerAnimator.CrossFade("Shoot", 0.1f);
        if (nBulletCount > 0)
        {
            TempBullet = Instantiate(prefBullet[nLastSelectGunGrade, nLastSelectGunNumber], shootPoint.transform.position, 
                prefBullet[nLastSelectGunGrade, nLastSelectGunNumber].transform.rotation);
            nBulletCount--;
            // On the final stage the camera starts following the bullet, and the stage label is
            // hidden until a clear or defeat restores it.
            if (nStage >= LAST_STAGE) // 60
            {
                isClearShoot = true;
                txStage.gameObject.SetActive(false);
            }
        }
        if (isBonusGame == true)
        {
            BonusCamera.SetActive(true);
            MainCamera.gameObject.SetActive(false);
        }
        btnShoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides all six panels and shows panel n, so n must be 0 to 5. The click sound is skipped for
    /// BOSS and GAME, the transitions made by the stage flow.
    /// </summary>
    public void SetMenu(int n)
    {

        if (n != BOSS && n != GAME)
        {
            transformAS.PlayOneShot(Sound[BUTTON]);
        }
        for (ii = 0; ii < Menu.Length; ii++)
        {
            Menu[ii].SetActive(false);
        }
        Menu[n].SetActive(true);
    }

    /// <summary>
    /// Counts down only while the gift button is disabled, adding each frame's time to fTimer. For
    /// example, 174.6 s left shows "02:54". Once the time runs out, the button is enabled and shows
    /// "Click!".
    /// </summary>
    void GiftBoxTimeCheck()
    {
        if (btnGift.IsInteractable() == false)
        {
            if (IsGiftBoxReady())
            {
                btnGift.interactable = true;
                txTimer.text = "Click!";
            }
            else
            {
                fTimer += Time.deltaTime;
                float fLast = lastBoxOpen - fTimer;

                minute = Mathf.FloorToInt(fLast / 60f);
                second = Mathf.FloorToInt(fLast - minute * 60);

                txTimer.text = string.Format("{0:00}:{1:00}", minute, second);
            }
        }
    }

    /// <summary>
    /// Replays the current nStage with one bullet and uses up the single allowed continue. Because
    /// DefeatGame cleared isGameStart, the stage comes back without the 2 s pause.
    /// </summary>
    public void ContinueGame()
    {
        nContinueCount++;
        fLoseTimer = 0;
        nBulletCount = 1;
        SetMenu(GAME);
        SetStage();
    }

    /// <summary>
    /// Disabling the AudioSource silences every PlayOneShot on this object. The setting is not
    /// saved, so sound is back on after a restart.
    /// </summary>
    void SoundOnOff()
    {
        if (nSoundOn > 0)
        {
            nSoundOn--;
            transform.GetComponent<AudioSource>().enabled = false;
            btnSound.GetComponent<Image>().color = OffColor[1];
            imgSoundBG.color = OffColor[0];
            txSound.color = OffColor[0];
            txSoundOnOff.text = "OFF";
        }
        else
        {
            nSoundOn++;
            transform.GetComponent<AudioSource>().enabled = true;
            btnSound.GetComponent<Image>().color = OnColor[1];
            imgSoundBG.color = OnColor[0];
            txSound.color = OnColor[0];
            txSoundOnOff.text = "ON";
        }
    }

    /// <summary>
    /// Vibrates once when switched on. The setting is kept only in nVibeOn, which is public.
    /// </summary>
    void VibeOnOff()
    {
        if (nVibeOn > 0)
        {
            nVibeOn--;
            btnVibration.GetComponent<Image>().color = OffColor[1];
            imgVibeBG.color = OffColor[0];
            txVibration.color = OffColor[0];
            txVibrationOnOff.text = "OFF";
        }
        else
        {
            nVibeOn++;
            btnVibration.GetComponent<Image>().color = OnColor[1];
            imgVibeBG.color = OnColor[0];
            txVibration.color = OnColor[0];
            txVibrationOnOff.text = "ON";
            Handheld.Vibrate();
        }
    }

    /// <summary>
    /// Builds one shop page per grade from prefScroll, with 12 cells per page, and records each
    /// cell's image and button.
    /// </summary>
    void CreateScroll()
    {
        objScroll = new GameObject[5];
        scrollPos = new Vector2[objScroll.Length];
        for (ii = 0; ii < objScroll.Length; ii++)
        {
            objScroll[ii] = Instantiate(prefScroll, transform, false);
            objScroll[ii].transform.SetParent(ShopContent.transform);
            objScroll[ii].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -20);
            for (kk = 0; kk < 12; kk++)
            {
                // Copies taken per iteration so each click handler keeps its own grade and number.
                // The ii and kk fields would hold their final values by the time a button is
                // clicked.
                int nTempGrade = ii;
                int nTempNumber = kk;
                imgGun[ii, kk] = objScroll[ii].transform.Find("Layout/" + kk.ToString() + "/imgInside/imgGun").GetComponent<Image>();
                imgGun[ii, kk].sprite = spGun[ii, kk];
                imgGun[ii, kk].transform.Find("txGunName").GetComponent<Text>().text = strGunName[ii, kk];
                btnGun[ii, kk] = objScroll[ii].transform.Find("Layout/" + kk.ToString()).GetComponent<Button>();
                btnGun[nTempGrade, nTempNumber].onClick.AddListener(() => { SelectGun(nTempGrade, nTempNumber); });
            }
            // Pages after the first sit side by side, each one prefab width to the right of the
            // previous page. scrollPos keeps the negated position needed to bring each page into
            // view; page 0's entry stays at zero.
            if (ii != 0)
            {
                objScroll[ii].transform.localPosition = new Vector2(objScroll[ii - 1].transform.localPosition.x + 
                    prefScroll.GetComponent<RectTransform>().sizeDelta.x, objScroll[ii].transform.localPosition.y);
                scrollPos[ii] = -objScroll[ii].transform.localPosition;
            }
        }
    }

}
