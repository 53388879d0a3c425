/*
 * Runs the card collection screen. It has two tabs: one grid of achievement cards, and a set of
 * cooking-card pages, one per step, with left and right arrows to move between them. Awake moves
 * pending new-card indices from TCDataMgr into local lists and gathers the grids. Start builds
 * every item, selects the achievement tab, shows only the current cooking page and pools the
 * get-card effects, which then play any queued cards. GetCard and GetCardFood record a newly won
 * card, raise its badges and counts, move the UI to it and play an effect. The bLoading flag,
 * shared by the handlers and these grant methods, makes button presses return early during setup
 * and while a handler runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Card manager.
/// </summary>
public class CardMgr : MonoBehaviour
{
	/// <summary>
	/// Tab indices. Index_Achieve and Index_Food also index arSvCard, arTglTab, arTrfTab,
	/// arTabBadge and arUi2dScroll, and are passed as the card type to CardItem and the effects.
	/// </summary>
	public const int Index_Achieve = 0;
	public const int Index_Food = 1;
	public const int Index_City = 2;

    public static readonly string[] AR_STR_ICON = new string[]
        {
            "cardchef", "cardmanage", "cardresearch", string.Empty, "cardprestige", string.Empty, string.Empty, "cardskill", string.Empty, "cardmission"
        };

	[Header("Card Sound")]
    public AudioSource asCommon;
    public AudioSource asNewCard;

    /// <summary>
    /// Index of the visible cooking page into arTrfCardFood, arGridCardFood and cardFoodDataWList;
    /// the arrow buttons wrap it at both ends.
    /// </summary>
    protected int iCurPageFood;
    /// <summary>
    /// Positions in cardItemList of achievement cards won but not yet seen; CreateItems and GetCard
    /// turn their badges on, and ResetNewCard turns them off and empties the list.
    /// </summary>
    protected List<int> newCardList = null;
    /// <summary>
    /// One list per cooking page of item positions on that page that carry a new badge; the outer
    /// index is the page (istep).
    /// </summary>
    protected List<List<int>> newCardFoodWList = null;

	[Header("Card UI")]
    public GameObject prfCardItem;
    public Transform trfCard;
    protected UIGrid gridCard;
    protected List<CardItem> cardItemList = null;

    public Transform trfCardFoodTemp;
    /// <summary>
    /// One parent per cooking page; only the current page's object is kept active.
    /// </summary>
    public Transform[] arTrfCardFood = null;
    protected UIGrid[] arGridCardFood = null;
    /// <summary>
    /// CardItems per cooking page, shaped like cardFoodDataWList so [page][position] matches the
    /// data row.
    /// </summary>
    protected List<List<CardItem>> cardItemFoodWList = null;

    public UILabel lblCardMenu;
    public UILabel lblCardHave;
    public UIScrollView[] arSvCard;
    public UISprite[] arUi2dScroll;
    public UIToggle[] arTglTab;
    public Transform[] arTrfTab;
    public GameObject[] arTabBadge;

    public GameObject goBtnLeft;
    public GameObject goBtnRight;

    public UIAtlas atlasCard;
    public UIAtlas[] arAtlasCardFood;

    [Header("Get Card Effect")]
    public GameObject prfGetCardEfc;
    public Transform trfWarpperEfc;
    /// <summary>
    /// Pool of iCreateEfc effect objects built in CreateEffect; while it is still null,
    /// ShowCardEffect queues requests instead of playing them.
    /// </summary>
    protected GetCardEfc[] arGetCardEfc = null;
    public GetCardTextEfc getCardTextEfc;

    /// <summary>
    /// Starts at -1 so the first tab selection from Start is not rejected as the current tab, and
    /// there is no previous tab to hide or clear.
    /// </summary>
    protected int iCurTab = -1;
    protected readonly int iCreateEfc = 8;

    /// <summary>
    /// Queue of pending card effects as {type, index, step}, filled in Awake or by ShowCardEffect
    /// before the pool exists, and drained by ShowNewCard.
    /// </summary>
    protected List<int[]> iNewCardList = null;    

    // Object
    [Header("Manager Component")]
    public ConnectDBMgr cmpConnectDBMgr;
    public ResMgr cmpResMgr;
    public AchieveMgr cmpAchieveMgr;
    public UIGame cmpUIGame;

    /// <summary>
    /// True from Awake until the end of Start and while each handler runs; BtnLeftPressed,
    /// BtnRightPressed and BtnCardPressed return at once while it is set.
    /// </summary>
    protected bool bLoading = true;
	// End Object

	void Awake()
	{
		bLoading = true;

        cardItemList = new List<CardItem>();       
        if (iNewCardList == null) { iNewCardList = new List<int[]>(); }
        if (newCardList == null) { newCardList = new List<int>(); }
        // Pending achievement-card indices held in TCDataMgr are copied into both the badge list
        // and the effect queue, as type Index_Achieve with step 0, then cleared there so they are
        // taken only once.
        if (Singleton<TCDataMgr>.Instance.iNewCardTempList.Count > 0)
        {
            newCardList.AddRange(Singleton<TCDataMgr>.Instance.iNewCardTempList);
            for (int i = 0; i < Singleton<TCDataMgr>.Instance.iNewCardTempList.Count; i++)
            {
                iNewCardList.Add(new int[3] { Index_Achieve, Singleton<TCDataMgr>.Instance.iNewCardTempList[i], 0 });
            }
            Singleton<TCDataMgr>.Instance.iNewCardTempList.Clear();
        }
        gridCard = trfCard.GetComponent<UIGrid>();

        cardItemFoodWList = new List<List<CardItem>>();
        arGridCardFood = new UIGrid[arTrfCardFood.Length];
        // The loop runs once per data page, so arTrfCardFood needs at least as many entries as
        // cardFoodDataWList has pages.
        for (int i = 0; i < Singleton<TCDataMgr>.Instance.cardFoodDataWList.Count; i++)
        {
            cardItemFoodWList.Add(new List<CardItem>());
            arGridCardFood[i] = arTrfCardFood[i].GetComponent<UIGrid>();
        }
        // One empty list per page, so CreateItemsFood and GetCardFood can index it by step.
        if (newCardFoodWList == null)
        {
            newCardFoodWList = new List<List<int>>();
            for (int i = 0; i < Singleton<TCDataMgr>.Instance.cardFoodDataWList.Count; i++)
            { newCardFoodWList.Add(new List<int>()); }
        }
	}

	// Use this for initialization
	void Start () 
	{
        // iCurTab is still -1 here, so ReloadLanguage matches no case; the labels are set by
        // BtnSelectTabItem below.
        ReloadLanguage(false);
		CreateItems();
        CreateItemsFood();

        // With no previous tab, this does not call ResetNewCard, so the badges set up by
        // CreateItems stay on.
        BtnSelectTabItem(Index_Achieve);       
        goBtnLeft.SetActive(false);
        goBtnRight.SetActive(false);
        // Every cooking page is hidden, then the current one is shown, so only one page is
        // visible.
        for (int i = 0; i < arTrfCardFood.Length; i++)
        { arGridCardFood[i].gameObject.SetActive(false); }
        arGridCardFood[iCurPageFood].gameObject.SetActive(true);

        // Done last because it may start ShowNewCard, which needs the effect pool.
        CreateEffect();

        bLoading = false;
	}

    /// <summary>
    /// Rewrites the menu title and the owned/total count for the current tab in the active
    /// language; with no tab selected it changes nothing.
    /// </summary>
    public void ReloadLanguage(bool bdetail)
    {
        switch (iCurTab)
        {
            case Index_Achieve:
                lblCardMenu.text = LocalizationText.GetText("card_menuach");
                lblCardHave.text = string.Format(LocalizationText.GetText("card_have"), Singleton<TCDataMgr>.Instance.iCardCount, Singleton<TCDataMgr>.Instance.cardDataList.Count);
                break;

            case Index_Food:
                // The page number shown is one-based: page index 0 is shown as 1.
                lblCardMenu.text = string.Format(LocalizationText.GetText("card_menucook"), iCurPageFood + 1);
                lblCardHave.text = string.Format(LocalizationText.GetText("card_have"), Singleton<TCDataMgr>.Instance.iCardFoodCountList[iCurPageFood], Singleton<TCDataMgr>.Instance.cardFoodDataWList[iCurPageFood].Count);
                break;
        }

        if (!bdetail) { return; }
    }

    /// <summary>
    /// Instantiates one CardItem per achievement data row under trfCard, in data order, so
    /// cardItemList[i] matches cardDataList[i], and newCardList entries are such positions.
    /// </summary>
    protected void CreateItems()
    {
        cardItemList.Clear();
        for (int i = 0; i < Singleton<TCDataMgr>.Instance.cardDataList.Count; i++)
        {
            GameObject goCardItem = Instantiate<GameObject>(prfCardItem);
            goCardItem.transform.SetParent(trfCard);
            goCardItem.transform.localScale = Vector3.one;
            goCardItem.transform.localPosition = Vector3.zero;
            cardItemList.Add(goCardItem.GetComponent<CardItem>());
            cardItemList[i].cmpCardMgr = this;
            cardItemList[i].itype = Index_Achieve;
            cardItemList[i].index = Singleton<TCDataMgr>.Instance.cardDataList[i].ID;
            cardItemList[i].istep = Index_Achieve;
            cardItemList[i].SetImg(Singleton<TCDataMgr>.Instance.cardDataList[i].Path, Index_Achieve, Index_Achieve);
            cardItemList[i].SetItemHave(Singleton<TCDataMgr>.Instance.cardDataList[i].IHave);
            cardItemList[i].SetBadge(false);
            cardItemList[i].SetSound(asCommon);            
        }

        // Cards taken from the pending list in Awake are marked the same way as in GetCard: owned
        // state 2, item badge, Card and Prestige menu badges, prestige refresh and the achievement
        // tab badge.
        if (newCardList.Count > 0)
        {
            for (int i = 0; i < newCardList.Count; i++)
            {
                cardItemList[newCardList[i]].SetItemHave(2);
                cardItemList[newCardList[i]].SetBadge(true);
            }

            cmpUIGame.SetMenuBadge(Global.ePANEL.Card, true);
            cmpUIGame.SetMenuBadge(Global.ePANEL.Prestige, true);
            cmpUIGame.SetGamePrestige();
            arTabBadge[Index_Achieve].SetActive(true);
        }

        // Item count per row, and total line count.
        float itemHeight = gridCard.cellHeight;
        // Bottom padding, in the same units as the cell height, added to the scroll background and
        // counted when checking the fit.
        int ScrollGap = 24;
        float panelHeight = arSvCard[Index_Achieve].GetComponent<UIPanel>().GetViewSize().y;
        // Counts the whole rows that fit the panel, less one if those rows plus the gap overflow.
        // Example: a 500-high panel with 120-high cells fits 4 rows, but 480 + 24 = 504 > 500, so
        // 3 rows count.
        int itemCountInPanel = (int)(panelHeight / itemHeight);
        if ((itemHeight * itemCountInPanel) + ScrollGap > panelHeight) { itemCountInPanel--; }
        // Ceiling division of items by items per line: 10 items at 4 per line gives (10 + 3) / 4 =
        // 3 lines, and a background height of 3 × 120 + 24 = 384.
        int totalLine = (trfCard.childCount + gridCard.maxPerLine - 1) / gridCard.maxPerLine;
        arUi2dScroll[Index_Achieve].height = (int)(totalLine * itemHeight) + ScrollGap;

        gridCard.repositionNow = true;
        arSvCard[Index_Achieve].ResetPosition();
        // Scrolling is enabled only when there are more lines than fit the panel.
        arSvCard[Index_Achieve].enabled = (itemCountInPanel < totalLine);
    }

    /// <summary>
    /// Builds the CardItems for every cooking page the same way, storing the page in istep and the
    /// data Num + 1 as index.
    /// </summary>
    protected void CreateItemsFood()
    {
        for (int i = 0; i < Singleton<TCDataMgr>.Instance.cardFoodDataWList.Count; i++)
        {
            cardItemFoodWList[i].Clear();
            for (int j = 0; j < Singleton<TCDataMgr>.Instance.cardFoodDataWList[i].Count; j++)
            {
                GameObject goCardItem = Instantiate<GameObject>(prfCardItem);
                // Items are first made under a temporary holder, then moved to their page's
                // parent.
                goCardItem.transform.SetParent(trfCardFoodTemp);
                goCardItem.transform.localScale = Vector3.one;
                goCardItem.transform.localPosition = Vector3.zero;
                cardItemFoodWList[i].Add(goCardItem.GetComponent<CardItem>());
                cardItemFoodWList[i][j].cmpCardMgr = this;
                cardItemFoodWList[i][j].itype = Index_Food;
                cardItemFoodWList[i][j].index = Singleton<TCDataMgr>.Instance.cardFoodDataWList[i][j].Num + 1;
                cardItemFoodWList[i][j].istep = i;
                cardItemFoodWList[i][j].SetImg(Singleton<TCDataMgr>.Instance.cardFoodDataWList[i][j].Path, Index_Food, i);
                cardItemFoodWList[i][j].SetItemHave(Singleton<TCDataMgr>.Instance.cardFoodDataWList[i][j].IHave);
                cardItemFoodWList[i][j].SetBadge(false);
                cardItemFoodWList[i][j].SetSound(asCommon);
            }

            // Items are moved to the page parent in reverse order, last item first.
            for (int j = cardItemFoodWList[i].Count - 1; j >= 0; j--)
            {
                cardItemFoodWList[i][j].transform.SetParent(arTrfCardFood[i]);
            }
        }

        // Each entry is an item position within its page, so it is looked up with the page index
        // as well.
        for (int i = 0; i < newCardFoodWList.Count; i++)
        {
            for (int j = 0; j < newCardFoodWList[i].Count; j++)
            {
                cardItemFoodWList[i][newCardFoodWList[i][j]].SetItemHave(2);
                cardItemFoodWList[i][newCardFoodWList[i][j]].SetBadge(true);
            }
        }

        // Item count per row, and total line count.
        float itemHeight = arGridCardFood[0].cellHeight;
        // The scroll height and the scroll switch come from page 0's item count and grid settings,
        // and are used for the shared cooking scroll view on every page.
        int ScrollGap = 24;
        float panelHeight = arSvCard[Index_Food].GetComponent<UIPanel>().GetViewSize().y;
        int itemCountInPanel = (int)(panelHeight / itemHeight);
        if ((itemHeight * itemCountInPanel) + ScrollGap > panelHeight) { itemCountInPanel--; }
        int totalLine = (arTrfCardFood[0].childCount + arGridCardFood[0].maxPerLine - 1) / arGridCardFood[0].maxPerLine;
        arUi2dScroll[Index_Food].height = (int)(totalLine * itemHeight) + ScrollGap;

        // Every page's grid is flagged to lay out again, not only the visible one.
        for (int i = 0; i < arTrfCardFood.Length; i++)
        {
            arGridCardFood[i].repositionNow = true;
        }
        arSvCard[Index_Food].ResetPosition();
        arSvCard[Index_Food].enabled = (itemCountInPanel < totalLine);
    }

    /// <summary>
    /// When you select tab item.
    /// </summary>
    public void BtnSelectTabItem(int iitemindex)
    {
        // Choosing the open tab does nothing.
        if (iitemindex.Equals(iCurTab)) { return; }             // Not select.
        // The range check lets the initial -1 skip the hiding step. ResetNewCard runs while
        // iCurTab still names the tab being left, because it clears that tab's badges.
        if (iCurTab >= 0 && iCurTab < arSvCard.Length)
        {
            arSvCard[iCurTab].gameObject.SetActive(false);
            arTglTab[iCurTab].Set(false, true);
            // The selected tab button is raised 8 units on y, and a deselected one is put back to
            // 0.
            arTrfTab[iCurTab].localPosition = new Vector3(arTrfTab[iCurTab].localPosition.x, 0.0f, 0.0f);           
            ResetNewCard();
        }

        iCurTab = iitemindex;
        if (iCurTab >= 0 && iCurTab < arSvCard.Length)
        {
            arSvCard[iCurTab].gameObject.SetActive(true);
            arTglTab[iCurTab].Set(true, true);
            arTrfTab[iCurTab].localPosition = new Vector3(arTrfTab[iCurTab].localPosition.x, 8.0f, 0.0f);
        }

        switch (iCurTab)
        {
            case Index_Achieve:
                lblCardMenu.text = LocalizationText.GetText("card_menuach");
                lblCardHave.text = string.Format(LocalizationText.GetText("card_have"), Singleton<TCDataMgr>.Instance.iCardCount, Singleton<TCDataMgr>.Instance.cardDataList.Count);
                goBtnLeft.SetActive(false);
                goBtnRight.SetActive(false);
                break;

            case Index_Food:
                lblCardMenu.text = string.Format(LocalizationText.GetText("card_menucook"), iCurPageFood + 1);
                lblCardHave.text = string.Format(LocalizationText.GetText("card_have"), Singleton<TCDataMgr>.Instance.iCardFoodCountList[iCurPageFood], Singleton<TCDataMgr>.Instance.cardFoodDataWList[iCurPageFood].Count);
                // The page arrows are shown only on the cooking tab.
                goBtnLeft.SetActive(true);
                goBtnRight.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Same switch as BtnSelectTabItem, but it does not call ResetNewCard, so the badges of the tab
    /// being left stay on; MoveCardTab uses it to jump to a newly won card.
    /// </summary>
    public void ToggleTabItem(int iitemindex)
    {
        if(iitemindex.Equals(iCurTab)) { return; }             // Not select.
        if (iCurTab >= 0 && iCurTab < arSvCard.Length)
        {
            arSvCard[iCurTab].gameObject.SetActive(false);
            arTglTab[iCurTab].Set(false, true);
            arTrfTab[iCurTab].localPosition = new Vector3(arTrfTab[iCurTab].localPosition.x, 0.0f, 0.0f);
        }

        iCurTab = iitemindex;
        if (iCurTab >= 0 && iCurTab < arSvCard.Length)
        {
            arSvCard[iCurTab].gameObject.SetActive(true);
            arTglTab[iCurTab].Set(true, true);
            arTrfTab[iCurTab].localPosition = new Vector3(arTrfTab[iCurTab].localPosition.x, 8.0f, 0.0f);
        }

        switch (iCurTab)
        {
            case Index_Achieve:
                lblCardMenu.text = LocalizationText.GetText("card_menuach");
                lblCardHave.text = string.Format(LocalizationText.GetText("card_have"), Singleton<TCDataMgr>.Instance.iCardCount, Singleton<TCDataMgr>.Instance.cardDataList.Count);
                goBtnLeft.SetActive(false);
                goBtnRight.SetActive(false);
                break;

            case Index_Food:
                lblCardMenu.text = string.Format(LocalizationText.GetText("card_menucook"), iCurPageFood + 1);
                lblCardHave.text = string.Format(LocalizationText.GetText("card_have"), Singleton<TCDataMgr>.Instance.iCardFoodCountList[iCurPageFood], Singleton<TCDataMgr>.Instance.cardFoodDataWList[iCurPageFood].Count);
                goBtnLeft.SetActive(true);
                goBtnRight.SetActive(true);
                break;
        }
    }

    public void BtnLeftPressed()
    {
        // Ignored while loading or while another handler runs.
        if (bLoading) { return; } 
        bLoading = true;

        // Called before the page changes, because ResetNewCard clears the badges of the page in
        // iCurPageFood, the one being left.
        ResetNewCard();
        arSvCard[Index_Food].ResetPosition();
        arTrfCardFood[iCurPageFood].gameObject.SetActive(false);
        iCurPageFood--;
        // Wraps backward: with 3 pages, going left from page 0 shows page 2.
        if (iCurPageFood < 0) { iCurPageFood = arTrfCardFood.Length - 1; }
        arTrfCardFood[iCurPageFood].gameObject.SetActive(true);

        lblCardMenu.text = string.Format(LocalizationText.GetText("card_menucook"), iCurPageFood + 1);
        lblCardHave.text = string.Format(LocalizationText.GetText("card_have"), Singleton<TCDataMgr>.Instance.iCardFoodCountList[iCurPageFood], Singleton<TCDataMgr>.Instance.cardFoodDataWList[iCurPageFood].Count);
        bLoading = false;
    }

    public void BtnRightPressed()
    {
        if (bLoading) { return; }
        bLoading = true;

        ResetNewCard();
        arSvCard[Index_Food].ResetPosition();
        arTrfCardFood[iCurPageFood].gameObject.SetActive(false);
        iCurPageFood++;
        // Wraps forward: with 3 pages, going right from page 2 shows page 0.
        if (iCurPageFood >= arTrfCardFood.Length) { iCurPageFood = 0; }
        arTrfCardFood[iCurPageFood].gameObject.SetActive(true);

        lblCardMenu.text = string.Format(LocalizationText.GetText("card_menucook"), iCurPageFood + 1);
        lblCardHave.text = string.Format(LocalizationText.GetText("card_have"), Singleton<TCDataMgr>.Instance.iCardFoodCountList[iCurPageFood], Singleton<TCDataMgr>.Instance.cardFoodDataWList[iCurPageFood].Count);
        bLoading = false;
    }

    /// <summary>
    /// Shows the card infomation popup.
    /// </summary>
    public void BtnCardPressed(int itype, int inum, int istep)
	{
        if (bLoading) { return; }
        bLoading = true;

        // inum is one-based: inum 1 reads data row 0.
        int icardindex = inum - 1;

        // Three effect rows, each built from the card's effect type, sub type and value triple.
        string[] sarRowDesc = new string[3];
        int iCondType1 = -1, iCondType2 = -1;
        string scondEfcDesc0 = null, scondEfcDesc3 = null, scondEfcDesc4 = null;
        string scardpath = null;

        switch (itype)
        {
            case Index_Achieve:
                sarRowDesc[0] = Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.cardDataList[icardindex].EfcType1, Singleton<TCDataMgr>.Instance.cardDataList[icardindex].SubType1, Singleton<TCDataMgr>.Instance.cardDataList[icardindex].EfcValue1);
                sarRowDesc[1] = Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.cardDataList[icardindex].EfcType2, Singleton<TCDataMgr>.Instance.cardDataList[icardindex].SubType2, Singleton<TCDataMgr>.Instance.cardDataList[icardindex].EfcValue2);
                sarRowDesc[2] = Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.cardDataList[icardindex].EfcType3, Singleton<TCDataMgr>.Instance.cardDataList[icardindex].SubType3, Singleton<TCDataMgr>.Instance.cardDataList[icardindex].EfcValue3);
                iCondType1 = Singleton<TCDataMgr>.Instance.cardDataList[icardindex].CondType1;
                iCondType2 = Singleton<TCDataMgr>.Instance.cardDataList[icardindex].CondType2;
                
				// A negative condition type means there is no condition. When a second condition
				// exists, a "\n" piece goes between the two condition texts given to
				// CombineAllString.
				if (iCondType1 >= 0)
                { scondEfcDesc0 = Singleton<StringCombineMgr>.Instance.GetCondText(iCondType1, Singleton<TCDataMgr>.Instance.cardDataList[icardindex].CondValue1); }
				if (iCondType2 >= 0)
                {
                    scondEfcDesc3 = "\n";
                    scondEfcDesc4 = Singleton<StringCombineMgr>.Instance.GetCondText(iCondType2, Singleton<TCDataMgr>.Instance.cardDataList[icardindex].CondValue2);
                }
                scardpath = Singleton<StringCombineMgr>.Instance.CombineCardPath(Singleton<TCDataMgr>.Instance.cardDataList[icardindex].Path, itype, Index_Achieve);

                cmpUIGame.OpenPanelCardInfo(itype, Singleton<TCDataMgr>.Instance.cardDataList[icardindex].IHave, Singleton<TCDataMgr>.Instance.cardDataList[icardindex].BGColor,
                    scardpath, LocalizationText.GetText(Singleton<TCDataMgr>.Instance.cardDataList[icardindex].Name), LocalizationText.GetText(Singleton<TCDataMgr>.Instance.cardDataList[icardindex].Desc),
                    Singleton<TCDataMgr>.Instance.cardDataList[icardindex].RewPrs.ToStringFormatComma(), Singleton<StringCombineMgr>.Instance.CombineAllString(scondEfcDesc0, scondEfcDesc3, scondEfcDesc4), sarRowDesc);
                break;
            
            case Index_Food:
                sarRowDesc[0] = Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][icardindex].EfcType1, Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][icardindex].SubType1,
                    Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][icardindex].EfcValue1);
                sarRowDesc[1] = Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][icardindex].EfcType2, Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][icardindex].SubType2,
                    Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][icardindex].EfcValue2);
                sarRowDesc[2] = Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][icardindex].EfcType3, Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][icardindex].SubType3,
                    Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][icardindex].EfcValue3);
                // Cooking cards do not read a first condition type; their first condition text is
                // always built.
                iCondType2 = Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][icardindex].CondType2;
                // The first condition pairs CondValue with the cook count for this step from
                // foodDataList, looked up at the same row position, so foodDataList must follow
                // the order of each page's rows.
                scondEfcDesc0 = Singleton<StringCombineMgr>.Instance.GetFoodCondText(Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][icardindex].CondValue,
                Singleton<TCDataMgr>.Instance.foodDataList[icardindex].arCntStep[istep], istep, icardindex);

                if (iCondType2 >= 0)
                {
                    scondEfcDesc3 = "\n";
                    scondEfcDesc4 = Singleton<StringCombineMgr>.Instance.GetCondText(iCondType2, Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][icardindex].CondValue2);
                }

                // The image path gets the page as its step, where achievement cards pass
                // Index_Achieve.
                scardpath = Singleton<StringCombineMgr>.Instance.CombineCardPath(Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][icardindex].Path, itype, istep);

                // Food menu.
                cmpUIGame.OpenPanelCardInfo(itype, Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][icardindex].IHave, Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][icardindex].BGColor, scardpath,
                    LocalizationText.GetText(Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][icardindex].Name),
                    LocalizationText.GetText(Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][icardindex].Desc),
                    Global.CARDF_RewPrs[istep].ToStringFormatComma(), Singleton<StringCombineMgr>.Instance.CombineAllString(scondEfcDesc0, scondEfcDesc3, scondEfcDesc4), sarRowDesc);
                break;

            // Any other type opens nothing; bLoading is still cleared below.
            default:
                break;
        }
        bLoading = false;
	}

    /// <summary>
    /// Clears the new badges for the current tab, or only the current page on the cooking tab. It
    /// then turns off the tab badge, and turns off the Card menu badge only when no new card is left
    /// anywhere.
    /// </summary>
    public void ResetNewCard()
    {
        // Stays true on the achievement tab; on the cooking tab it becomes false once no page has
        // new cards left.
        bool bmenubadge = true;
        switch (iCurTab)
        {
            case Index_Achieve:
                if (newCardList.Count > 0)
                {
                    for (int i = 0; i < newCardList.Count; i++)
                    { cardItemList[newCardList[i]].SetBadge(false); }
                    newCardList.Clear();
                }
                break;

            case Index_Food:
                if (newCardFoodWList[iCurPageFood].Count > 0)
                {
                    for (int i = 0; i < newCardFoodWList[iCurPageFood].Count; i++)
                    { cardItemFoodWList[iCurPageFood][newCardFoodWList[iCurPageFood][i]].SetBadge(false); }
                    newCardFoodWList[iCurPageFood].Clear();
                }
                for (int i = 0; i < newCardFoodWList.Count; i++)
                {
                    // Another page still has new cards, so the tab badge and the Card menu badge
                    // stay on.
                    if (newCardFoodWList[i].Count > 0) { return; }
                }
                bmenubadge = false;
                break;
        }
        // iCurTab has to be a valid tab index here.
        arTabBadge[iCurTab].SetActive(false);

        // An unseen achievement card keeps the Card menu badge on. The Prestige menu badge is
        // never changed here.
        if (newCardList.Count > 0) { return; }
        // When leaving the achievement tab, any new cooking card keeps the Card menu badge on.
        if (bmenubadge && !iCurTab.Equals(Index_Food))
        {
            for (int i = 0; i < newCardFoodWList.Count; i++)
            {
                if (newCardFoodWList[i].Count > 0) { return; }
            }
        }
        cmpUIGame.SetMenuBadge(Global.ePANEL.Card, false);
    }

    /// <summary>
    /// Brings the card UI to the won card's tab and page. The labels are left alone while the Card
    /// panel is open.
    /// </summary>
    protected void MoveCardTab(int itype, int ipage = 0)
    {
        // The tab is switched, without clearing badges, only when the Card panel is not the
        // current panel.
        if (!cmpUIGame.GetCurPanel().Equals(Global.ePANEL.Card))
        { ToggleTabItem(itype); }

        if (itype.Equals(Index_Food) && !iCurPageFood.Equals(ipage))
        {
            arSvCard[Index_Food].ResetPosition();
            arTrfCardFood[iCurPageFood].gameObject.SetActive(false);
            iCurPageFood = ipage;
            // Out-of-range pages are clamped: ipage 5 with 3 pages shows page 2, and -1 shows page
            // 0.
            if (iCurPageFood < 0) { iCurPageFood = 0; }
            else if (iCurPageFood >= arTrfCardFood.Length) { iCurPageFood = arTrfCardFood.Length - 1; }
            arTrfCardFood[iCurPageFood].gameObject.SetActive(true);

            if (!cmpUIGame.GetCurPanel().Equals(Global.ePANEL.Card))
            {
                lblCardMenu.text = string.Format(LocalizationText.GetText("card_menucook"), iCurPageFood + 1);
                lblCardHave.text = string.Format(LocalizationText.GetText("card_have"), Singleton<TCDataMgr>.Instance.iCardFoodCountList[iCurPageFood], Singleton<TCDataMgr>.Instance.cardFoodDataWList[iCurPageFood].Count);
            }
        }
    }

    protected void CreateEffect()
    {
        // Pools iCreateEfc (8) effect objects under trfWarpperEfc, each told which manager owns
        // it.
        arGetCardEfc = new GetCardEfc[iCreateEfc];
        for(int i = 0; i < iCreateEfc; i++)
        {
            GameObject go = GameObject.Instantiate(prfGetCardEfc);
            go.transform.SetParent(trfWarpperEfc);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            arGetCardEfc[i] = go.GetComponent<GetCardEfc>();
            arGetCardEfc[i].SetCardMgr(this);
        }

        if (iNewCardList == null) { iNewCardList = new List<int[]>(); }
        // Plays the effects queued in Awake, or queued by ShowCardEffect before the pool existed.
        if (iNewCardList.Count > 0) { StartCoroutine(ShowNewCard()); }
    }

    /// <summary>
    /// Waits 1.5 s, then plays the queued effects 0.6 s apart: three entries play at 1.5, 2.1 and
    /// 2.7 s. The count is read on each pass, and the queue is emptied at the end.
    /// </summary>
    protected IEnumerator ShowNewCard()
    {
        yield return new WaitForSeconds(1.5f);
        for (int i = 0; i < iNewCardList.Count; i++)
        {
            ShowCardEffect(iNewCardList[i][0], iNewCardList[i][1], iNewCardList[i][2]);
            yield return new WaitForSeconds(0.6f);
        }
        iNewCardList.Clear();
        yield break;
    }

    protected void ShowCardEffect(int itype, int index, int istep = 0)
    {
        if (iNewCardList == null) { iNewCardList = new List<int[]>(); }
        // GetPlayedCount is read from GetCardEfc itself, not from this pool. Once it reaches
        // iCreateEfc, the request is neither played nor queued.
        if (GetCardEfc.GetPlayedCount() < iCreateEfc)
        {
            // The pool is not built yet, so the request is kept for ShowNewCard.
            if (arGetCardEfc == null)
            {
                iNewCardList.Add(new int[] { itype, index, istep });
            }
            else
            {
                for (int i = 0; i < arGetCardEfc.Length; i++)
                {
                    // The first idle pool entry plays the card; if none is idle, nothing plays and
                    // nothing is queued.
                    if (!arGetCardEfc[i].GetIsPlaying())
                    {
                        arGetCardEfc[i].SetDepth();

                        getCardTextEfc.SetNewText(LocalizationText.GetText("efc_getcard"), 0.9f);

                        // Passes UIGame's full-panel and side-menu state along with the card's
                        // type, index and step.
                        arGetCardEfc[i].StartEffect(cmpUIGame.GetIsPanelFull(), cmpUIGame.GetIsSideMenu(), true, itype, index, istep);

                        asNewCard.Play();
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Records a won achievement card, where index is its position in cardItemList and
    /// cardDataList.
    /// </summary>
    public void GetCard(int index)
    {
        bLoading = true;
        if (newCardList == null) { newCardList = new List<int>(); }
        newCardList.Add(index);
        // The bounds check covers calls made before CreateItems. The index is still kept in
        // newCardList, so CreateItems marks the card later.
        if (cardItemList != null && index < cardItemList.Count)
        {
            cardItemList[index].SetItemHave(2);
            cardItemList[index].SetBadge(true);
        }
        // The total count and the achievement count both grow, and the TYPE_Card achievement is
        // rechecked against them.
        Singleton<TCDataMgr>.Instance.iCardCount++;
        Singleton<TCDataMgr>.Instance.iCardAllCount++;
        cmpAchieveMgr.ReInitItem(AchieveMgr.TYPE_Card);

        // The count label is refreshed only when the achievement tab is showing.
        if (iCurTab.Equals(Index_Achieve))
        { lblCardHave.text = string.Format(LocalizationText.GetText("card_have"), Singleton<TCDataMgr>.Instance.iCardCount, Singleton<TCDataMgr>.Instance.cardDataList.Count); }

        cmpUIGame.SetMenuBadge(Global.ePANEL.Card, true);
        cmpUIGame.SetMenuBadge(Global.ePANEL.Prestige, true);
        cmpUIGame.SetGamePrestige();
        arTabBadge[Index_Achieve].SetActive(true);

        // Brings the UI to the achievement tab unless the Card panel is open, then plays the
        // effect or queues it.
        MoveCardTab(Index_Achieve, 0);
        ShowCardEffect(Index_Achieve, index);
        bLoading = false;
    }

    /// <summary>
    /// Records a won cooking card, where istep is its page and index is its position on that page.
    /// </summary>
    public void GetCardFood(int istep, int index)
    {
        bLoading = true;
        // Built lazily in the same shape as in Awake, in case this runs first.
        if (newCardFoodWList == null)
        {
            newCardFoodWList = new List<List<int>>();
            for (int i = 0; i < Singleton<TCDataMgr>.Instance.cardFoodDataWList.Count; i++)
            { newCardFoodWList.Add(new List<int>()); }
        }
        newCardFoodWList[istep].Add(index);
        if (cardItemFoodWList != null && cardItemFoodWList[istep] != null && index < cardItemFoodWList[istep].Count)
        {
            cardItemFoodWList[istep][index].SetItemHave(2);
            cardItemFoodWList[istep][index].SetBadge(true);
        }        
        // The page count and the total both grow, while the achievement-card count iCardCount does
        // not.
        Singleton<TCDataMgr>.Instance.iCardFoodCountList[istep]++;
        Singleton<TCDataMgr>.Instance.iCardAllCount++;
        cmpAchieveMgr.ReInitItem(AchieveMgr.TYPE_Card);

        // The label is refreshed only when this exact cooking page is showing.
        if (iCurTab.Equals(Index_Food) && iCurPageFood.Equals(istep))
        { lblCardHave.text = string.Format(LocalizationText.GetText("card_have"), Singleton<TCDataMgr>.Instance.iCardFoodCountList[iCurPageFood], Singleton<TCDataMgr>.Instance.cardFoodDataWList[iCurPageFood].Count); }

        cmpUIGame.SetMenuBadge(Global.ePANEL.Card, true);
        cmpUIGame.SetMenuBadge(Global.ePANEL.Prestige, true);
        cmpUIGame.SetGamePrestige();
        arTabBadge[Index_Food].SetActive(true);

        // Switches to the cooking tab and clamps to page istep before the effect plays.
        MoveCardTab(Index_Food, istep);
        ShowCardEffect(Index_Food, index, istep);
        bLoading = false;
    }
}
