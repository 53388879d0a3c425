// Stands in for the Unity Ads 2.x SDK (UnityEngine.Advertisements): initialised at once, ready, and a
// shown ad reports its result to ShowOptions.resultCallback on the next frame.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		// Test hook: the result every shown ad reports; null = no ad is ready. Default Finished.
		public static ShowResult? testResult = ShowResult.Finished;

		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId, bool testMode)
		{
			isInitialized = true;
		}

		public static bool IsReady()
		{
			return IsReady(null);
		}

		public static bool IsReady(string placementId)
		{
			return isInitialized && testResult != null;
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			ShowResult result = IsReady(placementId) ? testResult.Value : ShowResult.Failed;
			SdkLater.Run(() =>
			{
				if (showOptions != null && showOptions.resultCallback != null)
				{
					showOptions.resultCallback(result);
				}
			});
		}
	}
}
