/*
 * Sums the seconds of skill duration per slot and asks SkillMgr to refresh each slot whenever the
 * prestige value or a card changes. The prestige value replaces the previous one, cards
 * accumulate, and ResetPrestige clears only the prestige part.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Seconds added to a skill's duration: the prestige value for every skill plus the cards of
/// that skill slot (ARRANGE_SKILL).
/// </summary>
public class SUTimeMgr : Singleton<SUTimeMgr>
{
	protected	int				iAddPrestige	= 0;
	protected	List<int>[]		arIAddCardList;
	protected	int[]			arITotalPoint;

	public	SkillMgr		cmpSkillMgr;

	public SUTimeMgr()
	{
		arITotalPoint	= new int[(int)eSkillList.eSkill_Count];
		arIAddCardList	= new List<int>[arITotalPoint.Length];
		for( int ii = 0; ii < arIAddCardList.Length; ii++ )
			arIAddCardList[ii] = new List<int>();
	}

	public void ResetPrestige()
	{
		iAddPrestige	= 0;
		CalcTotalPoint();
	}

	public void AlterAddPrestige( int ipoint )
	{
		iAddPrestige	= ipoint;
		CalcTotalPoint();
	}

	public void InsertCardAdd( int ipoint, int iarrange )
	{
		arIAddCardList[iarrange].Add( ipoint );
		CalcTotalPoint();
	}

	public void CalcTotalPoint()
	{
		for( int index = 0; index < arITotalPoint.Length; index++ )
		{
			// Worked example: prestige 2 and slot cards 3 and 5 give 10 for that slot, and 2 for
			// the other slots.
			int ipoint	= iAddPrestige;
			for( int ii = 0; ii < arIAddCardList[index].Count; ii++ )
				ipoint += arIAddCardList[index][ii];
			arITotalPoint[index] = ipoint;

			// Every slot is refreshed, even when only one slot's card changed.
			if( cmpSkillMgr != null )
				cmpSkillMgr.ReInitUseTime( index );
		}
	}

	public int GetTotalPoint( int index ) { return arITotalPoint[index]; }
}
