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

    /// <summary>
    /// A spin, each frame: speeds up to F_MaxSpd, holds it for F_MaxTime seconds, slows down to
    /// F_LowSpd and stops, turning the wheel about z by the current speed.
    /// </summary>
    void Update ()
    {
        if (bStop)
            return;

        if (bSpdUp)
        {
            fCurSpd += F_AddSpd * Time.deltaTime;
            if (fCurSpd >= F_MaxSpd)
            {
                fCurSpd = F_MaxSpd;
                fMaxSpdTime += Time.deltaTime;
                bSpdUp = fMaxSpdTime < F_MaxTime;
            }
        }
        else
        {
            fCurSpd += F_SubSpd * Time.deltaTime;
            if (fCurSpd <= F_LowSpd)
            {
                fCurSpd = F_LowSpd;
                bStop = true;
            }
        }

        trfRlt.Rotate(0.0f, 0.0f, fCurSpd * Time.deltaTime);
    }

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
