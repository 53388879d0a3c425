/*
 * Runs automatic tapping from a queue of timed entries, each with a tap rate and a remaining
 * duration, and only the head entry is in effect. StartAutoTap appends entries and turns the
 * feature on. Update turns the head rate into whole taps each frame and passes them to
 * cmpGetTouch. ProcessTime and DecreaseTime spend time from the head and turn the feature off once
 * the queue is empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ATapMgr : MonoBehaviour
{
    public class sAutoTapQ
    {
        public int iAutoTapCount;
        public float fAutoTapTime;
    };

    protected bool bAutoTap;
    protected float fAutoTapTick;
    protected List<sAutoTapQ> sAutoTapQList;

    public SkillMgr cmpSkillMgr;
    public CharacterFSM cmpCharacterFSM;
    public GetTouch cmpGetTouch;

    void Awake()
    {
        sAutoTapQList = new List<sAutoTapQ>();
    }

    void Update()
    {
        if (bAutoTap == false)
            return;

        // bAutoTap is true only while the list has an entry, because StartAutoTap adds before
        // enabling and both time methods disable on emptying. At rate 5 with 0.1 s frames the tick
        // gains 0.5 per frame.
        fAutoTapTick += Time.deltaTime * sAutoTapQList[0].iAutoTapCount;
        // The test is strictly greater, so a tick of exactly 1.0 waits a frame; from 1.5 one tap
        // is sent and 0.5 carries over.
        if (fAutoTapTick > 1.0f)
        {
            int iLoopCount;

            iLoopCount = (int)(fAutoTapTick);

            fAutoTapTick -= iLoopCount;

            cmpGetTouch.StartTouchEventCount(iLoopCount);
        }
    }

    public void ResetAll(bool bdestroy = true)
    {
        sAutoTapQList.Clear();
        bAutoTap = false;
        fAutoTapTick = 0.0f;

        if (bdestroy == true)
            return;
    }

    public void StartAutoTap(int itime, int imultiple)
    {
        sAutoTapQ sNewTap = new sAutoTapQ();

	    sNewTap.iAutoTapCount = cmpSkillMgr.GetSkillAutoTap() * imultiple;
        sNewTap.fAutoTapTime = itime;
        sAutoTapQList.Add(sNewTap);

        // A new entry runs after the current ones rather than alongside them, and SetBooster is
        // called only on the switch from off to on.
        if (bAutoTap == true)
            return;

        bAutoTap = true;

        cmpCharacterFSM.SetBooster();
    }

    public void ProcessTime(float ftime)
    {
        if (bAutoTap == false)
            return;

        // Leftover time moves on to the next entry: a head with 2 s left and ftime 3 s removes the
        // head and takes 1 s from the next entry.
        while (ftime > 0.0f && sAutoTapQList.Count > 0)
        {
            if (ftime <= sAutoTapQList[0].fAutoTapTime)
            {
                sAutoTapQList[0].fAutoTapTime -= ftime;
                ftime = 0.0f;
            }
            else
            {
                ftime -= sAutoTapQList[0].fAutoTapTime;
                sAutoTapQList.RemoveAt(0);

                // After a switch the tick is primed to one interval of the new rate; a zero rate
                // primes it to zero.
                if (sAutoTapQList.Count > 0)
	                fAutoTapTick = sAutoTapQList[0].iAutoTapCount != 0 ? 1.0f / sAutoTapQList[0].iAutoTapCount : 0.0f;
                else
                    fAutoTapTick = 1.0f;
            }
        }

        if (sAutoTapQList.Count < 1)
        {
            bAutoTap = false;

            cmpCharacterFSM.SetBooster();
        }
    }

    public void DecreaseTime(int itime)
    {
        //계산 감소 
        if (bAutoTap == false)
            return;

        while (itime > 0 && sAutoTapQList.Count > 0)
        {
            if (itime <= sAutoTapQList[0].fAutoTapTime)
            {
                sAutoTapQList[0].fAutoTapTime -= itime;
                itime = 0;
            }
            else
            {
                // The head's remaining time is truncated here: with 2.5 left and itime 3, itime
                // becomes 1 and that second is spent on the next entry.
                itime -= (int)(sAutoTapQList[0].fAutoTapTime);
                sAutoTapQList.RemoveAt(0);
                if (sAutoTapQList.Count > 0)
                    fAutoTapTick = sAutoTapQList[0].iAutoTapCount != 0 ? 1.0f / sAutoTapQList[0].iAutoTapCount : 0.0f;
                else
                    fAutoTapTick = 1.0f;
            }
        }

        if (sAutoTapQList.Count < 1)
        {
            bAutoTap = false;

            cmpCharacterFSM.SetBooster();
        }
    }

    public bool GetAutoTapEnable()
    {
        //현재 오토탭 가능 여부. 
        return bAutoTap;
    }
}
