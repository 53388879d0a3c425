/*
 * Computes a time factor for each manage item as 1 minus the summed reductions (prestige, shared
 * card adds and that item's card adds), floored at 0. Shared changes recompute every item and call
 * ManageMgr.ReInitTime(); per-item inserts recompute one item and call ReInitTime with its index.
 */
using UnityEngine;
using System.Collections.Generic;

public class MTimeMgr : Singleton<MTimeMgr>
{
    protected  float    fAddPrestige        = 0;
    protected  List<float>
                        fAddCardList;
    protected  List<float>[]
                        arFAddCardList;

    /// <summary>
    /// Holds the raw reduction sum itself, not a sum minus 1.
    /// </summary>
    protected  float    fStatPercent        = 0;// status view용.
    protected  float[]  arFTotalPercent;
    public  ManageMgr   cmpManageMgr;

    public MTimeMgr()
    {
        fStatPercent        = 0;
        fAddCardList        = new List<float>();
        arFTotalPercent     = new float[Singleton<TCDataMgr>.Instance.iCntManage];
        arFAddCardList      = new List<float>[Singleton<TCDataMgr>.Instance.iCntManage];
        for( int ii = 0; ii < arFTotalPercent.Length; ii++ )
        {
            // Starting value until CalcTotalPercent runs; with nothing added, CalcTotalPercent
            // sets each item to 1.
            arFTotalPercent[ii] = 1.00001f;
            arFAddCardList[ii]  = new List<float>();
        }
    }

    // 초반, Prestige로 인한 보상 초기화 // Prestige 시
    public void ResetAll( bool bdestroy = true )
    {
        // The recompute notifies ManageMgr even when bdestroy is true; passing false adds a second
        // ReInitTime call.
        fStatPercent        = 0;
        fAddPrestige        = 0;
        fAddCardList.Clear();
        for( int ii = 0; ii < Singleton<TCDataMgr>.Instance.iCntManage; ii++ )
        {
            arFTotalPercent[ii] = 1.00001f;
            arFAddCardList[ii].Clear();
        }
        CalcTotalPercent();

        if( bdestroy ) 
            return;
        #region //{ 
        if( cmpManageMgr != null )
            cmpManageMgr.ReInitTime();
        #endregion//}
    }
    public void ResetPrestige()
    {
        fAddPrestige         = 0;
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

    public void InsertCardItemAdd( float fpercent, int itemindex )
    {
        arFAddCardList[itemindex].Add( fpercent );
        CalcTotalItemPercent( itemindex );
    }

    public void CalcTotalPercent()
    {
        // Starts at 0 because the sum is subtracted from 1 at the end.
        float fpercent       = 0;
        fpercent += fAddPrestige;
        for( int ii = 0; fAddCardList != null && ii < fAddCardList.Count; ii++ )
        {
            fpercent += fAddCardList[ii];
        }
        fStatPercent = fpercent;
        for( int index = 0; index < arFTotalPercent.Length; index++ )
        {
            float ftmp  = fpercent;
            for( int ii = 0; arFAddCardList[index] != null && ii < arFAddCardList[index].Count; ii++ )
            {
                ftmp += arFAddCardList[index][ii];
            }
            // Example: prestige 0.2 plus a card add of 0.1 gives 0.7. A sum above 1 would go
            // negative, so the result is clamped to 0.
            ftmp = 1 - ftmp;
            if( ftmp < 0 )
                ftmp = 0;
            arFTotalPercent[index] = ftmp;
        }

        #region //{ 
        if( cmpManageMgr != null )
            cmpManageMgr.ReInitTime();
        #endregion//}
    }

    public void CalcTotalItemPercent( int itemindex )
    {
        // Same steps as CalcTotalPercent for a single index; itemindex must be below iCntManage.
        float ftmp       = 0;
        ftmp += fAddPrestige;
        for( int ii = 0; fAddCardList != null && ii < fAddCardList.Count; ii++ )
        {
            ftmp += fAddCardList[ii];
        }
        fStatPercent = ftmp;
        for( int ii = 0; ii < arFAddCardList[itemindex].Count; ii++ )
        {
            ftmp += arFAddCardList[itemindex][ii];
        }
        ftmp = 1 - ftmp;
        if( ftmp < 0 )
            ftmp = 0;
        arFTotalPercent[itemindex] = ftmp;

        #region //{ 
        if( cmpManageMgr != null )
            cmpManageMgr.ReInitTime( itemindex );
        #endregion//}
    }

    public float GetTotalPercent( int index ) { return arFTotalPercent[index]; }
    public float GetStatUpPercent() { return fStatPercent; }
}
