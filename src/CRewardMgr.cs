/*
 * Keeps the cooking reward multipliers and the BigInteger reward amounts built from them, and
 * rebuilds them whenever a bonus source changes. Additive sources (prestige plus the kitchen,
 * custom and card lists) become fAddPercent and fAddUnit3Percent. Per-food card bonuses become
 * arFFoodPercent, and the boost becomes fMultiplePercent. GetTotalPercent combines these, and
 * CalcReward applies the result to playData.CurCookRew. Each public mutator updates its source and
 * recomputes the affected factor, which calls CalcReward, then tells the attached CookMgr and
 * MissionMgr to refresh; GTapMgr calls CalcGTap back when its own percent changes.
 */
using UnityEngine;
using System.Collections.Generic;
using ScottGarland;

public class CRewardMgr : Singleton<CRewardMgr>
{
    /// <summary>
    /// Additive bonus set by AlterAddPrestige, replacing the old value; ResetAll and ResetPrestige
    /// set it back to 0.
    /// </summary>
    protected  float    fAddPrestige    = 0;
    /// <summary>
    /// Sum of 1, prestige and every entry of the three additive lists; GetTotalPercent uses it for
    /// cook levels not divisible by 3.
    /// </summary>
    protected  float    fAddPercent     = 1;
    /// <summary>
    /// Same sum as fAddPercent plus a small constant; GetTotalPercent uses it when the cook level
    /// is a multiple of 3.
    /// </summary>
    protected  float    fAddUnit3Percent     = 1;
    /// <summary>
    /// 3 while boosted, otherwise 1.
    /// </summary>
    protected  float    fMultiplePercent= 1;
    protected  List<float>
                        fAddKitchenList;
    protected  List<float>
                        fAddCustomList;
    protected  List<float>
                        fAddCardList;
    /// <summary>
    /// One list of card bonuses per food, indexed like arFFoodPercent and summed by
    /// CalcItemPercent.
    /// </summary>
    protected  List<float>[]
                        arFAddCardFoodList;
    protected  bool     bBoost;
    /// <summary>
    /// Additive total minus 1, exposed by GetStatUpPercent.
    /// </summary>
    protected  float    fStatPercent;
    /// <summary>
    /// Per-food sums of arFAddCardFoodList.
    /// </summary>
    protected  float[]  arFFoodPercent;
    /// <summary>
    /// Cached normal reward, returned by GetReward(false).
    /// </summary>
    protected  BigInteger
                        biRew;
    /// <summary>
    /// Cached reward using the doubled bonus factor, returned by GetReward(true).
    /// </summary>
    protected  BigInteger
                        biRewBonus;
    /// <summary>
    /// Reward after also applying the GTapMgr and TGoldMgr totals, returned by GetGTap.
    /// </summary>
    protected  BigInteger
                        biGTap;
    /// <summary>
    /// Optional; when set, it is told to ReInitCookReward after most changes.
    /// </summary>
    public  CookMgr     cmpCookMgr;
    public  MissionMgr  cmpMissionMgr;
    
	// Use this for initialization
    public CRewardMgr()
    {
        fAddKitchenList         = new List<float>();
        fAddCustomList          = new List<float>();
        fAddCardList            = new List<float>();
        // Both per-food arrays get their size once, from TCDataMgr.iCntFood, so any food index
        // used later must be below that count.
        arFFoodPercent          = new float[Singleton<TCDataMgr>.Instance.iCntFood];
        arFAddCardFoodList      = new List<float>[arFFoodPercent.Length];
        for( int ii = 0; ii < arFAddCardFoodList.Length; ii++ )
        {
            arFAddCardFoodList[ii] = new List<float>();
        }
        // Rewards are computed here only when play data already exists; otherwise the first Calc
        // call fills them in.
        if( TCDataMgr.playData != null )
            CalcReward();
    }

