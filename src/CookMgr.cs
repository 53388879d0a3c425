/*
 * Runs the main cooking loop. Each level presents a food, or a course dish on multiples of 20 and
 * a boss dish on multiples of 300, with hit points that callers reduce through ProcessCook. When
 * HP reaches zero, FinishCookRewardGet is scheduled; it pays gold and diamonds, advances
 * CookLevel, rolls the next food and calls BeginCook to refresh the UI. Level, HP and reward state
 * live in TCDataMgr.playData and are saved through ConnectDBMgr after each transition. Course and
 * boss dishes run a countdown in the UpdateBossTime coroutine, and timing out or pressing cancel
 * goes through FailCook. FailCook steps the level back and sets a persisted retry flag; while that
 * flag is set, clearing ordinary dishes does not advance the level until BtnBossRetryPressed moves
 * forward again.
 */
using UnityEngine;
using System.Collections;
using ScottGarland;

public class CookMgr : MonoBehaviour
{
	// Maximum Food Step
	protected const int I_MaxFoodStep = 4;
	// Image Unit for continuous animtion
	protected const int I_CookImageUnit = 100;
	// Bonus Diamond
	protected const int I_BonusDia = 10;
	// Boss Diamond
	protected const int I_BossDia = 30;

	// Begin
	protected bool bLoading = true;
	protected bool bCalcCook = false;

	[Header("Cook Sound")]
	public AudioSource asBgm;
	public AudioSource asGoldDrop;
	public AudioSource asCookFail;
	public AudioSource asBossRetry;

	[Header("Cook UI")]
	public GameObject goGetDia;
	public UILabel lblGetDiaCnt;
	public GetDiaEfc getDiaEfc;
	// Boss retry buttons
	public GameObject goBtnBossRetry;
	public GameObject goBtnBossCancel;
	// Boss time stuff
	public GameObject goBossTime;
	public GameObject goBossTime2;
	public UILabel lblBossTime;
	public UIProgressBar prgBossTime;
	// Cook Animation
	public CookCompEfc efcCookComp;
	public BossStartEfc efcBossStart;
	public CookFailEfc efcCookFail;
	public UILabel lblCookFail;
	// Cook touch
	public TweenScale twsFoodImg;
	public TweenRotation twrFoodImg;
	// Boss Timer effect
	public GameObject goBossEfc;
	public TweenAlpha twaBossEfc;
	
	// Member Var
	protected BigInteger biCookReward;
	/// <summary>
	/// Maximum HP of the current dish from ReCalcCookHP, never below 1, which keeps the HP ratio
	/// divisor nonzero.
	/// </summary>
	protected BigInteger biCookHP;
	protected float fCookRewardRate;
	// 코스요리 실패했을 때에 한하여 true. 1회만 false.
	protected bool bBossRetry = false;
	// Boss cooking
	protected bool bSubBossCook;
	/// <summary>
	/// True only when bSubBossCook is also true and CookLevel is a multiple of 300, e.g. level 600;
	/// level 40 sets only bSubBossCook.
	/// </summary>
	protected bool bBossCook;
	// Boss time
	protected LeftTimeData leftTimeBoss;
	/// <summary>
	/// Remaining seconds of the current course or boss dish; BeginCook reloads it from leftTimeBoss
	/// on those levels, so the initial 180 only applies until then.
	/// </summary>
	protected float fBossTime = 180.0f;

	// Cook ID
	protected int iCookIDCount = 1;
	protected BigInteger biCookOnePercent = new BigInteger(10L);

	[Header("Manager Component")]
	public CertMgr cmpCertMgr;
	public KitchenMgr cmpKitchenMgr;
	public ResMgr cmpResMgr;
	public PrestigeMgr cmpPrestigeMgr;
	public ShopMgr cmpShopMgr;
	public ConnectDBMgr cmpConnectDBMgr;
	public AchieveMgr cmpAchieveMgr;
	public TutoMgr cmpTutoMgr;
	public UIGame cmpUIGame;
	public UICookBar cmpUICookBar;
	public CharacterFSM cmpCharacterFSM;
	public SkillMgr cmpSkillMgr;
	public MissionMgr cmpMissionMgr;
	public BonusCookMgr cmpBonusCookMgr;

	public GameObject[] arGoPtcCoinRain;

	/// <summary>
	/// Animation type per food index, cast to CharacterFSM.eFoodCookState in BeginCook; 30 entries
	/// with values 0 to 2.
	/// </summary>
	protected static readonly int[] arI_CookAnim = new int[] {
		0, 0, 0, 1, 1, 0, 2, 2, 2, 1,
		1, 1, 0, 1, 2, 1, 1, 1, 0, 1,
		0, 0, 0, 0, 1, 2, 1, 1, 0, 0
	};
	
	#region MonoBehaviour
	// Use this for initialization
	void Awake()
	{
		// The button handlers return while bLoading is true, so presses before Start are ignored.
		bLoading = true;
		// The retry flag survives restarts through PlayerPrefs, stored as 1 or 0.
		bBossRetry = PlayerPrefs.GetInt("bossretry", 0).Equals(1);
		if (leftTimeBoss == null)
		{
			// Record 0 holds the saved countdown of an unfinished course or boss dish;
			// BeginCook(0) in Start resumes from it.
			leftTimeBoss = cmpConnectDBMgr.GetLeftTimeDataOne(0);
		}

		// HP is computed before Start so that BeginCook can clamp the saved CookLeftHP against it.
		ReCalcCookHP();
		iCookIDCount = TCDataMgr.Instance.foodDataList.Count;
		ReloadLanguage(false);
	}

