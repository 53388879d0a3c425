/*
 * Counts down the remaining times loaded for type 3. A coroutine tallies elapsed seconds in iTime,
 * and when the app pauses or the component is disabled those seconds are subtracted and the list
 * is saved through ConnectDBMgr.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopReadMgr : MonoBehaviour
{
	protected List<LeftTimeData> leftTimeList;
	protected int iTime;

	[Header("Manager Component")]
	public ConnectDBMgr cmpConnectDBMgr;

	void Awake()
	{
		leftTimeList = cmpConnectDBMgr.GetLeftTimeData( 3);
	}

	void OnEnable()
	{
		StartCoroutine(AutoAddTime());
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus)
			ProcessAtQuit();
		else
			;
	}

	void OnDisable()
	{
		StopAllCoroutines();
		ProcessAtQuit();
	}

	public void DecreaseTime(long totalsec)
	{
		// Values above int.MaxValue are capped so the cast cannot wrap.
		int ival = int.MaxValue; 

		if(totalsec < int.MaxValue)
			ival = (int)totalsec;
		
		for(int i=0; i<leftTimeList.Count; i++)
		{
			if(leftTimeList[i].LeftTime > 0)
			{
				leftTimeList[i].LeftTime -= ival;
				
				if(leftTimeList[i].LeftTime < 0)
					leftTimeList[i].LeftTime = 0;
			}
		}
	}

    public void ProcessAtQuit()
	{
		// Only entries still above zero are reduced, and results clamp at 0, e.g. 100 left minus
		// 130 elapsed gives 0.
		for(int i=0; i<leftTimeList.Count; i++)
		{
			if(leftTimeList[i].LeftTime > 0)
			{
				leftTimeList[i].LeftTime -= iTime;
				
				if(leftTimeList[i].LeftTime < 0)
					leftTimeList[i].LeftTime = 0;
			}
		}

		cmpConnectDBMgr.UpdateLeftTimeData( leftTimeList);

		// Resetting iTime keeps seconds already applied from being subtracted again on the next
		// pause or disable.
		iTime = 0;
	}

	protected IEnumerator AutoAddTime()
	{
		while(true)
		{
			yield return new WaitForSeconds( 1f);
			iTime++;
		}
	}
}
