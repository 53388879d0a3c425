/*
 * Holds one reward multiplier built from card bonuses. Additive card entries are summed onto 1,
 * then multiplicative ones are applied, and the attached MissionMgr is told to SetReward after
 * each recompute.
 */
using UnityEngine;
using System.Collections.Generic;

public class MSRewardMgr : Singleton<MSRewardMgr>
{
    protected  List<float>
                        fAddCardList;
    protected  List<float>
                        fMulCardList;
    protected  float    fStatPercent        = 0;// status view용.
    /// <summary>
    /// Example: adds of 0.2 and 0.3 with one multiplier of 2 give 1.5 × 2 = 3.0, plus the small
    /// constant.
    /// </summary>
    protected  float    fTotalPercent       = 1;
    public  MissionMgr  cmpMissionMgr;

    public MSRewardMgr()
    {
        fAddCardList        = new List<float>();
        fMulCardList        = new List<float>();
    }
    
    // 초반, 카드로 인한 보상 초기화 
    public void ResetAll( bool bdestroy = true )
    {
        // The recompute notifies MissionMgr even when bdestroy is true; passing false adds a
        // second SetReward call.
        fAddCardList.Clear();
        fMulCardList.Clear();
        fStatPercent        = 0;

        fTotalPercent       = 1;

        CalcTotalPercent();

        if( bdestroy ) 
            return;
        #region //{ 
        if( cmpMissionMgr != null )
            cmpMissionMgr.SetReward();
        #endregion//}
    }

    public void InsertCardAdd( float fpercent )
    {
        fAddCardList.Add( fpercent );
        CalcTotalPercent();
    }
    public void InsertCardMul( float fpercent )
    {
        fMulCardList.Add( fpercent );
        CalcTotalPercent();
    }
    public void CalcTotalPercent()
    {
        float fpercent       = 1;
        for( int ii = 0; fAddCardList != null && ii < fAddCardList.Count; ii++ )
        {
            fpercent += fAddCardList[ii];
        }
        // The stat value covers only the additive part, before multipliers.
        fStatPercent = fpercent - 1;
        for( int ii = 0; fMulCardList != null && ii < fMulCardList.Count; ii++ )
        {
            fpercent *= fMulCardList[ii];
        }
        fpercent    += 0.00001f;
        fTotalPercent   = fpercent;

        #region //{ 
        if( cmpMissionMgr != null )
            cmpMissionMgr.SetReward();
        #endregion//}
    }
    public float GetTotalPercent() { return fTotalPercent; }
    public float GetStatUpPercent() { return fStatPercent; }
}