	void Start()
	{
		bLoading = false;
		// An inext of 0 shows the current dish without a transition effect and keeps the saved
		// boss time.
		BeginCook();
		StartCoroutine(UpdateBossTime());
	}

	public void ReloadLanguage(bool bdetail)
	{
		lblCookFail.text = LocalizationText.GetText("all_boss_fail");

		if (bdetail == false)
			return;
	}

	// Cook Boss Time
	protected IEnumerator UpdateBossTime()
	{
		float fLastTime = Time.time;
		while (true)
		{
			// Polls every 0.04 seconds but measures real elapsed time from Time.time, so a slow
			// frame still drains the exact amount.
			yield return new WaitForSeconds(0.04f);
			float fElapsed = Time.time - fLastTime;
			// fLastTime advances even on ordinary levels, so the first tick of a course dish does
			// not subtract the time spent before it.
			fLastTime = Time.time;
			if (false == bSubBossCook)
			{
				continue;
			}
			
			fBossTime -= fElapsed;
			if (0.0f >= fBossTime)
			{
				// FailCook moves CookLevel down by one, off the multiple of 20, and its BeginCook
				// call then clears bSubBossCook so the countdown stops.
				FailCook();
			}
			else
			{
				// Rounds up to whole seconds for saving: 12.3 becomes 13, while values within 0.01
				// above a whole number, such as 12.005, stay at 12.
				int myTime = (int)(fBossTime + 0.99f);
				// Writes only when the whole second changes; SaveBossTime persists this record.
				if (false == myTime.Equals(leftTimeBoss.LeftTime))
				{
					leftTimeBoss.LeftTime = myTime;
				}
				// Two decimals with thousands separators, e.g. 7.5 shows as 7.50.
				lblBossTime.text = string.Format("{0:#,0.00}", fBossTime);
				prgBossTime.value = fBossTime / (float)I_BossDia;
				
				// boss timer effect
				if (10.0f >= fBossTime && false == goBossEfc.activeSelf)
				{
					goBossEfc.SetActive(true);
					twaBossEfc.style = UITweener.Style.Loop;
					twaBossEfc.ResetToBeginning();
					twaBossEfc.PlayForward();
				}
			}
		}
	}
	#endregion

	public void ShowCoinRainEfc()
	{
		asGoldDrop.Play();
		// Turns on the first idle coin-rain object; if every one is already active, only the sound
		// plays.
		for (int i = 0; i < arGoPtcCoinRain.Length; i++)
		{
			if (false == arGoPtcCoinRain[i].activeSelf)
			{
				arGoPtcCoinRain[i].SetActive(true);
				break;
			}
		}
	}

	public void FoodImgPressed()
	{
		// 조리 중 터치
		if (bSubBossCook == true)
		{
			// 중보스조리 중
			twsFoodImg.PlayForward();
			// On course and boss dishes a tap only animates the image and shows no card info.
			twrFoodImg.PlayForward();
			return;
		}
		else
		{
			// 조리 중
			int myFoodIndex = GetFoodIndex();
			// Food index and step together select the row of cardFoodDataWList that describes this
			// food's card at its current step.
			int myCurStep = GetCookStep();
			// 효과
			string[] a_effectList = new string[3];
			// All three effect slots are filled, one for each EfcType, SubType and EfcValue column
			// set.
			a_effectList[0] = StringCombineMgr.Instance.GetEfcText(TCDataMgr.Instance.cardFoodDataWList[myCurStep][myFoodIndex].EfcType1, 
			                  									   TCDataMgr.Instance.cardFoodDataWList[myCurStep][myFoodIndex].SubType1, 
			                  									   TCDataMgr.Instance.cardFoodDataWList[myCurStep][myFoodIndex].EfcValue1);
			a_effectList[1] = StringCombineMgr.Instance.GetEfcText(TCDataMgr.Instance.cardFoodDataWList[myCurStep][myFoodIndex].EfcType2, 
			                  									   TCDataMgr.Instance.cardFoodDataWList[myCurStep][myFoodIndex].SubType2, 
			                  									   TCDataMgr.Instance.cardFoodDataWList[myCurStep][myFoodIndex].EfcValue2);
			a_effectList[2] = StringCombineMgr.Instance.GetEfcText(TCDataMgr.Instance.cardFoodDataWList[myCurStep][myFoodIndex].EfcType3, 
			                  									   TCDataMgr.Instance.cardFoodDataWList[myCurStep][myFoodIndex].SubType3, 
			                  									   TCDataMgr.Instance.cardFoodDataWList[myCurStep][myFoodIndex].EfcValue3);
			// Condition
			int nextType = TCDataMgr.Instance.cardFoodDataWList[myCurStep][myFoodIndex].CondType2;
			// The first condition text is built from the card's CondValue and the food's count at
			// this step.
			string cond1 = StringCombineMgr.Instance.GetFoodCondText(TCDataMgr.Instance.cardFoodDataWList[myCurStep][myFoodIndex].CondValue, 
			                                                         TCDataMgr.Instance.foodDataList[myFoodIndex].arCntStep[myCurStep], 
			                                                         myCurStep, 	myFoodIndex);
			string newLn = null;
			string cond2 = null;
			// cond2 and its separating newline are only added when CondType2 is zero or above;
			// otherwise both stay null.
			if (nextType >= 0)
			{
				newLn = "\n";
				cond2 = StringCombineMgr.Instance.GetCondText(nextType, 
				                                              TCDataMgr.Instance.cardFoodDataWList[myCurStep][myFoodIndex].CondValue2);
			}
			// 증강팩
			string adedPackPath = StringCombineMgr.Instance.CombineCardPath(TCDataMgr.Instance.cardFoodDataWList[myCurStep][myFoodIndex].Path,
			                                                            1, myCurStep);
			
			// The reward shown comes from Global.CARDF_RewPrs for the current step.
			cmpUIGame.OpenPanelCardInfo(1,
			                            TCDataMgr.Instance.cardFoodDataWList[myCurStep][myFoodIndex].IHave,
			                            TCDataMgr.Instance.cardFoodDataWList[myCurStep][myFoodIndex].BGColor,
			                            adedPackPath,
			                            LocalizationText.GetText(TCDataMgr.Instance.cardFoodDataWList[myCurStep][myFoodIndex].Name),
			                            LocalizationText.GetText(TCDataMgr.Instance.cardFoodDataWList[myCurStep][myFoodIndex].Desc),
			                            Global.CARDF_RewPrs[myCurStep].ToStringFormatComma(),
			                            StringCombineMgr.Instance.CombineAllString(new string[] {cond1, newLn, cond2}),
			                            a_effectList);
		}
	}
	
