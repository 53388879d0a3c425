/*
 * Builds a price divisor from 1 plus prestige and card bonuses, and GetTotalPercent returns its
 * reciprocal. PrestigeMgr.ReInitPrice is called after each recompute.
 */
using UnityEngine;
using System.Collections.Generic;

public class PPriceMgr : Singleton<PPriceMgr>
{
    protected  float    fAddPrestige        = 0;
    protected  List<float>
                        fAddCardList;
    public  PrestigeMgr cmpPrestigeMgr;                        

    protected  float    fTotalPercent       = 1;

    // 가중치
    public PPriceMgr()
    {
        fAddCardList        = new List<float>();
    }

    // 초반, Prestige로 인한 보상 초기화 // Prestige 시
    public void ResetAll( bool bdestroy = true )
    {
        // The recompute notifies PrestigeMgr even when bdestroy is true; passing false adds a
        // second ReInitPrice call.
        fAddPrestige        = 0;
        fAddCardList.Clear();
        CalcTotalPercent();

        if( bdestroy ) 
            return;
        #region //{ 
        if( cmpPrestigeMgr != null )
            cmpPrestigeMgr.ReInitPrice();
        #endregion//}
    }
    public void ResetPrestige()
    {
        fAddPrestige        = 0;
        CalcTotalPercent();
    }

    public void AlterAddPrestige( float fpercent )
    {
        fAddPrestige        = fpercent; 
        CalcTotalPercent();
    }    
    public void InsertCardAdd( float fpercent )
    {
        fAddCardList.Add( fpercent );
        CalcTotalPercent();
    }

    public void CalcTotalPercent()
    {
        float fpercent       = 1;
        fpercent += fAddPrestige;
        for( int ii = 0; fAddCardList != null && ii < fAddCardList.Count; ii++ )
        {
            fpercent += fAddCardList[ii];
        }
        // No small constant is added here, so with no bonuses the total is exactly 1.
        fTotalPercent = fpercent;
        #region //{ 
        if( cmpPrestigeMgr != null )
            cmpPrestigeMgr.ReInitPrice();
        #endregion//}
    }
    /// <summary>
    /// Example: a sum of 1.25 returns 0.8.
    /// </summary>
    public float GetTotalPercent() { return 1f/fTotalPercent; }
    public float GetStatUpPercent() { return fTotalPercent- 1f; }
}
