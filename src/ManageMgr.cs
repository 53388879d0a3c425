/*
 * Drives the staff-upgrade list of the game. For every entry in TCDataMgr's manageDataList it
 * builds one list row (ManageItem) and one timer object (ManagementItemgr). It keeps parallel
 * per-index lists of the boosted per-cycle bonus, the single and bulk level-up prices and the
 * payout cycle lengths. Button handlers charge GameMoneyMgr, raise the entry's level up to a cap
 * of 1000000000, recompute its bonus and price, save it through ConnectDBMgr and refresh rows,
 * badges and scroll position. The ReInit methods rebuild cached values when the multiplier
 * managers change, and DecreaseTime credits gold for time spent away, limited by the cash box
 * hours. All lists share manageDataList's positions, so CreateItems must run before the other
 * methods.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
 
using ScottGarland;

/// <summary>
/// Expects its inspector references to be assigned before Awake, which reads the row prefab's
/// sprite height and the scroll panel's view size.
/// </summary>
public class ManageMgr : MonoBehaviour {
    /// <summary>
    /// Fraction of the offline gold that DecreaseTime actually pays: the summed payouts are
    /// multiplied by it before being credited.
    /// </summary>
    public const float F_CashBoxRate = 0.700001f;
    /// <summary>
    /// Multiplied into BasePrice per level: CurPrice is BasePrice times this times Level, and
    /// GetMultiLvUpPrice applies it to a sum of levels.
    /// </summary>
    public const double D_LvUpPrice = 0.10526315789473684d; //1Lv增加價格百分比
    /// <summary>
    /// LevelUpMarketStaff sets AddBonus to BaseBonus times this, rounded down to a multiple of 100.
    /// </summary>
    public const double D_LvUpBonus = 0.4d; //1Lv補助金增加量百分比

    /// <summary>
    /// True from Awake until Start, and again while a level-up is being processed; every level-up
    /// button handler returns at once while it is set.
    /// </summary>
    protected bool bLoading = true;

    /// <summary>
    /// Set by SetMoveToFirst and consumed once by CheckMoveToFirst, which then resets the scroll
    /// view.
    /// </summary>
    protected bool bMoveToFirst = false;
    /// <summary>
    /// Stops ProcessAtQuit from scheduling a second notification; cleared in Start and whenever the
    /// app resumes.
    /// </summary>
    protected bool bNotify = false;
    /// <summary>
    /// Cash box length in milliseconds, used as the notification delay; iCashBoxTimeSec holds the
    /// same span in seconds.
    /// </summary>
    protected long lCashBoxTime;
    protected int iCashBoxTimeSec;

    [Header("MarketStaff Sound")]
    public AudioSource asUseGold;
    public AudioSource asUpgradeMS;

    [Header("MarketStaff Item UI")]
    public GameObject prfMarketStaffItem;
    public GameObject prfManageItemgr;
    public UITable tblMarketStaff;
    public UIScrollView svMarketStaff;
    protected UIPanel panelMarketStaff;
    /// <summary>
    /// Whole rows that fit in the scroll view and the row height, both measured in Awake and used
    /// to keep an upgraded row in view.
    /// </summary>
    protected int iMaxCellCount = 1;
    protected float fCellHeight = 100.0f;
    /// <summary>
    /// One row and one timer per manageDataList entry, in the same order; every list below is
    /// indexed by that same position.
    /// </summary>
    protected List<ManageItem> msItemList;
    protected List<ManagementItemgr> manageItemgrList;

    /// <summary>
    /// Per-entry payout for one cycle: CurBonus scaled by the entry's MMoneyMgr percent and the
    /// global TGoldMgr percent.
    /// </summary>
    protected List<BigInteger> biCurBonusList; 
    /// <summary>
    /// Price of the next single level, CurPrice scaled by MPriceMgr; the 10, 100 and 10000 lists
    /// hold bulk prices and stay zero until prices are refreshed while a row's multi-level panel is
    /// open.
    /// </summary>
    protected List<BigInteger> biMSPriceList;
    protected List<BigInteger> biMSPrice10List;
    protected List<BigInteger> biMSPrice100List;
    protected List<BigInteger> biMSPrice10000List;
    /// <summary>
    /// Seconds per payout cycle for each entry: BonusTime scaled by MTimeMgr.
    /// </summary>
    protected List<float> fMSTimeList;
    /// <summary>
    /// Indices of entries that are owned and below the level cap; GetRandAvailIndex picks from it.
    /// </summary>
    protected List<int> mssAvailList;
    /// <summary>
    /// Index of the first entry with level below 1, or -1 when every entry is owned; DecreaseTime
    /// pays only the entries before it.
    /// </summary>
    protected int iNewItemIndex;
    protected int iCurAdsLevelUp;
    /// <summary>
    /// Height left over in the view after the whole rows, added when computing the scroll target.
    /// </summary>
    protected float fSvOffset;
    /// <summary>
    /// Per-entry bonus computed with GetTotalBasePercent instead of GetTotalPercent. biTotalBonus
    /// is kept equal to their sum by subtracting an entry's old value before adding its new one.
    /// </summary>
    protected List<BigInteger> biTotalBonusList;
    protected BigInteger biTotalBonus = new BigInteger(0);

    [Header("Manager Component")]
    public MissionMgr cmpMissionMgr;
    public ConnectDBMgr cmpConnectDBMgr;
    public ShopMgr cmpShopMgr;
    public TutoMgr cmpTutoMgr;
    public UIGame cmpUIGame;
    public TapChefPluginMgr cmpTapChefPluginMgr;

	// Use this for initialization
	void Awake () {
        bLoading = true;

        panelMarketStaff = svMarketStaff.GetComponent<UIPanel>();

        fCellHeight = prfMarketStaffItem.GetComponent<UISprite>().height;
        // Example: a view 450 units high with rows 100 units high gives iMaxCellCount 4 and
        // fSvOffset 50.
        fSvOffset = panelMarketStaff.GetViewSize().y % fCellHeight;
        iMaxCellCount = (int)(panelMarketStaff.GetViewSize().y / fCellHeight);
        
        // The lists must exist before CreateItems, which clears and then fills them.
        msItemList = new List<ManageItem>();
        manageItemgrList = new List<ManagementItemgr>();
        biCurBonusList = new List<BigInteger>();
        biMSPriceList = new List<BigInteger>();
        biMSPrice10List = new List<BigInteger>();
        biMSPrice100List = new List<BigInteger>();
        biMSPrice10000List = new List<BigInteger>();

        fMSTimeList = new List<float>();

        mssAvailList = new List<int>();

        biTotalBonusList = new List<BigInteger>();

        CreateItems();

        ReloadLanguage(false);
    }
	
	// Use this for initialization
	void Start () {
        // Start follows Awake, so button presses are accepted only once the rows exist.
        bNotify = false;

        bLoading = false;
	}

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
        }
        else
        {
            // Resuming clears the flag so the next ProcessAtQuit can schedule a fresh
            // notification.
            bNotify = false;
        }
    }

    public void ProcessAtQuit()
    {
        // A notification is scheduled only when notifications are enabled, none is pending and the
        // first entry is owned. Its delay is lCashBoxTime, which only CalcCashBoxTime sets, so
        // until that runs the delay is zero.
        if (Global.bNotification && !bNotify && Singleton<TCDataMgr>.Instance.manageDataList[0].Level > 0)
        {
            bNotify = true;
            cmpTapChefPluginMgr.SendNotification(lCashBoxTime, LocalizationText.GetText("noti_maxtime"), LocalizationText.GetText("tapchef_title"), LocalizationText.GetText("noti_maxtime"), true, true, false, "notifyicongg", "notifyicon_small");
        }
    }

    public void ReloadLanguage(bool bdetail)
    {
        // Only a full reload (true) touches the rows: it rewrites names and levels, shows the buy
        // prompt for unowned entries and the max text for capped ones; other labels keep their
        // values.
        if (!bdetail)
            return;
        for (int i = 0; i < Singleton<TCDataMgr>.Instance.manageDataList.Count; i++)
        {
            msItemList[i].SetName(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.manageDataList[i].Name));
            msItemList[i].SetLevel(Singleton<TCDataMgr>.Instance.manageDataList[i].Level);
            if (Singleton<TCDataMgr>.Instance.manageDataList[i].Level <= 0)
                msItemList[i].SetBonusAdd(LocalizationText.GetText("all_buyitem"));
            else if (Singleton<TCDataMgr>.Instance.manageDataList[i].Level >= 1000000000)
            {
                string strtext = LocalizationText.GetText("all_max");
                msItemList[i].SetPrice(strtext, strtext, strtext, strtext);
            }
        }
    }

    //MarketStaff時間減少
    public void DecreaseTime(long totalsec)
    {
        // The cap is refreshed first, so it reflects the current cash box hours even when network
        // time is unavailable and the method returns early.
        CalcCashBoxTime();

        if (!TimeUtils.IsNetworkTime())
            return;

        // Elapsed time is capped at the cash box length: with 2 cash box hours the cap is 7200 s,
        // so an absence of 10000 s counts as 7200.
        int ielapsedsec = iCashBoxTimeSec;

        if (totalsec < iCashBoxTimeSec)
            ielapsedsec = (int)totalsec;

        BigInteger bitimeGold = new BigInteger(0);
        // Only entries before the first unowned one accrue; with iNewItemIndex -1 all entries do.
        int iitemcount = iNewItemIndex;
        if (iNewItemIndex < 0)
            iitemcount = Singleton<TCDataMgr>.Instance.manageDataList.Count;

        for (int i = 0; i < iitemcount; i++)
        {
            float subsec = (float)ielapsedsec;
            int icrrunttime = 0;
            float remaintime = 0.0f;
            float dlRemainTime = manageItemgrList[i].GetRemainTime();
            // If the absence ends before the current cycle does, the timer just moves forward with
            // no payout.
            if (subsec < dlRemainTime)
            {
                remaintime = dlRemainTime - subsec;
            }
            else
            {
                // Otherwise the first payout completes the current cycle and full cycles follow.
                // Example: 5 s remaining, 10 s cycle, 27 s away: 22 s remain after the first
                // payout, that covers 2 full cycles, the new cycle has 8 s left, and 3 payouts are
                // counted.
                subsec = subsec - dlRemainTime;
                icrrunttime = (int)(subsec / fMSTimeList[i]);
                remaintime = fMSTimeList[i] - (subsec - (icrrunttime * fMSTimeList[i]));
                icrrunttime++;

                bitimeGold += biCurBonusList[i] * (BigInteger)icrrunttime;
            }
            manageItemgrList[i].SetRemainTime(remaintime);
        }

        // The sum of all payouts is paid at the F_CashBoxRate fraction.
        bitimeGold = BigInteger.MultiplyFloat(bitimeGold, F_CashBoxRate);

        Singleton<GameMoneyMgr>.Instance.AddTimeBonus(bitimeGold);

        cmpUIGame.SetGameMoney();

        // The summary panel appears only for absences of at least 300 s with a non-zero payout;
        // shorter ones are credited silently.
        if (ielapsedsec >= 300 && !bitimeGold.IsZero)
            cmpUIGame.OpenTimeBonusPanel(bitimeGold.ToStringFormat());
    }

    public void GetTimeBonus(int inum)
    {
        // inum is one-based: 1 pays entry 0's current per-cycle bonus.
        int index = inum - 1;

        cmpUIGame.ShowGetTimeMoney(biCurBonusList[index].ToStringFormat(), LocalizationText.GetText(Singleton<TCDataMgr>.Instance.manageDataList[index].Name));
        Singleton<GameMoneyMgr>.Instance.AddTimeBonus(biCurBonusList[index]);

        cmpUIGame.SetGameMoney();
    }

    protected void CreateItems()
    {
        // Clears everything so the lists are rebuilt in manageDataList order; the row and timer
        // objects are only created here, and ResetItems reuses them.
        msItemList.Clear();
        manageItemgrList.Clear();

        biCurBonusList.Clear();
        biMSPriceList.Clear();
        biMSPrice10List.Clear();
        biMSPrice100List.Clear();
        biMSPrice10000List.Clear();

        fMSTimeList.Clear();
        mssAvailList.Clear();
        biTotalBonusList.Clear();
        biTotalBonus = 0;

        iNewItemIndex = -1;
        // bavail stays true until the first unowned entry has been handled, so badges and buy
        // buttons can light up only for owned entries and that first unowned one.
        bool bavail = true;
        for (int i = 0; i < Singleton<TCDataMgr>.Instance.manageDataList.Count; i++)
        {
            // Each entry gets a row under the table and a timer object under this manager; the
            // timer keeps a link back to its row.
            GameObject gobj = GameObject.Instantiate(prfMarketStaffItem);
            gobj.transform.SetParent(tblMarketStaff.transform);
            gobj.transform.localScale = Vector3.one;
            gobj.transform.localPosition = Vector3.zero;
            ManageItem msitem = gobj.GetComponent<ManageItem>();
            msItemList.Add(msitem);

            GameObject goManageItem = GameObject.Instantiate(prfManageItemgr);
            goManageItem.transform.SetParent(transform);
            goManageItem.transform.localScale = Vector3.one;
            goManageItem.transform.localPosition = Vector3.zero;
            ManagementItemgr itemmgr = goManageItem.GetComponent<ManagementItemgr>();
            manageItemgrList.Add(itemmgr);


            msitem.index = i;
            msitem.cmpManageMgr = this;
            msitem.SetName(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.manageDataList[i].Name));
            msitem.SetLevel(Singleton<TCDataMgr>.Instance.manageDataList[i].Level);
            msitem.SetIcon(Singleton<TCDataMgr>.Instance.manageDataList[i].Path);
            msitem.SetSound(asUseGold);

            // The timer is keyed by the entry's ID, while the row is keyed by its list position.
            itemmgr.index = Singleton<TCDataMgr>.Instance.manageDataList[i].ID;
            itemmgr.cmpManageMgr = this;
            itemmgr.msItem = msitem;


            biCurBonusList.Add(BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[i].CurBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(i) * Singleton<TGoldMgr>.Instance.GetTotalPercent())); //MarketStaff提升圖樣時此數值會增減
            biMSPriceList.Add(BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[i].CurPrice, Singleton<MPriceMgr>.Instance.GetTotalPercent(i))); //MarketStaff提升圖樣時此數值會增減
            // Bulk prices start at zero; ReInitPrice and LevelUpMarketStaff fill them while the
            // row's multi-level panel is open.
            biMSPrice10List.Add(0);
            biMSPrice100List.Add(0);
            biMSPrice10000List.Add(0);

            bool badgeavail = bavail && TCDataMgr.playData.GameMoney >= biMSPriceList[i];

            // Unowned entries show the base bonus as a preview and add nothing to the total. Owned
            // entries below the cap join mssAvailList, and capped ones get the max text and no
            // buttons.
            if (Singleton<TCDataMgr>.Instance.manageDataList[i].Level <= 0)
            {
                msitem.SetPrice(biMSPriceList[i].ToStringFormat(), "0", "0", "0");
                msitem.SetLevelUpBtn(badgeavail, false, false, false);
                msitem.SetBonus(BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[i].BaseBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(i) * Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat());
                msitem.SetBonusAdd(LocalizationText.GetText("all_buyitem"));
                biTotalBonusList.Add(new BigInteger(0));
            }
            else
            {
                if (Singleton<TCDataMgr>.Instance.manageDataList[i].Level >= 1000000000)
                {
                    string strtext = LocalizationText.GetText("all_max");
                    msitem.SetPrice(strtext, strtext, strtext, strtext);
                    msitem.SetLevelUpBtn(false, false, false, false);
                }
                else
                {
                    mssAvailList.Add(i);
                    msitem.SetPrice(biMSPriceList[i].ToStringFormat(), "0", "0", "0");
                    msitem.SetLevelUpBtn(badgeavail, false, false, false);
                }
                msitem.SetBonus(biCurBonusList[i].ToStringFormat());
                msitem.SetBonusAdd("+" + BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[i].AddBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(i) * Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat());

                // The total uses the base percent, so it can differ from the sum of
                // biCurBonusList.
                biTotalBonusList.Add(BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[i].CurBonus,Singleton<MMoneyMgr>.Instance.GetTotalBasePercent(i) * Singleton<TGoldMgr>.Instance.GetTotalPercent())); //MarketStaff提升圖樣時此數值會增減
            }
            biTotalBonus += biTotalBonusList[i];

            msitem.SetBadge(badgeavail);
            msitem.SetAvailableLock(Singleton<TCDataMgr>.Instance.manageDataList[i].Level > 0);

            // Cycle length in seconds; the label rounds half up, so 4.6 s shows as 5.
            fMSTimeList.Add(Singleton<TCDataMgr>.Instance.manageDataList[i].BonusTime * Singleton<MTimeMgr>.Instance.GetTotalPercent(i));
            msitem.SetTimeLabel((int)(fMSTimeList[i] + 0.5f));
            // The timer runs only for owned entries.
            itemmgr.SetTime(Singleton<TCDataMgr>.Instance.manageDataList[i].Level > 0, fMSTimeList[i]);

            if (Singleton<TCDataMgr>.Instance.manageDataList[i].Level < 1 && bavail)
            {
                iNewItemIndex = i;
                bavail = false;
           }
        }

        // Asks the table to lay out the new rows, then updates the menu badge and tells the shop
        // to re-initialise its gold items.
        tblMarketStaff.repositionNow = true;
        CheckNewMS();
        
        cmpShopMgr.ReInitGoldItem();
    }

    public void ResetItems()
    {
        // Resets progress: CurManage goes to zero and manageDataList is reloaded, then the rows
        // made by CreateItems are refilled in place, so the reloaded list must not be longer than
        // msItemList.
        iNewItemIndex = -1;

        TCDataMgr.playData.CurManage = 0;

        Singleton<TCDataMgr>.Instance.ReloadManageData();

        biCurBonusList.Clear();
        biMSPriceList.Clear();
        biMSPrice10List.Clear();
        biMSPrice100List.Clear();
        biMSPrice10000List.Clear();

        fMSTimeList.Clear();
        mssAvailList.Clear();
        biTotalBonusList.Clear();
        biTotalBonus = 0;

        bool bavail = true;
        for (int i = 0; i < Singleton<TCDataMgr>.Instance.manageDataList.Count; i++)
        {
            // Rows are matched to entries by position, so each row's index must follow the
            // reloaded list.
            msItemList[i].index = i;  //重要
            msItemList[i].SetName(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.manageDataList[i].Name));
            msItemList[i].SetLevel(Singleton<TCDataMgr>.Instance.manageDataList[i].Level);
            msItemList[i].SetIcon(Singleton<TCDataMgr>.Instance.manageDataList[i].Path);

            manageItemgrList[i].index = Singleton<TCDataMgr>.Instance.manageDataList[i].ID; //此值是在ManageData的xml定義的
            manageItemgrList[i].msItem = msItemList[i];


            biCurBonusList.Add(BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[i].CurBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(i) * Singleton<TGoldMgr>.Instance.GetTotalPercent())); //MarketStaff提升圖樣時此數值會增減
            biMSPriceList.Add(BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[i].CurPrice, Singleton<MPriceMgr>.Instance.GetTotalPercent(i))); //MarketStaff提升圖樣時此數值會增減
            biMSPrice10List.Add(0);
            biMSPrice100List.Add(0);
            biMSPrice10000List.Add(0);

            bool badgeavail = bavail && TCDataMgr.playData.GameMoney >= biMSPriceList[i];

            if (Singleton<TCDataMgr>.Instance.manageDataList[i].Level <= 0)
            {
                msItemList[i].SetPrice(biMSPriceList[i].ToStringFormat(), "0", "0", "0");
                msItemList[i].SetLevelUpBtn(badgeavail, false, false, false);
                msItemList[i].SetBonus(BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[i].BaseBonus,Singleton<MMoneyMgr>.Instance.GetTotalPercent(i) * Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat());
                msItemList[i].SetBonusAdd(LocalizationText.GetText("all_buyitem"));
                biTotalBonusList.Add(new BigInteger(0));
            }
            else
            {
                if (Singleton<TCDataMgr>.Instance.manageDataList[i].Level >= 1000000000)
                {
                    string strtext = LocalizationText.GetText("all_max");
                    msItemList[i].SetPrice(strtext, strtext, strtext, strtext);
                    msItemList[i].SetLevelUpBtn(false, false, false, false);
                }
                else
                {
                    mssAvailList.Add(i);
                    msItemList[i].SetPrice(biMSPriceList[i].ToStringFormat(), "0", "0", "0");
                    msItemList[i].SetLevelUpBtn(badgeavail, false, false, false);
                }
                msItemList[i].SetBonus(biCurBonusList[i].ToStringFormat());
                msItemList[i].SetBonusAdd("+" + BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[i].AddBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(i) * Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat());


                biTotalBonusList.Add(BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[i].CurBonus,Singleton<MMoneyMgr>.Instance.GetTotalBasePercent(i) * Singleton<TGoldMgr>.Instance.GetTotalPercent())); //MarketStaff提升圖樣時此數值會增減
            }
            biTotalBonus += biTotalBonusList[i];

            msItemList[i].SetBadge(badgeavail);
            msItemList[i].SetAvailableLock(Singleton<TCDataMgr>.Instance.manageDataList[i].Level > 0);
            // Any open multi-level panel is closed, since the bulk prices were just reset to zero.
            msItemList[i].CloseMultiLv();

            

            fMSTimeList.Add(Singleton<TCDataMgr>.Instance.manageDataList[i].BonusTime * Singleton<MTimeMgr>.Instance.GetTotalPercent(i));
            msItemList[i].SetTimeLabel((int)(fMSTimeList[i] + 0.5f));
            manageItemgrList[i].SetTime(Singleton<TCDataMgr>.Instance.manageDataList[i].Level > 0, fMSTimeList[i]);

            if (Singleton<TCDataMgr>.Instance.manageDataList[i].Level < 1 && bavail)
            {
                iNewItemIndex = i;
                bavail = false;
            }
        }

        tblMarketStaff.repositionNow = true;
        CheckNewMS();

        cmpShopMgr.ReInitGoldItem();
    }

    public void ReInitBonus()
    {
        // Recomputes bonuses after a multiplier change; unowned entries only refresh their preview
        // text and keep their biCurBonusList value.
        if (Singleton<TCDataMgr>.Instance.manageDataList == null || msItemList == null || biCurBonusList == null)
            return;

        for (int i = 0; i < Singleton<TCDataMgr>.Instance.manageDataList.Count; i++)
        {
            if (Singleton<TCDataMgr>.Instance.manageDataList[i].Level <= 0)
            {
                msItemList[i].SetBonus(BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[i].BaseBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(i) * Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat());
            }
            else
            {
                biCurBonusList[i] = BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[i].CurBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(i) * Singleton<TGoldMgr>.Instance.GetTotalPercent());

                msItemList[i].SetBonus(biCurBonusList[i].ToStringFormat());
                msItemList[i].SetBonusAdd("+" + BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[i].AddBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(i) * Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat());
                BigInteger biinitopen = BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[i].CurBonus, Singleton<MMoneyMgr>.Instance.GetTotalBasePercent(i) * Singleton<TGoldMgr>.Instance.GetTotalPercent());
                // Only a changed value touches biTotalBonus, keeping it equal to the sum of
                // biTotalBonusList.
                if (!biinitopen.Equals(biTotalBonusList[i]))
                {
                    biTotalBonus -= biTotalBonusList[i];
                    biTotalBonusList[i] = biinitopen;
                    biTotalBonus += biTotalBonusList[i];
                }
            }
        }

        // The shop is always told here, while the single-index overload below tells it only when
        // the total changed.
        cmpShopMgr.ReInitGoldItem();
    }

    public void ReInitBonus(int index)
    {
        if (Singleton<TCDataMgr>.Instance.manageDataList == null || msItemList == null || biCurBonusList == null)
            return;
        // Single-entry form of the loop above; index must lie within manageDataList.
        if (Singleton<TCDataMgr>.Instance.manageDataList[index].Level <= 0)
        {
            msItemList[index].SetBonus(BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[index].BaseBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(index) * Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat());
        }
        else
        {
            biCurBonusList[index] = BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[index].CurBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(index) * Singleton<TGoldMgr>.Instance.GetTotalPercent());

            msItemList[index].SetBonus(biCurBonusList[index].ToStringFormat());
            msItemList[index].SetBonusAdd("+" + BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[index].AddBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(index) * Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat());

            BigInteger biinitopen = BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[index].CurBonus, Singleton<MMoneyMgr>.Instance.GetTotalBasePercent(index) * Singleton<TGoldMgr>.Instance.GetTotalPercent());
            if (!biinitopen.Equals(biTotalBonusList[index]))
            {
                biTotalBonus -= biTotalBonusList[index];
                biTotalBonusList[index] = biinitopen;
                biTotalBonus += biTotalBonusList[index];

                cmpShopMgr.ReInitGoldItem();
            }
        }
    }

    public void ReInitPrice()
    {
        if (Singleton<TCDataMgr>.Instance.manageDataList == null || msItemList == null || biMSPriceList == null)
            return;

        // Recomputes every price after a price multiplier change and refreshes buttons and badges
        // with the same first-unowned rule as CreateItems.
        bool bavail = true;
        for (int i = 0; i < Singleton<TCDataMgr>.Instance.manageDataList.Count; i++)
        {
            biMSPriceList[i] = BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[i].CurPrice, Singleton<MPriceMgr>.Instance.GetTotalPercent(i)); //進貨環境影響

            bool badgeavail = bavail && TCDataMgr.playData.GameMoney >= biMSPriceList[i];
            if (Singleton<TCDataMgr>.Instance.manageDataList[i].Level >= 1000000000)
            {
                string strtext = LocalizationText.GetText("all_max");
                msItemList[i].SetPrice(strtext, strtext, strtext, strtext);
                msItemList[i].SetLevelUpBtn( false, false, false, false);
            }
            else if (msItemList[i].GetMultiOpen())
            {
                biMSPrice10List[i] = GetMultiLvUpPrice(i, 10);
                biMSPrice100List[i] = GetMultiLvUpPrice(i, 100);
                biMSPrice10000List[i] = GetMultiLvUpPrice(i, 10000);
                msItemList[i].SetLevelUpBtn(badgeavail, (biMSPrice10List[i] <= TCDataMgr.playData.GameMoney), (biMSPrice100List[i] <= TCDataMgr.playData.GameMoney), (biMSPrice10000List[i] <= TCDataMgr.playData.GameMoney));
                msItemList[i].SetPrice(biMSPriceList[i].ToStringFormat(), biMSPrice10List[i].ToStringFormat(), biMSPrice100List[i].ToStringFormat(), biMSPrice10000List[i].ToStringFormat());
            }
            else
            {
                msItemList[i].SetLevelUpBtn(badgeavail, false, false, false);
                msItemList[i].SetPrice(biMSPriceList[i].ToStringFormat(), "0", "0", "0");
            }
            // Every row's multi-level panel is closed after its prices and buttons are set.
            msItemList[i].CloseMultiLv();

            msItemList[i].SetBadge(badgeavail);

            // The tutorial step is refreshed once per pass, on the first entry.
            if (i.Equals(0))
            {
                cmpTutoMgr.SetTutoSubStep(TutoMgr.TUTO_Manage, false);
            }

            // Unlike CreateItems and ReInitItems, this does not update iNewItemIndex.
            if (Singleton<TCDataMgr>.Instance.manageDataList[i].Level < 1 && bavail)
            {
                bavail = false;
            }
        }
    }
    
    public void ReInitTime()
    {
        if (Singleton<TCDataMgr>.Instance.manageDataList == null || msItemList == null || manageItemgrList == null || fMSTimeList == null)
            return;

        for (int i = 0; i < Singleton<TCDataMgr>.Instance.manageDataList.Count; i++)
        {
            // Same rounding as CreateItems; the timer object receives the new length through its
            // own ReInitTime.
            fMSTimeList[i] = Singleton<TCDataMgr>.Instance.manageDataList[i].BonusTime * Singleton<MTimeMgr>.Instance.GetTotalPercent(i);
            msItemList[i].SetTimeLabel((int)(fMSTimeList[i] + 0.5f));

            manageItemgrList[i].ReInitTime(fMSTimeList[i]);
        }
    }

    public void ReInitTime(int index)
    {
        if (Singleton<TCDataMgr>.Instance.manageDataList == null || msItemList == null || manageItemgrList == null || fMSTimeList == null)
            return;

        fMSTimeList[index] = Singleton<TCDataMgr>.Instance.manageDataList[index].BonusTime * Singleton<MTimeMgr>.Instance.GetTotalPercent(index);
        msItemList[index].SetTimeLabel((int)(fMSTimeList[index] + 0.5f));

        manageItemgrList[index].ReInitTime(fMSTimeList[index]);
    }

    public void ReInitItems()
    {
        // Refreshes buttons, locks and badges from cached prices without recomputing them, and
        // finds the first unowned entry again. For rows with an open multi-level panel the bulk
        // lists must already hold current prices.
        iNewItemIndex = -1;
        bool bavail = true;
        for (int i = 0; i < Singleton<TCDataMgr>.Instance.manageDataList.Count; i++)
        {
            bool badgeavail = bavail && TCDataMgr.playData.GameMoney >= biMSPriceList[i];

            if (Singleton<TCDataMgr>.Instance.manageDataList[i].Level >= 1000000000)
            {
                msItemList[i].SetLevelUpBtn(false, false, false, false);
            }
            else if (msItemList[i].GetMultiOpen())
            {
                msItemList[i].SetLevelUpBtn(badgeavail, (biMSPrice10List[i] <= TCDataMgr.playData.GameMoney), (biMSPrice100List[i] <= TCDataMgr.playData.GameMoney), (biMSPrice10000List[i] <= TCDataMgr.playData.GameMoney));
            }
            else
            {
                msItemList[i].SetLevelUpBtn(badgeavail, false, false, false);
            }

            msItemList[i].SetAvailableLock(Singleton<TCDataMgr>.Instance.manageDataList[i].Level > 0);
            msItemList[i].SetBadge(badgeavail);

            if (i.Equals(0))
            {
                cmpTutoMgr.SetTutoSubStep(TutoMgr.TUTO_Manage, false);
            }

            if (Singleton<TCDataMgr>.Instance.manageDataList[i].Level < 1 && bavail)
            {
                iNewItemIndex = i;
                bavail = false;
            }
        }
    }

    public void SetMoveToFirst()
    {
        bMoveToFirst = true;
    }

    public void CheckMoveToFirst()
    {
        // The reset happens once, at whatever moment the caller checks, after SetMoveToFirst has
        // asked for it.
        if (bMoveToFirst)
        {
            bMoveToFirst = false;
            svMarketStaff.ResetPosition();
        }
    }

    protected void LevelUpMarketStaff(int index, int iaddlv)
    {
        // Money is taken first, using the cached price that matches iaddlv; any other value is
        // charged the single-level price.
        if (iaddlv == 10000)
        {
            Singleton<GameMoneyMgr>.Instance.SubMoney(biMSPrice10000List[index]);
        }
        else if (iaddlv == 100)
        {
            Singleton<GameMoneyMgr>.Instance.SubMoney(biMSPrice100List[index]);
        }
        else if (iaddlv == 10)
        {
            Singleton<GameMoneyMgr>.Instance.SubMoney(biMSPrice10List[index]);
        }
        else
        {
            Singleton<GameMoneyMgr>.Instance.SubMoney(biMSPriceList[index]);
        }

        // The level is clamped to the cap: at level 999999995, adding 10 adds only 5.
        // GetMultiLvUpPrice clamps the bulk price the same way.
        if (Singleton<TCDataMgr>.Instance.manageDataList[index].Level + iaddlv >= 1000000000)
        {
            iaddlv = 1000000000 - Singleton<TCDataMgr>.Instance.manageDataList[index].Level;
        }

        // The level sum and the entry level change by the clamped amount, then CheckCard runs for
        // 11 and 13 against the new values.
        Singleton<TCDataMgr>.Instance.iManageLevelSum += iaddlv;
        Singleton<TCDataMgr>.Instance.manageDataList[index].Level += iaddlv;

        Singleton<TCDataMgr>.Instance.CheckCard(11);
        Singleton<TCDataMgr>.Instance.CheckCard(13);

        // CurBonus uses the AddBonus from before it is recomputed below. Example: the first
        // purchase takes level 0 to 1, so CurBonus equals BaseBonus.
        Singleton<TCDataMgr>.Instance.manageDataList[index].CurBonus = Singleton<TCDataMgr>.Instance.manageDataList[index].BaseBonus + Singleton<TCDataMgr>.Instance.manageDataList[index].AddBonus * (Singleton<TCDataMgr>.Instance.manageDataList[index].Level - 1);
        // CurPrice grows linearly with level: BasePrice times D_LvUpPrice times Level.
        Singleton<TCDataMgr>.Instance.manageDataList[index].CurPrice = BigInteger.MultiplyDouble(Singleton<TCDataMgr>.Instance.manageDataList[index].BasePrice, D_LvUpPrice) * Singleton<TCDataMgr>.Instance.manageDataList[index].Level;
        // Dividing by 100 and multiplying back truncates to a multiple of 100 under integer
        // division: a product of 493 becomes 400.
        Singleton<TCDataMgr>.Instance.manageDataList[index].AddBonus = BigInteger.MultiplyDouble(Singleton<TCDataMgr>.Instance.manageDataList[index].BaseBonus, D_LvUpBonus) / 100 * 100;

        cmpUIGame.SetGameMoney();

        // The new level, bonus and price are saved through ConnectDBMgr, with the big numbers
        // passed as strings.
        cmpConnectDBMgr.UpdateManageData(Singleton<TCDataMgr>.Instance.manageDataList[index].ID, Singleton<TCDataMgr>.Instance.manageDataList[index].Level, Singleton<TCDataMgr>.Instance.manageDataList[index].CurBonus.ToString(), Singleton<TCDataMgr>.Instance.manageDataList[index].CurPrice.ToString());

        msItemList[index].SetLevel(Singleton<TCDataMgr>.Instance.manageDataList[index].Level);
        biCurBonusList[index] = BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[index].CurBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(index) * Singleton<TGoldMgr>.Instance.GetTotalPercent()); //MarketStaff提升圖樣時此數值會增減

        msItemList[index].SetBonus(biCurBonusList[index].ToStringFormat());
        // Same total update as ReInitBonus(int).
        BigInteger biinitopen = BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[index].CurBonus, Singleton<MMoneyMgr>.Instance.GetTotalBasePercent(index) * Singleton<TGoldMgr>.Instance.GetTotalPercent());
        if (!biinitopen.Equals(biTotalBonusList[index]))
        {
            biTotalBonus -= biTotalBonusList[index];
            biTotalBonusList[index] = biinitopen;
            biTotalBonus += biTotalBonusList[index];

            cmpShopMgr.ReInitGoldItem();
        }

        // The next single-level price is refreshed before the cap check chooses what the row
        // shows.
        biMSPriceList[index] = BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[index].CurPrice, Singleton<MPriceMgr>.Instance.GetTotalPercent(index)); //進貨環境影響
        if (Singleton<TCDataMgr>.Instance.manageDataList[index].Level >= 1000000000)
        {
            // A capped entry leaves the pool used by GetRandAvailIndex.
            mssAvailList.Remove(index);
            string strtext = LocalizationText.GetText("all_max");
            msItemList[index].SetPrice(strtext, strtext, strtext, strtext);
            msItemList[index].SetLevelUpBtn(false, false, false, false);
        }
        else if (msItemList[index].GetMultiOpen())
        {
            biMSPrice10List[index] = GetMultiLvUpPrice(index, 10);
            biMSPrice100List[index] = GetMultiLvUpPrice(index, 100);
            biMSPrice10000List[index] = GetMultiLvUpPrice(index, 10000);
            msItemList[index].SetPrice(biMSPriceList[index].ToStringFormat(), biMSPrice10List[index].ToStringFormat(), biMSPrice100List[index].ToStringFormat(), biMSPrice10000List[index].ToStringFormat());
            msItemList[index].SetBonusAdd("+" + BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[index].AddBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(index) * Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat());
        }
        else
        {
			// A level of exactly 1 means the entry was just bought; CreateItems and ResetItems add
			// only owned entries, so this is its first time in mssAvailList.
			if (Singleton<TCDataMgr>.Instance.manageDataList[index].Level == 1){
				mssAvailList.Add (index);
			}
            msItemList[index].SetPrice(biMSPriceList[index].ToStringFormat(), "0", "0", "0");
            msItemList[index].SetBonusAdd("+" + BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[index].AddBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(index) * Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat());
        }

        // ReInitItems refreshes every row's buttons for the reduced money and recomputes
        // iNewItemIndex, which CheckNewMS needs for the menu badge.
        ReInitItems();

        CheckNewMS();

        msItemList[index].ShowLevelUpEfc();

        cmpMissionMgr.ProcessMission(MissionMgr.TYPE_ManageLevel, 1, index);
        cmpTutoMgr.SetTutoSubStep(TutoMgr.TUTO_Manage, 3);


        // refnum is the clip offset at which this row is the last fully visible one, topclipY the
        // offset at which it is the first. Example: 4 visible rows of 100, offset 50, row 6:
        // refnum is -250 and topclipY -600; at clip offset 0 the view moves by 250 to bring the
        // row into view.
        float refnum = (index - iMaxCellCount + 1) * (fCellHeight * -1.0f) + fSvOffset;
        float panclipY = panelMarketStaff.clipOffset.y;
        float topclipY = index * fCellHeight * -1.0f;

        if (panclipY > refnum)
        {
            svMarketStaff.MoveRelative(new Vector3(0.0f, (panclipY - refnum), 0.0f));
        }
        else if (panclipY < topclipY)
        {
            svMarketStaff.MoveRelative(new Vector3(0.0f, (panclipY - topclipY), 0.0f));
        }


        // A level of 1 or less after the purchase means the entry was just bought, so its timer
        // starts and a toast announces it.
        if (Singleton<TCDataMgr>.Instance.manageDataList[index].Level <= 1)
        {
            manageItemgrList[index].SetTime(Singleton<TCDataMgr>.Instance.manageDataList[index].Level > 0, fMSTimeList[index]);
            cmpUIGame.OpenToastMsg(string.Format(LocalizationText.GetText("msg_newitem"), LocalizationText.GetText(Singleton<TCDataMgr>.Instance.manageDataList[index].Name)), false);
        }

        asUpgradeMS.Play();

    }

    public void BtnMarketStaffLevelUpGoldPressed(int index)
    {
        if (bLoading)
            return;

        // Capped entries only disable their buttons and spend nothing.
        if (Singleton<TCDataMgr>.Instance.manageDataList[index].Level >= 1000000000)
        {
            msItemList[index].SetLevelUpBtn(false, false, false, false);
            return;
        }

        // bLoading also blocks a second press while this one is handled.
        bLoading = true;

        if (TCDataMgr.playData.GameMoney >= biMSPriceList[index])
        {
            LevelUpMarketStaff(index, 1);
        }
        else
        {
            // When the price cannot be afforded, all of the row's buttons are turned off until the
            // next refresh.
            msItemList[index].SetLevelUpBtn(false, false, false, false);
        }

        bLoading = false;
    }

    public void BtnLvUp10Pressed(int index)
    {
        if (bLoading)
            return;

        if (Singleton<TCDataMgr>.Instance.manageDataList[index].Level >= 1000000000)
        {
            msItemList[index].SetLevelUpBtn(false, false, false, false);
            return;
        }

        bLoading = true;

        if (TCDataMgr.playData.GameMoney >= biMSPrice10List[index])
        {
            LevelUpMarketStaff(index, 10);
        }
        else
        {
            // On failure only the cheaper tiers stay enabled, and only where they are affordable.
            msItemList[index].SetLevelUpBtn((TCDataMgr.playData.GameMoney >= biMSPriceList[index]), false, false, false);
        }

        bLoading = false;
    }

    public void BtnLvUp100Pressed(int index)
    {
        if (bLoading)
            return;

        if (Singleton<TCDataMgr>.Instance.manageDataList[index].Level >= 1000000000)
        {
            msItemList[index].SetLevelUpBtn(false, false, false, false);
            return;
        }

        bLoading = true;

        if (TCDataMgr.playData.GameMoney >= biMSPrice100List[index])
        {
            LevelUpMarketStaff(index, 100);
        }
        else
        {
            msItemList[index].SetLevelUpBtn((TCDataMgr.playData.GameMoney >= biMSPriceList[index]), (TCDataMgr.playData.GameMoney >= biMSPrice10List[index]), false, false);
        }

        bLoading = false;
    }

    public void BtnLvUp10000Pressed(int index)
    {
        if (bLoading)
            return;

        if (Singleton<TCDataMgr>.Instance.manageDataList[index].Level >= 1000000000)
        {
            msItemList[index].SetLevelUpBtn(false, false, false, false);
            return;
        }

        bLoading = true;

        if (TCDataMgr.playData.GameMoney >= biMSPrice10000List[index])
        {
            LevelUpMarketStaff(index, 10000);
        }
        else
        {
            msItemList[index].SetLevelUpBtn((TCDataMgr.playData.GameMoney >= biMSPriceList[index]), (TCDataMgr.playData.GameMoney >= biMSPrice10List[index]), (TCDataMgr.playData.GameMoney >= biMSPrice100List[index]), false);
        }

        bLoading = false;
    }

    protected BigInteger GetMultiLvUpPrice(int index, ulong iaddlv)
    {
        // Price of raising the entry from its level t to n = t + iaddlv, capped at 1000000000. (n
        // + n² − t − t²) / 2 is the sum of levels t+1 to n; e.g. level 5 plus 10 gives (15 + 225 −
        // 5 − 25) / 2 = 105, which is 6 + 7 + … + 15. n² stays at or below 10^18, within ulong.
        ulong templv = (ulong)Singleton<TCDataMgr>.Instance.manageDataList[index].Level;

        iaddlv += templv;

        if (iaddlv > 1000000000)
            iaddlv = 1000000000;

        // The level sum is multiplied by BasePrice times D_LvUpPrice, then by the entry's
        // MPriceMgr percent.
        return BigInteger.MultiplyFloat((BigInteger)((iaddlv + iaddlv * iaddlv - templv - templv * templv) / 2) * BigInteger.MultiplyDouble(Singleton<TCDataMgr>.Instance.manageDataList[index].BasePrice, D_LvUpPrice), Singleton<MPriceMgr>.Instance.GetTotalPercent(index));
    }

    public void CalcCashBoxTime()
    {

        // GetCashBoxHour gives hours; for example 2 hours gives 7200 s and 7200000 ms.
        iCashBoxTimeSec = Singleton<TCDataMgr>.Instance.GetCashBoxHour() * 3600;

        lCashBoxTime = iCashBoxTimeSec * 1000L;
    }

    public void CheckNewMS()
    {
        // The menu badge lights only when some entry is still unowned and the first such entry is
        // affordable.
        bool badgeavail = iNewItemIndex >= 0 && TCDataMgr.playData.GameMoney >= biMSPriceList[iNewItemIndex];

        cmpUIGame.SetMenuBadge(Global.ePANEL.Manage, badgeavail);
    }

    public int GetRandAvailIndex()
    {
        // Returns a random index from mssAvailList, the single entry when there is only one, or -2
        // when it is empty.
        int output = -2;

        if (mssAvailList == null && mssAvailList.Count < 0 && iNewItemIndex == 0)
            output = -1;

        if (mssAvailList != null && mssAvailList.Count > 0)
        {
            if (mssAvailList.Count == 1)
                output = mssAvailList[0];
            else
                output = mssAvailList[UnityEngine.Random.Range(0, mssAvailList.Count)];
        }

        return output;
    }

    public string GetNameByIndex(int index)
    {
        // Returns the stored name, which other methods pass to LocalizationText.GetText as a key,
        // not translated text.
        return Singleton<TCDataMgr>.Instance.manageDataList[index].Name;
    }

    public BigInteger GetTotalBonusByRate(float frate)
    {
        // A negative total is reset to zero before use.
        if (biTotalBonus.IsNegative)
            biTotalBonus = 0;
        // With no owned entries the total is zero, so the result is based on entry 0's base bonus
        // and its base percent, scaled by frate.
        if (biTotalBonus.IsZero)
            return BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[0].BaseBonus, Singleton<MMoneyMgr>.Instance.GetTotalBasePercent(0) * Singleton<TGoldMgr>.Instance.GetTotalPercent() * frate);
        return BigInteger.MultiplyFloat(biTotalBonus, frate);
    }

}
