/*
 * Runs a timed cooking contest between the player and an enemy character, round by round, and pays
 * rewards when the player wins. Start loads the round's numbers and rewards, then either shows the
 * help popup or spends an invitation and plays the intro in BeginContest, which unfreezes time.
 * During play, Update drives the enemy's automatic hits and the player's skill-gauge drain, while
 * ProcessPlayerCook handles each tap. Whichever counter reaches zero first ends the round through
 * PlayerWin or PlayerLose. Popups, the Escape key and the buttons share the static i_Loading
 * counter, which blocks input while it is above zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using ScottGarland;

/// <summary>
/// Both sides start each round from the same value, biMaxCHp. Game time is frozen (Time.timeScale
/// 0) outside active play, so every wait in the coroutines below uses real time.
/// </summary>
public class ContestMgr : MonoBehaviour
{
    protected bool bCalcCook = false;
    /// <summary>
    /// Interval in game seconds between enemy hits. Update fires ProcessEnemyCook each time
    /// fEnemyCookTick runs out, so about ten enemy hits land per second.
    /// </summary>
    private const float F_EnemyCookTime = 0.1f;
    /// <summary>
    /// Game seconds of play before the enemy's skill turns on. Once on, it stays on until the round
    /// ends or SetContestInfo resets it.
    /// </summary>
    private const float F_EnemySkillTime = 8.0f;
    /// <summary>
    /// Seconds without a tap before the player's skill gauge starts to drain.
    /// </summary>
    private const float F_SkillDecTime = 2.0f;
    /// <summary>
    /// Rate per second at which the skill gauge drains once the no-tap delay has passed, so a full
    /// gauge of 1.0 empties in 5 seconds. ProcessEnemyCook and ProcessPlayerCook also use this
    /// value as their third animation-change threshold.
    /// </summary>
    private const float F_SkillDec = 0.2f;
    /// <summary>
    /// Gauge gain per tap. 50 taps take the gauge from 0 to 1.0, the level at which the player's
    /// skill turns on.
    /// </summary>
    private const float F_SkillInc = 0.02f;
    /// <summary>
    /// Critical chance in percent for normal hits. It is compared against Random.Range(0, 100),
    /// which yields 0 to 99, so the results 0 to 9 crit: a 10% chance.
    /// </summary>
    private const int I_CrtRate = 10;
    /// <summary>
    /// Critical chance in percent while a skill is active: 40%.
    /// </summary>
    private const int I_CrtRateSk = 40;
    /// <summary>
    /// Critical multiplier. While a skill is also active the two multipliers combine, 1.3 x 1.5 =
    /// 1.95.
    /// </summary>
    private const float F_CrtPow = 1.5f;
    private const float F_CrtSkill = 1.3f;
    /// <summary>
    /// Flat amount added to every prestige reward, on top of the share of available prestige.
    /// </summary>
    private readonly BigInteger biMinimum = new BigInteger(100);


    [SerializeField, Header("Sound")]
    private AudioSource asBgm;
    [SerializeField]
    private AudioSource asSkill;
    [SerializeField]
    private AudioSource asStamp;
    [SerializeField]
    private AudioSource asStart;
    [SerializeField]
    private AudioSource asWin;
    [SerializeField]
    private AudioSource asLose;
    [SerializeField]
    private AudioSource asPopupOpen;
    [SerializeField]
    private AudioSource asPopupClose;

    [SerializeField, Header("Contest UI")]
    private UILabel lblRound;
    [SerializeField]
    private UILabel lblPlayerDialogue;
    [SerializeField]
    private GameObject goDialogue;
    [SerializeField]
    private UILabel lblDialogue;
    [SerializeField]
    private UITable tblReward;
    [SerializeField]
    private ContestRewardItem[] arConRewItem;
    [SerializeField]
    private ContestRewardItem diaConRewItem;
    [SerializeField]
    private UILabel lblEnemyCHp;
    [SerializeField]
    private UILabel lblPlayerCHp;
    [SerializeField]
    private UIProgressBar prgEnemyCHp;
    [SerializeField]
    private UIProgressBar prgPlayerCHp;
    [SerializeField]
    private UIProgressBar prgPlayerSkill;
    [SerializeField]
    private Color clrSkillEnable;
    [SerializeField]
    private Color clrSkillDisable;
    [SerializeField]
    private UIAtlas[] arAtlasCostume;
    [SerializeField]
    private GameObject goCoverLoading;
    [SerializeField]
    private UILabel lblLoading;


    [SerializeField, Header("Contest Effect")]
    private TweenPosition twpStartCoverTop;
    [SerializeField]
    private TweenPosition twpStartCoverBot;
    [SerializeField]
    private TweenScale twsStartPop;
    [SerializeField]
    private TweenRotation twrStartVS;
    [SerializeField]
    private TweenScale twsStartLbl;
    [SerializeField]
    private ParticleSystem ptcWin;
    [SerializeField]
    private UISprite sprSkillBorder;
    [SerializeField]
    private TweenScale twsSkillIcon;
    [SerializeField]
    private Transform trfSkillIcon;
    [SerializeField]
    private GameObject goPtcSkillEfc;


    [Header("Contest Help Popup")]
    public GameObject goPopupContestHelp;
    protected TweenScale twsPanelContestHelp;


    [SerializeField, Header("Contest Finish Popup")]
    private GameObject goPopupConFin;
    private TweenScale twsPopupConFin;
    [SerializeField]
    private UILabel lblPpConFinRoundTitle;
    [SerializeField]
    private UILabel lblPpConFinRoundCon;

    [SerializeField, Header("Contest Reward Popup")]
    private GameObject goPopupConRew;
    private TweenScale twsPopupConRew;
    [SerializeField]
    private UILabel lblPpConRewRoundTitle;
    [SerializeField]
    private UILabel lblPpConRewRoundCon;
    [SerializeField]
    private UITable tblPpConRewItem;
    [SerializeField]
    private ContestRewardItem[] arPpConRewItem;
    [SerializeField]
    private ContestRewardItem diaPpConRewItem;
    [SerializeField]
    private UITable tblPpConRewBtn;
    [SerializeField]
    private GameObject goPpConRewBtnNext;

    [Header("Quit Confirm")]
    public GameObject goPopupQuitConfirm;
    protected TweenScale twsPopupQuitConfirm;

    [SerializeField, Header("Contest Game")]
    private CharacterFSM charPlayerFSM;
    [SerializeField]
    private CharacterFSM charEnemyFSM;
    /// <summary>
    /// True only while a round is in play. BeginContest sets it, and PlayerWin, PlayerLose or the
    /// quit button clear it. It gates all timers and hit processing.
    /// </summary>
    private bool bContestNow;
    private int iRoundIndex;
    /// <summary>
    /// Starting value of both sides' counters for the current round, read from contestDataList.
    /// Each hit subtracts from a counter, and the bars show counter / biMaxCHp.
    /// </summary>
    private BigInteger biMaxCHp;
    private BigInteger biEnemyCHp;
    /// <summary>
    /// Enemy hit sizes. The base is biMaxCHp / 600, and SetContestInfo derives the critical, skill
    /// and skill-critical variants from it.
    /// </summary>
    private BigInteger biEnemyCAbil;
    private BigInteger biEnemyCAbilCrt;
    private BigInteger biEnemyCAbilSk;
    private BigInteger biEnemyCAbilSkCrt;
    private BigInteger biPlayerCHp;
    /// <summary>
    /// Player hit sizes. The base is 100 times the contest percent from CAbilMgr, with the same
    /// three variants as the enemy.
    /// </summary>
    private BigInteger biPlayerCAbil;
    private BigInteger biPlayerCAbilCrt;
    private BigInteger biPlayerCAbilSk;
    private BigInteger biPlayerCAbilSkCrt;
    /// <summary>
    /// Counts down to the next enemy hit. It starts each round at 0, so the first hit lands on the
    /// first frame of play.
    /// </summary>
    private float fEnemyCookTick;
    private float fEnemySkillTick = F_EnemySkillTime;
    private float fPlayerSkillDecTick = F_SkillDecTime;
    private bool bEnemySkill;
    private bool bPlayerSkill;
    /// <summary>
    /// Player skill gauge in the range 0 to 1.0, mirrored in prgPlayerSkill.
    /// </summary>
    private float fPlayerSkillPrg;
    /// <summary>
    /// These flags arm the one-time animation changes at 80%, 50% and 20% of each side's counter.
    /// SetContestInfo rearms them every round.
    /// </summary>
    private bool bEnemyPhase1 = true;
    private bool bEnemyPhase2 = true;
    private bool bEnemyPhase3 = true;
    private bool bPlayerPhase1 = true;
    private bool bPlayerPhase2 = true;
    private bool bPlayerPhase3 = true;

    [SerializeField, Header("Touch CAbil")]
    private Transform trfNGUILbl;
    [SerializeField]
    private Camera cameraNGUI;
    [SerializeField]
    private GameObject prfTouchCAbil;
    [SerializeField]
    private GameObject prfTouchCAbilCrt;
    /// <summary>
    /// Pools of floating number labels shown at tap positions: one pool for normal hits and one for
    /// criticals. Each holds iLblCreateTouchCAbil entries and is filled by CreateCAbilEfc.
    /// </summary>
    protected GameObject[] arGoTouchCAbil;
    protected GameObject[] arGoTouchCAbilCrt;
    protected GetNumerEfc[] arTouchCAbilEfc;
    protected GetNumerEfc[] arTouchCAbilEfcCrt;
    protected readonly int iLblCreateTouchCAbil = 15;


    [SerializeField, Header("Manager Component")]
    private ConnectDBMgr cmpConnectDBMgr;

    [SerializeField, Header("Language UI")]
    private UILabel lblRoundReward;
    [SerializeField]
    private UILabel lblBtnGive;
    [SerializeField]
    private UILabel lblStart;
    [SerializeField]
    private UILabel lblStart2;
    [SerializeField]
    private UILabel lblSkillHelp;
    [SerializeField]
    private UILabel lblSubTitle;
    [SerializeField]
    private UIProgressBar prgLoading;

    [SerializeField, Header("Help Popup")]
    private UILabel lblPopupContHelpTitle;
    [SerializeField]
    private UILabel lblPopupContHelpCon1;
    [SerializeField]
    private UILabel lblPopupContHelpCon2;
    [SerializeField]
    private UILabel lblPopupContHelpCon3;
    [SerializeField]
    private UILabel lblPopupContHelpCon4;
    [SerializeField]
    private UILabel lblPopupContHelpOKBtn;

    [SerializeField, Header("Exit Popup")]
    private UILabel lblPopupExitCon;
    [SerializeField]
    private UILabel lblPopupExitNoBtn;
    [SerializeField]
    private UILabel lblPopupExitYesBtn;

    [SerializeField, Header("Lose Popup")]
    private UILabel lblPopupLoseExitBtn;

    [SerializeField, Header("Win Popup")]
    private UILabel lblPopupWinExitBtn;
    [SerializeField]
    private UILabel lblPopupWinNextBtn;
  

    /// <summary>
    /// Shared input lock: the buttons and Escape do nothing while it is above zero. Each popup
    /// animation adds one while it runs and takes it back at the end. The 100 added by Awake or
    /// ReturnToGameScene marks longer blocking phases. Being static, it keeps its value across
    /// scene loads; Awake assigns rather than adds, so any leftover value is replaced.
    /// </summary>
    static int i_Loading = 0;          //로딩 상태를 나타내는 변수.

    void Awake()
    {
        //로딩 카운트를 올려 패널이 애니메이션 되는 동안 클릭할 수 없게 함. Awake에서 하는 이유는 Start 안에서 OpenPanel()가 호출되기 때문이다.
        i_Loading = 100;

        // The popup TweenScale components are cached here so the coroutines started from Start
        // already find them.
        twsPanelContestHelp = goPopupContestHelp.GetComponent<TweenScale>();
        twsPopupConFin = goPopupConFin.GetComponent<TweenScale>();
        twsPopupConRew = goPopupConRew.GetComponent<TweenScale>();
        twsPopupQuitConfirm = goPopupQuitConfirm.GetComponent<TweenScale>();

        // ReloadLanguage indexes contestDataList by iRoundIndex, which is still 0 at this point,
        // so the first round's entry has to exist.
        ReloadLanguage(false);
    }

    // Use this for initialization
    void Start()
    {
        // Both characters stay idle until BeginContest finishes the intro.
        charPlayerFSM.SetPlaying(false);
        charEnemyFSM.SetPlaying(false);

        // Every visit to the scene starts at round index 0. SetContestInfo also freezes game time,
        // which stays frozen until the end of BeginContest.
        iRoundIndex = 0;
        SetContestInfo();
        SetRewardInfo();
        CreateCAbilEfc();

        // On a first visit, marked by the contestfirst preference not being 1, the help popup
        // opens. Its appear coroutine removes the 100 added by Awake, and its close path spends
        // the invitation and starts the contest. On other visits the 100 is removed right here.
        if (PlayerPrefs.GetInt("contestfirst", 0) != 1)     //처음 컨테스트 시작
            OpenPopupContHelp();
        else
        {
            // An invitation is spent and saved before the intro starts. Without one, only the quit
            // confirmation opens, and that popup holds one count of i_Loading while it animates.
            if (TCDataMgr.subData.ContestInvitation > 0)
            {
                TCDataMgr.subData.ContestInvitation--;

                cmpConnectDBMgr.UpdateSubData(TCDataMgr.subData);
                StartCoroutine(BeginContest());
                i_Loading -= 100;
            }
            else
            {
                OpenQuitConfirmPanel();
                i_Loading -= 100;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        // While Time.timeScale is 0 (intro, results, after quitting), Time.deltaTime is 0, so none
        // of these game-time timers advance.
        if (bContestNow)
        {
            //적을 위한 타이머
            if (fEnemySkillTick > 0)
            {
                // The enemy skill switches on once, after F_EnemySkillTime seconds of play. The
                // tick is not rearmed until SetContestInfo.
                fEnemySkillTick -= Time.deltaTime;
                if (fEnemySkillTick <= 0)
                {
                    bEnemySkill = true;
                    SetEnemySkillEfc(true);
                }
            }
            // At most one enemy hit lands per frame. The tick is topped up by 0.1 rather than
            // reset, so owed hits carry over: from 0, a 0.25 s frame leaves -0.25, one hit lifts
            // it to -0.15, and the following frames keep firing until it turns positive.
            fEnemyCookTick -= Time.deltaTime;
            if (fEnemyCookTick <= 0)
            {
                fEnemyCookTick += F_EnemyCookTime;
                ProcessEnemyCook();
            }

            //플레이어 스킬 타이머
            if (fPlayerSkillDecTick > 0)
                fPlayerSkillDecTick -= Time.deltaTime;
            if (fPlayerSkillDecTick <= 0)
            {
                if (fPlayerSkillPrg > 0)
                {
                    // The first frame of draining drops a full gauge below 1.0, so the
                    // CheckPlayerSkill call below switches the skill off at once.
                    fPlayerSkillPrg -= F_SkillDec * Time.deltaTime;
                    if (fPlayerSkillPrg < 0)
                        fPlayerSkillPrg = 0;
                    prgPlayerSkill.value = fPlayerSkillPrg;
                }
                CheckPlayerSkill();
            }
        }

        //입력이 잠겨 있으면 아무것도 하지 않음.
        if (i_Loading > 0)
            return;

        // Escape acts on the first open popup in this order. The reward and defeat popups leave
        // for GameScene, the quit confirmation is closed, and the help popup is confirmed. With no
        // popup open, Escape opens the quit confirmation. Each handler also checks i_Loading
        // itself.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (goPopupConRew.activeSelf)
                BtnConRewStopPressed();
            else if (goPopupConFin.activeSelf)
                BtnConFinStopPressed();
            else if (goPopupQuitConfirm.activeSelf)
                BtnQuitConfirmNoPressed();
            else if (goPopupContestHelp.activeSelf)
                BtnContHelpOKPressed();
            else
                OpenQuitConfirmPanel();
        }
    }

    public void ReloadLanguage(bool bdetail)
    {
        // Fills every fixed label from LocalizationText. The reward caption depends on whether the
        // current round was already cleared, and the round label shows iRoundIndex + 1, so index 0
        // reads as round 1.
        lblPopupContHelpTitle.text = LocalizationText.GetText("contest_rule");
        lblPopupContHelpCon1.text = LocalizationText.GetText("contest_rulemsg1");
        lblPopupContHelpCon2.text = LocalizationText.GetText("contest_rulemsg2");
        lblPopupContHelpCon3.text = LocalizationText.GetText("contest_rulemsg3");
        lblPopupContHelpCon4.text = LocalizationText.GetText("contest_rulemsg4");
        lblPopupContHelpOKBtn.text = LocalizationText.GetText("all_ok");
        lblPopupExitCon.text = LocalizationText.GetText("exit_msg");
        lblPopupExitNoBtn.text = LocalizationText.GetText("all_no");
        lblPopupExitYesBtn.text = LocalizationText.GetText("all_yes");
        lblPopupLoseExitBtn.text = LocalizationText.GetText("all_exit");
        lblPopupWinExitBtn.text = LocalizationText.GetText("all_exit");
        lblPopupWinNextBtn.text = LocalizationText.GetText("contest_nextround");

        lblRoundReward.text = Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].BClear ? LocalizationText.GetText("all_rewcont") : LocalizationText.GetText("all_rewfirst");
        lblBtnGive.text = LocalizationText.GetText("all_boss_give");
        lblStart.text = LocalizationText.GetText("contest_start");
        lblStart2.text = LocalizationText.GetText("contest_start");
        lblSkillHelp.text = LocalizationText.GetText("contest_skillhelp");
        lblLoading.text = LocalizationText.GetText("msg_loading");
        lblSubTitle.text = LocalizationText.GetText("tapchef_subtitle");
        lblRound.text = string.Format(LocalizationText.GetText("all_contestround"), iRoundIndex + 1);
    }

    void CreateCAbilEfc()
    {
        // Builds both label pools up front, 15 normal and 15 critical labels. Each is parented
        // under trfNGUILbl with unit scale and left inactive until ShowTouchCAbilEfc takes it.
        arGoTouchCAbil = new GameObject[iLblCreateTouchCAbil];
        arTouchCAbilEfc = new GetNumerEfc[iLblCreateTouchCAbil];
        arGoTouchCAbilCrt = new GameObject[iLblCreateTouchCAbil];
        arTouchCAbilEfcCrt = new GetNumerEfc[iLblCreateTouchCAbil];

        for (int i = 0; i < iLblCreateTouchCAbil; i++)
        {
            arGoTouchCAbil[i] = Instantiate(prfTouchCAbil);
            arTouchCAbilEfc[i] = arGoTouchCAbil[i].GetComponent<GetNumerEfc>();
            arGoTouchCAbil[i].transform.SetParent(trfNGUILbl);
            // The scale is reset after SetParent because reparenting keeps the world scale, which
            // would otherwise leave the label scaled relative to its new parent.
            arGoTouchCAbil[i].transform.localScale = Vector3.one;
            arGoTouchCAbil[i].SetActive(false);

            arGoTouchCAbilCrt[i] = Instantiate(prfTouchCAbilCrt);
			arTouchCAbilEfcCrt[i] = arGoTouchCAbilCrt[i].GetComponent<GetNumerEfc> ();
            arGoTouchCAbilCrt[i].transform.SetParent(trfNGUILbl);
            arGoTouchCAbilCrt[i].transform.localScale = Vector3.one;
            arGoTouchCAbilCrt[i].SetActive(false);
        }
    }

    //넘겨받은 터치 좌표의 Vector3값에 터치수치를 보여줌
    public void ShowTouchCAbilEfc(Vector3 v3touchpos, string strcabil, bool bcritical)
    {
        // Uses the first inactive label in the matching pool; if all 15 are active, this hit's
        // number is not shown. The touch position is converted to world space through the NGUI
        // camera, flattened to z = 0, and passed with the fixed target (0, 196, 0) to the label's
        // effect.
        if (bcritical)
        {
            for (int i = 0; i < iLblCreateTouchCAbil; i++)
            {
                //리스트에 해당하는 인덱스 객체가 활성화 되있지않으면 exp를 띄우고 리턴 참
                if (!arGoTouchCAbilCrt[i].activeSelf)
                {
                    Vector3 v3 = cameraNGUI.ScreenToWorldPoint(v3touchpos);
                    v3.z = 0;
                    Vector3 v3GoTarget = new Vector3(0f, 196f, 0);
                    arGoTouchCAbilCrt[i].SetActive(true);
                    arTouchCAbilEfcCrt[i].ShowItemAndSetText(v3, v3GoTarget, strcabil);
                    return;
                }
            }
        }
        else
        {
            for (int i = 0; i < iLblCreateTouchCAbil; i++)
            {
                //리스트에 해당하는 인덱스 객체가 활성화 되있지않으면 exp를 띄우고 리턴 참
                if (!arGoTouchCAbil[i].activeSelf)
                {
                    Vector3 v3 = cameraNGUI.ScreenToWorldPoint(v3touchpos);
                    v3.z = 0;
                    Vector3 v3GoTarget = new Vector3(0f, 196f, 0);
                    arGoTouchCAbil[i].SetActive(true);
                    arTouchCAbilEfc[i].ShowItemAndSetText(v3, v3GoTarget, strcabil);
                    return;
                }
            }
        }
    }

    void SetContestInfo()
    {
        // Resets everything for the round at iRoundIndex: freezes time, fills the texts, sets both
        // counters to the round's CHp and derives the hit sizes. It also clears the timers, skill
        // state and phase flags, and dresses the enemy in the round's costume.
        bContestNow = false;
        twsStartPop.gameObject.SetActive(false);
        // Time stays at 0 until BeginContest's intro ends, which also keeps Update's timers and
        // ProcessPlayerCook idle.
        Time.timeScale = 0;

        //컨테스트 기본 정보 셋팅
        lblRound.text = string.Format(LocalizationText.GetText("all_contestround"), iRoundIndex + 1);
        lblPlayerDialogue.text = LocalizationText.GetText(Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].PlayerDialog);
        //적 Dialogue는 둘 중 랜덤하게 나옴
        lblDialogue.text = Random.Range(0, 2) == 1 ? LocalizationText.GetText(Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].EnemyDialog1) : LocalizationText.GetText(Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].EnemyDialog2);

        biMaxCHp = Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].CHp;
        biEnemyCHp = biMaxCHp;
        biPlayerCHp = biMaxCHp;
        lblEnemyCHp.text = biMaxCHp.ToStringFormat();
        lblPlayerCHp.text = biMaxCHp.ToStringFormat();
        prgEnemyCHp.value = 1f;
        prgPlayerCHp.value = 1f;
        // Worked example with CHp 6000: the enemy's base hit is 10, its critical about 15, skill
        // about 13 and skill critical about 19. At ten hits per second, 600 base hits, about 60
        // seconds, would empty its counter without skill or crits.
        biEnemyCAbil = biMaxCHp / (BigInteger)600;
        biEnemyCAbilCrt = BigInteger.MultiplyFloat(biEnemyCAbil, F_CrtPow);
        biEnemyCAbilSk = BigInteger.MultiplyFloat(biEnemyCAbil, F_CrtSkill);
        biEnemyCAbilSkCrt = BigInteger.MultiplyFloat(biEnemyCAbil, F_CrtSkill * F_CrtPow);

        // With a contest percent of 2.5, the player's base hit is 250 per tap, the critical 375,
        // the skill hit 325 and the skill critical about 488.
        biPlayerCAbil = BigInteger.MultiplyFloat(new BigInteger("100"), Singleton<CAbilMgr>.Instance.GetTotalContestPercent());
        biPlayerCAbilCrt = BigInteger.MultiplyFloat(biPlayerCAbil, F_CrtPow);
        biPlayerCAbilSk = BigInteger.MultiplyFloat(biPlayerCAbil, F_CrtSkill);
        biPlayerCAbilSkCrt = BigInteger.MultiplyFloat(biPlayerCAbil, F_CrtSkill * F_CrtPow);

        // A zero tick makes the first enemy hit land on the first frame of play.
        fEnemyCookTick = 0;
        fEnemySkillTick = F_EnemySkillTime;
        fPlayerSkillDecTick = F_SkillDecTime;
        fPlayerSkillPrg = 0;
        prgPlayerSkill.value = 0;
        bEnemySkill = false;
        bPlayerSkill = false;
        SetEnemySkillEfc(false);
        SetPlayerSkillEfc(false);

        // Rearm the one-time animation changes and pick a fresh random cooking animation for each
        // side.
        bEnemyPhase1 = true;
        bEnemyPhase2 = true;
        bEnemyPhase3 = true;
        bPlayerPhase1 = true;
        bPlayerPhase2 = true;
        bPlayerPhase3 = true;
        ChangeEnemyAnim();
        ChangePlayerAnim();

        // Slots 0 to 5 are costume parts looked up in customPDataWList by slot, and slot 6 is a
        // skin index into skinDataList. NumToIndex turns each stored number into a list index and
        // falls back to 0 when none matches.
        int[] aiCostume = new int[7];
        aiCostume[0] = NumToIndex(0, Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].Hair);
        aiCostume[1] = NumToIndex(1, Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].Eyes);
        aiCostume[2] = NumToIndex(2, Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].Mouth);
        aiCostume[3] = NumToIndex(3, Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].Body);
        aiCostume[4] = NumToIndex(4, Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].Acc);
        aiCostume[5] = NumToIndex(5, Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].Tools);
        aiCostume[6] = NumToIndex(6, Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].SkinColor);
        // Only the six part slots become module paths. The skin slot is applied separately as skin
        // and shadow colours.
        string[] strPath = new string[6];
        for (int i = 0; i < 6; i++)
            strPath[i] = Singleton<StringCombineMgr>.Instance.CombineModulePath(i, Singleton<TCDataMgr>.Instance.customPDataWList[i][aiCostume[i]].Path);

        charEnemyFSM.SetModuleAll(strPath);
        charEnemyFSM.ChangeSkinColor(Singleton<TCDataMgr>.Instance.skinDataList[aiCostume[6]].SkinColor, Singleton<TCDataMgr>.Instance.skinDataList[aiCostume[6]].ShadowColor);
    }

    void SetRewardInfo()
    {
        // Shows the round's rewards in both the on-screen list and the reward popup, keeping each
        // pair of items in step. A cleared round shows repeat rewards, of which only type 6 gets a
        // prestige amount; the third item and diamonds are hidden. An uncleared round shows
        // first-clear rewards, where type 11 gets a costume or skin preview, plus diamonds if
        // RewDia is positive. A negative type hides its slot.
        if (Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].BClear)
        {
            lblRoundReward.text = LocalizationText.GetText("all_rewcont");

            //첫번째 보상 셋팅
            if (Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RptType1 >= 0)
            {
                arConRewItem[0].gameObject.SetActive(true);
                arPpConRewItem[0].gameObject.SetActive(true);

                if (Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RptType1 == 6)       //프레스티지 셋팅
                {
                    // Prestige reward = biMinimum + available prestige at CookLevelMax x (RptCnt1
                    // / 1000 + 0.00001). With RptCnt1 = 50 and 20000 available, that is 100 +
                    // 20000 x 0.05001, about 1100. GetReward pays with the same formula, so the
                    // two places have to stay in step.
                    float fPrestigePrg = Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RptCnt1 / 1000.0f + 0.00001f;
                    BigInteger biPrestige = biMinimum + BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.GetAvailablePrestige((ulong)TCDataMgr.playData.CookLevelMax, 0), fPrestigePrg);
                    arConRewItem[0].SetItemPrs(biPrestige.ToStringFormat());
                    arPpConRewItem[0].SetItemPrs(biPrestige.ToStringFormat());
                }
            }
            else
            {
                arConRewItem[0].gameObject.SetActive(false);
                arPpConRewItem[0].gameObject.SetActive(false);
            }

            //두번째 보상 셋팅
            if (Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RptType2 >= 0)
            {
                arConRewItem[1].gameObject.SetActive(true);
                arPpConRewItem[1].gameObject.SetActive(true);

                if (Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RptType2 == 6)       //프레스티지 셋팅
                {
                    float fPrestigePrg = Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RptCnt2 / 1000.0f + 0.00001f;
                    BigInteger biPrestige = biMinimum + BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.GetAvailablePrestige((ulong)TCDataMgr.playData.CookLevelMax, 0), fPrestigePrg);
                    arConRewItem[1].SetItemPrs(biPrestige.ToStringFormat());
                    arPpConRewItem[1].SetItemPrs(biPrestige.ToStringFormat());
                }
            }
            else
            {
                arConRewItem[1].gameObject.SetActive(false);
                arPpConRewItem[1].gameObject.SetActive(false);
            }

            //세번째 보상 셋팅
            arConRewItem[2].gameObject.SetActive(false);
            arPpConRewItem[2].gameObject.SetActive(false);
            diaConRewItem.gameObject.SetActive(false);
            diaPpConRewItem.gameObject.SetActive(false);
        }
        else
        {
            lblRoundReward.text = LocalizationText.GetText("all_rewfirst");

            //첫번째 보상 셋팅
            if (Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RewType1 >= 0)
            {
                arConRewItem[0].gameObject.SetActive(true);
                arPpConRewItem[0].gameObject.SetActive(true);

                if (Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RewType1 == 11)       //치장도구 보상 셋팅
                {
                    int iCostType = Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].SubType1;
                    int iCostIndex = NumToIndex(iCostType, Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RewNum1);
                    // Sub-type 6 is a skin, shown by its colours. Other sub-types within
                    // arAtlasCostume's range use that atlas and the part's sprite path. Any other
                    // value leaves the item as it was.
                    if (iCostType == 6)
                    {
                        arConRewItem[0].SetItemInfo(Singleton<TCDataMgr>.Instance.skinDataList[iCostIndex].SkinColor, Singleton<TCDataMgr>.Instance.skinDataList[iCostIndex].ShadowColor);
                        arPpConRewItem[0].SetItemInfo(Singleton<TCDataMgr>.Instance.skinDataList[iCostIndex].SkinColor, Singleton<TCDataMgr>.Instance.skinDataList[iCostIndex].ShadowColor);
                    }
                    else if (iCostType >= 0 && iCostType < arAtlasCostume.Length)
                    {
                        arConRewItem[0].SetItemInfo(arAtlasCostume[iCostType], Singleton<TCDataMgr>.Instance.customPDataWList[iCostType][iCostIndex].Path);
                        arPpConRewItem[0].SetItemInfo(arAtlasCostume[iCostType], Singleton<TCDataMgr>.Instance.customPDataWList[iCostType][iCostIndex].Path);
                    }
                }
            }
            else
            {
                arConRewItem[0].gameObject.SetActive(false);
                arPpConRewItem[0].gameObject.SetActive(false);
            }

            //두번째 보상 셋팅
            if (Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RewType2 >= 0)
            {
                arConRewItem[1].gameObject.SetActive(true);
                arPpConRewItem[1].gameObject.SetActive(true);

                if (Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RewType2 == 11)       //치장도구 보상 셋팅
                {
                    int iCostType = Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].SubType2;
                    int iCostIndex = NumToIndex(iCostType, Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RewNum2);
                    if (iCostType == 6)
                    {
                        arConRewItem[1].SetItemInfo(Singleton<TCDataMgr>.Instance.skinDataList[iCostIndex].SkinColor, Singleton<TCDataMgr>.Instance.skinDataList[iCostIndex].ShadowColor);
                        arPpConRewItem[1].SetItemInfo(Singleton<TCDataMgr>.Instance.skinDataList[iCostIndex].SkinColor, Singleton<TCDataMgr>.Instance.skinDataList[iCostIndex].ShadowColor);
                    }
                    else if (iCostType >= 0 && iCostType < arAtlasCostume.Length)
                    {
                        arConRewItem[1].SetItemInfo(arAtlasCostume[iCostType], Singleton<TCDataMgr>.Instance.customPDataWList[iCostType][iCostIndex].Path);
                        arPpConRewItem[1].SetItemInfo(arAtlasCostume[iCostType], Singleton<TCDataMgr>.Instance.customPDataWList[iCostType][iCostIndex].Path);
                    }
                }
            }
            else
            {
                arConRewItem[1].gameObject.SetActive(false);
                arPpConRewItem[1].gameObject.SetActive(false);
            }

            //세번째 보상 셋팅
            if (Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RewType3 >= 0)
            {
                arConRewItem[2].gameObject.SetActive(true);
                arPpConRewItem[2].gameObject.SetActive(true);

                if (Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RewType3 == 11)       //치장도구 보상 셋팅
                {
                    int iCostType = Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].SubType3;
                    int iCostIndex = NumToIndex(iCostType, Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RewNum3);
                    if (iCostType == 6)
                    {
                        arConRewItem[2].SetItemInfo(Singleton<TCDataMgr>.Instance.skinDataList[iCostIndex].SkinColor, Singleton<TCDataMgr>.Instance.skinDataList[iCostIndex].ShadowColor);
                        arPpConRewItem[2].SetItemInfo(Singleton<TCDataMgr>.Instance.skinDataList[iCostIndex].SkinColor, Singleton<TCDataMgr>.Instance.skinDataList[iCostIndex].ShadowColor);
                    }
                    else if (iCostType >= 0 && iCostType < arAtlasCostume.Length)
                    {
                        arConRewItem[2].SetItemInfo(arAtlasCostume[iCostType], Singleton<TCDataMgr>.Instance.customPDataWList[iCostType][iCostIndex].Path);
                        arPpConRewItem[2].SetItemInfo(arAtlasCostume[iCostType], Singleton<TCDataMgr>.Instance.customPDataWList[iCostType][iCostIndex].Path);
                    }
                }
            }
            else
            {
                arConRewItem[2].gameObject.SetActive(false);
                arPpConRewItem[2].gameObject.SetActive(false);
            }

            //다이아 보상 셋팅
            if (Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RewDia > 0)
            {
                diaConRewItem.gameObject.SetActive(true);
                diaPpConRewItem.gameObject.SetActive(true);
                diaConRewItem.SetItemDia(Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RewDia);
                diaPpConRewItem.SetItemDia(Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RewDia);
            }
            else
            {
                diaConRewItem.gameObject.SetActive(false);
                diaPpConRewItem.gameObject.SetActive(false);
            }
        }

        // Both NGUI tables are flagged to lay out again because item visibility just changed.
        tblReward.repositionNow = true;
        tblPpConRewItem.repositionNow = true;
    }

    IEnumerator BeginContest()
    {
        // Plays the intro with real-time waits, since game time is frozen until the end: cover
        // slides, the pop-in with a stamp sound, the VS rotation, the start sound and the start
        // label. Only then does the round go live and time run at 1. The dialogue bubble shows for
        // 2 real seconds, and the start label hides after 1.
        twpStartCoverTop.ResetToBeginning();
        twpStartCoverBot.ResetToBeginning();
        twpStartCoverTop.PlayForward();
        twpStartCoverBot.PlayForward();
        // Each wait is taken from the tween's own delay and duration, so retiming a tween in the
        // inspector retimes this sequence.
        yield return new WaitForSecondsRealtime(twpStartCoverTop.delay);

        twsStartPop.gameObject.SetActive(true);
        twsStartPop.ResetToBeginning();
        twrStartVS.ResetToBeginning();
        twsStartPop.PlayForward();
        yield return new WaitForSecondsRealtime(twsStartPop.delay);

        asStamp.Play();
        yield return new WaitForSecondsRealtime(twsStartPop.duration);
        twrStartVS.PlayForward();
        yield return new WaitForSecondsRealtime(twrStartVS.delay + twrStartVS.duration);
        twsStartPop.gameObject.SetActive(false);
        asStart.Play();

        yield return new WaitForSecondsRealtime(3.0f * 0.1f);      //최소한 10프레임 이상의 딜레이 간격을 둬야 아래 구문이 먹힘.
        twsStartLbl.gameObject.SetActive(true);
        twsStartLbl.ResetToBeginning();
        twsStartLbl.PlayForward();
        yield return new WaitForSecondsRealtime(twsStartLbl.delay + twsStartLbl.duration);

        // From here on, Update's timers run and taps count.
        bContestNow = true;
        charPlayerFSM.SetPlaying(true);
        charEnemyFSM.SetPlaying(true);
        Time.timeScale = 1.0f;
        goDialogue.SetActive(true);
        yield return new WaitForSecondsRealtime(1.0f);
        twsStartLbl.gameObject.SetActive(false);
        yield return new WaitForSecondsRealtime(1.0f);
        goDialogue.SetActive(false);
    }

    void SetEnemySkillEfc(bool bskill)
    {
        // The enemy's skill shows only as the burning state on its character.
        if (bskill)
        {
            //폭발하는 효과를 준다.
            charEnemyFSM.SetBurning(true);
        }
        else
        {
            charEnemyFSM.SetBurning(false);
        }
    }

    void SetPlayerSkillEfc(bool bskill)
    {
        // Switching on turns on burning, the border colour, the particles, the icon pulse and the
        // sound. Switching off stops the pulse by disabling its tween and restores the icon's unit
        // scale.
        if (bskill)
        {
            //폭발하는 효과와 소리를 준다.
            charPlayerFSM.SetBurning(true);
            sprSkillBorder.color = clrSkillEnable;
            goPtcSkillEfc.SetActive(true);
            twsSkillIcon.ResetToBeginning();
            twsSkillIcon.PlayForward();
            asSkill.Play();
        }
        else
        {
            charPlayerFSM.SetBurning(false);
            goPtcSkillEfc.SetActive(false);
            sprSkillBorder.color = clrSkillDisable;
            twsSkillIcon.enabled = false;
            trfSkillIcon.localScale = Vector3.one;
        }
    }

    void CheckPlayerSkill()
    {
        // Keeps bPlayerSkill in step with the gauge: on at 1.0 or more, off as soon as it drops
        // below. The matching effect runs only on a change, so the sound and tween do not restart
        // every frame.
        if (bPlayerSkill && fPlayerSkillPrg < 1.0f)
        {
            bPlayerSkill = false;
            SetPlayerSkillEfc(false);
        }
        if (!bPlayerSkill && fPlayerSkillPrg >= 1.0f)
        {
            bPlayerSkill = true;
            SetPlayerSkillEfc(true);
        }
    }

    void ChangeEnemyAnim()
    {
        // Picks one of three cooking animations with equal chance. Random.Range(0, 3) yields 0, 1
        // or 2, so the default branch is not reached.
        switch (Random.Range(0, 3))
        {
            case 0:
                charEnemyFSM.ChangeState(CharacterFSM.eFoodCookState.vegetable);
                break;
            case 1:
                charEnemyFSM.ChangeState(CharacterFSM.eFoodCookState.meat);
                break;
            case 2:
                charEnemyFSM.ChangeState(CharacterFSM.eFoodCookState.fish);
                break;
            default:
                charEnemyFSM.ChangeState(CharacterFSM.eFoodCookState.vegetable);
                break;
        }
    }

    void ChangePlayerAnim()
    {
        // Same random choice as ChangeEnemyAnim, applied to the player's character.
        switch (Random.Range(0, 3))
        {
            case 0:
                charPlayerFSM.ChangeState(CharacterFSM.eFoodCookState.vegetable);
                break;
            case 1:
                charPlayerFSM.ChangeState(CharacterFSM.eFoodCookState.meat);
                break;
            case 2:
                charPlayerFSM.ChangeState(CharacterFSM.eFoodCookState.fish);
                break;
            default:
                charPlayerFSM.ChangeState(CharacterFSM.eFoodCookState.vegetable);
                break;
        }
    }

    void ProcessEnemyCook()
    {
        // Applies one enemy hit: a 10% critical chance normally, 40% while the enemy skill is on.
        // The counter is clamped at zero, the label and bar are updated, and a counter reaching
        // zero ends the round as a player loss. The guards stop a finished counter from taking
        // further hits.
        if (!bContestNow)
            return;

        if (biEnemyCHp.IsZero)
            return;

        if (biEnemyCHp.IsNegative)
            return;

        charEnemyFSM.AccelAnimation();

        if (bEnemySkill)
        {
            if (Random.Range(0, 100) < I_CrtRateSk)
                biEnemyCHp -= biEnemyCAbilSkCrt;
            else
                biEnemyCHp -= biEnemyCAbilSk;
        }
        else
        {
            if (Random.Range(0, 100) < I_CrtRate)
                biEnemyCHp -= biEnemyCAbilCrt;
            else
                biEnemyCHp -= biEnemyCAbil;
        }

        // Clamping keeps the label from showing a negative value and keeps the ratio at 0.
        if (biEnemyCHp.IsNegative)
            biEnemyCHp = (BigInteger)0;
        float fRatio = 1.0f;
        fRatio = BigInteger.DivideToFloat(biEnemyCHp, biMaxCHp);
        lblEnemyCHp.text = string.Format("{0} / {1}", biEnemyCHp.ToStringFormat(), biMaxCHp.ToStringFormat());
        prgEnemyCHp.value = fRatio;

        // PlayerLose clears bContestNow on its first step, so later calls stop at the first guard.
        if (biEnemyCHp.IsZero)
            StartCoroutine(PlayerLose());

        // With CHp 6000, the enemy's animation changes under 4800, under 3000 and under 1200. One
        // hit that crosses several thresholds fires each of them.
        if (bEnemyPhase1 && fRatio < 0.8f)
        {
            bEnemyPhase1 = false;
            ChangeEnemyAnim();
        }
        if (bEnemyPhase2 && fRatio < 0.5f)
        {
            bEnemyPhase2 = false;
            ChangeEnemyAnim();
        }
        if (bEnemyPhase3 && fRatio < F_SkillDec)
        {
            bEnemyPhase3 = false;
            ChangeEnemyAnim();
        }
    }

    //v3touchpos 필수
    public void ProcessPlayerCook(Vector3 v3touchpos)
    {        
        // Handles one tap, and only while a round is live and time is running, which also ignores
        // taps during the intro and results. It resets the drain delay, adds to the gauge up to
        // 1.0 and picks the hit size by skill and critical roll. It then shows the hit at the
        // touch point and subtracts it from the player's counter; reaching zero wins the round.
        if (!bContestNow || Time.timeScale <= 0f)
            return;

        if (biPlayerCHp.IsZero)
            return;

        if (biPlayerCHp.IsNegative)
            return;

        // Every tap restarts the 2-second wait before the gauge drains.
        fPlayerSkillDecTick = F_SkillDecTime;
        fPlayerSkillPrg += F_SkillInc;
        if (fPlayerSkillPrg > 1.0f)
            fPlayerSkillPrg = 1.0f;
        prgPlayerSkill.value = fPlayerSkillPrg;
        // The skill state is updated before the hit is chosen, so the tap that fills the gauge
        // already hits at skill strength.
        CheckPlayerSkill();

        charPlayerFSM.AccelAnimation();

        //조건에 따른 플레이어 데미지 계산
        bool bCrit = false;
        BigInteger bitouchCAbil = null;
        if (bPlayerSkill)
        {
            bCrit = Random.Range(0, 100) < I_CrtRateSk;

            if(bCrit)
                bitouchCAbil = biPlayerCAbilSkCrt;
            else
                bitouchCAbil = biPlayerCAbilSk;
        }
        else
        {
            bCrit = Random.Range(0, 100) < I_CrtRate;

            if (bCrit)
                bitouchCAbil = biPlayerCAbilCrt;
            else
                bitouchCAbil = biPlayerCAbil;
        }
        // A zero fallback ensures the label and the subtraction always have a value.
        if (bitouchCAbil == null)
            bitouchCAbil = new BigInteger(0);
        //터치 좌표와 크리티컬 확률에 따른 수치 출력
        ShowTouchCAbilEfc(v3touchpos, bitouchCAbil.ToStringFormat(), bCrit);

        // The counter is clamped at zero like the enemy's. Later taps stop at the IsZero check,
        // and PlayerWin's own guard keeps it from running twice.
        biPlayerCHp -= bitouchCAbil;
        if (biPlayerCHp.IsNegative)
            biPlayerCHp = (BigInteger)0;
        float fRatio = 1.0f;
        fRatio = BigInteger.DivideToFloat(biPlayerCHp, biMaxCHp);
        lblPlayerCHp.text = string.Format("{0} / {1}", biPlayerCHp.ToStringFormat(), biMaxCHp.ToStringFormat());
        prgPlayerCHp.value = fRatio;

        if (biPlayerCHp.IsZero)
            StartCoroutine(PlayerWin());

        // Same 80%, 50% and 20% thresholds as the enemy, each changing the player's animation
        // once.
        if (bPlayerPhase1 && fRatio < 0.8f)
        {
            bPlayerPhase1 = false;
            ChangePlayerAnim();
        }
        if (bPlayerPhase2 && fRatio < 0.5f)
        {
            bPlayerPhase2 = false;
            ChangePlayerAnim();
        }
        if (bPlayerPhase3 && fRatio < F_SkillDec)
        {
            bPlayerPhase3 = false;
            ChangePlayerAnim();
        }
    }

    IEnumerator PlayerLose()
    {
        // Ends the round as a loss, once only: the bContestNow check stops a second run. The enemy
        // plays its finish, and after 0.62 real seconds time freezes and the defeat popup opens.
        if (!bContestNow)
            yield break;
        bContestNow = false;

        asLose.Play();

        charPlayerFSM.SetPlaying(false);
        charEnemyFSM.CookFinish();
        yield return new WaitForSecondsRealtime(1.24f * 0.5f);
        charEnemyFSM.SetPlaying(false);
        Time.timeScale = 0f;

        OnPlayerLose();
    }

    IEnumerator PlayerWin()
    {
        // Ends the round as a win, once only. The player plays its finish three times, 0.62 real
        // seconds apart. Then time freezes, GetReward pays the rewards, and the reward popup
        // opens.
        if (!bContestNow)
            yield break;
        bContestNow = false;

        asWin.Play();
        ptcWin.Play();

        charEnemyFSM.SetPlaying(false);
        charPlayerFSM.CookFinish();
        yield return new WaitForSecondsRealtime(1.24f * 0.5f);
        charPlayerFSM.CookFinish();
        yield return new WaitForSecondsRealtime(1.24f * 0.5f);
        charPlayerFSM.CookFinish();
        yield return new WaitForSecondsRealtime(1.24f * 0.5f);
        charPlayerFSM.SetPlaying(false);
        yield return new WaitForSecondsRealtime(0.15f);
        Time.timeScale = 0f;

        GetReward();

        OnPlayerWin();
    }

    void OnPlayerLose()
    {
        // Clears both skills and their effects so nothing keeps burning behind the defeat popup.
        bEnemySkill = false;
        bPlayerSkill = false;
        SetEnemySkillEfc(false);
        SetPlayerSkillEfc(false);

        //패배 결과창 띄우기
        OpenConFinPopup();
    }

    void OnPlayerWin()
    {
        bEnemySkill = false;
        bPlayerSkill = false;
        SetEnemySkillEfc(false);
        SetPlayerSkillEfc(false);

        //승리 결과창 띄우기
        OpenConRewPopup(iRoundIndex < Singleton<TCDataMgr>.Instance.contestDataList.Count - 1);
    }

    void GetReward()
    {
        // Pays the round's rewards. A cleared round pays type-6 repeat rewards as prestige, using
        // the same formula as SetRewardInfo. An uncleared round grants type-11 costumes and
        // diamonds, marks the round cleared and saves it. Both paths then count the clear, raise
        // the best round reached, check card 17 (and card 18 on a new best), and save sub data.
        if (Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].BClear)      //반복플레이
        {
            //프레스티지 보상
            if (Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RptType1 >= 0)
            {
                if (Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RptType1 == 6)       //프레스티지
                {
                    float fPrestigePrg = Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RptCnt1 / 1000.0f + 0.00001f;
                    BigInteger biPrestige = biMinimum + BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.GetAvailablePrestige((ulong)TCDataMgr.playData.CookLevelMax, 0), fPrestigePrg);
                    Singleton<GameMoneyMgr>.Instance.AddPrestige(biPrestige);
                }
            }
            if (Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RptType2 >= 0)
            {
                if (Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RptType2 == 6)       //프레스티지
                {
                    float fPrestigePrg = Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RptCnt2 / 1000.0f + 0.00001f;
                    BigInteger biPrestige = biMinimum + BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.GetAvailablePrestige((ulong)TCDataMgr.playData.CookLevelMax, 0), fPrestigePrg);
                    Singleton<GameMoneyMgr>.Instance.AddPrestige(biPrestige);
                }
            }
        }
        else    //최초클리어
        {
            //첫번째 보상 셋팅
            if (Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RewType1 >= 0)
            {
                arConRewItem[0].gameObject.SetActive(true);
                arPpConRewItem[0].gameObject.SetActive(true);

                if (Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RewType1 == 11)      //치장도구
                {
                    int iCostType = Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].SubType1;
                    int iCostIndex = NumToIndex(iCostType, Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RewNum1);
                    Singleton<TCDataMgr>.Instance.GetCostume(iCostType, iCostIndex, true, false);
                }
            }

            //두번째 보상 셋팅
            if (Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RewType2 >= 0)
            {
                arConRewItem[1].gameObject.SetActive(true);
                arPpConRewItem[1].gameObject.SetActive(true);

                if (Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RewType2 == 11)      //치장도구
                {
                    int iCostType = Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].SubType2;
                    int iCostIndex = NumToIndex(iCostType, Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RewNum2);
                    Singleton<TCDataMgr>.Instance.GetCostume(iCostType, iCostIndex, true, false);
                }
            }

            //세번째 보상 셋팅
            if (Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RewType3 >= 0)
            {
                arConRewItem[2].gameObject.SetActive(true);
                arPpConRewItem[2].gameObject.SetActive(true);

                if (Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RewType3 == 11)      //치장도구
                {
                    int iCostType = Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].SubType3;
                    int iCostIndex = NumToIndex(iCostType, Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RewNum3);
                    Singleton<TCDataMgr>.Instance.GetCostume(iCostType, iCostIndex, true, false);
                }
            }

            //다이아 보상 셋팅
            if (Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RewDia > 0)
            {
                Singleton<GameMoneyMgr>.Instance.AddDiamond(Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].RewDia);
            }
            

            //컨테스트 데이터 보상 셋팅
            Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].BClear = true;

            cmpConnectDBMgr.UpdateContestData(Singleton<TCDataMgr>.Instance.contestDataList[iRoundIndex].ID, true);
            cmpConnectDBMgr.UpdatePlayData(TCDataMgr.playData);

            AnalyticsMgr.EventFirstClearContest(iRoundIndex);
        }
        TCDataMgr.subData.ContestClearCnt++;
        // ContestRoundMax holds the number of rounds reached: winning index 2 for the first time
        // sets it to 3.
        if (TCDataMgr.subData.ContestRoundMax <= iRoundIndex)
        {
            TCDataMgr.subData.ContestRoundMax = iRoundIndex + 1;

            Singleton<TCDataMgr>.Instance.CheckCard(18);
        }

        Singleton<TCDataMgr>.Instance.CheckCard(17);
        cmpConnectDBMgr.UpdateSubData(TCDataMgr.subData);

        AnalyticsMgr.EventClearContest(iRoundIndex);
    }

    #region help_popup
    protected void OpenPopupContHelp()
    {
        StartCoroutine(AppearContHelpPopup());
    }

    protected IEnumerator AppearContHelpPopup()
    {
        // When the tween ends, this removes the 100 that Awake added, which first allows input on
        // a first visit.
        goPopupContestHelp.SetActive(true);
        twsPanelContestHelp.PlayForward();
        asPopupOpen.Play();

        yield return new WaitForSecondsRealtime(twsPanelContestHelp.delay + twsPanelContestHelp.duration);

        i_Loading -= 100;
    }

    protected IEnumerator DisappearContHelpPopup()
    {
        // After the help popup closes, one invitation is spent and saved and the contest intro
        // starts. The last step releases the one count taken by BtnContHelpOKPressed.
        twsPanelContestHelp.PlayReverse();
        asPopupClose.Play();

        yield return new WaitForSecondsRealtime(twsPanelContestHelp.delay + twsPanelContestHelp.duration);

        goPopupContestHelp.SetActive(false);

        TCDataMgr.subData.ContestInvitation--;
        cmpConnectDBMgr.UpdateSubData(TCDataMgr.subData);

        StartCoroutine(BeginContest());
        i_Loading--;
    }

    public void BtnContHelpOKPressed()
    {
        if (i_Loading > 0)
            return;
        i_Loading++;

        // The saved flag makes later visits skip the help popup. One input count is held until the
        // popup has closed.
        PlayerPrefs.SetInt("contestfirst", 1);
        PlayerPrefs.Save();

        StartCoroutine(DisappearContHelpPopup());
    }
    #endregion

    #region contestfin_popup
    public void OpenConFinPopup()
    {
        // Round numbers in the defeat texts are 1-based.
        lblPpConFinRoundTitle.text = string.Format(LocalizationText.GetText("contest_roundlose"), iRoundIndex + 1);
        lblPpConFinRoundCon.text = string.Format(LocalizationText.GetText("contest_roundlose_msg"), iRoundIndex + 1);

        StartCoroutine(AppearConFinPopup());
    }

    protected IEnumerator AppearConFinPopup()
    {
        // Holds one input count while the popup scales in.
        i_Loading++;
        goPopupConFin.SetActive(true);
        twsPopupConFin.PlayForward();
        asPopupOpen.Play();

        yield return new WaitForSecondsRealtime(twsPopupConFin.delay + twsPopupConFin.duration);

        i_Loading--;
    }

    public void BtnConFinStopPressed()
    {
        if (i_Loading > 0)
            return;
        i_Loading++;

        // ProcessAtQuit runs before the scene change, which then keeps input blocked for the rest
        // of the scene.
        cmpConnectDBMgr.ProcessAtQuit();
        StartCoroutine(ReturnToGameScene());
    }
    #endregion

    #region contestrew_popup
    public void OpenConRewPopup(bool bnext)
    {
        lblPpConRewRoundTitle.text = string.Format(LocalizationText.GetText("contest_roundwin"), iRoundIndex + 1);
        lblPpConRewRoundCon.text = string.Format(LocalizationText.GetText("contest_roundwin_msg"), iRoundIndex + 1);
        // bnext controls the Next button. Both tables are re-laid out because the button row and
        // the reward items may have changed.
        goPpConRewBtnNext.SetActive(bnext);
        tblPpConRewItem.repositionNow = true;
        tblPpConRewBtn.repositionNow = true;

        StartCoroutine(AppearConRewPopup());
    }

    protected IEnumerator AppearConRewPopup()
    {
        i_Loading++;
        goPopupConRew.SetActive(true);
        twsPopupConRew.PlayForward();
        asPopupOpen.Play();

        yield return new WaitForSecondsRealtime(twsPopupConRew.delay + twsPopupConRew.duration);

        i_Loading--;
    }

    protected IEnumerator DisappearConRewPopup()
    {
        twsPopupConRew.PlayReverse();
        asPopupClose.Play();

        yield return new WaitForSecondsRealtime(twsPopupConRew.delay + twsPopupConRew.duration);

        goPopupConRew.SetActive(false);

        // iRoundIndex was already advanced by BtnConRewNextPressed, so these calls set up and
        // start the next round.
        SetContestInfo();
        SetRewardInfo();
        StartCoroutine(BeginContest());
        i_Loading--;
    }

    public void BtnConRewStopPressed()
    {
        if (i_Loading > 0)
            return;
        i_Loading++;

        // Same exit path as the defeat popup.
        cmpConnectDBMgr.ProcessAtQuit();
        StartCoroutine(ReturnToGameScene());
    }

    public void BtnConRewNextPressed()
    {
        if (i_Loading > 0)
            return;
        i_Loading++;

        // The round advances before the close coroutine runs SetContestInfo and SetRewardInfo for
        // the new index.
        iRoundIndex++;
        StartCoroutine(DisappearConRewPopup());
    }
    #endregion

    #region quit_popup
    public void OpenQuitConfirmPanel()
    {
        // Opening the confirmation does not pause a round in progress; only the Yes button stops
        // it.
        StartCoroutine(AppearQuitConfirmPopup());
    }

    protected IEnumerator AppearQuitConfirmPopup()
    {
        // Holds one input count while the confirmation scales in.
        i_Loading++;
        goPopupQuitConfirm.SetActive(true);
        twsPopupQuitConfirm.PlayForward();
        asPopupOpen.Play();

        yield return new WaitForSecondsRealtime(twsPopupQuitConfirm.delay + twsPopupQuitConfirm.duration);

        i_Loading--;
    }

    protected IEnumerator DisappearQuitConfirmPopup()
    {
        twsPopupQuitConfirm.PlayReverse();
        asPopupClose.Play();

        yield return new WaitForSecondsRealtime(twsPopupQuitConfirm.delay + twsPopupQuitConfirm.duration);

        goPopupQuitConfirm.SetActive(false);

        // Releases the count taken by BtnQuitConfirmNoPressed once the popup has closed.
        i_Loading--;
    }

    public void BtnQuitConfirmYesPressed()
    {
        if (i_Loading > 0)
            return;
        i_Loading++;

        // The round is stopped and time frozen before leaving, so no further hits or results start
        // during the scene change.
        bContestNow = false;
        Time.timeScale = 0;

        cmpConnectDBMgr.ProcessAtQuit();
        StartCoroutine(ReturnToGameScene());
    }

    public void BtnQuitConfirmNoPressed()
    {
        if (i_Loading > 0)
            return;
        i_Loading++;

        StartCoroutine(DisappearQuitConfirmPopup());
    }
    #endregion
    
    #region scene_change
    IEnumerator ReturnToGameScene()
    {
        //로딩이 다 끝날 때까지 클릭 불가로 설정
        i_Loading += 100;
        prgLoading.value = 0;
        goCoverLoading.SetActive(true);
        // Waiting one frame lets the cover render before loading begins.
        yield return null;

        //비동기적 Scene 로딩
        var async = SceneManager.LoadSceneAsync("GameScene");
        async.allowSceneActivation = false;
        while (!async.isDone)
        {
            prgLoading.value = async.progress;

            yield return null;

            if (async.progress > 0.88f)
                break;
        }
        // From about 0.9 this takes about ten steps, at least 0.1 real seconds depending on frame
        // rate.
        while (prgLoading.value < 1)
        {
            prgLoading.value += 0.01f;
            yield return new WaitForSecondsRealtime(0.01f);
        }

        yield return new WaitForSecondsRealtime(ChangeSceneEfc.Instance.PlayForwardEfc());

        async.allowSceneActivation = true;
    }
    #endregion

    #region Costume
    public int IndexToNum(int itype, int index)
    {
        // Reverse of NumToIndex: type 6 returns the ID of the skin entry at index, and any other
        // type returns the MNum of the part entry.
        if (itype == 6)
            return Singleton<TCDataMgr>.Instance.skinDataList[index].ID;
        else
            return Singleton<TCDataMgr>.Instance.customPDataWList[itype][index].MNum;
    }

    public int NumToIndex(int itype, int inum)
    {
        // Finds the list index whose ID (type 6) or MNum (other types) equals inum, by linear
        // search. An unmatched number, or a type at or above the part-list count, returns 0, the
        // first entry. For MNum values [3, 7, 9], inum 7 gives 1 and inum 8 gives 0.
        int nast = 0;
        if (itype == 6)
        {
            for (int i = 0; i < Singleton<TCDataMgr>.Instance.skinDataList.Count; i++)
            {
                if (inum == Singleton<TCDataMgr>.Instance.skinDataList[i].ID)
                {
                    return i;
                }
            }
        }
        else if (itype < Singleton<TCDataMgr>.Instance.customPDataWList.Count)
        {
            for (int i = 0; i < Singleton<TCDataMgr>.Instance.customPDataWList[itype].Count; i++)
            {
                if (inum == Singleton<TCDataMgr>.Instance.customPDataWList[itype][i].MNum)
                {
                    return i;
                }
            }
        }

        return nast;
    }
    #endregion
}
