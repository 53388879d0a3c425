/*
 * Singleton that shows Unity Ads rewarded and interstitial placements and forwards their outcome
 * to the AdsMgr set through InitCmp. The Start coroutine builds the ShowOptions for both
 * placements and, on supported platforms, initializes the SDK and waits until it is ready.
 * Rewarded results map onto AdsMgr.eAdsFinish values, while any interstitial result simply reports
 * that the interstitial ended. Both result handlers do nothing until InitCmp has supplied an
 * AdsMgr.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsManager : MonoBehaviour
{
	//Get Instance
	private static UnityAdsManager _instance;
	public static UnityAdsManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(UnityAdsManager)) as UnityAdsManager;
				if(_instance == null)
				{
					_instance = new GameObject("UnityAdsManager").AddComponent<UnityAdsManager>();
				}
			}
			return _instance;
		}
	}

	protected AdsMgr	cmpAdsMgr;

	public const string	UnityAds_ID = "UNITY_ADS_GAME_ID";
	public const string	PID_Reward = "rewardedVideo";
	public const string	PID_Interstitial = "video";

	protected ShowOptions	showOptions;
	protected ShowOptions	showOptionsInterstitial;

	// Use this for initialization
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	IEnumerator Start()
	{
		// The result callbacks are attached before the wait, so an ad shown meanwhile still reports.
		showOptions = new ShowOptions();
		showOptionsInterstitial = new ShowOptions();

		showOptions.resultCallback = HandleShowResult;
		showOptionsInterstitial.resultCallback = HandleShowInterstitial;

		if(Advertisement.isSupported && !Advertisement.isInitialized)
		{
			Advertisement.Initialize(UnityAds_ID, false);

			// Polls every half second with no time limit until the SDK is initialized and its
			// default placement is ready.
			while(!Advertisement.isInitialized || !Advertisement.IsReady())
				yield return new WaitForSeconds(0.5f);
		}

		yield return null;
	}

	public void InitCmp(AdsMgr adsmgr)
	{
		cmpAdsMgr = adsmgr;
	}

	//Ads
	public void ShowAds()
	{
		// Check if Ads ready
		if (Advertisement.IsReady(PID_Reward))
		{
			Advertisement.Show(PID_Reward, showOptions);
		}
		else
		{
			// When the rewarded placement is not ready the failure is reported at once rather than
			// waiting.
			cmpAdsMgr.InvokeAdsFinishFail();
		}
	}

	public void HandleShowResult(ShowResult result)
	{
		if(cmpAdsMgr == null)
		{
			return;
		}
		switch (result)
		{
		case ShowResult.Finished:
			cmpAdsMgr.OnAdsFinished(AdsMgr.eAdsFinish.Success);
			break;
		case ShowResult.Skipped:
			cmpAdsMgr.OnAdsFinished(AdsMgr.eAdsFinish.Skip);
			break;
		case ShowResult.Failed:
			cmpAdsMgr.OnAdsFinished(AdsMgr.eAdsFinish.Fail);
			break;
		// Any other result value is ignored, so AdsMgr gets no report for it.
		default:
			break;
		}
	}

	public static bool GetAdsAvailable()
	{
		return Advertisement.IsReady(PID_Reward);
	}

	public void ShowInterstitial()
	{
		// Check if UnityAds ready before calling Show method:
		if (Advertisement.IsReady(PID_Interstitial))
		{
			Advertisement.Show(PID_Interstitial, showOptionsInterstitial);
		}
		else
		{
			cmpAdsMgr.InvokeInterstitialFinish();
		}
	}

	public void HandleShowInterstitial(ShowResult result)
	{
		if(cmpAdsMgr == null)
		{
			return;
		}
		// Finished, skipped and failed interstitials are all reported the same way.
		cmpAdsMgr.InvokeInterstitialFinish();
	}

	public static bool GetInterstitialAvailable()
	{
		return Advertisement.IsReady(PID_Interstitial);
	}
}
