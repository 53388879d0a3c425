using UnityEngine;

public class RouletteMgr : MonoBehaviour
{
    /// <summary>
    /// Speeds are in degrees per second: speeds up by 120 to a cap of 720, and slows down by 60.
    /// </summary>
    protected const float F_AddSpd = 120.0f;
    protected const float F_SubSpd = -60.0f;
    protected const float F_MaxSpd = 720.0f;
    protected const float F_LowSpd = 60.0f;
    protected const float F_MaxTime = 1.5f;
    protected bool bSpdUp;
    protected float fCurSpd, fMaxSpdTime;

    public Transform trfRlt;

    protected bool bStop = true;

    public void BtnResetPressed ()
    {
        trfRlt.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Only resets the spin state; the speed and timer fields start again from zero.
    /// </summary>
    public void BtnRotatePressed ()
    {
        fCurSpd = 0.0f;
        fMaxSpdTime = 0.0f;
        bSpdUp = true;
        bStop = false;
		Debug.Log ("Start");
    }
}
