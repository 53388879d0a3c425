/*
 * Schedules two local notifications for bonuses: a short one about 12 hours ahead and a long one
 * 24 hours 15 minutes ahead. Any time that falls in the night window is moved to 08:30. Each
 * schedule is stored as an '@'-joined record in PlayerPrefs. CheckNotiRew later parses those
 * records and opens the matching bonus panel on the scheduled day, once the scheduled time has
 * passed. GetBonusShort and GetBonusLong pay 10 or 20 times the scaled cook reward and mark the
 * attendance record. Each public method returns early without network time.
 */
using System.Collections.Generic;
using UnityEngine;
using ScottGarland;

//--------------------------------------------
// 출,퇴근 보너스를 관리                              
//--------------------------------------------
public class NotiRewMgr : MonoBehaviour {
	/// <summary>
	/// The night window runs from 23:00 to 08:30.
	/// </summary>
	protected static readonly System.TimeSpan	TS_N_BEGIN	= new System.TimeSpan(23, 0, 0);	// 야간 시작 시간
	protected static readonly System.TimeSpan	TS_N_END	= new System.TimeSpan(8, 30, 0);	// 야간 종료 시간
	/// <summary>
	/// Offsets in minutes: 720 and 1455.
	/// </summary>
	protected const double	ADD_SHORT	= 12 * 60 + 0;		// +12:00
	protected const double	ADD_LONG	= 24 * 60 + 15;		// +24:15

	/// <summary>
	/// The parsed form of a stored record. BeginAt and EndAt hold DateTime ticks.
	/// </summary>
	protected struct sCurNoti{
		public int	Index;
		public int	RewType;
		public long	BeginAt;
		public long	EndAt;
		public string NotiText;
	}

	protected bool	bNotify;
	protected List<int>	iEnableList;

	[Header("Manager Component")]
	public ConnectDBMgr	cmpConnectDBMgr;
	public UIGame		cmpUIGame;
	public TapChefPluginMgr	cmpTapChefPluginMgr;
	//--------------
	protected bool		bLoading = true;

    //-----------------
    // Use this for initialization
	void Awake(){
        bLoading = true;
	}

	// Use this for initialization
	void Start () {
        bLoading = false;
	}