	#region Before Cooking
	/// <summary>
	/// inext picks the transition: above zero after a clear or retry plays the next-dish or
	/// boss-start effect, below zero after FailCook plays the fail effect, and zero from Start only
	/// refreshes labels. Every path ends by redrawing the HP bar.
	/// </summary>
	public void BeginCook(int inext = 0)
	{
		int myFoodIndex = GetFoodIndex();
		// A FoodID outside 1 to Count falls back to index 0 for the animation and labels here;
		// playData.FoodID itself is left unchanged.
		if (0 > myFoodIndex || myFoodIndex >= TCDataMgr.Instance.foodDataList.Count)
		{
			myFoodIndex = 0;
		}

		// 보너스 요리 다이아 표시
		if (TCDataMgr.playData.BonusCook)
		{
			goGetDia.SetActive(true);
			lblGetDiaCnt.text = string.Format("{0}", I_BonusDia);
		}
		else
		{
			goGetDia.SetActive(false);
		}

		// Sub Boss & Boss
		bSubBossCook = (TCDataMgr.playData.CookLevel % 20).Equals(0);
		// Example: level 40 is a course dish only, while level 300 is both a course and a boss
		// dish.
		bBossCook = (bSubBossCook && ((TCDataMgr.playData.CookLevel % 300).Equals(0)));
		goBossTime.SetActive(bSubBossCook);
		goBossTime2.SetActive(bSubBossCook);
		if (bSubBossCook)
		{
			// After a level change the countdown restarts at 30 seconds; on startup, with inext 0,
			// the saved remaining time is kept.
			if (inext != 0)
			{
				leftTimeBoss.LeftTime = I_BossDia;
			}
			fBossTime = leftTimeBoss.LeftTime;
			lblBossTime.text = string.Format("{0:#,0.00}", fBossTime);
			prgBossTime.value = 1.0f;
			
			goBtnBossCancel.SetActive(true);
			goBtnBossRetry.SetActive(false);
			// 보스 전용 부분
			if (bBossCook)
			{
				// Boss diamonds are advertised only when this level is at or past CookLevelMax,
				// matching the payout rule in FinishCookRewardGet.
				if (TCDataMgr.playData.CookLevel >= TCDataMgr.playData.CookLevelMax)
				{
					goGetDia.SetActive(true);
					lblGetDiaCnt.text = string.Format("{0}", I_BossDia);
				}

				// boss timer effect
				if (false == goBossEfc.activeSelf)
				{
					goBossEfc.SetActive(true);
					// Plays the warning effect once at the start of a boss dish.
					twaBossEfc.style = UITweener.Style.Once;
					twaBossEfc.ResetToBeginning();
					twaBossEfc.PlayForward();
				}
			}
		}
		else
		{
			goBtnBossCancel.SetActive(false);
			// On ordinary levels the retry button follows the persisted bBossRetry flag.
			goBtnBossRetry.SetActive(bBossRetry);
		}

		// The reward is recomputed here because level, food and BonusCook may have just changed.
		ReInitCookReward();
		// HP bar
		float fHpRatio = 1.0f;
		// 먼저, 보스 체력이 최대치를 넘은 경우 최대치로 대체
		if (TCDataMgr.playData.CookLeftHP > biCookHP)
		{
			// Clamping keeps the ratio below at or under 1.
			TCDataMgr.playData.CookLeftHP = biCookHP;
		}
		// 현재 체력을 최대 체력으로 나눈 값
		fHpRatio = BigInteger.DivideToFloat(TCDataMgr.playData.CookLeftHP, biCookHP);

		cmpCharacterFSM.ChangeState((CharacterFSM.eFoodCookState)GetFoodAnimType(myFoodIndex));
		if (inext > 0) 
		{
			if (bBossCook)
			{
				// Boss dishes take their name and picture from a resource entry chosen by level,
				// not from foodDataList.
				int newIndex = cmpResMgr.GetNewResIndex(TCDataMgr.playData.CookLevel);
				efcBossStart.PlayEffect(TCDataMgr.playData.CookLevel,
				                     	TCDataMgr.Instance.resDataList[newIndex].Path,
				                     	TCDataMgr.Instance.resDataList[newIndex].Name);
				cmpUIGame.SetCookInfo(TCDataMgr.playData.CookLevel,
				                      TCDataMgr.Instance.resDataList[newIndex].Name,
				                      biCookReward.ToStringFormat(),
				                      TCDataMgr.Instance.resDataList[newIndex].Path,
				                      0, true);
			}
			else if (bSubBossCook)
			{
				// Course dishes use fixed keys for image and name, with step 0.
				efcCookComp.PlayEffect(TCDataMgr.playData.CookLevel, 
				                       0,
				                       "middleboss",
				                       "all_coursecook");
				cmpUIGame.SetCookInfo(TCDataMgr.playData.CookLevel, 
				                      "all_coursecook",
				                      biCookReward.ToStringFormat(),
				                      "middleboss",
				                      0, false);
			}
			else
			{
				efcCookComp.PlayEffect(TCDataMgr.playData.CookLevel, 
				                       GetCookStep(),
				                       TCDataMgr.Instance.foodDataList[myFoodIndex].Path,
				                       TCDataMgr.Instance.foodDataList[myFoodIndex].Name);
				cmpUIGame.SetCookInfo(TCDataMgr.playData.CookLevel, 
				                      TCDataMgr.Instance.foodDataList[myFoodIndex].Name,
				                      biCookReward.ToStringFormat(),
				                      TCDataMgr.Instance.foodDataList[myFoodIndex].Path,
				                      GetCookStep(), false);
			}
		}
		else if (inext < 0)
		{
			efcCookFail.PlayEffect();
			cmpUIGame.SetCookInfo(TCDataMgr.playData.CookLevel, 
			                      TCDataMgr.Instance.foodDataList[myFoodIndex].Name,
			                      biCookReward.ToStringFormat(),
			                      TCDataMgr.Instance.foodDataList[myFoodIndex].Path,
			                      GetCookStep(), false);
		}
		else
		{
			if (bBossCook)
			{
				int newIndex = cmpResMgr.GetNewResIndex(TCDataMgr.playData.CookLevel);
				cmpUIGame.SetCookInfo(TCDataMgr.playData.CookLevel,
				                      TCDataMgr.Instance.resDataList[newIndex].Name,
				                      biCookReward.ToStringFormat(),
				                      TCDataMgr.Instance.resDataList[newIndex].Path,
				                      0, true);
			}
			else if (bSubBossCook)
			{
				cmpUIGame.SetCookInfo(TCDataMgr.playData.CookLevel, 
				                      "all_coursecook",
				                      biCookReward.ToStringFormat(),
				                      "middleboss",
				                      0, false);
			}
			else
			{
				cmpUIGame.SetCookInfo(TCDataMgr.playData.CookLevel, 
				                      TCDataMgr.Instance.foodDataList[myFoodIndex].Name,
				                      biCookReward.ToStringFormat(),
				                      TCDataMgr.Instance.foodDataList[myFoodIndex].Path,
				                      GetCookStep(), false);
			}
		}

		// The bar receives the fraction already cooked: 250 left of 1000 gives a ratio of 0.25 and
		// a fill of 0.75.
		cmpUICookBar.SetCookHP(
			string.Format("{0} / {1}", TCDataMgr.playData.CookLeftHP.ToStringFormat(), biCookHP.ToStringFormat()),
			1.0f - fHpRatio);
			// 보스 체력이 0 될 경우 보스 클리어!
			if (TCDataMgr.playData.CookLeftHP.IsZero)
			{
				// 코인비 나오는 도중에 다시 도전하면 보스 타이머가 계속 관련 이펙트가 계속 튀어나옴
				if (goBossEfc.activeSelf)
				{
					twaBossEfc.ResetToBeginning();
					twaBossEfc.enabled = false;
					goBossEfc.SetActive(false);
				}
				
				goBtnBossCancel.SetActive(false);
				goBtnBossRetry.SetActive(false);
				goBossTime.SetActive(false);
				goBossTime2.SetActive(false);
				// A dish that begins with zero HP is finished after 0.2 seconds without the coin
				// rain. Invoke finds the method by its name string, so renaming
				// FinishCookRewardGet would silently stop the payout.
				Invoke("FinishCookRewardGet", 0.2f);
			}
	}
	#endregion // Before Cooking

