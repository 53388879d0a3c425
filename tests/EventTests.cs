using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The contest, the drink surprise, the pet and the fairy, run from the start.
public class EventTests
{
	// a first run through the prologue's skip to the game screen
	static GameSession NewGame()
	{
		GameSession game = new GameSession();
		game.Run("wait 3", "press PrologueMgr.BtnSkipPressed", "wait 3");
		return game;
	}

	static bool On(GameSession game, string sPath)
	{
		return (bool)game.Get(sPath + ".activeSelf");
	}

	// (the kitchen's bonus dishes add 10 now and then: compare over a few frames or in ContestScene)
	static ulong Dia(GameSession game)
	{
		return (ulong)game.Get("TCDataMgr.playData.GameDiamond");
	}

	static decimal Num(GameSession game, string sPath)
	{
		return decimal.Parse(game.Get(sPath).ToString());
	}

	// the player's contest taps (the play area's touch, which has no collider to hit here)
	static void Taps(GameSession game, int n)
	{
		game.Run(Enumerable.Repeat("press GetTouchContest.StartTouchEventSingle true", n).ToArray());
	}

	// ContestScene's way back to GameScene after a stop button
	static string Back(GameSession game, string sButton)
	{
		return game.Run("press ContestMgr." + sButton, "wait 6", "scene");
	}

	[Fact]
	public void ContestEntryShowsTheRoundRewardsLeadsToTheInvitationItemAndSavesBeforeTheContest()
	{
		using (GameSession game = NewGame())
		{
			Assert.Equal("Round 1 (cleared: 0)", game.Label("lblCurRound"));
			Assert.Equal("30", game.Label("ContestStartMgr/diaConRewItem/lblCount"));	// round 1's diamonds
			Assert.True(On(game, "ContestStartMgr.goBtnInvitation"));
			game.Run("press ContestStartMgr.BtnInvUpPressed");
			Assert.Equal(5, (int)game.Get("UIGame.iCurPanel"));	// the shop, on its tab 2
			Assert.Contains("arTblShop2/ShopItem(Clone)/lblName = Extra Invitation", game.Run("show ShopMgr/arTblShop"));
			game.Run("press GetTouch.GetUITouchEvent", "press GetTouch.GetUITouchEvent");
			Assert.Contains("ContestScene", game.Run("press ContestStartMgr.BtnContestPressed", "wait 3", "scene"));
			Assert.Equal(game.Get("TCDataMgr.playData.TapCount").ToString(), game.Db("SELECT TapCount FROM PlayData"));
			Assert.True(On(game, "ContestMgr.goPopupContestHelp"));	// the first visit's rules
		}
	}

	[Fact]
	public void ContestWinGivesFirstClearRewardsThenTheNextRoundAndLaterTheRepeatReward()
	{
		using (GameSession game = NewGame())
		{
			game.Run("press ContestStartMgr.BtnContestPressed", "wait 3", "press ContestMgr.BtnContHelpOKPressed", "wait 5");
			ulong iDia = Dia(game);
			Assert.NotEqual("6,000", game.Label("lblEnemyCHp"));	// the rival cooks on its own
			Taps(game, 70);	// 100 a tap on the player's 6,000
			Assert.Equal("0 / 6,000", game.Label("lblPlayerCHp"));
			game.Run("wait 3");
			Assert.Equal("Round 1 won!", game.Label("lblPpConRewRoundTitle"));
			Assert.Equal(iDia + 30, Dia(game));
			Assert.Equal(2L, game.Db("SELECT IHave FROM CustomPData WHERE MGroup = 0 AND MNum = 3"));	// the hair
			Assert.Equal(1L, game.Db("SELECT BClear FROM ContestData WHERE ID = 1"));
			Assert.Equal("1", game.Db("SELECT ContestClearCnt FROM SubData"));
			game.Run("press ContestMgr.BtnConRewNextPressed", "wait 5");
			Assert.Equal("Round 2", game.Label("lblRound"));
			game.Run("back", "wait 2");	// the back key asks to leave
			Assert.True(On(game, "ContestMgr.goPopupQuitConfirm"));
			Assert.Contains("GameScene", Back(game, "BtnQuitConfirmYesPressed"));
			Assert.Equal("Round 2 (cleared: 1)", game.Label("lblCurRound"));
			Assert.Equal("50", game.Label("ContestStartMgr/diaConRewItem/lblCount"));	// round 2's diamonds
			Assert.True(Dia(game) >= iDia + 30);
			// a cleared round pays prestige
			game.Run("press ContestStartMgr.BtnContestPressed", "wait 8");
			iDia = Dia(game);
			Assert.Equal("Repeat reward", game.Label("lblRoundReward"));
			Assert.Equal("100", game.Label("arConRewItem0/lblCount"));
			decimal iPrs = Num(game, "TCDataMgr.playData.GamePrestige");
			Taps(game, 70);
			game.Run("wait 3");
			Assert.True(Num(game, "TCDataMgr.playData.GamePrestige") >= iPrs + 100);
			Assert.Equal(iDia, Dia(game));
			Assert.Contains("GameScene", Back(game, "BtnConRewStopPressed"));
			Assert.Equal("2", game.Db("SELECT ContestClearCnt FROM SubData"));
		}
	}

