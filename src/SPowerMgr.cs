using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Card bonuses added to a skill's effect, per skill slot (ARRANGE_SKILL). Whole-number slots
/// (cook damage, auto taps) receive raw values, the others value/1000.
/// </summary>
public class SPowerMgr : Singleton<SPowerMgr>
{
	protected	List<float>[]	arFAddCardList;
	protected	float[]			arFTotalPercent;

	public	SkillMgr		cmpSkillMgr;

	public SPowerMgr()
	{
		arFTotalPercent	= new float[(int)eSkillList.eSkill_Count];
		arFAddCardList	= new List<float>[arFTotalPercent.Length];
		for( int ii = 0; ii < arFAddCardList.Length; ii++ )
			arFAddCardList[ii] = new List<float>();
	}

	public void InsertCardAdd( float fvalue, int iarrange )
	{
		arFAddCardList[iarrange].Add( fvalue );
		CalcTotalItemPercent( iarrange );
	}

	public void CalcTotalItemPercent( int index )
	{
		float fpercent	= 0;
		for( int ii = 0; ii < arFAddCardList[index].Count; ii++ )
			fpercent += arFAddCardList[index][ii];
		arFTotalPercent[index] = fpercent;

		if( cmpSkillMgr != null )
			cmpSkillMgr.ReInitPower( index );
	}

	// The amount added to the skill's base effect; 0 without cards.
	public float GetTotalPercent( int index ) { return arFTotalPercent[index]; }
}
