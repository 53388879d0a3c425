/*
 * Counts down a repeating bonus timer for one management item and shows its progress on a
 * ManageItem. Each time it reaches zero, it asks ManageMgr for the bonus at its index and starts
 * over. SetTime must be called before the timer runs.
 */
using UnityEngine;
using ScottGarland;

public class ManagementItemgr : MonoBehaviour
{	
	[HideInInspector]
	public int index;
	
	protected bool bBonus = false;
	protected float fBonusTime;
	protected float fBonusTick;
	protected int iDecTime;
	
	[HideInInspector]
	public ManageMgr cmpManageMgr = null;
	[HideInInspector]
	public ManageItem msItem = null;
	
	void Update()
	{
		if (bBonus)
		{
			fBonusTick -= Time.deltaTime;
			if (!((int)fBonusTick).Equals(iDecTime))
			{
				// Rounds up to whole seconds: 2.3 s remaining shows as 3.
				iDecTime = (int)(fBonusTick+0.99f);
				msItem.SetTimeLabel(iDecTime);
			}
			msItem.SetTime(fBonusTick/fBonusTime);
			if (fBonusTick <= 0)
			{
				// Restarts from the full interval, so any time overshot past zero is dropped.
				fBonusTick = fBonusTime;
				cmpManageMgr.GetTimeBonus(index);
			}
		}
	}
	
	public float GetRemainTime()
	{
		return fBonusTick;
	}
	
	public void SetTime(bool bonus, float ftime)
	{
		bBonus = bonus;
		fBonusTime = ftime;
		iDecTime = (int)(ftime+0.00001f);
		fBonusTick = fBonusTime;
		if (bBonus)
		{
			msItem.SetTime(1.0f);
			msItem.SetTimeLabel((int)(ftime+0.00001f));
		}else {
			msItem.SetTime(0);
		}
	}
	
	public void SetRemainTime(float fremain)
	{
		fBonusTick = fremain;
		// Remaining time is clamped to the interval, so the bar ratio never goes above 1.
		if (fBonusTick > fBonusTime)
		{
			fBonusTick = fBonusTime;
		}
		iDecTime = (int)(fBonusTick+0.99f);
		if (bBonus)
		{
			msItem.SetTimeLabel(iDecTime);
			msItem.SetTime(fBonusTick/fBonusTime);
		}
	}
	
	public void ReInitTime(float ftime)
	{
		fBonusTime = ftime;
		if (fBonusTick > fBonusTime)
		{
			fBonusTick = fBonusTime;
		}
		iDecTime = (int)(fBonusTick+0.99f);
		if (bBonus)
		{
			msItem.SetTimeLabel(iDecTime);
			msItem.SetTime(fBonusTick/fBonusTime);
		}
	}
}
