/*
 * Turns one finger on the contest's touch layer into player cook actions by passing the touch's
 * screen position to the contest manager. Each frame Update runs GetTouchContestEvent, which tests
 * the touch against the cover, popup and panel layers first, so overlaying UI swallows it. Only a
 * touch that begins on the touch layer cooks. When the auto-repeat flag from the database manager
 * is set, that touch also starts the OctoTap coroutine, which repeats the cook until the finger
 * lifts or moves away. bTouchNow keeps a single repeat loop per hold.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GetTouchContest : MonoBehaviour
{
    /// <summary>
    /// Repeat interval in seconds; holding for one second gives up to 8 repeated cooks after the
    /// first one.
    /// </summary>
    protected const float F_Time_OctoTouch = 0.125f;

    [Header("Layer Camera")]
    public Camera cameraMain;
    public Camera cameraUIPanel;
    public Camera cameraUIPopup;

    protected Camera cameraCover;
    protected int iLayerMask;
    protected int iUIPanelLayerMask;
    protected int iUIPopupLayerMask;
    protected int iUIPopupFrontLayerMask;
    protected int iCoverLayerMask;
    protected int iTouchLayer;

    /// <summary>
    /// Set by StartOctoTap and cleared by StopOctoTap, and polled by the coroutine to know whether
    /// the hold still lasts.
    /// </summary>
    protected bool bTouchNow = false;
    protected bool bOctoTap = false;

    [Header("Manager Component")]
    public ContestMgr cmpContestMgr;
    public ConnectDBMgr cmpConnectDBMgr;


    void Awake()
    {
        // Keeps the screen awake while this component lives; OnDestroy and OnApplicationPause hand
        // control back to the system setting.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // With multi-touch off, GetTouch(0) is the only touch the rest of the class reads.
        Input.multiTouchEnabled = false;

        iLayerMask = LayerMask.GetMask("TouchLayer");
        iUIPanelLayerMask = LayerMask.GetMask("UIPanel");
        iUIPopupLayerMask = LayerMask.GetMask("UIPopup");
        iUIPopupFrontLayerMask = LayerMask.GetMask("UIPopupFront");
        iCoverLayerMask = LayerMask.GetMask("Cover");
        iTouchLayer = LayerMask.NameToLayer("TouchLayer");

        StartCoroutine(OctoTap());
    }

    void Start()
    {
        cameraCover = ChangeSceneEfc.Instance.GetCamera();
        SetOctoTap();
    }

    void Update()
    {
        // Touches are ignored while time is stopped; the repeat's WaitForSeconds uses scaled time,
        // so it stalls as well.
        if (Time.timeScale <= 0)
            return;

        GetTouchContestEvent();
    }

    void OnDestroy()
    {
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    void OnApplicationPause(bool pauseStatus)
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
        // If this turns false during a hold, the running loop ends at its next condition check.
        bOctoTap = cmpConnectDBMgr.GetNonConsumHave(3);
    }


    protected void StartOctoTap()
    {
        // Guard so a continuing hold never restarts the loop; StopAllCoroutines then clears any
        // earlier coroutine on this behaviour before the new one starts.
        if (bTouchNow)
            return;

        bTouchNow = true;

        StopAllCoroutines();
        StartCoroutine(OctoTap());
    }

    protected IEnumerator OctoTap()
    {
        while (bTouchNow && bOctoTap)
        {
            yield return new WaitForSeconds(F_Time_OctoTouch);

            // Rechecked after the wait because the finger may have lifted during it.
            if (!bTouchNow)
                break;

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

    public void StartTouchEventSingle(bool btouch = false)
    {
        // Reads the live touch position, so each repeat cooks where the finger is now, not where
        // it began.
        cmpContestMgr.ProcessPlayerCook(Input.GetTouch(0).position);
    }

    protected void GetTouchContestEvent()
    {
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

        // Each layer is hit-tested as a point under its own camera, since a zero-direction 2D
        // raycast only finds colliders at its origin; any hit on an overlay stops the repeat and
        // ends the frame.
        Vector2 rayPos2D = Vector2.zero;

        // Cover Layer
        rayPos2D = (Vector2)cameraCover.ScreenToWorldPoint(Input.GetTouch(0).position);
        if (Physics2D.Raycast(rayPos2D, Vector2.zero, 100f, iCoverLayerMask).collider != null)
        {
            StopOctoTap();
            return;
        }

        // UIPopupFront Layer
        rayPos2D = (Vector2)cameraUIPopup.ScreenToWorldPoint(Input.GetTouch(0).position);
        if (Physics2D.Raycast(rayPos2D, Vector2.zero, 100f, iUIPopupFrontLayerMask).collider != null)
        {
            StopOctoTap();
            return;
        }

        // UIPopup Layer
        rayPos2D = (Vector2)cameraUIPopup.ScreenToWorldPoint(Input.GetTouch(0).position);
        if (Physics2D.Raycast(rayPos2D, Vector2.zero, 100f, iUIPopupLayerMask).collider != null)
        {
            StopOctoTap();
            return;
        }

        // UIPanel Layer
        rayPos2D = (Vector2)cameraUIPanel.ScreenToWorldPoint(Input.GetTouch(0).position);
        if (Physics2D.Raycast(rayPos2D, Vector2.zero, 100f, iUIPanelLayerMask).collider != null)
        {
            StopOctoTap();
            return;
        }

        // Touch Layer
        rayPos2D = (Vector2)cameraMain.ScreenToWorldPoint(Input.GetTouch(0).position);
        RaycastHit2D hit2D = Physics2D.Raycast(rayPos2D, Vector2.zero, 100f, iLayerMask);
        if (hit2D.collider == null)
        {
            StopOctoTap();
            return;
        }

        if (hit2D.transform.gameObject.layer.Equals(iTouchLayer))
        {
            // Only the Began phase cooks directly; later frames of the hold rely on the repeat
            // loop, so without bOctoTap a hold cooks once.
            if (Input.GetTouch(0).phase.Equals(TouchPhase.Began))
            {
                StartTouchEventSingle(true);
                if (bOctoTap)
                    StartOctoTap();
            }
        }
        else
        {
            StopOctoTap();
        }
    }
}
