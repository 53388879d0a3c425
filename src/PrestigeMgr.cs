/*
 * Builds and maintains a scrollable list of prestige upgrades, one row per entry in TCDataMgr's
 * prestigeDataList, and spends prestige currency to level them up. prsItemList and biPrsPriceList
 * stay index-aligned with prestigeDataList. Each row shows its entry's level, its effect text and
 * the price from biPrsPriceList, which is CurPrice scaled by PPriceMgr's total percent, except for
 * the entry with ID 13. Awake measures the scroll view before CreateItems builds the rows.
 * ResetItems reuses those rows after clearing every prestige bonus, and ReInitPrice refreshes only
 * the prices. NewRestaurant grants prestige once cook level reaches 101 and updates the menu
 * badge.
 */
using System.Collections.Generic;
using ScottGarland;
using UnityEngine;

public class PrestigeMgr : MonoBehaviour
{
    [Header("Prestige Sound")]
    // In-game Sound
    public AudioSource asNewRestaurant;
    public AudioSource asUsePrestige;
    public AudioSource asGetPrestigeItem;
    public AudioSource asUpgradePrestige;

    [Header("Prestige UI")]
    public GameObject goBtnNewRestaurant;
    public GameObject goBtnNewRestaurantFake;

    [Header("Prestige Item UI")]
    public GameObject prfPrestigeItem;
    public UITable tblPrestigeItem;
    public UIScrollView svPrestigeItem;
    /// <summary>
    /// Supplies the view size used for layout and the clip offset used by the auto-scroll in
    /// UpgradePrestigeItem.
    /// </summary>
    protected UIPanel panelPrestigeItem;
    protected Transform trfTblPrestigeItem;
    /// <summary>
    /// Rows made by CreateItems, one per prestigeDataList entry in the same order. Every method
    /// indexes this list with data-list indices, so the two must keep the same length.
    /// </summary>
    protected List<PrestigeItem> prsItemList;
    /// <summary>
    /// The price each row charges and shows, index-aligned with prestigeDataList.
    /// UpgradePrestigeItem compares against and subtracts this value, not the raw CurPrice.
    /// </summary>
    protected List<BigInteger> biPrsPriceList;
    /// <summary>
    /// Height left over after whole rows fit in the view, that is view height modulo fCellHeight;
    /// it corrects the auto-scroll bottom bound.
    /// </summary>
    protected float fSvOffset;

    [Header("Manager Component")]
    public ConnectDBMgr cmpConnectDBMgr;
    public TutoMgr cmpTutoMgr;
    public UIGame cmpUIGame;

    [Header("Language UI")]
    public UILabel lblBtnNewRestaurant;
    public UILabel lblBtnNewRestaurantFake;
    public UILabel lblBtnNewRestaurantMore;

    /// <summary>
    /// Re-entry guard for UpgradePrestigeItem. It stays true from Awake until Start finishes, so
    /// purchases before then are ignored.
    /// </summary>
    protected bool bLoading = true;
    /// <summary>
    /// Number of whole rows that fit in the view. Rows become draggable only when the list is
    /// longer than this.
    /// </summary>
    protected int iMaxCellCount = 1;
    protected float fCellHeight = 100f;

    private void Awake()
    {
        bLoading = true;

        trfTblPrestigeItem = tblPrestigeItem.GetComponent<Transform>();
        panelPrestigeItem = svPrestigeItem.GetComponent<UIPanel>();
        // Layout is measured before CreateItems because each row's draggable flag depends on
        // iMaxCellCount. Example: a 450-high view with 100-high cells gives fSvOffset 50 and
        // iMaxCellCount 4.
        fCellHeight = prfPrestigeItem.GetComponent<UISprite>().height;
        fSvOffset = panelPrestigeItem.GetViewSize().y % fCellHeight;
        iMaxCellCount = (int)(panelPrestigeItem.GetViewSize().y / fCellHeight);

        CreateItems();
        ReloadLanguage(false);
    }