	#region Processing
	public void ProcessCook(BigInteger bicabil)
	{
		// Returning when HP is already zero keeps extra hits during the 0.2 second wait from
		// scheduling FinishCookRewardGet twice.
		if (TCDataMgr.playData.CookLeftHP.IsZero || TCDataMgr.playData.CookLeftHP.IsNegative)
			return;
		
		// Example: 30 left minus 45 damage gives -15, which is clamped to 0 below.
		TCDataMgr.playData.CookLeftHP = TCDataMgr.playData.CookLeftHP - bicabil;
		if (TCDataMgr.playData.CookLeftHP.IsNegative)
		{
			TCDataMgr.playData.CookLeftHP = 0;
		}

		// HP bar
		float fHpRatio = 1.0f;
		// 현재 체력을 최대 체력으로 나눈 값
		fHpRatio = BigInteger.DivideToFloat(TCDataMgr.playData.CookLeftHP, biCookHP);
		
		cmpUICookBar.SetCookHP(
			string.Format("{0} / {1}", TCDataMgr.playData.CookLeftHP.ToStringFormat(), biCookHP.ToStringFormat()),
			1.0f - fHpRatio);
		// 보스 체력이 0 될 경우 보스 클리어!
		if (TCDataMgr.playData.CookLeftHP.IsZero)
		{
			if (goBossEfc.activeSelf)
			{
				twaBossEfc.ResetToBeginning();
				twaBossEfc.enabled = false;
				goBossEfc.SetActive(false);
			}

			goBtnBossCancel.SetActive(false);
			goBtnBossRetry.SetActive(false);
			goBossTime.SetActive(false);
			goBossTime2.SetActive(false);
			// Unlike the zero-HP path in BeginCook, a clear by damage shows the coin rain.
			ShowCoinRainEfc();
			Invoke("FinishCookRewardGet", 0.2f);
		}
	}
	#endregion // Processing
	
