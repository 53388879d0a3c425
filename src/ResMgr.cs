/*
 * Drives a screen for choosing and buying restaurant backdrops, with one list item per entry of
 * the shared resDataList. Awake builds the items and reads the saved choice, and Start pushes that
 * choice to the kitchen. Two indexes are tracked: the selected one, whose details and buttons are
 * shown, and the used one, which is saved in CitySelected and sets the kitchen image. Buying with
 * diamonds, or unlocking from elsewhere through GetRes, marks items owned; badge-only unlocks are
 * queued in newResList until the screen closes. The shared bLoading flag makes the button handlers
 * ignore presses while one is running or before Start has finished.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResMgr : MonoBehaviour
{
    // Restaurant Sound
    [Header ("Restaurant Sound")]
    public AudioSource asCommon;

    // Restaurant UI
    [Header ("Restaurant UI")]
    public GameObject goBtnNoUse, goBtnInUse, goBtnBuyDia, goBtnGetDia, goBtnGetDiaFake;
    public UI2DSprite ui2dResImg;
    public UILabel lblResName, lblResDesc, lblResCond, lblBtnBuyDia, lblBtnGetDiaTime;
    public UITable tblBtnBuyDia, tblBtnGetDiaFake;
    public GetCardEfc getCardEfc;
    public GetCardTextEfc getCardTextEfc;

    // Res Item UI
    [Header ("Res Item UI")]
    public GameObject prfResItem;
    public UIGrid gridResItem;
    public UIScrollView svResItem;
    protected UIPanel panelResItem;
    protected Transform trfTblResItem;
    public UISprite ui2dScroll;
    /// <summary>
    /// Parallel lists filled by CreateItems: position i in each matches position i of resDataList.
    /// </summary>
    protected List<ResItem> resItemList;
    protected List<Transform> trfResItemList;
    /// <summary>
    /// Indexes of items showing a "new" badge, cleared by ResetNewRes.
    /// </summary>
    protected List<int> newResList;

    /// <summary>
    /// iUsedItem is -1 when nothing is in use; iSelectedItem always points at a valid list
    /// position.
    /// </summary>
    protected int iSelectedItem, iUsedItem;
    /// <summary>
    /// Price last shown on the buy button; BtnBuyDiaPressed reads the price from the data list
    /// instead.
    /// </summary>
    protected ulong iCurDiaPrice;
    /// <summary>
    /// Starts true so presses arriving before Start completes are ignored.
    /// </summary>
    protected bool bLoading = true;

    // Manager Component
    [Header ("Manager Component")]
    public KitchenMgr cmpKitchenMgr;
    public ShopMgr cmpShopMgr;
    public UIGame cmpUIGame;
    public ConnectDBMgr cmpConnectDBMgr;

    // Language UI
    [Header ("Language UI")]
    public UILabel lblOwnEfcTitle;
    public UILabel lblBtnNoUse, lblBtnUse, lblBtnGetDia, lblBtnGetDiaFake;
    public UITable tblBtnGetDia;

    // Use this for initialization
    void Awake ()
    {
        bLoading = true;

        trfTblResItem = gridResItem.GetComponent<Transform> ();
        panelResItem = svResItem.GetComponent<UIPanel> ();
        // The null check lets an earlier GetRes call that already created the list keep its
        // entries.
        if (newResList == null)
        {
            newResList = new List<int> ();
        }

        // A negative saved value means no backdrop in use, so selection falls back to the first
        // item.
        iUsedItem = TCDataMgr.customizeData.CitySelected;
        iSelectedItem = (iUsedItem >= 0) ? iUsedItem : 0;

        // Must run after the indexes are set, because it marks the selected and used items while
        // building them.
        CreateItems ();

        // false refreshes only the fixed button captions; the detail labels are filled later by
        // OpenRes.
        ReloadLanguage (false);
    }

    void Start ()
    {
        // Falls back to the "base" image when the saved index is negative or past the end of the
        // list.
        cmpKitchenMgr.SetCityImage ((TCDataMgr.customizeData.CitySelected >= 0 && TCDataMgr.customizeData.CitySelected < Singleton<TCDataMgr>.Instance.resDataList.Count) ? Singleton<TCDataMgr>.Instance.resDataList [iSelectedItem].Path : "base");
        bLoading = false;
    }

    /// <summary>
    /// With bdetail true it also redraws the name and effect text of the selected item in the new
    /// language.
    /// </summary>
    public void ReloadLanguage (bool bdetail)
    {
        lblOwnEfcTitle.text = LocalizationText.GetText ("all_ownefc");
        lblBtnNoUse.text = LocalizationText.GetText ("all_nouse");
        lblBtnUse.text = LocalizationText.GetText ("all_use");
        lblBtnGetDia.text = LocalizationText.GetText ("all_rubyget");
        lblBtnGetDiaFake.text = LocalizationText.GetText ("all_seeagain");
        tblBtnGetDia.repositionNow = true;
        tblBtnGetDiaFake.repositionNow = true;

        if (!bdetail)
        {
            return;
        }

        lblResName.text = LocalizationText.GetText (Singleton<TCDataMgr>.Instance.resDataList [iSelectedItem].Name);

        int iefctype1 = Singleton<TCDataMgr>.Instance.resDataList [iSelectedItem].EfcType1;
        int isubtype1 = Singleton<TCDataMgr>.Instance.resDataList [iSelectedItem].SubType1;
        int ieffect1 = Singleton<TCDataMgr>.Instance.resDataList [iSelectedItem].EfcValue1;
        int iefctype2 = Singleton<TCDataMgr>.Instance.resDataList [iSelectedItem].EfcType2;
        int isubtype2 = Singleton<TCDataMgr>.Instance.resDataList [iSelectedItem].SubType2;
        int ieffect2 = Singleton<TCDataMgr>.Instance.resDataList [iSelectedItem].EfcValue2;
        int iefctype3 = Singleton<TCDataMgr>.Instance.resDataList [iSelectedItem].EfcType3;
        int isubtype3 = Singleton<TCDataMgr>.Instance.resDataList [iSelectedItem].SubType3;
        int ieffect3 = Singleton<TCDataMgr>.Instance.resDataList [iSelectedItem].EfcValue3;
        SetResDesc (iefctype1, isubtype1, ieffect1, iefctype2, isubtype2, ieffect2, iefctype3, isubtype3, ieffect3);
    }

    /// <summary>
    /// Swaps the live button for the countdown button; exactly one of the two is active.
    /// </summary>
    public void SetDiaBtn (bool bactive)
    {
        if (bactive)
        {
            goBtnGetDia.SetActive (true);
            goBtnGetDiaFake.SetActive (false);
        }
        else
        {
            goBtnGetDia.SetActive (false);
            goBtnGetDiaFake.SetActive (true);
        }
    }

    public void SetDiaTime (int imin, int isec)
    {
        // Two-digit fields, so 5 minutes 3 seconds shows as "05:03".
        lblBtnGetDiaTime.text = string.Format ("{0:00}:{1:00}", imin, isec);
        tblBtnGetDiaFake.repositionNow = true;
    }

    public void BtnGetDiaPressed ()
    {
        // Ignores the press while busy or while the first shop timer still has more than one unit
        // left.
        if (bLoading || cmpShopMgr.leftTimeList [0].LeftTime > 1)
        {
            return;
        }

        bLoading = true;

        // Shows a full 20:00 countdown at once, before the shop call, so the live button cannot be
        // pressed again.
        int iMin = 20;
        int iSec = 0;
        lblBtnGetDiaTime.text = string.Format ("{0:00}:{1:00}", iMin, iSec);
        tblBtnGetDiaFake.repositionNow = true;
        goBtnGetDia.SetActive (false);
        goBtnGetDiaFake.SetActive (true);

        cmpShopMgr.BtnBuyShopPressed (1, 0);

        bLoading = false;
    }

    /// <summary>
    /// Instantiates one prefab per data entry under the grid, wires each back to this manager with
    /// its list index, then sizes the scroll background and enables scrolling only when the rows
    /// overflow the panel.
    /// </summary>
    protected void CreateItems ()
    {
        resItemList = new List<ResItem> ();
        trfResItemList = new List<Transform> ();

        for (int i = 0; i < Singleton<TCDataMgr>.Instance.resDataList.Count; i++)
        {
            GameObject item = Instantiate (prfResItem);
            trfResItemList.Add (item.GetComponent<Transform> ());
            trfResItemList [i].SetParent (trfTblResItem);
            trfResItemList [i].localScale = Vector3.one;
            trfResItemList [i].localPosition = Vector3.zero;
            resItemList.Add (item.GetComponent<ResItem> ());
            resItemList [i].cmpResMgr = this;
            resItemList [i].index = i;
            resItemList [i].SetSound (asCommon);

            resItemList [i].SetImg (Singleton<TCDataMgr>.Instance.resDataList [i].Path);
            // An item counts as owned only when its IHave value equals 2; the same test is used
            // throughout the file.
            resItemList [i].SetItemAvailable (Singleton<TCDataMgr>.Instance.resDataList [i].IHave.Equals (2));
            resItemList [i].SetItemSelected (i.Equals (iSelectedItem));
            resItemList [i].SetItemUsed (i.Equals (iUsedItem));
        }

        // Scroll View Setting
        float itemHeight = gridResItem.cellHeight;
        // Padding added to the scroll background and reserved when counting rows that fit.
        int iOffset = 24;
        float panelHeight = panelResItem.GetViewSize ().y;

        // Example: panel height 450 and cell height 100 give 4 rows; 4*100+24 = 424 fits, so 4
        // stays.
        int iViewCount = (int)(panelHeight / itemHeight);
        if (itemHeight * iViewCount + iOffset > panelHeight)
        {
            iViewCount--;
        }
        // Ceiling division: 12 items at 3 per line give (12+2)/3 = 4 rows.
        int iLine = (trfTblResItem.childCount + gridResItem.maxPerLine - 1) / gridResItem.maxPerLine;
        ui2dScroll.height = (int)(iLine * itemHeight) + iOffset;

        gridResItem.repositionNow = true;
        svResItem.ResetPosition ();
        // With 4 visible rows and 4 total rows scrolling stays off; a fifth row turns it on.
        svResItem.enabled = iViewCount < iLine;
    }

    /// <summary>
    /// Refreshes only ownership of every item; selection and use marks are left unchanged.
    /// </summary>
    public void ReInitItems ()
    {
        for (int i = 0; i < Singleton<TCDataMgr>.Instance.resDataList.Count; i++)
        {
            resItemList [i].SetItemAvailable (Singleton<TCDataMgr>.Instance.resDataList [i].IHave.Equals (2));
        }
    }

    public void ReInitItem (int index)
    {
        // Silently ignores calls made before CreateItems or with an index past the end.
        if (resItemList == null || index >= resItemList.Count)
        {
            return;
        }

        resItemList [index].SetItemAvailable (Singleton<TCDataMgr>.Instance.resDataList [index].IHave.Equals (2));
    }

    /// <summary>
    /// Closing only clears badges; selection is reset on the next OpenRes.
    /// </summary>
    public void CloseRes ()
    {
        ResetNewRes ();
    }

    /// <summary>
    /// Each opening moves the selection back to the used item, or to the first item when none is
    /// used.
    /// </summary>
    public void OpenRes ()
    {
        resItemList [iSelectedItem].SetItemSelected (false);
        iSelectedItem = (iUsedItem >= 0) ? iUsedItem : 0;
        resItemList [iSelectedItem].SetItemSelected (true);
        ChangeVisibleRes (iSelectedItem);

        ShowResInfo (iSelectedItem);
    }

    protected void ShowResInfo (int index)
    {
        bool bhave = Singleton<TCDataMgr>.Instance.resDataList [index].IHave.Equals (2);
        // Compares the selected index, not the index argument, so callers pass the selected index.
        bool buse = iSelectedItem.Equals (iUsedItem);

        int iefctype1 = Singleton<TCDataMgr>.Instance.resDataList [index].EfcType1;
        int isubtype1 = Singleton<TCDataMgr>.Instance.resDataList [index].SubType1;
        int ieffect1 = Singleton<TCDataMgr>.Instance.resDataList [index].EfcValue1;
        int iefctype2 = Singleton<TCDataMgr>.Instance.resDataList [index].EfcType2;
        int isubtype2 = Singleton<TCDataMgr>.Instance.resDataList [index].SubType2;
        int ieffect2 = Singleton<TCDataMgr>.Instance.resDataList [index].EfcValue2;
        int iefctype3 = Singleton<TCDataMgr>.Instance.resDataList [index].EfcType3;
        int isubtype3 = Singleton<TCDataMgr>.Instance.resDataList [index].SubType3;
        int ieffect3 = Singleton<TCDataMgr>.Instance.resDataList [index].EfcValue3;
        SetResInfo (Singleton<TCDataMgr>.Instance.resDataList [index].Name, Singleton<TCDataMgr>.Instance.GetResCondition (index), false, bhave, buse, 
            Singleton<TCDataMgr>.Instance.resDataList [index].BuyPrice, iefctype1, isubtype1, ieffect1, iefctype2, isubtype2, ieffect2, iefctype3, isubtype3, ieffect3);
    }

    /// <summary>
    /// Fills the detail panel and picks which action buttons appear: use when owned but not in use,
    /// stop-using when in use unless bnousebtn is set, buy when not owned.
    /// </summary>
    public void SetResInfo (string infoname, string cond, bool bnousebtn, bool bhave, bool buse, ulong idia, int iefctype1, int isubtype1, int ieffect1, 
        int iefctype2, int isubtype2, int ieffect2, int iefctype3, int isubtype3, int ieffect3)
    {
        lblResName.text = LocalizationText.GetText (infoname);
        SetResDesc (iefctype1, isubtype1, ieffect1, iefctype2, isubtype2, ieffect2, iefctype3, isubtype3, ieffect3);
        lblResCond.text = cond;

        goBtnInUse.SetActive (bhave && !buse);
        goBtnNoUse.SetActive (!bnousebtn && buse);
        goBtnBuyDia.SetActive (!bhave);
        // Group separators from the current culture, e.g. 12500 shows as 12,500 in an en-US
        // culture.
        lblBtnBuyDia.text = string.Format ("{0:#,0}", idia);
        tblBtnBuyDia.repositionNow = true;
        iCurDiaPrice = idia;
    }

    /// <summary>
    /// Builds up to three effect lines and joins them with line breaks into one label.
    /// </summary>
    protected void SetResDesc (int iefctype1, int isubtype1, int ieffect1, int iefctype2, int isubtype2, int ieffect2, int iefctype3, int isubtype3, int ieffect3)
    {
        string[] strEfc = new string[3];
        strEfc [0] = Singleton<StringCombineMgr>.Instance.GetEfcText (iefctype1, isubtype1, ieffect1);
        strEfc [1] = Singleton<StringCombineMgr>.Instance.GetEfcText (iefctype2, isubtype2, ieffect2);
        strEfc [2] = Singleton<StringCombineMgr>.Instance.GetEfcText (iefctype3, isubtype3, ieffect3);

        // The joined result overwrites the first slot and is the only value read afterwards.
        strEfc [0] = Singleton<StringCombineMgr>.Instance.CombineAllStringLinebreak (strEfc);

        // A null join result is shown as a single dash.
        if (strEfc [0] == null)
        {
            lblResDesc.text = "-";
        }
        else
        {
            lblResDesc.text = strEfc [0];
        }
    }

    public void BtnOpenImgPressed ()
    {
        if (bLoading)
        {
            return;
        }

        bLoading = true;

        // Builds the card image path from the item's Path and passes ownership along so the image
        // panel can react to it.
        string path = Singleton<StringCombineMgr>.Instance.CombineCardPath (Singleton<TCDataMgr>.Instance.resDataList [iSelectedItem].Path, 2, 0);

        cmpUIGame.OpenPanelResImg (Singleton<TCDataMgr>.Instance.resDataList [iSelectedItem].IHave, path, LocalizationText.GetText (Singleton<TCDataMgr>.Instance.resDataList [iSelectedItem].Name));

        bLoading = false;
    }

    /// <summary>
    /// Clears the "new" badges on items and on the World menu slot when the screen closes.
    /// </summary>
    public void ResetNewRes ()
    {
        if (newResList.Count > 0)
        {
            for (int i = 0; i < newResList.Count; i++)
            {
                resItemList [newResList [i]].SetBadge (false);
            }
            newResList.Clear ();
        }
        cmpUIGame.SetMenuBadge (Global.ePANEL.World, false);
    }

    /// <summary>
    /// Spends diamonds for the selected item, unlocks it through GetRes, saves play data and
    /// refreshes the diamond display; when diamonds are short it opens the diamond purchase panel
    /// instead.
    /// </summary>
    public void BtnBuyDiaPressed ()
    {
        if (bLoading)
        {
            return;
        }

        bLoading = true;

        ulong icost = Singleton<TCDataMgr>.Instance.resDataList [iSelectedItem].BuyPrice;
        if (TCDataMgr.playData.GameDiamond >= icost)
        {
            Singleton<GameMoneyMgr>.Instance.SubDiamond (icost);
            GetRes (iSelectedItem);
            // Saving follows the deduction and the unlock so both are stored together.
            cmpConnectDBMgr.UpdatePlayData (TCDataMgr.playData);
            cmpUIGame.SetGameDiamond ();
            AnalyticsMgr.EventUseDia ("world", (int)icost);
        }
        else
        {
            cmpUIGame.OpenDiaBuyPanel ();
        }

        bLoading = false;
    }

    /// <summary>
    /// Takes an item ID, not a list index; an unknown ID resolves to index 0.
    /// </summary>
    public void GetResByNum (int inum, bool bbadge = false)
    {
        GetRes (NumToIndex (inum), bbadge);
    }

    /// <summary>
    /// Marks an item owned in the list and, when it is the selected one, updates its buttons. Only
    /// a first-time unlock, as reported by GetNewRes, goes on to a badge with an unlock effect or,
    /// without bbadge, to the purchase panel.
    /// </summary>
    public void GetRes (int index, bool bbadge = false)
    {
        if (resItemList == null || index >= resItemList.Count)
        {
            return;
        }

        // Hides buy and shows use, unless this item is already the one in use.
        if (index.Equals (iSelectedItem))
        {
            goBtnInUse.SetActive (!index.Equals (iUsedItem));
            goBtnBuyDia.SetActive (false);
        }

        bool bnew = Singleton<TCDataMgr>.Instance.GetNewRes (index);
        resItemList [index].SetItemAvailable (true);
        // Re-reads ownership from the data list after the forced true above, so the item ends up
        // matching the stored IHave value.
        ReInitItem (index);
        if (bnew)
        {
            if (bbadge)
            {
                resItemList [index].SetBadge (true);
                cmpUIGame.SetMenuBadge (Global.ePANEL.World, true);
                // GetRes can be called before Awake creates the list.
                if (newResList == null)
                {
                    newResList = new List<int> ();
                }
                newResList.Add (index);

                getCardTextEfc.SetNewText (
                    string.Format (LocalizationText.GetText ("cond_openres"),
                        LocalizationText.GetText (Singleton<TCDataMgr>.Instance.resDataList [index].Name)), 0.9f);
                getCardEfc.StartEffect (cmpUIGame.GetIsPanelFull (), cmpUIGame.GetIsSideMenu (), false, Singleton<TCDataMgr>.Instance.resDataList [index].Path);
            }
            else
            {
                // The early return skips nothing after it; it only ends the first-unlock branch.
                cmpUIGame.OpenPanelCBuy (Global.ePANEL.World);
                return;
            }
        }
    }

    /// <summary>
    /// Clears the use mark, saves -1 as the choice and returns the kitchen to the base image; the
    /// selection itself is kept.
    /// </summary>
    public void BtnNoUsePressed ()
    {
        if (bLoading)
        {
            return;
        }

        bLoading = true;

        if (iUsedItem >= 0 && iUsedItem < resItemList.Count)
        {
            resItemList [iUsedItem].SetItemUsed (false);
        }
        iUsedItem = -1;

        goBtnInUse.SetActive (true);
        goBtnNoUse.SetActive (false);

        // Saving
        TCDataMgr.customizeData.CitySelected = iUsedItem;

        cmpUIGame.OpenToastMsg (string.Format (LocalizationText.GetText ("msg_nouse"), LocalizationText.GetText (Singleton<TCDataMgr>.Instance.resDataList [iSelectedItem].Name)), false);
        // Same fallback image name that Start uses for an empty choice.
        cmpKitchenMgr.SetCityImage ("base");

        bLoading = false;
    }

    /// <summary>
    /// Moves the use mark from the previous item to the selected one, saves it and updates the
    /// kitchen image.
    /// </summary>
    public void BtnInUsePressed ()
    {
        if (bLoading)
        {
            return;
        }

        bLoading = true;

        // Bounds check covers iUsedItem being -1 after BtnNoUsePressed.
        if (iUsedItem >= 0 && iUsedItem < resItemList.Count)
        {
            resItemList [iUsedItem].SetItemUsed (false);
        }
        iUsedItem = iSelectedItem;
        if (iUsedItem >= 0 && iUsedItem < resItemList.Count)
        {
            resItemList [iUsedItem].SetItemUsed (true);
        }

        goBtnNoUse.SetActive (true);
        goBtnInUse.SetActive (false);

        // Saving
        TCDataMgr.customizeData.CitySelected = iUsedItem;

        cmpUIGame.OpenToastMsg (string.Format (LocalizationText.GetText ("msg_use"), LocalizationText.GetText (Singleton<TCDataMgr>.Instance.resDataList [iSelectedItem].Name)), false);
        cmpKitchenMgr.SetCityImage (Singleton<TCDataMgr>.Instance.resDataList [iSelectedItem].Path);

        bLoading = false;
    }

    /// <summary>
    /// Called by list items with their own index; reselecting the current item does nothing.
    /// </summary>
    public void BtnSelectItem (int index)
    {
        if (iSelectedItem.Equals (index))
        {
            return;
        }

        resItemList [iSelectedItem].SetItemSelected (false);
        iSelectedItem = index;
        resItemList [iSelectedItem].SetItemSelected (true);
        ChangeVisibleRes (iSelectedItem);

        ShowResInfo (index);
    }

    /// <summary>
    /// A negative index shows the base image; otherwise it loads the entry's image through
    /// Resources.
    /// </summary>
    public void ChangeVisibleRes (int index)
    {
        if (index < 0)
        {
            ui2dResImg.sprite2D = Resources.Load<Sprite> (Singleton<StringCombineMgr>.Instance.CombineCityPath ("base"));
        }
        else
        {
            ui2dResImg.sprite2D = Resources.Load<Sprite> (Singleton<StringCombineMgr>.Instance.CombineCityPath (Singleton<TCDataMgr>.Instance.resDataList [index].Path));
        }
    }

    /// <summary>
    /// Returns the last index of the leading run whose NeedLv is at most icooklv, stopping at the
    /// first larger one. Example: NeedLv 1, 5, 10 with level 7 gives 1; -1 when the first entry
    /// already needs more or the list is empty.
    /// </summary>
    public int GetNewResIndex (int icooklv)
    {
        int iidx = -1;

        for (int i = 0; i < Singleton<TCDataMgr>.Instance.resDataList.Count; i++)
        {
            if (icooklv >= Singleton<TCDataMgr>.Instance.resDataList [i].NeedLv)
            {
                iidx = i;
            }
            else
            {
                break;
            }
        }

        return iidx;
    }

    /// <summary>
    /// Converts a list position to its ID; the reverse of NumToIndex.
    /// </summary>
    public int IndexToNum (int index)
    {
        return Singleton<TCDataMgr>.Instance.resDataList [index].ID;
    }

    /// <summary>
    /// Linear search by ID, returning the first match.
    /// </summary>
    public int NumToIndex (int inum)
    {
        // Fallback when no entry has the ID, so unknown IDs resolve to the first item.
        int idx = 0;

        for (int i = 0; i < Singleton<TCDataMgr>.Instance.resDataList.Count; i++)
        {
            if (inum.Equals (Singleton<TCDataMgr>.Instance.resDataList [i].ID))
            {
                return i;
            }
        }

        return idx;
    }

    /// <summary>
    /// Returns the selected item's ID, not its list index.
    /// </summary>
    public int GetCurItem ()
    {
        return IndexToNum (iSelectedItem);
    }

    public bool IsHaveRes (int inum)
    {
        // Resolves the index through resDataList and reads ownership from the same list.
        return Singleton<TCDataMgr>.Instance.resDataList [NumToIndex (inum)].IHave.Equals (2);
    }

    public bool IsUsedCustom (int inum)
    {
        // CitySelected is stored as a list index, so it is mapped to its ID before comparing.
        int iused = TCDataMgr.customizeData.CitySelected;
        return iused >= 0 && iused < Singleton<TCDataMgr>.Instance.resDataList.Count && IndexToNum (iused).Equals (inum);
    }
}
