/*
 * Exercises single game rules directly: timed crit-rate entries, the gold bonus's effect on the
 * dish reward in a running session, the network clock from a stub time server, text lookup per
 * language, and the bonus-dish chance at its extremes.
 */
using System;
using System.Collections;
using UnityEngine;
using Xunit;

// Rules the jobs rest on: bonus managers, the network clock, the text table, the bonus-dish chance.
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
		// Six seconds end the head entry's 5 s, so the next one's 40 applies; the card's 5 stays.
		mgr.ProcessTime(6f);
		Assert.Equal(CCRateMgr.iRateBase + 40 + 5, mgr.GetTotalPoint());
		// Another 4.5 s (10.5 in all) outlasts the second entry's 5 s, which began after the
		// first.
		mgr.ProcessTime(4.5f);
		Assert.Equal(CCRateMgr.iRateBase + 5, mgr.GetTotalPoint());
		Assert.False(mgr.GetIncNow());
	}

	[Fact]
	public void GoldBonusMultipliesTheDishRewardAndALaterValueReplacesIt()
	{
		using (GameSession game = new GameSession())
		{
			game.Run("wait 8", "press PrologueMgr.BtnSkipPressed", "wait 8");
			long lBase = long.Parse(game.Get("CookMgr.biCookReward").ToString());
			game.Invoke("TGoldMgr.Instance.AlterAddChar", 0.5f);
			// A value of 0.5 makes the reward 1.5 times the base; the next value of 1 gives twice
			// the base, not 2.5 times, so it replaces the first.
			Assert.Equal(lBase * 3 / 2, long.Parse(game.Get("CookMgr.biCookReward").ToString()));
			game.Invoke("TGoldMgr.Instance.AlterAddChar", 1f);
			Assert.Equal(lBase * 2, long.Parse(game.Get("CookMgr.biCookReward").ToString()));
		}
	}

	/// <summary>
	/// Runs a coroutine to its end at once, without waiting on anything it yields.
	/// </summary>
	static void Drain(IEnumerator routine)
	{
		while (routine.MoveNext())
			;
	}

	[Fact]
	public void NetworkTimeIsTheServersDateAndMissingWithoutAServer()
	{
		string sUrl = TimeServer.TimeServerStub.Start();
		Environment.SetEnvironmentVariable("TIME_SERVER_URL", null);
		Drain(TimeUtils.RecvDateTime());
		Assert.False(TimeUtils.IsNetworkTime());

		TimeServer.TimeServerStub.AddHours(5);
		Environment.SetEnvironmentVariable("TIME_SERVER_URL", sUrl);
		Drain(TimeUtils.RecvDateTime());
		Assert.True(TimeUtils.IsNetworkTime());
		// The stub is 5 hours ahead; the range allows for run time.
		Assert.InRange((TimeUtils.NowInstant() - DateTime.Now).TotalHours, 4.9, 5.1);
	}

	[Fact]
	public void TextFollowsTheLanguageAndFallsBackToEnglish()
	{
		string sEnglish = LocalizationText.GetText("msg_loading");
		LocalizationText.SetLanguage("KO");
		Assert.NotEqual(sEnglish, LocalizationText.GetText("msg_loading"));
		LocalizationText.SetLanguage("ES");
		Assert.Equal(sEnglish, LocalizationText.GetText("msg_loading"));
		Assert.Equal("no_such_key", LocalizationText.GetText("no_such_key"));
		// The language is shared state, so it is set back for later tests.
		LocalizationText.SetLanguage("EN");
	}

	[Fact]
	public void BonusDishChanceIsThePercentRate()
	{
		BonusCookMgr mgr = new GameObject("BonusCookMgr").AddComponent<BonusCookMgr>();
		// The rate is a percent: 0 never gives a bonus, 100 always does.
		mgr.iBonusRate = 0;
		Assert.False(mgr.GetIsBonus());
		mgr.iBonusRate = 100;
		Assert.True(mgr.GetIsBonus());
	}
}
