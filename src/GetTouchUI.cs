/*
 * Routes a single screen touch each frame either to the fairy manager or to UI touch handling in
 * the GetTouch component. The touch is hit-tested top-down against the cover, popup-front and
 * popup layers, then fairy colliders under the main camera, then UI-touch colliders under the UI
 * camera, and the first layer hit decides the outcome. Overlays, lifted fingers and misses call
 * ReleaseUITouchEvent. A touch beginning on the UI-touch layer calls GetUITouchEvent.
 */
using UnityEngine;

public class GetTouchUI : MonoBehaviour
{
    #region Member Field

    [Header("Layer Camera")]
    public Camera cameraMain;
    public Camera cameraUI;
    public Camera cameraUIPopup;
    /// <summary>
    /// Public, but Start replaces it with the scene-change effect's camera, so an inspector value
    /// is not kept.
    /// </summary>
    public Camera cameraCover;

    protected int iUITouchLayerMask;
    protected int iFairyLayerMask;
    protected int iUIPopupLayerMask;
    protected int iUIPopupFrontLayerMask;
    protected int iCoverLayerMask;
    protected int iUITouchLayer;


    [Header("Manager Component")]
    public GetTouch cmpGetTouch;
    public FairyMgr cmpFairyMgr;

    #endregion

    #region Unity Event method

    void Awake()
    {
        iUITouchLayerMask = LayerMask.GetMask("UITouchLayer");
        iUIPopupLayerMask = LayerMask.GetMask("UIPopup");
        iUIPopupFrontLayerMask = LayerMask.GetMask("UIPopupFront");
        iCoverLayerMask = LayerMask.GetMask("Cover");
        iFairyLayerMask = LayerMask.GetMask("Fairy");
        iUITouchLayer = LayerMask.NameToLayer("UITouchLayer");
    }

    void Start()
    {
        cameraCover = ChangeSceneEfc.Instance.GetCamera();
    }

    void Update()
    {
        // Touches are ignored while time is stopped, which leaves GetTouch's state as it was.
        if (Time.timeScale <= 0)
            return;

        GetTouchEvent();
    }

    #endregion //Unity Event method

    #region implementation method

    protected void GetTouchEvent()
    {
        if (Input.touchCount < 1)
        {
            // Runs on every frame without a touch, so ReleaseUITouchEvent is called repeatedly
            // while idle.
            cmpGetTouch.ReleaseUITouchEvent();
            return;
        }

        if (Input.GetTouch(0).phase.Equals(TouchPhase.Ended))
        {
            cmpGetTouch.ReleaseUITouchEvent();
            return;
        }

        Vector2 rayPos2D = Vector2.zero;

        // Cover Layer
        rayPos2D = (Vector2)cameraCover.ScreenToWorldPoint(Input.GetTouch(0).position);
        if (Physics2D.Raycast(rayPos2D, Vector2.zero, 100f, iCoverLayerMask).collider != null)
        {
            cmpGetTouch.ReleaseUITouchEvent();
            return;
        }

        // UIPopupFront Layer
        rayPos2D = (Vector2)cameraUIPopup.ScreenToWorldPoint(Input.GetTouch(0).position);
        if (Physics2D.Raycast(rayPos2D, Vector2.zero, 100f, iUIPopupFrontLayerMask).collider != null)
        {
            cmpGetTouch.ReleaseUITouchEvent();
            return;
        }

        // UIPopup Layer
        rayPos2D = (Vector2)cameraUIPopup.ScreenToWorldPoint(Input.GetTouch(0).position);
        if (Physics2D.Raycast(rayPos2D, Vector2.zero, 100f, iUIPopupLayerMask).collider != null)
        {
            cmpGetTouch.ReleaseUITouchEvent();
            return;
        }


        // Fairy Layer
        rayPos2D = (Vector2)cameraMain.ScreenToWorldPoint(Input.GetTouch(0).position);
        // Fairy is tested before the UI layer, so a fairy collider over a UI button takes the
        // touch.
        if (Physics2D.Raycast(rayPos2D, Vector2.zero, 100f, iFairyLayerMask).collider != null)
        {
            // Only the first frame of the touch counts, and UI touch is released before the fairy
            // handler runs; later frames on the fairy return without any call, leaving GetTouch's
            // state unchanged.
            if (Input.GetTouch(0).phase.Equals(TouchPhase.Began))
            {
                cmpGetTouch.ReleaseUITouchEvent();
                cmpFairyMgr.OnTouchFairy();
            }
            return;
        }


        // UI Layer
        rayPos2D = (Vector2)cameraUI.ScreenToWorldPoint(Input.GetTouch(0).position);
        RaycastHit2D hit2D = Physics2D.Raycast(rayPos2D, Vector2.zero, 100f, iUITouchLayerMask);
        if (hit2D.collider == null)
        {
            cmpGetTouch.ReleaseUITouchEvent();
            return;
        }

        if (hit2D.transform.gameObject.layer.Equals(iUITouchLayer))
        {
            // GetUITouchEvent fires only on Began; Moved or Stationary frames on the same collider
            // make no call, so the earlier begin stands until the finger lifts or leaves.
            if (Input.GetTouch(0).phase.Equals(TouchPhase.Began))
            {
                cmpGetTouch.GetUITouchEvent();
            }
        }
        else
        {
            cmpGetTouch.ReleaseUITouchEvent();
        }
    }

    #endregion //implementation method
}
