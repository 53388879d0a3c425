using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Skill cooldown factor per skill slot; like MTimeMgr it is 1 minus the summed reductions
/// (prestige, cards for all skills, cards for the slot), floored at 0.
/// </summary>
public class SRTimeMgr : Singleton<SRTimeMgr>
{
	protected	float			fAddPrestige	= 0;
	protected	List<float>		fAddCardList;
	protected	List<float>[]	arFAddCardList;
	protected	float[]			arFTotalPercent;

	public	SkillMgr		cmpSkillMgr;

	public SRTimeMgr()
	{
		fAddCardList	= new List<float>();
		arFTotalPercent	= new float[(int)eSkillList.eSkill_Count];
		arFAddCardList	= new List<float>[arFTotalPercent.Length];
		for( int ii = 0; ii < arFTotalPercent.Length; ii++ )
		{
			arFTotalPercent[ii] = 1;
			arFAddCardList[ii]	= new List<float>();
		}
	}

	public void ResetPrestige()
	{
		fAddPrestige	= 0;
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

	public void InsertCardItemAdd( float fpercent, int iarrange )
	{
		arFAddCardList[iarrange].Add( fpercent );
		CalcTotalPercent();
	}

	/// <summary>
	/// Example: prestige 0.2 and a slot card 0.1 leave 0.7 of the base cooldown.
	/// </summary>
	public void CalcTotalPercent()
	{
		float fpercent	= fAddPrestige;
		for( int ii = 0; ii < fAddCardList.Count; ii++ )
			fpercent += fAddCardList[ii];
		for( int index = 0; index < arFTotalPercent.Length; index++ )
		{
			float ftmp	= fpercent;
			for( int ii = 0; ii < arFAddCardList[index].Count; ii++ )
				ftmp += arFAddCardList[index][ii];
			ftmp = 1 - ftmp;
			if( ftmp < 0 )
				ftmp = 0;
			arFTotalPercent[index] = ftmp;

			if( cmpSkillMgr != null )
				cmpSkillMgr.ReInitReuseTime( index );
		}
	}

	public float GetTotalPercent( int index ) { return arFTotalPercent[index]; }
}
