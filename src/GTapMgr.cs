/*
 * Tracks timed GTap percent bonuses in a queue and reports the active one. StartPercentAdd appends
 * an entry, and ProcessTime and DecreaseTime use up elapsed time from the front. CalcTotalPercent
 * takes only the front entry's percent and pushes the result to CRewardMgr.CalcGTap. bIncNow marks
 * whether any bonus is running, and the attached CharacterFSM gets SetBooster when it turns on and
 * when the queue empties.
 */
using UnityEngine;
using System.Collections.Generic;

public class GTapMgr : Singleton<GTapMgr>
{
    /// <summary>
    /// One queued bonus: its percent and its remaining time.
    /// </summary>
    public class sPercentTime
    {
        public float        fPercent;
        public float        fTime;
    }


    protected  List <sPercentTime>
                        sPTAddList;
    /// <summary>
    /// True from the first StartPercentAdd until elapsed time empties the queue.
    /// </summary>
    protected  bool     bIncNow;
    protected  float    fTotalPercent;
    
    public  CharacterFSM
                        cmpCharacterFSM;

	// Use this for initialization
    public GTapMgr()
    {
        sPTAddList          = new List<sPercentTime>();
    }

    public void ResetAll( bool bdestroy = true )
    {
        // Clearing the queue leaves the total at the small constant; lowering bIncNow here does
        // not call SetBooster.
        sPTAddList.Clear();
        bIncNow             = false;
        fTotalPercent       = 0f;
        CalcTotalPercent();

        if( bdestroy ) return;
    }

    public void StartPercentAdd( int itime, float faddpercent )
    {
        sPercentTime sptmp = new sPercentTime();
        sptmp.fPercent      = faddpercent;
        sptmp.fTime         = itime;
        sPTAddList.Add( sptmp );
        CalcTotalPercent();
        
        // Queued entries run one after another, and only the front one counts toward the total.
        // SetBooster is called only when bIncNow goes from false to true.
        if( bIncNow ) return;
        bIncNow         = true;
        #region //{ GTap Inc
        if( cmpCharacterFSM != null )
        {
            cmpCharacterFSM.SetBooster();
        }
        #endregion//}
    }

    public  void    ProcessTime( float ftime )
    {
        #region //{ GTap Inc
        if( !bIncNow )
            return;

        // Time is used up front to back. With entries of 5 and 10 seconds and ftime 7, the first
        // entry is removed and the second drops to 8.
        while( ftime > 0 && sPTAddList.Count > 0 )
        {
            if( ftime <= sPTAddList[0].fTime )
            {
                sPTAddList[0].fTime -= ftime;
                ftime = 0;
            }
            else
            {
                ftime -= sPTAddList[0].fTime;
                sPTAddList.RemoveAt( 0 );
                CalcTotalPercent();
            }
        }

        if( sPTAddList.Count < 1 )
        {
            bIncNow         = false;
            if( cmpCharacterFSM != null )
            {
                cmpCharacterFSM.SetBooster();
            }
        }
        #endregion//}
    }
    public  void    DecreaseTime( int itime )
    {
        #region //{ GTap Inc
        if( !bIncNow )
            return;

        while( itime > 0 && sPTAddList.Count > 0 )
        {
            if( itime <= sPTAddList[0].fTime )
            {
                sPTAddList[0].fTime -= itime;
                itime = 0;
            }
            else
            {
                // The front entry's time is truncated to int here. For example, itime 7 against a
                // front entry of 5.5 removes that entry and carries 2 forward.
                itime -= (int)sPTAddList[0].fTime;
                sPTAddList.RemoveAt( 0 );
                CalcTotalPercent();
            }
        }

        if( sPTAddList.Count < 1 )
        {
            bIncNow         = false;
            if( cmpCharacterFSM != null )
            {
                cmpCharacterFSM.SetBooster();
            }
        }
        #endregion//}
    }

    public void CalcTotalPercent()
    {
        float fpercent       = 0f;
        // Only the front entry contributes; an empty queue gives just the small constant.
        if( sPTAddList.Count > 0 )
        {
            fpercent  += sPTAddList[0].fPercent;
        }
        fpercent        += 0.00001f;

        fTotalPercent       = fpercent;
        // Every change of the GTap percent also refreshes CRewardMgr's GTap value.
        Singleton<CRewardMgr>.Instance.CalcGTap();
    }

    public float GetTotalPercent() { return fTotalPercent; }
    public bool GetIncNow() { return bIncNow; }
}
