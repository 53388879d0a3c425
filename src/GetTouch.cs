/*
 * Each frame this component polls the first touch and decides whether it lands on the tappable
 * play area. It raycasts at the touch point through a fixed stack of cameras and layers: cover,
 * popup front, popup, panel, UI, then the main camera's Fairy and TouchLayer masks. Any overlay
 * hit swallows the touch and stops repeat-tapping. A Fairy hit on Began goes to cmpFairyMgr. A
 * TouchLayer hit on Began scores one tap through StartTouchEventSingle and, when bOctoTap is set,
 * starts the OctoTap coroutine, which scores again every 0.125 s while bTouchNow stays true; every
 * score ends in cmpCookMgr.ProcessCook.
 */
using System;
using System.Collections;
using UnityEngine;

public class GetTouch : MonoBehaviour
{
    /// <summary>
    /// Delay in seconds between repeated taps in OctoTap, i.e. eight extra taps per second while a
    /// touch is held.
    /// </summary>
    protected const float F_Time_OctoTouch = 0.125f;

    [Header("Layer Camera")]
    public Camera cameraMain;
    public Camera cameraUI;
    public Camera cameraUIPanel;
    public Camera cameraUIPopup;
    protected Camera cameraCover;

    /// <summary>
    /// Bit masks from LayerMask.GetMask, used to filter the raycasts in GetTouchEvent.
    /// </summary>
    protected int iLayerMask;
    protected int iFairyLayerMask;      
    protected int iUILayerMask;
    protected int iUIPanelLayerMask;
    protected int iUIPopupLayerMask;
    protected int iUIPopupFrontLayerMask;
    protected int iCoverLayerMask;
    /// <summary>
    /// A layer index from NameToLayer rather than a mask; it is compared against the hit
    /// GameObject's layer.
    /// </summary>
    protected int iTouchLayer;

    /// <summary>
    /// Running count of scored taps passed to GetAbilUnit10 and GetAbilUnit10Crt; nothing here
    /// resets it.
    /// </summary>
    protected int iTouchCount;

    protected bool bUITap = false;              // 노드 fsm의 trigger와 관련된 추가적인 터치를 방지

    /// <summary>
    /// True while a held tap is being auto-repeated; StartOctoTap sets it, while StopOctoTap and
    /// ReleaseUITouchEvent clear it and stop the coroutine.
    /// </summary>
    protected bool bTouchNow = false;
    /// <summary>
    /// Enables auto-repeat; it is assigned only in SetOctoTap.
    /// </summary>
    protected bool bOctoTap = false;

    [Header("Manager Component")]
    public CharacterFSM cmpCharacterFSM;
    public MissionMgr cmpMissionMgr;
    public CookMgr cmpCookMgr;
    public TutoMgr cmpTutoMgr;
    public UIGame cmpUIGame;
    public UseTimeMgr cmpUTMgr;
    public ConnectDBMgr cmpConnectDBMgr;
    public FairyMgr cmpFairyMgr;

    private void Awake()
    {
        Application.targetFrameRate = 30;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Input.multiTouchEnabled = false;                    // 멀티터치를 없애므로서 성능상 이득

        Time.timeScale = 1.0f;

        iLayerMask = LayerMask.GetMask("TouchLayer");
        iUILayerMask = LayerMask.GetMask("UI");
        iUIPanelLayerMask = LayerMask.GetMask("UIPanel");
        iUIPopupLayerMask = LayerMask.GetMask("UIPopup");
        iUIPopupFrontLayerMask = LayerMask.GetMask("UIPopupFront");
        iCoverLayerMask = LayerMask.GetMask("Cover");
        iFairyLayerMask = LayerMask.GetMask("Fairy");
        iTouchLayer = LayerMask.NameToLayer("TouchLayer");

        StartCoroutine(OctoTap());        
    }

    private void Start()
    {
        // GetTouchEvent raycasts through cameraCover first, so this must be set before the first
        // Update that sees a touch.
        cameraCover = ChangeSceneEfc.Instance.GetCamera();
    }

    private void Update()
    {
        // With time paused (scale 0 or below) no touch is polled, so nothing is scored.
        if (Time.timeScale <= 0)
        {
            return;
        }

        // 터치 판정
        GetTouchEvent();
    }

    private void OnDestroy()
    {
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    /// <summary>
    /// Normal screen dimming is restored while paused and disabled again on resume, matching Awake
    /// and OnDestroy.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }
        else
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
    }

