/*
 * Turns elapsed time into simulated touches on cmpGetTouch while auto-cook runs, 8 per second in
 * the bought mode or 5 in the ad mode. It also keeps a 300-second event cooldown in leftTime and
 * shows it on the event button, icon, fill sprite and label. LoopShowEvent counts the cooldown
 * down once a second and DecreaseTime takes it down in bulk. The mode flags are set through
 * SetAutoCook and SetAutoCookAds.
 */
using UnityEngine;
using System.Collections;


public class ACookMgr : MonoBehaviour
{
	// autocook per one sec
	protected const int I_AutoCookCnt = 8;
	// autocookads per one sec
	protected const int I_AutoCookAdsCnt = 5;
	
	// autocookads boost leftime
	protected LeftTimeData leftTime;

	// flag of autocook or autocookads enable
	protected bool bAuto;
	
	// flag of autocook enable
	protected bool bAutoCook;
	
	// flag of autocookads enable
	protected bool bAutoCookAds;
	
	// autocook cooking tick
	protected float fAutoCookTick;
	
	// autocookads cooking tick
	protected float fAutoCookAdsTick;

	[Header("Event UI")]
	public UIButton btnEvent;
	
	public UISprite sprEventTime;
	public UISprite sprEventIcon;
	public UILabel lblEventTime;

	
	[Header("Manager Component")]
	public ConnectDBMgr cmpConnectDBMgr;
	public CharacterFSM cmpCharacterFSM;
	public GetTouch cmpGetTouch;
	public UseTimeMgr cmpUTMgr;

	public AdsMgr cmpAdsMgr;
	public UIGame cmpUIGame;

	protected bool bLoading = true;


	
	protected void Awake()
	{
		bLoading = true;
		
		if (null == leftTime)
			leftTime = cmpConnectDBMgr.GetLeftTimeDataOne(9);
		
		SetEventInfo();


		StartCoroutine(LoopShowEvent());


		bLoading = false;
	}
	
	void Update()
	{
		if (!bAuto)
			return;

		// per one sec
		if (bAutoCook)
		{
			// Fractions carry over between frames: a 0.2 s frame adds 1.6, so one touch is sent
			// and 0.6 is kept. Bought auto-cook is checked first, so its rate wins if both flags
			// are set.
			fAutoCookTick += Time.deltaTime * I_AutoCookCnt;

			if (fAutoCookTick > 1)
			{
				int iover = (int)fAutoCookTick;
				fAutoCookTick -= iover;
				cmpGetTouch.StartTouchEventCount(iover);
			}
		}
		else if (bAutoCookAds)
		{
			fAutoCookAdsTick += Time.deltaTime * I_AutoCookAdsCnt;

			if (fAutoCookAdsTick > 1)
			{
				int iover = (int)fAutoCookAdsTick;
				fAutoCookAdsTick -= iover;

				cmpGetTouch.StartTouchEventCount(iover);
			}
		}
	}

	/// <summary>
	/// Values of int.MaxValue or more are capped before the cast, and the result is clamped at
	/// zero: 120 seconds left minus 500 gives 0.
	/// </summary>
	public void DecreaseTime(long totalsec)
	{
		int isec = int.MaxValue;
		if (totalsec < int.MaxValue)
			isec = (int)totalsec;

		if (null == leftTime)
			leftTime = cmpConnectDBMgr.GetLeftTimeDataOne(8);

		if (leftTime.LeftTime > 0)
		{
			leftTime.LeftTime -= isec;
			if (leftTime.LeftTime < 0)
				leftTime.LeftTime = 0;
		}

		// event ui
		SetEventInfo();
	}

	public void SaveBuyTime()
	{
		cmpConnectDBMgr.UpdateLeftTimeData(leftTime);
	}

	protected IEnumerator LoopShowEvent()
	{
		while (true)
		{
			yield return new WaitForSeconds(1f);

			// The display is refreshed only while bought auto-cook is off, since SetEventInfo then
			// shows a fixed locked state anyway.
			if (leftTime.LeftTime > 0)
			{
				leftTime.LeftTime --;
				if (!GetAutoCookEnable())
				{
					SetEventInfo();
				}
			}
		}
	}

