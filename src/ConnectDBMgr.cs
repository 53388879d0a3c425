/*
 * Stores and restores game state in a local SQLite database through SimpleSQL, and applies time
 * that passed while the app was closed or paused. Awake passes the scene's component references to
 * singleton helpers and starts two endless coroutines. Start and resume both call
 * CalcApplicationTime; the bCalc flag lets it run once until a pause calls ProcessAtQuit, which
 * saves everything and clears the flag. CheckLatestConnect updates the last-connection times and,
 * when a connection falls on a later day than the stored network-timed one, advances attendance,
 * refills contest invitations and resets ad counts. The remaining methods work on tables: they
 * create the schema, migrate versions, and get, insert and update rows, with large numbers kept as
 * decimal strings that are parsed into BigInteger or ulong.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using SimpleSQL;
using ScottGarland;
using TapChefDataFormat;

//=======================================
// MonoBehaviour 클래스
// Hierachy : CookingJam SQL Database 자동 인식
//=======================================
public class ConnectDBMgr : MonoBehaviour
{
	//==================================
	// 인스펙터 노출 변수
	//==================================
	protected const string      NAME_DATABASE_RES = "CookingDatabase";	// 데이터베이스 리소스
	/// <summary>
	/// Set by CalcApplicationTime and cleared by ProcessAtQuit. Both Start and
	/// OnApplicationPause(false) call CalcApplicationTime, so this flag makes the offline catch-up
	/// run once per launch or resume.
	/// </summary>
	protected bool              bCalc = false;                          // 계산 가능 여부
	/// <summary>
	/// True while a CheckNTime coroutine is running; CalcApplicationTime checks it so that a second
	/// retry loop is not started.
	/// </summary>
	protected bool              bCheckTime = false;                     // 시간 체크 가능 여부
	/// <summary>
	/// Must be assigned before Awake, which sets its databaseFile; every query in this class goes
	/// through this manager.
	/// </summary>
	public SimpleSQLManager     dbMgr = null;                           // Database Manager 클래스
	public AdsMgr               cmpAdsMgr = null;                       // Ads Manager 클래스
	public AttendMgr            cmpAttendMgr = null;                    // 출석 Manager 클래스
	public CookMgr              cmpCookMgr = null;                      // 요리 Manager 클래스
	public CharMgr              cmpCharMgr = null;                      // 캐릭터 Manager 클래스
	public ManageMgr            cmpManageMgr = null;                    // 매니지 Manager 클래스
	public ShopMgr              cmpShopMgr = null;                      // 상점 Manager 클래스
	public PrestigeMgr          cmpPrestigeMgr = null;                  // 명성 Manager 클래스
	public PetMgr               cmpPetMgr = null;                       // 펫 Manager 클래스
	public UseTimeMgr           cmpUTMgr = null;                        // Use Time Manager 클래스
	public CharacterFSM         cmpCharacterFSM = null;                 // 캐릭터 FSM 클래스
	public SkillMgr             cmpSkillMgr = null;                     // 스킬 Manager 클래스
	public DrinkMgr             cmpDrinkMgr = null;                     // 음료 Manager 클래스
	public CustomMgr            cmpCustomMgr = null;                    // 커스터마이즈 Manager 클래스
	public MissionMgr           cmpMissionMgr = null;                   // 미션 Manager 클래스
	public NotiRewMgr           cmpNotiRewMgr = null;                   // Noti Reward Manager 클래스
	public CardMgr              cmpCardMgr = null;                      // 카드 Manager 클래스
	public GetTouch             cmpGetTouch = null;						// 터치 클래스
	public ATapMgr              cmpATapMgr = null;						// Auto Tap Manager 클래스
	public ACookMgr             cmpACookMgr = null;						// Auto Cook Manager 클래스
	public ContestStartMgr      cmpContestStartMgr = null;				// 대회 시작 Manager 클래스

	//==================================
	// MonoBehaviour 함수
	//==================================
	protected virtual void Awake()
	{
		// Database File 등록
		dbMgr.databaseFile = Resources.Load<TextAsset>(NAME_DATABASE_RES);

		// Tap Chef Datafomat Manager Initialize
		TCDataMgr.Instance.SetDBMgr(this, cmpCardMgr, cmpCustomMgr);
		// These lines hand the same component instances to singleton helpers, several of which
		// receive more than one reference. Because they run in Awake, they are in place before
		// Start runs on this object.
		CHpMgr.Instance.cmpCookMgr = cmpCookMgr;
		CRewardMgr.Instance.cmpCookMgr = cmpCookMgr;
		CRewardMgr.Instance.cmpMissionMgr = cmpMissionMgr;
		CAbilMgr.Instance.cmpCharMgr = cmpCharMgr;
		TPriceMgr.Instance.cmpCharMgr = cmpCharMgr;
		MMoneyMgr.Instance.cmpManageMgr = cmpManageMgr;
		MPriceMgr.Instance.cmpManageMgr = cmpManageMgr;
		MTimeMgr.Instance.cmpManageMgr = cmpManageMgr;
		SPowerMgr.Instance.cmpSkillMgr = cmpSkillMgr;
		SPriceMgr.Instance.cmpSkillMgr = cmpSkillMgr;
		SUTimeMgr.Instance.cmpSkillMgr = cmpSkillMgr;
		SRTimeMgr.Instance.cmpSkillMgr = cmpSkillMgr;
		PPriceMgr.Instance.cmpPrestigeMgr = cmpPrestigeMgr;
		MSRewardMgr.Instance.cmpMissionMgr = cmpMissionMgr;
		CAbilMgr.Instance.cmpCharacterFSM = cmpCharacterFSM;
		CCRateMgr.Instance.cmpCharacterFSM = cmpCharacterFSM;
		GTapMgr.Instance.cmpCharacterFSM = cmpCharacterFSM;
		TGoldMgr.Instance.cmpCookMgr = cmpCookMgr;
		TGoldMgr.Instance.cmpSkillMgr = cmpSkillMgr;
		TGoldMgr.Instance.cmpShopMgr = cmpShopMgr;
		TGoldMgr.Instance.cmpMissionMgr = cmpMissionMgr;
		TGoldMgr.Instance.cmpManageMgr = cmpManageMgr;

		// 패시브 100레벨 보상
		CAbilMgr.Instance.SetPasvLv100Unit(TCDataMgr.playData.CharLevel);

		// 실시간 시간 체크
		StartCoroutine(CheckTimeContinuous());

		// 연결 시간 체크
		StartCoroutine(CheckConnectContinuous());
	}

	/// <summary>
	/// Runs after Awake, so the database file and helper references are already set when the
	/// offline time is applied and pending notification rewards are checked.
	/// </summary>
	protected virtual void Start()
	{
		// 종료 시간 계산
		CalcApplicationTime();

		// Noti 보상 파일 체크
		cmpNotiRewMgr.CheckNotiRew();
	}

	/// <summary>
	/// Pausing saves state and clears bCalc, and resuming recomputes the offline gap. Without the
	/// ProcessAtQuit call, bCalc would stay true and CalcApplicationTime would return at once on
	/// resume.
	/// </summary>
	protected virtual void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus)
		{
			ProcessAtQuit();
		}
		else
		{
			// 다시 활성화
			CalcApplicationTime();

			// Noti 보상 파일 체크
			cmpNotiRewMgr.CheckNotiRew();
		}
	}

	/// <summary>
	/// Makes the same real-time mark that UpdateDataAndTime begins with, so disabling the component
	/// also records it.
	/// </summary>
	protected virtual void OnDisable()
	{
		TimeUtils.SetRealTimeLast();
	}

	//==================================
	// ConnectDBMgr 함수
	//==================================
	// 종료 시 처리
	public virtual void ProcessAtQuit()
	{
		// The flag is cleared first so that the next CalcApplicationTime call, on resume, runs its
		// catch-up again. The calls that follow write in-memory timers, play data, customization,
		// boss time and mission progress to the database.
		bCalc = false;

		// Noti 보상 저장
		cmpNotiRewMgr.SendNotiRew();

		// CmpInfo 갱신 부분
		UpdateCmpInfo();

		// 갱신
		UpdateDataAndTime();

		// 보스 타임 저장
		cmpCookMgr.SaveBossTime();

		// 미션 갱신
		UpdateCurMissionData(TCDataMgr.Instance.curMissionData);
	}

	// CmpInfo 갱신 부분
	public virtual void UpdateCmpInfo()
	{
		// 스킬 사용 시간 저장
		UpdateLeftTimeData(cmpUTMgr.boostLeftTimeList);

		// 스킬 사용 횟수 저장
		cmpSkillMgr.SaveSkillUseInfo();

		// 구매 시간 저장
		cmpShopMgr.SaveBuyTime();

		// 구매 시간 저장
		cmpDrinkMgr.SaveBuyTime();

		// 펫 시간 저장
		cmpPetMgr.SavePetTime();

		// 오토 주방 시간 저장
		cmpACookMgr.SaveBuyTime();
	}

	// Database 갱신
	public void UpdateDataAndTime()
	{
		// LatestConnect always takes the current instant. LatestConnectN is the copy
		// CheckLatestConnect compares for day changes, and it moves only while the clock comes
		// from the network. Both are then written through UpdatePlayData.
		TimeUtils.SetRealTimeLast();

		TCDataMgr.playData.LatestConnect = TimeUtils.NowInstant();
		if(TimeUtils.IsNetworkTime())
		{
			TCDataMgr.playData.LatestConnectN = TimeUtils.NowInstant();
		}
		UpdatePlayData(TCDataMgr.playData);

		// 커스터마이즈 저장
		UpdateCustomizeData(TCDataMgr.customizeData);
	}

	// 종료 시간 계산
	public virtual void CalcApplicationTime()
	{
		// Guard so the catch-up is applied only once; ProcessAtQuit resets bCalc.
		if(bCalc)
		{
			return;
		}
		bCalc = true;

		// 현재 시간 설정
		TimeUtils.SetDTNowInstant();
		// Two elapsed-time values are used. When MainMgr.B_MainTime is set, they come from the two
		// re-access readings; otherwise both take the real-time stamp. timeMain feeds the
		// count-based DecreaseTime calls and timeBase the timer-based ones. B_MainTime is cleared
		// further down, so later calls in the session use the real-time stamp.
		long timeBase = 0;
		long timeMain = 0;
		if(MainMgr.B_MainTime)
		{
			timeBase = TimeUtils.GetReAccessTime();
			timeMain = TimeUtils.GetReAccessTimeN();
		}
		else
		{
			timeBase = TimeUtils.GetRealTimeStamp();
			timeMain = timeBase;
		}

		// While an ad is playing, skill, shop and drink counters are not decreased. The manage and
		// pet counters below are decreased either way.
		if(!AdsMgr.B_ADS_PLAY)
		{
			// 시간 감소
			// 스킬 사용 횟수 감소
			cmpSkillMgr.DecreaseTime(timeMain);
			// 구매 횟수 감소
			cmpShopMgr.DecreaseTime(timeMain);
			// 음료 횟수 감소
			cmpDrinkMgr.DecreaseTime(timeMain);
		}
		// 매니저 사용 횟수 감소
		cmpManageMgr.DecreaseTime(timeMain);
		// 펫 횟수 감소
		cmpPetMgr.DecreaseTime(timeMain);

		// Clamps timeBase into an int for the int-based DecreaseTime calls. A value of 3600 stays
		// 3600, while any value of Int32.MaxValue or more becomes int.MaxValue instead of wrapping
		// to a negative number on the cast.
		int diffTime = int.MaxValue;
		if(timeBase < System.Int32.MaxValue)
		{
			diffTime = (int)timeBase;
		}

		// Buff and boost timers are also held while an ad plays. The save calls after this block
		// still run, so the current timer values are written either way.
		if(!AdsMgr.B_ADS_PLAY)
		{
			// 캐릭터 능력치 시간 아웃 체크
			CAbilMgr.Instance.DecreaseTime(diffTime);
			// 황금 손길 아웃 체크
			GTapMgr.Instance.DecreaseTime(diffTime);
			// 결과물 증가 확률 아웃 체크
			CCRateMgr.Instance.DecreaseTime(diffTime);
			// 오토 손길 아웃 체크
			cmpATapMgr.DecreaseTime(diffTime);
			// 오토 주방 아웃 체크
			cmpACookMgr.DecreaseTime(diffTime);
			// 스킬 사용 시간 감소
			cmpUTMgr.DecreaseTime(diffTime);
		}

		// 스킬 사용 시간 저장
		UpdateLeftTimeData(cmpUTMgr.boostLeftTimeList);

		// 구매 시간 저장
		cmpShopMgr.SaveBuyTime();

		// 구매 시간 저장
		cmpDrinkMgr.SaveBuyTime();

		// 펫 시간 저장
		cmpPetMgr.SavePetTime();

		// 오토 주방 시간 저장
		cmpACookMgr.SaveBuyTime();

		// 최근 접속
		CheckLatestConnect(true);

		// timeMain 사용 y/n
		MainMgr.B_MainTime = false;

		// NTP 시간 체크 코루틴
		if(!bCheckTime && !TimeUtils.IsNetworkTime())
		{
			// Starts the network-time retry loop only when no network time is held yet and no loop
			// is already running.
			StartCoroutine(CheckNTime());
		}
	}

	// 서버 시간 체크
	protected IEnumerator CheckNTime()
	{
		// Set before the first yield, so a CalcApplicationTime call made while the request is
		// running sees the loop as active. It is cleared at the end, once network time has been
		// obtained.
		bCheckTime = true;

		// NTP 시간 체크
		yield return StartCoroutine(TimeUtils.RecvDateTime());

		// Until network time arrives, the code falls back to the device clock and retries every 30
		// seconds, with no limit on the number of retries.
		while(!TimeUtils.IsNetworkTime())
		{
			// 시간 계산
			// NTP시간 체크 실패 시 사용
			TimeUtils.SetDTNow();

			yield return new WaitForSeconds(30.0f);

			// NTP 시간 재요청
			yield return StartCoroutine(TimeUtils.RecvDateTime());
		}

		// 연결 시 갱신
		if(!cmpAttendMgr.GetFirstAttend())
		{
			// For a returning player, CheckLatestConnect(true) returns early when there is no
			// network time. Running it here, unless cmpAttendMgr.GetFirstAttend() is true, lets
			// the skipped attendance step catch up once the network clock is available.
			CheckLatestConnect(true);
		}

		bCheckTime = false;
	}

	// 서버 시간 체크 쓰레드
	protected virtual IEnumerator CheckTimeContinuous()
	{
		// Runs for the life of the component. Once per second it adds one to PlayTime in memory,
		// which reaches the database only when play data is saved, processes one auto-tap tick and
		// refreshes the count-based boost buttons.
		while(true)
		{
			yield return new WaitForSeconds(1.0f);

			// PlayTime 증가
			// 스킬 사용 시 반영
			TCDataMgr.playData.PlayTime++;

			// 오토 손길 처리
			cmpGetTouch.ProcessAutoTap(1);

			// 횟수형 부스트 사용시 감소
			cmpSkillMgr.ReInitIButtons();
		}
	}

	// 연결 체크 쓰레드
	protected virtual IEnumerator CheckConnectContinuous()
	{
		// Every 300 seconds this refreshes LatestConnect in memory only. With bconnect false,
		// CheckLatestConnect returns before touching the database or attendance.
		while(true)
		{
			yield return new WaitForSeconds(300.0f);

			// 최근 접속
			// NTP 못 받을 때 갱신 안함
			CheckLatestConnect();
		}
	}

	// 최근 연결 플레이 데이터 갱신
	// false : 타이머 연결
	// true : 실시간 연결, NTP 시간 연결 시에만
	public virtual void CheckLatestConnect(bool bconnect = false)
	{
		// The current instant is read once, so every comparison and stored value below uses the
		// same moment.
		System.DateTime currTime = TimeUtils.NowInstant();

		// 접속시간 갱신
		TCDataMgr.playData.LatestConnect = currTime;

		// Timer-driven calls stop here, after the in-memory update.
		if(!bconnect)
		{
			return;
		}

		// 최초 접속 여부
		if(!TCDataMgr.playData.LatestConnectN.Equals(System.DateTime.MinValue))
		{
			// A LatestConnectN of DateTime.MinValue, as NewPlayData seeds it, means no
			// network-timed connection was ever stored, and that case counts as the first
			// attendance. For a returning player without network time, play data is saved and the
			// day-change logic is skipped, so the device clock never advances attendance.
			if(!TimeUtils.IsNetworkTime())
			{
				UpdatePlayData(TCDataMgr.playData);
				return;
			}

			cmpAttendMgr.SetFirstAttend(false);
			Debug.Log("Not First");
		}
		else
		{
			cmpAttendMgr.SetFirstAttend(true);
			Debug.Log("First");
		}


		// True when now is later than the last network connection and either the day of year or
		// the year has grown. Example: stored day 40 and now day 41 of the same year gives true;
		// stored day 365 and now day 1 of the next year gives true through the year test.
		Global.bFirstConnect = currTime > TCDataMgr.playData.LatestConnectN && (currTime.DayOfYear > TCDataMgr.playData.LatestConnectN.DayOfYear || currTime.Year > TCDataMgr.playData.LatestConnectN.Year);

		// Builds midnight of today. GetFirstAttend is evaluated first, so today's AttendData row
		// is inserted even when the time test fails. The branch runs only if that row was new and
		// the last network connection came before today's midnight. Example: last at 23:00 the
		// previous day and now 08:00 runs the branch; last at 01:00 today does not.
		System.DateTime currTimePure = new System.DateTime(currTime.Year, currTime.Month, currTime.Day, 0, 0, 0);
		if(GetFirstAttend(currTimePure) && currTimePure > TCDataMgr.playData.LatestConnectN)
		{
			bool bfirst = TCDataMgr.playData.AttendGet.Equals((int)ATTEND.GET_NEWUSE);
			// Attendance advances when the stored state is GET_NEWUSE or the count is below 1, and
			// the state then becomes GET_NOGIVEUSE. The count cycles from 1 to 7: from 7 it goes
			// to 8, is reset to 1, and AttendGrade rises by one.
			if(bfirst || TCDataMgr.playData.AttendCount < 1)
			{
				TCDataMgr.playData.AttendCount++;
				TCDataMgr.playData.AttendGet = (int)ATTEND.GET_NOGIVEUSE;
				if(TCDataMgr.playData.AttendCount > 7)
				{
					TCDataMgr.playData.AttendCount = 1;
					TCDataMgr.playData.AttendGrade++;
				}
			}

			// Incremented only inside this new-day branch, not on every launch.
			TCDataMgr.playData.ConnectCount++;

			// 접속 카드 추가 체크
			TCDataMgr.Instance.CheckCard((int)Global.CARD_GENERATE_REASON.CONNECT);

			// 초대장 충전
			TCDataMgr.subData.ContestInvitation = TCDataMgr.subData.ContestInvitationMax;
			// Invitations are refilled to their maximum and saved at once, then the contest UI is
			// refreshed from the new value.
			UpdateSubData(TCDataMgr.subData);
			cmpContestStartMgr.SetInvitationInfo();

			// 접속일 저장
			LBACGCMgr.Instance.SaveACScore((int)LBACGCMgr.ACSCore.CONNECT, (int)TCDataMgr.playData.ConnectCount, 1);

			// 광고 갱신
			cmpAdsMgr.ResetAdsCnt();

			// 새로운 날 입장
			AnalyticsMgr.EventNewDay();
		}

		// 최근 연결 NTP 갱신
		TCDataMgr.playData.LatestConnectN = currTime;
		// LatestConnectN moves to now on every bconnect pass that reaches this point, whether or
		// not the day changed, so the next day comparison measures from this call.
		UpdatePlayData(TCDataMgr.playData);

		// The popup is shown whenever the stored state is GET_NOGIVEUSE, including passes where
		// the new-day branch did not run.
		if(TCDataMgr.playData.AttendGet.Equals((int)ATTEND.GET_NOGIVEUSE))
		{
			cmpAttendMgr.ShowAttendPopup();
		}
	}

	// DB 초기화
	public void DropAllTable()
	{
		// Each table is dropped only if it exists. The statements run one by one, so a failure
		// part way through leaves the earlier tables already dropped.
		dbMgr.Execute("DROP TABLE IF EXISTS \"AttendData\"");						// 날짜에 따른 출석 처리
		dbMgr.Execute("DROP TABLE IF EXISTS \"ResData\"");							// 연구 완료에 대한 재료 유무 테이터
		dbMgr.Execute("DROP TABLE IF EXISTS \"CardData\"");							// 카드 획득에 대한 획득 유무 테이터
		dbMgr.Execute("DROP TABLE IF EXISTS \"CardFoodData\"");						// 결과물 카드 획득에 대한 획득 유무 테이터 (배열)
		dbMgr.Execute("DROP TABLE IF EXISTS \"CurMissionData\"");					// 현재 미션 데이터
		dbMgr.Execute("DROP TABLE IF EXISTS \"SkinData\"");							// 스킨 보유 리스트
		dbMgr.Execute("DROP TABLE IF EXISTS \"CustomPData\"");						// 커스터마이징 보유 리스트
		dbMgr.Execute("DROP TABLE IF EXISTS \"CustomizeData\"");					// 커스터마이징 데이터
		dbMgr.Execute("DROP TABLE IF EXISTS \"DatabaseInfo\"");						// 데이터베이스 정보 ex) DB 버전
		dbMgr.Execute("DROP TABLE IF EXISTS \"FoodData\"");							// 요리 단계 완료 횟수 데이터
		dbMgr.Execute("DROP TABLE IF EXISTS \"KitchenData\"");						// 주방 보유 정보
		dbMgr.Execute("DROP TABLE IF EXISTS \"KitchenLevelData\"");					// 주방 레벨 보유 정보 (배열)
		dbMgr.Execute("DROP TABLE IF EXISTS \"KitchenSelectData\"");				// 주방 선택 정보
		dbMgr.Execute("DROP TABLE IF EXISTS \"LeftTimeData\"");						// 스킬, 매니저, 특정 클릭, 광고 버프 남은 시간
		dbMgr.Execute("DROP TABLE IF EXISTS \"ManageData\"");						// NLevel 매니저 데이터
		dbMgr.Execute("DROP TABLE IF EXISTS \"PlayData\"");							// 플레이 데이터
		dbMgr.Execute("DROP TABLE IF EXISTS \"PrestigeData\"");						// 명성 효과 데이터
		dbMgr.Execute("DROP TABLE IF EXISTS \"ResearchData\"");						// 연구 보상에 대한 이미지 획득 유무 테이터 (배열) (Res와 중복)
		dbMgr.Execute("DROP TABLE IF EXISTS \"ResingData\"");						// 선택 주방 재료 획득 유무 테이터 (배열)
		dbMgr.Execute("DROP TABLE IF EXISTS \"ShopData\"");							// 상점 구매 데이터
		dbMgr.Execute("DROP TABLE IF EXISTS \"ShopUpgradeData\"");					// 상점 업그레이드 데이터
		dbMgr.Execute("DROP TABLE IF EXISTS \"SkillData\"");						// N레벨 스킬 데이터
		dbMgr.Execute("DROP TABLE IF EXISTS \"SubData\"");							// 부가 데이터
		dbMgr.Execute("DROP TABLE IF EXISTS \"AchieveData\"");						// 업적 데이터
		dbMgr.Execute("DROP TABLE IF EXISTS \"ContestData\"");						// 대회 데이터
	}

	// DB 생성
	public void CreateAllTable()
	{
		// 데이터베이스 정보
		// ID
		dbMgr.CreateTable<DatabaseInfo>();
		// DatabaseInfo starts at DBVer 0. The next GetDBVer call sees 0, writes its current
		// version 2 and returns 2.
		DatabaseInfo dbInfo = new DatabaseInfo();
		dbInfo.ID = 1;
		dbInfo.DBVer = 0;
		dbMgr.Insert(dbInfo);

		// 플레이 데이터
		dbMgr.CreateTable<PlayData>();
		// PlayData, SubData and CustomizeData each get one row with ID 1, which the Get and Update
		// methods below read as element [0].
		PlayData playData = NewPlayData();
		dbMgr.Insert(playData);

		// 부가 데이터
		dbMgr.CreateTable<SubData>();
		SubData subData = NewSubData();
		dbMgr.Insert(subData);

		// 커스터마이즈 데이터
		dbMgr.CreateTable<CustomizeData>();
		CustomizeData customData = NewCustomizeData();
		dbMgr.Insert(customData);

		// AttendDate, GetResDia, GetShort, GetLong
		dbMgr.CreateTable<AttendData>();

		// These tables are created empty; the Insert methods further down add their rows in bulk.
		dbMgr.CreateTable<KitchenData>();

		dbMgr.CreateTable<KitchenSelectData>();

		dbMgr.CreateTable<ManageData>();

		// ID
		// BuyCount
		dbMgr.CreateTable<ShopData>();

		// ID
		// Level
		dbMgr.CreateTable<ShopUpgradeData>();

		dbMgr.CreateTable<PrestigeData>();

		dbMgr.CreateTable<CustomPData>();

		dbMgr.CreateTable<SkinData>();

		dbMgr.CreateTable<SkillData>();

		dbMgr.CreateTable<CardData>();

		dbMgr.CreateTable<CardFoodData>();

		dbMgr.CreateTable<ResData>();

		dbMgr.CreateTable<CurMissionData>();

		// ID
		// Level
		// IHave
		dbMgr.CreateTable<AchieveData>();

		// ID
		// BClear
		dbMgr.CreateTable<ContestData>();

		// ID
		// TYPE
		// LeftTime
		dbMgr.CreateTable<LeftTimeData>();
		// Apart from the single-row tables above, LeftTimeData is the only table seeded here,
		// using the layout from NewLTDataList.
		List<LeftTimeData> insertListLTD = NewLTDataList();
		dbMgr.InsertAll(insertListLTD);

		// Recipe Count Data
		dbMgr.CreateTable<FoodData>();
	}

	// 신규 데이터 생성
	public static PlayData NewPlayData()
	{
		// Values that can grow large are stored as decimal strings. GetPlayData parses them into
		// BigInteger or ulong, so the ulong ones must stay non-negative integer text.
		// LatestConnectN at DateTime.MinValue marks a player with no stored network connection.
		PlayData playData = new PlayData()
		{
			ID = 1,
			LatestConnect = System.DateTime.MinValue,
			LatestConnectN = System.DateTime.MinValue,
			CharLevel = 1,
			CharLevelMax = 1,
			CookLevel = 1,
			CookLevelMax = 1,
			CookLeftHP = "250",
			BonusCook = false,
			FoodID = 1,
			BefCAbil = "100",
			CurCAbil = "100",
			BefCPrice = "1500",
			CurCPrice = "1500",
			BefCookHP = "250",
			CurCookHP = "250",
			BefCookRew = "1500",
			CurCookRew = "1500",
			GameMoney = "0",
			UseMoney = "0",
			GameDiamond = "0",
			UseDiamond = "0",
			GamePrestige = "0",
			UsePrestige = "0",
			MissionCount = 0,
			MissionCountMax = "0",
			PlayTime = "0",
			TapCount = "0",
			CookingCount = "0",
			NewResCount = "0",
			BonusCount = "0",
			DrinkCount = "0",
			AdsCount = "0",
			CurManage = "0",
			ConnectCount = "0",
			AttendGrade = 1,
			AttendCount = 0,
			AttendContCount = 0,
			AttendGet = (int)ATTEND.GET_NOGIVEUSE,
		};

		return playData;
	}

	// 신규 데이터 생성
	public static SubData NewSubData()
	{
		// A new save starts with 3 of 3 contest invitations; CheckLatestConnect refills
		// ContestInvitation to ContestInvitationMax on each new day.
		SubData subData = new SubData()
		{
			ID = 1,
			ContestInvitation = 3,
			ContestInvitationMax = 3,
			ContestRoundMax = 0,
			ContestClearCnt = "0"
		};

		return subData;
	}

	// 신규 데이터 생성
	public static CustomizeData NewCustomizeData()
	{
		// Default appearance row with ID 1; UpdateCustomizeData later writes this same row back.
		CustomizeData customData = new CustomizeData()
		{
			ID = 1,
			ModuleC = 1,
			Eyes = 1,
			Hair = 1,
			Mouth = 1,
			Acc = 1,
			Body = 1,
			Tools = 1,
			SkinColor = 0,
			Pet1 = 0,
			Pet2 = 0,
			WallColor = 0,
			FloorColor = 4,
			CitySelected = -1
		};

		return customData;
	}

	// 신규 데이터 생성
	public static List<LeftTimeData> NewLTDataList()
	{
		// Builds the default rows with IDs numbered from 1 in insertion order. First come three
		// single rows with TYPE 0, 8 and 9. Then come one TYPE 7 row per Global.EScrewWhere value,
		// one TYPE 4 row per Global.EGold value and one TYPE 3 row per Global.ESaleCost value,
		// followed by a final TYPE 10 row.
		List<LeftTimeData> dataList = new List<LeftTimeData>();

		int isize = (int)Global.EScrewWhere.MAX;
		int irowid = 0;

		irowid++;
		LeftTimeData ltBossTime = new LeftTimeData();
		ltBossTime.ID = irowid;
		ltBossTime.TYPE = 0;
		ltBossTime.NUM = 0;
		ltBossTime.LeftTime = 0;
		dataList.Add(ltBossTime);

		irowid++;
		LeftTimeData ltDrink = new LeftTimeData();
		ltDrink.ID = irowid;
		ltDrink.TYPE = 8;
		ltDrink.NUM = 0;
		ltDrink.LeftTime = 0;
		dataList.Add(ltDrink);

		irowid++;
		LeftTimeData ltAutoCook = new LeftTimeData();
		ltAutoCook.ID = irowid;
		ltAutoCook.TYPE = 9;
		ltAutoCook.NUM = 0;
		ltAutoCook.LeftTime = 0;
		dataList.Add(ltAutoCook);

		// Example: with EScrewWhere.MAX of 2 and EGold.MAX of 3, the TYPE 7 rows get IDs 4 and 5
		// with NUM 0 and 1, and the TYPE 4 rows get IDs 6 to 8 with NUM 0 to 2. Adding an enum
		// value therefore shifts every later ID.
		for(int i = 0; i < isize; i++)
		{
			irowid++;
			LeftTimeData ltSkill = new LeftTimeData();
			ltSkill.ID = irowid;
			ltSkill.TYPE = 7;
			ltSkill.NUM = i;
			ltSkill.LeftTime = 0;
			dataList.Add(ltSkill);
		}

		for(int i = 0; i < (int)Global.EGold.MAX; i++)
		{
			irowid++;
			LeftTimeData ltBoost = new LeftTimeData();
			ltBoost.ID = irowid;
			ltBoost.TYPE = 4;
			ltBoost.NUM = i;
			ltBoost.LeftTime = 0;
			dataList.Add(ltBoost);
		}

		int isizeCost = (int)Global.ESaleCost.MAX;
		for(int i = 0; i < isizeCost; i++)
		{
			irowid++;
			LeftTimeData ltShopAds = new LeftTimeData();
			ltShopAds.ID = irowid;
			ltShopAds.TYPE = 3;
			ltShopAds.NUM = i;
			ltShopAds.LeftTime = 0;
			dataList.Add(ltShopAds);
		}

		irowid++;
		LeftTimeData ltPetEvent = new LeftTimeData();
		ltPetEvent.ID = irowid;
		ltPetEvent.TYPE = 10;
		ltPetEvent.NUM = 0;
		// This row is the only one that starts at -1 instead of 0.
		ltPetEvent.LeftTime = -1;
		dataList.Add(ltPetEvent);

		return dataList;
	}

	// DB 재성성
	public void ReinitPlayData()
	{
		// Copies the PlayData row out, drops the table, recreates it from the current PlayData
		// class and inserts the copy back. The stored columns then match the class and the saved
		// values survive. The row must exist, because indexing [0] on an empty result throws
		// before anything is dropped.
		string query = Singleton<StringCombineMgr>.Instance.CombineAllString(new string[] {
			"SELECT ID, LatestConnect, LatestConnectN, CharLevel, CharLevelMax, CookLevel, CookLevelMax, CookLeftHP, BonusCook, FoodID",
			", BefCAbil, CurCAbil, BefCPrice, CurCPrice, BefCookHP, CurCookHP, BefCookRew, CurCookRew", 
			", GameMoney, UseMoney, GameDiamond, UseDiamond, GamePrestige, UsePrestige", 
			", MissionCount, MissionCountMax, PlayTime, TapCount, CookingCount, NewResCount, BonusCount, DrinkCount, AdsCount, CurManage", 
			", ConnectCount, AttendGrade, AttendCount, AttendContCount, AttendGet FROM PlayData" });
		PlayData playData = dbMgr.Query<PlayData>(query)[0];

		dbMgr.Execute("DROP TABLE IF EXISTS \"PlayData\"");
		dbMgr.CreateTable<PlayData>();
		dbMgr.Insert(playData);
	}

	// DB 재성성
	public void ReinitSubData()
	{
		// Same read, drop, recreate and reinsert sequence as ReinitPlayData, for the SubData row.
		string query = "SELECT ID, ContestInvitation, ContestInvitationMax, ContestRoundMax, ContestClearCnt FROM SubData";
		SubData subData = dbMgr.Query<SubData>(query)[0];

		dbMgr.Execute("DROP TABLE IF EXISTS \"SubData\"");
		dbMgr.CreateTable<SubData>();
		dbMgr.Insert(subData);
	}

	// DB 재성성
	public void ReinitCustomizeData()
	{
		// Same rebuild for CustomizeData, reading every column with SELECT *.
		string query = "SELECT * FROM CustomizeData";
		CustomizeData customData = dbMgr.Query<CustomizeData>(query)[0];

		dbMgr.Execute("DROP TABLE IF EXISTS \"CustomizeData\"");
		dbMgr.CreateTable<CustomizeData>();
		dbMgr.Insert(customData);
	}

	// DB 재성성
	public void ReinitLeftTimeData()
	{
		// Keeps remaining times across a layout change: saved rows are matched to fresh
		// NewLTDataList rows by TYPE and NUM, and their LeftTime is copied. Saved rows with no
		// match are discarded, new pairs keep their default, and IDs follow the new list. If two
		// saved rows share a pair, the later one wins.
		string query = "SELECT * FROM LeftTimeData";
		List<LeftTimeData> insertData = dbMgr.Query<LeftTimeData>(query);

		// Rows are deleted rather than the table dropped, so the existing schema is kept.
		query = "DELETE FROM LeftTimeData";
		dbMgr.Execute(query);

		List<LeftTimeData> insertList = ConnectDBMgr.NewLTDataList();
		if(insertData != null && insertData.Count > 0)
		{
			for(int i = 0; i < insertData.Count; i++)
			{
				for(int j = 0; j < insertList.Count; j++)
				{
					if(insertData[i].TYPE == insertList[j].TYPE && insertData[i].NUM == insertList[j].NUM)
					{
						insertList[j].LeftTime = insertData[i].LeftTime;
					}
				}
			}
		}

		dbMgr.InsertAll(insertList);
	}

	// DB 버전 가져오기
	public int GetDBVer()
	{
		// 이벤트를 넣거나 변환할 때마다 DB Version 변경
		int idbver = 2;

		// DB Ver 데이터 갱신
		string query = "SELECT ID, DBVer FROM DatabaseInfo";
		// A stored 0, as CreateAllTable writes, is replaced by the current version 2, and 2 is
		// returned. Any other stored value is returned unchanged. With no row at all, a row with
		// version 2 is inserted and 2 is returned.
		List<DatabaseInfo> dbInfo = dbMgr.Query<DatabaseInfo>(query);
		if(dbInfo.Count > 0)
		{
			if(dbInfo[0].DBVer.Equals(0))
			{
				query = "UPDATE DatabaseInfo SET DBVer = ?";
				dbMgr.Execute(query, idbver);
			}
			else
			{
				idbver = dbInfo[0].DBVer;
			}
		}
		else
		{
			DatabaseInfo dbInfoRow = new DatabaseInfo();
			dbInfoRow.ID = 1;
			dbInfoRow.DBVer = 2;
			dbMgr.Insert(dbInfoRow);
		}

		return idbver;
	}

	// DB 버전 갱신
	public void UpdateDBVer(int idbver)
	{
		// DB Ver 갱신
		string query = "UPDATE DatabaseInfo SET DBVer = ?";
		// There is no WHERE clause, so every DatabaseInfo row receives the version.
		dbMgr.Execute(query, idbver);
	}

	// 2개 쿼리 이상 업데이트
	public void UpdateByQuery(params string[] args)
	{
		// Executes the statements in the order given; an exception stops the loop with the earlier
		// statements already applied.
		for(int i = 0; i < args.Length; i++)
		{
			dbMgr.Execute(args[i]);
		}
	}

	// DB 버전 갱신
	public void UpdateDB(int idbver)
	{
		Debug.Log("UpdateDB start : " + idbver);
		// Only version 2 has migration steps; any other value just records the version.
		switch(idbver)
		{
		// Removes the CustomCData table, adds SkinData, ContestData and SubData with a default
		// SubData row, then raises every CustomizeData.SkinColor by one and lowers every
		// CustomPData.MGroup by one. These shifts work relative to the stored values, so running
		// this case again shifts them again.
		case 2:
			// 테이블 드랍
			dbMgr.Execute("DROP TABLE IF EXISTS \"CustomCData\"");					// 기존 커스텀 체크

			// 테이블 생성
			dbMgr.CreateTable<SkinData>();
			dbMgr.CreateTable<ContestData>();
			dbMgr.CreateTable<SubData>();
			SubData subData = ConnectDBMgr.NewSubData();
			dbMgr.Insert(subData);

			dbMgr.Execute("UPDATE CustomizeData SET SkinColor = SkinColor + 1");
			dbMgr.Execute("UPDATE CustomPData SET MGroup = MGroup - 1");
			break;
		}

		// DB Ver 갱신
		string query = "UPDATE DatabaseInfo SET DBVer = ?";
		// The version is written after the switch, so an exception in a migration step leaves the
		// old version stored.
		dbMgr.Execute(query, idbver);

		Debug.Log("UpdateDB end : " + idbver);
	}

	//==================================
	// PlayData 함수
	//==================================
	// 플레이 데이터 가져오기
	public sPlayData GetPlayData()
	{
		// Converts the text columns into working types: BigInteger for unbounded amounts and ulong
		// for counters. ulong.Parse throws on empty, negative or non-numeric text.
		string query = Singleton<StringCombineMgr>.Instance.CombineAllString(new string[] {
			"SELECT ID, LatestConnect, LatestConnectN, CharLevel, CharLevelMax, CookLevel, CookLevelMax, CookLeftHP, BonusCook, FoodID",
			", BefCAbil, CurCAbil, BefCPrice, CurCPrice, BefCookHP, CurCookHP, BefCookRew, CurCookRew", 
			", GameMoney, UseMoney, GameDiamond, UseDiamond, GamePrestige, UsePrestige", 
			", MissionCount, MissionCountMax, PlayTime, TapCount, CookingCount, NewResCount, BonusCount, DrinkCount, AdsCount, CurManage", 
			", ConnectCount, AttendGrade, AttendCount, AttendContCount, AttendGet FROM PlayData" });
		PlayData playData = dbMgr.Query<PlayData>(query)[0];

		sPlayData tcData = new sPlayData();
		tcData.LatestConnect = playData.LatestConnect;
		tcData.LatestConnectN = playData.LatestConnectN;
		tcData.CharLevel = playData.CharLevel;
		tcData.CharLevelMax = playData.CharLevelMax;
		tcData.CookLevel = playData.CookLevel;
		tcData.CookLevelMax = playData.CookLevelMax;
		tcData.CookLeftHP = new BigInteger(playData.CookLeftHP);
		tcData.BonusCook = playData.BonusCook;
		tcData.FoodID = playData.FoodID;
		// BefCAbil is read from the row but not copied into sPlayData; UpdatePlayData writes it
		// back as the fixed text 100.
		tcData.CurCAbil = new BigInteger(playData.CurCAbil);
		tcData.BefCPrice = new BigInteger(playData.BefCPrice);
		tcData.CurCPrice = new BigInteger(playData.CurCPrice);
		tcData.BefCookHP = new BigInteger(playData.BefCookHP);
		tcData.CurCookHP = new BigInteger(playData.CurCookHP);
		tcData.BefCookRew = new BigInteger(playData.BefCookRew);
		tcData.CurCookRew = new BigInteger(playData.CurCookRew);
		tcData.GameMoney = new BigInteger(playData.GameMoney);
		tcData.UseMoney = new BigInteger(playData.UseMoney);
		tcData.GameDiamond = ulong.Parse(playData.GameDiamond);
		tcData.UseDiamond = ulong.Parse(playData.UseDiamond);
		tcData.GamePrestige = new BigInteger(playData.GamePrestige);
		tcData.UsePrestige = new BigInteger(playData.UsePrestige);
		tcData.MissionCount = playData.MissionCount;
		tcData.MissionCountMax = new BigInteger(playData.MissionCountMax);
		tcData.PlayTime = new BigInteger(playData.PlayTime);
		tcData.TapCount = new BigInteger(playData.TapCount);
		tcData.CookingCount = ulong.Parse(playData.CookingCount);
		tcData.NewResCount = ulong.Parse(playData.NewResCount);
		tcData.BonusCount = ulong.Parse(playData.BonusCount);
		tcData.DrinkCount = ulong.Parse(playData.DrinkCount);
		tcData.AdsCount = ulong.Parse(playData.AdsCount);
		tcData.CurManage = new BigInteger(playData.CurManage);
		tcData.ConnectCount = ulong.Parse(playData.ConnectCount);
		tcData.AttendGrade = playData.AttendGrade;
		tcData.AttendCount = playData.AttendCount;
		tcData.AttendContCount = playData.AttendContCount;
		tcData.AttendGet = playData.AttendGet;

		// A negative remaining HP is replaced by the current full HP. For example, -20 with
		// CurCookHP 250 loads as 250.
		if(tcData.CookLeftHP.IsNegative)
		{
			tcData.CookLeftHP = tcData.CurCookHP;
		}

		return tcData;
	}

	// 플레이 데이터 갱신
	public void UpdatePlayData(sPlayData playData)
	{
		// Loads the existing row, overwrites every column from the in-memory values and writes it
		// back with UpdateTable. BigInteger and ulong values are stored as decimal strings, the
		// reverse of GetPlayData.
		string query = Singleton<StringCombineMgr>.Instance.CombineAllString(new string[] { "SELECT ID, LatestConnect, LatestConnectN, CharLevel, CharLevelMax, CookLevel, CookLevelMax, CookLeftHP, BonusCook, FoodID",
			", BefCAbil, CurCAbil, BefCPrice, CurCPrice, BefCookHP, CurCookHP, BefCookRew, CurCookRew", ", GameMoney, UseMoney, GameDiamond, UseDiamond, GamePrestige, UsePrestige",
			", MissionCount, MissionCountMax, PlayTime, TapCount, CookingCount, NewResCount, BonusCount, DrinkCount, AdsCount, CurManage", 
			", ConnectCount, AttendGrade, AttendCount, AttendContCount, AttendGet FROM PlayData" });
		PlayData iplayData = dbMgr.Query<PlayData>(query)[0];

		bool bnew = iplayData == null;
		if(bnew)
		{
			iplayData = new PlayData();
			iplayData.ID = 1;
		}
		iplayData.LatestConnect = playData.LatestConnect;
		iplayData.LatestConnectN = playData.LatestConnectN;
		iplayData.CharLevel = playData.CharLevel;
		iplayData.CharLevelMax = playData.CharLevelMax;
		iplayData.CookLevel = playData.CookLevel;
		iplayData.CookLevelMax = playData.CookLevelMax;
		iplayData.CookLeftHP = playData.CookLeftHP.ToString();
		iplayData.BonusCook = playData.BonusCook;
		iplayData.FoodID = playData.FoodID;
		// BefCAbil is always stored as 100, whatever the in-memory state.
		iplayData.BefCAbil = "100";
		iplayData.CurCAbil = playData.CurCAbil.ToString();
		iplayData.BefCPrice = playData.BefCPrice.ToString();
		iplayData.CurCPrice = playData.CurCPrice.ToString();
		iplayData.BefCookHP = playData.BefCookHP.ToString();
		iplayData.CurCookHP = playData.CurCookHP.ToString();
		iplayData.BefCookRew = playData.BefCookRew.ToString();
		iplayData.CurCookRew = playData.CurCookRew.ToString();
		iplayData.GameMoney = playData.GameMoney.ToString();
		iplayData.UseMoney = playData.UseMoney.ToString();
		iplayData.GameDiamond = playData.GameDiamond.ToString();
		iplayData.UseDiamond = playData.UseDiamond.ToString();
		iplayData.GamePrestige = playData.GamePrestige.ToString();
		iplayData.UsePrestige = playData.UsePrestige.ToString();
		iplayData.MissionCount = playData.MissionCount;
		iplayData.MissionCountMax = playData.MissionCountMax.ToString();
		iplayData.PlayTime = playData.PlayTime.ToString();
		iplayData.TapCount = playData.TapCount.ToString();
		iplayData.CookingCount = playData.CookingCount.ToString();
		iplayData.NewResCount = playData.NewResCount.ToString();
		iplayData.BonusCount = playData.BonusCount.ToString();
		iplayData.DrinkCount = playData.DrinkCount.ToString();
		iplayData.AdsCount = playData.AdsCount.ToString();
		iplayData.CurManage = playData.CurManage.ToString();
		iplayData.ConnectCount = playData.ConnectCount.ToString();
		iplayData.AttendGrade = playData.AttendGrade;
		iplayData.AttendCount = playData.AttendCount;
		iplayData.AttendContCount = playData.AttendContCount;
		iplayData.AttendGet = playData.AttendGet;

		if(bnew)
		{
			dbMgr.Insert(iplayData);
		}
		else
		{
			dbMgr.UpdateTable(iplayData);
		}
	}

	// Sub 데이터 가져오기
	public sSubData GetSubData()
	{
		// ContestClearCnt is stored as text and parsed to ulong, so an empty or non-numeric value
		// throws here.
		string query = "SELECT ID, ContestInvitation, ContestInvitationMax, ContestRoundMax, ContestClearCnt FROM SubData";
		SubData subData = dbMgr.Query<SubData>(query)[0];

		sSubData tcData = new sSubData();
		tcData.ContestInvitation = subData.ContestInvitation;
		tcData.ContestInvitationMax = subData.ContestInvitationMax;
		tcData.ContestRoundMax = subData.ContestRoundMax;
		tcData.ContestClearCnt = ulong.Parse(subData.ContestClearCnt);

		return tcData;
	}

	// Sub 데이터 갱신
	public void UpdateSubData(sSubData subData)
	{
		string query = "SELECT ID, ContestInvitation, ContestInvitationMax, ContestRoundMax, ContestClearCnt FROM SubData";
		// Writes the in-memory SubData back the same way UpdatePlayData does, converting
		// ContestClearCnt to its decimal string.
		SubData isubData = dbMgr.Query<SubData>(query)[0];

		bool bnew = isubData == null;
		if(bnew)
		{
			isubData = new SubData();
			isubData.ID = 1;
		}
		isubData.ContestInvitation = subData.ContestInvitation;
		isubData.ContestInvitationMax = subData.ContestInvitationMax;
		isubData.ContestRoundMax = subData.ContestRoundMax;
		isubData.ContestClearCnt = subData.ContestClearCnt.ToString();

		if(bnew)
		{
			dbMgr.Insert(isubData);
		}
		else
		{
			dbMgr.UpdateTable(isubData);
		}
	}

	// 커스터마이즈 데이터 가져오기
	public CustomizeData GetCustomizeData()
	{
		// Returns the row object itself. UpdateCustomizeData writes the same type straight back
		// with UpdateTable, so no conversion happens in either direction.
		string query = "SELECT ID, ModuleC, Eyes, Hair, Mouth, Acc, Body, Tools, SkinColor, Pet1, Pet2, WallColor, FloorColor, CitySelected FROM CustomizeData";
		CustomizeData customData = dbMgr.Query<CustomizeData>(query)[0];

		return customData;
	}

	// 커스터마이즈 데이터 갱신
	public void UpdateCustomizeData(CustomizeData customData)
	{
		dbMgr.UpdateTable(customData);
	}

	//==================================
	// AttendData
	//==================================
	// 오늘이 첫 출석 체크
	public bool GetFirstAttend(System.DateTime finddate)
	{
		// True only when neither the cached TCDataMgr.curAttendData nor the database has a row for
		// the date. In that case a row with every reward flag false is inserted and cached. A
		// cached or found row gives false.
		bool bexist = true;
		// Only the date part is kept, so any time of day finds that day's row.
		finddate = finddate.Date;

		if(TCDataMgr.curAttendData == null || !TCDataMgr.curAttendData.AttendDate.Equals(finddate))
		{
			string subQuery = "SELECT AttendDate, GetResDia, GetShort, GetLong FROM AttendData WHERE AttendDate = ?";
			List<AttendData> list = dbMgr.Query<AttendData>(subQuery, finddate);

			if(list.Count > 0)
			{
				bexist = false;
				TCDataMgr.curAttendData = list[0];
			}
			else
			{
				AttendData data = new AttendData();
				data.AttendDate = finddate;
				data.GetResDia = false;
				data.GetShort = false;
				data.GetLong = false;
				dbMgr.Insert(data);

				TCDataMgr.curAttendData = data;
			}
		}
		else
		{
			bexist = false;
		}

		return bexist;
	}

	// 단기 출석 보상 수령 여부
	public bool GetAttendShort(System.DateTime finddate)
	{
		finddate = finddate.Date;

		// Uses the cached row when it is for the same date, otherwise queries. Unlike
		// GetFirstAttend, a missing row is neither inserted nor cached, and the result is false.
		if(TCDataMgr.curAttendData == null || !TCDataMgr.curAttendData.AttendDate.Equals(finddate))
		{
			string subQuery = "SELECT AttendDate, GetShort FROM AttendData WHERE AttendDate = ?";
			List<AttendData> list = dbMgr.Query<AttendData>(subQuery, finddate);

			if(list.Count > 0)
			{
				return list[0].GetShort;
			}
		}
		else
		{
			return TCDataMgr.curAttendData.GetShort;
		}

		return false;
	}

	// 장기 출석 보상 수령 여부
	public bool GetAttendLong(System.DateTime finddate)
	{
		finddate = finddate.Date;

		// Same lookup as GetAttendShort, reading GetLong instead.
		if(TCDataMgr.curAttendData == null || !TCDataMgr.curAttendData.AttendDate.Equals(finddate))
		{
			string subQuery = "SELECT AttendDate, GetLong FROM AttendData WHERE AttendDate = ?";
			List<AttendData> list = dbMgr.Query<AttendData>(subQuery, finddate);

			if(list.Count > 0)
			{
				return list[0].GetLong;
			}
		}
		else
		{
			return TCDataMgr.curAttendData.GetLong;
		}

		return false;
	}

	// 출석 데이터 갱신
	public void UpdateAttendData(AttendData data)
	{
		dbMgr.UpdateTable(data);
	}

	//==================================
	// CurMissionData
	//==================================
	// 미션 데이터 가져오기
	public CurMissionData GetCurMissionData()
	{
		// Returns the first row, or null when the table is empty.
		string query = "SELECT ID, Desc, MssType, SubType, MssCond, MssReward, RewType, BefType1, BefType2, CurCond, GetRew FROM CurMissionData LIMIT 1";
		List<CurMissionData> list = dbMgr.Query<CurMissionData>(query);
		CurMissionData curMissionData = null;

		if(list.Count > 0)
		{
			curMissionData = list[0];
		}

		return curMissionData;
	}

	// 미션 데이터 넣기
	public void InsertCurMissionData(CurMissionData data)
	{
		dbMgr.Insert(data);
	}

	// 미션 데이터 지우기
	public void DeleteCurMissionData()
	{
		dbMgr.Execute("DELETE FROM CurMissionData");
	}

	// 미션 데이터 갱신
	public void UpdateCurMissionData(CurMissionData data)
	{
		// There is no WHERE clause, so every CurMissionData row is overwritten. On an empty table
		// the statement changes nothing, so InsertCurMissionData must add a row first.
		string query = "UPDATE CurMissionData SET Desc = ?, MssType = ?, SubType = ?, MssCond = ?, MssReward = ?, RewType = ?, BefType1 = ?, BefType2 = ?, CurCond = ?, GetRew = ?";
		dbMgr.Execute(query, data.Desc, data.MssType, data.SubType, data.MssCond, data.MssReward, data.RewType, data.BefType1, data.BefType2, data.CurCond, data.GetRew);
	}

	//==================================
	// LeftTimeData
	//==================================
	// 남은 시간 데이터 가져오기
	public List<LeftTimeData> GetLeftTimeData(int itype)
	{
		// Returns every row of the given TYPE, for example all TYPE 7 rows created one per
		// EScrewWhere value.
		string query = "SELECT ID, TYPE, NUM, LeftTime FROM LeftTimeData WHERE TYPE = ?";
		List<LeftTimeData> lList = dbMgr.Query<LeftTimeData>(query, itype);

		return lList;
	}

	// 남은 시간 데이터 가져오기
	public LeftTimeData GetLeftTimeDataOne(int itype)
	{
		string query = "SELECT ID, TYPE, NUM, LeftTime FROM LeftTimeData WHERE TYPE = ? LIMIT 1";
		List<LeftTimeData> lList = dbMgr.Query<LeftTimeData>(query, itype);
		// Returns null rather than throwing when no row has this TYPE. With several rows of that
		// TYPE, LIMIT 1 picks one without any ORDER BY.
		if(lList.Count < 1)
		{
			return null;
		}

		return lList[0];
	}

	// 남은 시간 데이터 가져오기
	public LeftTimeData GetLeftTimeDataOne(int itype, int inum)
	{
		string query = "SELECT ID, TYPE, NUM, LeftTime FROM LeftTimeData WHERE TYPE = ? AND NUM = ? LIMIT 1";
		List<LeftTimeData> lList = dbMgr.Query<LeftTimeData>(query, itype, inum);
		// A TYPE and NUM pair picks one row of the NewLTDataList layout; the result is null when
		// the pair is absent.
		if(lList.Count < 1)
		{
			return null;
		}

		return lList[0];
	}

	// 남은 시간 데이터 갱신
	public void UpdateLeftTimeData(List<LeftTimeData> dataList)
	{
		// Calls UpdateTable once per row, in list order.
		for(int i = 0; i < dataList.Count; i++)
		{
			dbMgr.UpdateTable(dataList[i]);
		}
	}

	// 남은 시간 데이터 갱신
	public void UpdateLeftTimeData(LeftTimeData data)
	{
		dbMgr.UpdateTable(data);
	}

	// 남은 시간 데이터 갱신
	public void UpdateLeftTimeData(int itype, int inum, int ilefttime)
	{
		// Matches by TYPE and NUM rather than by ID; if the pair has no row, the statement changes
		// nothing.
		string query = "UPDATE LeftTimeData SET LeftTime = ? WHERE TYPE = ? AND NUM = ?";
		dbMgr.Execute(query, ilefttime, itype, inum);
	}

	//==================================
	// NotiRewData
	//==================================
	// Noti 보상 데이터 삽입
	public void InsertNotiRewData(List<NotiRewData> insertList)
	{
		dbMgr.InsertAll(insertList);
	}

	// Noti 보상 데이터 가져오기
	public List<NotiRewData> GetNotiRewData()
	{
		string query = "SELECT ID, ICount FROM NotiRewData";
		List<NotiRewData> list = dbMgr.Query<NotiRewData>(query);

		return list;
	}

	// Noti 보상 데이터 갱신
	public void UpdateNotiRewData(int index, int icount)
	{
		// Sets the count for one ID; ResetNotiRewData below sets every row's count to zero at
		// once.
		string query = "UPDATE NotiRewData SET ICount = ? WHERE ID = ?";
		dbMgr.Execute(query, icount, index);
	}

	// Noti 보상 데이터 리셋
	public void ResetNotiRewData()
	{
		string query = "UPDATE NotiRewData SET ICount = 0";
		dbMgr.Execute(query);
	}

	//==================================
	// KitchenData
	//==================================
	// 데이터 삽입
	public void InsertKitchenData(List<KitchenData> insertList)
	{
		dbMgr.InsertAll(insertList);
	}

	// 데이터 가져오기
	public List<KitchenData> GetKitchenData()
	{
		string query = "SELECT ID, TYPE, NUM, IHave FROM KitchenData";
		List<KitchenData> list = dbMgr.Query<KitchenData>(query);

		return list;
	}

	// 데이터 갱신
	public void UpdateKitchenData(int id, int ihave)
	{
		string query = "UPDATE KitchenData SET IHave = ? WHERE ID = ?";
		dbMgr.Execute(query, ihave, id);
	}

	// 체크
	public int GetKitchenHaveCount()
	{
		string query;
		int result = 0;
		int ihave = (int)EKitchenType.COOK;

		// COUNT is aliased to ID, so the count lands in the ID property of the returned
		// KitchenData. It counts rows whose IHave equals EKitchenType.COOK and whose NUM is above
		// 0, then EKitchenType.MAX is added. Example: 3 such rows and a MAX of 2 give 5.
		query = "SELECT COUNT(ID) AS ID FROM KitchenData WHERE IHave = ? AND NUM > 0";
		result += dbMgr.Query<KitchenData>(query, ihave)[0].ID;

		result += (int)EKitchenType.MAX;

		return result;
	}

	//==================================
	// KitchenSelectData
	//==================================
	// 데이터 삽입
	public void InsertKitchenSelectData(List<KitchenSelectData> insertList)
	{
		dbMgr.InsertAll(insertList);
	}

	// 데이터 가져오기
	public List<KitchenSelectData> GetKitchenSelectData()
	{
		string query = "SELECT ID, TYPE, SELECTED FROM KitchenSelectData";
		List<KitchenSelectData> list = dbMgr.Query<KitchenSelectData>(query);

		return list;
	}

	// 데이터 갱신
	public void UpdateKitchenSelectData(int itype, int iselect)
	{
		// The row is chosen by TYPE, so every row of that TYPE gets the new value.
		string query = "UPDATE KitchenSelectData SET SELECTED = ? WHERE TYPE = ?";
		dbMgr.Execute(query, iselect, itype);
	}

	//==================================
	// ManageSata
	//==================================
	public int GetManageLevelSum()
	{
		string query;
		int result = 0;
		int startRange;

		startRange = (int)EManageType.ACOOK;
		// SUM is aliased to Level, so the total over all ManageData rows lands in the Level field
		// of the single returned row.
		query = "SELECT SUM(Level) AS Level FROM ManageData";
		result += dbMgr.Query<ManageData>(query, startRange)[0].Level;

		return result;
	}

	// 데이터 삽입
	public void InsertManageData(List<ManageData> insertList)
	{
		dbMgr.InsertAll(insertList);
	}

	// 데이터 가져오기
	public List<ManageData> GetManageData()
	{
		string query = "SELECT ID, BaseBonus, CurBonus, BasePrice, CurPrice, Level FROM ManageData";
		List<ManageData> list = dbMgr.Query<ManageData>(query);

		return list;
	}

	// 데이터 갱신
	public void UpdateManageData(int index, string basebonus, string curbonus, string baseprice, string curprice)
	{
		// Sets base and current bonus and price for one ID. The other overload changes the level
		// along with the current values, and ResetManageData copies the base values back into the
		// current ones.
		string query = "UPDATE ManageData SET BaseBonus = ?, CurBonus = ?, BasePrice = ?, CurPrice = ? WHERE ID = ?";
		dbMgr.Execute(query, basebonus, curbonus, baseprice, curprice, index);
	}

	// 데이터 갱신
	public void UpdateManageData(int index, int level, string curbonus, string curprice)
	{
		string query = "UPDATE ManageData SET CurBonus = ?, CurPrice = ?, Level = ? WHERE ID = ?";
		dbMgr.Execute(query, curbonus, curprice, level, index);
	}

	// 데이터 갱신
	public void ResetManageData()
	{
		// Applies to every row: current bonus and price go back to their base values, and Level
		// goes to 0.
		string query = "UPDATE ManageData SET CurBonus = BaseBonus, CurPrice = BasePrice, Level = ?";
		dbMgr.Execute(query, 0);
	}

	//==================================
	// SkillData
	//==================================
	// 데이터 삽입
	public void InsertSkillData(List<SkillData> insertList)
	{
		dbMgr.InsertAll(insertList);
	}

	// 데이터 가져오기
	public List<SkillData> GetSkillData()
	{
		string query = "SELECT ID, CurPrice, Level, UseCount FROM SkillData";
		List<SkillData> list = dbMgr.Query<SkillData>(query);

		return list;
	}

	// 데이터 갱신
	public void UpdateSkillData(int index, string curprice)
	{
		string query = "UPDATE SkillData SET CurPrice = ? WHERE ID = ?";
		dbMgr.Execute(query, curprice, index);
	}

	// 데이터 갱신
	public void UpdateSkillData(int index, string curprice, int level)
	{
		string query = "UPDATE SkillData SET CurPrice = ?, Level = ? WHERE ID = ?";
		dbMgr.Execute(query, curprice, level, index);
	}

	// 데이터 갱신
	public void UpdateSkillUseCount(int index, int iusecnt)
	{
		string query = "UPDATE SkillData SET UseCount = ? WHERE ID = ?";
		dbMgr.Execute(query, iusecnt, index);
	}

	public int GetSkillLevelSum()
	{
		string query;
		int result = 0;
		int startRange;

		startRange = (int)EGsButton.SCREW;
		// Same alias approach as GetManageLevelSum, totalling Level over every SkillData row.
		query = "SELECT SUM(Level) AS Level FROM SkillData";
		result += dbMgr.Query<SkillData>(query, startRange)[0].Level;

		return result;
	}

	public int GetSkillCountSum()
	{
		string query;
		int result = 0;
		int startRange;

		startRange = (int)EGsButton.SCREW;
		// Totals UseCount over every SkillData row through the UseCount alias.
		query = "SELECT SUM(UseCount) AS UseCount FROM SkillData";
		result += dbMgr.Query<SkillData>(query, startRange)[0].UseCount;

		return result;
	}

	//==================================
	// PasvData
	//==================================
	// 데이터 삽입
	public void InsertPasvData(List<PasvData> insertList)
	{
		dbMgr.InsertAll(insertList);
	}

	// 데이터 가져오기
	public List<PasvData> GetPasvData()
	{
		string query = "SELECT ID, Level FROM PasvData";
		List<PasvData> list = dbMgr.Query<PasvData>(query);

		return list;
	}

	// 데이터 갱신
	public void UpdatePasvData(int index, int level)
	{
		string query = "UPDATE PasvData SET Level = ? WHERE ID = ?";
		dbMgr.Execute(query, level, index);
	}

	//==================================
	// ShopSata
	//==================================
	// 데이터 삽입
	public void InsertShopData(List<ShopData> insertList)
	{
		dbMgr.InsertAll(insertList);
	}

	// 데이터 가져오기
	public List<ShopData> GetShopData()
	{
		string query = "SELECT ID, BuyCount FROM ShopData";
		List<ShopData> list = dbMgr.Query<ShopData>(query);

		return list;
	}

	// 데이터 갱신
	public void UpdateShopData(int index, int buycount)
	{
		string query = "UPDATE ShopData SET BuyCount = ? WHERE ID = ?";
		dbMgr.Execute(query, buycount, index);
	}

	//==================================
	// ShopUpgradeDataSata
	//==================================
	// 데이터 삽입
	public void InsertShopUpgradeData(List<ShopUpgradeData> insertList)
	{
		dbMgr.InsertAll(insertList);
	}

	// 데이터 가져오기
	public List<ShopUpgradeData> GetShopUpgradeData()
	{
		string query = "SELECT ID, Level FROM ShopUpgradeData";
		List<ShopUpgradeData> list = dbMgr.Query<ShopUpgradeData>(query);

		return list;
	}

	// 데이터 갱신
	public void UpdateShopUpgradeData(int index, int ilevel)
	{
		string query = "UPDATE ShopUpgradeData SET Level = ? WHERE ID = ?";
		dbMgr.Execute(query, ilevel, index);
	}

	//==================================
	// 논소모품 보유 여부
	//==================================
	// 데이터 갱신(네꼬, 광고 제거)
	public void SetNonConsumHave(int index, bool bhave)
	{
		// Stores an owned flag for the given ID as 1 or 0 in the ShopData BuyCount column.
		string query = "UPDATE ShopData SET BuyCount = ? WHERE ID = ?";
		dbMgr.Execute(query, bhave ? 1 : 0, index);
	}

	// 데이터 갱신(네꼬, 광고 제거)
	public bool GetNonConsumHave(int index)
	{
		string query = "SELECT BuyCount FROM ShopData WHERE ID = ?";
		List<ShopData> list = dbMgr.Query<ShopData>(query, index);

		bool bresult = false;
		if(list.Count > 0)
		{
			// Any BuyCount above 0 counts as owned; a missing row gives false.
			bresult = list[0].BuyCount > 0;
		}
		return bresult;
	}

	//==================================
	// PrestigeData
	//==================================
	// 체크
	public int GetPrestigeHaveCount()
	{
		string query;
		int result = 0;

		// Counts the prestige rows with Level above 0, through the ID alias.
		query = "SELECT COUNT(ID) AS ID FROM PrestigeData WHERE Level > 0";
		result += dbMgr.Query<PrestigeData>(query)[0].ID;

		return result;
	}

	// 데이터 삽입
	public void InsertPrestigeData(List<PrestigeData> insertList)
	{
		dbMgr.InsertAll(insertList);
	}

	// 데이터 가져오기
	public List<PrestigeData> GetPrestigeData()
	{
		string query = "SELECT ID, BasePrice, CurPrice, Level FROM PrestigeData";
		List<PrestigeData> list = dbMgr.Query<PrestigeData>(query);

		return list;
	}

	// 데이터 갱신
	public void UpdatePrestigeData(int index, string baseprice, string curprice)
	{
		string query = "UPDATE PrestigeData SET BasePrice = ?, CurPrice = ? WHERE ID = ?";
		dbMgr.Execute(query, baseprice, curprice, index);
	}

	// 데이터 갱신
	public void UpdatePrestigeData(int index, int level, string curprice)
	{
		string query = "UPDATE PrestigeData SET Level = ?, CurPrice = ? WHERE ID = ?";
		dbMgr.Execute(query, level, curprice, index);
	}

	// 데이터 갱신
	public void ResetPrestigeData()
	{
		// Resets every row, setting Level to 0 and CurPrice back to BasePrice while keeping the
		// rows.
		string query = "UPDATE PrestigeData SET Level = 0, CurPrice = BasePrice";
		dbMgr.Execute(query);
	}

	// 데이터 갱신
	public void DeletePrestigeData()
	{
		// Unlike ResetPrestigeData, this removes the rows entirely, so they have to be added again
		// through InsertPrestigeData.
		string query = "DELETE FROM PrestigeData";
		dbMgr.Execute(query);
	}

	//==================================
	// CustomizeData
	//==================================
	// 체크
	public int GetCustomizeHaveCount()
	{
		string query;
		int result = 0;

		query = "SELECT COUNT(ID) AS ID FROM CustomPData WHERE IHave = ?";
		// Counts CustomPData rows with IHave equal to 2, subtracts one, then adds the SkinData
		// rows with IHave 2. Example: 5 parts and 2 skins give 5 - 1 + 2 = 6; with no owned parts
		// and no skins the result is -1.
		result += dbMgr.Query<CustomPData>(query, 2)[0].ID;

		result--; // 일단 무조건 가지고 있게

		query = "SELECT COUNT(ID) AS ID FROM SkinData WHERE IHave = ?";
		result += dbMgr.Query<SkinData>(query, 2)[0].ID;

		return result;
	}

	// 체크
	public int GetCustomizeHaveCountP()
	{
		string query;
		int result = 0;

		query = "SELECT COUNT(ID) AS ID FROM CustomPData WHERE IHave = ?";
		// Counts parts only, with the same subtraction of one: 5 matching rows give 4.
		result += dbMgr.Query<CustomPData>(query, 2)[0].ID;

		result--; // 일단 무조건 가지고 있게

		return result;
	}

	// 데이터 삽입
	public void InsertCustomPData(List<CustomPData> insertList)
	{
		dbMgr.InsertAll(insertList);
	}

	// 데이터 가져오기
	public List<CustomPData> GetCustomPData()
	{
		string query = "SELECT ID, MGroup, MNum, IHave FROM CustomPData";
		List<CustomPData> list = dbMgr.Query<CustomPData>(query);

		return list;
	}

	// 데이터 갱신
	public void UpdateCustomPData(int id, int ihave)
	{
		string query = "UPDATE CustomPData SET IHave = ? WHERE ID = ?";
		dbMgr.Execute(query, ihave, id);
	}

	//==================================
	// SkinData
	//==================================
	// 데이터 삽입
	public void InsertSkinData(List<SkinData> insertList)
	{
		dbMgr.InsertAll(insertList);
	}

	// 데이터 가져오기
	public List<SkinData> GetSkinData()
	{
		string query = Singleton<StringCombineMgr>.Instance.CombineAllString(new string[] { "SELECT ID, IHave FROM SkinData" });
		List<SkinData> list = dbMgr.Query<SkinData>(query);

		return list;
	}

	// 데이터 갱신
	public void UpdateSkinData(int id, int ihave)
	{
		string query = "UPDATE SkinData SET IHave = ? WHERE ID = ?";
		dbMgr.Execute(query, ihave, id);
	}

	//==================================
	// CardData
	// 카드 소유 리스트 DB 수정 시 CardMgr 확인
	//==================================
	// 체크
	public int GetCardHaveCount()
	{
		string query;
		int result = 0;

		query = "SELECT COUNT(ID) AS ID FROM CardData WHERE IHave = ?";
		// Counts the CardData rows whose IHave equals 2.
		result += dbMgr.Query<CardData>(query, 2)[0].ID;

		return result;
	}

	// 데이터 삽입
	public void InsertCardData(List<CardData> insertList)
	{
		dbMgr.InsertAll(insertList);
	}

	// 데이터 가져오기
	public List<CardData> GetCardData()
	{
		string query = Singleton<StringCombineMgr>.Instance.CombineAllString(new string[] { "SELECT ID, IHave FROM CardData" });
		List<CardData> list = dbMgr.Query<CardData>(query);

		return list;
	}

	// 데이터 갱신
	public void UpdateCardData(int id, int ihave)
	{
		string query = "UPDATE CardData SET IHave = ? WHERE ID = ?";
		dbMgr.Execute(query, ihave, id);
	}

	//==================================
	// CardFoodData
	//==================================
	// 데이터 삽입
	public void InsertCardFoodData(List<CardFoodData> insertList)
	{
		dbMgr.InsertAll(insertList);
	}

	// 데이터 가져오기
	public List<CardFoodData> GetCardFoodData()
	{
		string query = Singleton<StringCombineMgr>.Instance.CombineAllString(new string[] { "SELECT ID, IHave FROM CardFoodData" });
		List<CardFoodData> list = dbMgr.Query<CardFoodData>(query);

		return list;
	}

	// 데이터 갱신
	public void UpdateCardFoodData(int id, int ihave)
	{
		string query = "UPDATE CardFoodData SET IHave = ? WHERE ID = ?";
		dbMgr.Execute(query, ihave, id);
	}

	//==================================
	// ResData
	//==================================
	// 데이터 삽입
	public void InsertResData(List<ResData> insertList)
	{
		dbMgr.InsertAll(insertList);
	}

	// 데이터 가져오기
	public List<ResData> GetResData()
	{
		string query = Singleton<StringCombineMgr>.Instance.CombineAllString(new string[] { "SELECT ID, IHave FROM ResData" });
		List<ResData> list = dbMgr.Query<ResData>(query);

		return list;
	}

	// 데이터 갱신
	public void UpdateResData(int id, int ihave)
	{
		string query = "UPDATE ResData SET IHave = ? WHERE ID = ?";
		dbMgr.Execute(query, ihave, id);
	}

	//==================================
	// FoodData
	//==================================
	// 데이터 삽입
	public void InsertFoodData(List<FoodData> dataList)
	{
		dbMgr.InsertAll(dataList);
	}

	// 데이터 가져오기
	public List<FoodData> GetFoodData()
	{
		// Each food ID keeps five step counters, CntStep0 to CntStep4, and each is written by its
		// own UpdateFoodDataStep method below.
		string query = "SELECT ID, CntStep0, CntStep1, CntStep2, CntStep3, CntStep4 FROM FoodData";
		List<FoodData> list = dbMgr.Query<FoodData>(query);

		return list;
	}

	// 데이터 갱신
	public void UpdateFoodDataStep0(int index, int icntstep)
	{
		string query = "UPDATE FoodData SET CntStep0 = ? WHERE ID = ?";
		dbMgr.Execute(query, icntstep, index);
	}

	public void UpdateFoodDataStep1(int index, int icntstep)
	{
		string query = "UPDATE FoodData SET CntStep1 = ? WHERE ID = ?";
		dbMgr.Execute(query, icntstep, index);
	}

	public void UpdateFoodDataStep2(int index, int icntstep)
	{
		string query = "UPDATE FoodData SET CntStep2 = ? WHERE ID = ?";
		dbMgr.Execute(query, icntstep, index);
	}

	public void UpdateFoodDataStep3(int index, int icntstep)
	{
		string query = "UPDATE FoodData SET CntStep3 = ? WHERE ID = ?";
		dbMgr.Execute(query, icntstep, index);
	}

	public void UpdateFoodDataStep4(int index, int icntstep)
	{
		string query = "UPDATE FoodData SET CntStep4 = ? WHERE ID = ?";
		dbMgr.Execute(query, icntstep, index);
	}

	//==================================
	// AchieveData
	//==================================
	// 업적 데이터 삽입
	public void InsertAchieveData(List<AchieveData> dataList)
	{
		dbMgr.InsertAll(dataList);
	}

	// 업적 데이터 가져오기
	public List<AchieveData> GetAchieveData()
	{
		string query = "SELECT ID, Level, IHave FROM AchieveData";
		List<AchieveData> list = dbMgr.Query<AchieveData>(query);

		return list;
	}

	// 업적 데이터 갱신
	public void UpdateAchieveData(sAchieveData data)
	{
		string query = "UPDATE AchieveData SET Level = ?, IHave = ? WHERE ID = ?";
		// Level and IHave are written together for the item's ID.
		dbMgr.Execute(query, data.Level, data.IHave, data.ID);
	}

	// 업적 데이터 갱신
	public void UpdateAchieveData(List<sAchieveData> dataList)
	{
		// Runs one UPDATE per item, in list order, with no shared transaction.
		for(int i = 0; i < dataList.Count; i++)
		{
			UpdateAchieveData(dataList[i]);
		}
	}

	//==================================
	// ContestData
	//==================================
	// 대회 데이터 삽입
	public void InsertContestData(List<ContestData> dataList)
	{
		dbMgr.InsertAll(dataList);
	}

	// 대회 데이터 가져오기
	public List<ContestData> GetContestData()
	{
		string query = "SELECT ID, BClear FROM ContestData";
		List<ContestData> list = dbMgr.Query<ContestData>(query);

		return list;
	}

	// 대회 데이터 갱신
	public void UpdateContestData(int index, bool bclear)
	{
		string query = "UPDATE ContestData SET BClear = ? WHERE ID = ?";
		// The bool is stored in BClear as 1 or 0.
		dbMgr.Execute(query, bclear ? 1 : 0, index);
	}
}
