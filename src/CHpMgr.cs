/*
 * Computes a factor for each food from a shared percent, 1 plus prestige plus card additions, and
 * from per-food card additions. GetTotalPercent returns the reciprocal of their sum. Both arrays
 * are sized from TCDataMgr.iCntFood at construction, so food indices must be below that count.
 * Each recalculation ends by calling cmpCookMgr.ReInitCookHP when it is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class CHpMgr : Singleton<CHpMgr> //CCM통합 Manager
{
    public CookMgr cmpCookMgr;

    protected float fAddPrestige;

    protected List<float> fAddCardList;

    /// <summary>
    /// One list of card additions per food index, summed into arFFoodPercent by CalcTotalPercent.
    /// </summary>
    protected List<float>[] arFAddCardFoodList;

    protected float[] arFFoodPercent;

    protected float fTotalPercent = 1.0F;

    public CHpMgr()
    {
        fAddCardList = new List<float>();
        arFFoodPercent = new float[Singleton<TCDataMgr>.Instance.iCntFood];
        arFAddCardFoodList = new List<float>[Singleton<TCDataMgr>.Instance.iCntFood];

        for (int i1 = 0; i1 < arFAddCardFoodList.Length; i1++)
            arFAddCardFoodList[i1] = new List<float>();

		CalcTotalPercent();
    }

    public void ResetAll(bool bdestroy = true)
    {
        fAddPrestige = 0.0F;
        fTotalPercent = 1.0F;
        fAddCardList.Clear();

        for (int i1 = 0; i1 < arFAddCardFoodList.Length; i1++)
            arFAddCardFoodList[i1].Clear();

        for (int i1 = 0; i1 < arFFoodPercent.Length; i1++)
            arFFoodPercent[i1] = 0.0F;

        CalcTotalPercent();

        if (bdestroy == true)
            return;

        if (cmpCookMgr != null)
            cmpCookMgr.ReInitCookHP();
    }

    public void ResetPrestige()
    {
        fAddPrestige = 0.0F;

        CalcTotalPercent();
    }

    public void AlterAddPrestige(float fpercent)
    {
        fAddPrestige = fpercent;
        CalcTotalPercent();
    }

    public void InsertCardAdd(float fpercent)
    {
        fAddCardList.Add(fpercent);
        CalcTotalPercent();
    }
	//음식 체력 증가,
    public void InsertAddCardFood(int index, float fpercent)
    {
        // index must be a valid food index, or the array access throws.
        arFAddCardFoodList[index].Add(fpercent);
        CalcTotalPercent();
    }

    public void CalcTotalPercent()
    {
        float fsum = 1.0F;

        fsum += fAddPrestige;

        for (int i1 = 0; i1 < fAddCardList.Count; i1++)
            fsum += fAddCardList[i1];

        fTotalPercent = fsum;

		// 음식 체력 증가,
        for (int i1 = 0; i1 < arFFoodPercent.Length; i1++)
        {
            // Each food sum is cleared before summing, so repeated recalculations rebuild it from
            // the lists instead of adding up again.
            arFFoodPercent[i1] = 0.0F;
            for (int i2 = 0; i2 < arFAddCardFoodList[i1].Count; i2++)
                arFFoodPercent[i1] += arFAddCardFoodList[i1][i2];
        }

        if (cmpCookMgr != null)
            cmpCookMgr.ReInitCookHP();
    }

    public float GetTotalPercent(int ifoodindex)
    {
        float ftotal = fTotalPercent;

        // 음식 체력 증가,
        ftotal += arFFoodPercent[ifoodindex];

        // Example: a shared total of 1.5 and a food bonus of 0.5 give 1 / 2.0 = 0.5. A total of
        // zero gives infinity under float division.
        return 1.0F / ftotal;
    }

    public float GetStatUpPercent()
    {
        // Leaves out per-food bonuses and reports only the shared increase above 1.
        return fTotalPercent - 1.0F;
    }
}
