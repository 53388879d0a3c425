/*
 * Runs the costume screen where a character's six parts (hair, eyes, mouth, body, accessory,
 * tools) and its skin colour are previewed, bought with diamonds and equipped. Awake loads the
 * equipped numbers from TCDataMgr.customizeData and turns them into list indices, and Start builds
 * one grid of item buttons per type and applies the equipped look to both characters. Each type
 * keeps a selected (previewed) index and a used (equipped) index: selecting an item changes only
 * cmpCharVisible, while BtnInUsePressed commits it to cmpCharacterFSM and customizeData. New-item
 * badges are tracked per type in newCustomWList and cleared as tabs are visited.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CustomMgr : MonoBehaviour
{
    [Header("Customize Sound")]
    public AudioSource asCommon;
    public AudioSource asGetBeautyItem;

    [Header("Customize UI")]
    public GameObject goSprInUse;
    public GameObject goSprCondition;

    public GameObject goBtnInUse;
    public GameObject goBtnBuyDia;
    public GameObject goBtnGetDia;
    public GameObject goBtnGetDiaFake;

    public UILabel lblCustomName;
    public UILabel lblCustomDesc;

    public UILabel lblSprCondition;
    public UILabel lblBtnBuyDia;
    public UITable tblBtnBuyDia;

    public UILabel lblBtnGetDiaTime;
    public UITable tblBtnGetDiaFake;

    /// <summary>
    /// Index 0 to 6 of the tab now shown; it picks the row of every per-type array and list below,
    /// with 6 meaning skin colour.
    /// </summary>
    protected int iCurrentModuleType;

    protected ulong iCurDiaPrice;

    /// <summary>
    /// Per type, the list indices of items that still carry a "new" badge, taken over from
    /// TCDataMgr in Awake and added to by GetModule.
    /// </summary>
    protected List<List<int>> newCustomWList;

    [Header("Customize Parts Item UI")]
    public GameObject prfModuleSelectItem;
    public GameObject prfModuleLine;
    public Transform[] arTrfMDList;
    /// <summary>
    /// Table on each arTrfMDList entry, read in Awake so CreateItems can count grid columns.
    /// </summary>
    protected UITable[] arTblMDList;
    /// <summary>
    /// Item buttons per type, in the same order as the data lists, so a data index is also a button
    /// index.
    /// </summary>
    protected List<ModuleSelectItem>[] arCmpMDItemList;

    public UIScrollView[] arSvModule;
    public GameObject[] arGoBadge;
    public UIToggle[] arTglTab;
    public Transform[] arTrfTab;
    public GameObject[] arGoModuleTapGrid;
    public UIAtlas[] arAtlasIcon;

    /// <summary>
    /// Set by CloseModule so that the next OpenModule resets the selected paths to the equipped
    /// ones.
    /// </summary>
    protected bool bOpen;
    /// <summary>
    /// Per-type flag, also set by CloseModule, cleared by OpenModule only for the tab it opens, so
    /// a tab's stale preview selection is reset when that tab is next shown.
    /// </summary>
    protected bool[] arBOpen;
    /// <summary>
    /// Previewed item index per type; arIUsedItem holds the equipped index, and the two differ only
    /// while the player is browsing.
    /// </summary>
    protected int[] arISelectedItem;
    protected int[] arIUsedItem;

    /// <summary>
    /// Module paths for types 0 to 5 only; skin colour has no path, which is why these arrays hold
    /// six entries against seven types.
    /// </summary>
    protected string[] arStrSelectedPath;
    protected string[] arStrUsedPath;

    [Header("Manager Component")]
    public CharacterUIFSM cmpCharVisible;
    public CharacterFSM cmpCharacterFSM;
    public ConnectDBMgr cmpConnectDBMgr;
    public UIGame cmpUIGame;
    public AdsMgr cmpAdsMgr;
    public ShopMgr cmpShopMgr;
    public AchieveMgr cmpAchieveMgr;
    public TutoMgr cmpTutoMgr;

    [Header("Language UI")]
    public UILabel lblOwnEfcTitle;
    public UILabel lblSprUse;
    public UILabel lblBtnUse;
    public UILabel lblBtnGetDia;
    public UILabel lblBtnGetDiaFake;
    public UITable tblBtnGetDia;

    /// <summary>
    /// Guards button handlers against running during setup or while another handler is busy; it
    /// stays true from Awake until Start finishes.
    /// </summary>
    protected bool bLoading = true;

    protected bool bCharUIInitNeed = true;

    /// <summary>
    /// X offsets of the four item slots on one grid line; slot n of a line goes to entry n, so each
    /// line holds at most four items.
    /// </summary>
    protected readonly Vector3[] arV3_PartsPos =
    {
        new Vector3(-256f, 0f, 0f),
        new Vector3(-85f,  0f, 0f),
        new Vector3(85f,   0f, 0f),
        new Vector3(256f,  0f, 0f)
    };

    /// <summary>
    /// Converts the stored part numbers into list positions with NumToIndex, so an equipped number
    /// absent from the data falls back to index 0.
    /// </summary>
    void Awake()
    {
        bLoading = true;

        arISelectedItem = new int[7];
        arISelectedItem[0] = NumToIndex(0, TCDataMgr.customizeData.Hair);
        arISelectedItem[1] = NumToIndex(1, TCDataMgr.customizeData.Eyes);
        arISelectedItem[2] = NumToIndex(2, TCDataMgr.customizeData.Mouth);
        arISelectedItem[3] = NumToIndex(3, TCDataMgr.customizeData.Body);
        arISelectedItem[4] = NumToIndex(4, TCDataMgr.customizeData.Acc);
        arISelectedItem[5] = NumToIndex(5, TCDataMgr.customizeData.Tools);
        arISelectedItem[6] = NumToIndex(6, TCDataMgr.customizeData.SkinColor);
        
        bOpen = false;
        arBOpen = new bool[7];
        
        arIUsedItem = new int[7];
        for(int i = 0; i < 7; i++)
        {
            arBOpen[i] = false;
            // Before any browsing, the preview and the equipped choice start out the same.
            arIUsedItem[i] = arISelectedItem[i];
        }

        arStrSelectedPath = new string[6];
        arStrUsedPath = new string[6];

        arCmpMDItemList = new List<ModuleSelectItem>[7];
        for(int i = 0; i < 7; i++)
        {
            arCmpMDItemList[i] = new List<ModuleSelectItem>();
        }

        arTblMDList = new UITable[arTrfMDList.Length];
        for(int i = 0; i < arTblMDList.Length; i++)
        {
            arTblMDList[i] = arTrfMDList[i].GetComponent<UITable>();
        }

        // All tab grids start hidden; BtnSelectTabItem shows only the one chosen.
        for(int i = 0; i < arGoModuleTapGrid.Length;i++)
        {
            arGoModuleTapGrid[i].SetActive(false);
        }

        if(newCustomWList == null)
        {
            newCustomWList = new List<List<int>>();
            for(int i = 0; i < 7; i++)
            {
                newCustomWList.Add(new List<int>());
            }
        }
        // Takes ownership of badges queued in TCDataMgr: each non-empty temp list is copied here
        // and then cleared, so a badge is moved over once and not counted again.
        for (int i = 0; i < 7; i++)
        {
            if(Singleton<TCDataMgr>.Instance.iNewCosTempWList[i].Count > 0)
            {
                newCustomWList[i].AddRange(Singleton<TCDataMgr>.Instance.iNewCosTempWList[i]);
                Singleton<TCDataMgr>.Instance.iNewCosTempWList[i].Clear();
            }
        }

        // Only the fixed labels are set here; the item detail text needs the grids from Start.
        ReloadLanguage(false);
    }

    /// <summary>
    /// The grids must be built before the badge loop, which indexes arCmpMDItemList, and
    /// CreateItems fills arStrUsedPath before SetModuleAll reads it.
    /// </summary>
    void Start()
    {
        CreateItems();
        CreateSkinItems();

        bool bhasnew = false;
        for(int i = 0; i < newCustomWList.Count; i++)
        {
            arGoBadge[i].SetActive(newCustomWList[i].Count > 0);
            for(int j = 0; j < newCustomWList[i].Count; j++)
            {
                int iitemindex = newCustomWList[i][j];
                
                // Type 6 reads ownership from the skin list; other types read from the per-type
                // part lists, and an IHave of 2 marks the item available.
                if(i == 6)
                {
                    arCmpMDItemList[i][iitemindex].SetItemAvailable(Singleton<TCDataMgr>.Instance.skinDataList[iitemindex].IHave == 2);
                }
                else
                {
                    arCmpMDItemList[i][iitemindex].SetItemAvailable(Singleton<TCDataMgr>.Instance.customPDataWList[i][iitemindex].IHave == 2);
                }
                arCmpMDItemList[i][iitemindex].SetBadge(true);
                if(!bhasnew)
                {
                    bhasnew = true;
                }
            }
        }

        if(bhasnew)
        {
            cmpUIGame.SetMenuBadge(Global.ePANEL.Costume, true);
        }

        // Applies the equipped look to the in-game character; the preview character gets the same
        // look once, guarded by bCharUIInitNeed so OpenModule does not repeat it.
        cmpCharacterFSM.SetModuleAll(arStrUsedPath);
        int cIndex = arIUsedItem[6];
        cmpCharacterFSM.ChangeSkinColor(Singleton<TCDataMgr>.Instance.skinDataList[cIndex].SkinColor, 
        Singleton<TCDataMgr>.Instance.skinDataList[cIndex].ShadowColor);

        if(bCharUIInitNeed && cmpCharVisible != null)
        {
            bCharUIInitNeed = false;
            cmpCharVisible.SetModuleAll(arStrUsedPath);
            cmpCharVisible.ChangeSkinColor(Singleton<TCDataMgr>.Instance.skinDataList[cIndex].SkinColor, 
            Singleton<TCDataMgr>.Instance.skinDataList[cIndex].ShadowColor);
        }

        // Opens on tab 0 and raises its tab by 8 units, the same raised height BtnSelectTabItem
        // gives the active tab.
        arTglTab[0].value = true;
        arTrfTab[0].localPosition = new Vector3(arTrfTab[0].localPosition.x, 8f, 0f);

        bLoading = false;
    }

    /// <summary>
    /// Frees unreferenced assets and forces a collection when this screen object is destroyed,
    /// since it instantiated a grid item for every costume.
    /// </summary>
    void OnDestroy()
    {
#pragma warning disable 618
        Resources.UnloadUnusedAssets();
#pragma warning restore 618
        System.GC.Collect();
    }

    /// <summary>
    /// With bdetail false only the static button labels change; with true the detail panel is also
    /// rebuilt for the selected item of the current tab, through the same SetModuleInfo path that
    /// ShowModuleInfo uses.
    /// </summary>
    public void ReloadLanguage(bool bdetail)
    {
        lblOwnEfcTitle.text = LocalizationText.GetText("all_ownefc");
        
        lblSprUse.text = LocalizationText.GetText("all_inuse");
        lblBtnUse.text = LocalizationText.GetText("all_use");
        lblBtnGetDia.text = LocalizationText.GetText("all_rubyget");
        lblBtnGetDiaFake.text = LocalizationText.GetText("all_seeagain");

        // Label text widths change with language, so the button tables are marked for layout
        // again.
        tblBtnGetDia.repositionNow = true;
        tblBtnGetDiaFake.repositionNow = true;

        if(!bdetail)
            return;

        bool bused = false;
        // Skin colours carry no effect, so these stay at -1, -1, 0 for type 6 and SetModuleDesc
        // then shows whatever GetEfcText returns for them, or "-".
        int iefctype = -1;
        int isubtype = -1;
        int iefctvalue = 0;

        int cIndex = arISelectedItem[iCurrentModuleType];
        if(iCurrentModuleType == 6)
        {
            bused = arISelectedItem[6] == arIUsedItem[6];
            SetModuleInfo(Singleton<TCDataMgr>.Instance.skinDataList[cIndex].ID, 
            false, 
            Singleton<TCDataMgr>.Instance.skinDataList[cIndex].IHave,
            bused,
            Singleton<TCDataMgr>.Instance.skinDataList[cIndex].BuyPrice,
            iefctype, isubtype, iefctvalue);
        }
        else
        {
            bused = arISelectedItem[iCurrentModuleType] == arIUsedItem[iCurrentModuleType];
            iefctype = Singleton<TCDataMgr>.Instance.customPDataWList[iCurrentModuleType][cIndex].EfcType;
            isubtype = Singleton<TCDataMgr>.Instance.customPDataWList[iCurrentModuleType][cIndex].SubType;
            iefctvalue = Singleton<TCDataMgr>.Instance.customPDataWList[iCurrentModuleType][cIndex].EfcValue;
        
            SetModuleInfo(Singleton<TCDataMgr>.Instance.customPDataWList[iCurrentModuleType][cIndex].Name, 
            false, 
            Singleton<TCDataMgr>.Instance.customPDataWList[iCurrentModuleType][cIndex].IHave,
            bused,
            Singleton<TCDataMgr>.Instance.customPDataWList[iCurrentModuleType][cIndex].BuyPrice,
            iefctype, isubtype, iefctvalue);
        }
    }

    /// <summary>
    /// Shows the event panel only until the "ggopenevent" preference has been set to 1 by
    /// GetEventOpenGG.
    /// </summary>
    public void EventOpenGG()
    {
        if(PlayerPrefs.GetInt("ggopenevent", 0) != 1)
        {
            cmpUIGame.OpenEventOpenPanel();
        }
    }

    /// <summary>
    /// Grants part number 3 of types 3 and 4 with a badge and without the purchase panel, then
    /// saves the flag so the event is offered only once.
    /// </summary>
    public void GetEventOpenGG()
    {
        GetModuleByNum(3, 3, true, false);
	    GetModuleByNum(4, 3, true, false);

        PlayerPrefs.SetInt("ggopenevent", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Attendance counts 1, 2 and 3 grant part number 29 of types 4, 3 and 5; any other count
    /// grants nothing but still logs.
    /// </summary>
    public void GetEventCustom(int iattendnum)
    {
        switch(iattendnum)
        {
            case 1:
                GetModuleByNum(4, 29, true, false);
                break;
            case 2:
                GetModuleByNum(3, 29, true, false);
                break;
            case 3:
                GetModuleByNum(5, 29, true, false);
                break;
        }
        Debug.Log("Get Custom");
    }

    /// <summary>
    /// Exactly one of the two diamond buttons is active: the real one when bactive is true,
    /// otherwise the countdown one.
    /// </summary>
    public void SetDiaBtn(bool bactive)
    {
        if(bactive)
        {
            goBtnGetDia.SetActive(true);
            goBtnGetDiaFake.SetActive(false);
        }
        else
        {
            goBtnGetDia.SetActive(false);
            goBtnGetDiaFake.SetActive(true);
        }
    }

    /// <summary>
    /// Formats the countdown as two-digit minutes and seconds, e.g. 5 and 7 give "05:07", then
    /// relayouts the countdown button.
    /// </summary>
    public void SetDiaTime(int imin, int isec)
    {
        lblBtnGetDiaTime.text =  string.Format("{0:00}:{1:00}", imin, isec);
        tblBtnGetDiaFake.repositionNow = true;
    }

    /// <summary>
    /// Ignored while busy or while the first shop timer has more than 1 left; otherwise it shows
    /// the countdown button at 20:00 before passing the claim to ShopMgr.
    /// </summary>
    public void BtnGetDiaPressed()
    {
        if(bLoading || cmpShopMgr.leftTimeList[0].LeftTime > 1)
            return;
        bLoading = true;
        int iMin = 20;
        int iSec = 0;
        lblBtnGetDiaTime.text =  string.Format("{0:00}:{1:00}", iMin, iSec);
        tblBtnGetDiaFake.repositionNow = true;

        goBtnGetDia.SetActive(false);
        goBtnGetDiaFake.SetActive(true);

        cmpShopMgr.BtnBuyShopPressed(1, 0);

        bLoading = false;
    }

    /// <summary>
    /// Builds the grids for types 0 to 5 in data order, starting a new line object every fourth
    /// item. Ten items, for example, make three lines holding 4, 4 and 2 items at slots from
    /// arV3_PartsPos.
    /// </summary>
    protected void CreateItems()
    {
        float fLineHeight = prfModuleLine.GetComponent<UISprite>().height;
        float fLineSpace = 0f;

        // Counts how many whole lines fit in the view; a 500-high view with 120-high lines gives
        // 4, since 4 × 120 = 480 still fits.
        float fScrollViewHeight = arSvModule[0].GetComponent<UIPanel>().GetViewSize().y;
        int iVaildLCount = (int)(fScrollViewHeight / fLineHeight);
        if((fLineHeight * iVaildLCount) + fLineSpace > fScrollViewHeight)
            iVaildLCount--;

        // Module Type
        for(int i = 0; i < Singleton<TCDataMgr>.Instance.customPDataWList.Count; i++)
        {
            // Clearing first keeps button indices equal to data indices if the grid is built
            // again.
            arCmpMDItemList[i].Clear();
            int iLineItemCount = 0;
            GameObject goLine = null;

            // Item Num
            for(int j = 0; j < Singleton<TCDataMgr>.Instance.customPDataWList[i].Count; j++)
            {
                if(iLineItemCount == 0)
                {
                    goLine = Instantiate(prfModuleLine);
                    goLine.transform.SetParent(arTrfMDList[i]);
                    goLine.transform.localScale = Vector3.one;
                    goLine.transform.localPosition = Vector3.zero;
                }

                GameObject goItem = Instantiate(prfModuleSelectItem);
                goItem.transform.SetParent(goLine.transform);
                goItem.transform.localScale = Vector3.one;
                goItem.transform.localPosition = arV3_PartsPos[iLineItemCount];
                arCmpMDItemList[i].Add(goItem.GetComponent<ModuleSelectItem>());

                arCmpMDItemList[i][j].cmpCustomMgr = this;
                // An item is built as both selected and used when it is the equipped one, and only
                // then are its combined path and the equipped path recorded.
                bool bused = j == arIUsedItem[i];
                arCmpMDItemList[i][j].SetItemInfo(i, j, Singleton<TCDataMgr>.Instance.customPDataWList[i][j].Path, 
                bused, bused);
                arCmpMDItemList[i][j].SetItemAvailable(Singleton<TCDataMgr>.Instance.customPDataWList[i][j].IHave == 2);
                arCmpMDItemList[i][j].SetSound(asCommon);
                arCmpMDItemList[i][j].SetBadge(false);
                if(bused)
                {
                    arStrSelectedPath[i] = Singleton<StringCombineMgr>.Instance.CombineModulePath(i,Singleton<TCDataMgr>.Instance.customPDataWList[i][j].Path);
                    arStrUsedPath[i] = arStrSelectedPath[i];
                }

                iLineItemCount++;

                if(iLineItemCount >= 4)
                    iLineItemCount = 0;
            }

            // Rounds the number of line objects up to whole table rows, e.g. 3 lines with 1 column
            // give 3 rows; scrolling is enabled only when there are more rows than iVaildLCount
            // can show.
            int iMaxLineCount = (arTrfMDList[i].childCount + arTblMDList[i].columns - 1) / arTblMDList[i].columns;

            arTblMDList[i].repositionNow = true;
            arSvModule[i].ResetPosition();
            arSvModule[i].enabled = iVaildLCount < iMaxLineCount;
        }
    }

    /// <summary>
    /// Same layout as CreateItems but for the skin list in slot 6, passing the skin and shadow
    /// colours to each item in place of a module path.
    /// </summary>
    protected void CreateSkinItems()
    {
        float fLineHeight = prfModuleLine.GetComponent<UISprite>().height;
        float fLineSpace = 0f;

        float fScrollViewHeight = arSvModule[6].GetComponent<UIPanel>().GetViewSize().y;
        int iVaildLCount = (int)(fScrollViewHeight / fLineHeight);
        if((fLineHeight * iVaildLCount) + fLineSpace > fScrollViewHeight)
            iVaildLCount--;

        // Module Type
        arCmpMDItemList[6].Clear();
        int iLineItemCount = 0;
        GameObject goLine = null;

        // Item Num
        for(int i = 0; i < Singleton<TCDataMgr>.Instance.skinDataList.Count; i++)
        {
            if(iLineItemCount == 0)
            {
                goLine = Instantiate(prfModuleLine);
                goLine.transform.SetParent(arTrfMDList[6]);
                goLine.transform.localScale = Vector3.one;
                goLine.transform.localPosition = Vector3.zero;
            }

            GameObject goItem = Instantiate(prfModuleSelectItem);
            goItem.transform.SetParent(goLine.transform);
            goItem.transform.localScale = Vector3.one;
            goItem.transform.localPosition = arV3_PartsPos[iLineItemCount];
            arCmpMDItemList[6].Add(goItem.GetComponent<ModuleSelectItem>());

            arCmpMDItemList[6][i].cmpCustomMgr = this;
            // No path is stored for skins; the equipped colour is taken from arIUsedItem[6]
            // wherever it is needed.
            bool bused = i == arIUsedItem[6];
            arCmpMDItemList[6][i].SetItemInfo(6, i, 
            Singleton<TCDataMgr>.Instance.skinDataList[i].SkinColor, 
            Singleton<TCDataMgr>.Instance.skinDataList[i].ShadowColor,
            bused, bused);
            arCmpMDItemList[6][i].SetItemAvailable(Singleton<TCDataMgr>.Instance.skinDataList[i].IHave == 2);
            arCmpMDItemList[6][i].SetSound(asCommon);
            arCmpMDItemList[6][i].SetBadge(false);

            iLineItemCount++;

            if(iLineItemCount >= 4)
                iLineItemCount = 0;
        }

        int iMaxLineCount = (arTrfMDList[6].childCount + arTblMDList[6].columns - 1) / arTblMDList[6].columns;

        arTblMDList[6].repositionNow = true;
        arSvModule[6].ResetPosition();
        arSvModule[6].enabled = iVaildLCount < iMaxLineCount;
    }

    /// <summary>
    /// Restores the preview character to the equipped look and marks every tab so that OpenModule
    /// resets its selection to the equipped item next time; it also clears the current tab's
    /// badges.
    /// </summary>
    public void CloseModule()
    {        
        bOpen = true;
        for(int i = 0; i < arBOpen.Length; i++)
        {
            arBOpen[i] = true;
        }
        cmpCharVisible.SetModuleAll(arStrUsedPath);
        cmpCharVisible.ChangeSkinColor(Singleton<TCDataMgr>.Instance.skinDataList[arIUsedItem[6]].SkinColor, Singleton<TCDataMgr>.Instance.skinDataList[arIUsedItem[6]].ShadowColor);

        ResetNewCustom();
    }

    /// <summary>
    /// Called on showing the screen and by BtnSelectTabItem after it changes iCurrentModuleType, so
    /// the per-tab reset applies to the tab being shown.
    /// </summary>
    public void OpenModule()
    {
        if(bCharUIInitNeed && cmpCharVisible != null)
        {
            bCharUIInitNeed = false;
            cmpCharVisible.SetModuleAll(arStrUsedPath);
            int cIndex = arIUsedItem[6];
            cmpCharVisible.ChangeSkinColor(Singleton<TCDataMgr>.Instance.skinDataList[cIndex].SkinColor, 
            Singleton<TCDataMgr>.Instance.skinDataList[cIndex].ShadowColor);
        }

        cmpUIGame.SetGameDiamond();

        // After a CloseModule, any previewed paths for all six part types go back to the equipped
        // ones.
        if(bOpen)
        {
            bOpen = false;
            for(int i = 0; i < 6; i++)
            {
                arStrSelectedPath[i] = arStrUsedPath[i];
            }
        }

        // Moves the selection highlight of the current tab from the previewed item back to the
        // equipped one.
        if(arBOpen[iCurrentModuleType])
        {
            arBOpen[iCurrentModuleType] = false;
            arCmpMDItemList[iCurrentModuleType][arISelectedItem[iCurrentModuleType]].SetItemSelected(false);
            arISelectedItem[iCurrentModuleType] = arIUsedItem[iCurrentModuleType];
            arCmpMDItemList[iCurrentModuleType][arISelectedItem[iCurrentModuleType]].SetItemSelected(true);

            // Skips the path copy for type 6, which has no entry in the path arrays.
            if(iCurrentModuleType < arStrSelectedPath.Length)
            {
                arStrSelectedPath[iCurrentModuleType] = arStrUsedPath[iCurrentModuleType];
            }
        }
    }

    /// <summary>
    /// Lowers the old tab and hides its grid, clears badges on the tab being left (ResetNewCustom
    /// works on iCurrentModuleType, so it must run before the switch), then raises and shows the
    /// new tab.
    /// </summary>
    public void BtnSelectTabItem(int typeindex)
    {
        arGoModuleTapGrid[iCurrentModuleType].SetActive(false);
        arTrfTab[iCurrentModuleType].localPosition = new Vector3(arTrfTab[iCurrentModuleType].localPosition.x, 0f, 0f);

        ResetNewCustom();

        iCurrentModuleType = typeindex;
        arGoModuleTapGrid[typeindex].SetActive(true);
        arTrfTab[iCurrentModuleType].localPosition = new Vector3(arTrfTab[iCurrentModuleType].localPosition.x, 8f, 0f);

        OpenModule();
        cmpTutoMgr.SetTutoSubStep((int)TutoStepType.TUTO_CONS_PART4, false);

        // Re-selects the remembered item so the preview and detail panel match the new tab; the
        // count check skips this for an empty grid.
        if(arCmpMDItemList[typeindex].Count > arISelectedItem[typeindex])
            BtnSelectItem(typeindex, arISelectedItem[typeindex]);
    }

    /// <summary>
    /// Does nothing unless itype is the tab on screen, so detail text never shows another tab's
    /// item.
    /// </summary>
    protected void ShowModuleInfo(int itype, int index)
    {
        if(itype != iCurrentModuleType)
            return;

        bool bused = false;
        int iefctype = -1;
        int isubtype = -1;
        int iefctvalue = 0;

        if(iCurrentModuleType == 6)
        {
            bused = arISelectedItem[6] == arIUsedItem[6];
            SetModuleInfo(Singleton<TCDataMgr>.Instance.skinDataList[index].ID, 
            false, 
            Singleton<TCDataMgr>.Instance.skinDataList[index].IHave,
            bused,
            Singleton<TCDataMgr>.Instance.skinDataList[index].BuyPrice,
            iefctype, isubtype, iefctvalue);
        }
        else
        {
            bused = arISelectedItem[itype] == arIUsedItem[itype];
            iefctype = Singleton<TCDataMgr>.Instance.customPDataWList[iCurrentModuleType][index].EfcType;
            isubtype = Singleton<TCDataMgr>.Instance.customPDataWList[iCurrentModuleType][index].SubType;
            iefctvalue = Singleton<TCDataMgr>.Instance.customPDataWList[iCurrentModuleType][index].EfcValue;

            SetModuleInfo(Singleton<TCDataMgr>.Instance.customPDataWList[iCurrentModuleType][index].Name, 
            false, 
            Singleton<TCDataMgr>.Instance.customPDataWList[iCurrentModuleType][index].IHave,
            bused,
            Singleton<TCDataMgr>.Instance.customPDataWList[iCurrentModuleType][index].BuyPrice,
            iefctype, isubtype, iefctvalue);
        }
    }

    /// <summary>
    /// Fills the detail panel from an IHave state. With ihave 2 the use button shows unless the
    /// item is already equipped, with 1 the buy button shows, and any other value shows the
    /// condition label.
    /// </summary>
    public void SetModuleInfo(string infoname, 
    bool bnousebtn, int ihave, bool buse,
     ulong idia,
     int iefctype, int isubtype, int ieffect)
    {
        lblCustomName.text = LocalizationText.GetText(infoname);                
        SetModuleDesc(iefctype, isubtype, ieffect);

        bool bhave = ihave == 2;

        goBtnInUse.SetActive(bhave && !buse);
        goSprInUse.SetActive(bhave && !bnousebtn && buse);
        goBtnBuyDia.SetActive(ihave == 1);

        // For ihave 0 the price value is formatted into the "cond_contest_clear" text and
        // iCurDiaPrice is set to ulong.MaxValue; any other state writes the price with thousands
        // separators, e.g. 12000 as "12,000", and keeps it in iCurDiaPrice.
        goSprCondition.SetActive(ihave != 2 && ihave != 1);

        if(ihave == 0)
        {
            lblSprCondition.text = string.Format(LocalizationText.GetText("cond_contest_clear"), idia);
            iCurDiaPrice = ulong.MaxValue;
        }
        else
        {
            lblBtnBuyDia.text = string.Format("{0:#,0}", idia);
            tblBtnBuyDia.repositionNow = true;
            iCurDiaPrice = idia;
        }
    }

    /// <summary>
    /// Skin version: the name comes from the colour ID formatted into "mds_colorname" rather than
    /// from a localization key, and the in-use mark depends only on buse and bnousebtn.
    /// </summary>
    public void SetModuleInfo(int skincolornum, 
    bool bnousebtn, int ihave, bool buse,
     ulong idia,
     int iefctype, int isubtype, int ieffect)
    {
        lblCustomName.text = string.Format(LocalizationText.GetText("mds_colorname"), skincolornum);                
        SetModuleDesc(iefctype, isubtype, ieffect);

        bool bhave = ihave == 2;

        goBtnInUse.SetActive(bhave && !buse);
        goSprInUse.SetActive(!bnousebtn && buse);
        goBtnBuyDia.SetActive(ihave == 1);

        goSprCondition.SetActive(ihave != 2 && ihave != 1);

        if(ihave == 0)
        {
            lblSprCondition.text = string.Format(LocalizationText.GetText("cond_contest_clear"), idia);
            iCurDiaPrice = ulong.MaxValue;
        }
        else
        {
            lblBtnBuyDia.text = string.Format("{0:#,0}", idia);
            tblBtnBuyDia.repositionNow = true;
            iCurDiaPrice = idia;
        }
    }

    /// <summary>
    /// Effect text comes from StringCombineMgr, and a null result is shown as "-".
    /// </summary>
    protected void SetModuleDesc(int iefctype, int isubtype, int iefcvalue)
    {
        string sDesc = Singleton<StringCombineMgr>.Instance.GetEfcText(iefctype, isubtype, iefcvalue);
        if(sDesc == null)
            sDesc = "-";

        lblCustomDesc.text = sDesc;
    }

    /// <summary>
    /// Clears the "new" badges of the current tab only, then turns off the costume menu badge only
    /// when no type has any new item left.
    /// </summary>
    public void ResetNewCustom()
    {
        if(newCustomWList[iCurrentModuleType].Count > 0)
        {
            for(int i = 0; i < newCustomWList[iCurrentModuleType].Count; i++)
            {
                arCmpMDItemList[iCurrentModuleType][newCustomWList[iCurrentModuleType][i]].SetBadge(false);
            }
            newCustomWList[iCurrentModuleType].Clear();
        }
        arGoBadge[iCurrentModuleType].SetActive(false);

        for(int i = 0; i < newCustomWList.Count; i++)
        {
            if(newCustomWList[i].Count > 0)
                return;

        }

        for(int i = 0; i < newCustomWList.Count; i++)
        {
            if(newCustomWList[i].Count > 0)
                return;

        }
        cmpUIGame.SetMenuBadge(Global.ePANEL.Costume, false);
    }

    /// <summary>
    /// Pays for the selected item of the current tab when the balance covers its BuyPrice: diamonds
    /// are deducted, the costume granted without a badge, play data saved and the counter
    /// refreshed. A short balance opens the diamond purchase panel instead.
    /// </summary>
    public void BtnBuyDiaPressed()
    {
        if(bLoading)
            return;
        bLoading = true;

        ulong iCost = 0;
        if(iCurrentModuleType == 6)
        {
            iCost = Singleton<TCDataMgr>.Instance.skinDataList[arISelectedItem[6]].BuyPrice;
            if(TCDataMgr.playData.GameDiamond >= iCost)
            {
                Singleton<GameMoneyMgr>.Instance.SubDiamond(iCost);
                Singleton<TCDataMgr>.Instance.GetCostume(6, arISelectedItem[6], false, true);
                cmpConnectDBMgr.UpdatePlayData(TCDataMgr.playData);
                cmpUIGame.SetGameDiamond();

                // The cost is logged as an int cast of the ulong price.
                AnalyticsMgr.EventUseDia("costume", (int)iCost);
            }
            else
            {
                cmpUIGame.OpenDiaBuyPanel();
            }
        }
        else
        {
            iCost = Singleton<TCDataMgr>.Instance.customPDataWList[iCurrentModuleType][arISelectedItem[iCurrentModuleType]].BuyPrice;
            if(TCDataMgr.playData.GameDiamond >= iCost)
            {
                Singleton<GameMoneyMgr>.Instance.SubDiamond(iCost);
                Singleton<TCDataMgr>.Instance.GetCostume(iCurrentModuleType, arISelectedItem[iCurrentModuleType], false, true);
                cmpConnectDBMgr.UpdatePlayData(TCDataMgr.playData);
                cmpUIGame.SetGameDiamond();

                AnalyticsMgr.EventUseDia("costume", (int)iCost);
            }
            else
            {    
                cmpUIGame.OpenDiaBuyPanel();
            }
        }
        

        bLoading = false;
    }

    /// <summary>
    /// Takes a part number rather than a list index and hands the grant to TCDataMgr.GetCostume
    /// after NumToIndex, so an unknown number grants the item at index 0.
    /// </summary>
    public void GetModuleByNum(int itype, int inum, bool bbadge = false, bool bpasv = true)
    {
        Singleton<TCDataMgr>.Instance.GetCostume(itype, NumToIndex(itype, inum),bbadge, bpasv);
    }

    /// <summary>
    /// Refreshes the screen after a costume is granted; out-of-range type or index returns without
    /// any change.
    /// </summary>
    public void GetModule(int type, int index, bool bbadge = false, bool bpasv = true)
    {
        if(arCmpMDItemList == null || type >= arCmpMDItemList.Length || index >= arCmpMDItemList[type].Count)
            return;
        
        // The detail buttons switch straight to the owned state, since the granted item is shown
        // as available from here on.
        goBtnInUse.SetActive(true);
        goBtnBuyDia.SetActive(false);
        goSprCondition.SetActive(false);

        if(type == 6)
        {
            arCmpMDItemList[6][index].SetItemAvailable(true);
            cmpAchieveMgr.ReInitItem(AchieveMgr.TYPE_Costume);
        }
        else
        {
            arCmpMDItemList[type][index].SetItemAvailable(true);
            cmpAchieveMgr.ReInitItem(AchieveMgr.TYPE_Costume);
        }
        // A badged grant marks the item, its tab and the costume menu, and records the index so
        // Start and ResetNewCustom can find it; the list is created here if this runs before Awake
        // has made it.
        if(bbadge)
        {
            arCmpMDItemList[type][index].SetBadge(true);
            arGoBadge[type].SetActive(true);
            cmpUIGame.SetMenuBadge(Global.ePANEL.Costume, true);

            if(newCustomWList == null)
            {
                newCustomWList = new List<List<int>>();
                for(int i = 0; i < Singleton<TCDataMgr>.Instance.customPDataWList.Count; i++)
                {
                    newCustomWList.Add(new List<int>());
                }
            }
            newCustomWList[type].Add(index);
        }
        asGetBeautyItem.Play();
        // bpasv decides whether the purchase-result panel opens after the sound.
        if(bpasv)
            cmpUIGame.OpenPanelCBuy(6);
    }

    /// <summary>
    /// Commits the previewed item of the current tab: the used flag moves from the old button to
    /// the new one, the in-game character changes, and the item's number (not its index) is written
    /// to the matching customizeData field.
    /// </summary>
    public void BtnInUsePressed()
    {
        if(bLoading)
            return;
        bLoading = true;

        if(iCurrentModuleType == 6)
        {
            arCmpMDItemList[6][arIUsedItem[6]].SetItemUsed(false);

            arIUsedItem[6] = arISelectedItem[6];
            arCmpMDItemList[6][arIUsedItem[6]].SetItemUsed(true);

            goSprInUse.SetActive(true);
            goBtnInUse.SetActive(false);

            TCDataMgr.customizeData.SkinColor = IndexToNum(6, arIUsedItem[6]);
            cmpCharacterFSM.ChangeSkinColor(Singleton<TCDataMgr>.Instance.skinDataList[arISelectedItem[6]].SkinColor, 
            Singleton<TCDataMgr>.Instance.skinDataList[arISelectedItem[6]].ShadowColor);
        }
        else
        {
            arCmpMDItemList[iCurrentModuleType][arIUsedItem[iCurrentModuleType]].SetItemUsed(false);

            arIUsedItem[iCurrentModuleType] = arISelectedItem[iCurrentModuleType];
            // Parts need the selected path copied before cmpCharacterFSM.SetModule reads the used
            // one; skins instead pass colours from the skin list.
            arStrUsedPath[iCurrentModuleType] = arStrSelectedPath[iCurrentModuleType];

            arCmpMDItemList[iCurrentModuleType][arIUsedItem[iCurrentModuleType]].SetItemUsed(true);    

            goSprInUse.SetActive(true);
            goBtnInUse.SetActive(false);

            cmpCharacterFSM.SetModule(iCurrentModuleType, arStrUsedPath[iCurrentModuleType]);
            switch(iCurrentModuleType)
            {
                case 0:
                {
                    TCDataMgr.customizeData.Hair = IndexToNum(iCurrentModuleType, arIUsedItem[iCurrentModuleType]);
                }
                break;
                case 1:
                {
                    TCDataMgr.customizeData.Eyes = IndexToNum(iCurrentModuleType, arIUsedItem[iCurrentModuleType]);
                }
                break;
                case 2:
                {
                    TCDataMgr.customizeData.Mouth = IndexToNum(iCurrentModuleType, arIUsedItem[iCurrentModuleType]);
                }
                break;
                case 3:
                {
                    TCDataMgr.customizeData.Body = IndexToNum(iCurrentModuleType, arIUsedItem[iCurrentModuleType]);
                }
                break;
                case 4:
                {
                    TCDataMgr.customizeData.Acc = IndexToNum(iCurrentModuleType, arIUsedItem[iCurrentModuleType]);     
                    cmpTutoMgr.SetTutoSubStep((int)TutoStepType.TUTO_CONS_PART4, false);  
                }
                break;
                case 5:
                {
                    TCDataMgr.customizeData.Tools = IndexToNum(iCurrentModuleType, arIUsedItem[iCurrentModuleType]);        
                }
                break;
            }
        }

        bLoading = false;
    }    

    /// <summary>
    /// Moves the highlight within the given type, updates only the preview character and then
    /// refreshes the detail panel; it also sets iCurrentModuleType, so it can switch the current
    /// type without the tab handling in BtnSelectTabItem.
    /// </summary>
    public void BtnSelectItem(int type, int index)
    {
        iCurrentModuleType = type;
        arCmpMDItemList[iCurrentModuleType][arISelectedItem[iCurrentModuleType]].SetItemSelected(false);
        arISelectedItem[iCurrentModuleType] = index;
        arCmpMDItemList[iCurrentModuleType][arISelectedItem[iCurrentModuleType]].SetItemSelected(true);

        if(type == 6)
        {
            ChangeSkin(arISelectedItem[6]);
        }
        else
        {
            ChangeModule(iCurrentModuleType, Singleton<StringCombineMgr>.Instance.CombineModulePath(iCurrentModuleType, Singleton<TCDataMgr>.Instance.customPDataWList[iCurrentModuleType][index].Path));
        }
        ShowModuleInfo(iCurrentModuleType, index);

        // Check Tuto
        if(iCurrentModuleType == 4)
        {
            cmpTutoMgr.SetTutoSubStep((int)TutoStepType.TUTO_CONS_PART4, false);
        }
    }

    /// <summary>
    /// Drops every preview and goes back to the equipped look: for each of the seven types the
    /// selection returns to the used index and the preview character is reset.
    /// </summary>
    public void BtnReturnCharPressed()
    {
        if(bLoading)
            return;
        bLoading = true;

        for(int i = 0; i < arISelectedItem.Length; i++)
        {
            arCmpMDItemList[i][arISelectedItem[i]].SetItemSelected(false);
            arISelectedItem[i] = arIUsedItem[i];
            arCmpMDItemList[i][arISelectedItem[i]].SetItemSelected(true);

            if(i == 6)
            {
                ChangeSkin(arISelectedItem[i]);
            }
            else
            {
                // Type 6 has no path entry, so the length check keeps the path update to types 0
                // to 5.
                if(i < arStrUsedPath.Length)
                {
                    ChangeModule(i, arStrUsedPath[i]);
                    ChangeModule(i, Singleton<StringCombineMgr>.Instance.CombineModulePath(i, Singleton<TCDataMgr>.Instance.customPDataWList[i][arISelectedItem[i]].Path));
                }
            }
        }

        // Redraws the detail panel for the now-restored item of the tab on screen.
        ShowModuleInfo(iCurrentModuleType, arISelectedItem[iCurrentModuleType]);

        bLoading = false;
    }    

    /// <summary>
    /// Records the preview path and shows it on cmpCharVisible; a type outside 0 to 5, skin
    /// included, is ignored.
    /// </summary>
    public void ChangeModule(int type, string path)
    {
        if(type < 0 || type >= arStrSelectedPath.Length)
            return;
        
        arStrSelectedPath[type] = path;

        cmpCharVisible.SetModule(type, path);   
    }

    /// <summary>
    /// Previews a skin by list index on cmpCharVisible only; the equipped colour is untouched.
    /// </summary>
    public void ChangeSkin(int iselectedcolor)
    {
        cmpCharVisible.ChangeSkinColor(Singleton<TCDataMgr>.Instance.skinDataList[iselectedcolor].SkinColor, Singleton<TCDataMgr>.Instance.skinDataList[iselectedcolor].ShadowColor);
    }

    /// <summary>
    /// Turns a list index into the stored number: the skin ID for type 6, otherwise the part's
    /// MNum.
    /// </summary>
    public int IndexToNum(int itype, int index)
    {
        if(itype == 6)
        {
            return Singleton<TCDataMgr>.Instance.skinDataList[index].ID;
        }
        else
        { 
            return Singleton<TCDataMgr>.Instance.customPDataWList[itype][index].MNum;
        }
    }
    
    /// <summary>
    /// Reverse of IndexToNum by linear search. If the number is absent, or a part type has no list,
    /// the result is 0, so e.g. looking up number 99 on a list without it yields the first item.
    /// </summary>
    public int NumToIndex(int itype, int inum)
    {
        int iresult = 0;
        
        if(itype == 6)
        { 
            for(int i = 0; i < Singleton<TCDataMgr>.Instance.skinDataList.Count; i++)
            {
                if(inum == Singleton<TCDataMgr>.Instance.skinDataList[i].ID)
                {
                    return i;
                }
            }
        }
        else if(itype < Singleton<TCDataMgr>.Instance.customPDataWList.Count)
        {
            for(int i = 0; i < Singleton<TCDataMgr>.Instance.customPDataWList[itype].Count; i++)
            {
                if(inum == Singleton<TCDataMgr>.Instance.customPDataWList[itype][i].MNum)
                {
                    return i;
                }
            }
        }

        return iresult;
    }

    public int GetCurMenu()
    {
        return iCurrentModuleType;
    }

    /// <summary>
    /// Returns the selected item's number, not its list index.
    /// </summary>
    public int GetCurItem()
    {
        return IndexToNum(iCurrentModuleType, arISelectedItem[iCurrentModuleType]);
    }

    /// <summary>
    /// Ownership means an IHave of 2; since NumToIndex falls back to 0, an unknown number reports
    /// the state of the first item.
    /// </summary>
    public bool IsHaveCustom(int itype, int inum)
    {
        if(itype == 6)
        {
            return Singleton<TCDataMgr>.Instance.skinDataList[NumToIndex(itype, inum)].IHave == 2;
        }
        else
        { 
            return Singleton<TCDataMgr>.Instance.customPDataWList[itype][NumToIndex(itype, inum)].IHave == 2;
        }
    }

    /// <summary>
    /// Compares against the saved customizeData numbers, so it reflects what is equipped and
    /// ignores any preview; types outside 0 to 6 give false.
    /// </summary>
    public bool IsUsedCustom(int itype, int inum)
    {
        switch(itype)
        {
            case 0:
                return TCDataMgr.customizeData.Hair == inum;
            case 1:
                return TCDataMgr.customizeData.Eyes == inum;
            case 2:
                return TCDataMgr.customizeData.Mouth == inum;
            case 3:
                return TCDataMgr.customizeData.Body == inum;
            case 4:
                return TCDataMgr.customizeData.Acc == inum;
            case 5:
                return TCDataMgr.customizeData.Tools == inum;
            case 6:
                return TCDataMgr.customizeData.SkinColor == inum;
        }
        return false;
    }
}
