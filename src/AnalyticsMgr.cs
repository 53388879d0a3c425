/*
 * Game events become log lines: each public Event method picks a fixed event name and hands its
 * values to LogEvent, which formats them. EventNewDay, EventCookLv and EventNewRes take no
 * arguments and read their counter from TCDataMgr.playData instead.
 */
using UnityEngine;

/// <summary>
/// Game analytics events. No analytics service is attached: each event is one log line.
/// </summary>
public static class AnalyticsMgr
{
	/// <summary>
	/// Values are joined with single spaces after the name, so EventGetCard(2, 15) logs "Analytics
	/// GetCard 2 15"; with no values the line ends in a trailing space.
	/// </summary>
	static void LogEvent(string sevent, params object[] args)
	{
		Debug.Log("Analytics " + sevent + " " + string.Join(" ", args));
	}

	/// <summary>
	/// The logged number is whatever the counter holds when this runs.
	/// </summary>
	public static void EventNewDay() { LogEvent("NewDay", TCDataMgr.playData.ConnectCount); }
	public static void EventCookLv() { LogEvent("CookLv", TCDataMgr.playData.CookLevel); }
	public static void EventNewRes() { LogEvent("NewRes", TCDataMgr.playData.NewResCount); }
	public static void EventShowAds(string szone) { LogEvent("ShowAds", szone); }
	public static void EventClearContest(int iround) { LogEvent("ClearContest", iround); }
	public static void EventFirstClearContest(int iround) { LogEvent("FirstClearContest", iround); }
	public static void EventGetCard(int itype, int id) { LogEvent("GetCard", itype, id); }
	public static void EventGetCustomP(int icount, int igroup, int inum) { LogEvent("GetCustomP", icount, igroup, inum); }
	public static void EventGetCustomSkin(int itype, int id) { LogEvent("GetCustomSkin", itype, id); }
	public static void EventGetKitchen(int icount, int itype, int inum) { LogEvent("GetKitchen", icount, itype, inum); }
	public static void EventGetWorld(int id) { LogEvent("GetWorld", id); }
	public static void EventUseDia(string sitem, int iamount) { LogEvent("UseDia", sitem, iamount); }
	public static void EventUsePrs(string sitem, int ilevel) { LogEvent("UsePrs", sitem, ilevel); }

	// The receipt and its signature are not logged.
	public static void EventUseCash(string ssku, decimal price, string scurrency, string sreceipt, string ssignature)
	{
		// Each value is turned to text with the current culture, so a price of 1.99 may read
		// "1,99".
		LogEvent("UseCash", ssku, price, scurrency);
	}
}
