// Stands in for the legacy AppLovin Unity plugin (global class AppLovin): ads load at once, and a shown ad
// sends its events, as the plugin does, to the method onAppLovinEventReceived(string) of the listener
// object named by SetUnityAdListener: the "displayed" event on the next frame, the end on the one after.
using System.Reflection;
using UnityEngine;

public class AppLovin
{
	// Test hook: what a shown ad reports (Skipped = closed early), or NotReady = no ad loaded.
	public enum TestResult { Finished, Skipped, NotReady }
	public static TestResult testResult = TestResult.Finished;

	static bool bInit, bRewarded, bInter;
	static string sListener;

	public static void InitializeSdk()
	{
		// the SDK preloads an interstitial by itself
		bInit = bInter = true;
	}

	public static void SetUnityAdListener(string gameObjectToNotify)
	{
		sListener = gameObjectToNotify;
	}

	public static void LoadRewardedInterstitial()
	{
		bRewarded = bInit;
	}

	public static void PreloadInterstitial()
	{
		bInter = bInit;
	}

	public static bool IsIncentInterstitialReady()
	{
		return bRewarded && testResult != TestResult.NotReady;
	}

	public static bool HasPreloadedInterstitial()
	{
		return bInter && testResult != TestResult.NotReady;
	}

	public static void ShowRewardedInterstitial()
	{
		if (!IsIncentInterstitialReady())
		{
			return;
		}
		bRewarded = false;
		string send = testResult == TestResult.Finished ? "REWARDAPPROVEDINFO" : "USERCLOSEDEARLY";
		SdkLater.Run(() => Send("DISPLAYEDREWARDED"), () => { Send(send); Send("HIDDENREWARDED"); });
	}

	public static void ShowInterstitial()
	{
		if (!HasPreloadedInterstitial())
		{
			return;
		}
		bInter = false;
		SdkLater.Run(() => Send("DISPLAYEDINTER"), () => Send("HIDDENINTER"));
	}

	// As UnitySendMessage: the method of each component of the object with the listener's name.
	static void Send(string ev)
	{
		foreach (MonoBehaviour cmp in Object.FindObjectsOfType(typeof(MonoBehaviour)))
		{
			MethodInfo mi = cmp.name == sListener ? cmp.GetType().GetMethod("onAppLovinEventReceived", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(string) }, null) : null;
			if (mi != null)
			{
				mi.Invoke(cmp, BindingFlags.DoNotWrapExceptions, null, new object[] { ev }, null);
			}
		}
	}
}
