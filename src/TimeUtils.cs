using UnityEngine;
using System;
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;

/// <summary>
/// Game clock. Network time is the Date header of the URL in the TIME_SERVER_URL environment
/// variable; without it, or while requests fail, IsNetworkTime stays false and callers fall back
/// to the local clock (SetDTNow). Between syncs the time runs on with Time.realtimeSinceStartup.
/// </summary>
public static class TimeUtils
{
	const string ENV_TIME_URL = "TIME_SERVER_URL";

	static readonly HttpClient client = new HttpClient() { Timeout = TimeSpan.FromSeconds(3) };

	static bool bNetwork = false;
	static bool bBase = false;
	static DateTime dtBase;
	static float fBaseReal;
	// Real-time stamp and game time of the last pause/quit; only needed within one run.
	static float fRealLast = -1f;
	static DateTime dtLast;
	static Task<HttpResponseMessage> taskRetry;

	public static bool IsNetworkTime()
	{
		// Takes the answer of the request SetDTNow left running (the callers poll this).
		if (taskRetry != null && taskRetry.IsCompleted)
		{
			if (!bNetwork)
				SetNetworkTime(taskRetry);
			taskRetry = null;
		}
		return bNetwork;
	}

	/// <summary>
	/// Fetches the network time; the wait is bounded by the client's 3 s timeout.
	/// </summary>
	public static IEnumerator RecvDateTime()
	{
		Task<HttpResponseMessage> task = Request();
		if (task == null)
			yield break;

		((IAsyncResult)task).AsyncWaitHandle.WaitOne();
		SetNetworkTime(task);
		yield return null;
	}

	/// <summary>
	/// Takes the current time at once (on resume): re-syncs with the server if network time was
	/// obtained before, since the clock may have been stopped while away; else uses the local
	/// clock.
	/// </summary>
	public static void SetDTNowInstant()
	{
		if (!bNetwork)
		{
			SetDTNow();
			return;
		}

		// On failure it keeps running on from the last network time.
		Task<HttpResponseMessage> task = Request();
		if (task != null)
		{
			((IAsyncResult)task).AsyncWaitHandle.WaitOne();
			SetNetworkTime(task);
		}
	}

	/// <summary>
	/// Local-time fallback. It also asks the server again in the background, so a caller that
	/// polls IsNetworkTime (every 30 s in ConnectDBMgr) gets network time once the server answers;
	/// the time is then off by up to the polling delay.
	/// </summary>
	public static void SetDTNow()
	{
		SetBase(DateTime.Now);
		if (taskRetry == null)
			taskRetry = Request();
	}

	public static DateTime NowInstant()
	{
		if (!bBase)
			return DateTime.Now;

		return dtBase.AddSeconds(Time.realtimeSinceStartup - fBaseReal);
	}

	/// <summary>
	/// Seconds since the last connect (PlayData.LatestConnect); 0 on the first run.
	/// </summary>
	public static long GetReAccessTime()
	{
		return GetSecondsSince(TCDataMgr.playData.LatestConnect);
	}

	/// <summary>
	/// Seconds since the last connect made with network time (PlayData.LatestConnectN); 0 without
	/// network time, so a changed local clock gives nothing.
	/// </summary>
	public static long GetReAccessTimeN()
	{
		if (!bNetwork)
			return 0;

		return GetSecondsSince(TCDataMgr.playData.LatestConnectN);
	}

	public static void SetRealTimeLast()
	{
		fRealLast = Time.realtimeSinceStartup;
		dtLast = NowInstant();
	}

	/// <summary>
	/// Real seconds since SetRealTimeLast (the last pause or scene exit); 0 if none. With network
	/// time, the network clock's move since then (re-synced by SetDTNowInstant) when it is longer.
	/// </summary>
	public static long GetRealTimeStamp()
	{
		if (fRealLast < 0)
			return 0;

		long lreal = (long)Math.Max(0f, Time.realtimeSinceStartup - fRealLast);
		return bNetwork ? Math.Max(lreal, GetSecondsSince(dtLast)) : lreal;
	}

	static long GetSecondsSince(DateTime dtlast)
	{
		if (dtlast.Equals(DateTime.MinValue))
			return 0;

		return Math.Max(0L, (long)(NowInstant() - dtlast).TotalSeconds);
	}

	static Task<HttpResponseMessage> Request()
	{
		string surl = Environment.GetEnvironmentVariable(ENV_TIME_URL);
		if (string.IsNullOrEmpty(surl))
			return null;

		try
		{
			return client.GetAsync(surl);
		}
		catch (Exception e)
		{
			Debug.Log("TimeUtils : " + e.Message);
			return null;
		}
	}

	static void SetNetworkTime(Task<HttpResponseMessage> task)
	{
		if (task.Status != TaskStatus.RanToCompletion)
		{
			Debug.Log("TimeUtils : no network time");
			return;
		}

		using (HttpResponseMessage res = task.Result)
		{
			if (!res.Headers.Date.HasValue)
				return;

			SetBase(res.Headers.Date.Value.LocalDateTime);
			bNetwork = true;
		}
	}

	static void SetBase(DateTime dt)
	{
		dtBase = dt;
		fBaseReal = Time.realtimeSinceStartup;
		bBase = true;
	}
}
