using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Vungle wrapper. It kept alive across scenes and loads both placements only after the SDK reports
/// it is initialised.
/// </summary>
public class IVVungleManager : MonoBehaviour
{
	//Get Instance
	private static IVVungleManager _instance;
	public static IVVungleManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(IVVungleManager)) as IVVungleManager;
				if(_instance == null)
				{
					_instance = new GameObject("IVVungleManager").AddComponent<IVVungleManager>();
				}
			}
			return _instance;
		}
	}

	protected AdsMgr	cmpAdsMgr = null;

	protected const string	appID = "VUNGLE_APP_ID";
	protected const string	rewardedID = "VUNGLE_REWARDED_PLACEMENT_ID";
	protected const string	interstitialID = "VUNGLE_INTERSTITIAL_PLACEMENT_ID";

	void Awake()
	{
		DontDestroyOnLoad(gameObject);

		// Vungle.init needs the placement IDs as an array. The dictionary only builds that list.
		Dictionary<string, bool>	placementDictionary = new Dictionary<string, bool>{{rewardedID, false}, {interstitialID, false}};
		string[] placementIdArray = new string[placementDictionary.Keys.Count];
		placementDictionary.Keys.CopyTo(placementIdArray, 0);

		// subscribe to the v.onInitializeEvent (fires once initialization has successfully completed)
		Vungle.onInitializeEvent += Vungle_onInitializeEvent;
		
		// start Vungle SDK
		Vungle.init(appID, placementIdArray);
	}

	private void Vungle_onInitializeEvent()
	{
		// The finish handler is attached only after initialisation, so results from before then
		// are not received.
		Vungle.onAdFinishedEvent += Vungle_onAdFinishedEvent;

		// load the ad (assuming you have a placement enabled for this particular ad
		Vungle.loadAd(rewardedID);
		Vungle.loadAd(interstitialID);
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// in some scenarios you will want to pause ad playback depending on your application's state
		// e.g. if the passed in pauseStatus variable is true pause ad playback, otherwise resume it
		if(pauseStatus)
			Vungle.onPause();
		else
			Vungle.onResume();
	}

	public void InitCmp(AdsMgr adsmgr)
	{
		cmpAdsMgr = adsmgr;
	}

	public void ShowAds()
	{
		// check to see if an ad is available in our cache
		if (Vungle.isAdvertAvailable(rewardedID))
		{
			// play the ad
			Vungle.playAd(rewardedID);
		}
		else
		{
			cmpAdsMgr.InvokeAdsFinishFail();
		}
	}

	public static bool GetAdsAvailable()
	{
		return Vungle.isAdvertAvailable(rewardedID);
	}

	public void ShowInterstitial()
	{
		// check to see if an ad is available in our cache
		if (Vungle.isAdvertAvailable(interstitialID))
		{
			// play the ad
			Vungle.playAd(interstitialID);
		}
		else
		{
			cmpAdsMgr.InvokeInterstitialFinish();
		}
	}

	public static bool GetInterstitialAvailable()
	{
		return Vungle.isAdvertAvailable(interstitialID);
	}

	private void Vungle_onAdFinishedEvent(string placementID, AdFinishedEventArgs args)
	{
		if(rewardedID.Equals(placementID))
		{
			// Sets a flag whenever a rewarded ad finishes, whether or not it was watched in full.
			CafeEncryptedPlayerPrefs.SetInt("Vungle_Reward_Check", 1);
			if(args.IsCompletedView)
				cmpAdsMgr.InvokeAdsFinishSucc();
			else
				cmpAdsMgr.InvokeAdsFinishFail();
		}
		else if(interstitialID.Equals(placementID))
		{
			// Only the interstitial placement is reloaded here after it finishes.
			cmpAdsMgr.InvokeInterstitialFinish();
			Vungle.loadAd(interstitialID);
		}
	}
}
