/*
 * Runs the kitchen customisation screen. It builds a category menu and per-category grids of tool
 * items from the shared kitchen data in TCDataMgr, previews a chosen item in the kitchen scene,
 * and writes purchases and selections back to that data and to ConnectDBMgr. Awake sizes the
 * per-category lists, and Start must follow it, because Start builds the item objects and then
 * indexes them by each saved selection. iCurMenu and iCurItem hold the open category and the
 * previewed item, with -1 meaning none, and bLoading serves as a shared reentry guard for the
 * button handlers. Items unlock by cook level through OpenTool or by diamond purchase through
 * BuyToolProcess; both paths then make the next locked item in that category buyable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class KitchenMgr : MonoBehaviour {
    protected const int I_MAX_ADS_LEVELUP_DIA = 7;
    protected const float F_LevelUp_CAbil = 1.38001f;
    protected const float F_LevelUp_Price = 1.49001f;

    // DEFINE ARs
    protected readonly Vector3[] arV3_Pos = { new Vector3(-256, 0, 0),
                                            new Vector3(-85, 0, 0),
                                            new Vector3(85, 0, 0),
                                            new Vector3(256, 0, 0)
                                            };
    /// <summary>
    /// Localisation keys indexed by category number, in the same order as arCamPos. They are used
    /// for menu names, the open category label and the toast messages, so an entry's position must
    /// match the category index used in the kitchen data lists.
    /// </summary>
    protected readonly string[] arSTR_ToolType = {
        "tool_sink", //0
        "tool_gasburner", //1
        "tool_shelf", //2
        "tool_deco", //3
        "tool_counter", //4
        "tool_cboard", //5
        "tool_spice", //6
        "tool_lamp", //7
        "tool_wall", //8
        "tool_stuff", //9
        "tool_elec", //10
        "tool_ctable", //11
        "tool_gasrange", //12
        "tool_floor", //13
        "tool_clock", //14
        "tool_window", //15
        "tool_rug", //16
        "tool_ctools", //17
    };
    /// <summary>
    /// Camera slot per category, in the same order as arSTR_ToolType. BtnToolMenuPressed casts the
    /// entry to int to index Global.arV3CamPos, so category 2 (shelf) moves the camera to the Top
    /// position.
    /// </summary>
    protected readonly Global.eCamPos[] arCamPos = {
        Global.eCamPos.Center,
        Global.eCamPos.Center,
        Global.eCamPos.Top,
        Global.eCamPos.Center,
        Global.eCamPos.Center,
        Global.eCamPos.Center,
        Global.eCamPos.Center,
        Global.eCamPos.Top,
        Global.eCamPos.Top, //8
        Global.eCamPos.Bottom,
        Global.eCamPos.Center,
        Global.eCamPos.Center,
        Global.eCamPos.Center,
        Global.eCamPos.Bottom,
        Global.eCamPos.Top,
        Global.eCamPos.Top,
        Global.eCamPos.Bottom,
        Global.eCamPos.Center
    };

    // VARIABLEs
    protected bool bLoading = true;

    /// <summary>
    /// Deferred request to scroll the category menu back to its start; SetMoveToFirst raises it and
    /// CheckMoveToFirst consumes it.
    /// </summary>
    protected bool bMoveToFirst;

    [Header("Tool Sound")]
    public AudioSource asCommon;
    public AudioSource asGetKitchen;

    // PROTECTED
    // INSPECTOR ATTACHMENT
    [Header("Tool InGame")]
    public UIAtlas[] arAtlasToolIcon;
    /// <summary>
    /// Scene renderers indexed by category. Null entries are tolerated by Awake, SetToolImage and
    /// ShowToolEfcs, and categories 8 and 13 are drawn by the wall and floor settings below
    /// instead.
    /// </summary>
    public ToolFSM[] arCmpToolFSM;   // Tools Component
    public ClockFSM cmpClockFSM;
    public WallFloorSetting toolFloor;
    public WallFloorSetting toolWallLeft;
    public WallFloorSetting toolWallRight;
    public SpriteRenderer sprendCity;
    public SpriteRenderer sprendCharKitRight;
    public SpriteRenderer sprendCharFood1;
    public SpriteRenderer sprendCharFood2;

    [Header("Tool UI")]
    public Transform trfCameraKit;
    public GameObject goCameraKit;
    public GameObject goSprLock;
    public GameObject goSprInuse;
    public GameObject goBtnUse;
    public GameObject goBtnBuy;
    public GameObject goBtnGetDia;
    public GameObject goBtnGetDiaFake;
    public UILabel lblCategory;
    public UILabel lblDesc;
    public UILabel lblBtnBuyDia;
    public UITable tblBtnBuyDia;
    public UILabel lblBtnGetDiaTime;
    public UITable tblBtnGetDiaFake;

    [Header("Tool Item UI")]
    public Color clrPattern;
    public GameObject prfToolMenu;
    public UITable tblToolMenu;
    public GameObject goPanelMenu;
    public GameObject goPanelItem;
    public UIScrollView svToolMenu;
    public GameObject prfToolLine;
    public GameObject prfToolItem;
    public UITable tblTool;
    /// <summary>
    /// Transform of tblTool. Item lines are reparented between it and trfToolInvisible, so that
    /// only the open category's lines are laid out in the visible table.
    /// </summary>
    protected Transform trfToolVisible;
    public Transform trfToolInvisible;

    protected UIPanel panelSvTool;
    public UIScrollView svTool;
    /// <summary>
    /// Local position of the item scroll panel, captured in Awake so that opening or leaving a
    /// category can snap the scroll back to the top.
    /// </summary>
    protected Vector3 v3ZeroPos;

    protected List<ToolMenuItem> toolMenuList;
    /// <summary>
    /// One ToolItem per kitchen data entry, indexed [category][item] exactly like kitchenDataWList,
    /// so a data index is also a UI index.
    /// </summary>
    protected List<ToolItem>[] arToolItemList;
    /// <summary>
    /// Per category, the line objects created in CreateItems, each holding up to four items.
    /// </summary>
    protected List<Transform>[] arTrfToolLine;
    /// <summary>
    /// Category indices queued for level-up and buy effects; ShowToolEfcs plays and then empties
    /// both queues.
    /// </summary>
    protected List<int> iLevelUpList;
    protected List<int> iBuyList;
    /// <summary>
    /// Per category, the item indices unlocked by OpenTool that still show a "new" badge until the
    /// category is left.
    /// </summary>
    protected List<List<int>> newToolWList;
    /// <summary>
    /// Number of item rows that fit in the scroll view; it is compared with iRowCountList to decide
    /// whether scrolling is needed.
    /// </summary>
    protected int iMaxRowCount;
    protected List<int> iRowCountList;
    
    /// <summary>
    /// -1 means no category is open and no item is previewed; ResetPreviewTool returns both fields
    /// to -1.
    /// </summary>
    protected int iCurMenu = -1;
    protected int iCurItem = -1;

    [Header("Manager Component")]
    public ConnectDBMgr cmpConnectDBMgr;
    public ShopMgr cmpShopMgr;
    public AchieveMgr cmpAchieveMgr;
    public TutoMgr cmpTutoMgr;
    public UIGame cmpUIGame;
    public CharacterFSM cmpCharFSM;

    [Header("Language UI")]
    public UILabel lblOwnEfcTitle;
    public UILabel lblSprLock;
    public UILabel lblSprInuse;
    public UILabel lblBtnUse;
    public UILabel lblBtnGetDia;
    public UILabel lblBtnGetDiaFake;
    public UITable tblBtnGetDia;

    public GameObject goXmasTree;
    

    // METHODs
    protected void Awake() {
        // Raised before Start completes so that button handlers ignore input until every item has
        // been built.
        bLoading = true;

        // Get ScrollView Zero Position
        panelSvTool = svTool.GetComponent<UIPanel>();
        v3ZeroPos = panelSvTool.transform.localPosition;

        // Set Object
        trfToolVisible = tblTool.GetComponent<Transform>();
        toolMenuList = new List<ToolMenuItem>();

        // Init & Create List
        arToolItemList = new List<ToolItem>[Singleton<TCDataMgr>.Instance.kitchenDataWList.Count];
        arTrfToolLine = new List<Transform>[Singleton<TCDataMgr>.Instance.kitchenDataWList.Count];
        for (int i = 0; i < Singleton<TCDataMgr>.Instance.kitchenDataWList.Count; ++i)
        {
            arToolItemList[i] = new List<ToolItem>();
            arTrfToolLine[i] = new List<Transform>();
        }
        iLevelUpList = new List<int>();
        iBuyList = new List<int>();

        for (int i = 0; i < arCmpToolFSM.Length; ++i)
        {
            if (arCmpToolFSM[i] != null)
            {
                // Gives each tool renderer its back-reference to this manager.
                arCmpToolFSM[i].cmpKitchenMgr = this;
            }
        }

        // Created only when still null, so one inner list per category exists before OpenTool can
        // add badge indices to it.
        if (newToolWList == null)
        {
            newToolWList = new List<List<int>>();

            for (int i = 0; i < Singleton<TCDataMgr>.Instance.kitchenDataWList.Count; ++i)
            {
                newToolWList.Add(new List<int>());
            }
        }

        // Only the fixed labels are set here: the menu list is still empty, and iCurItem is -1, so
        // ShowToolInfo is skipped.
        ReloadLanguage(false);
    }

    void Start() {
        // Must run before the selection loop below, which indexes the items it creates.
        CreateItems();

        toolFloor.ChangeColor(TCDataMgr.customizeData.FloorColor);
        toolWallLeft.ChangeColor(TCDataMgr.customizeData.WallColor);
        toolWallRight.ChangeColor(TCDataMgr.customizeData.WallColor);

        // Set Tool Used
        for (int i = 0; i < Singleton<TCDataMgr>.Instance.kitchenSelDataList.Count; ++i)
        {
            // The saved SELECTED value is used directly as an item index, so each saved selection
            // has to lie within its category's item count.
            arToolItemList[i][Singleton<TCDataMgr>.Instance.kitchenSelDataList[i].SELECTED].SetItemUsed(true);
            arToolItemList[i][Singleton<TCDataMgr>.Instance.kitchenSelDataList[i].SELECTED].SetItemSelected(true);
            SetToolImage(i, Singleton<TCDataMgr>.Instance.kitchenSelDataList[i].SELECTED);
        }

        goPanelMenu.SetActive(true);
        goPanelItem.SetActive(false);

        HideInfoUI();

        // The kitchen starts hidden with its camera reset; OpenKitchen shows it again.
        CloseKitchen();

        // Clearing the guard here lets button handlers respond from now on.
        bLoading = false;
    }

    /// <summary>
    /// Refreshes localised text. With bdetail false, only the fixed labels and the open item's info
    /// are updated; with true, every menu button's name and unlock level are refreshed as well.
    /// </summary>
    public void ReloadLanguage(bool bdetail) {
        // Language UI
        lblOwnEfcTitle.text = LocalizationText.GetText("all_ownefc");
        lblSprLock.text = LocalizationText.GetText("all_lock");
        lblSprInuse.text = LocalizationText.GetText("all_inuse");
        lblBtnUse.text = LocalizationText.GetText("all_use");
        lblBtnGetDia.text = LocalizationText.GetText("all_rubyget");
        lblBtnGetDiaFake.text = LocalizationText.GetText("all_seeagain");
        // The label texts change length, so the tables are asked to lay out their children again.
        tblBtnGetDia.repositionNow = true;
        tblBtnGetDiaFake.repositionNow = true;
        // In Tools' onOffUI
        if (iCurItem >= 0)
        {
            // Rebuilds the description and button states so that they use the new language.
            ShowToolInfo(iCurMenu, iCurItem);
        }

        if (!bdetail) { return; }
        
        for (int i = 0; i < toolMenuList.Count; ++i)
        {
            toolMenuList[i].ChangeLanguage();
            // Global.OPEN_KICHEN_AT is read with the same index as the menu list, so it needs an
            // entry for each category.
            toolMenuList[i].SetOpenLv(Global.OPEN_KICHEN_AT[i]);
            toolMenuList[i].SetName(LocalizationText.GetText(arSTR_ToolType[i]));
        }
    }

    /// <summary>
    /// Shows exactly one of the real and placeholder diamond buttons.
    /// </summary>
    public void SetDiaBtn(bool bactive) {
        if(bactive) {
            goBtnGetDia.SetActive(true);
            goBtnGetDiaFake.SetActive(false);
        } else {
            goBtnGetDia.SetActive(false);
            goBtnGetDiaFake.SetActive(true);
        }
    }

    public void SetDiaTime(int imin, int isec) {
        // Pads both values to two digits, so 5 minutes and 7 seconds shows as "05:07".
        lblBtnGetDiaTime.text = string.Format("{0:00}:{1:00}", imin, isec);
        tblBtnGetDiaFake.repositionNow = true;
    }

    public void BtnGetDiaPressed() {
        // Ignored while another handler runs, or while the shop's first timer still has more than
        // 1 left.
        if (bLoading || cmpShopMgr.leftTimeList[0].LeftTime > 1) { return; }
        bLoading = true;
        // Shows a 20:00 countdown immediately and swaps in the placeholder button before the shop
        // call.
        int iMin = 20, iSec = 00;
        lblBtnGetDiaTime.text = string.Format("{0:00}:{1:00}", iMin, iSec);
        tblBtnGetDiaFake.repositionNow = true;
        goBtnGetDia.SetActive(false);
        goBtnGetDiaFake.SetActive(true);
        cmpShopMgr.BtnBuyShopPressed(1, 0);
        bLoading = false;
    }
    
    /// <summary>
    /// Builds one menu button per category and every item object. Items are grouped into lines of
    /// four and parked under trfToolInvisible until their category is opened. The number of rows
    /// each category needs is recorded for the scroll check.
    /// </summary>
    protected void CreateItems() {
        // Get Scroll View
        float fheight = prfToolMenu.GetComponent<UISprite>().height;
        float fpaddingy = 0;
        float fviewheight = svTool.GetComponent<UIPanel>().GetViewSize().y;
        // The integer cast rounds down, so a view 500 tall with 120-tall entries gives 4 rows.
        iMaxRowCount = (int)(fviewheight / (fheight));
        if ((((fheight) * iMaxRowCount) + fpaddingy) > fviewheight){
            iMaxRowCount--;
        }
        // Create Items List by count of Line (kitchenList_count / 4)
        iRowCountList = new List<int>();
        for (int i = 0; i < arToolItemList.Length; ++i)
        {
            // Cleared first so that the per-category lists hold only the items created in this
            // pass.
            arToolItemList[i].Clear();
            int i_index = 0;
            GameObject goline = null;
            GameObject goMenu = Instantiate(prfToolMenu);
            goMenu.transform.SetParent(tblToolMenu.transform);
            goMenu.transform.localScale = Vector3.one;
            goMenu.transform.localPosition = Vector3.zero;
            ToolMenuItem cmpMenu = goMenu.GetComponent<ToolMenuItem>();
            cmpMenu.cmpKitchenMgr = this;
            cmpMenu.ChangeLanguage();
            cmpMenu.SetName(LocalizationText.GetText(arSTR_ToolType[i]));
            cmpMenu.SetCurHave(Singleton<TCDataMgr>.Instance.iKitchenCountList[i], Singleton<TCDataMgr>.Instance.iKitchenAllList[i]);
            cmpMenu.SetItemInfo(i);
            cmpMenu.SetSound(asCommon);
            cmpMenu.SetBadge(false);
            cmpMenu.SetOpenLv(Global.OPEN_KICHEN_AT[i]);
            // A category is open once the player's highest cook level reaches its unlock level.
            bool bAvail = Global.OPEN_KICHEN_AT[i] <= TCDataMgr.playData.CookLevelMax;
            // The button is also enabled when the category has a bought count above zero, even
            // below its unlock level.
            cmpMenu.SetItemEnable(bAvail || Singleton<TCDataMgr>.Instance.iKitchenBuyCountList[i] > 0 );
            // Only the wall (8) and floor (13) buttons get a colour tint, taken from the saved
            // colour index.
            switch (i)
            {
                case 8:
                    cmpMenu.SetColorAvail(true);
                    cmpMenu.SetIconColor(Global.AR_CLR_WallRightBG[TCDataMgr.customizeData.WallColor]);
                    break;
                case 13:
                    cmpMenu.SetColorAvail(true);
                    cmpMenu.SetIconColor(Global.AR_CLR_FloorBG[TCDataMgr.customizeData.FloorColor]);
                    break;
                default:
                    cmpMenu.SetColorAvail(false);
                    break;
            }
            toolMenuList.Add(cmpMenu);

            for (int j=0; j<Singleton<TCDataMgr>.Instance.kitchenDataWList[i].Count; ++j)
            {
                // A new line object is created whenever the column counter is back at 0, which
                // happens for items 0, 4, 8 and so on.
                if (i_index.Equals(0))
                {
                    goline = Instantiate(prfToolLine);
                    goline.transform.SetParent(trfToolInvisible);
                    goline.transform.localScale = Vector3.one;
                    goline.transform.localPosition = Vector3.zero;
                    arTrfToolLine[i].Add(goline.GetComponent<Transform>());
                }
                GameObject go = Instantiate(prfToolItem);
                go.transform.SetParent(goline.transform);
                go.transform.localScale = Vector3.one;
                // Column x offsets come from arV3_Pos. With 6 items, items 0 to 3 fill the first
                // line at -256, -85, 85 and 256, and items 4 and 5 start the second line.
                go.transform.localPosition = arV3_Pos[i_index];
                arToolItemList[i].Add(go.GetComponent<ToolItem>());
                arToolItemList[i][j].cmpKitchenMgr = this;
                arToolItemList[i][j].SetItemInfo(Singleton<TCDataMgr>.Instance.kitchenDataWList[i][j].TYPE, Singleton<TCDataMgr>.Instance.kitchenDataWList[i][j].NUM);
                arToolItemList[i][j].SetIcon(Singleton<TCDataMgr>.Instance.kitchenDataWList[i][j].TYPE, Singleton<TCDataMgr>.Instance.kitchenDataWList[i][j].NUM);
                // Icons in colour-changeable categories are tinted with clrPattern; all others use
                // plain white.
                if (GetColorChangable(i))
                {
                    arToolItemList[i][j].SetIconColor(clrPattern);
                }
                else
                {
                    arToolItemList[i][j].SetIconColor(Color.white);
                }
                arToolItemList[i][j].SetItemUsed(false);
                arToolItemList[i][j].SetItemSelected(false);
                // IHave drives the item state: 0 shows as locked, 1 as buyable, 2 as owned (see
                // ShowToolInfo).
                arToolItemList[i][j].SetItemAvailable(Singleton<TCDataMgr>.Instance.kitchenDataWList[i][j].IHave);
                arToolItemList[i][j].SetSound(asCommon);
                arToolItemList[i][j].SetBadge(false);
                ++i_index;
                // Wraps the column counter after four items, so the next item starts a new line.
                if (i_index >= 4) { i_index = 0; }
            }
            // Rounds up the row count: 6 items gives (6+3)/4 = 2 rows, and 8 items gives exactly
            // 2.
            iRowCountList.Add((arToolItemList[i].Count + 3) / 4);
        }
        tblTool.repositionNow = true;
        tblToolMenu.repositionNow = true;
    }

    /// <summary>
    /// Hides the kitchen camera object and resets it to the first position, then clears the info
    /// panel.
    /// </summary>
    public void CloseKitchen() {
        goCameraKit.SetActive(false);
        trfCameraKit.localPosition = Global.arV3CamPos[0];
        HideInfoUI();
    }

    /// <summary>
    /// Resets the camera to the first position before activating it, so it never reappears at a
    /// category's position.
    /// </summary>
    public void OpenKitchen()
    {
        trfCameraKit.localPosition = Global.arV3CamPos[0];
        goCameraKit.SetActive(true);
    }

    /// <summary>
    /// Blanks the description and hides every state marker and button in the info panel.
    /// </summary>
    protected void HideInfoUI()
    {
        lblDesc.text = "-";
        goSprLock.SetActive(false);
        goSprInuse.SetActive(false);
        goBtnUse.SetActive(false);
        goBtnBuy.SetActive(false);
    }

    public void SetMoveToFirst()
    {
        bMoveToFirst = true;
    }

    /// <summary>
    /// Resets the menu scroll only once per request, because the flag is cleared before the reset.
    /// </summary>
    public void CheckMoveToFirst()
    {
        if (bMoveToFirst)
        {
            bMoveToFirst = false;
            svToolMenu.ResetPosition();
        }
    }

    /// <summary>
    /// Leaves the open category. The item lines are parked again, the camera is reset, badges and
    /// the scene preview are cleared, and the menu panel comes back.
    /// </summary>
    public void BtnBackPressed()
    {
        if (bLoading) { return; }
        bLoading = true;
        if (iCurItem >= 0 && iCurMenu >= 0) { arToolItemList[iCurMenu][iCurItem].SetItemSelected(false); }
        
        // Guarded, because the back button can be pressed while no category is open (iCurMenu -1).
        if(iCurMenu>=0 && iCurMenu < arTrfToolLine.Length)
        {
            int imax = arTrfToolLine[iCurMenu].Count;
            for (int i = 0; i < imax; ++i)
            {
                arTrfToolLine[iCurMenu][i].SetParent(trfToolInvisible);
            }
        }

        HideInfoUI();

        trfCameraKit.localPosition = Global.arV3CamPos[0];
        // These two calls must come before ResetPreviewTool, because they read iCurMenu and
        // ResetPreviewTool sets it to -1.
        ResetNewTool(iCurMenu);
        CheckNewTool();
        // Puts any unsaved preview back to the saved selection in the scene.
        ResetPreviewTool();
        svTool.ResetPosition();
        // Resetting the clip offset and position together returns the scroll panel exactly to the
        // spot captured in Awake.
        panelSvTool.clipOffset = Vector2.zero;
        panelSvTool.transform.localPosition = v3ZeroPos;
        goPanelItem.SetActive(false);
        goPanelMenu.SetActive(true);
        cmpUIGame.SetSubMenuOn(false);
        // Each handler here reports the same tutorial sub-step to the tutorial manager.
        cmpTutoMgr.SetTutoSubStep(3);
        bLoading = false;
    }

    /// <summary>
    /// Opens a category's item panel. The camera moves to the category's slot, the saved selection
    /// is marked, and its info is shown.
    /// </summary>
    public void BtnToolMenuPressed(int itype) {
        if (bLoading) { return; }
        bLoading = true;

        // Lines are only moved into the visible table when the category changes; reopening the
        // same one leaves them where they are.
        if (!iCurMenu.Equals(itype))
        {
            iCurMenu = itype;
            int imax = arTrfToolLine[iCurMenu].Count;
            for (int i = 0; i < imax; ++i)
            {
                arTrfToolLine[iCurMenu][i].SetParent(trfToolVisible);
            }
            tblTool.repositionNow = true;
        }
        
        // The camera position comes from the category's arCamPos entry.
        trfCameraKit.localPosition = Global.arV3CamPos[(int)arCamPos[iCurMenu]];
        

        lblCategory.text = LocalizationText.GetText(arSTR_ToolType[iCurMenu]);
        goPanelMenu.SetActive(false);
        goPanelItem.SetActive(true);
        svTool.ResetPosition();
        panelSvTool.clipOffset = Vector2.zero;
        panelSvTool.transform.localPosition = v3ZeroPos;
        // Scrolling is enabled only when the category has more rows than fit, e.g. 3 rows against
        // an iMaxRowCount of 4 leaves it off.
        svTool.enabled = iMaxRowCount < iRowCountList[iCurMenu];
        cmpUIGame.SetSubMenuOn(true);

        // The preview starts at the saved selection, so no scene change happens until another item
        // is chosen.
        iCurItem = Singleton<TCDataMgr>.Instance.kitchenSelDataList[iCurMenu].SELECTED;
        arToolItemList[iCurMenu][iCurItem].SetItemSelected(true);
        ShowToolInfo(iCurMenu, iCurItem);

        cmpTutoMgr.SetTutoSubStep(3);
        bLoading = false;
    }

    /// <summary>
    /// Cycles the wall (8) or floor (13) colour index and repaints the menu icon and the scene;
    /// other categories do nothing.
    /// </summary>
    public void BtnChangeColorPressed(int itype) {
        if (bLoading) { return; }
        bLoading = true;
        switch (itype)
        {
            case 8:
                TCDataMgr.customizeData.WallColor++;
                // Wraps to 0 after the last colour, so with 5 colours the index goes 3, 4, 0.
                if (TCDataMgr.customizeData.WallColor >= Global.AR_CLR_WallLeft.Length)
                { TCDataMgr.customizeData.WallColor = 0; }
                toolMenuList[itype].SetIconColor(Global.AR_CLR_WallRight[TCDataMgr.customizeData.WallColor]);
                toolWallLeft.ChangeColor(TCDataMgr.customizeData.WallColor);
                toolWallRight.ChangeColor(TCDataMgr.customizeData.WallColor);
                break;
            case 13:
                TCDataMgr.customizeData.FloorColor++;
                if (TCDataMgr.customizeData.FloorColor >= Global.AR_CLR_Floor.Length)
                { TCDataMgr.customizeData.FloorColor = 0; }
                toolMenuList[itype].SetIconColor(Global.AR_CLR_Floor[TCDataMgr.customizeData.FloorColor]);
                toolFloor.ChangeColor(TCDataMgr.customizeData.FloorColor);
                break;
            default:
                break;
        }
        bLoading = false;
    }

    /// <summary>
    /// Handles a tap on an item in the open category by moving the selection mark and previewing
    /// the item in the scene.
    /// </summary>
    public void BtnSelectToolItem(int itype, int index) {
        if (bLoading) { return; }
        // Tapping the item that is already previewed does nothing.
        if (itype.Equals(iCurMenu) && index.Equals(iCurItem)) { return; }
        bLoading = true;
        if (iCurItem >= 0) { arToolItemList[iCurMenu][iCurItem].SetItemSelected(false); }
        // PreviewTool updates iCurItem even when it does not change the scene, so the line below
        // marks the tapped item.
        PreviewTool(iCurMenu, index);
        arToolItemList[iCurMenu][iCurItem].SetItemSelected(true);
        ShowToolInfo(itype, index);
        // The tutorial step is reported only while category 0 is open.
        if (iCurMenu.Equals(0))
        {
            cmpTutoMgr.SetTutoSubStep(3);
        }
        bLoading = false;
    }

    /// <summary>
    /// Checks the price against the diamond balance first; the purchase itself happens in
    /// BuyToolProcess.
    /// </summary>
    public void BtnBuyToolPressed() {
        if (bLoading) { return; }
        bLoading = true;
        if (TCDataMgr.playData.GameDiamond < Singleton<TCDataMgr>.Instance.kitchenDataWList[iCurMenu][iCurItem].BuyPrice) {
            cmpUIGame.OpenDiaBuyPanel();
        } else if (GetOnCounter(iCurMenu) && Singleton<TCDataMgr>.Instance.iToolCounterCount <= 0) {
            cmpUIGame.OpenPanelToolConfirm();
        } else {
            BuyToolProcess();
        }
        bLoading = false;
    }

    /// <summary>
    /// Enables a category's menu button and, for a non-negative index, unlocks that item through
    /// OpenTool.
    /// </summary>
    public void OpenToolMenu(int itype, int index, bool bautoset=true) {
        if (itype < 0 || itype >= toolMenuList.Count ) { return; }
        toolMenuList[itype].SetItemEnable(true);
        if (index >= 0) {
            // Clears the selection mark from the category's saved selection before the unlock can
            // change it.
            if (Singleton<TCDataMgr>.Instance.kitchenSelDataList[itype].SELECTED >= 0) {
                arToolItemList[itype][Singleton<TCDataMgr>.Instance.kitchenSelDataList[itype].SELECTED].SetItemSelected(false);
            }
            OpenTool(itype, index, bautoset);
        }
    }

    /// <summary>
    /// Maps cook level thresholds to category unlocks: level 10 opens category 0, then every ten
    /// levels up to 100 opens the next one, and 150, 200 through 650 open categories 10 to 17. Each
    /// unlock uses the item index in Global.OPEN_KITCHEN_NUM. Any other level does nothing.
    /// </summary>
    public void OpenTool(int cooklevel) {
        switch (cooklevel)
        {
            case 10:
                // The first category is unlocked without equipping the item automatically.
                OpenToolMenu(0, Global.OPEN_KITCHEN_NUM[0], false);
                cmpTutoMgr.SetTutoSubStep(3);
                break;
            case 20:
                OpenToolMenu(1, Global.OPEN_KITCHEN_NUM[1]);
                break;
            case 30:
                OpenToolMenu(2, Global.OPEN_KITCHEN_NUM[2]);
                break;
            case 40:
                OpenToolMenu(3, Global.OPEN_KITCHEN_NUM[3]);
                break;
            case 50:
                OpenToolMenu(4, Global.OPEN_KITCHEN_NUM[4]);
                break;
            case 60:
                OpenToolMenu(5, Global.OPEN_KITCHEN_NUM[5]);
                break;
            case 70:
                OpenToolMenu(6, Global.OPEN_KITCHEN_NUM[6]);
                break;
            case 80:
                OpenToolMenu(7, Global.OPEN_KITCHEN_NUM[7]);
                break;
            case 90:
                OpenToolMenu(8, Global.OPEN_KITCHEN_NUM[8]);
                break;
            case 100:
                OpenToolMenu(9, Global.OPEN_KITCHEN_NUM[9]);
                break;
            case 150:
                OpenToolMenu(10, Global.OPEN_KITCHEN_NUM[10]);
                break;
            case 200:
                OpenToolMenu(11, Global.OPEN_KITCHEN_NUM[11]);
                break;
            case 250:
                OpenToolMenu(12, Global.OPEN_KITCHEN_NUM[12]);
                break;
            case 300:
                OpenToolMenu(13, Global.OPEN_KITCHEN_NUM[13]);
                break;
            case 350:
                OpenToolMenu(14, Global.OPEN_KITCHEN_NUM[14]);
                break;
            case 400:
                OpenToolMenu(15, Global.OPEN_KITCHEN_NUM[15]);
                break;
            case 500:
                OpenToolMenu(16, Global.OPEN_KITCHEN_NUM[16]);
                break;
            case 650:
                OpenToolMenu(17, Global.OPEN_KITCHEN_NUM[17]);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Grants an item for free. The data and UI are marked owned, the next locked item becomes
    /// buyable, badges and a toast are raised, and with bautoset the item is equipped.
    /// </summary>
    protected void OpenTool(int itype, int index, bool bautoset) {
        if (itype < 0 || itype >= Singleton<TCDataMgr>.Instance.kitchenDataWList.Count ) { return; }
        if (index < 0 || index >= Singleton<TCDataMgr>.Instance.kitchenDataWList[itype].Count) { return; }
        // An item that is already owned is left alone, so no duplicate badge, toast or counter
        // increment occurs.
        if (Singleton<TCDataMgr>.Instance.kitchenDataWList[itype][index].IHave.Equals(2)) { return; }

        Singleton<TCDataMgr>.Instance.GetKitchenItem(itype, index);
        asGetKitchen.Play();

        // The info panel is refreshed only if the player is looking at this exact item.
        if (iCurMenu==itype && iCurItem==index)
        {
            ShowToolInfo(itype, index);
        }
        arToolItemList[itype][index].SetItemAvailable(2);

        toolMenuList[itype].SetCurHave(Singleton<TCDataMgr>.Instance.iKitchenCountList[itype]
            , Singleton<TCDataMgr>.Instance.iKitchenAllList[itype]);

        cmpAchieveMgr.ReInitItem(AchieveMgr.TYPE_Kitchen);

        // Only the first locked entry after the granted index becomes buyable; the break stops any
        // further unlocks.
        for (int i = index + 1; i < Singleton<TCDataMgr>.Instance.kitchenDataWList[itype].Count; ++i )
        {
            if (i < Singleton<TCDataMgr>.Instance.kitchenDataWList[itype].Count
                && Singleton<TCDataMgr>.Instance.kitchenDataWList[itype][i].IHave == 0)
            {
                Singleton<TCDataMgr>.Instance.kitchenDataWList[itype][i].IHave = 1;
                arToolItemList[itype][i].SetItemAvailable(1);
                break;
            }
        }

        // The counter category counts owned counters, which BtnBuyToolPressed checks before buying
        // items that sit on the counter.
        if (itype.Equals((int)KITCHEN_TYPE.TOOL_TYPE_COUNTER))
        { Singleton<TCDataMgr>.Instance.iToolCounterCount++; }

        // Recorded so that ResetNewTool can clear this item's badge when the category is left.
        newToolWList[itype].Add(index);
        arToolItemList[itype][index].SetBadge(true);
        toolMenuList[itype].SetBadge(true);
        cmpUIGame.SetMenuBadge(Global.ePANEL.Kitchen, true);
        cmpUIGame.OpenToastMsg(string.Format(
            LocalizationText.GetText("msg_newitem"), LocalizationText.GetText(arSTR_ToolType[itype]))
            , false);

        // Temporarily points iCurMenu and iCurItem at the unlocked category and its saved
        // selection, because PreviewTool and BtnInUsePressed work on those fields.
        if (bautoset)
        {
            int ibackmenu = iCurMenu;
            int ibackitem = iCurItem;
            iCurMenu = itype;
            iCurItem = Singleton<TCDataMgr>.Instance.kitchenSelDataList[itype].SELECTED;
            // The item is equipped only if PreviewTool actually changed the scene, which fails for
            // the saved item or a blocked on-counter category.
            if (PreviewTool(itype, index)) {
                BtnInUsePressed();
            }
            // Restores the player's open category and preview so that the automatic equip does not
            // change what the UI shows.
            iCurMenu = ibackmenu;
            iCurItem = ibackitem;
        }
    }

    /// <summary>
    /// Completes a purchase of the open item. Diamonds are deducted and reported, the item is
    /// marked owned, the next item is unlocked, and the purchase panel opens. The item is not
    /// equipped.
    /// </summary>
    public void BuyToolProcess() {
        bLoading = true;
        // The price is read from the current category and item, so iCurMenu and iCurItem must
        // still point at the item being bought.
        Singleton<GameMoneyMgr>.Instance.SubDiamond(Singleton<TCDataMgr>.Instance.kitchenDataWList[iCurMenu][iCurItem].BuyPrice);
        cmpUIGame.SetGameDiamond();
        AnalyticsMgr.EventUseDia("kitchen", (int)Singleton<TCDataMgr>.Instance.kitchenDataWList[iCurMenu][iCurItem].BuyPrice);
        Singleton<TCDataMgr>.Instance.GetKitchenItem(iCurMenu, iCurItem);
        asGetKitchen.Play();
        ShowToolInfo(iCurMenu, iCurItem);
        arToolItemList[iCurMenu][iCurItem].SetItemAvailable(2);
        toolMenuList[iCurMenu].SetCurHave(Singleton<TCDataMgr>.Instance.iKitchenCountList[iCurMenu]
            , Singleton<TCDataMgr>.Instance.iKitchenAllList[iCurMenu]);

        cmpAchieveMgr.ReInitItem(AchieveMgr.TYPE_Kitchen);

        // Unlockable Update
        for (int i = iCurItem + 1; i < Singleton<TCDataMgr>.Instance.kitchenDataWList[iCurMenu].Count; ++i)
        {
            // As in OpenTool, only the first locked entry after the bought item becomes buyable.
            if (i < Singleton<TCDataMgr>.Instance.kitchenDataWList[iCurMenu].Count
                && Singleton<TCDataMgr>.Instance.kitchenDataWList[iCurMenu][i].IHave == 0) {
                Singleton<TCDataMgr>.Instance.kitchenDataWList[iCurMenu][i].IHave = 1;
                arToolItemList[iCurMenu][i].SetItemAvailable(1);
                break;
            }
        }

        // Each counter bought raises iToolCounterCount, which BtnBuyToolPressed checks before
        // buying on-counter items.
        if (iCurMenu.Equals((int)KITCHEN_TYPE.TOOL_TYPE_COUNTER))
        { Singleton<TCDataMgr>.Instance.iToolCounterCount++; }

        // Opens the kitchen purchase result panel.
        cmpUIGame.OpenPanelCBuy(Global.ePANEL.Kitchen);
        bLoading = false;
    }

    /// <summary>
    /// Shows iitem in the scene without saving it. It returns true only when the scene changed, and
    /// in every case it sets iCurItem to iitem.
    /// </summary>
    protected bool PreviewTool(int imenu, int iitem) {
        // Nothing is drawn for a category other than the open one or for the item already
        // previewed.
        if (imenu != iCurMenu || iitem == iCurItem)
        {
            iCurItem = iitem;
            return false;
        }

        // On-counter items cannot be previewed while the saved counter selection is 0.
        if (GetOnCounter(iCurMenu))
        {
            if (Singleton<TCDataMgr>.Instance.kitchenSelDataList[(int)KITCHEN_TYPE.TOOL_TYPE_COUNTER].SELECTED.Equals(0))
            {
                iCurItem = iitem;
                return false;
            }
        }
        // Previewing counter 0 also shows items 6 and 10 at image 0. Switching from counter 0 to
        // another counter restores their saved images.
        if (iCurMenu.Equals((int)KITCHEN_TYPE.TOOL_TYPE_COUNTER))
        {
            if (iitem.Equals(0))
            {
                if (!Singleton<TCDataMgr>.Instance.kitchenSelDataList[10].SELECTED.Equals(0)) {
                    SetToolImage(10, 0);
                }
                if (!Singleton<TCDataMgr>.Instance.kitchenSelDataList[6].SELECTED.Equals(0)) {
                    SetToolImage(6, 0);
                }
                SetToolImage(iCurMenu, iitem);
            }
            else
            {
                if (iCurItem.Equals(0))
                {
                    if (!Singleton<TCDataMgr>.Instance.kitchenSelDataList[10].SELECTED.Equals(0)) {
                        SetToolImage(10, Singleton<TCDataMgr>.Instance.kitchenSelDataList[10].SELECTED);
                    }
                    if (!Singleton<TCDataMgr>.Instance.kitchenSelDataList[6].SELECTED.Equals(0)) {
                        SetToolImage(6, Singleton<TCDataMgr>.Instance.kitchenSelDataList[6].SELECTED);
                    }
                }
                SetToolImage(iCurMenu, iitem);
            }
        }
        else
        {
            SetToolImage(iCurMenu, iitem);
            // The clock category (14) also redraws its time display for the previewed item.
            if(iCurMenu == 14)
            {
                SetClockTimeImage(iitem);
            }
        }

        // The new preview becomes iCurItem, which ResetPreviewTool later compares with the saved
        // selection.
        iCurItem = iitem;
        return true;
    }

    /// <summary>
    /// Undoes a scene preview by redrawing the saved selection, then clears iCurMenu and iCurItem
    /// to -1.
    /// </summary>
    protected void ResetPreviewTool()
    {
        // Nothing needs redrawing when no preview exists or the preview already equals the saved
        // selection.
        if (iCurMenu < 0 || iCurItem < 0 || Singleton<TCDataMgr>.Instance.kitchenSelDataList[iCurMenu].SELECTED.Equals(iCurItem))
        {
            iCurItem = -1;
            iCurMenu = -1;
            return;
        }

        // Mirrors the rule in PreviewTool: with counter 0 saved, an on-counter preview never
        // changed the scene.
        if (GetOnCounter(iCurMenu))
        {
            if (Singleton<TCDataMgr>.Instance.kitchenSelDataList[(int)KITCHEN_TYPE.TOOL_TYPE_COUNTER].SELECTED.Equals(0))
            {
                iCurItem = -1;
                iCurMenu = -1;
                return;
            }
        }
        // For the counter category, items 6 and 10 are restored only when the preview was counter
        // 0, because only that preview replaced their images.
        if (iCurMenu.Equals((int)KITCHEN_TYPE.TOOL_TYPE_COUNTER))
        {
            if (Singleton<TCDataMgr>.Instance.kitchenSelDataList[iCurMenu].SELECTED.Equals(0))
            {
                SetToolImage((int)KITCHEN_TYPE.TOOL_TYPE_COUNTER, 0);
            }
            else
            {
                if (iCurItem.Equals(0))
                {
                    if (!Singleton<TCDataMgr>.Instance.kitchenSelDataList[10].SELECTED.Equals(0)) {
                        SetToolImage(10, Singleton<TCDataMgr>.Instance.kitchenSelDataList[10].SELECTED);
                    }
                    if (!Singleton<TCDataMgr>.Instance.kitchenSelDataList[6].SELECTED.Equals(0)) {
                        SetToolImage(6, Singleton<TCDataMgr>.Instance.kitchenSelDataList[6].SELECTED);
                    }
                }
                SetToolImage(iCurMenu, Singleton<TCDataMgr>.Instance.kitchenSelDataList[iCurMenu].SELECTED);
            }
        }
        else
        {
            SetToolImage(iCurMenu, Singleton<TCDataMgr>.Instance.kitchenSelDataList[iCurMenu].SELECTED);
            if (iCurMenu == 14)
            {
                SetClockTimeImage();
            }
        }
        
        iCurItem = -1;
        iCurMenu = -1;
    }

    /// <summary>
    /// Saves the previewed item as the category's selection, updates the marks, pushes the change
    /// to ConnectDBMgr, and shows a toast.
    /// </summary>
    public void BtnInUsePressed()
    {
        bLoading = true;
        // An on-counter item cannot be equipped while counter 0 is saved; a message is shown
        // instead.
        if (GetOnCounter(iCurMenu) && Singleton<TCDataMgr>.Instance.kitchenSelDataList[(int)KITCHEN_TYPE.TOOL_TYPE_COUNTER].SELECTED.Equals(0))
        {
            cmpUIGame.OpenPanelMessage(LocalizationText.GetText("tool_needcounter"));
        }
        else if (iCurMenu.Equals((int)KITCHEN_TYPE.TOOL_TYPE_COUNTER) && iCurItem.Equals(0))
        {
            // If Counter dont care it
            arToolItemList[10][Singleton<TCDataMgr>.Instance.kitchenSelDataList[10].SELECTED].SetItemUsed(false);
            arToolItemList[6][Singleton<TCDataMgr>.Instance.kitchenSelDataList[6].SELECTED].SetItemUsed(false);
            arToolItemList[(int)KITCHEN_TYPE.TOOL_TYPE_COUNTER][Singleton<TCDataMgr>.Instance.kitchenSelDataList[(int)KITCHEN_TYPE.TOOL_TYPE_COUNTER].SELECTED].SetItemUsed(false);
            // Choosing counter 0 resets the saved selection of categories 10, 6 and the counter to
            // 0 together, and each reset is sent to ConnectDBMgr.
            Singleton<TCDataMgr>.Instance.kitchenSelDataList[10].SELECTED = 0;
            Singleton<TCDataMgr>.Instance.kitchenSelDataList[6].SELECTED = 0;
            Singleton<TCDataMgr>.Instance.kitchenSelDataList[(int)KITCHEN_TYPE.TOOL_TYPE_COUNTER].SELECTED = 0;
            arToolItemList[10][Singleton<TCDataMgr>.Instance.kitchenSelDataList[10].SELECTED].SetItemUsed(true);
            arToolItemList[6][Singleton<TCDataMgr>.Instance.kitchenSelDataList[6].SELECTED].SetItemUsed(true);
            arToolItemList[(int)KITCHEN_TYPE.TOOL_TYPE_COUNTER][Singleton<TCDataMgr>.Instance.kitchenSelDataList[(int)KITCHEN_TYPE.TOOL_TYPE_COUNTER].SELECTED].SetItemUsed(true);
            cmpConnectDBMgr.UpdateKitchenSelectData(10, 0);
            cmpConnectDBMgr.UpdateKitchenSelectData(6, 0);
            cmpConnectDBMgr.UpdateKitchenSelectData((int)KITCHEN_TYPE.TOOL_TYPE_COUNTER, 0);

            goBtnUse.SetActive(false);
            goSprInuse.SetActive(true);

            cmpUIGame.OpenToastMsg(string.Format(
            LocalizationText.GetText("msg_nouse"), LocalizationText.GetText(arSTR_ToolType[iCurMenu]))
            , false);
        }
        else
        {
            // The old selection loses its "used" mark before SELECTED is overwritten, since the
            // mark is found through that index.
            arToolItemList[iCurMenu][Singleton<TCDataMgr>.Instance.kitchenSelDataList[iCurMenu].SELECTED].SetItemUsed(false);
            Singleton<TCDataMgr>.Instance.kitchenSelDataList[iCurMenu].SELECTED = iCurItem;
            arToolItemList[iCurMenu][Singleton<TCDataMgr>.Instance.kitchenSelDataList[iCurMenu].SELECTED].SetItemUsed(true);
            cmpConnectDBMgr.UpdateKitchenSelectData(iCurMenu, iCurItem);

            goBtnUse.SetActive(false);
            goSprInuse.SetActive(true);

            // For item 0, categories 5, 8, 11, 13 and 15 show the "msg_use" toast and every other
            // category shows "msg_nouse".
            if(iCurItem.Equals(0))
            {
                switch (iCurMenu)
                {
                    case 11:
                    case 13:
                    case 15:
                    case 5:
                    case 8:
                        cmpUIGame.OpenToastMsg(string.Format(
                        LocalizationText.GetText("msg_use"), LocalizationText.GetText(arSTR_ToolType[iCurMenu]))
                        , false);
                        break;
                    default:
                        cmpUIGame.OpenToastMsg(string.Format(
                        LocalizationText.GetText("msg_nouse"), LocalizationText.GetText(arSTR_ToolType[iCurMenu]))
                        , false);
                        break;
                }
            }
            else
            {
                cmpUIGame.OpenToastMsg(string.Format(
                LocalizationText.GetText("msg_use"), LocalizationText.GetText(arSTR_ToolType[iCurMenu]))
                , false);
            }
        }

        cmpTutoMgr.SetTutoSubStep(3);
        bLoading = false;
    }
    
    /// <summary>
    /// Shows the buy, use, in-use or lock state for the item and its effect description.
    /// </summary>
    protected void ShowToolInfo(int itype, int index)
    {
        if (index < 0) { return; }
        // An owned item (IHave 2) shows Use unless it is the saved selection, and in that case it
        // shows In Use.
        if (Singleton<TCDataMgr>.Instance.kitchenDataWList[itype][index].IHave == 2)
        {
            goBtnBuy.SetActive(false);
            goBtnUse.SetActive(!index.Equals(Singleton<TCDataMgr>.Instance.kitchenSelDataList[itype].SELECTED));
            goSprInuse.SetActive(!goBtnUse.activeSelf);
            goSprLock.SetActive(false);
        }
        else if (Singleton<TCDataMgr>.Instance.kitchenDataWList[itype][index].IHave == 0)
        {
            goBtnBuy.SetActive(false);
            goBtnUse.SetActive(false);
            goSprInuse.SetActive(false);
            goSprLock.SetActive(true);
        }
        else
        {
            goBtnBuy.SetActive(true);
            goBtnUse.SetActive(false);
            goSprInuse.SetActive(false);
            goSprLock.SetActive(false);
            // The price is shown with thousands grouping, so 12500 becomes "12,500" under a
            // culture that uses commas.
            lblBtnBuyDia.text = string.Format("{0:#,0}", Singleton<TCDataMgr>.Instance.kitchenDataWList[itype][index].BuyPrice);
            tblBtnBuyDia.repositionNow = true;
        }
        string strDesc = Singleton<StringCombineMgr>.Instance.GetEfcText(
            Singleton<TCDataMgr>.Instance.kitchenDataWList[itype][index].EfcType
            , Singleton<TCDataMgr>.Instance.kitchenDataWList[itype][index].SubType
            , Singleton<TCDataMgr>.Instance.kitchenDataWList[itype][index].EfcValue);
        // A null description is shown as "-", which matches the blank state set by HideInfoUI.
        if (strDesc == null) { strDesc = "-"; }
        lblDesc.text = strDesc;
    }

    /// <summary>
    /// Plays the queued level-up and buy effects on their category renderers, skipping null ones,
    /// then empties both queues.
    /// </summary>
    public void ShowToolEfcs()
    {
        for (int i = 0; i < iLevelUpList.Count; ++i)
        {
            if (arCmpToolFSM[iLevelUpList[i]] != null)
            { arCmpToolFSM[iLevelUpList[i]].ShowLevelUpEfc(); }
        }
        for (int i = 0; i < iBuyList.Count; ++i)
        {
            if (arCmpToolFSM[iBuyList[i]] != null)
            { arCmpToolFSM[iBuyList[i]].ShowBuyEfc(); }
        }
        iLevelUpList.Clear();
        iBuyList.Clear();
    }

    /// <summary>
    /// Clears the "new" badges of one category's items and its menu button, and forgets the
    /// recorded indices.
    /// </summary>
    protected void ResetNewTool(int imenu)
    {
        if (imenu < 0 || imenu >= newToolWList.Count) { return; }
        if (newToolWList[imenu].Count > 0)
        {
            for (int i=0; i < newToolWList[imenu].Count; ++i)
            {
                arToolItemList[imenu][ newToolWList[imenu][i] ].SetBadge(false);
            }
            newToolWList[imenu].Clear();
        }
        toolMenuList[imenu].SetBadge(false);
    }

    /// <summary>
    /// Clears the kitchen menu badge only when no category has pending new items.
    /// </summary>
    public void CheckNewTool()
    {
        // Does nothing unless a category is open, so it takes effect only while iCurMenu is in
        // range.
        if (iCurMenu < 0 || iCurMenu >= newToolWList.Count) { return; }

        for (int i=0; i < newToolWList.Count; ++i)
        {
            if (newToolWList[i].Count > 0) { return; }
        }
        cmpUIGame.SetMenuBadge(Global.ePANEL.Kitchen, false);
    }

    /// <summary>
    /// Reapplies the saved wall and floor colours to the scene.
    /// </summary>
    public void ReInitItemsSprite()
    {
        toolFloor.ChangeColor(TCDataMgr.customizeData.FloorColor);
        toolWallLeft.ChangeColor(TCDataMgr.customizeData.WallColor);
        toolWallRight.ChangeColor(TCDataMgr.customizeData.WallColor);
    }

    /// <summary>
    /// Draws one category's item in the scene. Walls (8) and floors (13) set a pattern on the wall
    /// and floor settings; other categories go to their ToolFSM.
    /// </summary>
    protected void SetToolImage(int itype, int index)
    {
        if (itype >= arCmpToolFSM.Length) { return; }
        // The wall and floor categories return before the renderer lookup and never touch
        // arCmpToolFSM.
        if (itype.Equals(8))
        {
            toolWallLeft.SetPattern(index);
            toolWallRight.SetPattern(index);
            return;
        }
        else if (itype.Equals(13))
        {
            toolFloor.SetPattern(index);
            return;
        }
        if (arCmpToolFSM[itype] == null) { return; }

        arCmpToolFSM[itype].SetToolImage(itype, index, Singleton<TCDataMgr>.Instance.kitchenDataWList[itype][index].BAnim);

        // After drawing, the clock (14) refreshes its time display, and category 18 also sets a
        // character module from the combined tool path.
        switch (itype)
        {
            case 14:
                SetClockTimeImage();
                break;
            case 18:
                cmpCharFSM.SetModule(-1,
            Singleton<StringCombineMgr>.Instance.CombineToolPath(itype, index));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Loads the city background sprite from Resources, using a path built by StringCombineMgr.
    /// </summary>
    public void SetCityImage(string strpath)
    {
        strpath = Singleton<StringCombineMgr>.Instance.CombineCityPath(strpath);
        sprendCity.sprite = Resources.Load<Sprite>(strpath);
    }

    /// <summary>
    /// Redraws the clock time using the saved clock selection.
    /// </summary>
    public void SetClockTimeImage()
    {
        cmpClockFSM.SetTimeImage(System.DateTime.Now, Singleton<TCDataMgr>.Instance.kitchenSelDataList[14].SELECTED);
    }

    /// <summary>
    /// Redraws the clock time for a given clock item, which is used while previewing.
    /// </summary>
    public void SetClockTimeImage(int index)
    {
        cmpClockFSM.SetTimeImage(System.DateTime.Now, index);
    }

    /// <summary>
    /// True only for the wall (8) and floor (13) categories.
    /// </summary>
    protected bool GetColorChangable(int index)
    {
        switch (index)
        {
            case 8:
            case 13:
                return true;
            default:
                break;
        }
        return false;
    }

    /// <summary>
    /// True only for categories 10 and 6, which cannot be previewed or equipped while counter 0 is
    /// saved.
    /// </summary>
    protected bool GetOnCounter(int index)
    {
        switch (index)
        {
            case 10:
            case 6:
                return true;
            default:
                break;
        }
        return false;
    }

    /// <summary>
    /// True while the category list is shown rather than an item panel.
    /// </summary>
    public bool IsToolMenuOn()
    {
        return goPanelMenu.activeSelf;
    }

    /// <summary>
    /// Returns false for an out-of-range category instead of throwing.
    /// </summary>
    public bool IsUsedItem(int itype, int index)
    {
        if (itype < 0 || itype >= Singleton<TCDataMgr>.Instance.kitchenSelDataList.Count ) { return false; }
        return (Singleton<TCDataMgr>.Instance.kitchenSelDataList[itype].SELECTED == index);
    }

    /// <summary>
    /// Both accessors return -1 when no category is open or no item is previewed.
    /// </summary>
    public int GetCurMenu() { return iCurMenu; }
    public int GetCurItem() { return iCurItem; }
}
