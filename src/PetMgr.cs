/*
 * Runs a countdown for an owned pet and, when it reaches zero, shows a talk bubble that pays out
 * diamonds and restarts the countdown. The remaining time lives in ltPetBeen, loaded from
 * ConnectDBMgr. A negative value means no active countdown, zero means a reward is waiting, and a
 * positive value is the seconds left. LoopShowEvent ticks it down once per second, DecreaseTime
 * subtracts a larger span in one step, SetPetBeen reconciles it with pet ownership, and
 * SavePetTime writes it back.
 */
using System.Collections;
using UnityEngine;

public class PetMgr : MonoBehaviour
{
    [Header("Pet Sound")]
    // In-game Sound
    public AudioSource asGetDia;

    [Space(5), Header("Effect")]
    [SerializeField]
    protected Camera cameraNGUI;
    [SerializeField]
    protected Camera cameraTarget;
    [SerializeField]
    protected Transform trfDiaEfc;
    [SerializeField]
    protected GetDiaEfc getDiaEfc;

    [Header("Pet Been")]
    [Space(5)]
    protected bool bPetBeen;
    /// <summary>
    /// Set when the bubble is shown; cleared when it is pressed or when DecreaseTime finds a
    /// negative timer.
    /// </summary>
    protected bool bTalkBeen;
    [SerializeField]
    protected PetFSM petFSMBeen;
    [SerializeField]
    protected GameObject goPetBeen;
    [SerializeField]
    protected GameObject goTalkBeen;
    [SerializeField]
    protected Transform trfTalkBeenIcon;
    /// <summary>
    /// Holds LeftTime as -1 (pet not owned), 0 (reward ready) or seconds remaining. LoopShowEvent
    /// and TalkBeenPressed read it without a null check, so Awake must have loaded it first.
    /// </summary>
    protected LeftTimeData ltPetBeen;

    [Space(5), Header("Manager Component")]
    public ConnectDBMgr cmpConnectDBMgr;
    public UIGame cmpUIGame;

    /// <summary>
    /// Re-entry guard for TalkBeenPressed. It stays true from Awake until Start has launched the
    /// countdown loop, so presses before then are ignored.
    /// </summary>
    protected bool bLoading = true;

    private void Awake()
    {
        bLoading = true;
        if (ltPetBeen == null)
        {
            ltPetBeen = cmpConnectDBMgr.GetLeftTimeDataOne((int)LeftTimeType.PETEVENT, 0);
        }
    }

    private void Start()
    {
        StartCoroutine(LoopShowEvent());
        bLoading = false;
    }

    public void DecreaseTime(long totalsec)
    {
        // Clamps the long span to int range; a span of int.MaxValue or more becomes int.MaxValue,
        // which drains any countdown.
        int _totalsec = int.MaxValue;
        if (totalsec < int.MaxValue)
        {
            _totalsec = (int)totalsec;
        }
        if (ltPetBeen == null)
        {
            ltPetBeen = cmpConnectDBMgr.GetLeftTimeDataOne((int)LeftTimeType.PETEVENT, 0);
        }
        // Only a running or ready timer is reduced. Example: LeftTime 100 with totalsec 250 gives
        // -150, which is clamped to 0 and shows the bubble. A ready timer at 0 goes below zero and
        // is clamped straight back.
        if (ltPetBeen.LeftTime >= 0)
        {
            ltPetBeen.LeftTime -= _totalsec;
            if (ltPetBeen.LeftTime <= 0)
            {
                ltPetBeen.LeftTime = 0;
                ShowTalkBeen();
            }
        }
        else
        {
            bTalkBeen = false;
        }
    }

    public void SavePetTime()
    {
        cmpConnectDBMgr.UpdateLeftTimeData(ltPetBeen);
    }

    protected IEnumerator LoopShowEvent()
    {
        while (true)
        {
            // The wait comes first, so the first decrement lands one second after Start. Values of
            // 0 or below are left untouched, which keeps a ready or disabled timer stable.
            yield return new WaitForSeconds(1f);
            if (ltPetBeen.LeftTime > 0)
            {
                ltPetBeen.LeftTime--;
                if (ltPetBeen.LeftTime <= 0)
                {
                    ltPetBeen.LeftTime = 0;
                    // Pet Been
                    ltPetBeen.LeftTime = 0;
                    ShowTalkBeen();
                }
            }
        }
    }

    public void SetPetBeen()
    {
        bPetBeen = cmpConnectDBMgr.GetNonConsumHave(23);
        goPetBeen.SetActive(bPetBeen);
        petFSMBeen.SetPet(bPetBeen);
        // The bubble is hidden on every call; the timer checks below decide whether it comes back.
        goTalkBeen.SetActive(false);
        if (ltPetBeen == null)
        {
            ltPetBeen = cmpConnectDBMgr.GetLeftTimeDataOne((int)LeftTimeType.PETEVENT, 0);
        }
        if (bPetBeen)
        {
            // An owned pet with a timer at 0 shows the bubble at once. A negative timer, as left
            // by the not-owned state, starts a fresh 10800-second countdown, which is not saved
            // here.
            if (ltPetBeen.LeftTime == 0)
            {
                ShowTalkBeen();
            }
            else if (ltPetBeen.LeftTime < 0)
            {
                // 3Hours - 10800s
                ltPetBeen.LeftTime = 10800;
            }
        }
        else
        {
            // Losing the pet disables the timer with -1 and persists it immediately; a timer that
            // is already negative is not rewritten or saved again.
            if (ltPetBeen.LeftTime >= 0)
            {
                ltPetBeen.LeftTime = -1;
                SavePetTime();
            }
        }
    }

    protected void ShowTalkBeen()
    {
        bTalkBeen = true;
        goTalkBeen.SetActive(true);
    }

    public void TalkBeenPressed()
    {
        if (bLoading)
        {
            return;
        }
        bLoading = true;
        bTalkBeen = false;
        goTalkBeen.SetActive(false);
        // Negative timer hides the pet, positive timer does nothing, and zero grants the reward.
        if (ltPetBeen.LeftTime < 0)
        {
            // Disappear
            goPetBeen.SetActive(false);
            petFSMBeen.SetPet(false);
        }
        else if (ltPetBeen.LeftTime > 0)
        {
            // Not yet: nothing to give
        }
        else
        {
            // Get Reward
            Vector3 realpos = cameraNGUI.ViewportToWorldPoint(cameraTarget.WorldToViewportPoint(trfTalkBeenIcon.position));
            // realpos maps the icon from cameraTarget's world space into the NGUI camera's world
            // space through viewport coordinates, then zeroes z so the effect sits on the UI
            // plane.
            realpos.z = 0f;
            asGetDia.Play();
            getDiaEfc.SetBaseWorldPosition(realpos);
            cmpUIGame.SetIncDiamond(getDiaEfc.PlayDiaEffect(), 10, 10ul);
            // Adds 100 diamonds and restarts the 10800-second countdown; the new time reaches
            // storage only through SavePetTime.
            Singleton<GameMoneyMgr>.Instance.AddDiamond(100uL);
            // 3Hours = 10800s
            ltPetBeen.LeftTime = 10800;
        }
        bLoading = false;
    }
}
