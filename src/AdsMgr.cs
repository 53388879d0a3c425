/*
 * Sends reward and interstitial ad requests to one of three ad networks and turns each reward ad's
 * outcome into a game reward or refusal. ShowRewardAds saves the reward context in static fields,
 * picks the first network reporting a ready ad, shows a cover object and calls that network. The
 * public Invoke* methods wait 0.3 s, then reach OnAdsFinished or OnInterstitialFinished, which
 * grant or refuse the reward and hide the cover. A saved count of reward ads shown decides whether
 * a request still succeeds when no network can play. Start hands this component to each network
 * manager through InitCmp.
 */
using UnityEngine;

public class AdsMgr : MonoBehaviour
{
	/// <summary>
	/// Outcome passed to OnAdsFinished; Skip and Fail run the same refusal handler for each reward
	/// type, and only Fail also shows the localized failure message.
	/// </summary>
	public enum eAdsFinish
	{
		Fail,
		Skip,
		Success
	}

	/// <summary>
	/// Network ids returned by GetAvailableAds and GetAvailableInterstitial; AD_NONE means the
	/// device is offline or no network reports a ready ad.
	/// </summary>
	public const int AD_NONE = -1;

	public const int AD_AppLovin = 0;

	public const int AD_UnityAds = 1;

	public const int AD_Vungle = 2;

	/// <summary>
	/// Reward types stored in iRewardType and dispatched in OnAdsFinished; a value matching none of
	/// these cases grants and refuses nothing.
	/// </summary>
	public const int ADS_TYPE_FAIRY = 0;

	public const int ADS_TYPE_SHOP = 3;

	public const int ADS_TYPE_SURPRISE = 4;

	public const int ADS_TYPE_RES = 5;

	public const int ADS_TYPE_AUTOCOOK = 6;

	/// <summary>
	/// Zone names arrive as ShowRewardAds' zonename argument and are used here only for
	/// AnalyticsMgr.EventShowAds.
	/// </summary>
	public const string ZN_FAIRY = "fairy";

	public const string ZN_SURPRISE = "drink";

	public const string ZN_AUTOCOOK = "autocook";

	public const string ZN_SHOP_GOLD = "shop_gold";

	public const string ZN_SHOP_DIA = "shop_dia";

	public const string ZN_SHOP_BOOST = "shop_boost";

	public const string ZN_SHOP_ETC = "shop_etc";

	public const string ZN_RES = "newres";

	/// <summary>
	/// Set while a request is being handled and cleared by OnAdsFinished, OnInterstitialFinished or
	/// an early exit; public static so other code can read it.
	/// </summary>
	public static bool B_ADS_PLAY;

	/// <summary>
	/// The reward context is static and written by ShowRewardAds before any network is called, so
	/// OnAdsFinished can read it after the delayed callback; a second request before that callback
	/// overwrites it.
	/// </summary>
	protected static int iRewardType;

	protected static int iRewardIndex1;

	protected static int iRewardIndex2;

	protected static string strZoneName = string.Empty;

	/// <summary>
	/// Optional overlay shown while an ad runs; every use checks it for null.
	/// </summary>
	public GameObject goCoverAds;

	/// <summary>
	/// Number of reward ads actually handed to a network, saved under "showadscnt" so it survives
	/// restarts.
	/// </summary>
	protected int iAdsShowCnt;

	[Header("Manager Component")]
	public CookMgr cmpCookMgr;

	public KitchenMgr cmpKitchenMgr;

	public ManageMgr cmpManageMgr;

	public ShopMgr cmpShopMgr;

	public DrinkMgr cmpDrinkMgr;

	public CustomMgr cmpCustomMgr;

	public AchieveMgr cmpAchieveMgr;

	public ACookMgr cmpACookMgr;

	public UIGame cmpUIGame;

	public ConnectDBMgr cmpConnectDBMgr;

	private void Start()
	{
		// Restores the count before any request can read it; a missing key gives 0.
		iAdsShowCnt = PlayerPrefs.GetInt("showadscnt", 0);
		InitUnityAds();
		InitAppLovin();
		InitVungle();
		if (goCoverAds != null)
		{
			goCoverAds.SetActive(value: false);
		}
	}

	protected bool CheckAdsCnt()
	{
		return iAdsShowCnt >= 30;
	}

	protected void AddAdsCnt()
	{
		// Saved at once so the count is kept even if the app closes during the ad.
		iAdsShowCnt++;
		PlayerPrefs.SetInt("showadscnt", iAdsShowCnt);
		PlayerPrefs.Save();
	}

	public void ResetAdsCnt()
	{
		PlayerPrefs.SetInt("showadscnt", 0);
		PlayerPrefs.Save();
		iAdsShowCnt = 0;
	}

