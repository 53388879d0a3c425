using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Skill level-up cost factor from the passive, prestige and cards; the getter returns the
/// inverse, like MPriceMgr and PPriceMgr.
/// </summary>
public class SPriceMgr : Singleton<SPriceMgr>
{
	protected	float		fAddChef		= 0;
	protected	float		fAddPrestige	= 0;
	protected	List<float>	fAddCardList;
	protected	float		fTotalPercent	= 1;

	public	SkillMgr		cmpSkillMgr;

	public SPriceMgr()
	{
		fAddCardList	= new List<float>();
	}

	public void ResetPrestige()
	{
		fAddPrestige	= 0;
		CalcTotalPercent();
	}

	// Passive (PASSIVE_TYPE.BT_MANAGE_PRICE); replaces, does not stack.
	public void AlterAddChef( float fpercent )
	{
		fAddChef		= fpercent;
		CalcTotalPercent();
	}

	public void AlterAddPrestige( float fpercent )
	{
		fAddPrestige	= fpercent;
		CalcTotalPercent();
	}

	public void InsertCardAdd( float fpercent )
	{
		fAddCardList.Add( fpercent );
		CalcTotalPercent();
	}

	public void CalcTotalPercent()
	{
		float fpercent	= 1;
		fpercent += fAddChef;
		fpercent += fAddPrestige;
		for( int ii = 0; ii < fAddCardList.Count; ii++ )
			fpercent += fAddCardList[ii];
		fTotalPercent	= fpercent;

		if( cmpSkillMgr != null )
			cmpSkillMgr.ReInitPrice();
	}

	public float GetTotalPercent() { return 1f/fTotalPercent; }
}
