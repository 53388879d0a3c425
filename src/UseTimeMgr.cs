/*
 * Keeps every timed effect: skill and drink timers counted down each frame with their progress
 * sprites and labels, and boost timers in boostLeftTimeList counted down each second. A BoostType
 * value n maps to slot n − 1. SetSkillTime, SetDrinkTime and SetBoostTime start or extend timers,
 * while DecreaseTime applies a large elapsed span in one step. The skill slot
 * SkillAppInfo.SkillDrink and the drink slot DrinkAppInfo.DrinkCombo share one turn in
 * iSkillDrink, so only one of them counts down while the other waits. When a boost expires, its
 * effect is switched off on the singleton managers or on cmpACookMgr.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.Events;


public class UseTimeMgr : MonoBehaviour
{
	// 1 : Skill / 2 : Drink
	protected const int I_ORDER_NONE = 0, I_ORDER_SKILL = 1, I_ORDER_DRINK = 2;

	[Header("Skill & Drink Use Time")]
	public UnityEvent[] arMethodSkillFinish;
	
	// 0 : Move / 1 : Critical / 2 : PopUp / 3 : Cook
	public UITable tblSkillDrinkBoost;
	protected Transform trfSkillDrinkBoost;
	public Transform trfSkillDrinkBoostInvisible;
	// int : skill / drink
	protected int iSkillDrink;

	public GameObject[] arGoSkillIcon;
	protected Transform[] arTrfSkillIcon;
	public UISprite[] arUi2dSkillPrg;
	public UILabel[] arLblSkillTime;
	// skill use time
	protected float[] arFSkillTime;
	// skill use time total for progress bar
	protected int[] arISkillTimeTotal;
	// 이전에 체크했던 시간값. 남은 시간값이랑 비교해서 다를 때만 갱신해준다.
	protected int[] arISkillTimeBefore;

	public GameObject[] arGoDrinkIcon;
	protected Transform[] arTrfDrinkIcon;
	public UISprite[] arUi2dDrinkPrg;
	public UILabel[] arLblDrinkTime;
	// drink use time
	protected float[] arFDrinkTime;
	// drink use time total for progress bar
	protected int[] arIDrinkTimeTotal;
	// 이전에 체크했던 시간값. 남은 시간값이랑 비교해서 다를 때만 갱신해준다.
	protected int[] arIDrinkTimeBefore;


	// boost
	[Header("Boost Use Time")]
	public GameObject[] arGoBoostIcon;
	public TweenScale[] arTwsBoostIcon;
	public UISprite[] arUi2dBoostPrg;
	public UILabel[] arLblBoostTime;
	// boost use time full for boost progress bar (for rewarded boost progress bar)
	protected float[] arFBoostTimeFull;


	// all boost data
	[HideInInspector]
	public List<LeftTimeData> boostLeftTimeList;
	

	[Header("Manager Component")]
	public SkillMgr cmpSkillMgr;
	public ConnectDBMgr cmpConnectDBMgr;

	public ATapMgr cmpATapMgr;
	public ACookMgr cmpACookMgr;



	void Awake()
	{
		trfSkillDrinkBoost = tblSkillDrinkBoost.GetComponent<Transform>();

		// skill icons
		arTrfSkillIcon = new Transform[arGoSkillIcon.Length];
		for (int i = 0; i < arGoSkillIcon.Length; i ++)
			arTrfSkillIcon[i] = arGoSkillIcon[i].GetComponent<Transform>();

		// skill use time
		arFSkillTime = new float[(int)SkillAppInfo.SkillMax];
		arISkillTimeTotal = new int[(int)SkillAppInfo.SkillMax];
		arISkillTimeBefore = new int[(int)SkillAppInfo.SkillMax];
		for (int i = 0; i < (int)SkillAppInfo.SkillMax; i ++)
		{
			arFSkillTime[i] = 0;
			// Totals start at 1 so the progress ratio remaining / total has a non-zero divisor
			// before any timer is started; drinks below follow the same rule.
			arISkillTimeTotal[i] = 1;
			arISkillTimeBefore[i] = 0;
		}


		// drink icons
		arTrfDrinkIcon = new Transform[arGoDrinkIcon.Length];
		for (int i = 0; i < arGoDrinkIcon.Length; i ++)
			arTrfDrinkIcon[i] = arGoDrinkIcon[i].GetComponent<Transform>();

		// drink use time
		arFDrinkTime = new float[arGoDrinkIcon.Length];
		arIDrinkTimeTotal = new int[arGoDrinkIcon.Length];
		arIDrinkTimeBefore = new int[arGoDrinkIcon.Length];
		for (int i = 0; i < arGoDrinkIcon.Length; i ++)
		{
			arFDrinkTime[i] = 0;
			arIDrinkTimeTotal[i] = 1;
			arIDrinkTimeBefore[i] = 0;
		}

		if (null == boostLeftTimeList)
		{
			// boost count : 1 터치부스트, 2 타이머부스트, 3 판매부스트, 4 광고없이주문, 5 광고보고주문
			boostLeftTimeList = cmpConnectDBMgr.GetLeftTimeData(4);

			// tap boost
			if (!boostLeftTimeList[0].LeftTime.Equals(0))
			{
				Singleton<CAbilMgr>.Instance.SetBoost(true);
			}

			// time boost
			if (!boostLeftTimeList[1].LeftTime.Equals(0))
				Singleton<MMoneyMgr>.Instance.SetBoost(true);

			// sale boost
			if (!boostLeftTimeList[2].LeftTime.Equals(0))
				Singleton<CRewardMgr>.Instance.SetBoost(true);

			// autocook ads
			if (!boostLeftTimeList[3].LeftTime.Equals(0))
			{
				// Bought auto-cook wins: when both auto-cook slots hold time, the ad slot is
				// cleared so only one auto-cook mode runs.
				cmpACookMgr.SetAutoCook(true);
				boostLeftTimeList[4].LeftTime = 0;
			}
			else if (!boostLeftTimeList[4].LeftTime.Equals(0))
				cmpACookMgr.SetAutoCookAds(true);

			cmpACookMgr.SetEventInfo();
		}


		// boost icon
		arFBoostTimeFull = new float[arGoBoostIcon.Length];
		// Icons start hidden, and the full-time divisor starts at 1 until SetBoostIcon reads the
		// stored value.
		for (int i = 0; i < arGoBoostIcon.Length; i ++)
		{
			arGoBoostIcon[i].SetActive(false);
			arFBoostTimeFull[i] = 1;
		}
	}
	
	void Start()
	{
		StartCoroutine(Update1Sec());
	}
	
	void Update()
	{
		ProcessSkillDrink();
	}

	protected IEnumerator Update1Sec()
	{
		while (true)
		{
			yield return new WaitForSeconds(1f);

			// boost data
			for (int i = 1; i <= boostLeftTimeList.Count; i ++)
			{
				if (boostLeftTimeList[i - 1].LeftTime > 0)
					ChangeBoostTime(i);
			}
		}
	}

	/// <summary>
	/// Applies itime seconds at once to skills, drinks and boosts, carries overflow between the two
	/// combo timers, then refreshes all icons. bskill records that the skill loop already passed
	/// leftover time into the drink combo, so the drink loop skips that slot and the time is not
	/// subtracted twice.
	/// </summary>
	public void DecreaseTime(int itime)
	{
		bool bskill = false;

		// skill
		if (null != arFSkillTime && null != arFDrinkTime)
		{
			for (int i = 0; i < arFSkillTime.Length; i ++)
			{
				// skill : 3 is skilldrink
				if (i == (int)SkillAppInfo.SkillDrink && !iSkillDrink.Equals(I_ORDER_SKILL))
					continue;

				if (arFSkillTime[i] < 0)
					continue;

				// A skill with 0 seconds left also enters this branch for any positive itime, so
				// it is set to 0 and reported usable again.
				if (itime > arFSkillTime[i])
				{
					// skill drink
					if (i == (int)SkillAppInfo.SkillDrink)
					{
						bskill = true;

						// Leftover time passes to the drink combo: skill 10 s, drink 30 s and
						// itime 25 give iremain 15, so the drink keeps 15 s and takes the turn.
						// With the drink at 12 s instead, it ends too and the turn becomes none.
						int iremain = itime - (int)arFSkillTime[i];

						if (arFDrinkTime[(int)DrinkAppInfo.DrinkCombo] > 0)
						{
							if (iremain > arFDrinkTime[(int)DrinkAppInfo.DrinkCombo])
							{
								arFDrinkTime[(int)DrinkAppInfo.DrinkCombo] = 0;

								iSkillDrink = I_ORDER_NONE;
							}
							else
							{
								arFDrinkTime[(int)DrinkAppInfo.DrinkCombo] -= iremain;
								
								iSkillDrink = I_ORDER_DRINK;
							}
						}
						else
						{
							iSkillDrink = I_ORDER_NONE;
						}
					}
					
					arFSkillTime[i] = 0;
					
					cmpSkillMgr.SetUsableSkill(i);
				}
				else
				{
					arFSkillTime[i] -= itime;
				}
			}
		}

		// drink
		if (null != arFDrinkTime && null != arFSkillTime)
		{
			for (int i = 0; i < arFDrinkTime.Length; i ++)
			{
				// drink : 1 is skilldrink
				if (i == (int)DrinkAppInfo.DrinkCombo && (bskill || !iSkillDrink.Equals(I_ORDER_DRINK)))
					continue;

				if (arFDrinkTime[i] < 0)
					continue;
				
				if (itime > arFDrinkTime[i])
				{
					// skill drink
					if (i == (int)DrinkAppInfo.DrinkCombo)
					{
						// Mirror of the skill case: leftover drink time is taken from a waiting
						// SkillDrink timer, which is marked usable and ends the turn if that time
						// runs out.
						int iremain = itime - (int)arFDrinkTime[i];
						
						if (arFSkillTime[(int)SkillAppInfo.SkillDrink] > 0)
						{
							if (iremain > arFSkillTime[(int)SkillAppInfo.SkillDrink])
							{
								arFSkillTime[(int)SkillAppInfo.SkillDrink] = 0;
								
								cmpSkillMgr.SetUsableSkill((int)SkillAppInfo.SkillDrink);

								iSkillDrink = I_ORDER_NONE;
							}
							else
							{
								arFSkillTime[(int)SkillAppInfo.SkillDrink] -= iremain;

								iSkillDrink = I_ORDER_SKILL;
							}
						}
						else
						{
							iSkillDrink = I_ORDER_NONE;
						}
					}
					
					arFDrinkTime[i] = 0;
				}
				else
				{
					arFDrinkTime[i] -= itime;
				}
			}
		}

		// check
		CheckSkillDrinkTime();

		// boost data
		if (null == boostLeftTimeList)
			boostLeftTimeList = cmpConnectDBMgr.GetLeftTimeData(4);

		// tap boost
		if (boostLeftTimeList[0].LeftTime > 0)
		{
			if (boostLeftTimeList[0].LeftTime <= itime)
			{
				boostLeftTimeList[0].LeftTime = 0;
				Singleton<CAbilMgr>.Instance.SetBoost(false);
			}
			else
			{
				boostLeftTimeList[0].LeftTime -= itime;
				Singleton<CAbilMgr>.Instance.SetBoost(true);
			}
		}

		// time boost
		if (boostLeftTimeList[1].LeftTime > 0)
		{
			if (boostLeftTimeList[1].LeftTime <= itime)
			{
				boostLeftTimeList[1].LeftTime = 0;
				Singleton<MMoneyMgr>.Instance.SetBoost(false);
			}
			else
			{
				Singleton<MMoneyMgr>.Instance.SetBoost(true);
				boostLeftTimeList[1].LeftTime -= itime;
			}
		}

		// sale boost
		if (boostLeftTimeList[2].LeftTime > 0)
		{
			if (boostLeftTimeList[2].LeftTime <= itime)
			{
				boostLeftTimeList[2].LeftTime = 0;
				Singleton<CRewardMgr>.Instance.SetBoost(false);
			}
			else
			{
				Singleton<CRewardMgr>.Instance.SetBoost(true);
				boostLeftTimeList[2].LeftTime -= itime;
			}
		}

		// autocook
		if (boostLeftTimeList[3].LeftTime > 0)
		{
			if (boostLeftTimeList[3].LeftTime <= itime)
			{
				boostLeftTimeList[3].LeftTime = 0;
				cmpACookMgr.SetAutoCook(false);
			}
			else
			{
				boostLeftTimeList[3].LeftTime -= itime;
				cmpACookMgr.SetAutoCook(true);
			}
			cmpACookMgr.SetEventInfo();

			boostLeftTimeList[4].LeftTime = 0;
		}
		// autocookads
		else if (boostLeftTimeList[4].LeftTime > 0)
		{
			if (boostLeftTimeList[4].LeftTime <= itime)
			{
				boostLeftTimeList[4].LeftTime = 0;
				cmpACookMgr.SetAutoCookAds(false);
			}
			else
			{
				boostLeftTimeList[4].LeftTime -= itime;
				cmpACookMgr.SetAutoCookAds(true);
			}
		}

		// reset boost icon
		SetBoostIcon((int)BoostType.TapBoost, Singleton<CAbilMgr>.Instance.GetBoost(), boostLeftTimeList[0].LeftTime);
		SetBoostIcon((int)BoostType.TimeBoost, Singleton<MMoneyMgr>.Instance.GetBoost(), boostLeftTimeList[1].LeftTime);
		SetBoostIcon((int)BoostType.SaleBoost, Singleton<CRewardMgr>.Instance.GetBoost(), boostLeftTimeList[2].LeftTime);
		SetBoostIcon((int)BoostType.AutoCook, cmpACookMgr.GetAutoCookEnable(), boostLeftTimeList[3].LeftTime);
		SetBoostIcon((int)BoostType.AutoCookAds, cmpACookMgr.GetAutoCookAdsEnable(), boostLeftTimeList[4].LeftTime);
	}

	public bool GetSkillUsing(int index)
	{
		return (arFSkillTime[index] > 0);
	}


	/// <summary>
	/// Non-positive itime is ignored. A running skill is extended by adding to both the remaining
	/// time and the total, so the bar keeps its proportion: 5 of 10 plus 10 gives 15 of 20. A
	/// stopped skill starts fresh with its total equal to itime.
	/// </summary>
	public void SetSkillTime(int index, int itime)
	{
		if (itime > 0)
		{
			if (arFSkillTime[index] > 0)
			{
				arFSkillTime[index] += itime;
				arISkillTimeTotal[index] += itime;
			}
			else
			{
				arFSkillTime[index] = itime;
				arISkillTimeTotal[index] = itime;
			}

			// skill drink
			if (index == (int)SkillAppInfo.SkillDrink && iSkillDrink == I_ORDER_NONE)
				iSkillDrink = I_ORDER_SKILL;

			arISkillTimeBefore[index] = (int)arFSkillTime[index];
			arUi2dSkillPrg[index].fillAmount = 1;
			arLblSkillTime[index].text = arISkillTimeBefore[index].ToString();
			// Moving the icon under the visible table shows it, and repositionNow makes the table
			// lay out again.
			arTrfSkillIcon[index].SetParent(trfSkillDrinkBoost);
			
			tblSkillDrinkBoost.repositionNow = true;
		}
	}

	/// <summary>
	/// Same rules as SetSkillTime, applied to drinks; the drink combo takes the turn only if the
	/// turn is free.
	/// </summary>
	public void SetDrinkTime(int index, int itime)
	{
		if (itime > 0)
		{
			if (arFDrinkTime[index] > 0)
			{
				arFDrinkTime[index] += itime;
				arIDrinkTimeTotal[index] += itime;
			}
			else
			{
				arFDrinkTime[index] = itime;
				arIDrinkTimeTotal[index] = itime;
			}

			// skill drink
			if (index == (int)DrinkAppInfo.DrinkCombo && iSkillDrink == I_ORDER_NONE)
				iSkillDrink = I_ORDER_DRINK;

			arIDrinkTimeBefore[index] = (int)arFDrinkTime[index];
			arUi2dDrinkPrg[index].fillAmount = 1;
			arLblDrinkTime[index].text = arIDrinkTimeBefore[index].ToString();
			arTrfDrinkIcon[index].SetParent(trfSkillDrinkBoost);

			tblSkillDrinkBoost.repositionNow = true;
		}
	}



	/// <summary>
	/// Counts active skill and drink timers down by deltaTime, updates bars and labels, and on
	/// expiry hides the icon and passes the combo turn on. It ends by forwarding the same deltaTime
	/// to the ability, crit-rate, grow-tap and auto-tap managers.
	/// </summary>
	public void ProcessSkillDrink()
	{
		// skill time check
		if (null != arFSkillTime)
		{
			for (int i = 0; i < arFSkillTime.Length; i ++)
			{
				// skill : 3 is skilldrink
				if (i == (int)SkillAppInfo.SkillDrink && !iSkillDrink.Equals(I_ORDER_SKILL))
					continue;

				if (arFSkillTime[i] > 0)
				{
					arFSkillTime[i] -= Time.deltaTime;
					arUi2dSkillPrg[i].fillAmount = arFSkillTime[i] / arISkillTimeTotal[i];
					// 1초 단위로만 갱신해준다
					int iremain = (int)(arFSkillTime[i] + 0.99f);
					if (!iremain.Equals(arISkillTimeBefore[i]))
					{
						arISkillTimeBefore[i] = iremain;
						arLblSkillTime[i].text = iremain.ToString();
					}

					if (arFSkillTime[i] <= 0)
					{
						arTrfSkillIcon[i].SetParent(trfSkillDrinkBoostInvisible);

						tblSkillDrinkBoost.repositionNow = true;

						// Only skills fire a finish event; expiring drinks just hide their icon.
						arMethodSkillFinish[i].Invoke();
						cmpSkillMgr.SetUsableSkill(i);


						// reset skill drink
						if (i == (int)SkillAppInfo.SkillDrink)
						{
							// When the combo skill ends, a waiting drink combo timer gets the turn
							// and starts counting on the next frame.
							if (arFDrinkTime[(int)DrinkAppInfo.DrinkCombo] > 0)
								iSkillDrink = I_ORDER_DRINK;
							else
								iSkillDrink = I_ORDER_NONE;
						}
					}
				}
			}
		}
		
		// drink time check
		if (null != arFDrinkTime)
		{
			for (int i = 0; i < arFDrinkTime.Length; i ++)
			{
				// drink : 1 is skilldrink
				if (i == (int)DrinkAppInfo.DrinkCombo && !iSkillDrink.Equals(I_ORDER_DRINK))
					continue;

				if (arFDrinkTime[i] > 0)
				{
					arFDrinkTime[i] -= Time.deltaTime;
					arUi2dDrinkPrg[i].fillAmount = arFDrinkTime[i] / arIDrinkTimeTotal[i];
					// 1초 단위로만 갱신해준다
					int iremain = (int)(arFDrinkTime[i] + 0.99f);
					if (!iremain.Equals(arIDrinkTimeBefore[i]))
					{
						arIDrinkTimeBefore[i] = iremain;
						arLblDrinkTime[i].text = iremain.ToString();
					}
					
					if (arFDrinkTime[i] <= 0)
					{
						arTrfDrinkIcon[i].SetParent(trfSkillDrinkBoostInvisible);
						
						tblSkillDrinkBoost.repositionNow = true;



						// reset skill drink
						if (i == (int)DrinkAppInfo.DrinkCombo)
						{
							if (arFSkillTime[(int)SkillAppInfo.SkillDrink] > 0)
								iSkillDrink = I_ORDER_SKILL;
							else
								iSkillDrink = I_ORDER_NONE;
						}
					}
				}
			}
		}

		// ability mgr
		Singleton<CAbilMgr>.Instance.ProcessTime(Time.deltaTime);
		// critperc mgr
		Singleton<CCRateMgr>.Instance.ProcessTime(Time.deltaTime);
		// growtap mgr
		Singleton<GTapMgr>.Instance.ProcessTime(Time.deltaTime);

		// autotap mgr
		cmpATapMgr.ProcessTime(Time.deltaTime);
	}

	/// <summary>
	/// Resyncs every slot without the turn check, so a waiting combo timer is also shown with its
	/// current value. Every skill at or below zero fires its finish event and is marked usable on
	/// each call, not only at the moment it ends.
	/// </summary>
	protected void CheckSkillDrinkTime()
	{
		// skill time check
		if (null != arFSkillTime)
		{
			for (int i = 0; i < arFSkillTime.Length; i ++)
			{
				if (arFSkillTime[i] > 0)
				{
					int iremain = (int)(arFSkillTime[i] + 0.99f);
					if (!iremain.Equals(arISkillTimeBefore[i]))
					{
						arISkillTimeBefore[i] = iremain;
						arLblSkillTime[i].text = iremain.ToString();
					}
					arUi2dSkillPrg[i].fillAmount = arFSkillTime[i] / arISkillTimeTotal[i];
					arTrfSkillIcon[i].SetParent(trfSkillDrinkBoost);
				}
				else
				{
					arUi2dSkillPrg[i].fillAmount = 0;
					arTrfSkillIcon[i].SetParent(trfSkillDrinkBoostInvisible);
					
					arMethodSkillFinish[i].Invoke();
					cmpSkillMgr.SetUsableSkill(i);
				}
			}
		}
		
		// drink time check
		if (null != arFDrinkTime)
		{
			for (int i = 0; i < arFDrinkTime.Length; i ++)
			{
				if (arFDrinkTime[i] > 0)
				{
					int iremain = (int)(arFDrinkTime[i] + 0.99f);
					if (!iremain.Equals(arIDrinkTimeBefore[i]))
					{
						arIDrinkTimeBefore[i] = iremain;
						arLblDrinkTime[i].text = iremain.ToString();
					}

					arUi2dDrinkPrg[i].fillAmount = arFDrinkTime[i] / arIDrinkTimeTotal[i];
					arTrfDrinkIcon[i].SetParent(trfSkillDrinkBoost);
				}
				else
				{
					arUi2dDrinkPrg[i].fillAmount = 0;
					arTrfDrinkIcon[i].SetParent(trfSkillDrinkBoostInvisible);
				}
			}
		}
		
		tblSkillDrinkBoost.repositionNow = true;
	}



	/// <summary>
	/// Tap, time and sale boosts add iaddtime to time already running, or start from it. The new
	/// total is stored in PlayerPrefs as the full time, which SetBoostIcon reads back, so the bar
	/// restarts full: 100 s left plus 300 gives 400 of 400.
	/// </summary>
	public void SetBoostTime(int inum, int iaddtime, bool befc = false)
	{
		switch (inum)
		{
			// 터치 부스트
		case (int)BoostType.TapBoost:
			if (boostLeftTimeList[0].LeftTime > 0)
				boostLeftTimeList[0].LeftTime += iaddtime;
			else
				boostLeftTimeList[0].LeftTime = iaddtime;
			PlayerPrefs.SetFloat("boosttap", boostLeftTimeList[0].LeftTime);
			SetBoostIcon((int)BoostType.TapBoost, true, boostLeftTimeList[0].LeftTime, befc);
			Singleton<CAbilMgr>.Instance.SetBoost(true);
			break;
			
			// 타이머 부스트
		case (int)BoostType.TimeBoost:
			if (boostLeftTimeList[1].LeftTime > 0)
				boostLeftTimeList[1].LeftTime += iaddtime;
			else
				boostLeftTimeList[1].LeftTime = iaddtime;
			PlayerPrefs.SetFloat("boosttime", boostLeftTimeList[1].LeftTime);
			SetBoostIcon((int)BoostType.TimeBoost, true, boostLeftTimeList[1].LeftTime, befc);
			Singleton<MMoneyMgr>.Instance.SetBoost(true);
			break;

			// 요리 판매 부스트
		case (int)BoostType.SaleBoost:
			if (boostLeftTimeList[2].LeftTime > 0)
				boostLeftTimeList[2].LeftTime += iaddtime;
			else
				boostLeftTimeList[2].LeftTime = iaddtime;
			PlayerPrefs.SetFloat("boostcook", boostLeftTimeList[2].LeftTime);
			SetBoostIcon((int)BoostType.SaleBoost, true, boostLeftTimeList[2].LeftTime, befc);
			Singleton<CRewardMgr>.Instance.SetBoost(true);

			cmpSkillMgr.ReInitItems();
			break;
			
			// 자동 주문
		case (int)BoostType.AutoCook:
			// Bought auto-cook replaces rather than adds, and cancels any ad auto-cook time and
			// icon.
			boostLeftTimeList[3].LeftTime = iaddtime;
			boostLeftTimeList[4].LeftTime = 0;
			PlayerPrefs.SetFloat("boostautocook", boostLeftTimeList[3].LeftTime);
			SetBoostIcon((int)BoostType.AutoCookAds, false, 0);
			SetBoostIcon((int)BoostType.AutoCook, true, boostLeftTimeList[3].LeftTime, befc);
			cmpACookMgr.SetAutoCook(true);
			cmpACookMgr.SetEventInfo();
			break;
			
			// 자동 주문 광고
		case (int)BoostType.AutoCookAds:
			// Ad auto-cook is refused while bought auto-cook has time, and this return also skips
			// PlayerPrefs.Save. Both auto-cook kinds store their full time under the same
			// "boostautocook" key.
			if (boostLeftTimeList[3].LeftTime > 0)
				return;
			boostLeftTimeList[4].LeftTime = iaddtime;
			PlayerPrefs.SetFloat("boostautocook", boostLeftTimeList[4].LeftTime);
			SetBoostIcon((int)BoostType.AutoCookAds, true, boostLeftTimeList[4].LeftTime, befc);
			cmpACookMgr.SetAutoCookAds(true);
			break;
		}

		PlayerPrefs.Save();
	}

	/// <summary>
	/// inum is a BoostType value; its slot is inum − 1, and values past the icon array are ignored.
	/// itime is also written into the slot, so passing 0 clears the boost's time.
	/// </summary>
	public void SetBoostIcon(int inum, bool bshow, int itime, bool befc = false)
	{
		int iindex = inum - 1;
		
		if (iindex >= arGoBoostIcon.Length)
			return;
	
		arGoBoostIcon[iindex].SetActive(bshow);
		if (iindex < boostLeftTimeList.Count)
			boostLeftTimeList[iindex].LeftTime = itime;

		// A negative time shows a full bar with no label.
		if (itime < 0)
		{
			arUi2dBoostPrg[iindex].fillAmount = 1;
			arLblBoostTime[iindex].text = string.Empty;
		}
		else
		{
			// boost full time
			switch (inum)
			{
			case (int)BoostType.TapBoost:
				// The full time comes from PlayerPrefs with itime as the default. It is raised to
				// itime if smaller, so the fill stays within 0 to 1.
				arFBoostTimeFull[iindex] = PlayerPrefs.GetFloat("boosttap", itime);
				break;
				
			case (int)BoostType.TimeBoost:
				arFBoostTimeFull[iindex] = PlayerPrefs.GetFloat("boosttime", itime);
				break;

			case (int)BoostType.SaleBoost:
				arFBoostTimeFull[iindex] = PlayerPrefs.GetFloat("boostcook", itime);
				break;

			case (int)BoostType.AutoCook:
				arFBoostTimeFull[iindex] = PlayerPrefs.GetFloat("boostautocook", itime);
				break;

			case (int)BoostType.AutoCookAds:
				arFBoostTimeFull[iindex] = PlayerPrefs.GetFloat("boostautocook", itime);
				break;
			}

			if (arFBoostTimeFull[iindex] < itime)
				arFBoostTimeFull[iindex] = itime;


			if (iindex < boostLeftTimeList.Count)
			{
				arUi2dBoostPrg[iindex].fillAmount = boostLeftTimeList[iindex].LeftTime / arFBoostTimeFull[iindex];
				// Minutes are rounded up: 60 s shows "1m" and 61 s shows "2m".
				arLblBoostTime[iindex].text = string.Format("{0}m", (boostLeftTimeList[iindex].LeftTime - 1) / 60 + 1);
			}
		}

		arGoBoostIcon[iindex].transform.localScale = Vector3.one;

		// reposition
		tblSkillDrinkBoost.repositionNow = true;
		
		if (befc)
			StartCoroutine(ShowBoostIconEfc(iindex));
	}

	/// <summary>
	/// Waits to the end of the frame and one more frame, then replays the scale tween from its
	/// start. After the tween's delay plus duration it lays the table out again.
	/// </summary>
	protected IEnumerator ShowBoostIconEfc(int index)
	{
		yield return new WaitForEndOfFrame();

		yield return null;
		
		arTwsBoostIcon[index].ResetToBeginning();
		arTwsBoostIcon[index].PlayForward();
		
		yield return new WaitForSeconds(arTwsBoostIcon[index].duration + arTwsBoostIcon[index].delay);

		// reposition
		tblSkillDrinkBoost.repositionNow = true;
	}

	/// <summary>
	/// Takes one second off the boost for BoostType value inum. At zero the matching effect is
	/// switched off, the full time is reset to 1 and the icon is hidden. An unknown inum returns
	/// without touching the UI.
	/// </summary>
	protected void ChangeBoostTime(int inum)
	{
		int iindex = inum - 1;

		if (boostLeftTimeList[iindex].LeftTime <= 0)
			return;

		boostLeftTimeList[iindex].LeftTime --;
		if (boostLeftTimeList[iindex].LeftTime <= 0)
		{
			switch (inum)
			{
			case (int)BoostType.TapBoost:
				Singleton<CAbilMgr>.Instance.SetBoost(false);
				break;

			case (int)BoostType.TimeBoost:
				Singleton<MMoneyMgr>.Instance.SetBoost(false);
				break;

			case (int)BoostType.SaleBoost:
				Singleton<CRewardMgr>.Instance.SetBoost(false);
				break;

			case (int)BoostType.AutoCook:
				cmpACookMgr.SetAutoCook(false);
				cmpACookMgr.SetEventInfo();
				break;

			case (int)BoostType.AutoCookAds:
				cmpACookMgr.SetAutoCookAds(false);
				break;

			default:
				return;
			}
			
			boostLeftTimeList[iindex].LeftTime = 0;
			arFBoostTimeFull[iindex] = 1;
			
			SetBoostIcon(inum, false, 0);
		}

		arUi2dBoostPrg[iindex].fillAmount = boostLeftTimeList[iindex].LeftTime / arFBoostTimeFull[iindex];
		// Here the minute label is remaining / 60 + 1, so 90 s shows "2m".
		arLblBoostTime[iindex].text = string.Format("{0}m", (boostLeftTimeList[iindex].LeftTime / 60) + 1);
	}

	/// <summary>
	/// Switches every boost off, zeroes its time and hides its icon, walking slots in BoostType
	/// order; the default case ends the loop at the first slot with no known type.
	/// </summary>
	public void ResetBoostTime()
	{
		for (int i = 0; i < boostLeftTimeList.Count; i ++)
		{
			switch (i + 1)
			{
			case (int)BoostType.TapBoost:
				Singleton<CAbilMgr>.Instance.SetBoost(false);
				break;
				
			case (int)BoostType.TimeBoost:
				Singleton<MMoneyMgr>.Instance.SetBoost(false);
				break;
				
			case (int)BoostType.SaleBoost:
				Singleton<CRewardMgr>.Instance.SetBoost(false);
				break;
				
			case (int)BoostType.AutoCook:
				cmpACookMgr.SetAutoCook(false);
				cmpACookMgr.SetEventInfo();
				break;
				
			case (int)BoostType.AutoCookAds:
				cmpACookMgr.SetAutoCookAds(false);
				break;

			default:
				return;
			}
			
			boostLeftTimeList[i].LeftTime = 0;
			arFBoostTimeFull[i] = 1;
			
			SetBoostIcon(i + 1, false, 0);
		}
	}
}