	public void ShowRewardAds(int itype, string zonename, int irewindex1 = 0, int irewindex2 = 0, string zoneid = "")
	{
		B_ADS_PLAY = true;
		strZoneName = zonename;
		iRewardType = itype;
		iRewardIndex1 = irewindex1;
		iRewardIndex2 = irewindex2;
		// Chosen only after the context is stored, so the no-network path below can still dispatch
		// the right reward.
		int availableAds = GetAvailableAds();
		if (availableAds == AD_NONE)
		{
			// Example: with 30 or more ads already shown and no network ready, the player gets the
			// reward without watching; with 29 the request fails.
			if (CheckAdsCnt())
			{
				OnAdsFinished(eAdsFinish.Success);
			}
			else
			{
				OnAdsFinished(eAdsFinish.Fail);
			}
			return;
		}
		// Counted only when a network is chosen, so offline requests never raise the count: at 29
		// they keep failing.
		AddAdsCnt();
		cmpConnectDBMgr.UpdateDataAndTime();
		if (goCoverAds != null)
		{
			goCoverAds.SetActive(value: true);
		}
        // The cover stays up until a network callback reaches OnAdsFinished, which hides it.
        switch (availableAds)
        {
		case AD_AppLovin:
			B_ADS_PLAY = true;
			AppLovinManager.Instance.ShowAds();
			break;
		case AD_UnityAds:
			B_ADS_PLAY = true;
			UnityAdsManager.Instance.ShowAds();
			break;
		case AD_Vungle:
			B_ADS_PLAY = true;
			IVVungleManager.Instance.ShowAds();
			break;
		default:
			if (goCoverAds != null)
			{
				goCoverAds.SetActive(value: false);
			}
			B_ADS_PLAY = false;
			break;
        }
	}

	public void InvokeAdsFinishSucc()
	{
		// Invoke finds the method by its name string, so renaming OnAdsFinishedSucc breaks this
		// without a compile error; the Skip and Fail versions below do the same.
		Invoke("OnAdsFinishedSucc", 0.3f);
	}

	public void InvokeAdsFinishSkip()
	{
		Invoke("OnAdsFinishedSkip", 0.3f);
	}

	public void InvokeAdsFinishFail()
	{
		Invoke("OnAdsFinishedFail", 0.3f);
	}

	protected void OnAdsFinishedSucc()
	{
		OnAdsFinished(eAdsFinish.Success);
	}

	protected void OnAdsFinishedSkip()
	{
		OnAdsFinished(eAdsFinish.Skip);
	}

	protected void OnAdsFinishedFail()
	{
		OnAdsFinished(eAdsFinish.Fail);
	}

	public void OnAdsFinished(eAdsFinish eads)
	{
		B_ADS_PLAY = true;
		// Logged for every outcome, including failures, using the zone stored by ShowRewardAds.
		AnalyticsMgr.EventShowAds(strZoneName);
        switch (eads)
        {
            case eAdsFinish.Success:
                // This bookkeeping (ads-watched total, card 14, achievement refresh, score) runs
                // for every successful reward type before the type-specific reward.
                TCDataMgr.playData.AdsCount++;
                TCDataMgr.Instance.CheckCard(14);
                cmpAchieveMgr.ReInitItem(AchieveMgr.TYPE_Ads);
                LBACGCMgr.Instance.SaveACScore((int)LBACGCMgr.ACSCore.ADS, (int)TCDataMgr.playData.AdsCount, 1);
                // ADS_TYPE_RES (5) has a Success branch only, so skipping or failing the
                // new-restaurant ad calls nothing.
                switch (iRewardType)
                {
                case ADS_TYPE_FAIRY:
                    cmpUIGame.OpenPanelFairyR(true);
                    break;
                case ADS_TYPE_SHOP:
                    cmpShopMgr.ShopAdsComplete(iRewardIndex1, iRewardIndex2);
                    break;
                case ADS_TYPE_SURPRISE:
                    if (cmpDrinkMgr != null)
                    {
                        // The second argument is 1 on success and 0 on skip or fail.
                        cmpDrinkMgr.EventRewardReopen(iRewardIndex1, 1);
                    }
                    break;
                case ADS_TYPE_RES:
                    cmpUIGame.NewResAdsSuccess();
                    break;
                case ADS_TYPE_AUTOCOOK:
                    if (cmpACookMgr != null)
                    {
                        cmpACookMgr.GetEventRew();
                    }
                    break;
                }
                break;
            case eAdsFinish.Skip:
                switch (iRewardType)
                {
                case ADS_TYPE_FAIRY:
                    cmpUIGame.BtnFairyNoPressed();
                    break;
                case ADS_TYPE_SHOP:
                    cmpShopMgr.ShopBuyFail(iRewardIndex1, iRewardIndex2);
                    break;
                case ADS_TYPE_SURPRISE:
                    if (cmpDrinkMgr != null)
                    {
                        cmpDrinkMgr.EventRewardReopen(iRewardIndex1, 0);
                    }
                    break;
                case ADS_TYPE_AUTOCOOK:
                    if (cmpACookMgr != null)
                    {
                        cmpACookMgr.NoEventRew();
                    }
                    break;
                }
                break;
            case eAdsFinish.Fail:
                switch (iRewardType)
                {
                case ADS_TYPE_FAIRY:
                    cmpUIGame.BtnFairyNoPressed();
                    break;
                case ADS_TYPE_SHOP:
                    cmpShopMgr.ShopBuyFail(iRewardIndex1, iRewardIndex2);
                    break;
                case ADS_TYPE_SURPRISE:
                    if (cmpDrinkMgr != null)
                    {
                        cmpDrinkMgr.EventRewardReopen(iRewardIndex1, 0);
                    }
                    break;
                case ADS_TYPE_AUTOCOOK:
                    if (cmpACookMgr != null)
                    {
                        cmpACookMgr.NoEventRew();
                    }
                    break;
                }
                // Shown after the type-specific refusal, for every reward type.
                cmpUIGame.OpenPanelMessage(LocalizationText.GetText("msg_adsfail"));
                break;
        }
		// Cleanup runs for all three outcomes, so the flag and cover are reset even when no reward
		// branch matched.
		B_ADS_PLAY = false;
		if (goCoverAds != null)
		{
			goCoverAds.SetActive(value: false);
		}
	}

