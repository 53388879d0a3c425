/*
 * Keeps the chef level-up cost factor as 1 plus the prestige value plus all card values, and
 * refreshes CharMgr's prices after each change.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Chef level-up cost factor; like PPriceMgr, the getter returns the inverse so that bonuses
/// lower the cost.
/// </summary>
public class TPriceMgr : Singleton<TPriceMgr>
{
	protected	float		fAddPrestige	= 0;
	protected	List<float>	fAddCardList;
	protected	float		fTotalPercent	= 1;

	public	CharMgr			cmpCharMgr;

	public TPriceMgr()
	{
		fAddCardList	= new List<float>();
	}

	public void ResetPrestige()
	{
		// Cards stay after the reset.
		fAddPrestige	= 0;
		CalcTotalPercent();
	}

	public void AlterAddPrestige( float fpercent )
	{
		fAddPrestige	= fpercent;
		CalcTotalPercent();
	}

	/// <summary>
	/// Cards stack, and nothing removes them.
	/// </summary>
	public void InsertCardAdd( float fpercent )
	{
		fAddCardList.Add( fpercent );
		CalcTotalPercent();
	}

	public void CalcTotalPercent()
	{
		float fpercent	= 1;
		fpercent += fAddPrestige;
		for( int ii = 0; ii < fAddCardList.Count; ii++ )
			fpercent += fAddCardList[ii];
		fTotalPercent	= fpercent;

		if( cmpCharMgr != null )
			cmpCharMgr.ReInitPrice();
	}

	/// <summary>
	/// Worked example: prestige 0.2 and one card 0.3 give 1.5, so the cost is multiplied by about
	/// 0.667.
	/// </summary>
	public float GetTotalPercent() { return 1f/fTotalPercent; }
}
