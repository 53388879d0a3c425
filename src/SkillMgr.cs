/*
 * Runs the skill panel: it builds one row per skill from TCDataMgr's skill data and keeps parallel
 * per-skill lists of effect values, active durations, cooldowns and level-up prices. It also
 * drives the skill buttons' cooldown display. Awake restores saved cooldowns, Start builds the
 * rows and only then clears bLoading, and Update counts cooldowns down each frame. Level-up
 * buttons charge GameMoneyMgr, raise level and price, save through ConnectDBMgr and rewrite the
 * row's texts and buttons. Invoking a skill starts its full cooldown, saves remaining times and
 * hands duration and power to other managers.
 */
using UnityEngine;
using System.Collections.Generic;
using ScottGarland;

/// <summary>
/// 스킬 매니저
/// </summary>
public class SkillMgr : MonoBehaviour
{
	/// <summary>
	/// Compared against a skill's EfcType; a value of 0 selects the effect formula that divides by
	/// 1000.
	/// </summary>
	protected const int VAR_EfcType = 0;
	protected const int VAR_BaseEfc = 1;
	protected const int VAR_AddEfc = 2;
	protected const int VAR_SkillTime = 3;
	protected const int VAR_ReuseTime = 4;
	protected const int VAR_PriceBase = 5;
	protected const int VAR_PriceLvUp = 6;

	/// <summary>
	/// The audio arrays and all per-skill UI arrays below are indexed with the same skill index as
	/// skillDataList, so they need an entry for each skill index used.
	/// </summary>
	[Header("Tool Sound")]
	public AudioSource	asUseGold;
	public AudioSource[]	asSkillInvoke;

	[Header("Skill UI")]
	public GameObject	prfSkillItem;
	public UITable		tblSkill;
	public UIScrollView	svSkill;
	protected UIPanel		panelSkill;

	[Header("Skill Use UI")]
	public UnityEngine.Events.UnityEvent[]	arMethodSkillStart;
	public UIButton[]	arBtnSkillInvoke;
	public UISprite[]	arUi2dSkillIcon;
	public UISprite[]	arUi2dSkillReuse;
	public UILabel[]	arLblSkillReuse;

	/// <summary>
	/// Row components created in CreateItems; position i belongs to skillDataList[i].
	/// </summary>
	protected List<SkillItem>	skillItemList;

	/// <summary>
	/// Effect from level alone; fCurSkillEfcList adds SPowerMgr's bonus for that skill and is what
	/// the descriptions and skill starts use.
	/// </summary>
	protected List<float>					fSkillEfcList;
	protected List<float>					fCurSkillEfcList;
	/// <summary>
	/// Rounded-up cooldown seconds stored when a skill is invoked; a label's text is rewritten only
	/// when the current rounded seconds differ from this value.
	/// </summary>
	protected List<int>						iSkillReuseTimeBefList;
	/// <summary>
	/// Saved cooldown rows loaded from ConnectDBMgr; their LeftTime is written back as whole
	/// seconds by SaveSkillUseInfo.
	/// </summary>
	protected List<LeftTimeData>	skillLeftTimeList;
	/// <summary>
	/// Remaining cooldown seconds per skill, reduced by frame time in ProcessReuseSkill; an entry
	/// can end slightly below zero.
	/// </summary>
	protected List<float>					fSkillReuseTimeList;
	/// <summary>
	/// Full cooldown per skill: the data ReuseTime times SRTimeMgr's percent for that skill.
	/// </summary>
	protected List<float>					fSkillReuseTimeTotalList;
	/// <summary>
	/// Active duration per skill: the data SkillTime plus SUTimeMgr's bonus points.
	/// </summary>
	protected List<int>						iSkillUseTimeTotalList;
	/// <summary>
	/// Single-level price including SPriceMgr's percent; the 10 and 100 lists hold summed
	/// multi-level prices and stay 0 until the row's multi option is open.
	/// </summary>
	protected List<BigInteger>		biSkillPriceList;
	protected List<BigInteger>		biSkillPrice10List;
	protected List<BigInteger>		biSkillPrice100List;

	/// <summary>
	/// Number of skills still cooling down, recounted by ProcessReuseSkill and CheckReuseSkill and
	/// returned by GetReuseSkillCount.
	/// </summary>
	protected int 	iSkillReuse;

	protected float	fSvOffset;

	[Header("Manager Component")]
	public CookMgr	cmpCookMgr;
	public MissionMgr	cmpMissionMgr;
	public AchieveMgr	cmpAchieveMgr;
	public UIGame		cmpUIGame;
	public UseTimeMgr cmpUTMgr;
	public TutoMgr		cmpTutoMgr;
	public ConnectDBMgr	cmpConnectDBMgr;
	public ATapMgr	cmpATapMgr;

	// Loading
	protected bool	bLoading = true;

	// for smooth scrolling view.
	protected int iMaxCellCount = 1;
	/// <summary>
	/// Height of one row; with the view height it gives the whole-row count and leftover offset
	/// computed in Awake.
	/// </summary>
	protected float fCellHeight = 100;

