/*
 * Builds a scrollable list of achievement rows from TCDataMgr.Instance.achieveDataList, keeps each
 * entry's IHave state (0 not reached, 1 claimable, 2 finished) in step with live progress
 * counters, and pays diamond rewards. Awake measures the panel and cell size, then Start calls
 * CreateItems, which makes one AchieveItem per data entry so that achieveItemList[i] always pairs
 * with achieveDataList[i]. ReInitItems, ReInitItem and BtnGetRewPressed later re-check entries
 * against GetCurCond and write state changes back through cmpConnectDBMgr.UpdateAchieveData.
 * iAvailCount tracks claimable entries and drives the menu badge through CheckAvailCount. bLoading
 * blocks reward presses until Start has run and while one press is processed.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchieveMgr : MonoBehaviour
{
	[Header("Achieve Sound")]
	public AudioSource		asGetDia;
	[Header("Achieve Item UI")]
	public GameObject		prfAchieveItem = null;
	public UITable			tblAchieve = null;
	protected Transform		trfTblAchieve = null;
	public UIScrollView		svAchieve = null;
	protected UIPanel		panelAchieve = null;
	protected Vector3		v3ZeroPos = Vector3.zero;
	protected List<AchieveItem>			achieveItemList = null;
	/// <summary>
	/// Raised whenever an entry becomes claimable and lowered when its reward is paid;
	/// CheckAvailCount reads it to show or hide the badge.
	/// </summary>
	protected int						iAvailCount = 0;		//수령가능한 업적 개수
	/// <summary>
	/// Remainder of the view height over the cell height, e.g. a 550 view with 100 cells gives 50
	/// here and 5 in iMaxCellCount.
	/// </summary>
	protected float						fSvOffset = 0;			//시작위치와 끝위치의 차이
	[Header("Manager Component")]
	public ConnectDBMgr		cmpConnectDBMgr = null;
	public UIGame			cmpUIGame = null;
	
	/// <summary>
	/// Starts true so BtnGetRewPressed ignores presses until Start has built the rows.
	/// </summary>
	protected bool			bLoading = true;
	protected int			iMaxCellCount = 1;
	protected float			fCellHeight = 100;

	/// <summary>
	/// Condition type codes: GetCurCond maps each to a live counter and GetCurCondIndex maps each
	/// to a fixed row index.
	/// </summary>
	public const int TYPE_Ads = 2;		//광고 본 횟수
	public const int TYPE_Drink = 4;		//전체 판매 음료수
	public const int TYPE_Costume = 6;		//수집한 코스튬 개수
	public const int TYPE_Mission = 8;		//미션 완료 갯수(전체)
	public const int TYPE_CookLv = 16;		//요리사 레벨 중 최대 값
	public const int TYPE_Card = 31;		//전체 획득한 인장 개수
	public const int TYPE_Kitchen = 32;		//주방설비 보유 개수(전부)
	public const int TYPE_Skill = 39;		//전체 개발된 스킬 개수
	public const int TYPE_Contest = 41;		//자대항 라운드 최대 값
	

	private void Awake()
	{
		bLoading = true;

		panelAchieve = svAchieve.GetComponent<UIPanel>();
		// Every row is assumed to have the prefab sprite's height, which the scroll math in
		// BtnGetRewPressed relies on.
		fCellHeight = prfAchieveItem.GetComponent<UISprite>().height;
		fSvOffset = panelAchieve.GetViewSize().y % fCellHeight;
		// Number of whole rows that fit in the view; it decides whether scrolling is enabled and
		// where a claimed row is scrolled to.
		iMaxCellCount = (int)(panelAchieve.GetViewSize().y / fCellHeight);
		v3ZeroPos = panelAchieve.transform.localPosition;
		achieveItemList = new List<AchieveItem>();
		trfTblAchieve = tblAchieve.GetComponent<Transform>();

		// With false this returns at once, so no row is touched before CreateItems has made them.
		ReloadLanguage(false);
	}

	private void Start()
	{
		CreateItems();

		bLoading = false;
	}

	public void ReloadLanguage(bool bdetail)
	{
		// Only a true argument refreshes texts, and it needs the rows built by Start to exist.
		if(!bdetail)
			return;
		for(int i=0; i<TCDataMgr.Instance.achieveDataList.Count; i++)
		{
			// The level is written with group separators, e.g. a name with level 1200 shows as
			// "Name(1,200)".
			achieveItemList[i].SetName(string.Format("{0}({1:#,0})", LocalizationText.GetText(TCDataMgr.Instance.achieveDataList[i].Name), TCDataMgr.Instance.achieveDataList[i].Level));
			achieveItemList[i].SetDesc(StringCombineMgr.Instance.GetCondText(TCDataMgr.Instance.achieveDataList[i].CondType, TCDataMgr.Instance.achieveDataList[i].TargetCond));
			achieveItemList[i].ChangeLanguage();
		}
	}

	protected void CreateItems()
	{
		achieveItemList = new List<AchieveItem>();

		for(int i=0; i<TCDataMgr.Instance.achieveDataList.Count; i++)
		{
			GameObject	goItem = Instantiate(prfAchieveItem);
			// Parenting under the table lets UITable lay the rows out when repositionNow is set
			// below.
			goItem.transform.SetParent(trfTblAchieve);
			goItem.transform.localScale = Vector3.one;
			goItem.transform.localPosition = Vector3.zero;

			achieveItemList.Add(goItem.GetComponent<AchieveItem>());
			achieveItemList[i].index = i;
			achieveItemList[i].cmpAchieveMgr = this;
			achieveItemList[i].SetSound(asGetDia);
			achieveItemList[i].ChangeLanguage();

			achieveItemList[i].SetName(string.Format("{0}({1:#,0})", LocalizationText.GetText(TCDataMgr.Instance.achieveDataList[i].Name), TCDataMgr.Instance.achieveDataList[i].Level));
			achieveItemList[i].SetDesc(StringCombineMgr.Instance.GetCondText(TCDataMgr.Instance.achieveDataList[i].CondType, TCDataMgr.Instance.achieveDataList[i].TargetCond));
			achieveItemList[i].SetRew(TCDataMgr.Instance.achieveDataList[i].RewCnt);

			// The current counter is read first so the stored IHave can be corrected before the
			// row's button and progress are set.
			ulong	curValue = GetCurCond(TCDataMgr.Instance.achieveDataList[i].CondType);

			//달성 여부 갱신
			if(TCDataMgr.Instance.achieveDataList[i].IHave == 0)
			{
				// An unreached entry whose counter meets its target becomes claimable and is
				// saved.
				if(curValue >= TCDataMgr.Instance.achieveDataList[i].TargetCond)
				{
					TCDataMgr.Instance.achieveDataList[i].IHave = 1;
					cmpConnectDBMgr.UpdateAchieveData(TCDataMgr.Instance.achieveDataList[i]);
				}
			}
			else if(TCDataMgr.Instance.achieveDataList[i].IHave == 1)
			{
				// A claimable entry whose counter is now below its target drops back to unreached
				// and is saved.
				if(curValue < TCDataMgr.Instance.achieveDataList[i].TargetCond)
				{
					TCDataMgr.Instance.achieveDataList[i].IHave = 0;
					cmpConnectDBMgr.UpdateAchieveData(TCDataMgr.Instance.achieveDataList[i]);
				}
			}

			achieveItemList[i].SetBtnAvailable(TCDataMgr.Instance.achieveDataList[i].IHave);
			achieveItemList[i].SetProgress(curValue, TCDataMgr.Instance.achieveDataList[i].TargetCond);
			// Only entries that end this check as claimable add to the badge count.
			if(TCDataMgr.Instance.achieveDataList[i].IHave == 1)
				iAvailCount++;
		}

		tblAchieve.repositionNow = true;
		// Scrolling is on only when rows overflow the view, e.g. 5 rows fit and 9 entries enables
		// it.
		svAchieve.enabled = ((iMaxCellCount < TCDataMgr.Instance.achieveDataList.Count) ? true : false);
		CheckAvailCount();
	}

	/// <summary>
	/// Re-reads every counter, refreshes progress bars, and turns on buttons for entries that have
	/// newly met their target.
	/// </summary>
	public void ReInitItems()
	{
		for(int i=0; i<TCDataMgr.Instance.achieveDataList.Count; i++)
		{
			ulong	curValue = GetCurCond(TCDataMgr.Instance.achieveDataList[i].CondType);
			achieveItemList[i].SetProgress(curValue, TCDataMgr.Instance.achieveDataList[i].TargetCond);

			//달성 여부 갱신
			if(TCDataMgr.Instance.achieveDataList[i].IHave == 0)
			{
				if(curValue >= TCDataMgr.Instance.achieveDataList[i].TargetCond)
				{
					TCDataMgr.Instance.achieveDataList[i].IHave = 1;
					cmpConnectDBMgr.UpdateAchieveData(TCDataMgr.Instance.achieveDataList[i]);
					achieveItemList[i].SetBtnAvailable(1);
					iAvailCount++;
				}
			}
			else if(TCDataMgr.Instance.achieveDataList[i].IHave == 1)
			{
				if(curValue < TCDataMgr.Instance.achieveDataList[i].TargetCond)
				{
					TCDataMgr.Instance.achieveDataList[i].IHave = 0;
					cmpConnectDBMgr.UpdateAchieveData(TCDataMgr.Instance.achieveDataList[i]);
				}
			}
		}
		CheckAvailCount();
	}

	//어느 하나 뜬금없이 조건이 달성되는 경우 사용
	public void ReInitItem(int icondtype)
	{
		if(achieveItemList is null)
			return;
		
		// Depends on the data list being ordered as GetCurCondIndex's table, since the row index
		// comes from the condition type alone.
		int	index = GetCurCondIndex(icondtype);
		if(index >= achieveItemList.Count)
			return;
		// Claimable or finished entries are left as they are; only unreached ones are checked.
		if(TCDataMgr.Instance.achieveDataList[index].IHave != 0)
			return;

		ulong	curValue = GetCurCond(icondtype);
		achieveItemList[index].SetProgress(curValue, TCDataMgr.Instance.achieveDataList[index].TargetCond);

		//달성 여부 갱신
		if(curValue >= TCDataMgr.Instance.achieveDataList[index].TargetCond)
		{
			TCDataMgr.Instance.achieveDataList[index].IHave = 1;
			cmpConnectDBMgr.UpdateAchieveData(TCDataMgr.Instance.achieveDataList[index]);
			achieveItemList[index].SetBtnAvailable(1);
			iAvailCount++;
			CheckAvailCount();
		}
	}

	/// <summary>
	/// Pays the entry's RewCnt in diamonds, then either marks it finished at its max level or
	/// advances it to the next level and target.
	/// </summary>
	public void BtnGetRewPressed(int index)
	{
		if(bLoading)
			return;
		if(index >= TCDataMgr.Instance.achieveDataList.Count)
			return;

		bLoading = true;

		GameMoneyMgr.Instance.AddDiamond(TCDataMgr.Instance.achieveDataList[index].RewCnt);
		cmpUIGame.SetGameDiamond();
		iAvailCount--;

		ulong	curValue = GetCurCond(TCDataMgr.Instance.achieveDataList[index].CondType);
		// A MaxLevel of zero or less means the entry never finishes and keeps levelling.
		if(TCDataMgr.Instance.achieveDataList[index].MaxLevel > 0 && TCDataMgr.Instance.achieveDataList[index].Level >= TCDataMgr.Instance.achieveDataList[index].MaxLevel)
		{
			TCDataMgr.Instance.achieveDataList[index].IHave = 2;
		}
		else
		{
			TCDataMgr.Instance.achieveDataList[index].Level++;

			//TargetCond Add Value 적용
			if(TCDataMgr.Instance.achieveDataList[index].Level > 3)
			{
				// Levels past 3 grow linearly, e.g. BaseCond3 500, AddCond 200 and level 5 give
				// 500 + 2 * 200 = 900; the casts make the product use 64 bits.
				TCDataMgr.Instance.achieveDataList[index].TargetCond = (ulong)TCDataMgr.Instance.achieveDataList[index].BaseCond3 + (ulong)(TCDataMgr.Instance.achieveDataList[index].Level - 3) * (ulong)TCDataMgr.Instance.achieveDataList[index].AddCond;
			}
			else if(TCDataMgr.Instance.achieveDataList[index].Level == 3)
			{
				TCDataMgr.Instance.achieveDataList[index].TargetCond = (ulong)TCDataMgr.Instance.achieveDataList[index].BaseCond3;
			}
			else
			{
				TCDataMgr.Instance.achieveDataList[index].TargetCond = (ulong)TCDataMgr.Instance.achieveDataList[index].BaseCond2;
			}

			// If the counter already meets the new target the entry stays claimable, and the
			// increment balances the decrement made above.
			if(curValue >= TCDataMgr.Instance.achieveDataList[index].TargetCond)
			{
				TCDataMgr.Instance.achieveDataList[index].IHave = 1;
				iAvailCount++;
			}
			else
			{
				TCDataMgr.Instance.achieveDataList[index].IHave = 0;
			}
			achieveItemList[index].SetName(string.Format("{0}({1:#,0})", LocalizationText.GetText(TCDataMgr.Instance.achieveDataList[index].Name), TCDataMgr.Instance.achieveDataList[index].Level));
			achieveItemList[index].SetDesc(StringCombineMgr.Instance.GetCondText(TCDataMgr.Instance.achieveDataList[index].CondType, TCDataMgr.Instance.achieveDataList[index].TargetCond));
			achieveItemList[index].SetProgress(GetCurCond(TCDataMgr.Instance.achieveDataList[index].CondType), TCDataMgr.Instance.achieveDataList[index].TargetCond);
		}
		// Both branches reach here, so the button and the saved data reflect either the finished
		// or the new-level state.
		achieveItemList[index].SetBtnAvailable(TCDataMgr.Instance.achieveDataList[index].IHave);
		cmpConnectDBMgr.UpdateAchieveData(TCDataMgr.Instance.achieveDataList[index]);

		achieveItemList[index].ShowRewEfc();

		CheckAvailCount();

		// fBottomPos is the clip offset that puts this row at the bottom of the view and fCurPos
		// the one that puts it at the top; e.g. cell 100, 5 rows, offset 50, index 7 gives -250
		// and -700.
		float	fBottomPos = (index - iMaxCellCount + 1) * (fCellHeight * -1) + fSvOffset;
		float	fTopPos = panelAchieve.clipOffset.y;
		float	fCurPos = index * fCellHeight * -1;
		// If the offset is above fBottomPos, or below fCurPos, the view moves by the gap so the
		// offset lands on that bound, e.g. -100 moves by 150 to -250.
		if(fTopPos > fBottomPos)
		{
			svAchieve.MoveRelative(new Vector3(0, fTopPos - fBottomPos, 0));
		}
		else	if(fTopPos < fCurPos)
		{
			svAchieve.MoveRelative(new Vector3(0, fTopPos - fCurPos, 0));
		}
		bLoading = false;
	}

	/// <summary>
	/// Unknown types yield 0, so an entry with such a type never meets a nonzero target.
	/// </summary>
	protected ulong GetCurCond(int icondtype)
	{
		switch(icondtype)
		{
		case TYPE_Ads:
			return TCDataMgr.playData.AdsCount;
		case TYPE_Drink:
			return TCDataMgr.playData.DrinkCount;
		case TYPE_Costume:
			return (ulong)TCDataMgr.Instance.iCustomCount;
		case TYPE_Mission:
			return TCDataMgr.Instance.iMissionCountMax;
		case TYPE_CookLv:
			return (ulong)TCDataMgr.playData.CookLevelMax;
		case TYPE_Card:
			return TCDataMgr.Instance.iCardAllCount;
		case TYPE_Kitchen:
			return (ulong)TCDataMgr.Instance.iKitchenCount;
		case TYPE_Skill:
			return TCDataMgr.Instance.iSkillCount;
		case TYPE_Contest:
			return (ulong)TCDataMgr.subData.ContestRoundMax;
		default:
			return 0;
		}
	}

	/// <summary>
	/// Fixed row positions per condition type; unknown types yield -1.
	/// </summary>
	protected int GetCurCondIndex(int icondtype)
	{
		switch(icondtype)
		{
		case TYPE_CookLv:
			return 0;
		case TYPE_Mission:
			return 1;
		case TYPE_Skill:
			return 2;
		case TYPE_Drink:
			return 3;
		case TYPE_Ads:
			return 4;
		case TYPE_Costume:
			return 5;
		case TYPE_Kitchen:
			return 6;
		case TYPE_Card:
			return 7;
		case TYPE_Contest:
			return 8;
		default:
			return -1;
		}
	}

	protected void CheckAvailCount()
	{
		// The badge is shown while at least one reward is ready.
		cmpUIGame.SetMenuBadge(Global.ePANEL.Achieve, (iAvailCount > 0));
	}
}
