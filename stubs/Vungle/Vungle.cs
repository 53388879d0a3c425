// Stands in for the Vungle 5.x Unity SDK (global namespace): init reports onInitializeEvent on the next
// frame, loaded placements are ready, and a played ad reports onAdFinishedEvent on the next frame.
using System;
using System.Collections.Generic;

public class AdFinishedEventArgs
{
	public bool IsCompletedView { get; set; }
}

public class Vungle
{
	// Test hook: what a played ad reports (Skipped = not watched to the end), or NotReady = no ad.
	public enum TestResult { Finished, Skipped, NotReady }
	public static TestResult testResult = TestResult.Finished;

	public static event Action onInitializeEvent;
	public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;

	static bool bInit;
	static readonly HashSet<string> setLoaded = new HashSet<string>();

	public static void init(string appId, string[] placements)
	{
		SdkLater.Run(() =>
		{
			bInit = true;
			if (onInitializeEvent != null)
			{
				onInitializeEvent();
			}
		});
	}

	public static void loadAd(string placementID)
	{
		if (bInit)
		{
			setLoaded.Add(placementID);
		}
	}

	public static bool isAdvertAvailable(string placementID)
	{
		return setLoaded.Contains(placementID) && testResult != TestResult.NotReady;
	}

	public static void playAd(string placementID)
	{
		if (!isAdvertAvailable(placementID))
		{
			return;
		}
		AdFinishedEventArgs args = new AdFinishedEventArgs { IsCompletedView = testResult == TestResult.Finished };
		SdkLater.Run(() =>
		{
			if (onAdFinishedEvent != null)
			{
				onAdFinishedEvent(placementID, args);
			}
		});
	}

	public static void onPause()
	{
	}

	public static void onResume()
	{
	}
}