    public void SetOctoTap()
    {
        // The flag comes from GetNonConsumHave(3), and the same value drives boost icon 6.
        bOctoTap = cmpConnectDBMgr.GetNonConsumHave(3);

        cmpUTMgr.SetBoostIcon(6, bOctoTap, -1, false);
    }

    protected void StartOctoTap()
    {
        // Prevents a second start while repeating; StopAllCoroutines before StartCoroutine keeps
        // at most one OctoTap running on this component.
        if (bTouchNow)
        {
            return;
        }

        bTouchNow = true;

        StopAllCoroutines();
        StartCoroutine(OctoTap());
    }

    /// <summary>
    /// bTouchNow is checked again after each wait because the touch may have ended meanwhile;
    /// bOctoTap is read only at the loop head.
    /// </summary>
    protected IEnumerator OctoTap()
    {
        while (bTouchNow && bOctoTap)
        {
            yield return new WaitForSeconds(F_Time_OctoTouch);

            if (!bTouchNow)
            {
                break;
            }

            StartTouchEventSingle(true);
        }
    }

    protected void StopOctoTap()
    {
        if (bTouchNow)
        {
            bTouchNow = false;
            StopAllCoroutines();
        }
    }

    public void ProcessAutoTap(int itime)
    {
        // Example: if GetTotalPercent returns 0.5 and itime is 10, CurCAbil is multiplied by 5.0f
        // before cooking.
        ScottGarland.BigInteger bi
            = ScottGarland.BigInteger.MultiplyFloat(TCDataMgr.playData.CurCAbil, Singleton<CAbilMgr>.Instance.GetTotalPercent() * itime);
        cmpCookMgr.ProcessCook(bi);
    }

    /// <summary>
    /// With btouch true this is a real tap: it updates counters, missions, tutorial and effects;
    /// with btouch false it only picks the plain or critical ability value. The critical roll
    /// happens once per call.
    /// </summary>
    public void StartTouchEventSingle(bool btouch = false)
    {
        ScottGarland.BigInteger bi = new ScottGarland.BigInteger(0);
        bool bcrt = Singleton<CCRateMgr>.Instance.GetIsCritical();

        if (btouch)
        {
			iTouchCount++;

			if (bcrt)
			{
				bi = Singleton<CAbilMgr>.Instance.GetAbilUnit10Crt(iTouchCount);
			}
			else
			{
				bi = Singleton<CAbilMgr>.Instance.GetAbilUnit10(iTouchCount);
			}

			TCDataMgr.playData.TapCount++;

			cmpMissionMgr.ProcessMission(0, 1);
			cmpTutoMgr.SetTutoSubStep(0, true);
			cmpTutoMgr.SetTutoSubStep(1, true);
			cmpTutoMgr.SetTutoSubStep(2, true);
            cmpCharacterFSM.AccelAnimation();
            Vector3 v3 = Vector3.zero;

            // This branch reads Input.GetTouch(0), so it expects at least one active touch on this
            // frame.
            v3 = Input.GetTouch(0).position;
            // cps setting txt
            cmpUIGame.ShowTouchCAbilEfc(v3, bi.ToStringFormat(), bcrt);

			// Get Touch 추가기능
			if (Singleton<GTapMgr>.Instance.GetIncNow())
			{
				// Bonus money is added only while GTapMgr reports GetIncNow, and the money label
				// is refreshed afterward.
				Singleton<GameMoneyMgr>.Instance.AddMoney(Singleton<CRewardMgr>.Instance.GetGTap());
				cmpUIGame.ShowGetTouchMoney(v3);
				cmpUIGame.SetGameMoney();
			}
		}
        else if (bcrt)
        {
            bi = Singleton<CAbilMgr>.Instance.GetAbilCrt();
        }
        else
        {
            bi = Singleton<CAbilMgr>.Instance.GetAbil();
        }

        cmpCookMgr.ProcessCook(bi);
    }

    public void StartTouchEventCount(int icount)
    {
        ScottGarland.BigInteger bi = new ScottGarland.BigInteger(0);
        bool bcrt = Singleton<CCRateMgr>.Instance.GetIsCritical();

        if (bcrt)
        {
            bi = Singleton<CAbilMgr>.Instance.GetAbilCrt();
        }
        else
        {
            bi = Singleton<CAbilMgr>.Instance.GetAbil();
        }

        // The whole batch shares one critical roll; e.g. icount 3 on a critical cooks 3 ×
        // GetAbilCrt().
        bi *= icount;

        cmpCookMgr.ProcessCook(bi);
    }