	/// <summary>
	/// UNITY : Awake.
	/// </summary>
	void Awake()
	{
		// Loading
		bLoading = true;

		// Initialize : for smooth scrolling view.
		panelSkill = svSkill.GetComponent<UIPanel>();
		// Example: a 450-high view and 100-high rows give 4 whole rows and a 50 offset.
		fCellHeight = prfSkillItem.GetComponent<UISprite>().height;
		fSvOffset = panelSkill.GetViewSize().y % fCellHeight;
		iMaxCellCount = (int)(panelSkill.GetViewSize().y / fCellHeight);

		skillItemList = new List<SkillItem>();

		fSkillEfcList	= new List<float>();
		fCurSkillEfcList= new List<float>();
		biSkillPriceList	= new List<BigInteger>();
		biSkillPrice10List	= new List<BigInteger>();
		biSkillPrice100List	= new List<BigInteger>();

		iSkillUseTimeTotalList = new List<int>();

		iSkillReuseTimeBefList = new List<int>();

		fSkillReuseTimeList	= new List<float>();
		// Indexed by skill index in the loop below, so the saved list needs at least as many rows
		// as skillDataList.
		skillLeftTimeList = cmpConnectDBMgr.GetLeftTimeData((int)eDBDataType.eSkill_Count);
		fSkillReuseTimeTotalList = new List<float>();
		for(int i = 0; i < Singleton<TCDataMgr>.Instance.skillDataList.Count; i++)
		{
			iSkillReuseTimeBefList.Add(0);
			// Example: ReuseTime 300 and a percent of 0.8 give a 240-second full cooldown.
			fSkillReuseTimeTotalList.Add(Singleton<TCDataMgr>.Instance.skillDataList[i].ReuseTime * Singleton<SRTimeMgr>.Instance.GetTotalPercent(i));
			fSkillReuseTimeList.Add(skillLeftTimeList[i].LeftTime);
			// A saved remaining time longer than the current full cooldown is cut down to it, so
			// 260 saved against 240 becomes 240.
			if(fSkillReuseTimeList[i] > fSkillReuseTimeTotalList[i])
				fSkillReuseTimeList[i] = fSkillReuseTimeTotalList[i];
		}

		// Provisional count; CheckReuseSkill, run from CreateItems in Start, recounts it from the
		// real cooldowns.
		iSkillReuse = (int)eSkillList.eSkill_Count;

		// Passing false makes ReloadLanguage return at once, which is needed here because
		// skillItemList is still empty until CreateItems runs.
		ReloadLanguage(false);
	}

	/// <summary>
	/// UNITY : Start.
	/// </summary>
	void Start()
	{
		// Rows must exist before bLoading is cleared, because every button and skill handler
		// indexes skillItemList and returns early while bLoading is set.
		CreateItems();

		// Loading
		bLoading = false;
	}
	
	/// <summary>
	/// UNITY : Update.
	/// </summary>
	void Update()
	{
		ProcessReuseSkill();
	}

