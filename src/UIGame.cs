using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ScottGarland;

/// <summary>
/// The game screen's hub: money labels, cook info, the menu panels (Global.ePANEL), toasts,
/// popups and the small effects. Popup buttons end the jobs other managers start (ads, drinks,
/// fairy, new restaurant, store).
/// </summary>
public class UIGame : MonoBehaviour
{
	// Menu panels past Global.ePANEL (side menu)
	public const int PANEL_Settings = 11;
	public const int PANEL_Language = 12;
	protected const int PANEL_None = -1;

	// Scenes of their own
	protected const string SCENE_Tutorial = "TutorialScene";
	protected const string SCENE_Cloud = "GCloudScene";

	// Confirm popup kinds
	protected const int CONF_Tool = 0;
	protected const int CONF_Cash = 1;
	protected const int CONF_Sauce3 = 2;

	// Auto-cook boost granted by the auto-cook ad, in seconds
	protected const int I_AutoCookAdsTime = 300;
	protected const float F_ToastTime = 2.0f;
	// Seconds between two steps of the diamond count-up
	protected const float F_IncDiaTick = 0.05f;
	protected const int I_TouchEfcCount = 15;
	protected static readonly Vector3 V3_TouchEfcMove = new Vector3(0f, 196f, 0f);
	protected static readonly Vector3 V3_TimeMoneyMove = new Vector3(0f, 100f, 0f);

	[Header("Top UI")]
	public UILabel lblGameMoney;
	public UILabel lblGameDiamond;
	public UILabel lblGamePrestige;

	[Header("Cook Info")]
	public UILabel lblCookLevel;
	public UILabel lblCookName;
	public UILabel lblCookReward;
	public UI2DSprite ui2dCookImg;
	public GameObject goCookBoss;
	public UILabel lblCookingCount;
	public UILabel lblBonusCount;

	[Header("Menu")]
	// By panel index: Global.ePANEL 0..10, then PANEL_Settings, PANEL_Language
	public GameObject[] arGoMenuPanel;
	// By Global.ePANEL 0..10
	public GameObject[] arGoMenuBadge;
	public GameObject goSideMenu;
	public GameObject goBadgeSideMenu;
	public Transform trfCameraMain;
	public float fCameraUpY = 2.0f;

	[Header("Toast")]
	public GameObject goToast;
	public UILabel lblToast;
	public GameObject goToastIcon;
	public GameObject goToastMid;
	public UILabel lblToastMid;
	public GameObject goToastMidIcon;
	public GameObject goSkillName;
	public UILabel lblSkillName;

	[Header("Effect")]
	public Camera cameraNGUI;
	public Transform trfNGUILbl;
	public GameObject prfTouchCAbil;
	public GameObject prfTouchCAbilCrt;
	public GetCoinEfc efcCoin;
	public GetManagementEfc efcTimeMoney;

	[Header("Popup")]
	public GameObject goPanelMessage;
	public UILabel lblMessage;
	public GameObject goPanelDiaBuy;
	public UILabel lblDiaBuy;
	public GameObject goPanelConfirm;
	public UILabel lblConfirm;
	public GameObject goPanelCardInfo;
	public UI2DSprite ui2dCardImg;
	public UISprite sprCardBG;
	public GameObject goCardLock;
	public UILabel lblCardName;
	public UILabel lblCardDesc;
	public UILabel lblCardRewPrs;
	public UILabel lblCardCond;
	public UILabel lblCardEfc;
	public GameObject goPanelResImg;
	public UI2DSprite ui2dResImg;
	public GameObject goResImgLock;
	public UILabel lblResImgName;
	public GameObject goPanelNewRestaurant;
	public UILabel lblNewResPrs;
	public UILabel lblNewResPrsAds;
	public GameObject goPanelFairy;
	public UILabel lblFairyRew;
	public UILabel lblFairyRewAds;
	public GameObject goPanelFairyR;
	public UILabel lblFairyRewR;
	public GameObject goPanelDrink;
	public GameObject goPanelSurprise;
	public UILabel lblSurpriseFree;
	public UILabel lblSurpriseDia;
	public UILabel lblSurpriseAds;
	public UILabel lblSurpriseDiaPrice;
	public GameObject goPanelAdsRew;
	public UILabel lblAdsRew;
	public GameObject goPanelEventOpen;
	public GameObject goPanelTimeShort;
	public UILabel lblTimeShortGold;
	public UILabel lblTimeShortMsg;
	public GameObject goPanelTimeLong;
	public UILabel lblTimeLongGold;
	public UILabel lblTimeLongMsg;