	#region Fail Cooking
	protected void FailCook()
	{
		// Failure path for a timed-out or cancelled course or boss dish. It forfeits the reward,
		// drops one level, restores the HP and reward bases from the Bef values, rolls a new food
		// and saves, then sets the retry flag.
		biCookReward = 0;
		asCookFail.Play();

		if (goBossEfc.activeSelf)
		{
			twaBossEfc.ResetToBeginning();
			twaBossEfc.enabled = false;
			goBossEfc.SetActive(false);
		}

		// Example: failing level 40 returns to 39 with the bases that level 39 had before
		// advancing.
		TCDataMgr.playData.CookLevel--;
		TCDataMgr.playData.FoodID = GetFoodID();
		AnalyticsMgr.EventCookLv();
		TCDataMgr.playData.CurCookHP = TCDataMgr.playData.BefCookHP;
		TCDataMgr.playData.CurCookRew = TCDataMgr.playData.BefCookRew;
		// Below 101, the prestige badge set on reaching level 101 is cleared.
		if (101 > TCDataMgr.playData.CookLevel)
		{
			cmpUIGame.SetMenuBadge((int)eGameMenu.Prestige, false);
		}

		// ReCalcCookHP must run after CookLevel and CurCookHP change, because it reads both.
		ReCalcCookHP();
		// Multiples of 20 never get bonus cooking.
		if ((TCDataMgr.playData.CookLevel % 20).Equals(0))
		{
			TCDataMgr.playData.BonusCook = false;
		}
		else
		{
			TCDataMgr.playData.BonusCook = cmpBonusCookMgr.GetIsBonus();
		}
		TCDataMgr.playData.CookLeftHP = biCookHP;
		cmpConnectDBMgr.UpdatePlayData(TCDataMgr.playData);
		Singleton<CRewardMgr>.Instance.CalcReward();
		cmpPrestigeMgr.SetNewResAvail();
		cmpMissionMgr.SetReward();
		cmpMissionMgr.ProcessMission((int)eMissionCntType.MainCookFood, 
		                             TCDataMgr.playData.CookLevel, 0);

		// 보스 재도전 버튼 표시
		bBossRetry = true;
		// Saved immediately so the retry state survives a restart before the next data save.
		PlayerPrefs.SetInt("bossretry", 1);
		PlayerPrefs.Save();
		
		// The -1 plays the fail effect, and because the level is now off the multiple of 20,
		// BeginCook hides the timer and shows the retry button.
		BeginCook(-1);
		cmpSkillMgr.ReInitItems();
	}

	public void ResetCook()
	{
		if (goBossEfc.activeSelf)
		{
			twaBossEfc.ResetToBeginning();
			twaBossEfc.enabled = false;
			goBossEfc.SetActive(false);
		}

		// Returns to level 1 with fixed starting HP 250 and reward 1500 and clears retry.
		// CookLeftHP is set twice because the ReCalcCookHP result replaces the raw base.
		TCDataMgr.playData.CookLevel = 1;
		TCDataMgr.playData.CurCookHP = new BigInteger("250");
		TCDataMgr.playData.BefCookHP = new BigInteger("250");
		TCDataMgr.playData.CurCookRew = new BigInteger("1500");
		TCDataMgr.playData.BefCookRew = new BigInteger("1500");
		TCDataMgr.playData.CookLeftHP = TCDataMgr.playData.CurCookHP;
		TCDataMgr.playData.FoodID = GetFoodID();
		TCDataMgr.playData.BonusCook = false;
		AnalyticsMgr.EventCookLv();
		ReCalcCookHP();
		TCDataMgr.playData.CookLeftHP = biCookHP;
		Singleton<CRewardMgr>.Instance.CalcReward();

		// 보스 재도전 버튼 미표시
		bBossRetry = false;
		PlayerPrefs.SetInt("bossretry", 0);
		PlayerPrefs.Save();
		
		BeginCook(1);
	}

