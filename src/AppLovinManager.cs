/*
 * Singleton wrapper over the AppLovin SDK that shows rewarded and interstitial ads and reports
 * their outcome to the AdsMgr given by InitCmp. Awake initializes the SDK and registers this
 * object's name as listener, so SDK event strings arrive in onAppLovinEventReceived. While an ad
 * is displayed, game time and audio are paused; the hide events restore them, report the result
 * and load the next ad. The static flags carry state between events: whether a reward was approved
 * and whether an ad of each kind is playing. InitCmp must be called before showing ads, since
 * every result goes through cmpAdsMgr.
 */
using UnityEngine;

public class AppLovinManager : MonoBehaviour
{
	private static AppLovinManager _instance = null;
	protected AdsMgr	cmpAdsMgr = null;

	//임시 변수
	private static bool		bReward;			//보상형 광고 보여줄 수 있는지
	private static bool		bRewardPlay;		//보상형 재생했는지
	private static bool		bInterstitialPlay;	//전면형 재생했는지

	public static AppLovinManager Instance
	{
		get
		{
			if(_instance == null )
			{
				_instance = FindObjectOfType(typeof(AppLovinManager)) as AppLovinManager;

				if(_instance == null)
				{
					// The created object's name matches the listener name given to the SDK in
					// Awake.
					_instance = new GameObject("AppLovinManager").AddComponent<AppLovinManager>();
				}
			}
			return _instance;
		}
	}

	void Awake()
	{
		bReward = false;
		bRewardPlay = false;
		bInterstitialPlay = false;
		DontDestroyOnLoad(gameObject);

		// AppLovin 초기화
		AppLovin.InitializeSdk();
		
		AppLovin.SetUnityAdListener("AppLovinManager");
	}

	void Start()
	{
		AppLovin.LoadRewardedInterstitial();
	}

	public void InitCmp(AdsMgr adsmgr)
	{
		cmpAdsMgr = adsmgr;
	}

	public void ShowAds()
	{
		// 보상형 광고 재생
		if(AppLovin.IsIncentInterstitialReady())
		{
			AppLovin.ShowRewardedInterstitial();
		}
		else
		{
			// With no ad ready the failure is reported at once and a new load is started for the
			// next request.
			cmpAdsMgr.InvokeAdsFinishFail();
			AppLovin.LoadRewardedInterstitial();
		}
	}

	public static bool GetAdsAvailable()
	{
		return AppLovin.IsIncentInterstitialReady();
	}

	public void ShowInterstitial()
	{
		if(AppLovin.HasPreloadedInterstitial())
		{
			AppLovin.ShowInterstitial();
		}
		else
		{
			cmpAdsMgr.InvokeInterstitialFinish();
			AppLovin.PreloadInterstitial();
		}
	}

	public static bool GetInterstitialAvailable()
	{
		return AppLovin.HasPreloadedInterstitial();
	}

	// 광고 이벤트 콜백 (매우 중요)
	void onAppLovinEventReceived(string ev)
	{
		//보상형 광고 재생
		if(ev.Contains("DISPLAYEDREWARDED"))
		{
			// Clearing the approval here means only a REWARDAPPROVEDINFO seen during this ad
			// counts as success.
			bReward = false;
			bRewardPlay = true;
			Time.timeScale = 0f;
			AudioListener.pause = true;
		}

		//보상형 광고 보다가 중지(실패)
		if(ev.Contains("USERCLOSEDEARLY"))
		{
			bReward = false;
			// Results are reported only for an ad this object saw displayed, so a close event
			// without a display does nothing.
			if(bRewardPlay)
			{
				Time.timeScale = 1f;
				AudioListener.pause = false;
				cmpAdsMgr.InvokeAdsFinishSkip();
				bRewardPlay = false;
			}
		}
		else if(ev.Contains("REWARDAPPROVEDINFO"))		//보상형 광고 보상 획득(즉, 성공)
		{
			// Approval is only recorded here; the outcome is reported when the ad hides.
			bReward = true;
		}

		if(ev.Contains("HIDDENREWARDED"))				//보상형 광고 종료
		{
			if(bRewardPlay)
			{
				Time.timeScale = 1f;
				AudioListener.pause = false;
				if(bReward)
					cmpAdsMgr.InvokeAdsFinishSucc();
				else
					cmpAdsMgr.InvokeAdsFinishSkip();
				bRewardPlay = false;
			}
			AppLovin.LoadRewardedInterstitial();
		}

		//전면형 광고 재생
		if(ev.Contains("DISPLAYEDINTER"))
		{
			bInterstitialPlay = true;
			Time.timeScale = 0f;
			AudioListener.pause = true;
		}

		//전면형 광고 종료
		if(ev.Contains("HIDDENINTER"))
		{
			if(bInterstitialPlay)
			{
				Time.timeScale = 1f;
				AudioListener.pause = false;
				cmpAdsMgr.InvokeInterstitialFinish();
				bInterstitialPlay = false;
			}
			AppLovin.PreloadInterstitial();
		}
		//전면형 광고도 없을 시
		if(ev.Contains("LOADINTERFAILED"))
		{
			// A failed load also ends a playing interstitial so the game is not left paused.
			if(bInterstitialPlay)
			{
				Time.timeScale = 1f;
				AudioListener.pause = false;
				cmpAdsMgr.InvokeInterstitialFinish();
				bInterstitialPlay = false;
			}
			AppLovin.PreloadInterstitial();
		}
	}
}