	[Header("Manager Component")]
	public ConnectDBMgr cmpConnectDBMgr;
	public CookMgr cmpCookMgr;
	public CharMgr cmpCharMgr;
	public ManageMgr cmpManageMgr;
	public CertMgr cmpCertMgr;
	public PrestigeMgr cmpPrestigeMgr;
	public ShopMgr cmpShopMgr;
	public CustomMgr cmpCustomMgr;
	public KitchenMgr cmpKitchenMgr;
	public ResMgr cmpResMgr;
	public CardMgr cmpCardMgr;
	public AchieveMgr cmpAchieveMgr;
	public MissionMgr cmpMissionMgr;
	public TutoMgr cmpTutoMgr;
	public SettingsMgr cmpSettingsMgr;
	public UseTimeMgr cmpUTMgr;
	public DrinkMgr cmpDrinkMgr;
	public FairyMgr cmpFairyMgr;
	public ACookMgr cmpACookMgr;
	public AdsMgr cmpAdsMgr;
	public IAPMgr cmpIAPMgr;
	public NotiRewMgr cmpNotiRewMgr;

	// Set before Awake: other managers' Awake already call SetMenuBadge and GetCurPanel
	protected int iCurPanel = PANEL_None;
	protected bool[] arBMenuBadge = new bool[11];
	protected bool bSubMenuOn;
	protected string sCookNameKey;
	// Diamonds already added but still counting up on the label
	protected ulong ulIncDia;
	protected float fToastLeft;
	protected float fToastMidLeft;
	protected float fSkillNameLeft;
	// Plain info popups, last opened on top (BtnPopupClosePressed)
	protected List<GameObject> infoPopupList = new List<GameObject>();

	protected int iConfirmType;
	protected string sCashSku;
	protected int iCashShopType;
	protected int iCashShopIndex;
	protected int iCashPanelType;

	protected int iFairyReward = -1;
	protected bool bFairyAds;
	protected List<int> iDrinkList = new List<int>();
	protected int iSurpriseType = -1;
	protected int iDrinkGet;
	protected ulong ulDrinkAdsCount;
	protected int iAdsRewType;
	protected int iAdsRew1;
	protected int iAdsRew2;

	protected GetNumerEfc[] arTouchEfc;
	protected GetNumerEfc[] arTouchEfcCrt;
	protected Vector3 v3CoinTo;
	protected Vector3 v3TimeMoneyFrom;
	protected Vector3 v3CameraMain;

	// Set once a scene change starts
	protected bool bLoading;

	#region MonoBehaviour
	void Awake()
	{
		arTouchEfc = CreateTouchEfc(prfTouchCAbil);
		arTouchEfcCrt = CreateTouchEfc(prfTouchCAbilCrt);
		v3CoinTo = efcCoin.transform.localPosition;
		v3TimeMoneyFrom = efcTimeMoney.transform.position;
		v3CameraMain = trfCameraMain.localPosition;

		// Every panel starts closed
		for (int i = 0; i < arGoMenuPanel.Length; i++)
		{
			arGoMenuPanel[i].SetActive(false);
		}
		GameObject[] argo = { goSideMenu, goToast, goToastMid, goSkillName, goPanelMessage, goPanelDiaBuy, goPanelConfirm,
			goPanelCardInfo, goPanelResImg, goPanelNewRestaurant, goPanelFairy, goPanelFairyR, goPanelDrink, goPanelSurprise,
			goPanelAdsRew, goPanelEventOpen, goPanelTimeShort, goPanelTimeLong, efcCoin.gameObject, efcTimeMoney.gameObject };
		for (int i = 0; i < argo.Length; i++)
		{
			argo[i].SetActive(false);
		}
	}

	void Start()
	{
		SetGameMoney();
		SetGameDiamond();
		SetGamePrestige();
		SetCookingBonusCount();

		LBACGCMgr.Instance.SetUIGame(this);
		// One-time costume event
		cmpCustomMgr.EventOpenGG();

		ChangeSceneEfc.Instance.PlayReverseEfc();
	}

	void Update()
	{
		fToastLeft = HideAfter(goToast, fToastLeft);
		fToastMidLeft = HideAfter(goToastMid, fToastMidLeft);
		fSkillNameLeft = HideAfter(goSkillName, fSkillNameLeft);
	}

	protected float HideAfter(GameObject go, float fleft)
	{
		if (fleft > 0f)
		{
			fleft -= Time.deltaTime;
			if (fleft <= 0f)
			{
				go.SetActive(false);
			}
		}
		return fleft;
	}
	#endregion

	public void ReloadLanguage()
	{
		// Called by SettingsMgr.Awake too, before any cook info exists
		if (sCookNameKey != null)
		{
			lblCookName.text = LocalizationText.GetText(sCookNameKey);
		}
	}