	[Fact]
	public void ContestLossGivesNothingAndWithoutInvitationsNoRoundStarts()
	{
		using (GameSession game = NewGame())
		{
			game.Run("press ContestStartMgr.BtnContestPressed", "wait 3", "press ContestMgr.BtnContHelpOKPressed", "wait 5", "back", "wait 2", "back", "wait 2");
			ulong iDia = Dia(game);
			Assert.False(On(game, "ContestMgr.goPopupQuitConfirm"));	// back again: no
			game.Run("wait 65");	// no taps: the rival finishes first
			Assert.Equal("Round 1 lost", game.Label("lblPpConFinRoundTitle"));
			Assert.Equal(iDia, Dia(game));
			Assert.Contains("GameScene", Back(game, "BtnConFinStopPressed"));
			Assert.Equal("Round 1 (cleared: 0)", game.Label("lblCurRound"));
			for (int i = 0; i < 2; i++)
				game.Run("press ContestStartMgr.BtnContestPressed", "wait 3", "press ContestMgr.BtnQuitConfirmYesPressed", "wait 6");
			Assert.Equal("0 / 3", game.Label("lblInvitation"));
			Assert.False(On(game, "ContestStartMgr.goBtnInvitation"));
			Assert.True(On(game, "ContestStartMgr.goBtnInvitationFake"));
			game.Run("press ContestStartMgr.BtnContestPressed", "wait 5");
			Assert.True(On(game, "ContestMgr.goPopupQuitConfirm"));
			Assert.Equal("6,000", game.Label("lblEnemyCHp"));
		}
	}

	// Takes drink 0 of the drink event (opened unless its offers are shown) through a tier's button
	// (Free, Ads or Dia) and checks that it does what that tier offered: the boost for its
	// seconds, or the gold at once.
	static void TakeDrink(GameSession game, string sTier)
	{
		if (!On(game, "UIGame.goPanelSurprise"))
			game.Run("press DrinkMgr.BtnEventPressed", "press UIGame.BtnDrinkPressed 0");
		string sOffer = game.Label("lblSurprise" + sTier);
		int iType = (int)game.Get("UIGame.iSurpriseType");
		decimal iGold = Num(game, "TCDataMgr.playData.GameMoney");
		game.Run("press UIGame.BtnSurprise" + sTier + "Pressed");
		if (sTier != "Free")
		{
			game.Run("wait 1");
			Assert.Equal(sOffer, game.Label("lblAdsRew"));
			game.Run("press UIGame.BtnAdsRewPressed");
		}
		if (iType == DRINK_GOLD)
		{
			decimal iOffer = decimal.Parse(sOffer.TrimEnd('M'), NumberStyles.Number, CultureInfo.InvariantCulture) * (sOffer.EndsWith("M") ? 1000000 : 1);	// "31,650", "1.86M"
			Assert.True(Num(game, "TCDataMgr.playData.GameMoney") - iGold >= iOffer);
			return;
		}
		int[] arNum = Regex.Matches(sOffer, @"\d+").Select(m => int.Parse(m.Value)).ToArray();
		string[] arBoost = { "CAbilMgr.Instance.fMultiplePercent", "ATapMgr.sAutoTapQList[0].iAutoTapCount", "CCRateMgr.Instance.iTotalPoint" };
		Assert.Equal(arNum[0] + (iType == 2 ? 10 : 0), Num(game, arBoost[iType]));	// critical rate: on the base 10
		Assert.Equal(arNum[1].ToString(), game.Label("arLblDrinkTime" + iType));
	}

	const int DRINK_GOLD = 3;

	[Fact]
	public void DrinkFreeTierGivesItsEffectAndTheEventComesBackAfter300Seconds()
	{
		using (GameSession game = NewGame())
		{
			Assert.True((bool)game.Get("DrinkMgr.btnEvent.isEnabled"));
			TakeDrink(game, "Free");
			Assert.Equal(1m, Num(game, "TCDataMgr.playData.DrinkCount"));
			Assert.Equal("05:00", game.Label("lblEventTime"));
			game.Run("wait 299");
			Assert.False((bool)game.Get("DrinkMgr.btnEvent.isEnabled"));
			game.Run("wait 5");	// its 1 s ticks end on frames
			Assert.True((bool)game.Get("DrinkMgr.btnEvent.isEnabled"));
			// closed with no drink: only the timer starts again
			game.Run("press DrinkMgr.BtnEventPressed", "press UIGame.BtnDrinkClosePressed");
			Assert.Equal(1m, Num(game, "TCDataMgr.playData.DrinkCount"));
			Assert.False((bool)game.Get("DrinkMgr.btnEvent.isEnabled"));
		}
	}

