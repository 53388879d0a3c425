/*
 * Drives the menus of one save played past the prologue, each test on its own copy from
 * GameSession.Played and optionally changed by SQL first. Commands press buttons, wait, and pause
 * to save. The tests then check the game's fields, labels and the saved database. Small helpers
 * read rubies (GameDiamond), gold, cook level and whether an object is active. CookTo and Ads
 * raise the cook level and the rubies the way a player would: by tapping, levelling the chef and
 * watching ads. Later purchases in a test depend on those rubies.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Xunit;

// The menus run from the start: shop, kitchen, costumes, cards, research, missions and achievements.
public class MenuTests
{
	// A restart of one game played past the prologue, on the game screen; sSql first changes its save
	static GameSession Start(string sSql = null) => GameSession.Played(sSql);

	/// <summary>
	/// GameDiamond is a boxed ulong, so it is unboxed as ulong.
	/// </summary>
	static ulong Dia(GameSession game) => (ulong)game.Get("TCDataMgr.playData.GameDiamond");

	/// <summary>
	/// Gold is parsed from its text into a BigInteger, so comparisons such as Money &gt; biMoney
	/// hold for any amount and whatever numeric type stores it.
	/// </summary>
	static System.Numerics.BigInteger Money(GameSession game) => System.Numerics.BigInteger.Parse(game.Get("TCDataMgr.playData.GameMoney").ToString());

	static int Level(GameSession game) => (int)game.Get("TCDataMgr.playData.CookLevel");

	/// <summary>
	/// True when the GameObject at the path is itself active, read from activeSelf.
	/// </summary>
	static bool Shown(GameSession game, string sPath) => (bool)game.Get(sPath + ".activeSelf");

	/// <summary>
	/// Builds n copies of the UI tap command to pass as Run's params array.
	/// </summary>
	static string[] Taps(int n) => Enumerable.Repeat("press GetTouch.GetUITouchEvent", n).ToArray();

	// taps dishes up to a cook level, spending the gold on chef levels
	static void CookTo(GameSession game, int iLevel)
	{
		// Each pass runs twenty taps and one chef level-up, then checks CookLevel again, so the
		// level can overshoot iLevel when one pass brings several levels.
		while (Level(game) < iLevel)
			game.Run(Taps(20).Append("press CharMgr.BtnLevelUpPressed").ToArray());
	}

	// n free-diamond ads (the shop's row unless another button is given), each watched on a later
	// frame and rewarded; its cooldown passes while the game is paused
	static void Ads(GameSession game, int n, string sButton = null)
	{
		// With no button given, it opens menu 5 (the shop) on tab 1 and uses that tab's row 0 as
		// the ad button.
		if (sButton == null)
		{
			game.Run("press UIGame.BtnMenuOpenPressed 5", "press ShopTabItem#1.ChangeToggleItem true");
			sButton = "ShopItem#0.BtnBuyShopPressed";
		}
		for (int i = 0; i < n; i++)
		{
			// Every ad must find the cooldown at 0. The pause, clock and resume of the previous
			// pass move the clock on while the game is paused, past the roughly 300 s cooldown the
			// first shop test reads.
			Assert.Equal(0, (int)game.Get("ShopMgr.leftTimeList[0].LeftTime"));	// the ad button is back
			// The half-second wait lets the reward panel open on a later frame before its claim
			// button is pressed.
			game.Run("press " + sButton, "wait 0.5", "press UIGame.BtnAdsRewPressed", "pause", "clock 0.09", "resume");
		}
	}

	// the shop's rows on tab t (0 packages, 1 rubies, 2 items)
	static void ShopTab(GameSession game, int t)
	{
		// Opens menu 5 every time, so it works whether or not the shop is already open.
		game.Run("press UIGame.BtnMenuOpenPressed 5", "press ShopTabItem#" + t + ".ChangeToggleItem true");
	}

	#region Shop
	/// <summary>
	/// Covers the ruby-tab ad (10 rubies and a cooldown), Quick Finish on the items tab, a store
	/// purchase answered unpaid, and the pet pack's info text.
	/// </summary>
	[Fact]
	public void ShopAdsRewardAndCoolDownDiamondsBuyAndTheStoreAnswersUnpaid()
	{
		using GameSession game = Start();
		ShopTab(game, 1);
		game.Run("press ShopItem#0.BtnBuyShopPressed", "wait 1");
		Assert.Equal("10", game.Label("lblAdsRew"));
		ulong d = Dia(game);
		game.Run("press UIGame.BtnAdsRewPressed");
		Assert.Equal(d + 10, Dia(game));
		int iLeft = (int)game.Get("ShopMgr.leftTimeList[0].LeftTime");
		// The cooldown starts at 300 s and may already have lost a few frames. After wait 3 it
		// must have dropped by 2 to 4 s, which allows for frame timing.
		Assert.InRange(iLeft, 295, 300);
		game.Run("wait 3");
		Assert.InRange((int)game.Get("ShopMgr.leftTimeList[0].LeftTime"), iLeft - 4, iLeft - 2);

		// Quick Finish (5 rubies) finishes the dish: the next level
		ShopTab(game, 2);
		int iLevel = Level(game);
		// The dish Quick Finish completes can be a bonus dish worth 10 rubies, so the base is
		// raised by 10 when BonusCook is set. For example, 12 rubies with a bonus gives d = 22,
		// and 17 is then expected after the 5-ruby cost.
		d = Dia(game) + ((bool)game.Get("TCDataMgr.playData.BonusCook") ? 10ul : 0ul);
		game.Run("press ShopItem#9.BtnBuyShopPressed");
		Assert.Equal(d - 5, Dia(game));
		Assert.Equal(iLevel + 1, Level(game));

		// the store: the confirm, then the stand-in's unpaid answer, and nothing given
		ShopTab(game, 1);
		game.Run("press ShopItem#1.BtnBuyShopPressed");
		Assert.Equal("Buy Ruby Pouch for $0.99?", game.Label("lblConfirm"));
		d = Dia(game);
		game.Run("press UIGame.BtnConfirmYesPressed", "wait 1");
		Assert.Equal("The purchase failed.", game.Label("lblMessage"));
		Assert.Equal(d, Dia(game));
		// The unpaid answer leaves both the rubies and the row's BuyCount untouched.
		Assert.Equal(0, (int)game.Get("TCDataMgr.Instance.shopDataWList[1][1].BuyCount"));
		// the pet pack's info button
		ShopTab(game, 0);
		// The failure message is closed first so the info button's message is the one read.
		game.Run("press UIGame.BtnPopupClosePressed", "press ShopItem#1.BtnInfoPressed");
		Assert.Equal("A pet that brings you 100 rubies every 3 hours.", game.Label("lblMessage"));
	}

	/// <summary>
	/// Buys four item rows costing 20, 30, 80 and 50 rubies, then checks the gold, the booster
	/// timers and the cash box level.
	/// </summary>
	[Fact]
	public void ShopDiamondItemsGiveGoldBoostersPackagesAndTheCashBoxLevel()
	{
		using GameSession game = Start();
		// Eighteen ads at 10 rubies each give 180, exactly the total the four purchases cost.
		Ads(game, 18);
		ShopTab(game, 2);
		ulong d = Dia(game);
		System.Numerics.BigInteger biMoney = Money(game);
		game.Run("press ShopItem#0.BtnBuyShopPressed", "press ShopItem#2.BtnBuyShopPressed", "press ShopItem#7.BtnBuyShopPressed", "press ShopItem#8.BtnBuyShopPressed");
		Assert.Equal(d - 20 - 30 - 80 - 50, Dia(game));
		Assert.True(Money(game) > biMoney);
		// the tap booster (600 s) and the pack (1800 s each of tap, staff and sale)
		Assert.InRange((int)game.Get("UseTimeMgr.boostLeftTimeList[0].LeftTime"), 2395, 2400);
		Assert.InRange((int)game.Get("UseTimeMgr.boostLeftTimeList[1].LeftTime"), 1795, 1800);
		Assert.InRange((int)game.Get("UseTimeMgr.boostLeftTimeList[2].LeftTime"), 1795, 1800);
		// One of the bought rows raises shopUpgradeDataList[0] to level 2.
		Assert.Equal(2, (int)game.Get("TCDataMgr.Instance.shopUpgradeDataList[0].Level"));
	}

	/// <summary>
	/// Checks the refusals on the items tab. Row 2 (30 rubies) opens the ruby panel when the fresh
	/// save holds fewer than 30. Row 11 refuses with no prestige spent. Row 10 refuses with no
	/// skill cooling and opens no ad panel.
	/// </summary>
	[Fact]
	public void ShopRefusesWithoutRubiesSpentPrestigeOrACoolingSkillAndResetsSkillsAfterAnAd()
	{
		using GameSession game = Start();
		ShopTab(game, 2);
		ulong d = Dia(game);
		Assert.True(d < 30);
		game.Run("press ShopItem#2.BtnBuyShopPressed");
		Assert.True(Shown(game, "UIGame.goPanelDiaBuy"));
		Assert.Equal(d, Dia(game));
		// Nothing was bought, so booster 0 still has no time left.
		Assert.Equal(0, (int)game.Get("UseTimeMgr.boostLeftTimeList[0].LeftTime"));
		game.Run("press UIGame.BtnPopupClosePressed", "press ShopItem#11.BtnBuyShopPressed");
		Assert.Equal("You have not spent any prestige yet.", game.Label("lblMessage"));
		game.Run("press UIGame.BtnPopupClosePressed", "press ShopItem#10.BtnBuyShopPressed");
		Assert.Equal("No skill is cooling down.", game.Label("lblMessage"));
		Assert.False(Shown(game, "UIGame.goPanelAdsRew"));

		// with a skill cooling, the ad item clears it
		game.Run("press UIGame.BtnPopupClosePressed", "press SkillMgr.InvokeSkillCookDamage");
		// Using the cook-damage skill puts exactly one skill on reuse. After row 10's ad and a
		// short wait, none is left.
		Assert.Equal(1, (int)game.Invoke("SkillMgr.GetReuseSkillCount"));
		game.Run("press ShopItem#10.BtnBuyShopPressed", "wait 1", "press UIGame.BtnAdsRewPressed", "wait 0.1");
		Assert.Equal(0, (int)game.Invoke("SkillMgr.GetReuseSkillCount"));
	}

	/// <summary>
	/// Each invitation costs 50 rubies and raises the maximum by one, up to 5. A further buy shows
	/// a message and charges nothing.
	/// </summary>
	[Fact]
	public void ShopAddsContestInvitationsUpToFive()
	{
		using GameSession game = Start();
		// Ten ads give the 100 rubies for two invitations.
		Ads(game, 10);
		ShopTab(game, 2);
		ulong d = Dia(game);
		game.Run("press ShopItem#12.BtnBuyShopPressed", "press ShopItem#12.BtnBuyShopPressed");
		Assert.Equal(d - 100, Dia(game));
		Assert.Equal(5, (int)game.Get("TCDataMgr.subData.ContestInvitationMax"));
		// The new maximum is in SubData at once, without a pause.
		Assert.Equal(5L, game.Db("SELECT ContestInvitationMax FROM SubData"));
		game.Run("press ShopItem#12.BtnBuyShopPressed");
		Assert.Equal("You already get the most invitations.", game.Label("lblMessage"));
		Assert.Equal(d - 100, Dia(game));
	}

	/// <summary>
	/// Spends prestige on prestige item 0, then buys row 11. Row 11 charges 100 rubies only after
	/// its confirm, returns the spent prestige and resets the item's level.
	/// </summary>
	[Fact]
	public void ShopRefundsSpentPrestigeAfterItsConfirm()
	{
		using GameSession game = Start();
		Ads(game, 10);	// the fifth ad grants the ad card's prestige
		game.Run("press UIGame.BtnMenuOpenPressed 4", "press PrestigeItem#0.BtnUpgradePressed");
		string sUsed = game.Get("TCDataMgr.playData.UsePrestige").ToString();
		Assert.NotEqual("0", sUsed);
		Assert.Equal(1, (int)game.Get("TCDataMgr.Instance.prestigeDataList[0].Level"));
		string sPrestige = game.Get("TCDataMgr.playData.GamePrestige").ToString();
		ShopTab(game, 2);
		ulong d = Dia(game);
		game.Run("press ShopItem#11.BtnBuyShopPressed");
		Assert.True(Shown(game, "UIGame.goPanelConfirm"));
		Assert.Equal(d, Dia(game));
		game.Run("press UIGame.BtnConfirmYesPressed");
		Assert.Equal(d - 100, Dia(game));
		// Held plus spent prestige: for example, 50 held and 150 spent give 200. The label shows
		// the same sum with thousands separators.
		Assert.Equal((int.Parse(sPrestige) + int.Parse(sUsed)).ToString(), game.Get("TCDataMgr.playData.GamePrestige").ToString());
		Assert.Equal((int.Parse(sPrestige) + int.Parse(sUsed)).ToString("#,0"), game.Label("UIGame/lblGamePrestige"));
		Assert.Equal("0", game.Get("TCDataMgr.playData.UsePrestige").ToString());
		Assert.Equal(0, (int)game.Get("TCDataMgr.Instance.prestigeDataList[0].Level"));
	}
	#endregion

	#region Kitchen
	/// <summary>
	/// The rows of kitchen type 0, the sink, indexed by item number.
	/// </summary>
	const string S_Sink = "TCDataMgr.Instance.kitchenDataWList[0]";

	[Fact]
	public void KitchenOpensToolsByCookLevelSellsThemForRubiesAndKeepsTheChoice()
	{
		using GameSession game = Start();
		// The change button appears only once the cook level reaches OPEN_KICHEN_AT[0]. Then item
		// 1 is owned (IHave 2) and item 2 is the next one offered (IHave 1).
		Assert.False(Shown(game, "KitchenMgr.toolMenuList[0].goBtnChange"));
		CookTo(game, Global.OPEN_KICHEN_AT[0]);
		Assert.True(Shown(game, "KitchenMgr.toolMenuList[0].goBtnChange"));
		Assert.Equal(2, (int)game.Get(S_Sink + "[1].IHave"));
		Assert.Equal(1, (int)game.Get(S_Sink + "[2].IHave"));

		// three free-diamond ads from the kitchen's own button, then the third sink
		game.Run("press UIGame.BtnMenuOpenPressed 7");
		// Three ads from the kitchen's own button give the 30 rubies item 2 costs.
		Ads(game, 3, "KitchenMgr.BtnGetDiaPressed");
		game.Run("press ToolMenuItem#0.BtnChangePressed", "press ToolItem#2.BtnSelectedItem");
		Assert.Equal("Cooking power +5%", game.Label("KitchenMgr/lblDesc"));
		Assert.Equal("30", game.Label("KitchenMgr/lblBtnBuyDia"));
		// The count of kitchen bonus entries before the purchase; buying one item adds exactly
		// one.
		int nBonus = ((IList)game.Get("CAbilMgr.Instance.fAddKitchenList")).Count;
		ulong d = Dia(game);
		game.Run("press KitchenMgr.BtnBuyToolPressed");
		Assert.Equal(d - 30, Dia(game));
		Assert.Equal(2, (int)game.Get(S_Sink + "[2].IHave"));
		Assert.Equal(1, (int)game.Get(S_Sink + "[3].IHave"));
		Assert.Equal(nBonus + 1, ((IList)game.Get("CAbilMgr.Instance.fAddKitchenList")).Count);
		game.Run("press UIGame.BtnPopupClosePressed", "press KitchenMgr.BtnInUsePressed");
		// Putting item 2 in use writes SELECTED 2 for type 0 to KitchenSelectData without a pause.
		Assert.Equal(2L, game.Db("SELECT SELECTED FROM KitchenSelectData WHERE TYPE = 0"));
		Assert.True(Shown(game, "KitchenMgr.goSprInuse"));

		// back on the categories; the wall and floor colours step on and are saved
		game.Run("press KitchenMgr.BtnBackPressed");
		Assert.True(Shown(game, "KitchenMgr.goPanelMenu"));
		int iWall = (int)game.Get("TCDataMgr.customizeData.WallColor"), iFloor = (int)game.Get("TCDataMgr.customizeData.FloorColor");
		// Tool menu rows 8 and 13 step the wall and floor colours by one, and the pause saves
		// them. The modulo wraps past the last colour: with four colours, colour 3 steps to 0.
		game.Run("press ToolMenuItem#8.BtnColorPressed", "press ToolMenuItem#13.BtnColorPressed", "pause");
		Assert.Equal((long)(iWall + 1) % Global.AR_CLR_WallLeft.Length, game.Db("SELECT WallColor FROM CustomizeData"));
		Assert.Equal((long)(iFloor + 1) % Global.AR_CLR_Floor.Length, game.Db("SELECT FloorColor FROM CustomizeData"));
	}

	[Fact]
	public void KitchenRefusesWithoutRubiesAndCounterToolsWithoutACounter()
	{
		using GameSession game = Start("UPDATE PlayData SET CookLevel = 70, CookLevelMax = 70");
		game.Run("press UIGame.BtnMenuOpenPressed 7", "press ToolMenuItem#0.BtnChangePressed", "press ToolItem#2.BtnSelectedItem");
		ulong d = Dia(game);
		Assert.True(d < 30);
		game.Run("press KitchenMgr.BtnBuyToolPressed");
		Assert.True(Shown(game, "UIGame.goPanelDiaBuy"));
		Assert.Equal(d, Dia(game));
		// The refused purchase leaves item 2 not owned.
		Assert.Equal(1, (int)game.Get(S_Sink + "[2].IHave"));

		// the spice rack (opened at 70) stands on a counter: not with the bare counter in use
		game.Run("press UIGame.BtnPopupClosePressed", "press KitchenMgr.BtnBackPressed", "press ToolMenuItem#6.BtnChangePressed", "press ToolItem#1.BtnSelectedItem", "press KitchenMgr.BtnInUsePressed");
		Assert.Equal("This item needs a new counter. Put one in first.", game.Label("lblMessage"));
		Assert.Equal(0, (int)game.Get("TCDataMgr.Instance.kitchenSelDataList[6].SELECTED"));
		// Putting counter item 1 in use first lets the same rack be selected.
		game.Run("press UIGame.BtnPopupClosePressed", "press KitchenMgr.BtnBackPressed", "press ToolMenuItem#4.BtnChangePressed", "press ToolItem#1.BtnSelectedItem", "press KitchenMgr.BtnInUsePressed",
			"press KitchenMgr.BtnBackPressed", "press ToolMenuItem#6.BtnChangePressed", "press ToolItem#1.BtnSelectedItem", "press KitchenMgr.BtnInUsePressed");
		Assert.Equal(1, (int)game.Get("TCDataMgr.Instance.kitchenSelDataList[6].SELECTED"));
	}
	#endregion

	#region Costumes
	/// <summary>
	/// The name of the sprite found at the path, used to tell hair1 from hair2.
	/// </summary>
	static string Hair(GameSession game, string sChar) => (string)game.Get(sChar + ".name");

	/// <summary>
	/// Previews hair 2, buys it for 30 rubies and wears it. It then previews a skin colour and
	/// returns the preview to what the character wears.
	/// </summary>
	[Fact]
	public void CostumesPreviewOnTheCharacterBuyForRubiesAndAreWorn()
	{
		using GameSession game = Start();
		game.Run("press UIGame.BtnMenuOpenPressed 6");
		// Three ads from the costume menu's button pay for the 30-ruby hair.
		Ads(game, 3, "CustomMgr.BtnGetDiaPressed");
		// hair 2 (30 rubies) on the preview only
		game.Run("press CustomMgr.BtnSelectTabItem 0", "press ModuleSelectItem#1.BtnSelectedItem");
		// The preview character already shows hair2 while the game character still wears hair1.
		Assert.EndsWith("hair2", Hair(game, "CharacterUIFSM.sprendHair.sprite2D"));
		Assert.EndsWith("hair1", Hair(game, "CharacterFSM.sprendHair.sprite"));
		Assert.Equal("30", game.Label("CustomMgr/lblBtnBuyDia"));
		ulong d = Dia(game);
		int nCount = (int)game.Get("TCDataMgr.Instance.iCustomCount");
		int nBonus = ((IList)game.Get("CAbilMgr.Instance.fAddCustomList")).Count;
		game.Run("press CustomMgr.BtnBuyDiaPressed");
		Assert.Equal(d - 30, Dia(game));
		Assert.Equal(2, (int)game.Get("TCDataMgr.Instance.customPDataWList[0][1].IHave"));
		Assert.Equal(nCount + 1, (int)game.Get("TCDataMgr.Instance.iCustomCount"));
		// The purchase adds one to both the costume count and the list of costume bonuses.
		Assert.Equal(nBonus + 1, ((IList)game.Get("CAbilMgr.Instance.fAddCustomList")).Count);
		game.Run("press UIGame.BtnPopupClosePressed", "press CustomMgr.BtnInUsePressed", "pause");
		Assert.EndsWith("hair2", Hair(game, "CharacterFSM.sprendHair.sprite"));
		// After In Use and a pause, the worn hair shows on the game character and is saved as 2.
		Assert.Equal(2L, game.Db("SELECT Hair FROM CustomizeData"));

		// a skin colour of SkinData previewed, then the character returned to what it wears
		game.Run("press CustomMgr.BtnSelectTabItem 6", "press ModuleSelectItem#14.BtnSelectedItem");
		Assert.Equal(game.Get("TCDataMgr.Instance.skinDataList[1].SkinColor"), game.Get("CharacterUIFSM.sprendFace.color"));
		game.Run("press CustomMgr.BtnReturnCharPressed");
		Assert.Equal(game.Get("TCDataMgr.Instance.skinDataList[0].SkinColor"), game.Get("CharacterUIFSM.sprendFace.color"));
		Assert.EndsWith("hair2", Hair(game, "CharacterUIFSM.sprendHair.sprite2D"));
	}

	[Fact]
	public void CostumesShortOfRubiesOpenTheRubyPanel()
	{
		using GameSession game = Start();
		game.Run("press UIGame.BtnMenuOpenPressed 6", "press CustomMgr.BtnSelectTabItem 6", "press ModuleSelectItem#14.BtnSelectedItem");
		ulong d = Dia(game);
		// The fresh save holds fewer than the 50 rubies this skin costs, so the ruby panel opens
		// and the skin stays unowned at 1.
		Assert.True(d < 50);
		game.Run("press CustomMgr.BtnBuyDiaPressed");
		Assert.True(Shown(game, "UIGame.goPanelDiaBuy"));
		Assert.Equal(d, Dia(game));
		Assert.Equal(1, (int)game.Get("TCDataMgr.Instance.skinDataList[1].IHave"));
	}
	#endregion

	#region Cards
	/// <summary>
	/// Prestige is parsed from its text, whatever type stores it.
	/// </summary>
	static int Prestige(GameSession game) => int.Parse(game.Get("TCDataMgr.playData.GamePrestige").ToString());

	/// <summary>
	/// Five ads grant card 15 (index 14), whose prestige grants card 6 in turn. It then reads the
	/// card panel and its step arrows, and cooks until a dish card is earned.
	/// </summary>
	[Fact]
	public void CardsAreGrantedWithPrestigeBonusAndBadgeAndShownInTheirPanel()
	{
		using GameSession game = Start();
		int iPrs = Prestige(game);
		int nBonus = ((IList)game.Get("SPriceMgr.Instance.fAddCardList")).Count;
		Assert.False(Shown(game, "UIGame.arGoMenuBadge[9]"));
		Ads(game, 5);	// card 15: five ads watched
		Assert.Equal(2, (int)game.Get("TCDataMgr.Instance.cardDataList[14].IHave"));
		// its 150 prestige grant card 6 (100 prestige held) and its 60 too
		Assert.Equal(2, (int)game.Get("TCDataMgr.Instance.cardDataList[5].IHave"));
		// The two cards' prestige, 150 and 60, are both added.
		Assert.Equal(iPrs + 150 + 60, Prestige(game));
		Assert.Equal(nBonus + 1, ((IList)game.Get("SPriceMgr.Instance.fAddCardList")).Count);	// card 15's staff price cut
		Assert.True(Shown(game, "UIGame.arGoMenuBadge[9]"));

		game.Run("press UIGame.BtnMenuOpenPressed 9");
		Assert.Equal("2 / 19 collected", game.Label("lblCardHave"));
		game.Run("press CardItem#14.BtnCardPressed");
		Assert.Equal("Sponsor", game.Label("lblCardName"));
		Assert.Equal("150", game.Label("lblCardRewPrs"));
		Assert.True(Shown(game, "UIGame.goPanelCardInfo"));
		Assert.False(Shown(game, "UIGame.goCardLock"));
		// Tab 1 shows dish cards by step. Right moves from step 1 to 2, and left twice wraps past
		// step 1 to step 5.
		game.Run("press UIGame.BtnPopupClosePressed", "press CardMgr.BtnSelectTabItem 1");
		Assert.Equal("Dish cards: step 1", game.Label("lblCardMenu"));
		game.Run("press CardMgr.BtnRightPressed");
		Assert.Equal("Dish cards: step 2", game.Label("lblCardMenu"));
		game.Run("press CardMgr.BtnLeftPressed", "press CardMgr.BtnLeftPressed");
		Assert.Equal("Dish cards: step 5", game.Label("lblCardMenu"));

		// a dish card: the omelet cooked five times at step 1
		game.Run("press UIGame.BtnMenuClosePressed");
		iPrs = Prestige(game);
		// Cooks one level at a time until the omelet has been cooked five times at step 1.
		while ((int)game.Get("TCDataMgr.Instance.foodDataList[0].arCntStep[0]") < 5)
			CookTo(game, Level(game) + 1);
		Assert.Equal(2, (int)game.Get("TCDataMgr.Instance.cardFoodDataWList[0][0].IHave"));
		// Other dish cards earned on the way may add more than card's 10 prestige.
		Assert.True(Prestige(game) >= iPrs + 10);	// other dishes' cards may come with it
	}

	[Fact]
	public void CardsWhoseConditionWasMetAreGrantedAtTheStart()
	{
		using GameSession game = Start("UPDATE PlayData SET BonusCount = 3");	// card 2: three bonus dishes
		Assert.Equal(2, (int)game.Get("TCDataMgr.Instance.cardDataList[1].IHave"));
		Assert.Equal(20, Prestige(game));
		Assert.True(Shown(game, "UIGame.arGoMenuBadge[9]"));
		Assert.True(Shown(game, "CardMgr.arTabBadge[0]"));
	}
	#endregion

	#region Research
	[Fact]
	public void ResearchBuysARestaurantForRubiesAndPutsItInUseOrNot()
	{
		using GameSession game = Start();
		game.Run("press UIGame.BtnMenuOpenPressed 8");
		// Twenty ads from the research menu's button give the 200 rubies the first restaurant
		// costs.
		Ads(game, 20, "ResMgr.BtnGetDiaPressed");
		game.Run("press ResItem#0.BtnResPressed", "press ResMgr.BtnOpenImgPressed");
		Assert.Equal("Seaside Diner", game.Label("lblResImgName"));
		// Before purchase the image panel shows the restaurant locked.
		Assert.True(Shown(game, "UIGame.goResImgLock"));
		ulong d = Dia(game);
		game.Run("press UIGame.BtnPopupClosePressed", "press ResMgr.BtnBuyDiaPressed");
		Assert.Equal(d - 200, Dia(game));
		Assert.Equal(2, (int)game.Get("TCDataMgr.Instance.resDataList[0].IHave"));
		game.Run("press UIGame.BtnPopupClosePressed", "press ResMgr.BtnInUsePressed");
		Assert.Equal("Now using Seaside Diner.", game.Label("lblToast"));
		Assert.EndsWith("res1", (string)game.Get("KitchenMgr.sprendCity.sprite.name"));
		game.Run("pause");
		// CitySelected holds the index of the restaurant in use (0 here), saved on pause; after No
		// Use it becomes -1 and the city sprite returns to the base one.
		Assert.Equal(0L, game.Db("SELECT CitySelected FROM CustomizeData"));
		game.Run("resume", "press ResMgr.BtnNoUsePressed", "pause");
		Assert.EndsWith("base", (string)game.Get("KitchenMgr.sprendCity.sprite.name"));
		Assert.Equal(-1L, game.Db("SELECT CitySelected FROM CustomizeData"));
	}

	[Fact]
	public void ResearchOfTheBossIsGrantedByItsClearAndAnotherIsRefusedWithoutRubies()
	{
		using GameSession game = Start("UPDATE PlayData SET CookLevel = 299, CookLevelMax = 299");
		CookTo(game, 300);
		Ads(game, 1);
		ShopTab(game, 2);
		ulong d = Dia(game);
		game.Run("press ShopItem#9.BtnBuyShopPressed");	// Quick Finish clears the boss
		Assert.Equal(301, Level(game));
		Assert.Equal(2, (int)game.Get("TCDataMgr.Instance.resDataList[0].IHave"));
		// Clearing the boss grants research 0 and 30 rubies, so d - 5 + 30.
		Assert.Equal(d - 5 + 30, Dia(game));
		Assert.True(Shown(game, "UIGame.arGoMenuBadge[8]"));

		game.Run("press UIGame.BtnMenuOpenPressed 8", "press ResItem#1.BtnResPressed", "press ResMgr.BtnBuyDiaPressed");
		Assert.True(Shown(game, "UIGame.goPanelDiaBuy"));
		Assert.Equal(0, (int)game.Get("TCDataMgr.Instance.resDataList[1].IHave"));
		// Research 1 is refused and costs nothing: d + 25 is the same total as d - 5 + 30.
		Assert.Equal(d + 25, Dia(game));
	}
	#endregion

	#region Missions
	// the current mission set in the save: its kind, goal and reward (RewType 1 rubies, 0 gold)
	static string Mission(int iType, string sCond, int iRewType) =>
		"UPDATE PlayData SET GameMoney = '1000000'; UPDATE CurMissionData SET MssType = " + iType + ", SubType = 0, MssCond = " + sCond +
		", CurCond = 0, MssReward = 5, RewType = " + iRewType + ", Desc = '" + new[] { "mssdesc_tap", "mssdesc_cooklv", "mssdesc_charlv", "mssdesc_manage", "mssdesc_drink", "mssdesc_skill" }[iType] + "'";

	/// <summary>
	/// The current mission's progress towards MssCond.
	/// </summary>
	static int Cur(GameSession game) => (int)game.Get("TCDataMgr.Instance.curMissionData.CurCond");

	/// <summary>
	/// The mission's goal is one chef level above the save's. Claiming early pays nothing. After
	/// the level-up the reward button shows, and claiming pays 5 rubies, resets progress, records
	/// the old type in BefType1 and draws a different type.
	/// </summary>
	[Fact]
	public void MissionClaimPaysOnlyWhenCompleteAndDrawsTheNextOne()
	{
		using GameSession game = Start(Mission(MissionMgr.TYPE_ChefLevel, "(SELECT CharLevel + 1 FROM PlayData)", TCDataMgr.RT_Dia));
		ulong d = Dia(game);
		game.Run("press UIGame.BtnMissionGetPressed");
		Assert.Equal(d, Dia(game));
		Assert.Equal(0, (int)game.Get("TCDataMgr.playData.MissionCount"));

		game.Run("press CharMgr.BtnLevelUpPressed");
		Assert.True(Shown(game, "MissionMgr.goBtnGetRew"));
		game.Run("press UIGame.BtnMissionGetPressed");
		Assert.Equal(d + 5, Dia(game));
		Assert.Equal(1, (int)game.Get("TCDataMgr.playData.MissionCount"));
		Assert.Equal(0, Cur(game));
		Assert.Equal((long)MissionMgr.TYPE_ChefLevel, game.Db("SELECT BefType1 FROM CurMissionData"));
		Assert.NotEqual((long)MissionMgr.TYPE_ChefLevel, game.Db("SELECT MssType FROM CurMissionData"));
	}

	/// <summary>
	/// One case per mission kind. The actions are joined by '|' and split for Run, and the empty
	/// one cooks one level instead. Mission's SQL also sets 1,000,000 gold, which the level-up
	/// cases spend.
	/// </summary>
	[Theory]
	[InlineData(MissionMgr.TYPE_Tap, "3", "press GetTouch.GetUITouchEvent|press GetTouch.GetUITouchEvent|press GetTouch.GetUITouchEvent")]
	[InlineData(MissionMgr.TYPE_CookLevel, "(SELECT CookLevel + 1 FROM PlayData)", "")]
	[InlineData(MissionMgr.TYPE_ChefLevel, "(SELECT CharLevel + 1 FROM PlayData)", "press CharMgr.BtnLevelUpPressed")]
	[InlineData(MissionMgr.TYPE_ManageLevel, "1", "press ManageMgr.BtnMarketStaffLevelUpGoldPressed 0")]
	[InlineData(MissionMgr.TYPE_Surprise, "1", "press DrinkMgr.BtnEventPressed|press UIGame.BtnDrinkPressed 0|press UIGame.BtnSurpriseFreePressed")]
	[InlineData(MissionMgr.TYPE_Skill, "1", "press SkillMgr.InvokeSkillCookDamage")]
	public void MissionProgressesWithItsKindAndPaysGold(int iType, string sCond, string sActions)
	{
		using GameSession game = Start(Mission(iType, sCond, 0));
		if (sActions == "")
			CookTo(game, Level(game) + 1);
		else
			game.Run(sActions.Split('|'));
		// The actions bring the progress exactly to the goal.
		Assert.Equal((int)game.Get("TCDataMgr.Instance.curMissionData.MssCond"), Cur(game));
		System.Numerics.BigInteger biMoney = Money(game);
		game.Run("press UIGame.BtnMissionGetPressed");
		// RewType 0 pays gold, so the gold must rise.
		Assert.True(Money(game) > biMoney);
		Assert.Equal(1, (int)game.Get("TCDataMgr.playData.MissionCount"));
	}
	#endregion

	#region Achievements
	static int Have(GameSession game, int i) => (int)game.Get("TCDataMgr.Instance.achieveDataList[" + i + "].IHave");

	[Fact]
	public void AchievementRewardPaysRubiesAndShowsTheNextTarget()
	{
		using GameSession game = Start();
		// Reaching cook level 10 makes the first achievement ready, with its reward button and the
		// menu badge shown.
		CookTo(game, 10);
		game.Run("press UIGame.BtnMenuOpenPressed 10");
		Assert.True(Shown(game, "AchieveMgr.achieveItemList[0].goBtnGetRew"));
		Assert.True(Shown(game, "UIGame.arGoMenuBadge[10]"));
		ulong d = Dia(game);
		game.Run("press AchieveItem#0.BtnGetRewPressed");
		Assert.Equal(d + 10, Dia(game));
		// After claiming, the row shows the next level's name, its target of 50 and the current
		// level against it, and the level 2 is saved.
		Assert.Equal("Master Chef(2)", game.Label("AchieveItem(Clone)/lblName"));
		Assert.Equal("Reach cook level 50", game.Label("AchieveItem(Clone)/lblDesc"));
		Assert.Equal(Level(game) + " / 50", game.Label("AchieveItem(Clone)/lblProgress"));
		Assert.False(Shown(game, "AchieveMgr.achieveItemList[0].goBtnGetRew"));
		Assert.False(Shown(game, "UIGame.arGoMenuBadge[10]"));
		Assert.Equal(2L, game.Db("SELECT Level FROM AchieveData WHERE ID = 1"));
	}

	[Fact]
	public void AchievementsBecomeReadyAsEachCountedKindGrows()
	{
		// each count one short of its first target: ads 3, drinks 5, missions 5, skill uses 5,
		// costumes 8, kitchen items 8, cards 3
		using GameSession game = Start("UPDATE PlayData SET AdsCount = 2, DrinkCount = 4, MissionCountMax = '4'; UPDATE SkillData SET UseCount = 4 WHERE ID = 2; " +
			"UPDATE CardData SET IHave = 2 WHERE ID IN (11, 12); UPDATE CustomPData SET IHave = 2 WHERE ID = 7; UPDATE KitchenData SET IHave = 2 WHERE ID IN (6, 8); " +
			Mission(MissionMgr.TYPE_ChefLevel, "(SELECT CharLevel + 1 FROM PlayData)", 0));
		// All nine achievements start unready despite the counts one short.
		Assert.All(Enumerable.Range(0, 9), i => Assert.Equal(0, Have(game, i)));
		Ads(game, 3);	// ads, and the ad card makes the third card
		// Buys hair 1 (the eighth costume), takes a free drink, uses a skill, and levels the chef
		// to complete and claim the mission, each count reaching its first target.
		game.Run("press UIGame.BtnMenuOpenPressed 6", "press ModuleSelectItem#1.BtnSelectedItem", "press CustomMgr.BtnBuyDiaPressed", "press UIGame.BtnPopupClosePressed",
			"press DrinkMgr.BtnEventPressed", "press UIGame.BtnDrinkPressed 0", "press UIGame.BtnSurpriseFreePressed",
			"press SkillMgr.InvokeSkillCookDamage", "press CharMgr.BtnLevelUpPressed", "press UIGame.BtnMissionGetPressed");
		CookTo(game, 10);	// the cook level, and the sink it opens
		// The first eight achievements are ready; the ninth, with no count raised here, stays at
		// 0.
		Assert.All(Enumerable.Range(0, 8), i => Assert.Equal(1, Have(game, i)));
		Assert.Equal(0, Have(game, 8));
	}
	#endregion
}
