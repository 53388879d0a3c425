/*
 * Computes a price factor for each manage item, applied inversely. The total is built like a
 * bonus, by summing 1, prestige, shared card adds and that item's card adds, and GetTotalPercent
 * returns its reciprocal. Shared changes recompute all items through CalcTotalPercent, and
 * per-item inserts recompute one item through CalcTotalItemPercent. Both notify
 * ManageMgr.ReInitPrice().
 */
using UnityEngine;
using System.Collections.Generic;

// 가격은 Percent가 역으로 적용된다...
// bad design... duplicate ( MPrice & MItemPrice ).
public class MPriceMgr : Singleton<MPriceMgr>
{
    protected  float    fAddPrestige        = 0;
    protected  List<float>
                        fAddCardList;
    protected  List<float>[]
                        arFAddCardList;

    protected  float    fStatPercent        = 0;// status view용.
    /// <summary>
    /// Stores the sum before inversion; GetTotalPercent inverts it.
    /// </summary>
    protected  float[]  arFTotalPercent;
    public  ManageMgr   cmpManageMgr;

    public MPriceMgr()
    {
        fStatPercent        = 0;
        fAddCardList        = new List<float>();
        arFTotalPercent     = new float[Singleton<TCDataMgr>.Instance.iCntManage];
        arFAddCardList      = new List<float>[Singleton<TCDataMgr>.Instance.iCntManage];
        for( int ii = 0; ii < arFTotalPercent.Length; ii++ )
        {
            // A sum of 1 makes GetTotalPercent return 1 before any bonus.
            arFTotalPercent[ii] = 1f;
            arFAddCardList[ii]  = new List<float>();
        }
    }

    // 초반, Prestige로 인한 보상 초기화 // Prestige 시
    public void ResetAll( bool bdestroy = true )
    {
        // The recompute notifies ManageMgr through CalcTotalPercent even with the default
        // bdestroy; passing false adds a second ReInitPrice call.
        fStatPercent        = 0;
        fAddPrestige        = 0;
        fAddCardList.Clear();
        for( int ii = 0; ii < Singleton<TCDataMgr>.Instance.iCntManage; ii++ )
        {
            arFTotalPercent[ii] = 1;
            arFAddCardList[ii].Clear();
        }
        CalcTotalPercent();

        if( bdestroy ) 
            return;
        #region //{ 
        if( cmpManageMgr != null )
            cmpManageMgr.ReInitPrice();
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
        // Example: prestige 0.3 and a card add of 0.2 give 1.5 for every item; an item with its
        // own add of 0.5 gets 2.0. No small constant is added here.
        float fpercent       = 1;
        fpercent += fAddPrestige;
        for( int ii = 0; fAddCardList != null && ii < fAddCardList.Count; ii++ )
        {
            fpercent += fAddCardList[ii];
        }
        fStatPercent = fpercent - 1;
        for( int index = 0; index < arFTotalPercent.Length; index++ )
        {
            float ftmp  = fpercent;
            for( int ii = 0; arFAddCardList[index] != null && ii < arFAddCardList[index].Count; ii++ )
            {
                ftmp += arFAddCardList[index][ii];
            }
            arFTotalPercent[index] = ftmp;
        }

        #region //{ 
        if( cmpManageMgr != null )
            cmpManageMgr.ReInitPrice();
        #endregion//}
    }

    public void CalcTotalItemPercent( int itemindex )
    {
        float fpercent       = 1f;
        fpercent += fAddPrestige;
        for( int ii = 0; fAddCardList != null && ii < fAddCardList.Count; ii++ )
        {
            fpercent += fAddCardList[ii];
        }
        // Like MMoneyMgr, it refreshes the stat percent as part of the per-item path.
        fStatPercent = fpercent - 1f;
        for( int ii = 0; ii < arFAddCardList[itemindex].Count; ii++ )
        {
            fpercent += arFAddCardList[itemindex][ii];
        }
        arFTotalPercent[itemindex] = fpercent;

        #region //{ 
        // The per-item path calls ReInitPrice without an index.
        if( cmpManageMgr != null )
            cmpManageMgr.ReInitPrice();
        #endregion//}
    }
    /// <summary>
    /// Example: a sum of 2.0 returns 0.5, halving the price; a sum of 1.5 returns about 0.667.
    /// </summary>
    public float GetTotalPercent( int index ) { return 1f/arFTotalPercent[index]; }
    public float GetStatUpPercent() { return fStatPercent; }
}
