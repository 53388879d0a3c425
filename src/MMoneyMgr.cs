/*
 * Computes a money multiplier for each manage item, indexed up to TCDataMgr.iCntManage. Shared
 * additive bonuses (prestige plus the kitchen, custom and card lists) are summed once. Then, per
 * item, its own card adds, its own card multipliers and the shared card multipliers are applied.
 * arFTotalBasePercent keeps the value before the boost and arFTotalPercent the value after it.
 * Shared changes run CalcTotalPercent over all items and call ManageMgr.ReInitBonus(); per-item
 * changes run CalcTotalItemPercent for one index and call ReInitBonus with that index.
 */
using UnityEngine;
using System.Collections.Generic;

// bad design... data duplicate ( MMoney Deal - MItem Deal ).
public class MMoneyMgr : Singleton<MMoneyMgr>
{
    /// <summary>
    /// Replaced by AlterAddPrestige; set back to 0 by ResetAll and ResetPrestige.
    /// </summary>
    protected  float    fAddPrestige    = 0;
    protected  List<float>
                        fAddKitchenList;
    protected  List<float>
                        fAddCustomList;
    protected  List<float>
                        fAddCardList;
    /// <summary>
    /// Multipliers applied to every item after that item's own terms.
    /// </summary>
    protected  List<float>
                        fMulCardList;
    /// <summary>
    /// Per-item additive card bonuses, one list per manage index.
    /// </summary>
    protected  List<float>[]
                        arFAddCardList;
    /// <summary>
    /// Per-item multiplicative card bonuses, one list per manage index.
    /// </summary>
    protected  List<float>[]
                        arFMulCardList;

    protected bool      bBoost;

    /// <summary>
    /// Shared additive sum minus 1.
    /// </summary>
    protected  float    fStatPercent                = 0;// status view용.
    /// <summary>
    /// Final per-item factor, tripled while boosted.
    /// </summary>
    protected  float[]  arFTotalPercent;
    /// <summary>
    /// Per-item factor before the boost.
    /// </summary>
    protected  float[]  arFTotalBasePercent;

    public  ManageMgr   cmpManageMgr;


    public MMoneyMgr()
    {
        fAddKitchenList     = new List<float>();
        fAddCustomList      = new List<float>();
        fAddCardList        = new List<float>();
        fMulCardList        = new List<float>();
        fStatPercent        = 0;

        arFTotalPercent         = new float[Singleton<TCDataMgr>.Instance.iCntManage];
        arFTotalBasePercent     = new float[Singleton<TCDataMgr>.Instance.iCntManage];
        arFAddCardList          = new List<float>[Singleton<TCDataMgr>.Instance.iCntManage];
        arFMulCardList          = new List<float>[Singleton<TCDataMgr>.Instance.iCntManage];
        for( int ii = 0; ii < arFTotalPercent.Length; ii++ )
        {
            // Starts at 1 plus the small constant, the same value CalcTotalPercent gives with no
            // bonuses.
            arFTotalPercent[ii]         = 1.00001f;
            arFTotalBasePercent[ii]     = 1.00001f;
            arFAddCardList[ii]      = new List<float>();
            arFMulCardList[ii]      = new List<float>();
        }
    }

    // 초반, Prestige로 인한 보상 초기화 // Prestige 시
    public void ResetAll( bool bdestroy = true )
    {
        // Clears all sources and per-item values and recomputes. CalcTotalPercent notifies
        // ManageMgr whatever bdestroy is, so passing false only adds a second ReInitBonus call.
        fStatPercent        = 0;
        fAddPrestige        = 0;
        fAddKitchenList.Clear();
        fAddCustomList.Clear();
        fAddCardList.Clear();
        fMulCardList.Clear();
        for( int ii = 0; ii < Singleton<TCDataMgr>.Instance.iCntManage; ii++ )
        {
            arFTotalPercent[ii]         = 1.00001f;
            arFTotalBasePercent[ii]     = 1.00001f;
            arFAddCardList[ii].Clear();
            arFMulCardList[ii].Clear();
        }
        bBoost = false;

        CalcTotalPercent();

        if( bdestroy ) 
            return;
        #region //{ 
        if( cmpManageMgr != null )
            cmpManageMgr.ReInitBonus();
        #endregion//}
    }
    public void ResetPrestige()
    {
        fAddPrestige         = 0;
        CalcTotalPercent();
    }
    public void SetBoost( bool boost )
    {
        // The boost is applied inside each per-item total, so every item is recomputed.
        bBoost = boost;
        CalcTotalPercent();
    }
    public bool GetBoost() { return bBoost; }

    public void AlterAddPrestige( float fpercent )
    {
        fAddPrestige        = fpercent; 
       
        CalcTotalPercent();
    }

