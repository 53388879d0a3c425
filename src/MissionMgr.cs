/*
 * Runs one active mission, held in TCDataMgr's curMissionData, and mirrors its description and
 * reward onto two parallel widget sets: the plain widgets and the Fix widgets. Other managers
 * report progress through ProcessMission, and CheckComplete turns the progress into button, badge
 * and tag state. GetReward pays in diamonds or gold, updates counters, picks the next mission
 * through LoadNewMss and saves it with ConnectDBMgr. A coroutine then refreshes the labels after
 * the medal effect. SetReward creates a mission through ResetMission when none exists, so Start
 * calls it before SetDesc and CheckComplete, which read curMissionData without that check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ScottGarland;

//--------------------------------------------
// 설정한 미션을 체크하고 진행한다.                            
//--------------------------------------------
public class MissionMgr : MonoBehaviour {
	/// <summary>
	/// Mission type codes. They are compared against MssType and also used as indices into
	/// iMssRateList when a random mission is picked.
	/// </summary>
	public const int TYPE_Tap			= 0;
	public const int TYPE_CookLevel		= 1;
	public const int TYPE_ChefLevel		= 2;
	public const int TYPE_ManageLevel	= 3;	
	public const int TYPE_Surprise		= 4;
	public const int TYPE_Skill			= 5;
	//--
	protected const int	I_GetDiaCount = 10;

	/// <summary>
	/// Set through SetOpenTouch while a popup is open. While it is set, the completion tag tween is
	/// kept reset and disabled.
	/// </summary>
	protected bool		bOpenTouch;
	/// <summary>
	/// Completion state from the previous CheckComplete call. The toast fires only on a
	/// false-to-true change, and SetOpenTouch reuses this value to restore the tag.
	/// </summary>
	protected bool		bLastComp = false;

	[Header("Mission UI")]
	public UILabel		lblDesc;
	public UILabel		lblReward;
	public GameObject	goIconGold;
	public GameObject	goIconDia;
	public UITable		tblReward;

	public UILabel		lblDescFix;
	public UILabel		lblRewardFix;
	public GameObject	goIconGoldFix;
	public GameObject	goIconDiaFix;
	public UITable		tblRewardFix;

	public GameObject	goBtnGetRew;
	public GameObject	goBadge;
	public TweenPosition	twpTag;
	public TweenScale	twsMedal;

	public GameObject	goBtnGetRewFix;
	public GameObject	goBadgeFix;
	public TweenScale	twsMedalFix;

	public GetDiaEfc	getDiaEfc;
	public GetDiaEfc	getDiaEfcFix;

	/// <summary>
	/// SetReward fills this for gold rewards and zeroes ulReward. For diamond rewards it does the
	/// reverse. GetReward pays whichever one matches RewType.
	/// </summary>
	protected BigInteger	biReward;
	protected ulong			ulReward;

	[Header("Manager Component")]
	public CookMgr		cmpCookMgr;
	public ManageMgr	cmpManageMgr;
	public ConnectDBMgr	cmpConnectDBMgr;
	public AchieveMgr	cmpAchieveMgr;
	public UIGame		cmpUIGame;

	[Header("Language UI")]
	public UILabel		lblTitleGetRew;
	public UILabel		lblBtnGetRew;
	public UILabel		lblTitleGetRewFix;
	public UILabel		lblBtnGetRewFix;
	//-----------------
	protected bool		bLoading = true;

	//-----------------
	// Use this for initialization
	void Awake(){
        bLoading = true;
		ReloadLanguage(false);
	}

	// Use this for initialization
	void Start () {
		// SetReward must come first because it may create the mission data that SetDesc and
		// CheckComplete read.
		SetReward();
		SetDesc();
		CheckComplete();

		// From here on GetReward is allowed to pay.
		bLoading = false;
	}

	// 언어를 변경했을때
	public void ReloadLanguage(bool bdetail){
		lblTitleGetRew.text		= LocalizationText.GetText("all_getrew");
		// The Fix widgets copy the plain widgets' text, so both sets always show the same strings.
		lblTitleGetRewFix.text	= lblTitleGetRew.text;
		lblBtnGetRew.text		= LocalizationText.GetText("all_comp");
		lblBtnGetRewFix.text	= lblBtnGetRew.text;

		// The label widths changed, so both reward tables re-lay out their children.
		tblReward.repositionNow		= true;
		tblRewardFix.repositionNow	= true;
		// Awake passes false, so the description is not formatted before Start has run SetReward.
		if(!bdetail)		return;
		SetDesc();
	}

	// 미션 완료 체크
	// 처음 시작할때, 미션을 받았을때
	public void CheckComplete(){
		// The mission counts as complete once the progress CurCond reaches the target MssCond.
		// ProcessMission clamps CurCond at MssCond, so equality is the usual finishing case.
		bool bcomp = (Singleton<TCDataMgr>.Instance.curMissionData.CurCond >= Singleton<TCDataMgr>.Instance.curMissionData.MssCond);

		// bLastComp starts false, so a mission that is already complete at startup also shows the
		// toast when Start runs.
		if(!bLastComp && bcomp){
			cmpUIGame.OpenToastMsg(LocalizationText.GetText("all_missioncomp"), true);
		}

		bLastComp = bcomp;

		// On completion, the reward table is swapped for the claim button and the badge on both
		// widget sets.
		goBtnGetRew.SetActive(bcomp);
		goBtnGetRewFix.SetActive(bcomp);
		tblReward.gameObject.SetActive(!bcomp);
		tblRewardFix.gameObject.SetActive(!bcomp);
		goBadge.SetActive(bcomp);
		goBadgeFix.SetActive(bcomp);

		// 조건이 달성되었고 표식이 열리지 않을 경우 표식을 연다
		if(bcomp && !bOpenTouch){
			// The tag tween restarts only when it is not already enabled, so repeated checks do
			// not restart a running animation.
			if(!twpTag.enabled){
				twpTag.ResetToBeginning();
				twpTag.PlayForward();
			}
		}
		else{
			// The mission is incomplete or a popup is open, so the tag snaps back to its start and
			// stops.
			twpTag.ResetToBeginning();
			twpTag.enabled	= false;
		}

		// The medal tweens belong to ShowGetRewEffect and are hidden on every check.
		twsMedal.gameObject.SetActive(false);
		twsMedalFix.gameObject.SetActive(false);
		lblTitleGetRew.gameObject.SetActive(bcomp);
		lblTitleGetRewFix.gameObject.SetActive(bcomp);

		tblReward.repositionNow		= true;
		tblRewardFix.repositionNow	= true;
	}

	// 미션 제목 설정
	protected void SetDesc(){
		// Desc is a localization key, and each mission type formats it with different arguments.
		// Manage missions pass the target and the localized name of item SubType. Tap missions
		// pass the target and the current count. All other types pass only the target.
		if(Singleton<TCDataMgr>.Instance.curMissionData.MssType == TYPE_ManageLevel){
			lblDesc.text	= string.Format(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.curMissionData.Desc), 
			                                Singleton<TCDataMgr>.Instance.curMissionData.MssCond, 
			                                LocalizationText.GetText(cmpManageMgr.GetNameByIndex(Singleton<TCDataMgr>.Instance.curMissionData.SubType)));
		}
		else if(Singleton<TCDataMgr>.Instance.curMissionData.MssType == TYPE_Tap){
			lblDesc.text	= string.Format(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.curMissionData.Desc), 
			                                Singleton<TCDataMgr>.Instance.curMissionData.MssCond, 
			                                Singleton<TCDataMgr>.Instance.curMissionData.CurCond);
		}
		else{
			lblDesc.text	= string.Format(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.curMissionData.Desc), 
			                                Singleton<TCDataMgr>.Instance.curMissionData.MssCond);
		}
		lblDescFix.text	= lblDesc.text;
	}

	// 미션 리워드 설정
	public void SetReward(){
		// A missing mission is created here. ResetMission calls SetReward again with the new data,
		// and this outer call then carries on with that data.
		if(Singleton<TCDataMgr>.Instance.curMissionData == null){
			ResetMission();
		}

		if(Singleton<TCDataMgr>.Instance.curMissionData.RewType == TCDataMgr.RT_Dia){
			goIconDia.SetActive(true);
			goIconDiaFix.SetActive(true);
			goIconGold.SetActive(false);
			goIconGoldFix.SetActive(false);

			// Adding 0.9 before truncating rounds most fractions up. For example, 4.2 becomes 5,
			// while 4.05 becomes only 4.
			ulReward	= (ulong)(Singleton<TCDataMgr>.Instance.curMissionData.MssReward + 0.9f);
			biReward	= 0;
			lblReward.text	= string.Format("{0:#,0}", ulReward);
		}
		else{
			goIconDia.SetActive(false);
			goIconDiaFix.SetActive(false);
			goIconGold.SetActive(true);
			goIconGoldFix.SetActive(true);

			ulReward	= 0;
			// The gold reward scales the current cook reward by the product of the cook reward
			// percentage, the mission's MssReward, and the MSReward and TGold percentages. The
			// 0.00001 nudges the float product upward before BigInteger.MultiplyFloat uses it.
			biReward = BigInteger.MultiplyFloat(TCDataMgr.playData.CurCookRew, Singleton<CRewardMgr>.Instance.GetTotalPercent(TCDataMgr.playData.CookLevel, CookMgr.GetFoodIndex(), TCDataMgr.playData.BonusCook) * 
			                                                Singleton<TCDataMgr>.Instance.curMissionData.MssReward * Singleton<MSRewardMgr>.Instance.GetTotalPercent() * Singleton<TGoldMgr>.Instance.GetTotalPercent() + 0.00001f);
			lblReward.text	= biReward.ToStringFormat();
		}

		lblRewardFix.text	= lblReward.text;
		tblReward.repositionNow		= true;
		tblRewardFix.repositionNow	= true;
	}

	// 조건을 체크한다.
	// itype	: 미션 타입
	// icond	: 조건 값	- 타입이 레벨 타입인경우 현재 값으로 셋팅
	public void ProcessMission(int itype, int icond, int isubtype = 0){
		// Events for another mission type are ignored, and so are events that arrive after the
		// target is reached.
		if(itype != Singleton<TCDataMgr>.Instance.curMissionData.MssType)	return;
		if(Singleton<TCDataMgr>.Instance.curMissionData.CurCond >= Singleton<TCDataMgr>.Instance.curMissionData.MssCond)	return;

		switch(itype){
		case TYPE_Tap:
			// Tap progress accumulates. The label shows the current count and is refreshed only
			// while the new count stays at or below MssCond.
			Singleton<TCDataMgr>.Instance.curMissionData.CurCond	+= icond;
			if(Singleton<TCDataMgr>.Instance.curMissionData.CurCond <= Singleton<TCDataMgr>.Instance.curMissionData.MssCond){
				lblDesc.text	= string.Format(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.curMissionData.Desc), 
				                                Singleton<TCDataMgr>.Instance.curMissionData.MssCond, 
				                                Singleton<TCDataMgr>.Instance.curMissionData.CurCond);
				lblDescFix.text	= lblDesc.text;
			}
			break;
		case TYPE_CookLevel:
		case TYPE_ChefLevel:
			// For level missions, icond is the absolute current level rather than an increment.
			Singleton<TCDataMgr>.Instance.curMissionData.CurCond	= icond;
			break;
		case TYPE_ManageLevel:
			// Manage and skill missions count only events whose isubtype matches the mission's
			// SubType.
			if(isubtype != Singleton<TCDataMgr>.Instance.curMissionData.SubType)	return;
			Singleton<TCDataMgr>.Instance.curMissionData.CurCond	+= icond;
			break;
		case TYPE_Skill:
			if(isubtype != Singleton<TCDataMgr>.Instance.curMissionData.SubType)	return;
			Singleton<TCDataMgr>.Instance.curMissionData.CurCond	+= icond;
			break;
		default:
			// Any other type, such as surprise, simply adds icond.
			Singleton<TCDataMgr>.Instance.curMissionData.CurCond	+= icond;
			break;
		}

		// 조건을 넘었으면 조건 값 만큼으로 맞춘다.
		if(Singleton<TCDataMgr>.Instance.curMissionData.CurCond > Singleton<TCDataMgr>.Instance.curMissionData.MssCond){
			// For example, with MssCond 10, CurCond 8 and icond 5, the sum is 13, and 10 is
			// stored.
			Singleton<TCDataMgr>.Instance.curMissionData.CurCond	= Singleton<TCDataMgr>.Instance.curMissionData.MssCond;
		}

		CheckComplete();
	}

	// 미션을 완료하고 보상을 받는다.
	public void GetReward(){
		// bLoading doubles as a re-entry guard so a double tap pays only once.
		if(bLoading)		return;
		// A reward can be claimed only when the mission is complete.
		if(Singleton<TCDataMgr>.Instance.curMissionData.CurCond < Singleton<TCDataMgr>.Instance.curMissionData.MssCond)	return;
		bLoading = true;

		if(Singleton<TCDataMgr>.Instance.curMissionData.RewType == TCDataMgr.RT_Dia){
			Singleton<GameMoneyMgr>.Instance.AddDiamond(ulReward);
			cmpUIGame.SetGameDiamond();
		}
		else{
			Singleton<GameMoneyMgr>.Instance.AddMoney(biReward);
			cmpUIGame.SetGameMoney();
		}

		TCDataMgr.playData.MissionCount++;
		TCDataMgr.playData.MissionCountMax++;
		Singleton<TCDataMgr>.Instance.iMissionCountMax++;
		Singleton<TCDataMgr>.Instance.CheckCard(16);
		cmpAchieveMgr.ReInitItem(AchieveMgr.TYPE_Mission);
		// MissionCount wraps to 0 when it reaches I_GetDiaCount (10). MissionCountMax and
		// iMissionCountMax keep growing.
		if(TCDataMgr.playData.MissionCount >= I_GetDiaCount){
			TCDataMgr.playData.MissionCount = 0;
		}
		
		// The last two finished types shift into BefType1 and BefType2 before LoadNewMss runs.
		// LoadNewMss reads BefType1 so it does not pick the type just finished.
		Singleton<TCDataMgr>.Instance.curMissionData.BefType2	= Singleton<TCDataMgr>.Instance.curMissionData.BefType1;
		Singleton<TCDataMgr>.Instance.curMissionData.BefType1	= Singleton<TCDataMgr>.Instance.curMissionData.MssType;
		Singleton<TCDataMgr>.Instance.curMissionData.CurCond	= 0;
		Singleton<TCDataMgr>.Instance.curMissionData.GetRew		= 0;
		// LoadNewMss overwrites the type, description, target and reward. Progress and GetRew are
		// reset first so the saved record starts clean.
		LoadNewMss();
		
		cmpConnectDBMgr.UpdateCurMissionData(Singleton<TCDataMgr>.Instance.curMissionData);

		// The labels are not refreshed here. The coroutine refreshes them after the medal
		// animation, so the old text stays visible during it.
		StartCoroutine(ShowGetRewEffect());

		bLoading = false;
	}

	// 보상이 떨어지는 효과
	protected IEnumerator ShowGetRewEffect(){
		goBtnGetRew.SetActive(false);
		goBtnGetRewFix.SetActive(false);
		tblReward.gameObject.SetActive(true);
		tblRewardFix.gameObject.SetActive(true);

		tblReward.repositionNow		= true;
		tblRewardFix.repositionNow	= true;

		twsMedal.gameObject.SetActive(true);
		twsMedalFix.gameObject.SetActive(true);
		twsMedal.ResetToBeginning();
		twsMedalFix.ResetToBeginning();
		twsMedal.PlayForward();
		twsMedalFix.PlayForward();

		// Waits for the medal tween's delay plus its duration, plus one extra second.
		yield return new WaitForSeconds(twsMedal.duration + twsMedal.delay + 1f);
		SetDesc();
		SetReward();
		CheckComplete();
	}

	// 미션을 초기화 한다.
	public void ResetMission(){
		// The stored record is deleted, rebuilt, filled by LoadNewMss and then inserted. A BefType
		// of -1 means there is no previous type, so the first pick excludes nothing.
		cmpConnectDBMgr.DeleteCurMissionData();
		Singleton<TCDataMgr>.Instance.curMissionData			= new CurMissionData();
		Singleton<TCDataMgr>.Instance.curMissionData.ID			= 1;
		Singleton<TCDataMgr>.Instance.curMissionData.BefType1	= -1;
		Singleton<TCDataMgr>.Instance.curMissionData.BefType2	= -1;
		Singleton<TCDataMgr>.Instance.curMissionData.CurCond	= 0;
		Singleton<TCDataMgr>.Instance.curMissionData.GetRew		= 0;
		LoadNewMss();

		cmpConnectDBMgr.InsertCurMissionData(Singleton<TCDataMgr>.Instance.curMissionData);
		SetDesc();
		SetReward();
		CheckComplete();
	}

	// 미션 리스트에서 미션을 확률로 선택
	protected int GetRandomMission(){
		// This is a weighted pick. The total of 100 is reduced by the rates of excluded types, and
		// a roll in [0, total) is drawn. The loop then walks the entries, subtracting each rate,
		// until the roll falls inside one. For example, with rates 30, 50 and 20 and the first
		// excluded, the total is 70. A roll of 55 skips entry 0, leaves 5 after entry 1, and lands
		// on entry 2.
		int ipercent	= 100;
		// 이전에 했던 미션은 제외
		if(Singleton<TCDataMgr>.Instance.curMissionData.BefType1 >= 0 && Singleton<TCDataMgr>.Instance.curMissionData.BefType1 < Singleton<TCDataMgr>.Instance.iMssRateList.Count){
			ipercent	-= Singleton<TCDataMgr>.Instance.iMssRateList[Singleton<TCDataMgr>.Instance.curMissionData.BefType1];
		}

		// 구입할 가구가 없으면 매니지먼트 업그레이드는 제외
		if(cmpManageMgr.GetRandAvailIndex() == -2){
			ipercent	-= Singleton<TCDataMgr>.Instance.iMssRateList[TYPE_ManageLevel];
		}

		// Unity's integer Random.Range excludes the upper bound.
		int rempercent	= Random.Range(0, ipercent);

		for(int i = 0;i < Singleton<TCDataMgr>.Instance.missionDataList.Count;i++){
			// 이전에 했던 미션이면 패스
			if(Singleton<TCDataMgr>.Instance.missionDataList[i].MssType == Singleton<TCDataMgr>.Instance.curMissionData.BefType1)	continue;

			// 구입할 가구가 없으면 매니지먼트 패스
			if(Singleton<TCDataMgr>.Instance.missionDataList[i].MssType == TYPE_ManageLevel && cmpManageMgr.GetRandAvailIndex() == -2)	continue;

			if(rempercent < Singleton<TCDataMgr>.Instance.missionDataList[i].MssRate){
				return i;
			}
			rempercent	-= Singleton<TCDataMgr>.Instance.missionDataList[i].MssRate;
		}
		// Falls back to index 0 when the roll runs past every eligible rate.
		return 0;
	}

	// 미션 리스트에서 미션을 확률로 선택 - 탭 제외
	protected int GetRandomMissionExcTap(){
		// This is the same weighted pick as GetRandomMission, with tap removed from both the total
		// and the walk. BefType1 is subtracted only when it is not tap, so the tap rate is never
		// subtracted twice.
		int ipercent	= 100;

		ipercent		-= Singleton<TCDataMgr>.Instance.iMssRateList[TYPE_Tap];
		// 이전에 했던 미션은 제외
		if(Singleton<TCDataMgr>.Instance.curMissionData.BefType1 != TYPE_Tap &&
		   Singleton<TCDataMgr>.Instance.curMissionData.BefType1 >= 0 && Singleton<TCDataMgr>.Instance.curMissionData.BefType1 < Singleton<TCDataMgr>.Instance.iMssRateList.Count){
			ipercent	-= Singleton<TCDataMgr>.Instance.iMssRateList[Singleton<TCDataMgr>.Instance.curMissionData.BefType1];
		}
		// 구입할 가구가 없으면 매니지먼트 업그레이드는 제외
		if(cmpManageMgr.GetRandAvailIndex() == -2){
			ipercent	-= Singleton<TCDataMgr>.Instance.iMssRateList[TYPE_ManageLevel];
		}

		int rempercent	= Random.Range(0, ipercent);
		
		for(int i = 0;i < Singleton<TCDataMgr>.Instance.missionDataList.Count;i++){
			// 탭은 패스
			if(Singleton<TCDataMgr>.Instance.missionDataList[i].MssType == TYPE_Tap)	continue;

			// 이전에 했던 미션이면 패스
			if(Singleton<TCDataMgr>.Instance.missionDataList[i].MssType == Singleton<TCDataMgr>.Instance.curMissionData.BefType1)	continue;

			// 구입할 가구가 없으면 매니지먼트 패스
			if(Singleton<TCDataMgr>.Instance.missionDataList[i].MssType == TYPE_ManageLevel && cmpManageMgr.GetRandAvailIndex() == -2)	continue;

			if(rempercent < Singleton<TCDataMgr>.Instance.missionDataList[i].MssRate){
				return i;
			}
			rempercent	-= Singleton<TCDataMgr>.Instance.missionDataList[i].MssRate;
		}
		return 0;
	}

	// 새 레스토랑이 없고 요리 레벨이 100 미만이면 기본 미션(탭 제외)을 선택한다.
	protected bool IsBasicMss(){
		// For example, no new restaurants and cook level 99 give a basic pick. Level 100, or any
		// new restaurant, allows tap missions.
		if(TCDataMgr.playData.NewResCount > 0)	return false;
		if(TCDataMgr.playData.CookLevel >= 100)	return false;
		return true;
	}

	// 새로운 미션 타입을 설정
	protected void LoadNewMss(){
		int icurIndex	= 0;

		// 미션 선택
		if(IsBasicMss()){
			icurIndex	= GetRandomMissionExcTap();
		}
		else{
			icurIndex	= GetRandomMission();
		}

		// Only MssType is copied straight from the picked entry. The target is derived per type
		// below.
		Singleton<TCDataMgr>.Instance.curMissionData.MssType	= Singleton<TCDataMgr>.Instance.missionDataList[icurIndex].MssType;
		switch(Singleton<TCDataMgr>.Instance.curMissionData.MssType){
		case TYPE_CookLevel:
			Singleton<TCDataMgr>.Instance.curMissionData.Desc		= Singleton<TCDataMgr>.Instance.missionDataList[icurIndex].Desc;
			Singleton<TCDataMgr>.Instance.curMissionData.SubType	= Singleton<TCDataMgr>.Instance.missionDataList[icurIndex].SubType;
			// The target is the current cook level plus 5 to 10. For example, level 40 gives a
			// target between 45 and 50.
			Singleton<TCDataMgr>.Instance.curMissionData.MssCond	= Random.Range(5, 11) + TCDataMgr.playData.CookLevel;
			break;
		case TYPE_ChefLevel:
			Singleton<TCDataMgr>.Instance.curMissionData.Desc		= Singleton<TCDataMgr>.Instance.missionDataList[icurIndex].Desc;
			Singleton<TCDataMgr>.Instance.curMissionData.SubType	= Singleton<TCDataMgr>.Instance.missionDataList[icurIndex].SubType;
			// The target is CharLevel plus 3 to 5.
			Singleton<TCDataMgr>.Instance.curMissionData.MssCond	= Random.Range(3, 6) + TCDataMgr.playData.CharLevel;
			break;
		case TYPE_ManageLevel:
			// A result of -2 means nothing is available, so the pick is retried. A result of -1
			// turns the mission into buying one item under a fixed description key.
			Singleton<TCDataMgr>.Instance.curMissionData.SubType	= cmpManageMgr.GetRandAvailIndex();
			if(Singleton<TCDataMgr>.Instance.curMissionData.SubType == -2){
				LoadNewMss();
				return;
			}

			if(Singleton<TCDataMgr>.Instance.curMissionData.SubType == -1){
				Singleton<TCDataMgr>.Instance.curMissionData.SubType	= 0;
				Singleton<TCDataMgr>.Instance.curMissionData.Desc		= "mssdesc_managebuy";
				Singleton<TCDataMgr>.Instance.curMissionData.MssCond	= 1;
			}
			else{
				Singleton<TCDataMgr>.Instance.curMissionData.Desc		= Singleton<TCDataMgr>.Instance.missionDataList[icurIndex].Desc;
				// An item at level 999999999 or above gets a target of one upgrade. Otherwise the
				// target is 1 or 2.
				if(Singleton<TCDataMgr>.Instance.manageDataList[Singleton<TCDataMgr>.Instance.curMissionData.SubType].Level >= 999999999){
					Singleton<TCDataMgr>.Instance.curMissionData.MssCond	= 1;
				}
				else{
					Singleton<TCDataMgr>.Instance.curMissionData.MssCond	= Random.Range(1, 3);
				}
			}
			break;
		default:
			Singleton<TCDataMgr>.Instance.curMissionData.Desc		= Singleton<TCDataMgr>.Instance.missionDataList[icurIndex].Desc;
			Singleton<TCDataMgr>.Instance.curMissionData.SubType	= Singleton<TCDataMgr>.Instance.missionDataList[icurIndex].SubType;
			Singleton<TCDataMgr>.Instance.curMissionData.MssCond	= Singleton<TCDataMgr>.Instance.missionDataList[icurIndex].MssCond;
			break;
		}
		// When the -2 retry returned early, the inner call has already set these fields.
		Singleton<TCDataMgr>.Instance.curMissionData.MssReward	= Singleton<TCDataMgr>.Instance.missionDataList[icurIndex].MssReward;
		Singleton<TCDataMgr>.Instance.curMissionData.RewType	= Singleton<TCDataMgr>.Instance.missionDataList[icurIndex].RewType;
	}

	// 팝업이 열려있으면 완료 표식을 닫는다
	public void SetOpenTouch(bool bvalue){
		// Follows the same tag logic as CheckComplete, but uses the cached bLastComp instead of
		// re-reading the mission data.
		bOpenTouch	= bvalue;

		// 조건이 달성되었고 표식이 열리지 않을 경우 표식을 연다
		if(bLastComp && !bOpenTouch){
			if(!twpTag.enabled){
				twpTag.ResetToBeginning();
				twpTag.PlayForward();
			}
		}
		else{
			twpTag.ResetToBeginning();
			twpTag.enabled	= false;
		}
	}
}