    protected void GetTouchEvent()
    {
        // While SetUITap(true) is in effect, all world touch polling is skipped.
        if (bUITap)
        {
            return;
        }

        if (Input.touchCount < 1)
        {
            StopOctoTap();
            return;
        }

        if (Input.GetTouch(0).phase.Equals(TouchPhase.Ended))
        {
            StopOctoTap();
            return;
        }

        // A raycast with direction Vector2.zero acts as a point test; overlays are checked front
        // to back, and the first hit consumes the touch.
        Vector2 clickPoint = (Vector2)cameraCover.ScreenToWorldPoint(Input.GetTouch(0).position);
        RaycastHit2D hit = Physics2D.Raycast(clickPoint, Vector2.zero, 100.0f, iCoverLayerMask);

        if (hit.collider != null)
        {
            StopOctoTap();
            return;
        }

        clickPoint = (Vector2)cameraUIPopup.ScreenToWorldPoint(Input.GetTouch(0).position);
        hit = Physics2D.Raycast(clickPoint, Vector2.zero, 100.0f, iUIPopupFrontLayerMask);

        if (hit.collider != null)
        {
            StopOctoTap();
            return;
        }

        // Same camera as the previous check, with a different mask.
        clickPoint = (Vector2)cameraUIPopup.ScreenToWorldPoint(Input.GetTouch(0).position);
        hit = Physics2D.Raycast(clickPoint, Vector2.zero, 100.0f, iUIPopupLayerMask);

        if (hit.collider != null)
        {
            StopOctoTap();
            return;
        }

        clickPoint = (Vector2)cameraUIPanel.ScreenToWorldPoint(Input.GetTouch(0).position);
        hit = Physics2D.Raycast(clickPoint, Vector2.zero, 100.0f, iUIPanelLayerMask);

        if (hit.collider != null)
        {
            StopOctoTap();
            return;
        }

        clickPoint = (Vector2)cameraUI.ScreenToWorldPoint(Input.GetTouch(0).position);
        hit = Physics2D.Raycast(clickPoint, Vector2.zero, 100.0f, iUILayerMask);

        if (hit.collider != null)
        {
            StopOctoTap();
            return;
        }

        clickPoint = (Vector2)cameraMain.ScreenToWorldPoint(Input.GetTouch(0).position);

        hit = Physics2D.Raycast(clickPoint, Vector2.zero, 100.0f, iFairyLayerMask);                  // 기본 Fairy Layer는 IsTrigger가 true

        // The fairy reacts only on Began; in later phases the method still returns, so the touch
        // never reaches the TouchLayer check.
        if (hit.collider != null)
        {
            if (Input.GetTouch(0).phase.Equals(TouchPhase.Began))
            {
                StopOctoTap();
                cmpFairyMgr.OnTouchFairy();
            }

            return;
        }

        clickPoint = (Vector2)cameraMain.ScreenToWorldPoint(Input.GetTouch(0).position);

        hit = Physics2D.Raycast(clickPoint, Vector2.zero, 100.0f, iLayerMask);

        if (hit.collider == null)
        {
            StopOctoTap();
            return;
        }

        // Scoring happens only on Began, so holding a finger does not score every frame; further
        // taps come only from OctoTap.
        if (hit.transform.gameObject.layer.Equals(iTouchLayer))
        {
            if (Input.GetTouch(0).phase.Equals(TouchPhase.Began))
            {
                StartTouchEventSingle(true);

                if (bOctoTap)
                {
                    StartOctoTap();
                }
            }

            return;
        }

        // Reached when the hit object's layer differs from iTouchLayer.
        StopOctoTap();
    }

    /// <summary>
    /// Lets a UI press drive the same scoring and repeat path; ReleaseUITouchEvent ends the repeat.
    /// </summary>
    public void GetUITouchEvent()
    {
        StartTouchEventSingle(true);

        if (bOctoTap)
        {
            StartOctoTap();
        }
    }

    public void ReleaseUITouchEvent()
    {
        if (bTouchNow)
        {
            bTouchNow = false;
            StopAllCoroutines();
        }
    }

    public void SetUITap(bool buitap)
    {
        bUITap = buitap;
    }
}
