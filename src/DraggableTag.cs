/*
 * Lets the player drag a skill tag sideways, then snaps it open or closed on release. While
 * pressed, Update moves the tag with the pointer, clamped between two world-space marker x values.
 * On release, the pointer x compared with a third marker picks the panel method. SetBaseLimitPos
 * picks one of five slots and moves the markers, the content and the tag to that slot's positions.
 * The position tables are static, so all instances share them and each Start overwrites their y
 * values.
 */
using UnityEngine;

public class DraggableTag : MonoBehaviour {

    /// <summary>
    /// Closed tag x per slot, indexed by iCurPos 0 to 4; slots 0 and 1 match, and each later slot
    /// moves 116 right.
    /// </summary>
    protected static Vector3[] AR_V3_TagPosition = {new Vector3(-680, 0.0f, 0.0f),
                                                    new Vector3(-680, 0.0f, 0.0f),
                                                    new Vector3(-564, 0.0f, 0.0f),
                                                    new Vector3(-448, 0.0f, 0.0f),
                                                    new Vector3(-332, 0.0f, 0.0f)};

    /// <summary>
    /// Open tag x per slot, 1408 right of the closed value for the same slot.
    /// </summary>
    protected static Vector3[] AR_V3_TagFullPosition = { new Vector3(728, 0.0f, 0.0f),
                                                        new Vector3(728, 0.0f, 0.0f),
                                                        new Vector3(844, 0.0f, 0.0f),
                                                        new Vector3(960, 0.0f, 0.0f),
                                                        new Vector3(1076, 0.0f, 0.0f)};


    /// <summary>
    /// Content x per slot, moving 116 left per slot, opposite to the tag.
    /// </summary>
    protected static Vector3[] AR_V3_ConPosition = { new Vector3(-600, 0.0f, 0.0f),
                                                    new Vector3(-600, 0.0f, 0.0f),
                                                    new Vector3(-716, 0.0f, 0.0f),
                                                    new Vector3(-832, 0.0f, 0.0f),
                                                    new Vector3(-948, 0.0f, 0.0f)};

    protected TweenPosition twpSelf;
    protected int iCurPos = 0;
    protected bool bOpen = false;

    public AudioSource asOpen;
    public AudioSource asClose;

    public Camera cameraDrag;

    protected bool bDrag = false;
    protected Transform trfSelf;
    public Transform trfContent;

    /// <summary>
    /// Pointer-to-tag distance at press, subtracted while dragging so the tag keeps its grip point
    /// instead of snapping its origin to the pointer.
    /// </summary>
    protected Vector3 v3Offset;
    protected Vector3 v3Last;

    protected float fMinX;
    protected float fMaxX;
    protected float fOpenX;

    public Transform trfTopLeft;
    public Transform trfBotRight;
    public Transform trfOpenStandard;

    [HideInInspector]
    public bool bAnimEnable = false;

    public SkillMgr cmpSkillMgr;
    public UIGame cmpUIGame;

	// Use this for initialization
	void Start () {
        trfSelf = GetComponent<Transform>();
        twpSelf = GetComponent<TweenPosition>();

        for (int i = 0; i < AR_V3_TagPosition.Length; i++)
        {
            AR_V3_TagPosition[i].y = trfSelf.localPosition.y;
            AR_V3_TagFullPosition[i].y = trfSelf.localPosition.y;
            AR_V3_ConPosition[i].y = trfContent.localPosition.y;
        }

        fMinX = trfTopLeft.position.x;
        fMaxX = trfBotRight.position.x;
        fOpenX = trfOpenStandard.position.x;
	}

    void Update()
    {
        if (bDrag == false)
        {
            return;
        }
        Drag();
    }

    private void Drag()
    {
        // Only x follows the pointer, clamped to [fMinX, fMaxX]; y stays put and z keeps the value
        // from the press.
        Vector3 v3Newposition = cameraDrag.ScreenToWorldPoint(Input.mousePosition) - v3Offset;

        v3Newposition.x = Mathf.Clamp(v3Newposition.x, fMinX, fMaxX);
        v3Newposition.y = trfSelf.position.y;
        v3Newposition.z = v3Last.z;

        trfSelf.position = v3Newposition;
    }

    private void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            bDrag = true;
            v3Offset = cameraDrag.ScreenToWorldPoint(Input.mousePosition) - transform.position;
            v3Last = trfSelf.position;
        }
        else
        {
            bDrag = false;
            // Uses the unclamped pointer x, so a release beyond either limit still counts by its
            // side of fOpenX.
            if ((cameraDrag.ScreenToWorldPoint(Input.mousePosition) - v3Offset).x >= fOpenX)
            {
                OpenSkillPanel();
            }
            else
            {
                CloseSkillPanel();
            }
        }
    }

    public void OpenSkillPanel()
    {
        if (bOpen == true)
        {
            return;
        }

        bOpen = true;

        twpSelf.from = trfSelf.localPosition;
        twpSelf.to = AR_V3_TagFullPosition[iCurPos];
        twpSelf.ResetToBeginning();
        twpSelf.PlayForward();
        asOpen.Play();

        cmpUIGame.MainCameraUp();
    }

    /// <summary>
    /// Always tweens to the closed spot, but plays the sound and lowers the camera only when the
    /// tag was open.
    /// </summary>
    public void CloseSkillPanel()
    {
        twpSelf.from = trfSelf.localPosition;
        twpSelf.to = AR_V3_TagPosition[iCurPos];
        twpSelf.ResetToBeginning();
        twpSelf.PlayForward();

        if (bOpen == false)
            return;

        bOpen = false;
        asClose.Play();

        cmpUIGame.MainCameraDown();
    }

    /// <summary>
    /// index must be 0 to 4. Moves the limit markers to this slot's closed and open spots and
    /// recomputes the drag limits; fOpenX is not recomputed. The tag snaps to its state's spot
    /// unless a drag is in progress.
    /// </summary>
    public void SetBaseLimitPos(int index)
    {
        if (index.Equals(iCurPos) == true)
        {
            return;
        }

        iCurPos = index;

        trfTopLeft.localPosition = AR_V3_TagPosition[iCurPos];
        trfBotRight.localPosition = AR_V3_TagFullPosition[iCurPos];
        
        fMinX = trfTopLeft.position.x;
        fMaxX = trfBotRight.position.x;

        trfContent.localPosition = AR_V3_ConPosition[iCurPos];

        if (bDrag == false)
        {
            if (bOpen == true)
            {
                trfSelf.localPosition = AR_V3_TagFullPosition[iCurPos];
            }
            else
            {
                trfSelf.localPosition = AR_V3_TagPosition[iCurPos];
            }
        }
    }
}
