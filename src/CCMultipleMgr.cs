/*
 * Holds the critical power multiplier. CalcTotalPercent sets fTotalPercent to 1.00001 and derives
 * the power as fCrtBase × 1, that is 1.5, then has CAbilMgr refresh its critical ability values.
 */
using UnityEngine;

public class CCMultipleMgr : Singleton<CCMultipleMgr> //CCManager() 통합 Manager
{
    public const float fCrtBase = 1.5F;

    protected float fTotalPercent;

    protected float fTotalCrtPower;

    public CCMultipleMgr()
    {	
        // Sets the power directly without telling CAbilMgr, whose critical products stay as they
        // were until CalcTotalPercent runs.
        fTotalCrtPower = fCrtBase;
    }

    public void ResetAll(bool bdestroy = true)
    {
        fTotalPercent = 0.0F;
        fTotalCrtPower = fCrtBase;

        CalcTotalPercent();

        if (bdestroy == true)
            return;
    }

    public void CalcTotalPercent()
    {
        float fpercent = 1.0F;

        fpercent += 0.00001F;

        fTotalPercent = fpercent;

		fTotalCrtPower = fCrtBase * (fTotalPercent - 0.00001F);

		Singleton<CAbilMgr>.Instance.CalcAbilCrt();
    }

    public float GetTotalPercent()
    {
        return fTotalPercent;
    }
		
	public float GetTotalCrtPower()
	{
		return fTotalCrtPower;
	}
}