	#region Top UI
	/// <summary>
	/// Besides the label, the buttons that depend on the gold (chef, staff) are re-checked.
	/// </summary>
	public void SetGameMoney()
	{
		lblGameMoney.text = TCDataMgr.playData.GameMoney.ToStringFormat();
		cmpCharMgr.CheckCharBadge();
		cmpManageMgr.ReInitItems();
		cmpManageMgr.CheckNewMS();
	}

	/// <summary>
	/// Shows the diamonds less those still counting up from SetIncDiamond.
	/// </summary>
	public void SetGameDiamond()
	{
		ulong uldia = TCDataMgr.playData.GameDiamond;
		lblGameDiamond.text = string.Format("{0:#,0}", uldia > ulIncDia ? uldia - ulIncDia : 0);
	}

	public void SetGamePrestige()
	{
		lblGamePrestige.text = TCDataMgr.playData.GamePrestige.ToStringFormat();
	}

	/// <summary>
	/// A diamond gain shown as a count-up: after fdelay (the flying diamond effect), icount steps
	/// of uladd. Callers add the icount*uladd diamonds right away.
	/// </summary>
	public void SetIncDiamond(float fdelay, int icount, ulong uladd)
	{
		ulIncDia += (ulong)icount * uladd;
		StartCoroutine(IncDiamond(fdelay, icount, uladd));
	}

	protected IEnumerator IncDiamond(float fdelay, int icount, ulong uladd)
	{
		yield return new WaitForSeconds(fdelay);
		for (int i = 0; i < icount; i++)
		{
			ulIncDia = ulIncDia > uladd ? ulIncDia - uladd : 0;
			SetGameDiamond();
			yield return new WaitForSeconds(F_IncDiaTick);
		}
	}
	#endregion

	#region Cook Info
	/// <summary>
	/// sname is a text key. A boss dish (bnewres) shows the restaurant it grants (CityRound/spath),
	/// other dishes the food of step istep (FoodIcon/step{istep}/spath).
	/// </summary>
	public void SetCookInfo(int ilevel, string sname, string sreward, string spath, int istep, bool bnewres)
	{
		lblCookLevel.text = string.Format("Lv.{0:#,0}", ilevel);
		sCookNameKey = sname;
		lblCookName.text = LocalizationText.GetText(sname);
		lblCookReward.text = sreward;
		ui2dCookImg.sprite2D = Resources.Load<Sprite>(bnewres ? Singleton<StringCombineMgr>.Instance.CombineCityRoundPath(spath) : Singleton<StringCombineMgr>.Instance.CombineFoodPath(istep, spath));
		goCookBoss.SetActive(bnewres);
	}

	public void SetCookReward(string sreward)
	{
		lblCookReward.text = sreward;
	}

	// Dishes cooked and bonus dishes among them
	public void SetCookingBonusCount()
	{
		lblCookingCount.text = string.Format("{0:#,0}", TCDataMgr.playData.CookingCount);
		lblBonusCount.text = string.Format("{0:#,0}", TCDataMgr.playData.BonusCount);
	}
	#endregion

	#region Menu
	public int GetCurPanel()
	{
		return iCurPanel;
	}

	// Side-menu panels (costume and up) cover the whole screen
	public bool GetIsPanelFull()
	{
		return iCurPanel >= Global.ePANEL.Costume;
	}

	// Bottom-bar panels (chef to shop) cover the lower half
	public bool GetIsPanelHalf()
	{
		return iCurPanel >= Global.ePANEL.Char && iCurPanel < Global.ePANEL.Costume;
	}

	public bool GetIsPanelNone()
	{
		return iCurPanel == PANEL_None;
	}

	public bool GetIsSideMenu()
	{
		return goSideMenu.activeSelf;
	}

	public void BtnSideMenuPressed()
	{
		goSideMenu.SetActive(!goSideMenu.activeSelf);
		RefreshTuto(PANEL_None);
	}

	/// <summary>
	/// Opens the menu panel imenu (Global.ePANEL, PANEL_Settings, PANEL_Language) in place of the
	/// open one and runs the manager's open hook.
	/// </summary>
	public void BtnMenuOpenPressed(int imenu)
	{
		if (imenu == iCurPanel)
			return;

		int iprev = iCurPanel;
		CloseCurPanel();
		iCurPanel = imenu;
		goSideMenu.SetActive(false);
		arGoMenuPanel[imenu].SetActive(true);

		switch (imenu)
		{
			case Global.ePANEL.Char:
				cmpCharMgr.CheckMoveToFirst();
				cmpCharMgr.SetCurCAbilInfoLite();
				break;
			case Global.ePANEL.Manage:
				cmpManageMgr.CheckMoveToFirst();
				break;
			case Global.ePANEL.Cert:
				cmpCertMgr.CheckMoveToFirst();
				// Seen: the new-passive badge goes off
				cmpCertMgr.CheckedNewPasv();
				break;
			case Global.ePANEL.Costume:
				cmpCustomMgr.OpenModule();
				break;
			case Global.ePANEL.Kitchen:
				cmpKitchenMgr.OpenKitchen();
				cmpKitchenMgr.CheckMoveToFirst();
				break;
			case Global.ePANEL.World:
				cmpResMgr.ReInitItems();
				cmpResMgr.OpenRes();
				break;
			case Global.ePANEL.Card:
				// Header labels of the current tab
				cmpCardMgr.ReloadLanguage(false);
				break;
			case Global.ePANEL.Achieve:
				// Progress is re-checked against the live counters
				cmpAchieveMgr.ReInitItems();
				break;
		}
		RefreshTuto(iprev);
	}

