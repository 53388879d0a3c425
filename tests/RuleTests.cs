using Xunit;

// Rules of the bonus managers that the cooking loop rests on.
public class RuleTests
{
	[Fact]
	public void CritRateTakesTheHeadTimedEntryThenTheNextAndKeepsCards()
	{
		CCRateMgr mgr = new CCRateMgr();
		mgr.StartPointAdd(5, 20);
		mgr.StartPointAdd(5, 40);
		mgr.InsertCardAdd(5);
		Assert.Equal(CCRateMgr.iRateBase + 20 + 5, mgr.GetTotalPoint());
		mgr.ProcessTime(6f);
		Assert.Equal(CCRateMgr.iRateBase + 40 + 5, mgr.GetTotalPoint());
		mgr.ProcessTime(4.5f);
		Assert.Equal(CCRateMgr.iRateBase + 5, mgr.GetTotalPoint());
		Assert.False(mgr.GetIncNow());
	}
}
