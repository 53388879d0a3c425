/*
 * Runs the loading screen shown at launch. On Start it sets frame rate, screen sleep and input
 * settings, fills the localized labels and starts loading at once. The loading coroutine tries to
 * get network time through TimeUtils and falls back to device time. It loads GameScene when the
 * "gamefirst" preference is 1 and the prologue otherwise. Activation is held back until the
 * progress bar has filled and the transition effect has played.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SimpleSQL;
using UnityEngine.Events;

public class MainMgr : MonoBehaviour 
{
	/// <summary>
	/// Set to true once Start has run.
	/// </summary>
	public static bool B_MainTime = false;
	
	// ----------------------------------------------------------------
	#region Variable
	// 데이터 베이스 리소스 파일 이름
	protected const string NAME_DATABASE_RES = "CookingDatabase";

	// 로딩 상태 팔이 UI..
	public UIProgressBar prgLoading = null;

	/// <summary>
	/// Guards BtnStartPressed so a second call cannot start a second loading coroutine; nothing
	/// here resets it.
	/// </summary>
	protected bool bLoading;
	
	public SimpleSQLManager dbMgr;
	
	public UILabel lblLoading;
	public UILabel lblSubTitle;
	public UILabel lblGameVer;
	
	public GameObject goTitlehat;
	#endregion // Variable

	
	// ----------------------------------------------------------------
	#region Method
	private void Start() 
	{
		Application.targetFrameRate = 30;

		// Sleep stays disabled only while this object exists and the app is in the foreground;
		// OnDestroy and pausing restore the system setting.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Input.multiTouchEnabled = false;
		Time.timeScale = 1.0f;

		// 게이지 시작은 0 
		prgLoading.value = 0.0f;
		
		if (lblGameVer != null)
		{
			lblGameVer.text = string.Format("Game ver. {0}", "20180227_2");
		}
		
		ReloadLanguage();

		B_MainTime = true;
		
		BtnStartPressed();
	}
	
	void OnDestroy()
	{
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}
	
	/// <summary>
	/// Raises the application pause event.
	/// </summary>
	/// <param name="pauseStatus">If set to <c>true</c> pause status.</param>
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus == true)
		{
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}
		else
		{
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
	}

	public void ReloadLanguage()
	{
		lblLoading.text = LocalizationText.GetText("msg_loading");
		lblSubTitle.text = LocalizationText.GetText("tapchef_subtitle");
	}

	/// <summary>
	/// Btns the start pressed.
	/// </summary>
	public void BtnStartPressed()
	{
		if (bLoading)
			return;
		bLoading = true;

		StartCoroutine(OpenGameScene());
	}

	/// <summary>
	/// Opens the game scene.
	/// </summary>
	/// <returns>The game scene.</returns>
	protected IEnumerator OpenGameScene()
	{
		yield return null;

		if (false == TimeUtils.IsNetworkTime())
		{
			yield return StartCoroutine(TimeUtils.RecvDateTime());
		}
		
		if (PlayerPrefs.GetInt("gamefirst", 0).Equals(1))
		{
			AsyncOperation async = SceneManager.LoadSceneAsync("GameScene");
			// With activation disabled, Unity stops progress at 0.9 and isDone stays false, so the
			// loop ends on progress above 0.88 instead.
			async.allowSceneActivation = false;

			while(!async.isDone)
			{
				prgLoading.value = async.progress;

				yield return null;

				if (async.progress > 0.88f)
				{
					break;
				}
			}

			// Network time is tried again here, with device time as the fallback, and the same
			// pair runs again after the bar fills.
			if (false == TimeUtils.IsNetworkTime())
			{
				yield return StartCoroutine(TimeUtils.RecvDateTime());
			}

			if (false == TimeUtils.IsNetworkTime())
			{
				TimeUtils.SetDTNow();
			}

			// From about 0.9, the bar gains 0.01 per wait, which is roughly ten steps; at 30 fps
			// each wait lasts at least one frame.
			while (prgLoading.value < 1.0f)
			{
				prgLoading.value += 0.01f;

				yield return new WaitForSeconds(0.01f);
			}
			
			if (false == TimeUtils.IsNetworkTime())
			{
				yield return StartCoroutine(TimeUtils.RecvDateTime());
			}
			
			if (false == TimeUtils.IsNetworkTime())
			{
				TimeUtils.SetDTNow();
			}
			
			// Activation waits for the duration returned by the transition effect.
			yield return new WaitForSeconds(ChangeSceneEfc.Instance.PlayForwardEfc());

			async.allowSceneActivation = true;
		}
		else
		{
			// Set before the prologue scene starts loading, so it is already in place when that
			// scene starts.
			PrologueMgr.b_FirstPrologue = true;
			AsyncOperation async = SceneManager.LoadSceneAsync("PrologueScene");
			async.allowSceneActivation = false;
			
			while(!async.isDone)
			{
				prgLoading.value = async.progress;
				
				yield return null;
				
				if (async.progress > 0.88f)
				{
					break;
				}
			}
			
			if (false == TimeUtils.IsNetworkTime())
			{
				yield return StartCoroutine(TimeUtils.RecvDateTime());
			}
			
			if (false == TimeUtils.IsNetworkTime())
			{
				TimeUtils.SetDTNow();
			}
			
			while (prgLoading.value < 1.0f)
			{
				prgLoading.value += 0.01f;
				
				yield return new WaitForSeconds(0.01f);
			}
			
			if (false == TimeUtils.IsNetworkTime())
			{
				yield return StartCoroutine(TimeUtils.RecvDateTime());
			}
			
			if (false == TimeUtils.IsNetworkTime())
			{
				TimeUtils.SetDTNow();
			}

			yield return new WaitForSeconds(ChangeSceneEfc.Instance.PlayForwardEfc());
			async.allowSceneActivation = true;
		}
	}
	#endregion // Method
}
