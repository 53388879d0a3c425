/*
 * Runs a 300-second cooldown for the drink event button, stored in a LeftTimeData record that
 * cmpConnectDBMgr loads with id 8. The cooldown ticks down once a second in LoopShowEvent, and
 * DecreaseTime subtracts a batch of elapsed seconds. Pressing the ready button draws three
 * distinct drink types by weighted random without replacement and passes them to UIGame's drink
 * panel. EventRewardOpen and EventRewardReopen show the tier amounts. GetEventReward applies one
 * tier, restarts the cooldown and updates counters, achievements and missions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ScottGarland;

public class DrinkMgr : MonoBehaviour
{
	public const int GET_NONE = 0;
	public const int GET_ADS = 1;
	public const int GET_DIA = 2;

	// 行动力, 자동탭, 치명타, 골드
	protected readonly int[] arIRewardCAbil = new int[] { 2, 4, 6 }; // x
	/// <summary>
	/// Every reward table holds three tiers indexed 0 to 2, and each Time array lines up with its
	/// amount array at the same index. The iget argument picks the tier, so it must stay within 0
	/// to 2.
	/// </summary>
	protected readonly int[] arIRewardCAbilTime = new int[] { 30, 60, 120 };
	protected readonly int[] arIRewardATap = new int[] { 1, 1, 2 }; // x
	protected readonly int[] arIRewardATapTime = new int[] { 30, 90, 180 };
	protected readonly int[] arIRewardCrtRate = new int[] { 50, 75, 100 }; // %
	protected readonly int[] arIRewardCrtRateTime = new int[] { 30, 90, 180 };
	protected readonly float[] arFRewardGold = new float[] { 0.50001f, 1.00001f, 1.50001f };
	protected readonly int[] arIRewardGold = new int[] { 15, 30, 60 };

	// EVENT TYPE (drink)
	public const int I_CABIL = 0; // 행동력 충전
	public const int I_AUTOTAP = 1; // 자동 쓰다듬기 진행
	public const int I_CRTRATE = 2; // 치명타 발동 확률 증가
	public const int I_GOLD = 3; // 바로 바로 +
	public const int I_MAX = 4;
	/// <summary>
	/// Weights for the four drink types, indexed by the I_ constants. They sum to 100 and are
	/// copied into the working pool by ResetEventList.
	/// </summary>
	public static readonly int[] arI_DrinkRate = new int[] { 30, 30, 20, 20 };

	// ETC
	public const ulong I_DIA_PRICE = 100;
	/// <summary>
	/// LeftTime is the number of seconds until the drink button is usable again. Only SaveBuyTime
	/// writes it back through cmpConnectDBMgr.
	/// </summary>
	protected LeftTimeData leftTime;

	/// <summary>
	/// BtnEventPressed returns early while this is set. It starts true, so the button does nothing
	/// until Awake finishes.
	/// </summary>
	protected bool bLoading = true;
	/// <summary>
	/// iEventTypeList and iEventRateList are parallel lists holding the pool still drawable.
	/// GetNewEvent removes from both at the same index, so they stay aligned.
	/// </summary>
	protected List<int> iEventTypeList;
	protected List<int> iEventRateList;
	protected List<int> iCurEventList;

	[Header("Event UI")]
	public UIButton btnEvent;
	public UISprite sprEventTime;
	public UISprite sprEventIcon;
	public UILabel lblEventTime;
	public TweenRotation twrEvent;
	public Transform trfEvent;

	// Manager components
	[Header("Manager Component")]
	public CookMgr cmpCookMgr;
	public ConnectDBMgr cmpConnectDBMgr;
	public ManageMgr cmpManageMgr;
	public AchieveMgr cmpAchieveMgr;
	public UIGame cmpUIGame;
	public UseTimeMgr cmpUTMgr;
	public SkillMgr cmpSkillMgr;
	public MissionMgr cmpMissionMgr;
	public ATapMgr cmpATapMgr;

	protected void Awake()
	{
		bLoading = true;
		if (leftTime == null) {
			leftTime = cmpConnectDBMgr.GetLeftTimeDataOne(8);
		}

		// SetEventInfo reads leftTime, so it must follow the load above.
		SetEventInfo();

		iEventTypeList = new List<int>();
		iEventRateList = new List<int>();
		iCurEventList = new List<int>();
		ResetEventList();

		StartCoroutine(LoopShowEvent());
		bLoading = false;
	}

	/// <summary>
	/// The long is clamped to int.MaxValue before the cast so it cannot wrap. For example, 100
	/// seconds against 60 left gives -40, which is clamped to 0 and enables the button.
	/// </summary>
	public void DecreaseTime(long totalsec)
	{
		int leftsec = int.MaxValue;
		if (totalsec < int.MaxValue) {
			leftsec = (int)totalsec;
		}

		if (leftTime == null) {
			leftTime = cmpConnectDBMgr.GetLeftTimeDataOne(8);
		}

		if (leftTime.LeftTime > 0) {
			leftTime.LeftTime -= leftsec;

			if (leftTime.LeftTime < 0) {
				leftTime.LeftTime = 0;
			}
		}

		SetEventInfo();
	}

	public void SaveBuyTime()
	{
		cmpConnectDBMgr.UpdateLeftTimeData(leftTime);
	}

	protected void ResetEventList()
	{
		iEventTypeList.Clear();
		iEventTypeList.Add(I_CABIL);
		iEventTypeList.Add(I_AUTOTAP);
		iEventTypeList.Add(I_CRTRATE);
		iEventTypeList.Add(I_GOLD);

		iEventRateList.Clear();
		for (int i = 0; i < arI_DrinkRate.Length; i++) {
			iEventRateList.Add(arI_DrinkRate[i]);
		}
	}

	protected int GetTotalEventRate()
	{
		int total = 0;
		for (int i = 0; i < iEventRateList.Count; i++) {
			total += iEventRateList[i];
		}
		return total;
	}

	/// <summary>
	/// Each draw removes its pick, so one call leaves a single type and the Count check refills all
	/// four next time. Example first draw: the total is 100 and the roll is 45. Since 45 is not
	/// below 30, subtract 30 to get 15, which is below 30, so index 1 (auto tap) is picked and the
	/// next draw rolls against 70.
	/// </summary>
	protected void GetNewEvent()
	{
		if (iEventTypeList.Count < I_MAX) {
			ResetEventList();
		}

		iCurEventList.Clear();
		for (int i = 0; i < 3; i++) {
			int first = 0;
			int probability = Random.Range(0, GetTotalEventRate());
			for (int j = 0; j < iEventRateList.Count; j++) {
				if (probability < iEventRateList[j]) {
					first = j;
					break;
				}
				probability -= iEventRateList[j];
			}

			iCurEventList.Add(iEventTypeList[first]);
			iEventTypeList.RemoveAt(first);
			iEventRateList.RemoveAt(first);
		}
	}

	/// <summary>
	/// At zero this idles, so the 05:00 shown by BtnEventPressed stays frozen until GetEventReward
	/// sets LeftTime to 300.
	/// </summary>
	protected IEnumerator LoopShowEvent()
	{
		while (true) {
			yield return new WaitForSeconds(1.0f);

			if (leftTime.LeftTime > 0) {
				leftTime.LeftTime--;
				SetEventInfo();
			}
		}
	}

	/// <summary>
	/// With 150 seconds left this shows 02:30 and a fill of 0.5 of the 300-second span. The button
	/// is enabled only at zero, and the icon rotation is reset whenever its tween stops.
	/// </summary>
	public void SetEventInfo()
	{
		int minute = leftTime.LeftTime / 60;
		int second = leftTime.LeftTime % 60;
		lblEventTime.text = string.Format("{0:00}:{1:00}", minute, second);
		sprEventTime.fillAmount = leftTime.LeftTime / 300.0f;
		btnEvent.isEnabled = leftTime.LeftTime < 1;
		sprEventIcon.color = (btnEvent.isEnabled) ? Color.white : Global.CLR_SkillDisable;
		twrEvent.enabled = btnEvent.isEnabled;
		if (!twrEvent.enabled) {
			trfEvent.localRotation = Quaternion.identity;
		}
		lblEventTime.gameObject.SetActive(leftTime.LeftTime > 0);
	}

	/// <summary>
	/// Does nothing while the cooldown is still counting.
	/// </summary>
	public void SetNewEventInfo()
	{
		if (leftTime.LeftTime > 0) {
			return;
		}

		sprEventTime.fillAmount = 0;
		btnEvent.isEnabled = true;
		sprEventIcon.color = Color.white;
		twrEvent.enabled = true;
		lblEventTime.gameObject.SetActive(false);
	}

	protected void ResetEventInfo()
	{
		leftTime.LeftTime = 300;
		int minute = leftTime.LeftTime / 60;
		int second = leftTime.LeftTime % 60;
		lblEventTime.text = string.Format("{0:00}:{1:00}", minute, second);
		sprEventTime.fillAmount = 1;
		btnEvent.isEnabled = false;
		sprEventIcon.color = Global.CLR_SkillDisable;
		twrEvent.enabled = false;
		trfEvent.localRotation = Quaternion.identity;
		lblEventTime.gameObject.SetActive(true);
	}

	public void ResetNewEventInfo()
	{
		leftTime.LeftTime = 0;
		sprEventTime.fillAmount = 0;
		btnEvent.isEnabled = true;
		sprEventIcon.color = Color.white;
		twrEvent.enabled = true;
		lblEventTime.gameObject.SetActive(false);
	}

	/// <summary>
	/// Only the display shows a full countdown here, and LeftTime is unchanged. The real cooldown
	/// starts in GetEventReward.
	/// </summary>
	public void BtnEventPressed()
	{
		if (bLoading) {
			return;
		}
		bLoading = true;

		int minute = 5;
		int second = 0;
		lblEventTime.text = string.Format("{0:00}:{1:00}", minute, second);
		sprEventTime.fillAmount = 1;
		btnEvent.isEnabled = false;
		sprEventIcon.color = Global.CLR_SkillDisable;
		twrEvent.enabled = false;
		trfEvent.localRotation = Quaternion.identity;
		lblEventTime.gameObject.SetActive(true);

		GetNewEvent();

		cmpUIGame.OpenPanelDrink(iCurEventList);

		bLoading = false;
	}

	/// <summary>
	/// Tiers go to the panel in index order 0, 2, 1. Gold is the base reward times the tier
	/// multiplier plus a rate bonus, scaled by the total gold percent. Auto tap amounts are scaled
	/// by the current auto tap skill.
	/// </summary>
	public void EventRewardOpen(int itype)
	{
		if (itype < 0) {
			return;
		}
		bLoading = true;

		switch (itype) {
			case I_CABIL:
				cmpUIGame.OpenPanelSurprise(itype,
											arIRewardCAbil[0], arIRewardCAbilTime[0],
											arIRewardCAbil[2], arIRewardCAbilTime[2],
											arIRewardCAbil[1], arIRewardCAbilTime[1],
											null, null, null
				);
				break;
			case I_AUTOTAP:
				int auto = cmpSkillMgr.GetSkillAutoTap();
				cmpUIGame.OpenPanelSurprise(itype,
											auto * arIRewardATap[0], arIRewardATapTime[0],
											auto * arIRewardATap[2], arIRewardATapTime[2],
											auto * arIRewardATap[1], arIRewardATapTime[1],
											null, null, null
				);
				break;
			case I_CRTRATE:
				cmpUIGame.OpenPanelSurprise(itype,
											arIRewardCrtRate[0], arIRewardCrtRateTime[0],
											arIRewardCrtRate[2], arIRewardCrtRateTime[2],
											arIRewardCrtRate[1], arIRewardCrtRateTime[1],
											null, null, null
				);
				break;
			case I_GOLD:
				cmpUIGame.OpenPanelSurprise(itype,
											0, 0, 0, 0, 0, 0,
											BigInteger.MultiplyFloat(Singleton<CRewardMgr>.Instance.GetReward(false) * (BigInteger)arIRewardGold[0] + cmpManageMgr.GetTotalBonusByRate(arFRewardGold[0]), Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat(),
											BigInteger.MultiplyFloat(Singleton<CRewardMgr>.Instance.GetReward(false) * (BigInteger)arIRewardGold[2] + cmpManageMgr.GetTotalBonusByRate(arFRewardGold[2]), Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat(),
											BigInteger.MultiplyFloat(Singleton<CRewardMgr>.Instance.GetReward(false) * (BigInteger)arIRewardGold[1] + cmpManageMgr.GetTotalBonusByRate(arFRewardGold[1]), Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat()
				);
				break;
		}

		bLoading = false;
	}

	public void EventRewardReopen(int itype, int iget)
	{
		if (itype < 0) {
			return;
		}
		bLoading = true;

		switch (itype) {
			case I_CABIL:
				cmpUIGame.OpenPanelAdsRew(4,
										  string.Format(LocalizationText.GetText("surprise_rwd_energy"), arIRewardCAbil[iget], arIRewardCAbilTime[iget]),
										  -1, itype, 0, 0);
				break;
			case I_AUTOTAP:
				cmpUIGame.OpenPanelAdsRew(4,
										  string.Format(LocalizationText.GetText("surprise_rwd_coffee"), cmpSkillMgr.GetSkillAutoTap() * arIRewardATap[iget], arIRewardATapTime[iget]),
										  -1, itype, 0, 0);
				break;
			case I_CRTRATE:
				cmpUIGame.OpenPanelAdsRew(4,
										  string.Format(LocalizationText.GetText("surprise_rwd_cola"), arIRewardCrtRate[iget], arIRewardCrtRateTime[iget]),
										  -1, itype, 0, 0);
				break;
			case I_GOLD:
				string goldstr = BigInteger.MultiplyFloat
					(
						Singleton<CRewardMgr>.Instance.GetReward(false) * (BigInteger)arIRewardGold[iget] + cmpManageMgr.GetTotalBonusByRate(arFRewardGold[iget]), Singleton<TGoldMgr>.Instance.GetTotalPercent()
					).ToStringFormat();
				cmpUIGame.OpenPanelAdsRew(4,
										  goldstr, 0, itype, 0, 0);
				break;
		}

		bLoading = false;
	}

	/// <summary>
	/// ResetEventInfo runs before the type check, so even a negative itype restarts the 300-second
	/// cooldown. The current offer is cleared at the end.
	/// </summary>
	public void GetEventReward(int itype, int iget)
	{
		ResetEventInfo();

		if (itype < 0) {
			return;
		}
		bLoading = true;

		switch (itype) {
			case I_CABIL:
				cmpUTMgr.SetDrinkTime(itype, arIRewardCAbilTime[iget]);
				Singleton<CAbilMgr>.Instance.StartPercentMultiple(arIRewardCAbilTime[iget], arIRewardCAbil[iget]);
				break;
			case I_AUTOTAP:
				cmpUTMgr.SetDrinkTime(itype, arIRewardATapTime[iget]);
				cmpATapMgr.StartAutoTap(arIRewardATapTime[iget], arIRewardATap[iget]);
				break;
			case I_CRTRATE:
				cmpUTMgr.SetDrinkTime(itype, arIRewardCrtRateTime[iget]);
				Singleton<CCRateMgr>.Instance.StartPointAdd(arIRewardCrtRateTime[iget], arIRewardCrtRate[iget]);
				break;
			case I_GOLD:
				Singleton<GameMoneyMgr>.Instance.AddMoney
				(
					BigInteger.MultiplyFloat(Singleton<CRewardMgr>.Instance.GetReward(false) * (BigInteger)arIRewardGold[iget] + cmpManageMgr.GetTotalBonusByRate(arFRewardGold[iget]), Singleton<TGoldMgr>.Instance.GetTotalPercent())
				);
				cmpUIGame.SetGameMoney();
				break;
		}

		TCDataMgr.playData.DrinkCount++;
		Singleton<TCDataMgr>.Instance.CheckCard(0);
		Singleton<TCDataMgr>.Instance.CheckCard(10);
		cmpAchieveMgr.ReInitItem(AchieveMgr.TYPE_Drink);
		cmpMissionMgr.ProcessMission(MissionMgr.TYPE_Surprise, 1, 0);

		iCurEventList.Clear();
		bLoading = false;
	}
}