	// 출,퇴근 보너스 예약
	public void SendNotiRew(){
		// Pending notifications are cancelled first, so every call reschedules from scratch.
		cmpTapChefPluginMgr.CancelNotificationAll();
		bNotify	= false;

		if(!TimeUtils.IsNetworkTime())		return;
		// 출,퇴근을 다안받고 예약되어 있지 않을때
		if(Global.bNotification && !bNotify){
			bNotify	= true;
			
			// 출근
			System.DateTime dtadd	= System.DateTime.Now.AddMinutes(ADD_SHORT);
			// 12시턴 체크
			if(dtadd.TimeOfDay > TS_N_BEGIN){
				dtadd	= dtadd.AddDays(1);
				dtadd	= new System.DateTime(dtadd.Year, dtadd.Month, dtadd.Day, TS_N_END.Hours, TS_N_END.Minutes, TS_N_END.Seconds);
			}
			else if(dtadd.TimeOfDay < TS_N_END){
				dtadd	= new System.DateTime(dtadd.Year, dtadd.Month, dtadd.Day, TS_N_END.Hours, TS_N_END.Minutes, TS_N_END.Seconds);
			}
			
			// 이전에 받은 내역이 없을때
			if(!cmpConnectDBMgr.GetAttendShort(dtadd)){
				System.DateTime dtendday	= new System.DateTime(dtadd.Year, dtadd.Month, dtadd.Day, 0, 0, 0);
				dtendday	= dtendday.AddDays(1);

				// Random.Range(1, 5) chooses one of four text keys.
				string stxt	= LocalizationText.GetText("noti_short" + Random.Range(1, 5)) + " " + LocalizationText.GetText("noti_end");
				// 인덱스@타입@시작일@종료일@텍스트
				string	sadddata		= Singleton<StringCombineMgr>.Instance.CombineAll(0, '@', 0, '@', dtadd.Ticks, '@', dtendday.Ticks, '@', stxt);
				PlayerPrefs.SetString("notishort", sadddata);

				// The delay is in milliseconds. Fractional seconds are dropped before the
				// multiply.
				long lAdddif = (long)(dtadd - System.DateTime.Now).TotalSeconds * 1000;
				cmpTapChefPluginMgr.SendNotification(lAdddif, stxt, LocalizationText.GetText("tapchef_title"), stxt, true, true, false, "notifyicongg", "notifyicon_small");
			}
			else{
				PlayerPrefs.SetString("notishort", string.Empty);
			}
			
			// 퇴근
			System.DateTime dtendadd	= System.DateTime.Now.AddMinutes(ADD_LONG);
			// 12시턴 체크
			if(dtendadd.TimeOfDay > TS_N_BEGIN){
				dtendadd	= dtendadd.AddDays(1);
				dtendadd	= new System.DateTime(dtendadd.Year, dtendadd.Month, dtendadd.Day, TS_N_END.Hours, TS_N_END.Minutes, TS_N_END.Seconds);
			}
			else if(dtendadd.TimeOfDay < TS_N_END){
				dtendadd	= new System.DateTime(dtendadd.Year, dtendadd.Month, dtendadd.Day, TS_N_END.Hours, TS_N_END.Minutes, TS_N_END.Seconds);
			}
			
			// 이전에 받은 내역이 없을때
			if(!cmpConnectDBMgr.GetAttendLong(dtendadd)){
				System.DateTime dtendday	= new System.DateTime(dtendadd.Year, dtendadd.Month, dtendadd.Day, 0, 0, 0);
				dtendday	= dtendday.AddDays(1);
				
				string stxt	= LocalizationText.GetText("noti_long1") + " " + LocalizationText.GetText("noti_end");
				// 인덱스@타입@시작일@종료일@텍스트
				string	sadddata		= Singleton<StringCombineMgr>.Instance.CombineAll(0, '@', 0, '@', dtendadd.Ticks, '@', dtendday.Ticks, '@', stxt);
				PlayerPrefs.SetString("notilong", sadddata);
				
				long lAdddif = (long)(dtendadd - System.DateTime.Now).TotalSeconds * 1000;
				cmpTapChefPluginMgr.SendNotification(lAdddif, stxt, LocalizationText.GetText("tapchef_title"), stxt, true, true, false, "notifyicongg", "notifyicon_small");
			}
			else{
				PlayerPrefs.SetString("notilong", string.Empty);
			}
			
			// Writes both records to storage at once.
			PlayerPrefs.Save();
		}
	}