	/// <summary>
	/// With bought auto-cook off, 150 s left shows "02:30" and a half-full sprite (150 / 300). The
	/// button unlocks and the label hides only once the time reaches zero.
	/// </summary>
	public void SetEventInfo()
	{
		if (!GetAutoCookEnable())
		{
			if (null == leftTime)
				return;

			int imin = leftTime.LeftTime / 60;
			int isec = leftTime.LeftTime % 60;

			

			lblEventTime.text = string.Format("{0:00}:{1:00}", imin, isec);


			// set time value
			sprEventTime.fillAmount = leftTime.LeftTime / 300.0f;
			

			// set avail and prog
			btnEvent.isEnabled = (leftTime.LeftTime < 1);
			sprEventIcon.color = (btnEvent.isEnabled)?Color.white:Global.CLR_SkillDisable;


			// set act
			lblEventTime.gameObject.SetActive((leftTime.LeftTime > 0));
		}
		else
		{
			btnEvent.isEnabled = false;
			sprEventIcon.color = Global.CLR_SkillDisable;
			
			
			// set time value
			sprEventTime.fillAmount = 1;


			// set act
			lblEventTime.gameObject.SetActive(false);
		}
	}

	public void ResetEventInfo()
	{
		leftTime.LeftTime = 300;

		int imin = leftTime.LeftTime / 60;
		int isec = leftTime.LeftTime % 60;
		
		lblEventTime.text = string.Format("{0:00}:{1:00}", imin, isec);
		
		
		// set time value
		sprEventTime.fillAmount = 1;
		
		
		// set avail and prog
		btnEvent.isEnabled = false;
		sprEventIcon.color = Global.CLR_SkillDisable;
		
		// set act
		lblEventTime.gameObject.SetActive(true);
	}

	

	/// <summary>
	/// Shows a locked 05:00 state and requests the rewarded ad without changing leftTime, so
	/// NoEventRew's call to SetEventInfo shows leftTime again.
	/// </summary>
	public void BtnEventPressed()
	{
		if (bLoading || GetAutoCookEnable())
			return;

		bLoading = true;

		// set time
		int imin = 5;
		int isec = 0;
		lblEventTime.text = string.Format("{0:00}:{1:00}", imin, isec);
		
		
		// set time value
		sprEventTime.fillAmount = 1;
		
		
		// set avail and prog
		btnEvent.isEnabled = false;
		sprEventIcon.color = Global.CLR_SkillDisable;
		
		
		// set act
		lblEventTime.gameObject.SetActive(true);

		// call ads
		cmpAdsMgr.ShowRewardAds(AdsMgr.ADS_TYPE_AUTOCOOK, AdsMgr.ZN_AUTOCOOK, 0, 0, string.Empty);

		bLoading = false;
	}
	
	public void GetEventRew()
	{
		// open panelads
		cmpUIGame.OpenPanelAdsRew(AdsMgr.ADS_TYPE_AUTOCOOK, LocalizationText.GetText("shopdesc_autocookads"), -1, 0, 0, 0);
	}
	
	public void NoEventRew()
	{
		// set event
		SetEventInfo();
	}


	/// <summary>
	/// Clears every mode flag and tick remainder, so Update stops sending touches.
	/// </summary>
	public void ResetAll(bool bdestroy = true)
	{
		bAuto = false;
		bAutoCook = false;
		bAutoCookAds = false;
		fAutoCookTick = 0;
		fAutoCookAdsTick = 0;
		
		if (bdestroy)
			return;
	}

	public void SetAutoCook(bool bboost)
	{
		fAutoCookTick = 0;
		fAutoCookAdsTick = 0;
		bAutoCook = bboost;
		bAutoCookAds = false;

		bAuto = bboost;
	}

	/// <summary>
	/// Ignored while bought auto-cook is on, so the ad mode can neither replace nor switch off the
	/// bought mode; SetAutoCook, by contrast, always clears the ad mode.
	/// </summary>
	public void SetAutoCookAds(bool bboost)
	{
		// autocook enable
		if (bAutoCook)
			return;

		fAutoCookTick = 0;
		fAutoCookAdsTick = 0;
		bAutoCook = false;
		bAutoCookAds = bboost;
		
		bAuto = bboost;
	}

	public bool GetAutoEnable()
	{
		return bAuto;
	}
	
	public bool GetAutoCookEnable()
	{
		return bAutoCook;
	}

	public bool GetAutoCookAdsEnable()
	{
		return bAutoCookAds;
	}
}
