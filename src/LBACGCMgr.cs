/*
 * Keeps one persistent Unity object that signs the player into Google Play Games and sends
 * leaderboard scores, achievement progress and cloud saves through Unity's Social API and
 * PlayGamesPlatform. Achievement reports made while signed out are queued, and a coroutine sends
 * the oldest one each minute once a sign-in exists. Cloud save and load open one saved-game slot.
 * They then either commit the local save file's bytes or write the downloaded bytes over that file
 * after backing it up. Results appear through a GCloudMgr or UIGame that callers register with
 * SetGCloudMgr and SetUIGame, and the cloud callbacks call the GCloudMgr directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using SimpleSQL;
using UnityEngine.Events;

public class LBACGCMgr : MonoBehaviour
{
	/// <summary>
	/// Backing field for Instance, filled lazily by its getter.
	/// </summary>
	private static LBACGCMgr _instance;

	// SaveACScore types (SendACScore cases 0..3).
	public enum ACSCore { CONNECT, NEW_RES, USER_PROGRESS, ADS }

	/// <summary>
	/// Busy flag that is true from Awake until Start has run Init, and briefly while a button
	/// handler runs; the leaderboard and achievement buttons ignore presses while it is set.
	/// </summary>
	protected bool bLoading = true;
	
	/// <summary>
	/// True while AutoSaveACScore is looping; SaveACScore checks it so that only one draining
	/// coroutine runs at a time.
	/// </summary>
	protected bool bAutoSaveAC;
	
	/// <summary>
	/// First-in, first-out queue of achievement reports made while signed out; index 0 is sent
	/// first.
	/// </summary>
	protected List<LBACGCMgr.sSaveAC> sSaveACList;

	/// 외부에서 매니저를 사용 할 시 이용한다.
	public static LBACGCMgr Instance
	{
		// The lookup runs only while _instance is null, and Unity's == treats a destroyed object
		// as null, so a destroyed instance is found again or recreated.
		get
		{
			// _instance 변수가 비어있다면
			if( _instance == null )
			{
				// 게임 오브젝트에 컴포넌트 LBACGCMgr 
				// 가 붙어있는 인스턴스를 찾습니다.
				_instance = FindObjectOfType( typeof( LBACGCMgr ) ) as LBACGCMgr;
				
				// 찾아도 비어있다면
				if ( _instance == null )
				{
					// 게임 오브젝트를 만든 다음
					// 이 스크립트를 붙이고 _instance 변수에 대입합니다.
					_instance = new GameObject( "LBACGCMgr" ).AddComponent<LBACGCMgr>();
				}
			}
			
			return _instance;
		}
	}

	protected UIGame cmpUIGame;
	
	protected GCloudMgr cmpGCloudMgr;

	private void Awake()
	{
		bLoading = true;
		
		// 어떤 씬 에서도 파괴 되지 않도록 한다.
		DontDestroyOnLoad( gameObject );

		// The queue is created in Awake, so SaveACScore can queue entries even before Start has
		// run Init.
		sSaveACList = new List<sSaveAC>();
	}

	private void Start ()
	{
		Init();

		bLoading = false;
	}

	public void Init()
	{
		// Makes PlayGamesPlatform the active Social platform, which every
		// (PlayGamesPlatform)Social.Active cast below relies on, and then starts a sign-in if none
		// exists; OnSocialLogin receives the result.
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = true;
		// Activate the Google Play Games platform
		PlayGamesPlatform.Activate();

		if (CheckLogin() == false)
		{
			Social.localUser.Authenticate(OnSocialLogin);
		}
	}

	/// <summary>
	/// Starts the same sign-in as Init without configuring the platform again, and does nothing
	/// when the player is already signed in.
	/// </summary>
	public void Login()
	{
		if (CheckLogin() == false)
		{
			Social.localUser.Authenticate(OnSocialLogin);
		}
	}

	public void SetUIGame(UIGame uigame)
	{
		cmpUIGame = uigame;
	}
	
	public void SetGCloudMgr(GCloudMgr gcloudmgr)
	{
		cmpGCloudMgr = gcloudmgr;
	}

	public void OnSocialLogin(bool bsuccess)
	{
		// A successful sign-in is reported only through the GCloudMgr. A failure goes to the
		// GCloudMgr if one is set and to the UIGame panel otherwise, and with neither registered
		// nothing is shown.
		if (bsuccess)
		{
			if (cmpGCloudMgr != null)
			{
				cmpGCloudMgr.OpenMsgPopup(LocalizationText.GetText("cloud_loginsuc"));
			}
		}
		else
		{
			if (cmpGCloudMgr != null)
			{
				cmpGCloudMgr.OpenMsgPopup(LocalizationText.GetText("cloud_loginfail"));	
			}
			else if (cmpUIGame != null)
			{
				cmpUIGame.OpenPanelMessage(LocalizationText.GetText("cloud_loginfail"));	
			}
		}
	}

	
	public bool CheckLogin()
	{
		return Social.localUser.authenticated;
	}

	/// 업적 정보가 Load 되면 실행 되는 함수
	public void OnLoadAchievements (IAchievement[] achievements)
	{
		if (achievements.Length.Equals(0))
		{
			Debug.Log("Error: no achievements found");
		}
		else
		{
			Debug.Log("Got " + achievements.Length + " achievements");
		}
	}

	/// <summary>
	/// Result handlers for the report calls; their bodies are empty, so a success or failure result
	/// goes no further.
	/// </summary>
	public void OnSendLBScore(bool bsuccess)
	{
	}
	
	public void OnShowAC(bool bsuccess)
	{
	}
	
	public void OnUnlockAC(bool bsuccess)
	{
	}
	
	public void OnIncrementAC(bool bsuccess)
	{
	}


	public void SaveLBScoreCookLv(int iscore)
	{
		try
		{
			// Posts to the same leaderboard id that BtnLeaderboardPressed opens. Only exceptions
			// thrown during the call are logged, and a failed result reaches only OnSendLBScore.
			Social.ReportScore(iscore, "CgkIl7j56_IBEAIQAQ", (bool bsuccess) => 
			                  {
			                  OnSendLBScore(bsuccess);
			                  });
		}
		catch (Exception e)
		{
			Debug.Log(e.Message);
		}
	}

	/// 서버에 업적을 전송하자
	/// 자동 저장이라면 60초에 하나씩 저장한다.
	protected IEnumerator AutoSaveACScore()
	{
		// An empty queue ends the coroutine at once. While signed out, each 60-second pass sends
		// nothing and keeps the entries. Example: three entries are queued offline and sign-in
		// happens within the first minute, so they are sent at 60, 120 and 180 seconds and the
		// coroutine then ends.
		bAutoSaveAC = sSaveACList.Count > 0;

		while(bAutoSaveAC)
		{
			yield return new WaitForSeconds(60.0f);

			if (CheckLogin())
			{
				SendACScore(sSaveACList[0].ACType, 
				            sSaveACList[0].TotalStep, 
				            sSaveACList[0].AddStep);
				
				// The entry is removed right after SendACScore returns, and SendACScore catches
				// its own exceptions, so an entry is not sent again.
				sSaveACList.RemoveAt(0);
				
				bAutoSaveAC = sSaveACList.Count > 0;
				
				if (bAutoSaveAC == false)
				{
					yield break;
				}
			}
		}
	}

	/// 업적 점수를 지정된 형식에 따라 저장한다
	/// 1. 비 로그인 상태에서는 1분 간격으로 업적을 저장한다.
	public void SaveACScore( int actype, int itotalstep, int iaddstep = 1)
	{
		// When signed in, the report goes out immediately; otherwise it is appended to the queue.
		if (CheckLogin())
		{
			SendACScore(actype, itotalstep, iaddstep);
		}
		else
		{
			sSaveAC sTemp = new sSaveAC();
			sTemp.ACType = actype;
			sTemp.TotalStep = itotalstep;
			sTemp.AddStep = iaddstep;
			sSaveACList.Add(sTemp);

			// A draining coroutine is started only if none is already looping.
			if (bAutoSaveAC == false)
			{
				StartCoroutine(AutoSaveACScore());
			}
		}
	}

	public void SendACScore(int actype, int itotalstep, int iaddstep)
	{
		try
		{
			// CONNECT unlocks one achievement and adds iaddstep to four incremental ones; NEW_RES
			// unlocks one and adds to three. USER_PROGRESS and ADS only add iaddstep to four
			// incremental ones each, and any other actype sends nothing.
			switch (actype)
			{
				case (int)ACSCore.CONNECT:
					// A progress of 100 marks the achievement as fully unlocked.
					Social.ReportProgress("CgkIl7j56_IBEAIQAg", 100.0f, (bool bsuccess) => 
					                      {
						OnUnlockAC(bsuccess);
					});
					
					((PlayGamesPlatform)Social.Active).IncrementAchievement("CgkIl7j56_IBEAIQAw", iaddstep, (bool bsuccess) => 
					                                                        {
						OnIncrementAC(bsuccess);
					});
					((PlayGamesPlatform)Social.Active).IncrementAchievement("CgkIl7j56_IBEAIQBA", iaddstep, (bool bsuccess) => 
					                                                        {
						OnIncrementAC(bsuccess);
					});
					((PlayGamesPlatform)Social.Active).IncrementAchievement("CgkIl7j56_IBEAIQBQ", iaddstep, (bool bsuccess) => 
					                                                        {
						OnIncrementAC(bsuccess);
					});
					((PlayGamesPlatform)Social.Active).IncrementAchievement("CgkIl7j56_IBEAIQBg", iaddstep, (bool bsuccess) => 
					                                                        {
						OnIncrementAC(bsuccess);
					});
					break;
				case (int)ACSCore.NEW_RES:
					Social.ReportProgress("CgkIl7j56_IBEAIQBw", 100.0f, (bool bsuccess) => 
					                      {
						OnUnlockAC(bsuccess);
					});
					((PlayGamesPlatform)Social.Active).IncrementAchievement("CgkIl7j56_IBEAIQCA", iaddstep, (bool bsuccess) => 
					                                                        {
						OnIncrementAC(bsuccess);
					});
					((PlayGamesPlatform)Social.Active).IncrementAchievement("CgkIl7j56_IBEAIQCQ", iaddstep, (bool bsuccess) => 
					                                                        {
						OnIncrementAC(bsuccess);
					});
					((PlayGamesPlatform)Social.Active).IncrementAchievement("CgkIl7j56_IBEAIQCg", iaddstep, (bool bsuccess) => 
					                                                        {
						OnIncrementAC(bsuccess);
					});
					break;
				case (int)ACSCore.USER_PROGRESS:
					((PlayGamesPlatform)Social.Active).IncrementAchievement("CgkIl7j56_IBEAIQCw", iaddstep, (bool bsuccess) => 
					                                                        {
						OnIncrementAC(bsuccess);
					});
					((PlayGamesPlatform)Social.Active).IncrementAchievement("CgkIl7j56_IBEAIQDA", iaddstep, (bool bsuccess) => 
					                                                        {
						OnIncrementAC(bsuccess);
					});
					((PlayGamesPlatform)Social.Active).IncrementAchievement("CgkIl7j56_IBEAIQDQ", iaddstep, (bool bsuccess) => 
					                                                        {
						OnIncrementAC(bsuccess);
					});
					((PlayGamesPlatform)Social.Active).IncrementAchievement("CgkIl7j56_IBEAIQDg", iaddstep, (bool bsuccess) => 
					                                                        {
						OnIncrementAC(bsuccess);
					});
					break;
				case (int)ACSCore.ADS:
					((PlayGamesPlatform)Social.Active).IncrementAchievement("CgkIl7j56_IBEAIQDw", iaddstep, (bool bsuccess) => 
					                                                        {
						OnIncrementAC(bsuccess);
					});
					((PlayGamesPlatform)Social.Active).IncrementAchievement("CgkIl7j56_IBEAIQEA", iaddstep, (bool bsuccess) => 
					                                                        {
						OnIncrementAC(bsuccess);
					});
					((PlayGamesPlatform)Social.Active).IncrementAchievement("CgkIl7j56_IBEAIQEQ", iaddstep, (bool bsuccess) => 
					                                                        {
						OnIncrementAC(bsuccess);
					});
					((PlayGamesPlatform)Social.Active).IncrementAchievement("CgkIl7j56_IBEAIQEg", iaddstep, (bool bsuccess) => 
					                                                        {
						OnIncrementAC(bsuccess);
					});
					break;
				default:
					break;
			}
		}
		catch (Exception e)
		{
			Debug.Log(e.Message);
		}
	}
	
	/// <summary>
	/// When signed out, the player is told a sign-in is needed, one is started, and the leaderboard
	/// stays closed; a later press after sign-in opens it.
	/// </summary>
	public void BtnLeaderboardPressed()
	{
		if (bLoading)
		{
			return;
		}
		bLoading = true;
		
		if (CheckLogin() == false)
		{
			if (cmpUIGame != null)
			{
				cmpUIGame.OpenPanelMessage(LocalizationText.GetText("all_loginneedggp"));
			}
			Social.localUser.Authenticate(OnSocialLogin);
			bLoading = false;
			return;
		}
		
		((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("CgkIl7j56_IBEAIQAQ");
		
		bLoading = false;
	}
	
	/// <summary>
	/// Follows the same sign-in gate as BtnLeaderboardPressed, but opens the achievements screen
	/// instead.
	/// </summary>
	public void BtnAchievementPressed()
	{
		if (bLoading)
		{
			return;
		}
		bLoading = true;
		
		if (CheckLogin() == false)
		{
			if (cmpUIGame != null)
			{
				cmpUIGame.OpenPanelMessage(LocalizationText.GetText("all_loginneedggp"));
			}
			Social.localUser.Authenticate(OnSocialLogin);
			bLoading = false;
			return;
		}	
		Social.ShowAchievementsUI();
		
		bLoading = false;
	}

	/// <summary>
	/// Opens the saved game, then writes the save database to it (bSave) or reads it back; the
	/// result answers the cloud screen's popups.
	/// </summary>
	private void OpenSavedGame(string filename, bool bSave)
	{
		try
		{
			// The saved-game client exists only on PlayGamesPlatform; if another platform is
			// active, the cast throws and the catch shows the connection-failure popup.
			ISavedGameClient client = ((PlayGamesPlatform)Social.Active).SavedGame;
			// A conflict between the cached and network copies is settled by keeping the copy with
			// the longest playtime. Saving commits the whole local file with the current time as
			// its description, and loading passes the bytes to OnCloudRead.
			client.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime,
				(SavedGameRequestStatus status, ISavedGameMetadata game) =>
			{
				if (status != SavedGameRequestStatus.Success)
					OnCloudDone(false);
				else if (bSave)
					client.CommitUpdate(game, new SavedGameMetadataUpdate.Builder().WithUpdatedDescription(DateTime.Now.ToString()).Build(),
						File.ReadAllBytes(Path.Combine(Application.persistentDataPath, GCloudMgr.STR_SaveFileName)),
						(SavedGameRequestStatus st, ISavedGameMetadata meta) => OnCloudDone(st == SavedGameRequestStatus.Success));
				else
					client.ReadBinaryData(game, OnCloudRead);
			});
		}
		catch (Exception e)
		{
			Debug.Log(e.Message);
			if (cmpGCloudMgr != null)
			{
				cmpGCloudMgr.OpenMsgPopup(LocalizationText.GetText("cloud_con_fail"));
			}
		}
	}
	
	// Signed out, a sign-in starts instead and OnSocialLogin answers the screen
	public void SaveToCloud()
	{
		if (CheckLogin())
			OpenSavedGame(GCloudMgr.STR_SaveFileName, true);
		else
			Login();
	}
	
	public void LoadFromCloud()
	{
		if (CheckLogin())
			OpenSavedGame(GCloudMgr.STR_SaveFileName, false);
		else
			Login();
	}

	// The loaded game replaces the save file; the old one is kept as the backup the restore button copies back
	protected void OnCloudRead(SavedGameRequestStatus status, byte[] data)
	{
		// An empty read that still succeeded leaves the local file untouched and shows the no-data
		// popup instead of the completion popup.
		if (status == SavedGameRequestStatus.Success && data.Length == 0)
		{
			cmpGCloudMgr.OpenMsgPopup(LocalizationText.GetText("cloud_load_nodata"));
			return;
		}
		if (status == SavedGameRequestStatus.Success)
		{
			string spath = Path.Combine(Application.persistentDataPath, GCloudMgr.STR_SaveFileName);
			// The backup is overwritten on every load, so it always holds the state from just
			// before the most recent load.
			File.Copy(spath, Path.Combine(Application.persistentDataPath, GCloudMgr.STR_BakupFileName), true);
			File.WriteAllBytes(spath, data);
		}
		OnCloudDone(status == SavedGameRequestStatus.Success);
	}

	/// <summary>
	/// Shared end point for saving and loading: success opens the completion popup, and any failure
	/// shows the generic connection-failure message.
	/// </summary>
	protected void OnCloudDone(bool bsuccess)
	{
		if (bsuccess)
			cmpGCloudMgr.OpenCompPopup();
		else
			cmpGCloudMgr.OpenMsgPopup(LocalizationText.GetText("cloud_con_fail"));
	}
	

	/// <summary>
	/// One queued report; ACType holds an ACSCore value as an int.
	/// </summary>
	public struct sSaveAC
	{
		public int ACType;
		public int TotalStep;
		public int AddStep;
	}
}
