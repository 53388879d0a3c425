/*
 * Keeps a point total that equals the prestige points. AlterAddPrestige and ResetPrestige set that
 * value and call CalcTotalPoint, which copies it into iTotalPoint for GetTotalPoint to return.
 */
using UnityEngine;

public class CPPointMgr : Singleton<CPPointMgr> //CPManager() 통합 Manager
{
    protected int iAddPrestige;

    protected int iTotalPoint;

    public CPPointMgr()
	{
    }

    public void ResetAll(bool bdestroy = true)
    {
        iAddPrestige = 0;
        iTotalPoint = 0;

        CalcTotalPoint();

        if (bdestroy == true)
            return;
    }

    public void ResetPrestige()
    {
        iAddPrestige = 0;

        CalcTotalPoint();
    }

    public void AlterAddPrestige(int ipoint)
    {
        iAddPrestige = ipoint;
        CalcTotalPoint();
    }

    public void CalcTotalPoint()
    {
        iTotalPoint = iAddPrestige;
    }

    public int GetTotalPoint()
    {
        return iTotalPoint;
    }
}
