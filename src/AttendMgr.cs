using UnityEngine;

/// <summary>
/// Daily attendance popup. ConnectDBMgr.CheckLatestConnect advances AttendCount (day 1..7 of the
/// week) and AttendGrade (the week) on a new day and sets AttendGet to GET_NOGIVEUSE; the claim
/// button here pays the day and sets it to GET_NEWUSE, so the streak goes on the next day.
/// </summary>
public class AttendMgr : MonoBehaviour
{
	// Diamonds per attendance day: day n of the week pays n times this
	protected const int I_AttendDia = 10;
	// The 7th day of weeks 1..3 also grants that week's event costume (CustomMgr.GetEventCustom)
	protected const int I_AttendDayMax = 7;
	protected const int I_EventGradeMax = 3;

	// True when this is the very first connect (no network-time connect saved yet)
	protected bool bFirstAttend;

	[Header("Attend UI")]
	public GameObject goPanelAttend;
	public UILabel lblAttendDay;
	public UILabel lblAttendRew;
	// Shown on event days (costume gift)
	public GameObject goAttendCustom;

	[Header("Manager Component")]
	public ConnectDBMgr cmpConnectDBMgr;
	public CustomMgr cmpCustomMgr;
	public UIGame cmpUIGame;

	[Header("Language UI")]
	public UILabel lblBtnGetRew;

	protected bool bLoading;

	void Awake()
	{
		goPanelAttend.SetActive(false);
	}

	public bool GetFirstAttend()
	{
		return bFirstAttend;
	}

	public void SetFirstAttend(bool b)
	{
		bFirstAttend = b;
	}

	public void ShowAttendPopup()
	{
		ReloadLanguage(true);
		goPanelAttend.SetActive(true);
	}

	public void ReloadLanguage(bool bdetail)
	{
		lblBtnGetRew.text = LocalizationText.GetText("all_getrew");
		if (!bdetail)
			return;

		lblAttendDay.text = string.Format(LocalizationText.GetText("attend_day"), TCDataMgr.playData.AttendGrade, TCDataMgr.playData.AttendCount);
		lblAttendRew.text = string.Format("{0:#,0}", GetAttendDia());
		goAttendCustom.SetActive(GetIsEventDay());
	}

	protected ulong GetAttendDia()
	{
		return (ulong)(I_AttendDia * TCDataMgr.playData.AttendCount);
	}

	protected bool GetIsEventDay()
	{
		return TCDataMgr.playData.AttendCount == I_AttendDayMax && TCDataMgr.playData.AttendGrade <= I_EventGradeMax;
	}

	/// <summary>
	/// Pays the waiting reward once; a claim without a waiting reward only closes the popup.
	/// </summary>
	public void BtnGetRewPressed()
	{
		if (bLoading)
			return;
		bLoading = true;

		if (TCDataMgr.playData.AttendGet.Equals((int)ATTEND.GET_NOGIVEUSE))
		{
			Singleton<GameMoneyMgr>.Instance.AddDiamond(GetAttendDia());
			cmpUIGame.SetGameDiamond();
			if (GetIsEventDay())
			{
				cmpCustomMgr.GetEventCustom(TCDataMgr.playData.AttendGrade);
			}

			TCDataMgr.playData.AttendGet = (int)ATTEND.GET_NEWUSE;
			// Today's row records that the attendance diamonds were taken
			if (TCDataMgr.curAttendData != null)
			{
				TCDataMgr.curAttendData.GetResDia = true;
				cmpConnectDBMgr.UpdateAttendData(TCDataMgr.curAttendData);
			}
			cmpConnectDBMgr.UpdatePlayData(TCDataMgr.playData);
		}

		goPanelAttend.SetActive(false);
		bLoading = false;
	}
}