    public void InsertKitchenAdd( float fpercent )
    {
        fAddKitchenList.Add( fpercent );
        CalcTotalPercent();
    }
    public void InsertCustomAdd( float fpercent )
    {
        fAddCustomList.Add( fpercent );
        CalcTotalPercent();
    }
    public void InsertCardAdd( float fpercent )
    {
        fAddCardList.Add( fpercent );
        CalcTotalPercent();
    }
    public void InsertCardMultiple( float fpercent )
    {
        fMulCardList.Add( fpercent );
        CalcTotalPercent();
    }
    public void InsertCardItemAdd( float fpercent, int itemindex )
    {
        // itemindex must be below iCntManage; only that item is recomputed.
        arFAddCardList[itemindex].Add( fpercent );
        CalcTotalItemPercent( itemindex );
    }
    public void InsertCardItemMul( float fpercent, int itemindex )
    {
        arFMulCardList[itemindex].Add( fpercent );
        CalcTotalItemPercent( itemindex );
    }

    public void CalcTotalPercent()
    {
        // Example: a shared sum of 1.2 plus item adds of 0.3 gives 1.5; an item multiplier of 2
        // gives 3.0; a shared multiplier of 1.5 gives 4.5. The base becomes 4.5 plus the small
        // constant, and with boost the total is 13.5 plus it.
        float fpercent       = 1f;
        fpercent += fAddPrestige;
        for( int ii = 0; fAddKitchenList != null && ii < fAddKitchenList.Count; ii++ )
        {
            fpercent += fAddKitchenList[ii];
        }
        for( int ii = 0; fAddCustomList != null && ii < fAddCustomList.Count; ii++ )
        {
            fpercent += fAddCustomList[ii];
        }
        for( int ii = 0; fAddCardList != null && ii < fAddCardList.Count; ii++ )
        {
            fpercent += fAddCardList[ii];
        }
        fStatPercent = fpercent - 1f;
        // Adds come before multiplies, so every add is scaled by all the multipliers for that
        // item.
        for( int index = 0; index < arFTotalPercent.Length; index++ )
        {
            float ftmp  = fpercent;
            for( int ii = 0; arFAddCardList[index] != null && ii < arFAddCardList[index].Count; ii++ )
            {
                ftmp += arFAddCardList[index][ii];
            }
            
            for( int ii = 0; arFMulCardList[index] != null && ii < arFMulCardList[index].Count; ii++ )
            {
                ftmp *= arFMulCardList[index][ii];
            }
            for( int ii = 0; fMulCardList != null && ii < fMulCardList.Count; ii++ )
            {
                ftmp *= fMulCardList[ii];
            }
            // The base is stored before the boost is applied.
            arFTotalBasePercent[index] = ftmp + 0.00001f;

            {
                ftmp *= bBoost? 3f: 1f;
            }
            ftmp += 0.00001f;
            arFTotalPercent[index] = ftmp;
        }

        #region //{
        if( cmpManageMgr != null )
            cmpManageMgr.ReInitBonus();
        #endregion//}
    }
    public void CalcTotalItemPercent( int itemindex )
    {
        // Repeats the steps of CalcTotalPercent for one index and also refreshes fStatPercent. The
        // two methods must stay in step, or an item's value would depend on which path ran last.
        float fpercent       = 1f;
        fpercent += fAddPrestige;
        for( int ii = 0; fAddKitchenList != null && ii < fAddKitchenList.Count; ii++ )
        {
            fpercent += fAddKitchenList[ii];
        }
        for( int ii = 0; fAddCustomList != null && ii < fAddCustomList.Count; ii++ )
        {
            fpercent += fAddCustomList[ii];
        }
        for( int ii = 0; fAddCardList != null && ii < fAddCardList.Count; ii++ )
        {
            fpercent += fAddCardList[ii];
        }
        fStatPercent = fpercent - 1f;
        for( int ii = 0; ii < arFAddCardList[itemindex].Count; ii++ )
        {
            fpercent += arFAddCardList[itemindex][ii];
        }
        
        for( int ii = 0; ii < arFMulCardList[itemindex].Count; ii++ )
        {
            fpercent *= arFMulCardList[itemindex][ii];
        }
        for( int ii = 0; fMulCardList != null && ii < fMulCardList.Count; ii++ )
        {
            fpercent *= fMulCardList[ii];
        }

        arFTotalBasePercent[itemindex] = fpercent + 0.00001f;

        {
            fpercent *= bBoost? 3: 1;
        }
        fpercent        += 0.00001f;
        arFTotalPercent[itemindex] = fpercent;

        #region //{ 
        // Notifies ManageMgr about this item only.
        if( cmpManageMgr != null )
            cmpManageMgr.ReInitBonus( itemindex );
        #endregion//}
    }

    public float GetTotalPercent( int index ) { return arFTotalPercent[index]; }
    public float GetTotalBasePercent( int index ) { return arFTotalBasePercent[index]; }
    public float GetStatUpPercent() { return fStatPercent; }

}