	private static int GetAvailableAds()
	{
		// Reward ads try Unity Ads, then Vungle, then AppLovin; the first that reports ready is
		// used.
		if (GetAdsAvailable(AD_UnityAds))
		{
			return AD_UnityAds;
		}
		if (GetAdsAvailable(AD_Vungle))
		{
			return AD_Vungle;
		}
		if (GetAdsAvailable(AD_AppLovin))
		{
			return AD_AppLovin;
		}
		return AD_NONE;
	}

	private static bool GetAdsAvailable(int adstype)
	{
		bool result = false;
		// Offline short-circuits before any network is queried, so every network counts as
		// unavailable.
		if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
		{
			return result;
		}
        switch (adstype)
        {
		case AD_AppLovin:
			return AppLovinManager.GetAdsAvailable();
		case AD_UnityAds:
			return UnityAdsManager.GetAdsAvailable();
		case AD_Vungle:
			return IVVungleManager.GetAdsAvailable();
		default:
			return result;
        }
	}

	/// <summary>
	/// Interstitials store no reward context, do not change the ad count and report no outcome to
	/// OnAdsFinished.
	/// </summary>
	public void ShowInterstitial()
	{
		B_ADS_PLAY = true;
		int availableInterstitial = GetAvailableInterstitial();
		// On this early return B_ADS_PLAY is cleared, because no ad will play.
		if (availableInterstitial == AD_NONE)
		{
			B_ADS_PLAY = false;
			return;
		}
		cmpConnectDBMgr.UpdateDataAndTime();
		if (goCoverAds != null)
		{
			goCoverAds.SetActive(value: true);
		}
        switch (availableInterstitial)
        {
		case AD_AppLovin:
			Debug.Log("AppLovin Interstitial");
			B_ADS_PLAY = true;
			AppLovinManager.Instance.ShowInterstitial();
			break;
		case AD_UnityAds:
			Debug.Log("UnityAds Interstitial");
			B_ADS_PLAY = true;
			UnityAdsManager.Instance.ShowInterstitial();
			break;
		case AD_Vungle:
			Debug.Log("Vungle Interstitial");
			B_ADS_PLAY = true;
			IVVungleManager.Instance.ShowInterstitial();
			break;
		default:
			Debug.Log("Default Interstitial");
			if (goCoverAds != null)
			{
				goCoverAds.SetActive(value: false);
			}
			B_ADS_PLAY = false;
			break;
        }
	}

	public void InvokeInterstitialFinish()
	{
		Debug.Log("InvokeInterstitialFinish");
		// Same name-based Invoke as the reward callbacks; renaming OnInterstitialFinished breaks
		// it.
		Invoke("OnInterstitialFinished", 0.3f);
	}

	public void OnInterstitialFinished()
	{
		Debug.Log("OnInterstitialFinished " + goCoverAds);
		B_ADS_PLAY = false;
		if (goCoverAds != null)
		{
			goCoverAds.SetActive(value: false);
		}
	}

	private static int GetAvailableInterstitial()
	{
		// Interstitials use a different order from reward ads: Unity Ads, then AppLovin, then
		// Vungle.
		if (GetInterstitialAvailable(AD_UnityAds))
		{
			return AD_UnityAds;
		}
		if (GetInterstitialAvailable(AD_AppLovin))
		{
			return AD_AppLovin;
		}
		if (GetInterstitialAvailable(AD_Vungle))
		{
			return AD_Vungle;
		}
		return AD_NONE;
	}

	private static bool GetInterstitialAvailable(int adstype)
	{
		bool result = false;
		if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
		{
			return result;
		}
        switch (adstype)
        {
		case AD_AppLovin:
			return AppLovinManager.GetInterstitialAvailable();
		case AD_UnityAds:
			return UnityAdsManager.GetInterstitialAvailable();
		case AD_Vungle:
			return IVVungleManager.GetInterstitialAvailable();
		default:
			return result;
        }
	}

	protected void InitUnityAds()
	{
		// Hands this component to the network manager; Start calls this before any request can be
		// made.
		UnityAdsManager.Instance.InitCmp(this);
	}

	protected void InitAppLovin()
	{
		AppLovinManager.Instance.InitCmp(this);
	}

	protected void InitVungle()
	{
		IVVungleManager.Instance.InitCmp(this);
	}
}