	public void BtnMenuClosePressed()
	{
		if (iCurPanel == PANEL_None)
			return;

		int iprev = iCurPanel;
		CloseCurPanel();
		RefreshTuto(iprev);
	}

	protected void CloseCurPanel()
	{
		switch (iCurPanel)
		{
			case PANEL_None:
				return;
			case Global.ePANEL.Costume:
				cmpCustomMgr.CloseModule();
				break;
			case Global.ePANEL.Kitchen:
				// Back out of a category first, so a previewed tool goes back to the equipped one
				if (bSubMenuOn)
				{
					cmpKitchenMgr.BtnBackPressed();
				}
				cmpKitchenMgr.CloseKitchen();
				break;
			case Global.ePANEL.World:
				cmpResMgr.CloseRes();
				break;
			case Global.ePANEL.Card:
				cmpCardMgr.ResetNewCard();
				break;
			// Leaving without saving drops the pending settings
			case PANEL_Settings:
				cmpSettingsMgr.CancelSettings();
				break;
			case PANEL_Language:
				cmpSettingsMgr.CancelSettingsLang();
				break;
		}
		arGoMenuPanel[iCurPanel].SetActive(false);
		iCurPanel = PANEL_None;
	}

	/// <summary>
	/// The guides read the panel state, so each step is asked to refresh; only the current step
	/// reacts. Leaving the costume panel lets the costume guide finish or reset.
	/// </summary>
	protected void RefreshTuto(int iprev)
	{
		if (iprev == Global.ePANEL.Costume)
		{
			cmpTutoMgr.SetTutoSubStep(TutoMgr.TUTO_Costume);
		}
		for (int i = TutoMgr.TUTO_Start; i <= TutoMgr.TUTO_Prs; i++)
		{
			cmpTutoMgr.SetTutoSubStep(i);
		}
	}

	// Kitchen category open (true) or back on the category list (false)
	public void SetSubMenuOn(bool b)
	{
		bSubMenuOn = b;
	}

	/// <summary>
	/// imenu is Global.ePANEL 0..10. The side-menu button shows a badge while any of its panels
	/// has one.
	/// </summary>
	public void SetMenuBadge(int imenu, bool bon)
	{
		arBMenuBadge[imenu] = bon;
		arGoMenuBadge[imenu].SetActive(bon);

		bool bside = false;
		for (int i = Global.ePANEL.Costume; i < arBMenuBadge.Length; i++)
		{
			bside |= arBMenuBadge[i];
		}
		goBadgeSideMenu.SetActive(bside);
	}

	// The mission tag slides over the side menu, so it closes it
	public void SetMissionTag(bool b)
	{
		if (b)
		{
			goSideMenu.SetActive(false);
		}
	}

	public void BtnMissionGetPressed()
	{
		cmpMissionMgr.GetReward();
	}

	// The main camera moves up by fCameraUpY while the skill tag is open
	public void MainCameraUp()
	{
		trfCameraMain.localPosition = v3CameraMain + new Vector3(0f, fCameraUpY, 0f);
	}

	public void MainCameraDown()
	{
		trfCameraMain.localPosition = v3CameraMain;
	}

	public void BtnTutorialPressed()
	{
		OpenScene(SCENE_Tutorial);
	}

	public void BtnCloudPressed()
	{
		OpenScene(SCENE_Cloud);
	}

	// Saves like a quit, then changes scene (TutorialMgr and GCloudMgr return to GameScene)
	protected void OpenScene(string sscene)
	{
		if (bLoading)
			return;
		bLoading = true;

		cmpConnectDBMgr.ProcessAtQuit();
		ChangeSceneEfc.Instance.PlayForwardEfc(sscene);
	}

	// The Google Play manager lives across scenes, so the buttons reach it here
	public void BtnLeaderboardPressed()
	{
		LBACGCMgr.Instance.BtnLeaderboardPressed();
	}

