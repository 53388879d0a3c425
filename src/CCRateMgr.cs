/*
 * Sets the critical hit chance as points out of iRateTotal: the base iRateBase, plus the head of a
 * timed point queue, plus card points. StartPointAdd queues timed points. ProcessTime and
 * DecreaseTime spend time from the head in order, recomputing the total whenever the head changes.
 * cmpCharacterFSM.SetBooster is called when the queue turns active and when it empties.
 * GetIsCritical rolls against the current total.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CCRateMgr : Singleton<CCRateMgr> //CCManager() 통합 Manager
{
    public class sPointTime
    {
        public int iPoint;
        public float fTime;
    };

    public CharacterFSM cmpCharacterFSM;

    protected List<sPointTime> sPTAddList;

    protected List<int> iAddCardList;

    public const int iRateBase = 10;

    public const int iRateTotal = 100;

    protected bool bIncNow;

    protected int iTotalPoint;

    public CCRateMgr()
    {
        // The base rate holds before any bonus is added, so with no bonuses the chance is 10 of
        // 100.
        iTotalPoint = iRateBase;

        sPTAddList = new List<sPointTime>();

        iAddCardList = new List<int>();
    }

    public void ResetAll(bool bdestroy = true)
    {
        sPTAddList.Clear();
        iAddCardList.Clear();
        bIncNow = false;
        iTotalPoint = iRateBase;

        CalcTotalPoint();

        if (bdestroy == true)
            return;
    }

    public void InsertCardAdd(int ipoint)
    {
        iAddCardList.Add(ipoint);
        CalcTotalPoint();
    }

    public void StartPointAdd(int itime, int ipoint)
    {
        sPointTime sDummy = new sPointTime();

        sDummy.iPoint = ipoint;
        sDummy.fTime = itime;
        // Only the head entry's points count, so later entries wait their turn instead of
        // stacking.
        sPTAddList.Add(sDummy);

        CalcTotalPoint();

        if (bIncNow == true)
            return;

        bIncNow = true;

        if (cmpCharacterFSM != null)
            cmpCharacterFSM.SetBooster();
    }

    public void ProcessTime(float ftime)
    {
        if (bIncNow == false)
            return;

        while (ftime > 0.0F && sPTAddList.Count > 0)
        {
            if (ftime <= sPTAddList[0].fTime)
            {
                sPTAddList[0].fTime -= ftime;
                ftime = 0.0F;
            }
            else
            {
                // Time beyond the head's remaining duration is spent on the next entry, and the
                // total is recomputed for the new head.
                ftime -= sPTAddList[0].fTime;
                sPTAddList.RemoveAt(0);
                CalcTotalPoint();
            }
        }

        if (sPTAddList.Count < 1)
        {
            bIncNow = false;

            if (cmpCharacterFSM != null)
                cmpCharacterFSM.SetBooster();
        }
    }

    public void DecreaseTime(int itime)
    {
        if (bIncNow == false)
            return;

        while (itime > 0 && sPTAddList.Count > 0)
        {
            if (itime <= sPTAddList[0].fTime)
            {
                sPTAddList[0].fTime -= itime;
                itime = 0;
            }
            else
            {
                // The head's remaining time is truncated before subtraction, so any fractional
                // part is not charged to itime.
                itime -= (int)sPTAddList[0].fTime;
                sPTAddList.RemoveAt(0);
                CalcTotalPoint();
            }
        }

        if (sPTAddList.Count < 1)
        {
            bIncNow = false;

            if (cmpCharacterFSM != null)
                cmpCharacterFSM.SetBooster();
        }
    }

    public void CalcTotalPoint()
    {
        int itotalpoint = iRateBase;

        // Example: base 10, head entry 5, and cards 3 and 2 give a total of 20.
        if (sPTAddList.Count > 0)
            itotalpoint += sPTAddList[0].iPoint;

        for (int i1 = 0; i1 < iAddCardList.Count; i1++)
            itotalpoint += iAddCardList[i1];

        iTotalPoint = itotalpoint;
    }

    public int GetTotalPoint()
    {
        return iTotalPoint;
    }

    public bool GetIsCritical()
	{
		// Range with int arguments excludes the upper bound, so the roll is 0 to 99. A total of 25
		// succeeds on 25 of 100 values, a total of 100 or more always succeeds, and 0 or less
		// never does.
		int iroll = UnityEngine.Random.Range(0, iRateTotal);

		return iroll < GetTotalPoint();
    }

    public bool GetIncNow()
    {
        return bIncNow;
    }
}