	// CRewardMgr의 계산치를 사용한다.
	public void ReCalcCookReward()
	{
		// Multiplies the reward manager's total percent by the gold bonus percent. biCookReward
		// applies the same gold percent to the reward manager's base reward.
		fCookRewardRate = Singleton<CRewardMgr>.Instance.GetTotalPercent(TCDataMgr.playData.CookLevel, GetFoodIndex(), TCDataMgr.playData.BonusCook) * Singleton<TGoldMgr>.Instance.GetTotalPercent();
		biCookReward = BigInteger.MultiplyFloat(Singleton<CRewardMgr>.Instance.GetReward(TCDataMgr.playData.BonusCook), Singleton<TGoldMgr>.Instance.GetTotalPercent());
	}
	
	// CRewardMgr의 계산치를 사용한다.
	public void ReInitCookReward()
	{
		ReCalcCookReward();
		cmpUIGame.SetCookReward(biCookReward.ToStringFormat());
		cmpShopMgr.ReInitGoldItem();
	}

	// 코스요리와 보스요리는 체력 배율이 적용된다.
	public void ReCalcCookHP()
	{
		// Course dishes use 1.70001 times the base and boss dishes 2.10001 times, then the HP
		// percent for this food applies. For example, a base of 1000 at level 40 becomes about
		// 1700 before the percent.
		if ((TCDataMgr.playData.CookLevel % 20).Equals(0))
		{
			if ((TCDataMgr.playData.CookLevel % 300).Equals(0))
			{
				biCookHP = BigInteger.MultiplyFloat(BigInteger.MultiplyFloat(TCDataMgr.playData.CurCookHP, 2.10001f),
				                                    Singleton<CHpMgr>.Instance.GetTotalPercent(GetFoodIndex()));
			}
			else
			{
				biCookHP = BigInteger.MultiplyFloat(BigInteger.MultiplyFloat(TCDataMgr.playData.CurCookHP, 1.70001f),
				                                    Singleton<CHpMgr>.Instance.GetTotalPercent(GetFoodIndex()));
			}
		}
		else
		{
			biCookHP = BigInteger.MultiplyFloat(TCDataMgr.playData.CurCookHP,
			                                    Singleton<CHpMgr>.Instance.GetTotalPercent(GetFoodIndex()));
		}
		// 최소 체력은 1
		if (biCookHP.IsZero)
		{
			// A zero result is raised to 1, keeping the HP ratio divisor nonzero.
			biCookHP = 1;
		}
	}
	
	// 완전히 새로운 HP 체력이 계산 된다.
	public void ReInitCookHP()
	{
		// Unlike BeginCook, only the HP bar is refreshed; labels and effects are left alone.
		ReCalcCookHP();
		// HP bar
		float fHpRatio = 1.0f;
		// 먼저, 보스 체력이 최대치를 넘은 경우 최대치로 대체
		if (TCDataMgr.playData.CookLeftHP > biCookHP)
		{
			TCDataMgr.playData.CookLeftHP = biCookHP;
		}
		// 현재 체력을 최대 체력으로 나눈 값
		fHpRatio = BigInteger.DivideToFloat(TCDataMgr.playData.CookLeftHP, biCookHP);
		cmpUICookBar.SetCookHP(
			string.Format("{0} / {1}", TCDataMgr.playData.CookLeftHP.ToStringFormat(), biCookHP.ToStringFormat()),
			1.0f - fHpRatio);
	}