	// 출,퇴근보너스 체크
	public void CheckNotiRew(){
		cmpTapChefPluginMgr.CancelNotificationAll();
		bNotify	= false;

		if(!TimeUtils.IsNetworkTime())		return;
		if(TCDataMgr.curAttendData == null)		return;

		if(!TCDataMgr.curAttendData.GetShort){
			// 출근
			string sstore	= PlayerPrefs.GetString("notishort" , string.Empty);
			if(sstore != null && sstore.Length > 0){
				string[] sstr	= sstore.Split('@');
				// Records with fewer than five fields are skipped.
				if(sstr.Length >= 5){
					sCurNoti cnoti	= new sCurNoti();
					cnoti.Index		= int.Parse(sstr[0]);
					cnoti.RewType	= int.Parse(sstr[1]);
					cnoti.BeginAt	= long.Parse(sstr[2]);
					cnoti.EndAt		= long.Parse(sstr[3]);
					cnoti.NotiText	= sstr[4];

					// 시간이 된경우
					if(System.DateTime.Now >= new System.DateTime(cnoti.BeginAt)){
						if(System.DateTime.Now.Date < new System.DateTime(cnoti.EndAt)){
							// The amount shown is the one GetBonusShort pays: the scaled cook
							// reward times 10.
							cmpUIGame.OpenTimeShortPanel((BigInteger.MultiplyFloat(TCDataMgr.playData.CurCookRew, Singleton<CRewardMgr>.Instance.GetTotalPercent(TCDataMgr.playData.CookLevel, CookMgr.GetFoodIndex(), TCDataMgr.playData.BonusCook) * Singleton<TGoldMgr>.Instance.GetTotalPercent()) * 10).ToStringFormat(), cnoti.NotiText);
						}
					}
				}						
			}
		}

		if(!TCDataMgr.curAttendData.GetLong){
			// 퇴근
			string sstore2	= PlayerPrefs.GetString("notilong" , string.Empty);
			if(sstore2 != null && sstore2.Length > 0){
				string[] sstr	= sstore2.Split('@');
				if(sstr.Length >= 5){
					sCurNoti cnoti	= new sCurNoti();
					cnoti.Index		= int.Parse(sstr[0]);
					cnoti.RewType	= int.Parse(sstr[1]);
					cnoti.BeginAt	= long.Parse(sstr[2]);
					cnoti.EndAt		= long.Parse(sstr[3]);
					cnoti.NotiText	= sstr[4];

					// 시간이 된경우
					if(System.DateTime.Now >= new System.DateTime(cnoti.BeginAt)){
						if(System.DateTime.Now.Date < new System.DateTime(cnoti.EndAt)){
							// The amount shown is the scaled cook reward times 20, the same as
							// GetBonusLong pays.
							cmpUIGame.OpenTimeLongPanel((BigInteger.MultiplyFloat(TCDataMgr.playData.CurCookRew, Singleton<CRewardMgr>.Instance.GetTotalPercent(TCDataMgr.playData.CookLevel, CookMgr.GetFoodIndex(), TCDataMgr.playData.BonusCook) * Singleton<TGoldMgr>.Instance.GetTotalPercent()) * 20).ToStringFormat(), cnoti.NotiText);
						}
					}
				}
			}
		}
	}

	// 출,퇴근 보너스를 받는다
	public void GetBonusShort(){
		if(!TimeUtils.IsNetworkTime())		return;
		
		Singleton<GameMoneyMgr>.Instance.AddMoney(BigInteger.MultiplyFloat(TCDataMgr.playData.CurCookRew, Singleton<CRewardMgr>.Instance.GetTotalPercent(TCDataMgr.playData.CookLevel, CookMgr.GetFoodIndex(), TCDataMgr.playData.BonusCook) * Singleton<TGoldMgr>.Instance.GetTotalPercent()) * 10);
		cmpUIGame.SetGameMoney();

		// Setting GetShort and saving the record makes CheckNotiRew skip the short panel from then
		// on.
		TCDataMgr.curAttendData.GetShort	= true;
		cmpConnectDBMgr.UpdateAttendData(TCDataMgr.curAttendData);
	}

	public void GetBonusLong(){
		if(!TimeUtils.IsNetworkTime())		return;
		
		Singleton<GameMoneyMgr>.Instance.AddMoney(BigInteger.MultiplyFloat(TCDataMgr.playData.CurCookRew, Singleton<CRewardMgr>.Instance.GetTotalPercent(TCDataMgr.playData.CookLevel, CookMgr.GetFoodIndex(), TCDataMgr.playData.BonusCook) * Singleton<TGoldMgr>.Instance.GetTotalPercent()) * 20);
		cmpUIGame.SetGameMoney();

		// Setting GetLong and saving the record makes CheckNotiRew skip the long panel from then
		// on.
		TCDataMgr.curAttendData.GetLong	= true;
		cmpConnectDBMgr.UpdateAttendData(TCDataMgr.curAttendData);
	}
}
