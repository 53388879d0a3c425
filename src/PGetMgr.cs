/*
 * Keeps one factor made of 1 plus prestige and the kitchen, custom and card bonuses, recomputed on
 * every change. It has no attached component to notify; callers read the value through
 * GetTotalPercent.
 */
using UnityEngine;
using System.Collections.Generic;

public class PGetMgr : Singleton<PGetMgr>
{
    protected  float    fAddPrestige        = 0;
    protected  List<float>
                        fAddKitchenList;
    protected  List<float>
                        fAddCustomList;
    protected  List<float>
                        fAddCardList;

    /// <summary>
    /// Equals what CalcTotalPercent gives with no bonuses.
    /// </summary>
    protected  float    fTotalPercent       = 1.00001f;
    // 가중치
    public PGetMgr()
    {
        fAddKitchenList     = new List<float>();
        fAddCustomList      = new List<float>();
        fAddCardList        = new List<float>();
    }

    // 초반, Prestige로 인한 보상 초기화 // Prestige 시
    public void ResetAll( bool bdestroy = true )
    {
        fAddPrestige        = 0;
        fAddKitchenList.Clear();
        fAddCustomList.Clear();
        fAddCardList.Clear();
        CalcTotalPercent();

        // bdestroy has no effect here because nothing is notified.
        if( bdestroy ) return;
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
    public void CalcTotalPercent()
    {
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
        // Example: prestige 0.1 and a card add of 0.4 give 1.50001; GetStatUpPercent then
        // subtracts 1.00001 and returns 0.5.
        fpercent    += 0.00001f;
        fTotalPercent   = fpercent;
    }
    public float GetTotalPercent() { return fTotalPercent; }
    public float GetStatUpPercent() { return fTotalPercent- 1.00001f; }
}