	/// <summary>
	/// Rewrites each row's name and description in the current language; with bdetail false it does
	/// nothing.
	/// </summary>
	public void ReloadLanguage(bool bdetail)
	{
		if(!bdetail)
			return;

		for(int i = 0; i < Singleton<TCDataMgr>.Instance.skillDataList.Count; i++)
		{
			skillItemList[i].SetName(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.skillDataList[i].Name));
			string sdesc = LocalizationText.GetText(Singleton<TCDataMgr>.Instance.skillDataList[i].Desc);
			// The description text takes two placeholders, the effect and the active duration.
			// eSkill4 shows the effect truncated to an int. eSkill3 shows a gold amount:
			// CurCookRew times CRewardMgr's percent, times the effect times TGoldMgr's percent.
			// Every other skill shows the raw float effect.
			switch(i)
			{
			case (int)eSkillList.eSkill4:
				sdesc = string.Format(sdesc, (int)fCurSkillEfcList[i], iSkillUseTimeTotalList[i]);
				break;
			case (int)eSkillList.eSkill3:
				sdesc = string.Format(sdesc, BigInteger.MultiplyFloat(BigInteger.MultiplyFloat(TCDataMgr.playData.CurCookRew, Singleton<CRewardMgr>.Instance.GetTotalPercent(TCDataMgr.playData.CookLevel, CookMgr.GetFoodIndex(), false)), fCurSkillEfcList[i] * Singleton<TGoldMgr>.Instance.GetTotalPercent() ).ToStringFormat(), iSkillUseTimeTotalList[i]);
				break;
			default:
				sdesc = string.Format(sdesc, fCurSkillEfcList[i], iSkillUseTimeTotalList[i]);
				break;
			}
			skillItemList[i].SetEffect(sdesc);
		}
	}

	/// <summary>
	/// 항목 생성
	/// </summary>
	protected void CreateItems()
	{
		skillItemList.Clear();
		fSkillEfcList.Clear();
		fCurSkillEfcList.Clear();
		iSkillUseTimeTotalList.Clear();
		biSkillPriceList.Clear();
		biSkillPrice10List.Clear();
		biSkillPrice100List.Clear();

		for(int i = 0; i < Singleton<TCDataMgr>.Instance.skillDataList.Count; i++)
		{
			GameObject pObjSkillItem = Object.Instantiate(prfSkillItem);
			// Set Transform.
			pObjSkillItem.transform.SetParent(tblSkill.transform);
			// Reset after SetParent so the row takes the table's scale and the table can place it
			// when it repositions.
			pObjSkillItem.transform.localScale = Vector3.one;
			pObjSkillItem.transform.localPosition = Vector3.zero;
			skillItemList.Add(pObjSkillItem.GetComponent<SkillItem>());

			// EfcType 0: 0.00001 + (BaseEfc + AddEfc × (Level − 1)) / 1000. With BaseEfc 500,
			// AddEfc 10 and Level 3 this gives 0.00001 + 520/1000 = 0.52001. EfcType 1 uses the
			// same sum unscaled (520.00001), and any other type gives 0.
			if(Singleton<TCDataMgr>.Instance.skillDataList[i].EfcType.Equals(VAR_EfcType))
				fSkillEfcList.Add(0.00001f + (Singleton<TCDataMgr>.Instance.skillDataList[i].BaseEfc + Singleton<TCDataMgr>.Instance.skillDataList[i].AddEfc * (Singleton<TCDataMgr>.Instance.skillDataList[i].Level - 1))/1000.0f);
			else if(Singleton<TCDataMgr>.Instance.skillDataList[i].EfcType.Equals(1))
				fSkillEfcList.Add(0.00001f + Singleton<TCDataMgr>.Instance.skillDataList[i].BaseEfc + Singleton<TCDataMgr>.Instance.skillDataList[i].AddEfc * (Singleton<TCDataMgr>.Instance.skillDataList[i].Level - 1));
			else
				fSkillEfcList.Add(0.0f);

			fCurSkillEfcList.Add(fSkillEfcList[i] + Singleton<SPowerMgr>.Instance.GetTotalPercent(i));
			iSkillUseTimeTotalList.Add(Singleton<TCDataMgr>.Instance.skillDataList[i].SkillTime + Singleton<SUTimeMgr>.Instance.GetTotalPoint(i));

			skillItemList[i].index = i;
			skillItemList[i].cmpSkillMgr = this;
			skillItemList[i].SetName(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.skillDataList[i].Name));
			skillItemList[i].SetIcon(Singleton<TCDataMgr>.Instance.skillDataList[i].Path);
			skillItemList[i].SetSound(asUseGold);
			skillItemList[i].SetAddEffect(Singleton<TCDataMgr>.Instance.skillDataList[i].EfcType, Singleton<TCDataMgr>.Instance.skillDataList[i].AddEfc);
			string sdesc = LocalizationText.GetText(Singleton<TCDataMgr>.Instance.skillDataList[i].Desc);
			switch(i)
			{
			case (int)eSkillList.eSkill4:
				sdesc = string.Format(sdesc, (int)fCurSkillEfcList[i], iSkillUseTimeTotalList[i]);
				break;
			case (int)eSkillList.eSkill3:
				sdesc = string.Format(sdesc, BigInteger.MultiplyFloat(BigInteger.MultiplyFloat(TCDataMgr.playData.CurCookRew, Singleton<CRewardMgr>.Instance.GetTotalPercent(TCDataMgr.playData.CookLevel, CookMgr.GetFoodIndex(), false)), fCurSkillEfcList[i] * Singleton<TGoldMgr>.Instance.GetTotalPercent() ).ToStringFormat(), iSkillUseTimeTotalList[i]);
				break;
			default:
				sdesc = string.Format(sdesc, fCurSkillEfcList[i], iSkillUseTimeTotalList[i]);
				break;
			}
			skillItemList[i].SetEffect(sdesc);

			// Only the single-level price is computed here; the 10 and 100 prices start at 0 and
			// are filled by ReInitPrice or UpgradeSkillItem once the row's multi option is open.
			biSkillPriceList.Add(BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.skillDataList[i].CurPrice, Singleton<SPriceMgr>.Instance.GetTotalPercent()));
			biSkillPrice10List.Add(0);
			biSkillPrice100List.Add(0);
			skillItemList[i].SetPrice(biSkillPriceList[i].ToStringFormat(), "0", "0");

			// 10 and 100 buttons start disabled whatever the player's money.
			skillItemList[i].SetLevelUpBtn((TCDataMgr.playData.GameMoney >= biSkillPriceList[i]), false, false);
			skillItemList[i].SetLevel(Singleton<TCDataMgr>.Instance.skillDataList[i].Level);
		}
		// Asks the table to lay out the new rows.
		tblSkill.repositionNow = true;

		// Sets every button, fill and label from the cooldowns restored in Awake and recounts
		// iSkillReuse.
		CheckReuseSkill();
	}

	/// <summary>
	/// ReInit.
	/// </summary>
	public void ReInitPrice()
	{
		if(Singleton<TCDataMgr>.Instance.skillDataList == null || skillItemList == null || biSkillPriceList == null)
			return;

		for (int i = 0; i < Singleton<TCDataMgr>.Instance.skillDataList.Count; i++)
		{
			biSkillPriceList[i] = BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.skillDataList[i].CurPrice, Singleton<SPriceMgr>.Instance.GetTotalPercent());
			if(skillItemList[i].GetMultiOpen())
			{
				biSkillPrice10List[i] = GetMultiLvUpPrice(i, 10);
				biSkillPrice100List[i] = GetMultiLvUpPrice(i, 100);
				skillItemList[i].SetPrice(biSkillPriceList[i].ToStringFormat(), biSkillPrice10List[i].ToStringFormat(), biSkillPrice100List[i].ToStringFormat());
				skillItemList[i].SetLevelUpBtn((TCDataMgr.playData.GameMoney >= biSkillPriceList[i]), (TCDataMgr.playData.GameMoney >= biSkillPrice10List[i]), (TCDataMgr.playData.GameMoney >= biSkillPrice100List[i]));
			}
			else
			{
				// Closed multi option: 10 and 100 show "0" and their buttons stay disabled.
				skillItemList[i].SetPrice(biSkillPriceList[i].ToStringFormat(), "0", "0");
				skillItemList[i].SetLevelUpBtn((TCDataMgr.playData.GameMoney >= biSkillPriceList[i]), false, false);
			}
		}
	}

	/// <summary>
	/// 현재 파워 리셋  index -> Efc
	/// </summary>
	public void ReInitPower(int index)
	{
		if(Singleton<TCDataMgr>.Instance.skillDataList == null || skillItemList == null || biSkillPriceList == null)
			return;

		fCurSkillEfcList[index] = fSkillEfcList[index] + Singleton<SPowerMgr>.Instance.GetTotalPercent(index);
		string sdesc = LocalizationText.GetText(Singleton<TCDataMgr>.Instance.skillDataList[index].Desc);
		switch(index)
		{
		case (int)eSkillList.eSkill4:
			sdesc = string.Format(sdesc, (int)fCurSkillEfcList[index], iSkillUseTimeTotalList[index]);
			break;
		case (int)eSkillList.eSkill3:
			sdesc = string.Format(sdesc, BigInteger.MultiplyFloat(BigInteger.MultiplyFloat(TCDataMgr.playData.CurCookRew, Singleton<CRewardMgr>.Instance.GetTotalPercent(TCDataMgr.playData.CookLevel, CookMgr.GetFoodIndex(), false)), fCurSkillEfcList[index] * Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat(), iSkillUseTimeTotalList[index]);
			break;
		default:
			sdesc = string.Format(sdesc, fCurSkillEfcList[index], iSkillUseTimeTotalList[index]);
			break;
		}
		skillItemList[index].SetEffect(sdesc);
	}

	/// <summary>
	/// 사용 시간 리셋  index -> Efc
	/// </summary>
	public void ReInitUseTime(int index)
	{
		if(Singleton<TCDataMgr>.Instance.skillDataList == null || skillItemList == null || biSkillPriceList == null)
			return;

		iSkillUseTimeTotalList[index] = Singleton<TCDataMgr>.Instance.skillDataList[index].SkillTime + Singleton<SUTimeMgr>.Instance.GetTotalPoint(index);
		string sdesc = LocalizationText.GetText(Singleton<TCDataMgr>.Instance.skillDataList[index].Desc);
		switch(index)
		{
		case (int)eSkillList.eSkill4:
			sdesc = string.Format(sdesc, (int)fCurSkillEfcList[index], iSkillUseTimeTotalList[index]);
			break;
		case (int)eSkillList.eSkill3:
			sdesc = string.Format(sdesc, BigInteger.MultiplyFloat(BigInteger.MultiplyFloat(TCDataMgr.playData.CurCookRew, Singleton<CRewardMgr>.Instance.GetTotalPercent(TCDataMgr.playData.CookLevel, CookMgr.GetFoodIndex(), false)), fCurSkillEfcList[index] * Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat(), iSkillUseTimeTotalList[index]);
			break;
		default:
			sdesc = string.Format(sdesc, fCurSkillEfcList[index], iSkillUseTimeTotalList[index]);
			break;
		}
		skillItemList[index].SetEffect(sdesc);
	}

	/// <summary>
	/// 재사용 시간 리셋  index -> Efc
	/// </summary>
	public void ReInitReuseTime(int index)
	{
		if(Singleton<TCDataMgr>.Instance.skillDataList == null || skillItemList == null || biSkillPriceList == null)
			return;

		fSkillReuseTimeTotalList[index] = Singleton<TCDataMgr>.Instance.skillDataList[index].ReuseTime * Singleton<SRTimeMgr>.Instance.GetTotalPercent(index);
		if(fSkillReuseTimeList[index] > fSkillReuseTimeTotalList[index])
			fSkillReuseTimeList[index] = fSkillReuseTimeTotalList[index];

		// Refreshes fill, label and button for every skill, because the fill ratio uses the new
		// total.
		CheckReuseSkill();
	}

	/// <summary>
	/// ReInit.
	/// </summary>
	public void ReInitItems()
	{
		for(int i = 0; i < Singleton<TCDataMgr>.Instance.skillDataList.Count; i++)
		{
			if(skillItemList[i].GetMultiOpen())
				skillItemList[i].SetLevelUpBtn((TCDataMgr.playData.GameMoney >= biSkillPriceList[i]), (TCDataMgr.playData.GameMoney >= biSkillPrice10List[i]), (TCDataMgr.playData.GameMoney >= biSkillPrice100List[i]));
			else
				skillItemList[i].SetLevelUpBtn((TCDataMgr.playData.GameMoney >= biSkillPriceList[i]), false, false);

			switch(i)
			{
			case (int)eSkillList.eSkill3:
				string sdesc = LocalizationText.GetText(Singleton<TCDataMgr>.Instance.skillDataList[i].Desc);
				sdesc = string.Format(sdesc, BigInteger.MultiplyFloat(BigInteger.MultiplyFloat(TCDataMgr.playData.CurCookRew, Singleton<CRewardMgr>.Instance.GetTotalPercent(TCDataMgr.playData.CookLevel, CookMgr.GetFoodIndex(), false)), fCurSkillEfcList[i] * Singleton<TGoldMgr>.Instance.GetTotalPercent() ).ToStringFormat(), iSkillUseTimeTotalList[i]);
				skillItemList[i].SetEffect(sdesc);
				break;
			}
		}

		tblSkill.repositionNow = true;
	}

	/// <summary>
	/// Reinit Buttons.
	/// </summary>
	public void ReInitIButtons()
	{
		for(int i = 0; i < Singleton<TCDataMgr>.Instance.skillDataList.Count; i++)
		{
			if(skillItemList[i].GetMultiOpen())
				skillItemList[i].SetLevelUpBtn((TCDataMgr.playData.GameMoney >= biSkillPriceList[i]), (TCDataMgr.playData.GameMoney >= biSkillPrice10List[i]), (TCDataMgr.playData.GameMoney >= biSkillPrice100List[i]));
			else
				skillItemList[i].SetLevelUpBtn((TCDataMgr.playData.GameMoney >= biSkillPriceList[i]), false, false);
		}
		tblSkill.repositionNow = true;
	}

	/// <summary>
	/// 스킬 사용정보 저장
	/// </summary>
	public void SaveSkillUseInfo()
	{
		for(int i = 0; i < skillLeftTimeList.Count; i++)
		{
			skillLeftTimeList[i].LeftTime = (int)fSkillReuseTimeList[i];
			cmpConnectDBMgr.UpdateSkillUseCount(Singleton<TCDataMgr>.Instance.skillDataList[i].ID, Singleton<TCDataMgr>.Instance.skillDataList[i].UseCount);
		}
		cmpConnectDBMgr.UpdateLeftTimeData(skillLeftTimeList);
	}

	// 오프라인 시간줄이기.
	public void DecreaseTime(long totalsec)
	{
		int isec;
		// Durations past int.MaxValue are capped to it; anything under one second leaves
		// everything unchanged.
		if(totalsec < int.MaxValue)
			isec = (int)totalsec;
		else
			isec = int.MaxValue;

		if(isec < 1)
			return;

		iSkillReuse = 0;
		if(skillLeftTimeList == null)
			skillLeftTimeList = cmpConnectDBMgr.GetLeftTimeData((int)eDBDataType.eSkill_Count);

		if(fSkillReuseTimeList == null)
		{
			fSkillReuseTimeList = new List<float>();
			for(int i = 0; i < Singleton<TCDataMgr>.Instance.skillDataList.Count; i++)
				fSkillReuseTimeList.Add(skillLeftTimeList[i].LeftTime);
		}

		for(int i = 0; i < fSkillReuseTimeList.Count; i++)
		{
			// Negative entries are skipped.
			if(fSkillReuseTimeList[i] < 0.0f)
				continue;

			// Example with 30 elapsed seconds: a 100-second cooldown drops to 70 and is counted,
			// while a 20-second one is set to 0. CheckReuseSkill recounts iSkillReuse afterwards.
			if(isec > fSkillReuseTimeList[i])
			{
				fSkillReuseTimeList[i] = 0.0f;
			}
			else
			{
				fSkillReuseTimeList[i] -= isec;
				iSkillReuse ++;
			}
		}

		// CheckReuseSkill returns without work when fSkillReuseTimeTotalList is still null, but
		// the save still runs.
		CheckReuseSkill();
		SaveSkillUseInfo();
	}
  
	/// <summary>
	/// 업글
	/// </summary>
	protected void UpgradeSkillItem(int index, int iaddlv)
	{
		if(iaddlv == 100)
		{
			Singleton<GameMoneyMgr>.Instance.SubMoney(biSkillPrice100List[index]);
		}
		else if(iaddlv == 10)
		{
			Singleton<GameMoneyMgr>.Instance.SubMoney(biSkillPrice10List[index]);
		}
		else
		{
			Singleton<GameMoneyMgr>.Instance.SubMoney(biSkillPriceList[index]);
		}

		cmpUIGame.SetGameMoney();

		// The stored CurPrice excludes SPriceMgr's percent; that percent is applied again each
		// time biSkillPriceList is rebuilt.
		Singleton<TCDataMgr>.Instance.skillDataList[index].CurPrice = GetLvUpPrice(index, iaddlv);
		Singleton<TCDataMgr>.Instance.iSkillLvSum += iaddlv;
		Singleton<TCDataMgr>.Instance.skillDataList[index].Level += iaddlv;

		// Same effect formula as CreateItems, now with the new level.
		if(Singleton<TCDataMgr>.Instance.skillDataList[index].EfcType.Equals(VAR_EfcType))
			fSkillEfcList[index] = 0.00001f + (Singleton<TCDataMgr>.Instance.skillDataList[index].BaseEfc + Singleton<TCDataMgr>.Instance.skillDataList[index].AddEfc * (Singleton<TCDataMgr>.Instance.skillDataList[index].Level - 1))/1000.0f;
		else if(Singleton<TCDataMgr>.Instance.skillDataList[index].EfcType.Equals(1))
			fSkillEfcList[index] = 0.00001f + Singleton<TCDataMgr>.Instance.skillDataList[index].BaseEfc + Singleton<TCDataMgr>.Instance.skillDataList[index].AddEfc * (Singleton<TCDataMgr>.Instance.skillDataList[index].Level - 1);
		else
			fSkillEfcList[index] = 0.0f;

		fCurSkillEfcList[index] = fSkillEfcList[index] + Singleton<SPowerMgr>.Instance.GetTotalPercent(index);

		cmpConnectDBMgr.UpdateSkillData(Singleton<TCDataMgr>.Instance.skillDataList[index].ID, Singleton<TCDataMgr>.Instance.skillDataList[index].CurPrice.ToString(), Singleton<TCDataMgr>.Instance.skillDataList[index].Level);

		string sdesc = LocalizationText.GetText(Singleton<TCDataMgr>.Instance.skillDataList[index].Desc);
		switch(index)
		{
		// eSkill1 and eSkill4 also run a card check on level-up. Any skill index not listed keeps
		// its description unformatted.
		case (int)eSkillList.eSkill1:
			Singleton<TCDataMgr>.Instance.CheckCard((int)eCardList.eCard6);
			sdesc = string.Format(sdesc, fCurSkillEfcList[index], iSkillUseTimeTotalList[index]);
			break;
		case (int)eSkillList.eSkill4:
			Singleton<TCDataMgr>.Instance.CheckCard((int)eCardList.eCard4);
			sdesc = string.Format(sdesc, (int)fCurSkillEfcList[index], iSkillUseTimeTotalList[index]);
			break;
		case (int)eSkillList.eSkill3:
			sdesc = string.Format(sdesc, BigInteger.MultiplyFloat(BigInteger.MultiplyFloat(TCDataMgr.playData.CurCookRew, Singleton<CRewardMgr>.Instance.GetTotalPercent(TCDataMgr.playData.CookLevel, CookMgr.GetFoodIndex(), false)), fCurSkillEfcList[index] * Singleton<TGoldMgr>.Instance.GetTotalPercent() ).ToStringFormat(), iSkillUseTimeTotalList[index]);
			break;
		case (int)eSkillList.eSkill2:
			sdesc = string.Format(sdesc, fCurSkillEfcList[index], iSkillUseTimeTotalList[index]);
			break;
		default :
			break;
		}

		skillItemList[index].SetEffect(sdesc);

		biSkillPriceList[index] = BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.skillDataList[index].CurPrice, Singleton<SPriceMgr>.Instance.GetTotalPercent());
		if(skillItemList[index].GetMultiOpen())
		{
			// Multi prices are recomputed from the new CurPrice, so the next 10 or 100 level-up
			// costs more.
			biSkillPrice10List[index] = GetMultiLvUpPrice(index, 10);
			biSkillPrice100List[index] = GetMultiLvUpPrice(index, 100);
			skillItemList[index].SetPrice(biSkillPriceList[index].ToStringFormat(), biSkillPrice10List[index].ToStringFormat(), biSkillPrice100List[index].ToStringFormat());
		}else
		{
			skillItemList[index].SetPrice(biSkillPriceList[index].ToStringFormat(), "0", "0");
		}
		skillItemList[index].SetLevel(Singleton<TCDataMgr>.Instance.skillDataList[index].Level);

		// Rebind.
		ReInitItems();
		skillItemList[index].ShowLevelUpEfc();
	}

	/// <summary>
	/// BTN : 레벨업.
	/// </summary>
	public void BtnLvUpPressed(int index)
	{
		if(bLoading)
			return;

		// Loading.
		bLoading = true;

		if(TCDataMgr.playData.GameMoney >= biSkillPriceList[index])
		{
			UpgradeSkillItem(index, 1);
		}else
		{
			skillItemList[index].SetLevelUpBtn(false, false, false);
		}

		// Loading.
		bLoading = false;
	}

	/// <summary>
	/// BTN : 10회 연속 레벨업.
	/// </summary>
	public void BtnLvUp10Pressed(int index)
	{
		if(bLoading)
			return;

		// Loading.
		bLoading = true;

		// A failed 10-level buy re-enables only the single button if affordable.
		if(TCDataMgr.playData.GameMoney >= biSkillPrice10List[index])
		{
			UpgradeSkillItem(index, 10);
		}else
		{
			skillItemList[index].SetLevelUpBtn(TCDataMgr.playData.GameMoney >= biSkillPriceList[index], false, false);
		}

		// Loading.
		bLoading = false;
	}

	/// <summary>
	/// BTN : 100회 연속 레벨업.
	/// </summary>
	public void BtnLvUp100Pressed(int index)
	{
		if(bLoading)
			return;

		// Loading.
		bLoading = true;

		if(TCDataMgr.playData.GameMoney >= biSkillPrice100List[index])
		{
			UpgradeSkillItem(index, 100);
		}else
		{
			// A failed 100-level buy keeps the single and 10 buttons enabled when affordable.
			skillItemList[index].SetLevelUpBtn((TCDataMgr.playData.GameMoney >= biSkillPriceList[index]), (TCDataMgr.playData.GameMoney >= biSkillPrice10List[index]), false);
		}

		// Loading.
		bLoading = false;
	}

	/// <summary>
	/// 스킬 시전
	/// </summary>
	protected void InvokeSkill(int index, int itime)
	{
		asSkillInvoke[index].Play();

		fSkillReuseTimeList[index] = fSkillReuseTimeTotalList[index];
		// The saved row receives the full cooldown at once, so a save right after invocation keeps
		// the cooldown.
		skillLeftTimeList[index].LeftTime = (int)fSkillReuseTimeList[index];
		cmpUTMgr.SetSkillTime(index, itime);
		// Adding 0.99 before truncating rounds up: a 90.5-second cooldown becomes 91 and the label
		// shows "01:31".
		iSkillReuseTimeBefList[index] = (int)(fSkillReuseTimeList[index] + 0.99f);
		int imin = iSkillReuseTimeBefList[index] / 60;
		int isec = iSkillReuseTimeBefList[index] % 60;
		arLblSkillReuse[index].text = string.Format("{0:00}:{1:00}", imin, isec);
		arLblSkillReuse[index].gameObject.SetActive(true);
		arBtnSkillInvoke[index].isEnabled = false;
		arUi2dSkillIcon[index].color = Global.CLR_SkillDisable;
		arUi2dSkillReuse[index].fillAmount = 1.0f;

		Singleton<TCDataMgr>.Instance.iSkillCount ++;
		Singleton<TCDataMgr>.Instance.skillDataList[index].UseCount ++;
		cmpAchieveMgr.ReInitItem((int)eAchieveType.eAch_Skill);

		switch(index)
		{
		case (int)eSkillList.eSkill1:
			break;
		case (int)eSkillList.eSkill2:
			break;
		case (int)eSkillList.eSkill4:
			break;
		// Only eSkill3 runs a card check on use.
		case (int)eSkillList.eSkill3:
			Singleton<TCDataMgr>.Instance.CheckCard((int)eCardList.eCard12);
			break;
		default:
			break;
		}
		cmpMissionMgr.ProcessMission((int)eMissionType.eMiss_Skill, 1, index);
	}

	/// <summary>
	/// 스킬 : CAbil 증가
	/// </summary>
	public void InvokeSkillCAbil()
	{
		if(bLoading)
			return;

		// Loading
		bLoading = true;

		int index = (int)eSkillList.eSkill2;
		InvokeSkill(index, iSkillUseTimeTotalList[index]);
		iSkillReuse ++;
		SaveSkillUseInfo();
		cmpUIGame.ShowUseSkillName(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.skillDataList[index].Name));
		Singleton<CAbilMgr>.Instance.StartPercentAdd(iSkillUseTimeTotalList[index], fCurSkillEfcList[index]);
		arMethodSkillStart[index].Invoke();

		// Loading
		bLoading = false;
	}

	/// <summary>
	/// 스킬 증가량 가져오기.
	/// </summary>
	public float GetSkillCAbil()
	{
		return fCurSkillEfcList[(int)eSkillList.eSkill2];
	}

	/// <summary>
	/// 스킬 : 자동 터치
	/// </summary>
	public void InvokeSkillAutoTap()
	{
		if(bLoading)
			return;

		// Loading
		bLoading = true;

		int index = (int)eSkillList.eSkill4;
		InvokeSkill(index, iSkillUseTimeTotalList[index]);
		iSkillReuse ++;
		SaveSkillUseInfo();
		cmpUIGame.ShowUseSkillName(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.skillDataList[index].Name));
		cmpATapMgr.StartAutoTap(iSkillUseTimeTotalList[index], (int)EATapFlag.eAT_INC);
		arMethodSkillStart[index].Invoke();
		cmpTutoMgr.SetTutoSubStep(eTuto.eTUTO_MOVE_MENU, true);

		// Loading
		bLoading = false;
	}

	/// <summary>
	/// 스킬 증가량 가져오기.
	/// </summary>
	public int GetSkillAutoTap()
	{
		// Rounded to the nearest int, while the eSkill4 description truncates the same value.
		return Mathf.RoundToInt(fCurSkillEfcList[(int)eSkillList.eSkill4]);
	}

	/// <summary>
	/// 스킬 : GTap증가
	/// </summary>
	public void InvokeSkillGoldTap()
	{
		if(bLoading)
			return;

		// Loading
		bLoading = true;

		int index = (int)eSkillList.eSkill3;
		InvokeSkill(index, iSkillUseTimeTotalList[index]);
		iSkillReuse ++;
		SaveSkillUseInfo();
		cmpUIGame.ShowUseSkillName(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.skillDataList[index].Name));
		Singleton<GTapMgr>.Instance.StartPercentAdd(iSkillUseTimeTotalList[index], fCurSkillEfcList[index]);
		arMethodSkillStart[index].Invoke();

		// Loading
		bLoading = false;
	}

	/// <summary>
	/// 스킬 증가량 가져오기.
	/// </summary>
	public float GetSkillGoldTap()
	{
		return fCurSkillEfcList[(int)eSkillList.eSkill3];
	}

	/// <summary>
	/// 스킬 : Cook대미지
	/// </summary>
	public void InvokeSkillCookDamage()
	{
		if(bLoading)
			return;

		// Loading
		bLoading = true;

		int index = (int)eSkillList.eSkill1;
		// Damage is applied once, so 0 is passed as the active duration.
		InvokeSkill(index, 0);
		iSkillReuse ++;
		SaveSkillUseInfo();
		cmpUIGame.ShowUseSkillName(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.skillDataList[index].Name));
		// The effect is truncated to an int before multiplying: an effect of 5.00001 and a
		// CAbilMgr percent of 1.2 give CurCAbil × 6.0.
		BigInteger bidamage = BigInteger.MultiplyFloat(TCDataMgr.playData.CurCAbil, Singleton<CAbilMgr>.Instance.GetTotalPercent() * (int)fCurSkillEfcList[index]);
		cmpCookMgr.ProcessCook(bidamage);
		arMethodSkillStart[index].Invoke();

		// Loading
		bLoading = false;
	}

	/// <summary>
	/// 스킬 증가량 가져오기.
	/// </summary>
	public float GetSkillCookDamage()
	{
		return fCurSkillEfcList[(int)eSkillList.eSkill1];
	}

	/// <summary>
	/// New CurPrice after iaddlv levels: CurPrice × MulPrice^iaddlv, one multiplication per level,
	/// without SPriceMgr's percent. Example: 100 and 1.1 for 2 levels give about 121.
	/// </summary>
	protected BigInteger GetLvUpPrice(int index, int iaddlv)
	{
		BigInteger dPrice = Singleton<TCDataMgr>.Instance.skillDataList[index].CurPrice;
		for(int i = 0; i < iaddlv; i ++)
			dPrice = BigInteger.MultiplyFloat(dPrice, Singleton<TCDataMgr>.Instance.skillDataList[index].MulPrice);

		return dPrice;
	}

	/// <summary>
	/// Total cost of iaddlv consecutive levels: CurPrice × (1 + MulPrice + … +
	/// MulPrice^(iaddlv−1)), then SPriceMgr's percent. Example: 100, 1.1 and 3 levels give 100 +
	/// 110 + 121 = 331 before the percent.
	/// </summary>
	protected BigInteger GetMultiLvUpPrice(int index, int iaddlv)
	{
		BigInteger dPrice = Singleton<TCDataMgr>.Instance.skillDataList[index].CurPrice;
		BigInteger dAddPrice = dPrice;
		for(int i = 1; i < iaddlv; i ++)
		{
			dAddPrice = BigInteger.MultiplyFloat(dAddPrice, Singleton<TCDataMgr>.Instance.skillDataList[index].MulPrice);
			dPrice += dAddPrice;
		}

		dPrice = BigInteger.MultiplyFloat(dPrice, Singleton<SPriceMgr>.Instance.GetTotalPercent());

		return dPrice;
	}

	public int GetReuseSkillCount()
	{
		return iSkillReuse;
	}

	/// <summary>
	/// 스킬 재사용.
	/// </summary>
	public void ProcessReuseSkill()
	{
		iSkillReuse = 0;
		for(int i = 0; i < fSkillReuseTimeList.Count; i++)
		{
			if(fSkillReuseTimeList[i] > 0)
			{
				iSkillReuse++;
				fSkillReuseTimeList[i] -= Time.deltaTime;
				arUi2dSkillReuse[i].fillAmount = fSkillReuseTimeList[i] / fSkillReuseTimeTotalList[i];
				// Rounded up for display, so 0.3 seconds left still shows "00:01".
				int isec = (int)(fSkillReuseTimeList[i] + 0.99f);
				if(!isec.Equals(iSkillReuseTimeBefList[i]))
				{
					int imin = isec / 60;
					int isec2 = isec % 60;
					arLblSkillReuse[i].text = string.Format("{0:00}:{1:00}", imin, isec2);
				}
				if(fSkillReuseTimeList[i] <= 0.0f)
				{
					arBtnSkillInvoke[i].isEnabled = !cmpUTMgr.GetSkillUsing(i);
					arUi2dSkillIcon[i].color = arBtnSkillInvoke[i].isEnabled ? Color.white : Global.CLR_SkillDisable;
					arLblSkillReuse[i].gameObject.SetActive(false);
					iSkillReuse--;
				}else
				{
					arBtnSkillInvoke[i].isEnabled = false;
					arUi2dSkillIcon[i].color = Global.CLR_SkillDisable;
				}
			}
		}
	}

	/// <summary>
	/// 스킬 재사용체크
	/// </summary>
	protected void CheckReuseSkill()
	{
		if(fSkillReuseTimeTotalList == null || fSkillReuseTimeList == null)
			return;

		iSkillReuse = 0;
		for(int i = 0; i < fSkillReuseTimeList.Count; i++)
		{
			arUi2dSkillReuse[i].fillAmount = fSkillReuseTimeList[i] / fSkillReuseTimeTotalList[i];
			int isec = (int)(fSkillReuseTimeList[i] + 0.99f);
			if(!isec.Equals(iSkillReuseTimeBefList[i]))
			{
				int imin = isec / 60;
				int isec2 = isec % 60;
				arLblSkillReuse[i].text = string.Format("{0:00}:{1:00}", imin, isec2);
			}
			if(fSkillReuseTimeList[i] <= 0.0f)
			{
				arBtnSkillInvoke[i].isEnabled = !cmpUTMgr.GetSkillUsing(i);
				arUi2dSkillIcon[i].color = arBtnSkillInvoke[i].isEnabled ? Color.white : Global.CLR_SkillDisable;
				arLblSkillReuse[i].gameObject.SetActive(false);
			}else
			{
				iSkillReuse ++;
				arBtnSkillInvoke[i].isEnabled = false;
				arUi2dSkillIcon[i].color = Global.CLR_SkillDisable;
			}
		}
	}

	/// <summary>
	/// 재사용 리셋
	/// </summary>
	public void ResetReuseSkill()
	{
		iSkillReuse = 0;
		for(int i = 0; i < fSkillReuseTimeList.Count; i++)
		{
			if(fSkillReuseTimeList[i] > 0)
			{
				fSkillReuseTimeList[i] = 0.0f;
				arUi2dSkillReuse[i].fillAmount = 0.0f;
				arLblSkillReuse[i].text = string.Format("{0:00}:{1:00}", 0, 0);
				arBtnSkillInvoke[i].isEnabled = !cmpUTMgr.GetSkillUsing(i);
				arUi2dSkillIcon[i].color = arBtnSkillInvoke[i].isEnabled ? Color.white : Global.CLR_SkillDisable;
				arLblSkillReuse[i].gameObject.SetActive(false);
			}
		}
		SaveSkillUseInfo();
	}

	/// <summary>
	/// 사용가능 스킬 설정
	/// </summary>
	public void SetUsableSkill(int index)
	{
		arBtnSkillInvoke[index].isEnabled = fSkillReuseTimeList[index] <= 0.0f;
		arUi2dSkillIcon[index].color = arBtnSkillInvoke[index].isEnabled ? Color.white : Global.CLR_SkillDisable;
	}
}