	public void BtnGGAchievePressed()
	{
		LBACGCMgr.Instance.BtnAchievementPressed();
	}
	#endregion

	#region Toast
	// b shows the toast's icon (mission done, new passive)
	public void OpenToastMsg(string smsg, bool b)
	{
		lblToast.text = smsg;
		goToastIcon.SetActive(b);
		goToast.SetActive(true);
		fToastLeft = F_ToastTime;
	}

	public void OpenToastMsgMid(string smsg, bool b)
	{
		lblToastMid.text = smsg;
		goToastMidIcon.SetActive(b);
		goToastMid.SetActive(true);
		fToastMidLeft = F_ToastTime;
	}

	// Banner for a used skill or news such as a new restaurant being available
	public void ShowUseSkillName(string sname)
	{
		lblSkillName.text = sname;
		goSkillName.SetActive(true);
		fSkillNameLeft = F_ToastTime;
	}
	#endregion

	#region Info Popup
	protected void OpenInfoPopup(GameObject go)
	{
		infoPopupList.Remove(go);
		infoPopupList.Add(go);
		go.SetActive(true);
	}

	protected void CloseInfoPopup(GameObject go)
	{
		infoPopupList.Remove(go);
		go.SetActive(false);
	}

	// OK/close of the top info popup (message, diamond shortage, card, restaurant picture)
	public void BtnPopupClosePressed()
	{
		if (infoPopupList.Count > 0)
		{
			CloseInfoPopup(infoPopupList[infoPopupList.Count - 1]);
		}
	}

	public void OpenPanelMessage(string smsg)
	{
		lblMessage.text = smsg;
		OpenInfoPopup(goPanelMessage);
	}

	public void OpenPanelNoPrestige()
	{
		OpenPanelMessage(LocalizationText.GetText("msg_noprestige"));
	}

	public void OpenPanelShopBeen()
	{
		OpenPanelMessage(LocalizationText.GetText("shopdesc_been"));
	}

	// itype: 6 costume, 7 kitchen tool, 8 restaurant
	public void OpenPanelCBuy(int itype)
	{
		OpenPanelMessage(LocalizationText.GetText("all_buycomp"));
	}

	// Staff income earned while away
	public void OpenTimeBonusPanel(string sgold)
	{
		OpenPanelMessage(string.Format(LocalizationText.GetText("msg_timebonus"), sgold));
	}

	public void OpenDiaBuyPanel()
	{
		lblDiaBuy.text = LocalizationText.GetText("msg_nodia");
		OpenInfoPopup(goPanelDiaBuy);
	}

	// To the shop's diamond tab
	public void BtnDiaBuyGoPressed()
	{
		CloseInfoPopup(goPanelDiaBuy);
		cmpShopMgr.BtnSelectTabItem(ShopMgr.ST_Ruby);
		BtnMenuOpenPressed(Global.ePANEL.Shop);
	}

	/// <summary>
	/// itype is CardMgr.Index_Achieve or Index_Food; spath a Resources path; ihave 2 = owned;
	/// sarrowdesc the effect lines (null = none).
	/// </summary>
	public void OpenPanelCardInfo(int itype, int ihave, int ibgcolor, string spath, string sname, string sdesc, string srewprs, string scond, string[] sarrowdesc)
	{
		ui2dCardImg.sprite2D = Resources.Load<Sprite>(spath);
		sprCardBG.spriteName = string.Format("cardbg{0}", ibgcolor);
		goCardLock.SetActive(ihave != 2);
		lblCardName.text = sname;
		lblCardDesc.text = sdesc;
		lblCardRewPrs.text = srewprs;
		lblCardCond.text = scond;
		string sefc = Singleton<StringCombineMgr>.Instance.CombineAllStringLinebreak(sarrowdesc);
		lblCardEfc.text = string.IsNullOrEmpty(sefc) ? "-" : sefc;
		OpenInfoPopup(goPanelCardInfo);
	}

	public void OpenPanelResImg(int ihave, string spath, string sname)
	{
		ui2dResImg.sprite2D = Resources.Load<Sprite>(spath);
		goResImgLock.SetActive(ihave != 2);
		lblResImgName.text = sname;
		OpenInfoPopup(goPanelResImg);
	}
	#endregion

	#region Confirm Popup
	protected void OpenConfirm(int itype, string smsg)
	{
		iConfirmType = itype;
		lblConfirm.text = smsg;
		goPanelConfirm.SetActive(true);
	}

	// Buying a tool that stands on the counter while no counter is owned
	public void OpenPanelToolConfirm()
	{
		OpenConfirm(CONF_Tool, LocalizationText.GetText("tool_needcounter"));
	}

