using UnityEngine;

/// <summary>
/// Gold multiplier applied on top of every gold reward (dishes, staff income, missions, shop
/// gold, timed bonuses). Only the gold passive (PASSIVE_TYPE.BT_GOLD) feeds it.
/// </summary>
public class TGoldMgr : Singleton<TGoldMgr>
{
	protected	float		fAddChar		= 0;
	protected	float		fTotalPercent	= 1.00001f;

	public	CookMgr			cmpCookMgr;
	public	SkillMgr		cmpSkillMgr;
	public	ShopMgr			cmpShopMgr;
	public	MissionMgr		cmpMissionMgr;
	public	ManageMgr		cmpManageMgr;

	// Replaces the passive's value, so a level-up does not stack.
	public void AlterAddChar( float fpercent )
	{
		fAddChar		= fpercent;
		CalcTotalPercent();
	}

	public void CalcTotalPercent()
	{
		fTotalPercent	= 1f + fAddChar + 0.00001f;

		// Every shown amount that includes this multiplier is refreshed.
		Singleton<CRewardMgr>.Instance.CalcGTap();
		if( cmpCookMgr != null )
			cmpCookMgr.ReInitCookReward();
		if( cmpMissionMgr != null )
			cmpMissionMgr.SetReward();
		if( cmpManageMgr != null )
			cmpManageMgr.ReInitBonus();
		if( cmpSkillMgr != null )
			cmpSkillMgr.ReInitItems();
		// CookMgr.ReInitCookReward refreshes the shop's gold items too.
		if( cmpCookMgr == null && cmpShopMgr != null )
			cmpShopMgr.ReInitGoldItem();
	}

	/// <summary>
	/// Example: a gold passive of 0.5 gives 1.5, so a 1000 gold dish pays 1500.
	/// </summary>
	public float GetTotalPercent() { return fTotalPercent; }
}
