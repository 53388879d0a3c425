/*
 * Builds and drives the shop screen. Awake measures the scroll panel, loads the saved timers and
 * starts a once-per-second countdown, and Start creates one ShopItem per row of shopDataWList,
 * with one table per tab. Each row is addressed by a (tab, row) pair that indexes shopDataWList
 * and arShopItemList in step, and timed rows are linked to leftTimeList entries through
 * iLTIndexArList and each item's ilefttimeindex. Purchases enter through BtnBuyShopPressed, which
 * charges diamonds, opens a store confirmation or starts a reward ad, and successful ones end in
 * ShopBuyComplete, which grants the item, saves counts and refreshes the row. CheckNonConsum
 * brings store-owned packages in line with their saved flags, and the tab methods show one table
 * at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopMgr : MonoBehaviour
{
	protected const int I_SAUCE3_ADD_PRICE = 1000;
	protected const int I_PACK_BEEN_DIA = 2000;

	/// <summary>
	/// Values compared against BuyType: ST_Ruby rows are paid in diamonds and ST_Etc rows go
	/// through a store confirmation. BuyType 3, which has no constant here, marks ad-based timed
	/// rows.
	/// </summary>
	public const int ST_Package = 0;
	public const int ST_Ruby = 1;
	public const int ST_Etc = 2;

	[Header("Shop Sound")]
	public AudioSource asUseCash = null;
	public AudioSource asUseDia = null;
	public AudioSource asCommon = null;
	public AudioSource asGetBooster = null;

	[Header("Shop Item UI")]
	public GameObject				prfShopItem = null;
	public UITable[]				arTblShop = null;
	/// <summary>
	/// Transforms of arTblShop, filled in Awake. CreateItems parents each tab's items under the
	/// entry with the same index, and the tab methods show or hide them.
	/// </summary>
	protected Transform[]			arTrfTblShop = null;
	public UIToggle[]				arTglShopTab = null;
	public Transform[]				arTrfShopTab = null;
	public UIScrollView				svShop = null;
	protected UIPanel				panelShop = null;
	/// <summary>
	/// Panel position recorded in Awake. ToggleTabItem restores it so a newly shown tab starts
	/// unscrolled.
	/// </summary>
	protected Vector3				v3ZeroPos = Vector3.zero;
	public GetDiaEfc				getDiaEfc = null;
	public UISprite					ui2dPopupCashbox = null;

	/// <summary>
	/// One list per tab. The array is sized in Awake from shopDataWList.Count but the lists are
	/// filled only in CreateItems. After that, arShopItemList[x][y] is the item built for
	/// shopDataWList[x][y].
	/// </summary>
	protected List<ShopItem>[]		arShopItemList = null;
	/// <summary>
	/// {tab, row} pairs of timed rows in creation order. Entry n belongs to leftTimeList[n], and
	/// this is how the countdown loops find the item for each timer.
	/// </summary>
	protected List<int[]>			iLTIndexArList = null;
	[HideInInspector]
	public List<LeftTimeData>		leftTimeList = null;
	/// <summary>
	/// Number of timers still above zero, recounted by DecreaseTime.
	/// </summary>
	protected int					iLeftTimeCount = 0;
	/// <summary>
	/// Guard against purchases. It is true from Awake until Start has built the items, and it is
	/// held true while BtnBuyShopPressed runs.
	/// </summary>
	protected bool					bLoading = true;

	/// <summary>
	/// Scroll metrics set in Awake: how many whole cells fit in the view, the height of one cell,
	/// and the leftover height below the last whole cell.
	/// </summary>
	protected int					iMaxCellCount = 1;
	protected float					fCellHeight = 100f;
	protected float					fSvOffset = 0f;
	/// <summary>
	/// -1 until the first tab is selected, so BtnSelectTabItem(0) in Awake always proceeds.
	/// </summary>
	protected int					iCurTab = -1;

	/// <summary>
	/// Parallel lists: entry i of each gives the tab and row of a gold row (item type 0), so
	/// ReInitGoldItem can recompute their amounts.
	/// </summary>
	protected List<int>				iGoldIndex1List = null;
	protected List<int>				iGoldIndex2List = null;

	/// <summary>
	/// Tab and row of the item type 9 / subtype 3 row, recorded in CreateItems and used for its
	/// price check and purchase. Both stay (0, 0) if no such row exists.
	/// </summary>
	protected int					iSauce3Index1 = 0;
	protected int					iSauce3Index2 = 0;

	[Header("Manager Component")]
	public CookMgr					cmpCookMgr = null;
	public SkillMgr					cmpSkillMgr = null;
	public KitchenMgr				cmpKitchenMgr = null;
	public ManageMgr				cmpManageMgr = null;
	public ContestStartMgr			cmpContestStartMgr = null;
	public PrestigeMgr				cmpPrestigeMgr = null;
	public ResMgr					cmpResMgr = null;
	public CustomMgr				cmpCustomMgr = null;
	public PetMgr					cmpPetMgr = null;
	public ConnectDBMgr				cmpConnectDBMgr = null;
	public AdsMgr					cmpAdsMgr = null;
	public IAPMgr					cmpIAPMgr = null;
	public UIGame					cmpUIGame = null;
	public UseTimeMgr				cmpUTMgr = null;
	public GetTouch					cmpGetTouch = null;

	//------------------------------------------------------------------------------------------------------------------

	protected void Awake()
	{
		bLoading = true;
		panelShop = svShop.GetComponent<UIPanel>();
		fCellHeight = prfShopItem.GetComponent<UISprite>().height;
		// Example: a 550-unit view with 100-unit cells gives fSvOffset 50 and iMaxCellCount 5,
		// because the cast truncates 5.5.
		fSvOffset = panelShop.GetViewSize().y % fCellHeight;
		iMaxCellCount = (int)(panelShop.GetViewSize().y / fCellHeight);
		v3ZeroPos = panelShop.transform.localPosition;

		// Only the outer array exists here. The lists are created in CreateItems, so
		// ReloadLanguage(true) and any item access must wait until Start has run.
		arShopItemList = new List<ShopItem>[Singleton<TCDataMgr>.Instance.shopDataWList.Count];
		iGoldIndex1List = new List<int>();
		iGoldIndex2List = new List<int>();
		iLTIndexArList = new List<int[]>();

		if (leftTimeList == null)
		{
			// Keeps a list that was assigned before Awake; otherwise it loads the saved timers the
			// same way DecreaseTime does.
			leftTimeList = cmpConnectDBMgr.GetLeftTimeData(3);
		}
		iLeftTimeCount = leftTimeList.Count;

		arTrfTblShop = new Transform[arTblShop.Length];
		for (int i = 0; i < arTblShop.Length; i++)
		{
			arTrfTblShop[i] = arTblShop[i].GetComponent<Transform>();
			// All tables start hidden, and BtnSelectTabItem(0) just below shows only the first
			// one.
			arTrfTblShop[i].gameObject.SetActive(false);
		}

		BtnSelectTabItem(0);

		// Start runs before the first frame, so by the first tick one second later the items and
		// iLTIndexArList exist.
		StartCoroutine(LoopShowEvent());
		// Passing false returns at once. The full text refresh happens only on a call with true.
		ReloadLanguage(false);
	}

	protected void Start()
	{
		// These are the same refreshes that CheckNonConsum and ShopBuyComplete make when those
		// packages change. They run here so owned packages take effect before the rows are built.
		cmpGetTouch.SetOctoTap();
		cmpPetMgr.SetPetBeen();
		Global.SetRmvInterstitial(cmpConnectDBMgr.GetNonConsumHave(25));

		CreateItems();
		// Runs after CreateItems. Purchases stay blocked until this call has returned.
		cmpIAPMgr.CheckNonConsum();
		bLoading = false;
	}

	/// <summary>
	/// When bdetail is true, rewrites every row's name and description in the current language. For
	/// upgrade rows (item type 8) it also rebuilds the effect text and, through SetUpgradeItemEfc,
	/// the level-based name and icon. It then refreshes the gold amounts. CreateItems must have run
	/// first, since this indexes arShopItemList directly.
	/// </summary>
	public void ReloadLanguage(bool bdetail)
	{
		if (!bdetail)
		{
			return;
		}

		for (int x = 0; x < Singleton<TCDataMgr>.Instance.shopDataWList.Count; x++)
		{
			for (int y = 0; y < Singleton<TCDataMgr>.Instance.shopDataWList[x].Count; y++)
			{

				arShopItemList[x][y].SetName(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.shopDataWList[x][y].Name));
				arShopItemList[x][y].ChangeLanguage();

				if (Singleton<TCDataMgr>.Instance.shopDataWList[x][y].ItemType.Equals(8))
				{
					int idx = Singleton<TCDataMgr>.Instance.shopDataWList[x][y].SubType - 1;
					bool blvp = Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].Level > 0;
					// At max only when a cap exists (MaxLevel > 0) and Level has reached it, e.g.
					// Level 5 of MaxLevel 5. A MaxLevel of 0 never counts as max.
					bool blvm = ((Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].MaxLevel > 0) && !(Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].Level < Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].MaxLevel)) ? true : false;
					string effectstr = string.Empty;

					switch (Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].EfcType)
					{
						case 0:
							if (blvp)
							{
								// Type 0 values are divided by ten and shown with a percent sign,
								// so a CurEfc of 150 shows as 15%.
								effectstr = string.Format("{0:#,0}%", (Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].CurEfc / 10));
							}
							else
							{
								effectstr = string.Format("{0:#,0}%", (Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].BaseEfc / 10));
							}
							break;
						case 1:
							if (blvp)
							{
								effectstr = string.Format("{0:#,0}", Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].CurEfc);
							}
							else
							{
								effectstr = string.Format("{0:#,0}", Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].BaseEfc);
							}
							break;
						default:
							break;
					}

					// Unlike CreateItems and ResetShopItemUpgrade, this keeps the current
					// add-effect text for a bought row below max.
					if (blvm)
					{
						arShopItemList[x][y].SetEffectAdd(LocalizationText.GetText("all_max"));
					}
					else if (!blvp)
					{
						arShopItemList[x][y].SetEffectAdd(LocalizationText.GetText("all_buyitem"));
					}

					if (Singleton<TCDataMgr>.Instance.shopDataWList[x][y].SubType.Equals(1))
					{
						// Subtype 1 descriptions take a second format argument, the raw AddEfc.
						arShopItemList[x][y].SetDesc(string.Format(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.shopDataWList[x][y].Desc), effectstr, Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].AddEfc));
					}
					else
					{
						arShopItemList[x][y].SetDesc(string.Format(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.shopDataWList[x][y].Desc), effectstr));
					}
					SetUpgradeItemEfc(x, y, idx, Singleton<TCDataMgr>.Instance.shopDataWList[x][y].SubType);
				}
				else
				{
					arShopItemList[x][y].SetDesc(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.shopDataWList[x][y].Desc));
				}
			}
		}

		ReInitGoldItem();
	}

	/// <summary>
	/// Instantiates one prfShopItem per data row, tab by tab, and fills in its data, price,
	/// description and buttons. It also records the side indexes used later: the timer pairing in
	/// iLTIndexArList and ilefttimeindex, the gold rows, and the subtype-3 row. Timed rows take
	/// leftTimeList entries in order, so leftTimeList must hold at least as many entries as there
	/// are BuyType 3 rows.
	/// </summary>
	protected void CreateItems()
	{
		for (int x = 0; x < Singleton<TCDataMgr>.Instance.shopDataWList.Count; x++)
		{
			arShopItemList[x] = new List<ShopItem>();
		}

		int i = 0;
		for (int x = 0; x < Singleton<TCDataMgr>.Instance.shopDataWList.Count; x++)
		{
			// Rows drag the scroll view only when the tab has more rows than fit. With 5 visible
			// cells, a 7-row tab is draggable and a 5-row tab is not.
			bool bdrag = iMaxCellCount < Singleton<TCDataMgr>.Instance.shopDataWList[x].Count;

			for (int y = 0; y < Singleton<TCDataMgr>.Instance.shopDataWList[x].Count; y++)
			{
				GameObject objItem = Instantiate(prfShopItem);
				objItem.transform.SetParent(arTrfTblShop[x]);
				objItem.transform.localScale = Vector3.one;
				objItem.transform.localPosition = Vector3.zero;
				arShopItemList[x].Add(objItem.GetComponent<ShopItem>());

				//--@ Set Data
				arShopItemList[x][y].index = Singleton<TCDataMgr>.Instance.shopDataWList[x][y].ID;
				arShopItemList[x][y].ishoptype = x;
				arShopItemList[x][y].ishopindex = y;
				arShopItemList[x][y].cmpShopMgr = this;
				arShopItemList[x][y].SetSound(asUseCash, asUseDia, asCommon);

				// Only the row with ID 23 shows an info button, and BtnItemInfoPressed checks the
				// same ID.
				if (Singleton<TCDataMgr>.Instance.shopDataWList[x][y].ID == 23)
				{
					arShopItemList[x][y].SetBtnInfo(true);
				}
				else
				{
					arShopItemList[x][y].SetBtnInfo(false);
				}

				// Upgrade subtype 1 gets a level-suffixed icon and name from SetUpgradeItemEfc
				// below, so the plain icon and name are skipped for it.
				if (!(Singleton<TCDataMgr>.Instance.shopDataWList[x][y].ItemType.Equals(8) && Singleton<TCDataMgr>.Instance.shopDataWList[x][y].SubType.Equals(1)))
				{
					arShopItemList[x][y].SetIcon(Singleton<TCDataMgr>.Instance.shopDataWList[x][y].Path);
					arShopItemList[x][y].SetName(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.shopDataWList[x][y].Name));
				}
				arShopItemList[x][y].ChangeLanguage();

				// Upgrade Item
				if (Singleton<TCDataMgr>.Instance.shopDataWList[x][y].ItemType.Equals(8))
				{
					int idx = Singleton<TCDataMgr>.Instance.shopDataWList[x][y].SubType - 1;
					bool blvp = Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].Level > 0;
					bool blvm = ((Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].MaxLevel > 0) && !(Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].Level < Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].MaxLevel)) ? true : false;
					string efcbasestr = string.Empty;
					string efcaddstr = string.Empty;
					
					switch (Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].EfcType)
					{
						case 0: //Press
							if (blvp)
							{
								efcbasestr = string.Format("{0:#,0}%", (Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].CurEfc / 10));
							}
							else
							{
								efcbasestr = string.Format("{0:#,0}%", (Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].BaseEfc / 10));
							}
							// The add text shows the per-level step, e.g. an AddEfc of 20 gives
							// +2% for type 0 and +20 for type 1.
							efcaddstr = string.Format("+{0:#,0}%", (Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].AddEfc / 10));
							break;
						case 1: //Count
							if (blvp)
							{
								efcbasestr = string.Format("{0:#,0}", Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].CurEfc);
							}
							else
							{
								efcbasestr = string.Format("{0:#,0}", Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].BaseEfc);
							}
							efcaddstr = string.Format("+{0:#,0}", Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].AddEfc);
							break;
						default:
							break;
					}

					// Button text priority: max beats not-yet-bought, and only a bought row below
					// max shows the per-level gain.
					if (blvm)
					{
						arShopItemList[x][y].SetEffectAdd(LocalizationText.GetText("all_max"));
					}
					else if (!blvp)
					{
						arShopItemList[x][y].SetEffectAdd(LocalizationText.GetText("all_buyitem"));
					}
					else
					{
						arShopItemList[x][y].SetEffectAdd(efcaddstr);
					}

					//--@ Set Desc Value
					if (Singleton<TCDataMgr>.Instance.shopDataWList[x][y].SubType.Equals(1))
					{
						//--@ Platinum
						arShopItemList[x][y].SetDesc(string.Format(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.shopDataWList[x][y].Desc), efcbasestr, Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].AddEfc));
					}
					else
					{
						//--@ Professional Manual / Rent Discount
						arShopItemList[x][y].SetDesc(string.Format(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.shopDataWList[x][y].Desc), efcbasestr));
					}

					//--@ Upgrade Price Set
					if (Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].Level > 0)
					{
						arShopItemList[x][y].SetPrice(Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].CurPrice);
					}
					else
					{
						arShopItemList[x][y].SetPrice(Singleton<TCDataMgr>.Instance.shopDataWList[x][y].BuyPrice);
					}

					arShopItemList[x][y].SetBtnHideAvailable(!Singleton<TCDataMgr>.Instance.shopDataWList[x][y].SubType.Equals(1), Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].Level);

					//--@ Check Available
					arShopItemList[x][y].SetBtnAvailable(Singleton<TCDataMgr>.Instance.shopDataWList[x][y].BuyType, Singleton<TCDataMgr>.Instance.shopDataWList[x][y].BuyMulti,
						Singleton<TCDataMgr>.Instance.shopDataWList[x][y].BuyCount, Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].Level, Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].MaxLevel);
					arShopItemList[x][y].SetLevel(Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].Level, !Singleton<TCDataMgr>.Instance.shopDataWList[x][y].SubType.Equals(1));

					SetUpgradeItemEfc(x, y, idx, Singleton<TCDataMgr>.Instance.shopDataWList[x][y].SubType);
				}
				else
				{
					// This row's price is always the data BuyPrice. Its indices are kept for
					// BtnBuyShopPressed and BuyShopSauce3.
					if (Singleton<TCDataMgr>.Instance.shopDataWList[x][y].ItemType.Equals(9) && Singleton<TCDataMgr>.Instance.shopDataWList[x][y].SubType.Equals(3))
					{
						iSauce3Index1 = x;
						iSauce3Index2 = y;
						arShopItemList[x][y].SetPrice(Singleton<TCDataMgr>.Instance.shopDataWList[x][y].BuyPrice);
					}
					else
					{
						// Rows with a store SKU show the store's price string when IAPMgr returns
						// one. They fall back to the data BuyPrice when it returns null or empty.
						if (Singleton<TCDataMgr>.Instance.shopDataWList[x][y].ItemSKU != null && Singleton<TCDataMgr>.Instance.shopDataWList[x][y].ItemSKU.Length > 0)
						{
							string itempricestr = cmpIAPMgr.GetProductPrice(Singleton<TCDataMgr>.Instance.shopDataWList[x][y].ItemSKU);
							if (itempricestr != null && itempricestr.Length > 0)
							{
								arShopItemList[x][y].SetPrice(itempricestr);
							}
							else
							{
								arShopItemList[x][y].SetPrice(Singleton<TCDataMgr>.Instance.shopDataWList[x][y].BuyPrice);
							}
						}
						else
						{
							arShopItemList[x][y].SetPrice(Singleton<TCDataMgr>.Instance.shopDataWList[x][y].BuyPrice);
						}
					}
					if (Singleton<TCDataMgr>.Instance.shopDataWList[x][y].ItemType.Equals(0))
					{
						ScottGarland.BigInteger itemcount = 0;
						if (Singleton<TCDataMgr>.Instance.shopDataWList[x][y].BuyType == ST_Ruby)
						{
							// Gold amount: GetReward(false) times 90 for diamond rows or times 30
							// for timed rows, plus GetTotalBonusByRate of ItemCount/10 (e.g. 15
							// gives 1.5, plus 0.00001), all scaled by GetTotalPercent. Other buy
							// types show 0. ReInitGoldItem, ShopAdsComplete and ShopBuyComplete
							// repeat this formula, so a change must be made in all of them.
							itemcount = ScottGarland.BigInteger.MultiplyFloat((Singleton<CRewardMgr>.Instance.GetReward(false) * 90) + cmpManageMgr.GetTotalBonusByRate((Singleton<TCDataMgr>.Instance.shopDataWList[x][y].ItemCount / 10.0f) + 0.00001f), Singleton<TGoldMgr>.Instance.GetTotalPercent());
						}
						else if (Singleton<TCDataMgr>.Instance.shopDataWList[x][y].BuyType == 3)
						{
							itemcount = ScottGarland.BigInteger.MultiplyFloat((Singleton<CRewardMgr>.Instance.GetReward(false) * 30) + cmpManageMgr.GetTotalBonusByRate((Singleton<TCDataMgr>.Instance.shopDataWList[x][y].ItemCount / 10.0f) + 0.00001f), Singleton<TGoldMgr>.Instance.GetTotalPercent());
						}
						arShopItemList[x][y].SetDesc(string.Format(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.shopDataWList[x][y].Desc), itemcount.ToStringFormat()));
					}
					else
					{
						arShopItemList[x][y].SetDesc(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.shopDataWList[x][y].Desc));
					}
					arShopItemList[x][y].SetBtnHideAvailable(false, 0);

					//--@ Check Available
					arShopItemList[x][y].SetBtnAvailable(Singleton<TCDataMgr>.Instance.shopDataWList[x][y].BuyType, Singleton<TCDataMgr>.Instance.shopDataWList[x][y].BuyMulti,
						Singleton<TCDataMgr>.Instance.shopDataWList[x][y].BuyCount, 0, 0);
					arShopItemList[x][y].SetLevel(0, false);
				}

				//--@ Timer Init
				if (Singleton<TCDataMgr>.Instance.shopDataWList[x][y].BuyType.Equals(3))
				{
					GameObject objLeftTime = new GameObject();
					objLeftTime.transform.SetParent(this.gameObject.transform);
					objLeftTime.transform.localPosition = Vector3.zero;
					objLeftTime.transform.localScale = Vector3.one;

					// This pair's position in iLTIndexArList equals i, the same index stored in
					// ilefttimeindex, which keeps the three in step.
					int[] iarindex = { x, y };
					iLTIndexArList.Add(iarindex);

					// Expired or negative saved times are clamped to 0 and shown as ready. For
					// diamond rows (item type 1), the diamond buttons in the resource, custom and
					// kitchen managers are enabled.
					if (leftTimeList[i].LeftTime <= 0)
					{
						leftTimeList[i].LeftTime = 0;
						arShopItemList[x][y].SetBuyTime(0, 0);
						if (Singleton<TCDataMgr>.Instance.shopDataWList[x][y].ItemType.Equals(1))
						{
							cmpResMgr.SetDiaBtn(true);
							cmpCustomMgr.SetDiaBtn(true);
							cmpKitchenMgr.SetDiaBtn(true);
						}
					}
					else
					{
						// E.g. 125 seconds left shows as 2:05 (min 2, sec 5). For item type 1 the
						// same time is copied onto the other managers' diamond buttons.
						int min = (leftTimeList[i].LeftTime / 60);
						int sec = (leftTimeList[i].LeftTime % 60);
						arShopItemList[x][y].SetBuyTime(min, sec);
						if (Singleton<TCDataMgr>.Instance.shopDataWList[x][y].ItemType.Equals(1))
						{
							cmpResMgr.SetDiaBtn(false);
							cmpResMgr.SetDiaTime(min, sec);
							cmpCustomMgr.SetDiaBtn(false);
							cmpCustomMgr.SetDiaTime(min, sec);
							cmpKitchenMgr.SetDiaBtn(false);
							cmpKitchenMgr.SetDiaTime(min, sec);
						}
					}
					arShopItemList[x][y].ilefttimeindex = i++;
				}

				if (Singleton<TCDataMgr>.Instance.shopDataWList[x][y].ItemType.Equals(0))
				{
					iGoldIndex1List.Add(x);
					iGoldIndex2List.Add(y);
				}

				arShopItemList[x][y].SetDraggable(bdrag);
			}
			// Asks the UITable to lay out the new children.
			arTblShop[x].repositionNow = true;
		}
	}

	/// <summary>
	/// Refreshes the store price labels of ST_Etc rows that have a SKU. A null or empty store price
	/// leaves the current label. It returns quietly before CreateItems has created the lists.
	/// </summary>
	public void ReInitCashPrice()
	{
        if (arShopItemList == null || arShopItemList[0] == null)
        {
            return;
        }

		for (int x = 0; x < Singleton<TCDataMgr>.Instance.shopDataWList.Count; x++)
		{
			for (int y = 0; y < Singleton<TCDataMgr>.Instance.shopDataWList[x].Count; y++)
			{
				if (Singleton<TCDataMgr>.Instance.shopDataWList[x][y].BuyType != ST_Etc)
				{
					continue;
				}

				if (Singleton<TCDataMgr>.Instance.shopDataWList[x][y].ItemSKU != null && Singleton<TCDataMgr>.Instance.shopDataWList[x][y].ItemSKU.Length > 0)
				{
					string itempricestr = cmpIAPMgr.GetProductPrice(Singleton<TCDataMgr>.Instance.shopDataWList[x][y].ItemSKU);
					if (itempricestr != null && itempricestr.Length > 0)
					{
						arShopItemList[x][y].SetPrice(itempricestr);
					}
				}
			}
		}
	}

	/// <summary>
	/// Recomputes each gold row's description with the current reward and bonus values, using the
	/// same formula as CreateItems. The two index lists are read in step.
	/// </summary>
	public void ReInitGoldItem()
	{
		if (iGoldIndex1List == null)
		{
			return;
		}

		for (int i = 0; i < iGoldIndex1List.Count; i++)
		{
			ScottGarland.BigInteger itemcount = 0;
			if (Singleton<TCDataMgr>.Instance.shopDataWList[iGoldIndex1List[i]][iGoldIndex2List[i]].BuyType == ST_Ruby)
			{
				itemcount = ScottGarland.BigInteger.MultiplyFloat((Singleton<CRewardMgr>.Instance.GetReward(false) * 90) + cmpManageMgr.GetTotalBonusByRate((Singleton<TCDataMgr>.Instance.shopDataWList[iGoldIndex1List[i]][iGoldIndex2List[i]].ItemCount / 10.0f) + 0.00001f), Singleton<TGoldMgr>.Instance.GetTotalPercent());
			}
			else if (Singleton<TCDataMgr>.Instance.shopDataWList[iGoldIndex1List[i]][iGoldIndex2List[i]].BuyType == 3)
			{
				itemcount = ScottGarland.BigInteger.MultiplyFloat((Singleton<CRewardMgr>.Instance.GetReward(false) * 30) + cmpManageMgr.GetTotalBonusByRate((Singleton<TCDataMgr>.Instance.shopDataWList[iGoldIndex1List[i]][iGoldIndex2List[i]].ItemCount / 10.0f) + 0.00001f), Singleton<TGoldMgr>.Instance.GetTotalPercent());
			}
			arShopItemList[iGoldIndex1List[i]][iGoldIndex2List[i]].SetDesc(string.Format(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.shopDataWList[iGoldIndex1List[i]][iGoldIndex2List[i]].Desc), itemcount.ToStringFormat()));
		}
	}

	/// <summary>
	/// Subtracts a block of elapsed seconds from every saved timer and clamps expired ones to 0. It
	/// then updates the Shop menu badge and redraws each timer's row and the linked diamond
	/// buttons. It also works before CreateItems: iLTIndexArList is then empty and the redraw loop
	/// skips every entry.
	/// </summary>
	public void DecreaseTime(long totalsec)
	{
		// Clamps to int.MaxValue so the cast cannot wrap. E.g. 3,000,000,000 seconds becomes
		// 2,147,483,647, which zeroes any timer.
		int sec = (totalsec < int.MaxValue) ? (int)totalsec : int.MaxValue;

		if (leftTimeList == null)
		{
			leftTimeList = cmpConnectDBMgr.GetLeftTimeData(3);
		}

		// The count starts at all timers and drops by one for each that reaches 0. E.g. 4 timers
		// with 3 expired leaves 1, and 1 < 3 turns the badge on.
		iLeftTimeCount = leftTimeList.Count;
		for (int i = 0; i < leftTimeList.Count; i++)
		{
			leftTimeList[i].LeftTime -= sec;
			if (leftTimeList[i].LeftTime <= 0)
			{
				leftTimeList[i].LeftTime = 0;
				iLeftTimeCount--;
			}
		}

		// The Shop badge is shown when fewer than Count - 1 timers are still running, which means at
		// least two are ready.
		cmpUIGame.SetMenuBadge(Global.ePANEL.Shop, iLeftTimeCount < (leftTimeList.Count - 1));

		if (iLTIndexArList == null)
		{
			return;
		}

		for (int i = 0; i < leftTimeList.Count; i++)
		{
			// Timers without a matching row pair are skipped.
			if (i >= iLTIndexArList.Count)
			{
				continue;
			}

			if (leftTimeList[i].LeftTime <= 0)
			{
				leftTimeList[i].LeftTime = 0;
				arShopItemList[iLTIndexArList[i][0]][iLTIndexArList[i][1]].SetBuyTime(0, 0);
				if (Singleton<TCDataMgr>.Instance.shopDataWList[iLTIndexArList[i][0]][iLTIndexArList[i][1]].ItemType.Equals(1))
				{
					cmpResMgr.SetDiaBtn(true);
					cmpCustomMgr.SetDiaBtn(true);
					cmpKitchenMgr.SetDiaBtn(true);
				}
			}
			else
			{
				int min = (leftTimeList[i].LeftTime / 60);
				int sec2 = (leftTimeList[i].LeftTime % 60);
				arShopItemList[iLTIndexArList[i][0]][iLTIndexArList[i][1]].SetBuyTime(min, sec2);
				if (Singleton<TCDataMgr>.Instance.shopDataWList[iLTIndexArList[i][0]][iLTIndexArList[i][1]].ItemType.Equals(1))
				{
					cmpResMgr.SetDiaBtn(false);
					cmpResMgr.SetDiaTime(min, sec2);
					cmpCustomMgr.SetDiaBtn(false);
					cmpCustomMgr.SetDiaTime(min, sec2);
					cmpKitchenMgr.SetDiaBtn(false);
					cmpKitchenMgr.SetDiaTime(min, sec2);
				}
			}
		}
	}

	public void SaveBuyTime()
	{
		cmpConnectDBMgr.UpdateLeftTimeData(leftTimeList);
	}

	/// <summary>
	/// Ticks every running timer down by one second, forever. It refreshes the timer's row and, for
	/// diamond rows, the other managers' countdowns. When a timer reaches 0 it enables the diamond
	/// buttons and lights the Shop badge. Timers already at 0 are skipped, so a stopped timer stays
	/// idle until ShopAdsComplete sets it again.
	/// </summary>
	protected IEnumerator LoopShowEvent()
	{
		while (true)
		{
			yield return new WaitForSeconds(1);
			for (int i = 0; i < leftTimeList.Count; i++)
			{
				if (leftTimeList[i].LeftTime <= 0)
				{
					continue;
				}

				// Entry i maps to its row through iLTIndexArList[i], so both lists must stay in
				// the same order.
				int x = iLTIndexArList[i][0];
				int y = iLTIndexArList[i][1];

				leftTimeList[i].LeftTime -= 1;

				if (leftTimeList[i].LeftTime <= 0)
				{
					leftTimeList[i].LeftTime = 0;
					arShopItemList[x][y].SetBuyTime(0, 0);
					if (Singleton<TCDataMgr>.Instance.shopDataWList[x][y].ItemType.Equals(1))
					{
						cmpResMgr.SetDiaBtn(true);
						cmpCustomMgr.SetDiaBtn(true);
						cmpKitchenMgr.SetDiaBtn(true);
					}
					cmpUIGame.SetMenuBadge(Global.ePANEL.Shop, true);
				}
				else
				{
					int min = (leftTimeList[i].LeftTime / 60);
					int sec = (leftTimeList[i].LeftTime % 60);
					arShopItemList[x][y].SetBuyTime(min, sec);
					if (Singleton<TCDataMgr>.Instance.shopDataWList[x][y].ItemType.Equals(1))
					{
						cmpResMgr.SetDiaTime(min, sec);
						cmpCustomMgr.SetDiaTime(min, sec);
						cmpKitchenMgr.SetDiaTime(min, sec);
					}
				}
			}
		}
	}

	/// <summary>
	/// Entry point for a row's buy button. It rejects calls while loading or for a row past the
	/// tab's end, then handles three item-type-9 cases that have preconditions. Otherwise it
	/// dispatches on BuyType: ST_Ruby charges diamonds at once, ST_Etc opens a store confirmation,
	/// and BuyType 3 starts a reward ad. Finally it scrolls so the pressed row is fully visible.
	/// </summary>
	public void BtnBuyShopPressed(int ishoptype, int ishopindex)
	{
		if (bLoading) { return; }
		if (ishopindex >= Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype].Count) { return; }

		// Blocks a second press until this call returns.
		bLoading = true;

		int itemtype = Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].ItemType;
		int subtype = Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].SubType;
		if (itemtype.Equals(9) && subtype.Equals(3))
		{
			// The subtype-3 purchase needs some UsePrestige to return and enough diamonds. Here it
			// only opens a confirmation; BuyShopSauce3 does the charge and completion.
			if (TCDataMgr.playData.UsePrestige.IsZero)
			{
				cmpUIGame.OpenPanelMessage(LocalizationText.GetText("all_needuseprs"));
			}
			else
			{
				// Adding 0.1 before truncating turns a price such as 499.95 into 500. A diaremain
				// above 0 means the player is short, e.g. a price of 500 with 420 owned gives 80.
				long diaremain = (long)(Singleton<TCDataMgr>.Instance.shopDataWList[iSauce3Index1][iSauce3Index2].BuyPrice + 0.1f) - (long)TCDataMgr.playData.GameDiamond;
				if (diaremain > 0)
				{
					cmpUIGame.OpenDiaBuyPanel();
				}
				else
				{
					cmpUIGame.OpenPanelSauce3Confirm();
				}
			}
		}
		else if (itemtype.Equals(9) && subtype.Equals(2) && cmpSkillMgr.GetReuseSkillCount() <= 0)
		{
			cmpUIGame.OpenPanelMessage(LocalizationText.GetText("all_needreuseskill"));
		}
		else if (itemtype.Equals(9) && subtype.Equals(4) && TCDataMgr.subData.ContestInvitationMax >= 5)
		{
			cmpUIGame.OpenPanelMessage(LocalizationText.GetText("all_invitationmax"));
		}
		else
		{
			switch (Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].BuyType)
			{
				case ST_Ruby: //--@ Diamond
					ulong costdiamond = 0;
					// Upgrade rows cost CurPrice once bought at least once, and the base BuyPrice
					// before that.
					if (itemtype.Equals(8))
					{
						//--@Upg
						if (Singleton<TCDataMgr>.Instance.shopUpgradeDataList[subtype - 1].Level > 0)
						{
							//--@ Cur
							costdiamond = (ulong)Singleton<TCDataMgr>.Instance.shopUpgradeDataList[subtype - 1].CurPrice;
						}
						else
						{
							//--@ Base
							costdiamond = (ulong)(Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].BuyPrice + 0.5f);
						}
					}
					else
					{
						// Adding 0.5 rounds the float price to the nearest whole diamond, e.g.
						// 99.6 becomes 100.
						costdiamond = (ulong)(Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].BuyPrice + 0.5f);
					}

					long diaremain = (long)costdiamond - (long)TCDataMgr.playData.GameDiamond;
					if (diaremain > 0)
					{
						cmpUIGame.OpenDiaBuyPanel();
					}
					else
					{
						// Diamonds are deducted before ShopBuyComplete grants the item, and play
						// data is saved after it.
						Singleton<GameMoneyMgr>.Instance.SubDiamond(costdiamond);
						cmpUIGame.SetGameDiamond();
						AnalyticsMgr.EventUseDia(Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].Name, (int)costdiamond);
						ShopBuyComplete(ishoptype, ishopindex);
						cmpConnectDBMgr.UpdatePlayData(TCDataMgr.playData);
					}
					break;
				case ST_Etc:
					// Without a SKU, itempricestr stays null and the message gets no price. With a
					// SKU but no store price, it falls back to BuyPrice in dollars, e.g. 4.99
					// shows as $4.99.
					string itempricestr = null;
					if (Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].ItemSKU != null && Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].ItemSKU.Length > 0)
					{
						itempricestr = cmpIAPMgr.GetProductPrice(Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].ItemSKU);
						if (itempricestr == null || itempricestr.Length < 1)
						{
							itempricestr = string.Format("${0:#,0.00}", Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].BuyPrice);
						}
					}
					string conmsg = string.Format(LocalizationText.GetText("msg_inappconf"), LocalizationText.GetText(Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].Name), itempricestr);
					cmpUIGame.OpenPanelCashConfirm(Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].ItemSKU, ishoptype, ishopindex, 5, conmsg);
					break;
				case 3: //--@ Timer
					// BuyMulti is the cooldown in seconds, so 300 shows 5:00 on the row right
					// away. Only the display changes here: leftTimeList is set in ShopAdsComplete,
					// and ShopBuyFail puts the row back to 0.
					int min = Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].BuyMulti / 60;
					int sec = Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].BuyMulti % 60;
					arShopItemList[ishoptype][ishopindex].SetBuyTime(min, sec);
					switch (itemtype)
					{
						case 0: //--@ Gold
							cmpAdsMgr.ShowRewardAds(AdsMgr.ADS_TYPE_SHOP, "shop_gold", ishoptype, ishopindex, string.Empty);
							break;
						case 1: //--@ Diamond
							cmpAdsMgr.ShowRewardAds(AdsMgr.ADS_TYPE_SHOP, "shop_dia", ishoptype, ishopindex, string.Empty);
							break;
						case 5: //--@ Booster
							cmpAdsMgr.ShowRewardAds(AdsMgr.ADS_TYPE_SHOP, "shop_boost", ishoptype, ishopindex, string.Empty);
							break;
						default:
							cmpAdsMgr.ShowRewardAds(AdsMgr.ADS_TYPE_SHOP, "shop_etc", ishoptype, ishopindex, string.Empty);
							break;
					}
					break;
				default:
					break;
			}
		}

		// Example with row 7, 5 visible cells, 100-unit cells and a 50 offset: fsvmin =
		// (7-5+1)*-100+50 = -250 and fsvmax = -700. A clip offset of 0 is above fsvmin, so the
		// view moves by 250 to bring row 7 to the bottom edge. An offset below -700 moves back so
		// the row sits at the top.
		float fsvmin = ((ishopindex - iMaxCellCount + 1) * (fCellHeight * -1)) + fSvOffset;
		float fsvcur = panelShop.clipOffset.y;
		float fsvmax = (ishopindex * fCellHeight) * -1;
		if (fsvcur > fsvmin)
		{
			svShop.MoveRelative(new Vector3(0, fsvcur - fsvmin, 0));
		}
		else if (fsvcur < fsvmax)
		{
			svShop.MoveRelative(new Vector3(0, fsvcur - fsvmax, 0));
		}
		bLoading = false;
	}

	/// <summary>
	/// Charges the subtype-3 row's price, rounded the same way as its check in BtnBuyShopPressed,
	/// and completes the purchase with the stored indices. It does not check the balance itself.
	/// </summary>
	public void BuyShopSauce3()
	{
		ulong costdiamond = (ulong)(Singleton<TCDataMgr>.Instance.shopDataWList[iSauce3Index1][iSauce3Index2].BuyPrice + 0.1f);
		Singleton<GameMoneyMgr>.Instance.SubDiamond(costdiamond);
		cmpUIGame.SetGameDiamond();
		AnalyticsMgr.EventUseDia(Singleton<TCDataMgr>.Instance.shopDataWList[iSauce3Index1][iSauce3Index2].Name, (int)costdiamond);
		ShopBuyComplete(iSauce3Index1, iSauce3Index2);
		cmpConnectDBMgr.UpdatePlayData(TCDataMgr.playData);
	}

	/// <summary>
	/// Undoes the countdown that BtnBuyShopPressed displays for a timed row. It clears the row's
	/// timer, shows it as ready and re-enables the diamond buttons for item type 1. Other buy types
	/// are ignored.
	/// </summary>
	public void ShopBuyFail(int ishoptype, int ishopindex)
	{
		if (Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].BuyType.Equals(3))
		{
			int i = arShopItemList[ishoptype][ishopindex].ilefttimeindex;

			//--@ Reset Left Time
			leftTimeList[i].LeftTime = 0;

			arShopItemList[ishoptype][ishopindex].SetBuyTime(0, 0);

			if (Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].ItemType.Equals(1))
			{
				cmpResMgr.SetDiaBtn(true);
				cmpCustomMgr.SetDiaBtn(true);
				cmpKitchenMgr.SetDiaBtn(true);
			}
		}
	}

	/// <summary>
	/// Starts the row's real cooldown from BuyMulti, then builds the reward text and type for the
	/// ad-reward panel. Item type 0 gets the computed gold amount. Diamonds get the formatted
	/// ItemCount, which also restarts the linked countdowns. Item type 5 gets the localized
	/// description. Other types pass efctype -1 and an empty value.
	/// </summary>
	public void ShopAdsComplete(int ishoptype, int ishopindex)
	{
		string efcvalue = string.Empty;
		int efctype = -1;

		int i = arShopItemList[ishoptype][ishopindex].ilefttimeindex;
		leftTimeList[i].LeftTime = Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].BuyMulti;

		int min = (leftTimeList[i].LeftTime / 60);
		int sec = (leftTimeList[i].LeftTime % 60);
		arShopItemList[ishoptype][ishopindex].SetBuyTime(min, sec);

		switch (Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].ItemType)
		{
			case 0:
				efctype = 0;
				efcvalue = "0";
				if (Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].BuyType == ST_Ruby)
				{
					efcvalue = ScottGarland.BigInteger.MultiplyFloat((Singleton<CRewardMgr>.Instance.GetReward(false) * 90) + cmpManageMgr.GetTotalBonusByRate((Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].ItemCount / 10.0f) + 0.00001f), Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat();
				}
				else if (Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].BuyType == 3)
				{
					efcvalue = ScottGarland.BigInteger.MultiplyFloat((Singleton<CRewardMgr>.Instance.GetReward(false) * 30) + cmpManageMgr.GetTotalBonusByRate((Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].ItemCount / 10.0f) + 0.00001f), Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat();
				}
				break;
			case 1:
				efctype = 1;
				efcvalue = string.Format("{0:#,0}", Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].ItemCount);
				cmpResMgr.SetDiaBtn(false);
				cmpResMgr.SetDiaTime(min, sec);

				cmpCustomMgr.SetDiaBtn(false);
				cmpCustomMgr.SetDiaTime(min, sec);

				cmpKitchenMgr.SetDiaBtn(false);
				cmpKitchenMgr.SetDiaTime(min, sec);
				break;
			case 5:
				efctype = 5;
				efcvalue = LocalizationText.GetText(Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].Desc);
				break;
			default:
				break;
		}

		//--@ Show Ads Panel
		cmpUIGame.OpenPanelAdsRew(AdsMgr.ADS_TYPE_SHOP, efcvalue, efctype, ishoptype, ishopindex,
			Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].SubType);
	}

	/// <summary>
	/// Finishes a successful purchase: it counts and saves the buy, grants the item by ItemType,
	/// refreshes the row and plays its buy effect, then shows a toast. It does not charge the
	/// player; BtnBuyShopPressed and BuyShopSauce3 deduct diamonds before calling it.
	/// </summary>
	public void ShopBuyComplete(int ishoptype, int ishopindex)
	{
		// BuyCount stops at int.MaxValue instead of wrapping. At the cap it is neither increased
		// nor saved again.
		if (Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].BuyCount < int.MaxValue)
		{
			Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].BuyCount += 1;
			cmpConnectDBMgr.UpdateShopData(Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].ID, Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].BuyCount);
		}

		int idx = 0;
		switch (Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].ItemType)
		{
			case 0:
				ScottGarland.BigInteger itemcount = 0;
				if (Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].BuyType == ST_Ruby)
				{
					itemcount = ScottGarland.BigInteger.MultiplyFloat((Singleton<CRewardMgr>.Instance.GetReward(false) * 90) + cmpManageMgr.GetTotalBonusByRate((Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].ItemCount / 10.0f) + 0.00001f), Singleton<TGoldMgr>.Instance.GetTotalPercent());
				}
				else if (Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].BuyType == 3)
				{
					itemcount = ScottGarland.BigInteger.MultiplyFloat((Singleton<CRewardMgr>.Instance.GetReward(false) * 30) + cmpManageMgr.GetTotalBonusByRate((Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].ItemCount / 10.0f) + 0.00001f), Singleton<TGoldMgr>.Instance.GetTotalPercent());
				}
				// Buy types other than ST_Ruby and 3 grant a gold amount of 0.
				Singleton<GameMoneyMgr>.Instance.AddMoney(itemcount);
				cmpUIGame.SetGameMoney();
				break;
			case 1:
				// Plays a diamond gain effect, then adds ItemCount diamonds. The third argument is
				// ItemCount/10 in integer division, e.g. 55 gives 5.
				cmpUIGame.SetIncDiamond(getDiaEfc.PlayDiaEffect(), 10, (ulong)Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].ItemCount / 10);
				Singleton<GameMoneyMgr>.Instance.AddDiamond((ulong)Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].ItemCount);
				break;
			case 5: //--@ Beenie
				cmpUTMgr.SetBoostTime(Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].SubType, Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].ItemCount, false);
				asGetBooster.Play();
				break;
			case 7: //--@ Package
				switch (Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].SubType)
				{
					case 1: //--@ 하모사우루스
						Singleton<GameMoneyMgr>.Instance.AddDiamond((ulong)Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].ItemCount);
						cmpUIGame.SetGameDiamond();
						cmpGetTouch.SetOctoTap();
						break;
					case 2: //--@ 비니사우루스
						Singleton<GameMoneyMgr>.Instance.AddDiamond((ulong)Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].ItemCount);
						cmpUIGame.SetGameDiamond();
						cmpPetMgr.SetPetBeen();
						break;
					case 3: //--@ Time
						cmpUTMgr.SetBoostTime(1, Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].ItemCount, false);
						cmpUTMgr.SetBoostTime(2, Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].ItemCount, false);
						cmpUTMgr.SetBoostTime(3, Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].ItemCount, false);
						asGetBooster.Play();
						break;
					case 4: //--@ No Ads
						Singleton<GameMoneyMgr>.Instance.AddDiamond((ulong)Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].ItemCount);
						cmpUIGame.SetGameDiamond();
						Global.SetRmvInterstitial(true);
						break;
					default:
						break;
				}
				break;
			case 8: //--@ Upgrade Item
				{
					idx = Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].SubType - 1;
					Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].Level += 1;
					// Level-based effect: with BaseEfc 100, AddEfc 20 and a new Level of 3, CurEfc
					// = 100 + 2*20 = 140. The price for the next level grows by AddPrice with each
					// purchase.
					Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].CurEfc = Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].BaseEfc + (Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].Level - 1) * Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].AddEfc;
					Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].CurPrice += Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].AddPrice;
					arShopItemList[ishoptype][ishopindex].SetLevel(Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].Level, !Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].SubType.Equals(1));

					cmpConnectDBMgr.UpdateShopUpgradeData(Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].ID, Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].Level);

					SetUpgradeItemEfc(ishoptype, ishopindex, idx, Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].SubType);
					Singleton<TCDataMgr>.Instance.CheckCard(15);
				}
				break;
			case 9: //--@ Immediatly
				switch (Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].SubType)
				{
					case 1: //--@ Have to complete cooking
						cmpCookMgr.FinishCookRewardGet();
						break;
					case 2: //--@ Have to reset reusable skill count
						cmpSkillMgr.ResetReuseSkill();
						break;
					case 3:
						// Returns all spent prestige: the prestige data and items are reset,
						// UsePrestige is added back to the prestige balance and then zeroed, and
						// play data is saved.
						Singleton<TCDataMgr>.Instance.ResetPrestigeData();
						cmpPrestigeMgr.ResetItems();

						Singleton<GameMoneyMgr>.Instance.AddPrestige(TCDataMgr.playData.UsePrestige);
						cmpUIGame.SetGamePrestige();
						TCDataMgr.playData.UsePrestige = 0;

						cmpConnectDBMgr.UpdatePlayData(TCDataMgr.playData);
						break;
					case 4:
						// Both counts rise together, and only while the cap of 5 has not been
						// reached.
						if (TCDataMgr.subData.ContestInvitationMax < 5)
						{
							TCDataMgr.subData.ContestInvitationMax += 1;
							TCDataMgr.subData.ContestInvitation += 1;
							cmpConnectDBMgr.UpdateSubData(TCDataMgr.subData);
							cmpContestStartMgr.SetInvitationInfo();
						}
						break;
					default:
						break;
				}
				break;
			default:
				break;
		}

		// Upgrade rows get the full text and price refresh. Other rows refresh their buttons only
		// when BuyMulti is nonzero.
		if (Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].ItemType.Equals(8))
		{
			ResetShopItemUpgrade(ishoptype, ishopindex);
		}
		else if(!Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].BuyMulti.Equals(0))
		{
			ResetShopItem(ishoptype, ishopindex);
		}
		arShopItemList[ishoptype][ishopindex].ShowBuyEfc();

		//--@ Send Message Buy Item
		cmpUIGame.OpenToastMsg(string.Format(LocalizationText.GetText("msg_buy"),
			LocalizationText.GetText(Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].Name)), false);
	}

	/// <summary>
	/// Brings a store-owned package in line with the ownership state bbuy. Each handled ID has a
	/// fixed row in tab 0. When the saved flag already equals bbuy nothing happens, so repeated
	/// calls have no effect. Otherwise the row's BuyCount is set to 1 or 0, its ItemCount diamonds
	/// are added or taken back, the flag is saved, and the package's dependents and row are
	/// refreshed. Unknown IDs are ignored.
	/// </summary>
	public void CheckNonConsum(int iid, bool bbuy)
	{
		bool breset = false;

		switch (iid)
		{
			case 3: //--@ shop_package_hd => HAS TO KEEP THE SAME
				breset = cmpConnectDBMgr.GetNonConsumHave(3);
				if (!breset.Equals(bbuy))
				{
					if (bbuy)
					{
						// Fixed rows in tab 0: ID 3 is row 0, ID 23 is row 1, ID 21 is row 2, ID
						// 22 is row 3 and ID 25 is row 4. The table data must keep that order.
						Singleton<TCDataMgr>.Instance.shopDataWList[0][0].BuyCount = 1;
						Singleton<GameMoneyMgr>.Instance.AddDiamond((ulong)Singleton<TCDataMgr>.Instance.shopDataWList[0][0].ItemCount);
					}
					else
					{
						Singleton<TCDataMgr>.Instance.shopDataWList[0][0].BuyCount = 0;
						Singleton<GameMoneyMgr>.Instance.SubDiamond((ulong)Singleton<TCDataMgr>.Instance.shopDataWList[0][0].ItemCount);
					}
					cmpConnectDBMgr.SetNonConsumHave(3, bbuy);
					cmpUIGame.SetGameDiamond();
					cmpGetTouch.SetOctoTap();
					ResetShopItem(0, 0);
				}
				break;
			case 21: //--@ shop_package_gsd => HAS TO KEEP THE SAME
				breset = cmpConnectDBMgr.GetNonConsumHave(21);
				if (!breset.Equals(bbuy))
				{
					if (bbuy)
					{
						Singleton<TCDataMgr>.Instance.shopDataWList[0][2].BuyCount = 1;
						Singleton<GameMoneyMgr>.Instance.AddDiamond((ulong)Singleton<TCDataMgr>.Instance.shopDataWList[0][2].ItemCount);
					}
					else
					{
						Singleton<TCDataMgr>.Instance.shopDataWList[0][2].BuyCount = 0;
						Singleton<GameMoneyMgr>.Instance.SubDiamond((ulong)Singleton<TCDataMgr>.Instance.shopDataWList[0][2].ItemCount);
					}
					cmpConnectDBMgr.SetNonConsumHave(21, bbuy);
					cmpUIGame.SetGameDiamond();
					ResetShopItem(0, 2);
				}
				break;
			case 22: //--@ shop_package_sundaebox => HAS TO KEEP THE SAME
				breset = cmpConnectDBMgr.GetNonConsumHave(22);
				if (!breset.Equals(bbuy))
				{
					if (bbuy)
					{
						Singleton<TCDataMgr>.Instance.shopDataWList[0][3].BuyCount = 1;
						Singleton<GameMoneyMgr>.Instance.AddDiamond((ulong)Singleton<TCDataMgr>.Instance.shopDataWList[0][3].ItemCount);
					}
					else
					{
						Singleton<TCDataMgr>.Instance.shopDataWList[0][3].BuyCount = 0;
						Singleton<GameMoneyMgr>.Instance.SubDiamond((ulong)Singleton<TCDataMgr>.Instance.shopDataWList[0][3].ItemCount);
					}
					cmpConnectDBMgr.SetNonConsumHave(22, bbuy);
					cmpUIGame.SetGameDiamond();
					ResetShopItem(0, 3);
				}
				break;
			case 23: //--@ shop_package_beenie => HAS TO KEEP THE SAME
				breset = cmpConnectDBMgr.GetNonConsumHave(23);
				Debug.Log("Check Been: " + breset + " / " + bbuy);
				if (!breset.Equals(bbuy))
				{
					if (bbuy)
					{
						Singleton<TCDataMgr>.Instance.shopDataWList[0][1].BuyCount = 1;
						Singleton<GameMoneyMgr>.Instance.AddDiamond((ulong)Singleton<TCDataMgr>.Instance.shopDataWList[0][1].ItemCount);
					}
					else
					{
						Singleton<TCDataMgr>.Instance.shopDataWList[0][1].BuyCount = 0;
						Singleton<GameMoneyMgr>.Instance.SubDiamond((ulong)Singleton<TCDataMgr>.Instance.shopDataWList[0][1].ItemCount);
					}
					cmpConnectDBMgr.SetNonConsumHave(23, bbuy);
					cmpUIGame.SetGameDiamond();
					cmpPetMgr.SetPetBeen();
					ResetShopItem(0, 1);
				}
				break;
			case 25: //--@ shop_package_noads => HAS TO KEEP THE SAME
				breset = cmpConnectDBMgr.GetNonConsumHave(25);
				if (!breset.Equals(bbuy))
				{
					if (bbuy)
					{
						Singleton<TCDataMgr>.Instance.shopDataWList[0][4].BuyCount = 1;
						Singleton<GameMoneyMgr>.Instance.AddDiamond((ulong)Singleton<TCDataMgr>.Instance.shopDataWList[0][4].ItemCount);
					}
					else
					{
						Singleton<TCDataMgr>.Instance.shopDataWList[0][4].BuyCount = 0;
						Singleton<GameMoneyMgr>.Instance.SubDiamond((ulong)Singleton<TCDataMgr>.Instance.shopDataWList[0][4].ItemCount);
					}
					cmpConnectDBMgr.SetNonConsumHave(25, bbuy);
					cmpUIGame.SetGameDiamond();
					Global.SetRmvInterstitial(bbuy);
					ResetShopItem(0, 4);
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Only ID 23, the one row given an info button in CreateItems, opens a panel.
	/// </summary>
	public void BtnItemInfoPressed(int ishoptype, int ishopindex)
	{
		if (Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].ID == 23)
		{
			cmpUIGame.OpenPanelShopBeen();
		}
	}

	/// <summary>
	/// Shows the table for iitemindex and hides the previous one. The chosen tab is raised to y = 8
	/// and the old tab is lowered to 0. Selecting the current tab does nothing; an out-of-range
	/// index hides the current table and leaves none shown.
	/// </summary>
	public void BtnSelectTabItem(int iitemindex)
	{
		if (iitemindex.Equals(iCurTab))
		{
			return;
		}

		svShop.ResetPosition();

		if (iCurTab >= 0 && iCurTab < arTrfTblShop.Length)
		{
			arTrfTblShop[iCurTab].gameObject.SetActive(false);
			arTglShopTab[iCurTab].Set(false, true);

			arTrfShopTab[iCurTab].localPosition = new Vector3(arTrfShopTab[iCurTab].localPosition.x, 0, 0);
		}

		iCurTab = iitemindex;
		if (iCurTab >= 0 && iCurTab < arTrfTblShop.Length)
		{
			arTrfTblShop[iCurTab].gameObject.SetActive(true);
			arTglShopTab[iCurTab].Set(true, true);

			arTrfShopTab[iCurTab].localPosition = new Vector3(arTrfShopTab[iCurTab].localPosition.x, 8, 0);
		}
	}

	/// <summary>
	/// Same tab switch as BtnSelectTabItem, but it also zeroes the panel clip offset and restores
	/// the panel position saved in Awake. It sets the toggles through their value property instead
	/// of Set.
	/// </summary>
	public void ToggleTabItem(int iitemindex)
	{
		if (iitemindex.Equals(iCurTab))
		{
			return;
		}

		svShop.ResetPosition();
		panelShop.clipOffset = Vector2.zero;
		panelShop.transform.localPosition = v3ZeroPos;

		if (iCurTab >= 0 && iCurTab < arTrfTblShop.Length)
		{
			arTrfTblShop[iCurTab].gameObject.SetActive(false);
			arTglShopTab[iCurTab].value = false;

			arTrfShopTab[iCurTab].localPosition = new Vector3(arTrfShopTab[iCurTab].localPosition.x, 0, 0);
		}

		iCurTab = iitemindex;
		if (iCurTab >= 0 && iCurTab < arTrfTblShop.Length)
		{
			arTrfTblShop[iCurTab].gameObject.SetActive(true);
			arTglShopTab[iCurTab].value = true;

			arTrfShopTab[iCurTab].localPosition = new Vector3(arTrfShopTab[iCurTab].localPosition.x, 8, 0);
		}
	}

	/// <summary>
	/// Refreshes only the buy button state of a non-upgrade row from BuyType, BuyMulti and
	/// BuyCount, passing 0 for level and max level. It does nothing when the tab list is missing or
	/// the row index is past its end, e.g. when CheckNonConsum runs before CreateItems.
	/// </summary>
	protected void ResetShopItem(int ishoptype, int ishopindex)
	{
		if (arShopItemList == null || arShopItemList[ishoptype] == null || arShopItemList[ishoptype].Count <= ishopindex)
		{
			return;
		}

		arShopItemList[ishoptype][ishopindex].SetBtnAvailable(Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].BuyType, Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].BuyMulti,
			Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].BuyCount, 0, 0);
	}

	/// <summary>
	/// Rebuilds an upgrade row's effect text, description, price and buttons after a level change.
	/// It uses the same rules as CreateItems but leaves the icon, name and level label alone.
	/// </summary>
	protected void ResetShopItemUpgrade(int ishoptype, int ishopindex)
	{
		int idx = Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].SubType - 1;
		bool blvp = Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].Level > 0;
		bool blvm = ((Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].MaxLevel > 0) && !(Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].Level < Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].MaxLevel)) ? true : false;
		string efcbasestr = string.Empty;
		string efcaddstr = string.Empty;

		switch (Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].EfcType)
		{
			case 0: //Press
				if (blvp)
				{
					efcbasestr = string.Format("{0:#,0}%", (Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].CurEfc / 10));
				}
				else
				{
					efcbasestr = string.Format("{0:#,0}%", (Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].BaseEfc / 10));
				}
				efcaddstr = string.Format("+{0:#,0}%", (Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].AddEfc / 10));
				break;
			case 1: //Count
				if (blvp)
				{
					efcbasestr = string.Format("{0:#,0}", Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].CurEfc);
				}
				else
				{
					efcbasestr = string.Format("{0:#,0}", Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].BaseEfc);
				}
				efcaddstr = string.Format("+{0:#,0}", Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].AddEfc);
				break;
			default:
				break;
		}

		//--@ Check MaxLevel
		if (blvm)
		{
			arShopItemList[ishoptype][ishopindex].SetEffectAdd(LocalizationText.GetText("all_max"));
		}
		else if (!blvp)
		{
			arShopItemList[ishoptype][ishopindex].SetEffectAdd(LocalizationText.GetText("all_buyitem"));
		}
		else
		{
			arShopItemList[ishoptype][ishopindex].SetEffectAdd(efcaddstr);
		}

		//--@ Set Desc Value
		if (Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].SubType.Equals(1))
		{
			//--@ Platinum
			arShopItemList[ishoptype][ishopindex].SetDesc(string.Format(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].Desc), efcbasestr, Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].AddEfc));
		}
		else
		{
			//--@ Professional Manual / Rent Discount
			arShopItemList[ishoptype][ishopindex].SetDesc(string.Format(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].Desc), efcbasestr));
		}

		//--@ Upgrade Price Set
		if (Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].Level > 0)
		{
			arShopItemList[ishoptype][ishopindex].SetPrice(Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].CurPrice);
		}
		else
		{
			arShopItemList[ishoptype][ishopindex].SetPrice(Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].BuyPrice);
		}
		arShopItemList[ishoptype][ishopindex].SetBtnHideAvailable(!Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].SubType.Equals(1), Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].Level);
		//--@ Check Available
		arShopItemList[ishoptype][ishopindex].SetBtnAvailable(Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].BuyType, Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].BuyMulti,
			Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].BuyCount, Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].Level, Singleton<TCDataMgr>.Instance.shopUpgradeDataList[idx].MaxLevel);
	}

	/// <summary>
	/// Only upgrade subtype 1 has extra visuals: its icon, name key and the cash-box popup sprite
	/// take a number suffix, after which ManageMgr recalculates the cash box time. Other subtypes
	/// do nothing here.
	/// </summary>
	public void SetUpgradeItemEfc(int ishoptype, int ishopindex, int iupgradeindex, int isubtype)
	{
		//--@ Check MaxLevel
		bool blvm = ((Singleton<TCDataMgr>.Instance.shopUpgradeDataList[iupgradeindex].MaxLevel > 0) && !(Singleton<TCDataMgr>.Instance.shopUpgradeDataList[iupgradeindex].Level < Singleton<TCDataMgr>.Instance.shopUpgradeDataList[iupgradeindex].MaxLevel)) ? true : false;
		switch (isubtype)
		{
			//--@ Pro Photo
			case 1:
				// The suffix is the next level, or MaxLevel once capped. Level 2 of 5 gives Path +
				// "3", and Level 5 of 5 gives Path + "5".
				int imax = 1;
				if (blvm)
				{
					imax = Singleton<TCDataMgr>.Instance.shopUpgradeDataList[iupgradeindex].MaxLevel;
				}
				else
				{
					imax = Singleton<TCDataMgr>.Instance.shopUpgradeDataList[iupgradeindex].Level + 1;
				}

				string iconpath = Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].Path + imax;
				arShopItemList[ishoptype][ishopindex].SetIcon(iconpath);
				arShopItemList[ishoptype][ishopindex].SetName(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex].Name + imax));
				ui2dPopupCashbox.spriteName = iconpath;
				cmpManageMgr.CalcCashBoxTime();
				break;
			default:
				break;
		}
	}

	public int GetCurTabIndex()
	{
		return iCurTab;
	}
}