	// CRewardMgr의 계산치를 사용한다.
	public void FinishCookRewardGet()
	{
		// Runs through Invoke 0.2 seconds after HP reaches zero. The order matters: stats and
		// payouts use the cleared level, then the level advances unless retry is pending, and only
		// then are food, HP, bonus flag and reward recalculated for the new level.
		if (goBossEfc.activeSelf)
		{
			twaBossEfc.ResetToBeginning();
			twaBossEfc.enabled = false;
			goBossEfc.SetActive(false);
		}

		TCDataMgr.playData.CookingCount++;

		// 보스도전 패스이면 Food 통계업데이트 패스 & Boss 도전 패스
		if (bSubBossCook == false)
		{
			// Food step statistics and the bonus count are tracked only for ordinary dishes.
			int myIndex = GetFoodIndex();
			TCDataMgr.Instance.IncreaseFoodStepCount(myIndex, GetCookStep());
			if (TCDataMgr.playData.BonusCook)
			{
				TCDataMgr.playData.BonusCount++;
				TCDataMgr.Instance.CheckCard((int)eTableType.Food);
			}
		}

		// Paid once, then zeroed until ReInitCookReward in BeginCook sets the next level's value.
		Singleton<GameMoneyMgr>.Instance.AddMoney(biCookReward);
		biCookReward = 0;
		cmpUIGame.SetGameMoney();
		
		if (TCDataMgr.playData.BonusCook)
		{
			// The flying diamond effect plays only when no full panel covers the screen; its
			// returned float feeds SetIncDiamond.
			if (cmpUIGame.GetIsPanelNone() || cmpUIGame.GetIsPanelHalf())
			{
				cmpUIGame.SetIncDiamond(getDiaEfc.PlayDiaEffect(), I_BonusDia, 1);
			}
			else
			{
				cmpUIGame.SetIncDiamond(0.0f, I_BonusDia, 1);
			}
			Singleton<GameMoneyMgr>.Instance.AddDiamond((ulong)I_BonusDia);
		}

		// 보스요리 완료 후에 다음 레벨로 전환
		if (bSubBossCook)
		{
			if (bBossCook)
			{
				cmpResMgr.GetRes(cmpResMgr.GetNewResIndex(TCDataMgr.playData.CookLevel), true);
				// Boss diamonds are paid only when clearing at or beyond the highest level
				// reached, so repeating an older boss pays none.
				if (TCDataMgr.playData.CookLevel >= TCDataMgr.playData.CookLevelMax)
				{
					if (cmpUIGame.GetIsPanelNone() || cmpUIGame.GetIsPanelHalf())
					{
						cmpUIGame.SetIncDiamond(getDiaEfc.PlayDiaEffect(), I_BossDia, 1);
					}
					else
					{
						cmpUIGame.SetIncDiamond(0.0f, I_BossDia, 1);
					}
					Singleton<GameMoneyMgr>.Instance.AddDiamond((ulong)I_BossDia);
				}
			}

			// 보스 재도전 버튼 미표시
			bBossRetry = false;
			PlayerPrefs.SetInt("bossretry", 0);
			PlayerPrefs.Save();
		}

		// While bBossRetry is set, ordinary clears keep the same level. Clearing a course or boss
		// dish has just cleared the flag above, so that clear advances.
		if (false == bBossRetry)
		{
			int befCookLevel = TCDataMgr.playData.CookLevel;
			TCDataMgr.playData.CookLevel++;
			AnalyticsMgr.EventCookLv();
			BigInteger before = TCDataMgr.playData.CurCookHP;
			TCDataMgr.playData.BefCookHP = TCDataMgr.playData.CurCookHP;
			// The Bef values keep the old bases so FailCook can restore them.
			TCDataMgr.playData.CurCookHP = TCDataMgr.Instance.CalcOrgCHp(befCookLevel, TCDataMgr.playData.CookLevel, before);
			
			before = TCDataMgr.playData.CurCookRew;
			TCDataMgr.playData.BefCookRew = TCDataMgr.playData.CurCookRew;
			TCDataMgr.playData.CurCookRew = TCDataMgr.Instance.CalcOrgCRew(befCookLevel, TCDataMgr.playData.CookLevel, before);
			
			// 101 Level 에 도달하고 NewRes 획득하지 못한 상태이면 배지 출력
			if (101 == TCDataMgr.playData.CookLevel
			    && 0 == TCDataMgr.playData.NewResCount)
			{
				// Shown only on exactly level 101 when NewResCount is still 0.
				cmpUIGame.ShowUseSkillName(LocalizationText.GetText("newres_avail"));
				cmpUIGame.SetMenuBadge((int)eGameMenu.Prestige, true);
			}
			
			// 기네스 스코어 보드 업데이트
			if (TCDataMgr.playData.CookLevel > TCDataMgr.playData.CookLevelMax)
			{
				// 업적 달성
				TCDataMgr.playData.CookLevelMax = TCDataMgr.playData.CookLevel;
				// The leaderboard, achievement and kitchen tools update only when a new maximum is
				// set.
				LBACGCMgr.Instance.SaveLBScoreCookLv(TCDataMgr.playData.CookLevelMax);
				cmpAchieveMgr.ReInitItem((int)eAchieveOne.Stage);
				// 주방 도구 개방
				cmpKitchenMgr.OpenTool(TCDataMgr.playData.CookLevelMax);
			}

			TCDataMgr.Instance.CheckCard((int)eTableType.Level);
			TCDataMgr.Instance.CheckCard((int)eTableType.Card);
		}
		
		// A new random food is rolled on every call, even when the level did not advance.
		TCDataMgr.playData.FoodID = GetFoodID();
		ReCalcCookHP();
		if ((TCDataMgr.playData.CookLevel % 20).Equals(0))
		{
			TCDataMgr.playData.BonusCook = false;
		}
		else
		{
			TCDataMgr.playData.BonusCook = cmpBonusCookMgr.GetIsBonus();
		}
		// The next dish starts at full HP.
		TCDataMgr.playData.CookLeftHP = biCookHP;
		cmpConnectDBMgr.UpdatePlayData(TCDataMgr.playData);
		// 보너스 요리
		cmpUIGame.SetCookingBonusCount();

		Singleton<CRewardMgr>.Instance.CalcReward();
		cmpPrestigeMgr.SetNewResAvail();
		cmpMissionMgr.SetReward();
		cmpMissionMgr.ProcessMission((int)eMissionCntType.MainCookFood,
		                             TCDataMgr.playData.CookLevel, 0);
		// The 1 plays the next-dish transition and restarts the timer if the new level is a course
		// dish.
		BeginCook(1);
		cmpSkillMgr.ReInitItems();
		cmpCertMgr.OpenPasv();
		cmpTutoMgr.SetTutoSubStep(TutoMgr.TUTO_Chef, false);
		if (false == cmpTutoMgr.GetTutoRes())
		{
			cmpTutoMgr.SetTutoSubStep(TutoMgr.TUTO_Res, false);
		}
		// The boss tutorial step triggers when level 300 is reached.
		if (300 == TCDataMgr.playData.CookLevel)
		{
			cmpTutoMgr.SetTutoSubStep(TutoMgr.TUTO_Boss, false);
		}
	}
	#endregion // Fail Cooking

