/*
 * Slides a mission tag between two marker positions on toggle. Each open or close runs the tween
 * from wherever the tag is now, plays a sound and tells UIGame and MissionMgr the new state. bLeft
 * swaps which marker counts as open.
 */
using UnityEngine;

public class DraggableMssTag : MonoBehaviour {

    protected TweenPosition twpSelf;
    protected bool bOpen = false;

    protected Transform trfSelf;

    public Transform trfTopLeft;
    public Transform trfBotRight;

    public AudioSource asOpenTag;
    public AudioSource asCloseTag;

    public MissionMgr cmpMissionMgr;
    public UIGame cmpUIGame;

    public bool bLeft = true;

	// Use this for initialization
	void Start () {
        trfSelf = GetComponent<Transform>();
        twpSelf = GetComponent<TweenPosition>();
	}

    public void OpenClosePanel()
    {
        if (bOpen)
        {
            ClosePanel();
        }
        else
        {
            OpenPanel();
        }
    }

    public void OpenPanel()
    {
        asOpenTag.Play();

        // Starting from the current position lets a toggle made mid-tween reverse without a jump.
        twpSelf.from = trfSelf.localPosition;
        if (bLeft)
        {
            twpSelf.to = trfTopLeft.localPosition;
        }
        else
        {
            twpSelf.to = trfBotRight.localPosition;
        }
        twpSelf.ResetToBeginning();
        twpSelf.PlayForward();
        cmpUIGame.SetMissionTag(true);
        cmpMissionMgr.SetOpenTouch(true);

        // The tween, sound and notifications above run even when already open; this check only
        // guards the flag.
        if (bOpen == true)
        {
            return;
        }
        bOpen = true;
    }

    public void ClosePanel()
    {
        asCloseTag.Play();

        twpSelf.from = trfSelf.localPosition;
        if (bLeft)
        {
            twpSelf.to = trfBotRight.localPosition;
        }
        else
        {
            twpSelf.to = trfTopLeft.localPosition;
        }
        twpSelf.ResetToBeginning();
        twpSelf.PlayForward();
        cmpUIGame.SetMissionTag(false);
        cmpMissionMgr.SetOpenTouch(false);

        if (bOpen == false)
        {
            return;
        }
        bOpen = false;
    }
}