	// Store purchase; ipaneltype goes on to IAPMgr as the buy type
	public void OpenPanelCashConfirm(string ssku, int ishoptype, int ishopindex, int ipaneltype, string smsg)
	{
		sCashSku = ssku;
		iCashShopType = ishoptype;
		iCashShopIndex = ishopindex;
		iCashPanelType = ipaneltype;
		OpenConfirm(CONF_Cash, smsg);
	}

	// Refund of all spent prestige
	public void OpenPanelSauce3Confirm()
	{
		OpenConfirm(CONF_Sauce3, LocalizationText.GetText("msg_sauce3conf"));
	}

	public void BtnConfirmYesPressed()
	{
		goPanelConfirm.SetActive(false);
		switch (iConfirmType)
		{
			case CONF_Tool:
				cmpKitchenMgr.BuyToolProcess();
				break;
			case CONF_Cash:
				cmpIAPMgr.BuyCashItem(sCashSku, iCashShopType, iCashShopIndex, iCashPanelType);
				break;
			case CONF_Sauce3:
				cmpShopMgr.BuyShopSauce3();
				break;
		}
	}

	public void BtnConfirmNoPressed()
	{
		goPanelConfirm.SetActive(false);
	}
	#endregion

	#region New Restaurant
	// From the prestige panel's new-restaurant button: shows the prestige either way pays
	public void BtnNewResOpenPressed()
	{
		ulong ullevel = (ulong)TCDataMgr.playData.CookLevel;
		lblNewResPrs.text = Singleton<TCDataMgr>.Instance.GetAvailablePrestige(ullevel, 0f).ToStringFormat();
		lblNewResPrsAds.text = Singleton<TCDataMgr>.Instance.GetAvailablePrestige(ullevel, cmpPrestigeMgr.GetResAdsBonus()).ToStringFormat();
		goPanelNewRestaurant.SetActive(true);
		RefreshTuto(PANEL_None);
	}

	public void BtnNewResClosePressed()
	{
		goPanelNewRestaurant.SetActive(false);
		RefreshTuto(PANEL_None);
	}

	public void BtnNewResPressed()
	{
		NewRestaurant(false);
	}

	// The ad result comes back through NewResAdsSuccess; a failed ad leaves the panel open
	public void BtnNewResAdsPressed()
	{
		cmpAdsMgr.ShowRewardAds(AdsMgr.ADS_TYPE_RES, AdsMgr.ZN_RES);
	}

	public void NewResAdsSuccess()
	{
		NewRestaurant(true);
	}

	/// <summary>
	/// Pays the prestige, then starts the run over: cook and chef level 1, no staff, no gold, no
	/// boosts. Prestige upgrades, kitchen, costumes, cards, skills and passives stay.
	/// </summary>
	protected void NewRestaurant(bool bads)
	{
		// Below level 101 PrestigeMgr pays nothing, so nothing is reset either
		if (TCDataMgr.playData.CookLevel < 101)
			return;

		goPanelNewRestaurant.SetActive(false);
		cmpPrestigeMgr.NewRestaurant(bads);

		TCDataMgr.playData.GameMoney = 0;
		cmpCookMgr.ResetCook();
		cmpCharMgr.ResetChar();
		Singleton<CAbilMgr>.Instance.SetPasvLv100Unit(TCDataMgr.playData.CharLevel);
		cmpCharMgr.SetCurCAbilInfo();
		cmpConnectDBMgr.ResetManageData();
		cmpManageMgr.ResetItems();
		cmpUTMgr.ResetBoostTime();
		cmpPrestigeMgr.SetNewResAvail();
		cmpMissionMgr.SetReward();
		cmpCharMgr.SetMoveToFirst();
		cmpManageMgr.SetMoveToFirst();

		cmpConnectDBMgr.UpdatePlayData(TCDataMgr.playData);

		BtnMenuClosePressed();
		SetGameMoney();
	}
	#endregion

	#region Fairy
	// Tapped fairy: its reward plain or (after an ad) bigger
	public void OpenPanelFairy(int ireward)
	{
		iFairyReward = ireward;
		lblFairyRew.text = cmpFairyMgr.GetRewardText(ireward, false);
		lblFairyRewAds.text = cmpFairyMgr.GetRewardText(ireward, true);
		goPanelFairy.SetActive(true);
	}

	public void BtnFairyGetPressed()
	{
		goPanelFairy.SetActive(false);
		OpenPanelFairyR(false);
	}

	public void BtnFairyAdsPressed()
	{
		goPanelFairy.SetActive(false);
		cmpAdsMgr.ShowRewardAds(AdsMgr.ADS_TYPE_FAIRY, AdsMgr.ZN_FAIRY);
	}