    // 초반, Prestige로 인한 보상 초기화 // Prestige 시
    public void ResetAll( bool bdestroy = true )
    {
        // Sets every source back to its neutral value. If play data exists, it rebuilds the food
        // sums and the three factors, and each factor recomputes the rewards. With the default
        // bdestroy true it returns before CookMgr and MissionMgr are notified; pass false to have
        // them refresh too.
        fAddPrestige         = 0;
        fAddKitchenList.Clear();
        fAddCustomList.Clear();
        fAddCardList.Clear();
        for( int ii = 0; ii < arFAddCardFoodList.Length; ii++ )
            arFAddCardFoodList[ii].Clear();
        
        for( int ii = 0; ii < arFFoodPercent.Length; ii++ )
            arFFoodPercent[ii]    = 0f;
             
        bBoost              = false;
             
        fStatPercent        = 0;
             
        fAddPercent         = 1;
        fAddUnit3Percent    = 1;
        fMultiplePercent    = 1;
             
        if( TCDataMgr.playData != null )
        {
            // CalcItemPercent does not call CalcReward itself, so it runs first and the calls
            // after it pick up the new food sums.
            CalcItemPercent();
            CalcTotalUnitPercent();
            CalcAddPercent();
            CalcMultiplePercent();
        }
             
        if( bdestroy ) 
            return;
             
        #region //{
        if( cmpCookMgr != null )
            cmpCookMgr.ReInitCookReward();
        if( cmpMissionMgr != null )
            cmpMissionMgr.SetReward();
        #endregion//}
    }
    public void ResetPrestige()
    {
        // Only the prestige bonus is cleared; list bonuses and the boost stay.
        fAddPrestige         = 0;
             
        CalcAddPercent();
        CalcTotalUnitPercent();
        #region //{
        if( cmpCookMgr != null )
            cmpCookMgr.ReInitCookReward();
        if( cmpMissionMgr != null )
            cmpMissionMgr.SetReward();
        #endregion//}
    }

    // 부스트 
    public void SetBoost( bool boost )
    {
        // Only the multiplicative factor depends on the boost, so only that factor is recomputed
        // before notifying.
        bBoost = boost;
        CalcMultiplePercent();
        if( cmpCookMgr != null )
            cmpCookMgr.ReInitCookReward();
        if( cmpMissionMgr != null )
            cmpMissionMgr.SetReward();
    }
    public bool GetBoost() { return bBoost; }

    public void AlterAddPrestige( float fpercent )
    {
        fAddPrestige        = fpercent; 
        CalcAddPercent();
        CalcTotalUnitPercent();
        #region //{
        if( cmpCookMgr != null )
            cmpCookMgr.ReInitCookReward();
        if( cmpMissionMgr != null )
            cmpMissionMgr.SetReward();
        #endregion//}
    }
    public void InsertKitchenAdd( float fpercent )
    {
        // Duplicates are kept: each insert adds another term to the sum. The list only shrinks on
        // ResetAll.
        fAddKitchenList.Add( fpercent );
        CalcAddPercent();
        CalcTotalUnitPercent();
        #region //{
        if( cmpCookMgr != null )
            cmpCookMgr.ReInitCookReward();
        if( cmpMissionMgr != null )
            cmpMissionMgr.SetReward();
        #endregion//}
    }
    public void InsertCustomAdd( float fpercent )
    {
        fAddCustomList.Add( fpercent );
        CalcAddPercent();
        CalcTotalUnitPercent();
        #region //{
        if( cmpCookMgr != null )
            cmpCookMgr.ReInitCookReward();
        if( cmpMissionMgr != null )
            cmpMissionMgr.SetReward();
        #endregion//}
    }
    public void InsertCardAdd( float fpercent )
    {
        fAddCardList.Add( fpercent );
        CalcAddPercent();
        CalcTotalUnitPercent();
        #region //{
        if( cmpCookMgr != null )
            cmpCookMgr.ReInitCookReward();
        if( cmpMissionMgr != null )
            cmpMissionMgr.SetReward();
        #endregion//}
    }
    public void InsertAddCardFood( int index, float fpercent )
    {
        // index must be a valid food index or the array access throws. This path notifies CookMgr
        // only, not MissionMgr.
        arFAddCardFoodList[index].Add( fpercent );
        CalcItemPercent();
        CalcReward();
        #region //{
        if( cmpCookMgr != null )
            cmpCookMgr.ReInitCookReward();
        #endregion//}
    }