	#region Boss Button
	// 다시 도전 버튼
	public void BtnBossRetryPressed()
	{
		// Only usable after a failure; bLoading also blocks repeated presses while the handler
		// runs.
		if (bLoading || !bBossRetry)
			return;
		bLoading = true;
		asBossRetry.Play();
	
		int befCookLevel = TCDataMgr.playData.CookLevel;
		// Moves forward one level to the course or boss dish that was failed, without paying a
		// reward. bBossRetry stays true until that dish is cleared.
		TCDataMgr.playData.CookLevel++;
		TCDataMgr.playData.FoodID = GetFoodID();
		BigInteger before = TCDataMgr.playData.CurCookHP;
		TCDataMgr.playData.BefCookHP = TCDataMgr.playData.CurCookHP;
		TCDataMgr.playData.CurCookHP = TCDataMgr.Instance.CalcOrgCHp(befCookLevel, TCDataMgr.playData.CookLevel, before);

		before = TCDataMgr.playData.CurCookRew;
		TCDataMgr.playData.BefCookRew = TCDataMgr.playData.CurCookRew;
		TCDataMgr.playData.CurCookRew = TCDataMgr.Instance.CalcOrgCRew(befCookLevel, TCDataMgr.playData.CookLevel, before);

		// 101 Level 에 도달하고 NewRes 획득하지 못한 상태이면 배지 출력
		if (101 == TCDataMgr.playData.CookLevel
		    && 0 == TCDataMgr.playData.NewResCount)
		{
			cmpUIGame.ShowUseSkillName(LocalizationText.GetText("newres_avail"));
			cmpUIGame.SetMenuBadge((int)eGameMenu.Prestige, true);
		}

		ReCalcCookHP();
		if ((TCDataMgr.playData.CookLevel % 20).Equals(0))
		{
			TCDataMgr.playData.BonusCook = false;
		}
		else
		{
			TCDataMgr.playData.BonusCook = cmpBonusCookMgr.GetIsBonus();
		}
		TCDataMgr.playData.CookLeftHP = biCookHP;

		cmpConnectDBMgr.UpdatePlayData(TCDataMgr.playData);
		// 보너스 요리
		cmpUIGame.SetCookingBonusCount();

		Singleton<CRewardMgr>.Instance.CalcReward();
		cmpPrestigeMgr.SetNewResAvail();
		cmpMissionMgr.SetReward();
		cmpMissionMgr.ProcessMission((int)eMissionCntType.MainCookFood,
		                             TCDataMgr.playData.CookLevel, 0);

		BeginCook(1);
		cmpSkillMgr.ReInitItems();
		cmpTutoMgr.SetTutoSubStep(TutoMgr.TUTO_Chef, false);
		bLoading = false;
	}
	
	// 취소 버튼
	public void BtnBossCancelPressed()
	{
		// Cancel is ignored outside course and boss dishes.
		if (bLoading || !bSubBossCook)
			return;
		bLoading = true;

		FailCook();
		bLoading = false;
	}
	
	// 보스 요리 진행 사항 저장
	public void SaveBossTime()
	{
		// Persists the whole-second countdown written by UpdateBossTime, so a restart resumes it
		// via Awake and BeginCook(0).
		cmpConnectDBMgr.UpdateLeftTimeData(leftTimeBoss);
	}
	#endregion // Boss Button

	#region Cook Method
	public int GetFoodID()
	{
		// FoodID is one-based; GetFoodIndex converts it back to a list index.
		return Random.Range(1, TCDataMgr.Instance.foodDataList.Count + 1); // +1 은 1과 foodDataList.Count 사이의 랜덤값이 나오도록 함
	}
	
	public static int GetFoodIndex()
	{
		return TCDataMgr.playData.FoodID - 1;
	}
	
	public static int GetCookStep()
	{
		// The current step of the current food, which selects the card row and the effect step
		// elsewhere in this class.
		return TCDataMgr.Instance.foodDataList[GetFoodIndex()].CurStep;
	}

	public int GetFoodAnimType(int index)
	{
		// index must be below 30, the length of arI_CookAnim.
		return arI_CookAnim[index];
	}

	public string GetCurrentFoodName()
	{
		// Returns null before the food table is loaded.
		if (null == TCDataMgr.Instance.foodDataList)
			return null;
		return TCDataMgr.Instance.foodDataList[GetFoodIndex()].Name;
	}
	#endregion // Cook Method
}