	// No reward: the fairy may come again (also after a failed or skipped ad)
	public void BtnFairyNoPressed()
	{
		goPanelFairy.SetActive(false);
		goPanelFairyR.SetActive(false);
		cmpFairyMgr.NoReward();
	}

	// The reward about to be paid; b = the ad amount
	public void OpenPanelFairyR(bool b)
	{
		bFairyAds = b;
		lblFairyRewR.text = cmpFairyMgr.GetRewardText(iFairyReward, b);
		goPanelFairyR.SetActive(true);
	}

	public void BtnFairyROKPressed()
	{
		goPanelFairyR.SetActive(false);
		cmpFairyMgr.GetReward(iFairyReward, bFairyAds);
	}
	#endregion

	#region Drink
	// Three drinks (DrinkMgr.I_* types) to pick from
	public void OpenPanelDrink(List<int> ievents)
	{
		iDrinkList.Clear();
		iDrinkList.AddRange(ievents);
		goPanelDrink.SetActive(true);
	}

	// index 0..2 of the offered drinks
	public void BtnDrinkPressed(int index)
	{
		goPanelDrink.SetActive(false);
		cmpDrinkMgr.EventRewardOpen(iDrinkList[index]);
	}

	// Nothing chosen: the drink cooldown starts anyway
	public void BtnDrinkClosePressed()
	{
		goPanelDrink.SetActive(false);
		cmpDrinkMgr.GetEventReward(-1, DrinkMgr.GET_NONE);
	}

	/// <summary>
	/// The chosen drink's three offers: free (v0/t0), for diamonds (v1/t1) and for an ad (v2/t2),
	/// as value and seconds; the gold drink passes the amounts as s0..s2 instead.
	/// </summary>
	public void OpenPanelSurprise(int itype, int v0, int t0, int v1, int t1, int v2, int t2, string s0, string s1, string s2)
	{
		iSurpriseType = itype;
		lblSurpriseFree.text = GetSurpriseText(itype, v0, t0, s0);
		lblSurpriseDia.text = GetSurpriseText(itype, v1, t1, s1);
		lblSurpriseAds.text = GetSurpriseText(itype, v2, t2, s2);
		lblSurpriseDiaPrice.text = string.Format("{0:#,0}", DrinkMgr.I_DIA_PRICE);
		goPanelSurprise.SetActive(true);
	}

	protected string GetSurpriseText(int itype, int ivalue, int itime, string sgold)
	{
		switch (itype)
		{
			case DrinkMgr.I_CABIL:
				return string.Format(LocalizationText.GetText("surprise_rwd_energy"), ivalue, itime);
			case DrinkMgr.I_AUTOTAP:
				return string.Format(LocalizationText.GetText("surprise_rwd_coffee"), ivalue, itime);
			case DrinkMgr.I_CRTRATE:
				return string.Format(LocalizationText.GetText("surprise_rwd_cola"), ivalue, itime);
		}
		return sgold;
	}

	public void BtnSurpriseFreePressed()
	{
		goPanelSurprise.SetActive(false);
		cmpDrinkMgr.GetEventReward(iSurpriseType, DrinkMgr.GET_NONE);
	}

	public void BtnSurpriseDiaPressed()
	{
		if (TCDataMgr.playData.GameDiamond < DrinkMgr.I_DIA_PRICE)
		{
			OpenDiaBuyPanel();
			return;
		}
		goPanelSurprise.SetActive(false);
		Singleton<GameMoneyMgr>.Instance.SubDiamond(DrinkMgr.I_DIA_PRICE);
		SetGameDiamond();
		AnalyticsMgr.EventUseDia("drink", (int)DrinkMgr.I_DIA_PRICE);
		cmpConnectDBMgr.UpdatePlayData(TCDataMgr.playData);

		iDrinkGet = DrinkMgr.GET_DIA;
		cmpDrinkMgr.EventRewardReopen(iSurpriseType, DrinkMgr.GET_DIA);
	}

	// AdsMgr answers with EventRewardReopen(type, 1) on success, (type, 0) otherwise
	public void BtnSurpriseAdsPressed()
	{
		goPanelSurprise.SetActive(false);
		iDrinkGet = DrinkMgr.GET_ADS;
		ulDrinkAdsCount = TCDataMgr.playData.AdsCount;
		cmpAdsMgr.ShowRewardAds(AdsMgr.ADS_TYPE_SURPRISE, AdsMgr.ZN_SURPRISE, iSurpriseType);
	}
	#endregion