	[Fact]
	public void DrinkAdTierAndDiamondTierGiveTheirEffectsOnlyWithTheDiamonds()
	{
		using (GameSession game = NewGame())
		{
			game.Run("press DrinkMgr.BtnEventPressed", "press UIGame.BtnDrinkPressed 0", "press UIGame.BtnSurpriseDiaPressed");
			Assert.True(On(game, "UIGame.goPanelDiaBuy"));	// short of 100 diamonds
			Assert.True(On(game, "UIGame.goPanelSurprise"));
			Assert.Equal(0m, Num(game, "TCDataMgr.playData.UseDiamond"));
			TakeDrink(game, "Ads");
			// with the pet pack's diamonds, at the next event (the time away counts)
			BuyPetPack(game);
			game.Run("pause", "clock 0.2", "resume");
			TakeDrink(game, "Dia");
			Assert.Equal(100m, Num(game, "TCDataMgr.playData.UseDiamond"));
			Assert.Equal(2m, Num(game, "TCDataMgr.playData.DrinkCount"));
		}
	}

	// The pet pack bought through the shop: the store marks it paid (the test's own call), then
	// the shop's buy button and the purchase confirm
	static void BuyPetPack(GameSession game)
	{
		game.Call("UnityEngine.Purchasing.StandardPurchasingModule", "MarkBoughtForTest", "tapdish.beenpack");
		game.Run("press ShopMgr.BtnBuyShopPressed 0 1", "press UIGame.BtnConfirmYesPressed", "wait 1");
	}

	[Fact]
	public void PetComesWithItsPackAndPays100DiamondsOnlyAfterItsTimer()
	{
		using (GameSession game = NewGame())
		{
			Assert.False(On(game, "PetMgr.goPetBeen"));
			BuyPetPack(game);
			Assert.True(On(game, "PetMgr.goPetBeen"));
			ulong iDia = Dia(game);
			game.Run("press PetMgr.TalkBeenPressed");	// too early: nothing
			Assert.Equal(iDia, Dia(game));
			game.Run("pause", "clock 4", "resume", "wait 1");	// past its 3 hours
			Assert.True(On(game, "PetMgr.goTalkBeen"));
			iDia = Dia(game);
			game.Run("press PetMgr.TalkBeenPressed");
			Assert.Equal(iDia + 100, Dia(game));
			Assert.False(On(game, "PetMgr.goTalkBeen"));
			Assert.True((int)game.Get("PetMgr.ltPetBeen.LeftTime") > 10000);	// the next 3 hours
		}
	}

	// runs until the fairy flies: on a new day within a minute of the start or of a tap that missed it
	static void WaitFairy(GameSession game)
	{
		for (int i = 0; i < 70 && !(bool)game.Get("FairyMgr.bMoveNow"); i++)
			game.Run("wait 1");
		Assert.True((bool)game.Get("FairyMgr.bMoveNow"));
	}

	static string FairyAt(GameSession game)
	{
		return game.Get("FairyMgr.trfFairy.position").ToString();
	}

	[Fact]
	public void FairyTapOffersOneToThreeDiamondsAndRefusingGivesNothing()
	{
		using (GameSession game = NewGame())
		{
			string sHidden = FairyAt(game);
			WaitFairy(game);
			string sAt = FairyAt(game);
			game.Run("wait 1");
			Assert.NotEqual(sAt, FairyAt(game));	// flying its course
			Assert.NotEqual(sHidden, FairyAt(game));
			game.Run("press FairyMgr.OnTouchFairy");
			string sRew = game.Label("lblFairyRew");
			Assert.Contains(sRew, new[] { "1", "2", "3" });
			Assert.Equal(sHidden, FairyAt(game));
			game.Run("press UIGame.BtnFairyGetPressed");
			ulong iDia = Dia(game);
			game.Run("press UIGame.BtnFairyROKPressed");
			Assert.Equal(iDia + ulong.Parse(sRew), Dia(game));
			game.Run("press FairyMgr.OnTouchFairy");	// no fairy there: no panel
			Assert.False(On(game, "UIGame.goPanelFairy"));
			WaitFairy(game);
			iDia = Dia(game);
			game.Run("press FairyMgr.OnTouchFairy", "press UIGame.BtnFairyNoPressed");
			Assert.False(On(game, "UIGame.goPanelFairy"));
			Assert.Equal(iDia, Dia(game));
		}
	}

	[Fact]
	public void FairyAfterAnAdPaysMore()
	{
		using (GameSession game = NewGame())
		{
			WaitFairy(game);
			game.Run("press FairyMgr.OnTouchFairy");
			string sRew = game.Label("lblFairyRewAds");
			Assert.Contains(sRew, new[] { "30", "50", "70" });
			game.Run("press UIGame.BtnFairyAdsPressed", "wait 1");
			Assert.Equal(sRew, game.Label("lblFairyRewR"));
			ulong iDia = Dia(game);
			game.Run("press UIGame.BtnFairyROKPressed");
			Assert.Equal(iDia + ulong.Parse(sRew), Dia(game));
		}
	}
}
