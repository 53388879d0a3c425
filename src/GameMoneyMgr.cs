using UnityEngine;
using ScottGarland;

public class GameMoneyMgr : Singleton<GameMoneyMgr> {
	
	
	/// <summary>
    /// Adds the time bonus without cheat check.
    /// </summary>
    /// <param name="biadd">Biadd.</param>
	public void AddTimeBonus(BigInteger biadd)
	{
		// Unlike AddMoney, this also adds the amount to CurManage, so time bonuses are counted in
		// both totals.
		TCDataMgr.playData.GameMoney += biadd;
		TCDataMgr.playData.CurManage += biadd;
	}
	
	/// <summary>
    /// Adds the money multiplied by the count.
    /// </summary>
    /// <param name="biadd">Biadd.</param>
    /// <param name="icount">Icount.</param>
	public void AddMoneyByCount(BigInteger biadd, int icount)
	{
		//check count
		if (icount.Equals(0)) {
			// A count of zero credits nothing, a count of one credits biadd as given, and any
			// other count credits biadd times icount, so 50 with a count of 3 adds 150.
			biadd = 0;
		} else if (icount.Equals(1)) {
			//keep it	
		} else {
			biadd *= icount;
		}
		
		//update player data
		TCDataMgr.playData.GameMoney += biadd;
	}

	/// <summary>
    /// Adds the money.
    /// </summary>
    /// <param name="biAdd">Biadd.</param>
	public void AddMoney(BigInteger biAdd)
	{
		TCDataMgr.playData.GameMoney += biAdd;
	}
	
    /// <summary>
    /// Subs the money.
    /// </summary>
    /// <param name="biSub">Bisub.</param>
	public void SubMoney(BigInteger biSub)
	{
		// Asking for at least the whole balance empties it. With 50 held and 80 asked, UseMoney
		// grows by 50 and GameMoney ends at 0, so the balance never goes negative.
		if (biSub >= TCDataMgr.playData.GameMoney){
			TCDataMgr.playData.UseMoney += TCDataMgr.playData.GameMoney;
			TCDataMgr.playData.GameMoney -= TCDataMgr.playData.GameMoney;
		} else {
			TCDataMgr.playData.UseMoney += biSub;
			TCDataMgr.playData.GameMoney -= biSub;
		}
	}
	
	/// <summary>
    /// Adds the diamond.
    /// </summary>
    /// <param name="iadd">Iadd.</param>
	public void AddDiamond(ulong iadd)
	{
		// Saturates instead of wrapping. An add equal to or above the remaining headroom pins
		// GameDiamond at ulong.MaxValue.
		if (iadd < (ulong.MaxValue-TCDataMgr.playData.GameDiamond))
		{
			TCDataMgr.playData.GameDiamond += iadd;
			return;
		} else {
			TCDataMgr.playData.GameDiamond = ulong.MaxValue;
			return;
		}
	}
	
	/// <summary>
    /// Subs the diamond.
    /// </summary>
    /// <param name="isub">Isub.</param>
	public void SubDiamond(ulong isub)
	{
		if (isub >= TCDataMgr.playData.GameDiamond){
			
			// UseDiamond saturates the same way, and GameDiamond still drops to zero either way.
			if (TCDataMgr.playData.GameDiamond < (ulong.MaxValue-TCDataMgr.playData.UseDiamond))
			{
				TCDataMgr.playData.UseDiamond += TCDataMgr.playData.GameDiamond;
			} else {
				TCDataMgr.playData.UseDiamond = ulong.MaxValue;
			}
			TCDataMgr.playData.GameDiamond -= TCDataMgr.playData.GameDiamond;
			
		} else {
			
			if (isub < (ulong.MaxValue-TCDataMgr.playData.UseDiamond))
			{
				TCDataMgr.playData.UseDiamond += isub;
			} else {
				TCDataMgr.playData.UseDiamond = ulong.MaxValue;
			}
			TCDataMgr.playData.GameDiamond -= isub;
			
		}
	}
	/// <summary>
    /// Adds the prestige.
    /// </summary>
    /// <param name="biadd">Biadd.</param>
	public void AddPrestige(BigInteger biadd)
	{
		TCDataMgr.playData.GamePrestige += biadd;
		// The card check runs after the add so it sees the new prestige total.
		Singleton<TCDataMgr>.Instance.CheckCard(E_CARDCOND.PRESTUGIO);
	}
	
	/// <summary>
    /// Subs the prestige.
    /// </summary>
    /// <param name="bisub">Bisub.</param>
	public void SubPrestige(BigInteger bisub)
	{
		if (bisub >= TCDataMgr.playData.GamePrestige){
			TCDataMgr.playData.UsePrestige += TCDataMgr.playData.GamePrestige;
			TCDataMgr.playData.GamePrestige -= TCDataMgr.playData.GamePrestige;
		} else {
			TCDataMgr.playData.UsePrestige += bisub;
			TCDataMgr.playData.GamePrestige -= bisub;
		}
	}
}