	#region Ads Reward
	/// <summary>
	/// The reward about to be granted. itype is the AdsMgr.ADS_TYPE_*: 3 shop (i1 effect type, i2
	/// shop tab, i3 row, i4 subtype), 4 drink (i1 -1 or 0 for gold, i2 drink type), 6 auto-cook.
	/// </summary>
	public void OpenPanelAdsRew(int itype, string sdesc, int i1, int i2, int i3, int i4)
	{
		iAdsRewType = itype;
		iAdsRew1 = i2;
		iAdsRew2 = i3;
		// A drink ad that did not finish (AdsCount unchanged) pays the free tier
		if (itype == AdsMgr.ADS_TYPE_SURPRISE && iDrinkGet == DrinkMgr.GET_ADS && TCDataMgr.playData.AdsCount == ulDrinkAdsCount)
		{
			iDrinkGet = DrinkMgr.GET_NONE;
		}
		lblAdsRew.text = sdesc;
		goPanelAdsRew.SetActive(true);
	}

	public void BtnAdsRewPressed()
	{
		goPanelAdsRew.SetActive(false);
		switch (iAdsRewType)
		{
			case AdsMgr.ADS_TYPE_SHOP:
				cmpShopMgr.ShopBuyComplete(iAdsRew1, iAdsRew2);
				break;
			case AdsMgr.ADS_TYPE_SURPRISE:
				cmpDrinkMgr.GetEventReward(iAdsRew1, iDrinkGet);
				iDrinkGet = DrinkMgr.GET_NONE;
				break;
			case AdsMgr.ADS_TYPE_AUTOCOOK:
				cmpUTMgr.SetBoostTime((int)BoostType.AutoCookAds, I_AutoCookAdsTime, true);
				cmpACookMgr.ResetEventInfo();
				break;
		}
	}
	#endregion

	#region Event and Time Bonus
	public void OpenEventOpenPanel()
	{
		goPanelEventOpen.SetActive(true);
	}

	public void BtnEventOpenGetPressed()
	{
		goPanelEventOpen.SetActive(false);
		cmpCustomMgr.GetEventOpenGG();
	}

	// Commute bonus (morning): gold to take and the notification's text
	public void OpenTimeShortPanel(string sgold, string stext)
	{
		lblTimeShortGold.text = sgold;
		lblTimeShortMsg.text = stext;
		goPanelTimeShort.SetActive(true);
	}

	public void BtnTimeShortPressed()
	{
		goPanelTimeShort.SetActive(false);
		cmpNotiRewMgr.GetBonusShort();
	}

	// Commute bonus (evening)
	public void OpenTimeLongPanel(string sgold, string stext)
	{
		lblTimeLongGold.text = sgold;
		lblTimeLongMsg.text = stext;
		goPanelTimeLong.SetActive(true);
	}

	public void BtnTimeLongPressed()
	{
		goPanelTimeLong.SetActive(false);
		cmpNotiRewMgr.GetBonusLong();
	}
	#endregion

	#region Effect
	protected GetNumerEfc[] CreateTouchEfc(GameObject prf)
	{
		GetNumerEfc[] arefc = new GetNumerEfc[I_TouchEfcCount];
		for (int i = 0; i < arefc.Length; i++)
		{
			GameObject go = Instantiate(prf);
			go.transform.SetParent(trfNGUILbl);
			go.transform.localScale = Vector3.one;
			go.SetActive(false);
			arefc[i] = go.GetComponent<GetNumerEfc>();
		}
		return arefc;
	}

	/// <summary>
	/// The tap's cooking power rises from the touch point (screen position v3); a free pooled
	/// label is used, none when all are busy.
	/// </summary>
	public void ShowTouchCAbilEfc(Vector3 v3, string sabil, bool bcrit)
	{
		GetNumerEfc[] arefc = bcrit ? arTouchEfcCrt : arTouchEfc;
		for (int i = 0; i < arefc.Length; i++)
		{
			if (!arefc[i].gameObject.activeSelf)
			{
				Vector3 v3pos = cameraNGUI.ScreenToWorldPoint(v3);
				v3pos.z = 0f;
				arefc[i].gameObject.SetActive(true);
				arefc[i].ShowItemAndSetText(v3pos, V3_TouchEfcMove, sabil);
				return;
			}
		}
	}

	// Golden-touch gold: a coin flies from the touch point to the gold counter
	public void ShowGetTouchMoney(Vector3 v3)
	{
		efcCoin.gameObject.SetActive(true);
		efcCoin.transform.position = cameraNGUI.ScreenToWorldPoint(v3);
		Vector3 v3from = efcCoin.transform.localPosition;
		v3from.z = 0f;
		efcCoin.ShowItem(v3from, v3CoinTo);
	}

	// A staff member's payout and name rise over the kitchen
	public void ShowGetTimeMoney(string smoney, string sname)
	{
		efcTimeMoney.gameObject.SetActive(true);
		efcTimeMoney.ShowItemAndSetText(v3TimeMoneyFrom, V3_TimeMoneyMove, smoney, sname);
	}
	#endregion
}
