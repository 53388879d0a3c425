/*
 * Keeps a BigInteger ability value, which is the base playData.CurCAbil scaled by a bonus factor.
 * Additive sources are prestige, kitchen, custom and card entries plus the head of a timed add
 * queue. Multiplicative sources are the head of a timed multiply queue, card multipliers and a
 * threefold boost. Each mutator recomputes its combined percent and then CalcAbil, which caches
 * four products (normal, critical, and their every-tenth-touch forms) and notifies cmpCharMgr.
 * Critical forms also scale by CCMultipleMgr's critical power. ProcessTime and DecreaseTime use up
 * the timed queues, and the flags record which queues are active.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ScottGarland;

public class CAbilMgr : Singleton<CAbilMgr> // CAbilMgr() 통합 Manager
{
    public CharMgr cmpCharMgr;
    public CharacterFSM cmpCharacterFSM;

    protected List<sPercentTime> sPTAddList;
    protected List<sPercentTime> sPTMulList;

    protected float fAddPrestige; // 용 낙인이랑 같습니다. 
    protected float fAddPrestige2; //손님 만족도만 높이는 용 낙인에 의존합니다. 
    protected List<float> fAddKitchenList; //셰프
    protected List<float> fAddCustomList;  //손님 
    protected List<float> fAddCardList; // 카드 강화
    protected List<float> fMulCardList; // 카드 곱

    protected float fAddPasvLv100;
    protected bool bBoost;
    protected bool bIncNow;
    protected bool bSkill;
    protected bool bBoostAnim;
    protected int iPasvLv100Unit;
    /// <summary>
    /// Sum of the permanent additive sources, without the timed add entry; fAddPercent is this sum
    /// plus the head of sPTAddList.
    /// </summary>
    protected float fStatPercent;
    protected float fAddPercent;
    /// <summary>
    /// Product of all multipliers; it starts at 1 so that a manager with no sources leaves the
    /// ability unchanged.
    /// </summary>
    protected float fMultiplePercent = 1F;

    /// <summary>
    /// fAddPasvLv100 times the number of whole hundreds of level, computed in CalcPasvLv100Per.
    /// </summary>
    protected float fAddPasvLv100Per;

    protected float fAddPasvUnit10;

    protected BigInteger biAbil;
    protected BigInteger biAbilCrt;

    protected BigInteger biAbilUnit10;
    protected BigInteger biAbilUnit10Crt;

    public class sPercentTime
    {
        public float fPercent;
        public float fTime;
    };

    public CAbilMgr()
    {
        sPTAddList = new List<sPercentTime>();
        sPTMulList = new List<sPercentTime>();
        fAddKitchenList = new List<float>();
        fAddCustomList = new List<float>();
        fAddCardList = new List<float>();
        fMulCardList = new List<float>();

        // CalcAbil needs playData.CurCAbil, so the products are computed only once play data
        // exists.
        if (TCDataMgr.playData != null)
            CalcAbil();
    }

    public void ResetAll(bool bdestroy = true)
    {
        sPTAddList.Clear();
        sPTMulList.Clear();
        fAddPrestige = 0.0F;
        fAddPrestige2 = 0.0F;
        fAddKitchenList.Clear();
        fAddCustomList.Clear();
        fAddCardList.Clear();
        fMulCardList.Clear();
        fAddPasvLv100 = 0.0F;
        bBoost = false;
        bIncNow = false;
        bSkill = false;
        bBoostAnim = false;
        iPasvLv100Unit = 0;
        fStatPercent = 0.0F;
        fAddPercent = 0.0F;
        fMultiplePercent = 1.0F;

        fAddPasvLv100Per = 0.0F;

        fAddPasvUnit10 = 0.0F;

        if (TCDataMgr.playData != null)
        {
            // Recomputing after the clear brings every cached ability value back to the plain base
            // value.
            CalcAddPercent();
            CalcMultiplePercent();
            CalcPasvLv100Per();
        }
        if (bdestroy == true)
            return;
    }

    public void ResetPrestige() //중첩시(용 낙인 업그레이드된 상태에서 환생) 되도록 리셋
    {
        fAddPrestige = 0.0F;
        fAddPrestige2 = 0.0F;

        CalcAddPercent();
        CalcMultiplePercent();
    }

    public void SetPasvLv100Unit(int ilevel)
    {
        // Integer division counts whole hundreds: level 250 gives 2, and level 99 gives 0, which
        // zeroes the passive bonus.
        iPasvLv100Unit = ilevel / 100;

        CalcPasvLv100Per();
    }

    public void SetBoost(bool boost)
    {
        bBoost = boost;

        CalcMultiplePercent();
    }

    public bool GetBoost()
    {
        return bBoost;
    }

    public void AlterAddPrestige(float fpercent)
    {
        fAddPrestige = fpercent;
        CalcAddPercent();
    }

    public void AlterAddPrestige2(float fpercent)
    {
        fAddPrestige2 = fpercent;
        CalcAddPercent();
    }

    public void InsertKitchenAdd(float fpercent)
    {
        fAddKitchenList.Add(fpercent);
        CalcAddPercent();
    }

    public void InsertCustomAdd(float fpercent)
    {
        fAddCustomList.Add(fpercent);
        CalcAddPercent();
    }
    // 카드 강화
    public void InsertCardAdd(float fpercent)
    {
        fAddCardList.Add(fpercent);
        CalcAddPercent();
    }
    // 카드 곱
    public void InsertCardMul(float fpercent)
    {
        fMulCardList.Add(fpercent);
        CalcMultiplePercent();
    }

    public void AlterPasvLv100Add(float fpercent)
    {
        fAddPasvLv100 = fpercent;
        CalcPasvLv100Per();
    }

    public void AlterPasvUnit10(float fpercent)
    {
        fAddPasvUnit10 = fpercent;

		// Only the two every-tenth-touch products are refreshed, because fAddPasvUnit10 appears in
		// no other total.
		CalcAbilUnit10();
    }

    public void StartPercentAdd(int itime, float fpercent)
    {
        sPercentTime sNewPercent = new sPercentTime();

        sNewPercent.fPercent = fpercent;
        sNewPercent.fTime = itime;
        // Only the head entry counts in CalcAddPercent, so a second timed add does not stack; it
        // applies after the first one expires.
        sPTAddList.Add(sNewPercent);

        bSkill = true;

        CalcAddPercent();

        if (bIncNow == true)
            return;

        // bIncNow is shared by both timed queues, so SetBooster is called only when neither queue
        // was active before.
        bIncNow = true;

        if (cmpCharacterFSM != null)
            cmpCharacterFSM.SetBooster();
    }

    public void StartPercentMultiple(int itime, float fpercent)
    {
        sPercentTime sNewPercent = new sPercentTime();

        sNewPercent.fPercent = fpercent;
        sNewPercent.fTime = itime;
        sPTMulList.Add(sNewPercent);

        // Unlike a timed add, a timed multiply also sets bBoostAnim, and ProcessTime clears it
        // when the multiply queue empties.
        bBoostAnim = true;

        CalcMultiplePercent();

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

        // Each queue is charged the full elapsed time on its own, so the amount is restored before
        // the second loop.
        float fbackup = ftime;

        while (ftime > 0.0F && sPTAddList.Count > 0)
        {
            if (ftime <= sPTAddList[0].fTime)
            {
                sPTAddList[0].fTime -= ftime;
                ftime = 0.0F;
            }
            else
            {
                // Time left after the head expires carries over to the next entry, and the percent
                // is recomputed because a new head now applies.
                ftime -= sPTAddList[0].fTime;
                sPTAddList.RemoveAt(0);
                CalcAddPercent();
            }
        }

        ftime = fbackup;

        while (ftime > 0.0F && sPTMulList.Count > 0)
        {
            if (ftime <= sPTMulList[0].fTime)
            {
                sPTMulList[0].fTime -= ftime;
                ftime = 0.0F;
            }
            else
            {
                ftime -= sPTMulList[0].fTime;
                sPTMulList.RemoveAt(0);
                CalcMultiplePercent();
            }
        }

        if (sPTAddList.Count < 1)
            bSkill = false;

        // This block runs on every call where the multiply queue is empty, and bIncNow is cleared
        // only when both queues are empty.
        if (sPTMulList.Count < 1)
        {
            bBoostAnim = false;

            if (cmpCharacterFSM != null)
                cmpCharacterFSM.SetBooster();

            if (sPTAddList.Count < 1)
                bIncNow = false;
        }
    }

    public void DecreaseTime(int itime)
    {
        if (bIncNow == false)
            return;

        int ibackup = itime;

        while (itime > 0 && sPTAddList.Count > 0)
        {
            if (itime <= sPTAddList[0].fTime)
            {
                sPTAddList[0].fTime -= itime;
                itime = 0;
            }
            else
            {
                // The head's remaining time is truncated to an integer before subtraction, so with
                // 1.5 left and itime 2, 1 is carried to the next entry.
                itime -= (int)sPTAddList[0].fTime;
                sPTAddList.RemoveAt(0);
                CalcAddPercent();
            }
        }

        itime = ibackup;

        while (itime > 0 && sPTMulList.Count > 0)
        {
            if (itime <= sPTMulList[0].fTime)
            {
                sPTMulList[0].fTime -= itime;
                itime = 0;
            }
            else
            {
                itime -= (int)sPTMulList[0].fTime;
                sPTMulList.RemoveAt(0);
                CalcMultiplePercent();
            }
        }

        if (sPTAddList.Count < 1)
            bSkill = false;

        if (sPTMulList.Count < 1)
        {
            bBoostAnim = false;

            if (cmpCharacterFSM != null)
                cmpCharacterFSM.SetBooster();

            if (sPTAddList.Count < 1)
                bIncNow = false;
        }
    }

    public void CalcAbilUnit10()
    {
        // The parameterless totals always include fAddPasvUnit10, so these products are the
        // tenth-touch values.
        biAbilUnit10 = BigInteger.MultiplyFloat(TCDataMgr.playData.CurCAbil, GetTotalUnitPercent());
		biAbilUnit10Crt = BigInteger.MultiplyFloat(TCDataMgr.playData.CurCAbil, GetTotalUnitPercentCritical());
    }

	public void CalcAbilCrt()
	{
		// Refreshes only the critical products; CCMultipleMgr calls this after it changes the
		// critical power.
		biAbilCrt = BigInteger.MultiplyFloat(TCDataMgr.playData.CurCAbil, GetTotalPercentCritical());
		biAbilUnit10Crt = BigInteger.MultiplyFloat (TCDataMgr.playData.CurCAbil, GetTotalUnitPercentCritical ());
	}

    public void CalcAbil()
    {
        // All four products share the same base and differ only in the factor passed to
        // BigInteger.MultiplyFloat.
        biAbil = BigInteger.MultiplyFloat(TCDataMgr.playData.CurCAbil, GetTotalPercent());
		biAbilCrt = BigInteger.MultiplyFloat(TCDataMgr.playData.CurCAbil, GetTotalPercentCritical());

        biAbilUnit10 = BigInteger.MultiplyFloat(TCDataMgr.playData.CurCAbil, GetTotalUnitPercent());
		biAbilUnit10Crt = BigInteger.MultiplyFloat(TCDataMgr.playData.CurCAbil, GetTotalUnitPercentCritical());

        if (cmpCharMgr != null)
            cmpCharMgr.SetCurCAbilLite();
    }

    public void CalcAddPercent()
    {
        float fsum = 0.0F;

        fsum += fAddPrestige;

        fsum += fAddPrestige2;

        for (int i1 = 0; i1 < fAddKitchenList.Count; i1++)
            fsum += fAddKitchenList[i1];

        for (int i1 = 0; i1 < fAddCustomList.Count; i1++)
            fsum += fAddCustomList[i1];  // 손님

		for (int i1 = 0; i1 < fAddCardList.Count; i1++)
			fsum += fAddCardList[i1]; // 카드 강화

		fStatPercent = fsum;

		// The timed bonus is added after fStatPercent is stored, so GetStatUpPercent leaves it
		// out.
		if (sPTAddList.Count > 0)
            fsum += sPTAddList[0].fPercent;

        fAddPercent = fsum;

        CalcAbil();
    }

    public void CalcMultiplePercent()
    {
        float fpercent = 1.0F;

        // Card multipliers compound with each other: 1.2 and 1.5 give 1.8, and boost makes that
        // 5.4.
        if (sPTMulList.Count > 0)
            fpercent *= sPTMulList[0].fPercent;

		for (int i1 = 0; i1 < fMulCardList.Count; i1++) // 카드 곱
			fpercent *= fMulCardList[i1]; // 카드 곱



        if (bBoost == true)
            fpercent *= 3.0F;

        fMultiplePercent = fpercent;

        CalcAbil();
    }

    public void CalcPasvLv100Per()
    {
        float fpercent = 0.0F;

        // With level below 100 the passive bonus is 0 no matter what fAddPasvLv100 holds.
        if (iPasvLv100Unit > 0)
        {
            fpercent += fAddPasvLv100;
            fpercent *= iPasvLv100Unit;
        }

        fAddPasvLv100Per = fpercent;

        CalcAbil();
    }

	public BigInteger GetAbil()
	{
		return biAbil;
	}

	public BigInteger GetAbilCrt ()
	{
		return biAbilCrt;
	}

	public BigInteger GetAbilUnit10(int itouch)
    {
		// Touch counts that are multiples of 10, including 0, get the tenth-touch value: touch 20
		// does, touch 21 gets biAbil.
		if ((itouch % 10).Equals(0))
			return biAbilUnit10;

		return biAbil;
    }

	public BigInteger GetAbilUnit10Crt (int itouch)
	{
		if ((itouch % 10).Equals (0))
			return biAbilUnit10Crt;

		return biAbilCrt;
	}

	public float GetTotalUnitPercent(int itouch)
	{
		float ftotal = 1.0F;

		ftotal += fAddPercent;

		ftotal += fAddPasvLv100Per;

		if ((itouch % 10).Equals(0))
			ftotal += fAddPasvUnit10;

        // Additive parts are summed before multiplying. With add 0.5, passive 0.2, unit 0.3 and
        // multiplier 2 the result is (1 + 0.5 + 0.2 + 0.3) × 2 = 4.00001 after the offset.
        ftotal *= fMultiplePercent;

        ftotal += 0.00001F;

		return ftotal;
    }

	public float GetTotalUnitPercent()
	{
		float ftotal = 1.0F;

		ftotal += fAddPercent;

		ftotal += fAddPasvLv100Per;

		ftotal += fAddPasvUnit10;

		ftotal *= fMultiplePercent;

		ftotal += 0.00001F;

		return ftotal;
	}

	public float GetTotalUnitPercentCritical(int itouch)
	{
		float ftotal = 1.0F;

		ftotal += fAddPercent;

		ftotal += fAddPasvLv100Per;

		if ((itouch % 10).Equals(0))
			ftotal += fAddPasvUnit10;

		// Critical power scales the additive sum before the general multiplier: with power 1.5, a
		// sum of 2 and a multiplier of 2, the result is 6.00001.
		ftotal *= Singleton<CCMultipleMgr>.Instance.GetTotalCrtPower();

		ftotal *= fMultiplePercent;

		ftotal += 0.00001F;

		return ftotal;
	}

	public float GetTotalUnitPercentCritical()
	{
		float ftotal = 1.0F;

		ftotal += fAddPercent;

		ftotal += fAddPasvLv100Per;

		ftotal += fAddPasvUnit10;

		ftotal *= Singleton<CCMultipleMgr>.Instance.GetTotalCrtPower();

		ftotal *= fMultiplePercent;

		ftotal += 0.00001F;

		return ftotal;
	}

	public float GetTotalPercent()
    {
        float ftotal = 1.0F;

        ftotal += fAddPercent;

        ftotal += fAddPasvLv100Per;

        ftotal *= fMultiplePercent;

        ftotal += 0.00001F;

        return ftotal;
    }

	public float GetTotalPercentCritical()
	{
		float ftotal = 1.0F;

		ftotal += fAddPercent;

		ftotal += fAddPasvLv100Per;

		ftotal *= Singleton<CCMultipleMgr>.Instance.GetTotalCrtPower();

		ftotal *= fMultiplePercent;

		ftotal += 0.00001F;

		return ftotal;
	}

	/// <summary>
	/// Uses only permanent additive sources and card multipliers; timed entries, boost and
	/// passive-level bonuses are left out.
	/// </summary>
	public float GetTotalContestPercent()
	{
		float ftotal = 1.0F;

		ftotal += fAddPrestige;

		ftotal += fAddPrestige2;

		for (int i1 = 0; i1 < fAddKitchenList.Count; i1++)
			ftotal += fAddKitchenList[i1];

		for (int i1 = 0; i1 < fAddCustomList.Count; i1++)
			ftotal += fAddCustomList[i1];

		for (int i1 = 0; i1 < fAddCardList.Count; i1++)
			ftotal += fAddCardList[i1]; // 카드 강화,

		for (int i1 = 0; i1 < fMulCardList.Count; i1++)
			ftotal *= fMulCardList[i1]; // 카드 곱

		ftotal += 0.00001F;

		return ftotal;
	}

	public bool GetIncNow()
    {
        return bIncNow;
    }

    public bool GetBoostAnim()
    {
        return bBoostAnim;
    }

    public bool GetSkill()
    {
        return bSkill;
    }

    public float GetStatUpPercent()
    {
        // Permanent additive bonus plus the passive-level bonus, without timed entries or
        // multipliers.
        return fStatPercent + fAddPasvLv100Per;
    }
}
