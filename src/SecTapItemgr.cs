/*
 * While enabled, every fEfcTime seconds it sends CertMgr.ProcessSecTap the current ability value
 * scaled by fEfcPercent. SetCertMgr must be called before it is enabled.
 */
using UnityEngine;
using ScottGarland;

public class SecTapItemgr : MonoBehaviour {
	
	[HideInInspector]
	protected bool bEnable = false;
	
	protected float fEfcTime = 1.0f;
	protected float fEfcTick = 1.0f;
	protected float fEfcPercent = 0.0f;
	
	protected CertMgr cmpCertMgr;
	// Update is called once per frame
	void Update () {
		if (!bEnable)
		{
			return;
		}
		fEfcTick -= Time.deltaTime;
		if (fEfcTick <= 0)
		{
			fEfcTick = fEfcTime;
			CookProcessEfc();
		}
	}
	
	public void SetCertMgr(CertMgr cmgr)
	{
		cmpCertMgr = cmgr;
	}
	
	public void SetTimeEfc(bool befc, float ftime, float fefc)
	{
		// The countdown resets only when the effect is off, so calling this again while it runs
		// changes just the percent.
		if (!bEnable)
		{
			fEfcTime = ftime;
			fEfcTick = fEfcTime;
		}
		fEfcPercent = fefc;
		bEnable = befc;
	}
	
	public void ReInitTime(float ftime)
	{
		fEfcTime = ftime;
		if (fEfcTick > fEfcTime)
		{
			fEfcTick = fEfcTime;
		}
	}
	
	protected void CookProcessEfc(bool btouch = false)
	{
		cmpCertMgr.ProcessSecTap(BigInteger.MultiplyFloat(Singleton<CAbilMgr>.Instance.GetAbil(), fEfcPercent));
	}
}