    private void Start()
    {
        SetNewResAvail();

        bLoading = false;
    }

    public void ReloadLanguage(bool bdetail)
    {
        // The number shown is NewResCount plus two, so a player who has never used NewRestaurant
        // sees 2. The fake button gets the same text.
        lblBtnNewRestaurant.text = string.Format(LocalizationText.GetText("menu_prs_newrestaurant"), TCDataMgr.playData.NewResCount + 2uL);
        lblBtnNewRestaurantFake.text = string.Format(LocalizationText.GetText("menu_prs_newrestaurant"), TCDataMgr.playData.NewResCount + 2uL);
        lblBtnNewRestaurantMore.text = string.Format(LocalizationText.GetText("newres_morelevel"));

        // Without bdetail only the button labels change and the rows keep their old text.
        if (!bdetail)
        {
            return;
        }

        // Assumes CreateItems has already built a row for every entry.
        for (int i = 0; i < Singleton<TCDataMgr>.Instance.prestigeDataList.Count; i++)
        {
            prsItemList[i].SetName(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.prestigeDataList[i].Name));
            prsItemList[i].SetLevel(Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level);

            // A Level above 0 means the item is owned.
            bool bCanUpgrade = Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level > 0;
            // A MaxLevel of 0 or below means no cap; otherwise the item is maxed once Level
            // reaches MaxLevel. Example: MaxLevel 5 with Level 5 is maxed, while MaxLevel 0 with
            // Level 99 never is.
            bool bMaxLevel = Singleton<TCDataMgr>.Instance.prestigeDataList[i].MaxLevel > 0 && !(Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level < Singleton<TCDataMgr>.Instance.prestigeDataList[i].MaxLevel);
            if (bMaxLevel)
            {
                prsItemList[i].SetDesc(Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType, Singleton<TCDataMgr>.Instance.iPrsEffectList[i]));
                prsItemList[i].SetEffectAdd(LocalizationText.GetText("all_master"));
            }
            else if (!bCanUpgrade)
            {
                prsItemList[i].SetDesc(Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].BaseEffect));
                prsItemList[i].SetEffectAdd(LocalizationText.GetText("all_buyitem"));
            }
            else
            {
                // The next-level effect is BaseEffect plus AddEffect times the current Level. Base
                // 10, add 5 and level 2 give 20, which is shown beside the current effect taken
                // from iPrsEffectList.
                int inexteffect = Singleton<TCDataMgr>.Instance.prestigeDataList[i].BaseEffect + Singleton<TCDataMgr>.Instance.prestigeDataList[i].AddEffect * Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level;
                prsItemList[i].SetDesc(Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType, Singleton<TCDataMgr>.Instance.iPrsEffectList[i]), Singleton<StringCombineMgr>.Instance.GetEfcTextNextLv(Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType, inexteffect));
            }
        }
    }

    protected void CreateItems()
    {
        prsItemList = new List<PrestigeItem>();
        biPrsPriceList = new List<BigInteger>();

        // Rows need dragging only when there are more entries than whole rows fit in the view.
        bool draggable = iMaxCellCount < Singleton<TCDataMgr>.Instance.prestigeDataList.Count;
        for (int i = 0; i < Singleton<TCDataMgr>.Instance.prestigeDataList.Count; i++)
        {
            GameObject go = Instantiate(prfPrestigeItem);

            go.transform.SetParent(trfTblPrestigeItem);
            // Scale and position are reset after parenting, so each instance starts at unit scale
            // at the table origin before the table lays it out.
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            prsItemList.Add(go.GetComponent<PrestigeItem>());

            prsItemList[i].index = i;
            prsItemList[i].cmpPrestigeMgr = this;
            prsItemList[i].SetSound(asUsePrestige);
            prsItemList[i].SetIcon(Singleton<TCDataMgr>.Instance.prestigeDataList[i].Path);
            prsItemList[i].SetName(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.prestigeDataList[i].Name));
            prsItemList[i].SetLevel(Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level);

            // Entry ID 13 is priced at its raw CurPrice; every other entry's price is scaled by
            // PPriceMgr.GetTotalPercent. ResetItems, ReInitPrice and UpgradePrestigeItem repeat
            // this rule, and all four copies must agree.
            if (Singleton<TCDataMgr>.Instance.prestigeDataList[i].ID.Equals(13))
            {
                biPrsPriceList.Add(Singleton<TCDataMgr>.Instance.prestigeDataList[i].CurPrice);
            }
            else
            {
                biPrsPriceList.Add(BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.prestigeDataList[i].CurPrice, Singleton<PPriceMgr>.Instance.GetTotalPercent()));
            }

            bool bCanUpgrade = Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level > 0;
            bool bMaxLevel = Singleton<TCDataMgr>.Instance.prestigeDataList[i].MaxLevel > 0 && !(Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level < Singleton<TCDataMgr>.Instance.prestigeDataList[i].MaxLevel);
            // Maxed rows show the current effect, a mastered label and "-" as the price. Unowned
            // rows show the base effect and a buy label. Owned rows below the cap show the current
            // and next effect, the per-level increase and the price.
            if (bMaxLevel)
            {
                prsItemList[i].SetDesc(Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType, Singleton<TCDataMgr>.Instance.iPrsEffectList[i]));
                prsItemList[i].SetEffectAdd(LocalizationText.GetText("all_master"));
                prsItemList[i].SetPrice("-");
            }
            else if (!bCanUpgrade)
            {
                prsItemList[i].SetDesc(Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].BaseEffect));
                prsItemList[i].SetEffectAdd(LocalizationText.GetText("all_buyitem"));
                prsItemList[i].SetPrice(biPrsPriceList[i].ToStringFormatL());
            }
            else
            {
                int inexteffect = Singleton<TCDataMgr>.Instance.prestigeDataList[i].BaseEffect + Singleton<TCDataMgr>.Instance.prestigeDataList[i].AddEffect * Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level;
                prsItemList[i].SetDesc(Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType, Singleton<TCDataMgr>.Instance.iPrsEffectList[i]), Singleton<StringCombineMgr>.Instance.GetEfcTextNextLv(Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType, inexteffect));
                prsItemList[i].SetEffectAdd(Singleton<StringCombineMgr>.Instance.GetEfcTextAdd(Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].AddEffect));
                prsItemList[i].SetPrice(biPrsPriceList[i].ToStringFormatL());
            }

            // The button and the lock both come from the maxed and owned flags computed above.
            prsItemList[i].SetUpgradeBtn(!bMaxLevel, bCanUpgrade);
            prsItemList[i].SetAvailableLock(bCanUpgrade);
            prsItemList[i].SetDraggable(draggable);
        }
        // Asks the UITable to lay out the new children on its next update.
        tblPrestigeItem.repositionNow = true;
    }

    public void ResetItems()
    {
        // Clears every prestige bonus and iPrsEffectList first. As a result the prices below use
        // GetTotalPercent as it stands after PPriceMgr's reset, and each bonus is reapplied from
        // its stored level.
        ResetPrestigeBonus();

        // Prices are rebuilt with Add, which keeps them index-aligned only because the list is
        // emptied first. Existing rows are reused and reactivated, so prsItemList must already
        // hold a row for every entry.
        biPrsPriceList.Clear();
        bool draggable = iMaxCellCount < Singleton<TCDataMgr>.Instance.prestigeDataList.Count;
        for (int i = 0; i < Singleton<TCDataMgr>.Instance.prestigeDataList.Count; i++)
        {
            prsItemList[i].gameObject.SetActive(true);
            prsItemList[i].index = i;
            prsItemList[i].SetSound(asUsePrestige);
            prsItemList[i].SetIcon(Singleton<TCDataMgr>.Instance.prestigeDataList[i].Path);
            prsItemList[i].SetName(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.prestigeDataList[i].Name));
            prsItemList[i].SetLevel(Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level);

            if (Singleton<TCDataMgr>.Instance.prestigeDataList[i].ID.Equals(13))
            {
                biPrsPriceList.Add(Singleton<TCDataMgr>.Instance.prestigeDataList[i].CurPrice);
            }
            else
            {
                biPrsPriceList.Add(BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.prestigeDataList[i].CurPrice, Singleton<PPriceMgr>.Instance.GetTotalPercent()));
            }

            // Add Current Prestige Bonus
            Singleton<TCDataMgr>.Instance.SetPrestigeBonus(i, Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType,
                Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level, Singleton<TCDataMgr>.Instance.prestigeDataList[i].BaseEffect, Singleton<TCDataMgr>.Instance.prestigeDataList[i].AddEffect, true);

            // The bonus is reapplied, with the last argument true, before the row text reads
            // iPrsEffectList[i], which ResetPrestigeBonus emptied.
            bool bCanUpgrade = Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level > 0;
            bool bMaxLevel = Singleton<TCDataMgr>.Instance.prestigeDataList[i].MaxLevel > 0 && !(Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level < Singleton<TCDataMgr>.Instance.prestigeDataList[i].MaxLevel);
            if (bMaxLevel)
            {
                prsItemList[i].SetDesc(Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType, Singleton<TCDataMgr>.Instance.iPrsEffectList[i]));
                prsItemList[i].SetEffectAdd(LocalizationText.GetText("all_master"));
                prsItemList[i].SetPrice("-");
            }
            else if (!bCanUpgrade)
            {
                prsItemList[i].SetDesc(Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].BaseEffect));
                prsItemList[i].SetEffectAdd(LocalizationText.GetText("all_buyitem"));
                prsItemList[i].SetPrice(biPrsPriceList[i].ToStringFormatL());
            }
            else
            {
                int inexteffect = Singleton<TCDataMgr>.Instance.prestigeDataList[i].BaseEffect + Singleton<TCDataMgr>.Instance.prestigeDataList[i].AddEffect * Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level;
                prsItemList[i].SetDesc(Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType, Singleton<TCDataMgr>.Instance.iPrsEffectList[i]), Singleton<StringCombineMgr>.Instance.GetEfcTextNextLv(Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType, inexteffect));
                prsItemList[i].SetEffectAdd(Singleton<StringCombineMgr>.Instance.GetEfcTextAdd(Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].AddEffect));
                prsItemList[i].SetPrice(biPrsPriceList[i].ToStringFormatL());
            }

            prsItemList[i].SetUpgradeBtn(!bMaxLevel, bCanUpgrade);
            prsItemList[i].SetAvailableLock(bCanUpgrade);
            prsItemList[i].SetDraggable(draggable);
        }
    }

    public void ReInitPrice()
    {
        // Returns quietly if called before CreateItems has built the lists.
        if (Singleton<TCDataMgr>.Instance.prestigeDataList == null || prsItemList == null || biPrsPriceList == null)
        {
            return;
        }

        // Walks the price list and recomputes each price with the current GetTotalPercent. Maxed
        // rows keep their "-" label and only their stored price changes.
        for (int i = 0; i < biPrsPriceList.Count; i++)
        {
            if (Singleton<TCDataMgr>.Instance.prestigeDataList[i].ID.Equals(13))
            {
                biPrsPriceList[i] = Singleton<TCDataMgr>.Instance.prestigeDataList[i].CurPrice;
            }
            else
            {
                biPrsPriceList[i] = BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.prestigeDataList[i].CurPrice, Singleton<PPriceMgr>.Instance.GetTotalPercent());
            }

            // Check Max
            bool bMaxLevel = Singleton<TCDataMgr>.Instance.prestigeDataList[i].MaxLevel > 0 && !(Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level < Singleton<TCDataMgr>.Instance.prestigeDataList[i].MaxLevel);
            if (!bMaxLevel)
            {
                prsItemList[i].SetPrice(biPrsPriceList[i].ToStringFormatL());
            }
        }
    }


    public void ReInitItems()
    {
        // Recomputes every row's button state from the current levels; UpgradePrestigeItem calls
        // it after changing one level.
        for (int i = 0; i < Singleton<TCDataMgr>.Instance.prestigeDataList.Count; i++)
        {
            bool bCanUpgrade = Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level > 0;
            bool bMaxLevel = Singleton<TCDataMgr>.Instance.prestigeDataList[i].MaxLevel > 0 && !(Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level < Singleton<TCDataMgr>.Instance.prestigeDataList[i].MaxLevel);
            prsItemList[i].SetUpgradeBtn(!bMaxLevel, bCanUpgrade);
        }
    }

    public void UpgradePrestigeItem(int index)
    {
        // Guards against overlapping purchases. Every early return below clears bLoading again,
        // and any new return path must do the same or all later upgrades are ignored.
        if (bLoading)
        {
            return;
        }
        bLoading = true;

        bool bMaxLevel = Singleton<TCDataMgr>.Instance.prestigeDataList[index].MaxLevel > 0 && !(Singleton<TCDataMgr>.Instance.prestigeDataList[index].Level < Singleton<TCDataMgr>.Instance.prestigeDataList[index].MaxLevel);

        if (bMaxLevel)
        {
            bLoading = false;
            return;
        }

        // Checks affordability against the scaled price in biPrsPriceList. That same value is
        // subtracted below before it is recalculated.
        if (TCDataMgr.playData.GamePrestige < biPrsPriceList[index])
        {
            cmpUIGame.OpenPanelNoPrestige();
            bLoading = false;
            return;
        }

        // Level is raised before SetPrestigeBonus so the bonus is applied for the new level, here
        // with the last argument false, unlike the reset path.
        Singleton<TCDataMgr>.Instance.prestigeDataList[index].Level++;

        Singleton<TCDataMgr>.Instance.SetPrestigeBonus(index, Singleton<TCDataMgr>.Instance.prestigeDataList[index].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[index].SubType,
            Singleton<TCDataMgr>.Instance.prestigeDataList[index].Level, Singleton<TCDataMgr>.Instance.prestigeDataList[index].BaseEffect, Singleton<TCDataMgr>.Instance.prestigeDataList[index].AddEffect, false);

        // Subtracts the old scaled price; the entry's CurPrice is advanced only on the next step.
        Singleton<GameMoneyMgr>.Instance.SubPrestige(biPrsPriceList[index]);

        // The next price is the current one multiplied by MulPrice plus AddPrice. CurPrice 100
        // with MulPrice 1.5 and AddPrice 10 becomes 160.
        Singleton<TCDataMgr>.Instance.prestigeDataList[index].CurPrice
            = BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.prestigeDataList[index].CurPrice, Singleton<TCDataMgr>.Instance.prestigeDataList[index].MulPrice)
            + Singleton<TCDataMgr>.Instance.prestigeDataList[index].AddPrice;

        // Persists the ID, the new level and the unscaled CurPrice as a string.
        cmpConnectDBMgr.UpdatePrestigeData(Singleton<TCDataMgr>.Instance.prestigeDataList[index].ID, Singleton<TCDataMgr>.Instance.prestigeDataList[index].Level, Singleton<TCDataMgr>.Instance.prestigeDataList[index].CurPrice.ToString());

        if (Singleton<TCDataMgr>.Instance.prestigeDataList[index].ID.Equals(13))
        {
            biPrsPriceList[index] = Singleton<TCDataMgr>.Instance.prestigeDataList[index].CurPrice;
        }
        else
        {
            biPrsPriceList[index] = BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.prestigeDataList[index].CurPrice, Singleton<PPriceMgr>.Instance.GetTotalPercent());
        }

        // Reports the entry's untranslated Name and its new level.
        AnalyticsMgr.EventUsePrs(Singleton<TCDataMgr>.Instance.prestigeDataList[index].Name, Singleton<TCDataMgr>.Instance.prestigeDataList[index].Level);

        prsItemList[index].SetLevel(Singleton<TCDataMgr>.Instance.prestigeDataList[index].Level);

        bMaxLevel = Singleton<TCDataMgr>.Instance.prestigeDataList[index].MaxLevel > 0 && !(Singleton<TCDataMgr>.Instance.prestigeDataList[index].Level < Singleton<TCDataMgr>.Instance.prestigeDataList[index].MaxLevel);
        // After a level-up the item is owned, so only the maxed and below-cap branches are needed
        // here.
        if (bMaxLevel)
        {
            prsItemList[index].SetDesc(Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.prestigeDataList[index].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[index].SubType, Singleton<TCDataMgr>.Instance.iPrsEffectList[index]));
            prsItemList[index].SetEffectAdd(LocalizationText.GetText("all_master"));
            prsItemList[index].SetPrice("-");
        }
        else
        {
            int inexteffect = Singleton<TCDataMgr>.Instance.prestigeDataList[index].BaseEffect + Singleton<TCDataMgr>.Instance.prestigeDataList[index].AddEffect * Singleton<TCDataMgr>.Instance.prestigeDataList[index].Level;

            prsItemList[index].SetDesc(Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.prestigeDataList[index].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[index].SubType, Singleton<TCDataMgr>.Instance.iPrsEffectList[index]), Singleton<StringCombineMgr>.Instance.GetEfcTextNextLv(Singleton<TCDataMgr>.Instance.prestigeDataList[index].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[index].SubType, inexteffect));
            prsItemList[index].SetEffectAdd(Singleton<StringCombineMgr>.Instance.GetEfcTextAdd(Singleton<TCDataMgr>.Instance.prestigeDataList[index].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[index].SubType, Singleton<TCDataMgr>.Instance.prestigeDataList[index].AddEffect));
            prsItemList[index].SetPrice(biPrsPriceList[index].ToStringFormatL());
        }

        // The row is now owned at level 1 or more, so its lock is set unconditionally.
        prsItemList[index].SetAvailableLock(true);
        ReInitItems();

        prsItemList[index].ShowLevelUpEfc();

        cmpUIGame.SetGamePrestige();
        // Level 1 means this was the first purchase: it plays a different sound and counts toward
        // iPrestigeCount.
        if (Singleton<TCDataMgr>.Instance.prestigeDataList[index].Level.Equals(1))
        {
            asGetPrestigeItem.Play();
            Singleton<TCDataMgr>.Instance.iPrestigeCount++;
        }
        else
        {
            asUpgradePrestige.Play();
        }

        // Auto Moving SrollView
        float fSvMin = ((index - iMaxCellCount + 1) * (fCellHeight * -1f)) + fSvOffset;
        // fSvMin is the clip offset at which this row sits at the bottom edge of the view, and
        // fSvMax the one at which it sits at the top. Example: cell 100, iMaxCellCount 4,
        // fSvOffset 50 and index 6 give fSvMin -250 and fSvMax -600.
        float fSvCur = panelPrestigeItem.clipOffset.y;
        float fSvMax = index * fCellHeight * -1f;

        // NGUI's MoveRelative shifts the panel and its clip offset by opposite amounts, so each
        // move lands the clip offset exactly on the bound. With the example above and a current
        // offset of 0, the view moves by 250 to reach -250. A row that is already fully visible
        // causes no scroll.
        if (fSvCur > fSvMin)
        {
            svPrestigeItem.MoveRelative(new Vector3(0f, fSvCur - fSvMin, 0f));
        }
        else if (fSvCur < fSvMax)
        {
            svPrestigeItem.MoveRelative(new Vector3(0f, fSvCur - fSvMax, 0f));
        }

        bLoading = false;
    }


    public void NewRestaurant(bool bads = false)
    {
        // Does nothing below cook level 101, the same threshold SetNewResAvail uses to show the
        // real button.
        if (TCDataMgr.playData.CookLevel < 101)
        {
            return;
        }

        cmpTutoMgr.SetTutoSubStep(TutoMgr.TUTO_Res, 4);
        TCDataMgr _cmpTCData = Singleton<TCDataMgr>.Instance;
        long lcooklevel = TCDataMgr.playData.CookLevel;

        // Only the ad path passes a bonus to GetAvailablePrestige; the normal path passes 0.
        float fbonusPoint;
        if (bads)
        {
            fbonusPoint = GetResAdsBonus();
        }
        else
        {
            fbonusPoint = 0f;
        }

        // Prestige earned is computed from the current cook level and added straight to the
        // balance. This method does not itself reset the level or the items.
        BigInteger _calPrs = _cmpTCData.GetAvailablePrestige((ulong)lcooklevel, fbonusPoint);

        Singleton<GameMoneyMgr>.Instance.AddPrestige(_calPrs);
        cmpUIGame.SetGamePrestige();

        asNewRestaurant.Play();

        TCDataMgr.playData.NewResCount++;

        Singleton<TCDataMgr>.Instance.CheckCard((int)WinCondType.NEWRESTAURANT);

        AnalyticsMgr.EventNewRes();
        // The achievement score is the incremented NewResCount cast to int.
        LBACGCMgr.Instance.SaveACScore(ACInfoList.AC_NewRes, (int)TCDataMgr.playData.NewResCount);

        // Badge Control
        bool bBadge = false;
        // The prestige menu badge is lit when the new balance covers any entry's CurPrice; the
        // scan stops at the first match.
        for (int i = 0; i < Singleton<TCDataMgr>.Instance.prestigeDataList.Count; i++)
        {
            if (TCDataMgr.playData.GamePrestige >= Singleton<TCDataMgr>.Instance.prestigeDataList[i].CurPrice)
            {
                bBadge = true;
                break;
            }
        }
        cmpUIGame.SetMenuBadge((int)UIGameMenuType.PRESTIGE, bBadge);
    }

    public void SetNewResAvail()
    {
        bLoading = true;

        // Exactly one of the real and fake buttons is active, chosen by the same cook-level 101
        // threshold as NewRestaurant.
        goBtnNewRestaurant.SetActive(TCDataMgr.playData.CookLevel >= 101);
        goBtnNewRestaurantFake.SetActive(!goBtnNewRestaurant.activeSelf);

        lblBtnNewRestaurant.text = string.Format(LocalizationText.GetText("menu_prs_newrestaurant"), TCDataMgr.playData.NewResCount + 2uL);
        lblBtnNewRestaurantFake.text = string.Format(LocalizationText.GetText("menu_prs_newrestaurant"), TCDataMgr.playData.NewResCount + 2uL);

        // Because this ends by clearing bLoading, calling it from Start is what releases the guard
        // set in Awake.
        bLoading = false;
    }

    public float GetResAdsBonus()
    {
        // A fixed value that NewRestaurant passes as the bonus on the ad path.
        return 1.100001f;
    }

    public void ResetPrestigeBonus()
    {
        // Clears prestige state on twelve managers and empties iPrsEffectList. ResetItems runs
        // this before it reapplies each bonus and recomputes prices.
        Singleton<CAbilMgr>.Instance.ResetPrestige();
        Singleton<CHpMgr>.Instance.ResetPrestige();
        Singleton<CRewardMgr>.Instance.ResetPrestige();
        Singleton<MMoneyMgr>.Instance.ResetPrestige();
        Singleton<MPriceMgr>.Instance.ResetPrestige();
        Singleton<MTimeMgr>.Instance.ResetPrestige();
        Singleton<PGetMgr>.Instance.ResetPrestige();
        Singleton<PPriceMgr>.Instance.ResetPrestige();
        Singleton<SPriceMgr>.Instance.ResetPrestige();
        Singleton<SRTimeMgr>.Instance.ResetPrestige();
        Singleton<SUTimeMgr>.Instance.ResetPrestige();
        Singleton<TPriceMgr>.Instance.ResetPrestige();
        Singleton<TCDataMgr>.Instance.iPrsEffectList.Clear();
    }
}