    public void CalcGTap()
    {
        // Recomputes only the GTap value: the non-bonus percent used for biRew, multiplied by the
        // product of the GTapMgr and TGoldMgr totals.
        biGTap = BigInteger.MultiplyFloat( BigInteger.MultiplyFloat( TCDataMgr.playData.CurCookRew, GetTotalPercent( TCDataMgr.playData.CookLevel, CookMgr.GetFoodIndex(), false ) ), 
            Singleton<GTapMgr>.Instance.GetTotalPercent()* Singleton<TGoldMgr>.Instance.GetTotalPercent() );
    }

    public void  CalcReward()
    {
        // Reads the current cook level and food index on every call, so the cached values match
        // whatever level and food were current when a Calc method last ran.
        biRew       = BigInteger.MultiplyFloat( TCDataMgr.playData.CurCookRew, GetTotalPercent(TCDataMgr.playData.CookLevel,
            CookMgr.GetFoodIndex(), false) );
        // Uses the bonus path of GetTotalPercent, which doubles the percent before adding the
        // small constant; for example, 1.5 becomes 3.00001.
        biRewBonus  = BigInteger.MultiplyFloat( TCDataMgr.playData.CurCookRew, GetTotalPercent(TCDataMgr.playData.CookLevel, 
            CookMgr.GetFoodIndex(), true) );
        biGTap      = BigInteger.MultiplyFloat( BigInteger.MultiplyFloat( TCDataMgr.playData.CurCookRew, GetTotalPercent( TCDataMgr.playData.CookLevel, CookMgr.GetFoodIndex(), false ) ), 
            Singleton<GTapMgr>.Instance.GetTotalPercent()* Singleton<TGoldMgr>.Instance.GetTotalPercent() );

    }
    public void CalcTotalUnitPercent()
    {
        // Starts from 1 and adds prestige and every list entry. For example, prestige 0.5 and one
        // kitchen bonus of 0.2 give 1.7, then the small constant is added.
        float fpercent       = 1;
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
        fpercent += 0.00001f;

        fAddUnit3Percent = fpercent;
        // Ends with CalcReward so the cached rewards use the new factor.
        CalcReward();
    }
    public void CalcAddPercent()
    {
        // Same sum as CalcTotalUnitPercent but without the small constant; the sum minus 1 is also
        // stored for the status view.
        float fpercent       = 1;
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
        fStatPercent    = fpercent - 1;
        fAddPercent     = fpercent;
        CalcReward();
    }
    public void CalcMultiplePercent()
    {
        float fpercent = 1f;

        {
            // The boost triples the factor; nothing else contributes here.
            fpercent *= bBoost? 3: 1;
        }
        fMultiplePercent     = fpercent;
        CalcReward();
    }
    public void CalcItemPercent()
    {
        // Rebuilds every food sum from scratch rather than incrementally, so the result is the
        // same after any insert or clear.
        for( int ii = 0; ii < arFFoodPercent.Length; ii++ )
        {
            arFFoodPercent[ii] = 0f;
            for( int jj = 0; jj < arFAddCardFoodList[ii].Count; jj++ )
            {
                arFFoodPercent[ii] += arFAddCardFoodList[ii][jj];
            }
        }
    }

    public BigInteger GetGTap() { return biGTap; }
    public BigInteger GetReward( bool bbonus )
    {
        // Returns the cached value, so callers see a change only after a Calc method has run.
        return bbonus? biRewBonus : biRew;
    }
    public float GetTotalPercent( int icooklevel, int ifoodindex, bool bbonus )
    {
        float fpercent = 0;
        // Cook levels divisible by 3 (0, 3, 6, ...) use fAddUnit3Percent; the others use
        // fAddPercent. Example: level 6, fAddUnit3Percent 1.5, food sum 0.2, boost on, bonus on
        // gives (1.5 + 0.2) × 3 × 2 = 10.2, then the small constant is added.
        if( (icooklevel%3).Equals( 0 ) )
        {
            fpercent        += fAddUnit3Percent;
        }
        else
        {
            fpercent        += fAddPercent;
        } 
        // ifoodindex must be within arFFoodPercent, or the access throws.
        fpercent        += arFFoodPercent[ifoodindex];
        fpercent        *= fMultiplePercent;
        fpercent        *= bbonus? 2f : 1f;
        fpercent        += 0.00001f;
        return fpercent;
    }

    public float GetStatUpPercent() { return fStatPercent; }
}
