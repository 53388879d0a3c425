using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Xunit;

// The cooking loop, levels, staff, skills, passives and prestige, run from the start.
public class CookTests
{
	const string TAP = "press GetTouch.GetUITouchEvent", PD = "TCDataMgr.playData.", TD = "TCDataMgr.Instance.";

	// a first run through the prologue's skip to the game screen
	static GameSession NewGame()
	{
		GameSession game = new GameSession();
		game.Run("wait 3", "press PrologueMgr.BtnSkipPressed", "wait 3");
		return game;
	}

	static string[] Times(string sLine, int n) => Enumerable.Repeat(sLine, n).ToArray();
	static decimal Num(GameSession game, string sPath) => decimal.Parse(game.Get(sPath).ToString());
	static decimal Label(GameSession game, string sPathEnd) => decimal.Parse(game.Label(sPathEnd).Replace(",", ""));
	static bool On(GameSession game, string sPath) => (bool)game.Get(sPath + ".activeSelf");
	static decimal Gold(GameSession game) => Num(game, PD + "GameMoney");
	static decimal Level(GameSession game) => Num(game, PD + "CookLevel");
	static decimal HP(GameSession game) => Num(game, PD + "CookLeftHP");
	static int Pref(GameSession game, string sKey) => (int)game.Call("UnityEngine.PlayerPrefs", "GetInt", sKey, 0);

	// the hit numbers of a pool shown now ("UIGame.arTouchEfcCrt")
	static int Shown(GameSession game, string sPool) =>
		Enumerable.Range(0, ((ICollection)game.Get(sPool)).Count).Count(i => On(game, $"{sPool}[{i}].gameObject"));

	// a price kept by a manager, checked against its label (short forms such as 1.25M)
	static decimal Price(GameSession game, string sPath, string sLabel)
	{
		Assert.Equal(game.Invoke(sPath + ".ToStringFormat"), game.Label(sLabel));
		return Num(game, sPath);
	}

	static void TapFor(GameSession game, decimal gold)
	{
		while (Gold(game) < gold)
			game.Run(Times(TAP, 10));
	}

	// taps dishes until the cook level reaches iLevel, spending the gold on chef levels
	static void CookTo(GameSession game, int iLevel)
	{
		while (Level(game) < iLevel)
			game.Run(Times(TAP, 20).Concat(Times("press CharMgr.BtnLevelUpPressed", 3)).ToArray());
	}

	// dishes finished at once, as the shop's finish-dish item does (CookMgr.FinishCookRewardGet,
	// the end of every dish): levels 100 and 300 by taps would take minutes
	static void DishTo(GameSession game, int iLevel)
	{
		while (Level(game) < iLevel)
			game.Run("press CookMgr.FinishCookRewardGet");
	}

	// gold as every reward adds it (GameMoneyMgr.AddMoney), in place of the takings of a few
	// hundred dishes that take seconds to finish one by one
	static void AddGold(GameSession game, string sGold)
	{
		game.Invoke("GameMoneyMgr.Instance.AddMoney", Activator.CreateInstance(game.Get(PD + "GameMoney").GetType(), sGold));
		game.Run("press UIGame.SetGameMoney");
	}

	// 2 prologue
	[Fact]
	public void PrologueStepsOnATapBackOnTheBackKeyAndItsEndOpensTheGame()
	{
		using GameSession game = new GameSession();
		game.Run("wait 4");
		int iCut = (int)game.Get("PrologueMgr.iPrologue");
		game.Run("press PrologueMgr.NextPrologue", "wait 0.3");
		Assert.True((int)game.Get("PrologueMgr.iPrologue") > iCut);
		// the back key turns the way round (the cut then waits); the next step goes back a cut
		game.Run("back", "wait 2");
		iCut = (int)game.Get("PrologueMgr.iPrologue");
		game.Run("back", "wait 1");
		Assert.Equal(iCut - 1, game.Get("PrologueMgr.iPrologue"));
		Assert.Equal(0, Pref(game, "gamefirst"));
		for (int i = 0; i < 30 && game.Run("scene").Contains("Prologue"); i++)
			game.Run("press PrologueMgr.NextPrologue", "wait 0.3");
		Assert.Contains("GameScene", game.Run("wait 2", "scene"));
		Assert.Equal(1, Pref(game, "gamefirst"));
	}

	// 3 tutorial
	[Fact]
	public void TutorialGuidesTheFirstStepsAndMarksThemDone()
	{
		using GameSession game = NewGame();
		Assert.True(On(game, "TutoMgr.goBtnStart"));
		Assert.Equal("Welcome to your first kitchen!", game.Label("TutoMgr/lblTutoCon"));
		game.Run("press TutoMgr.BtnCheckTutoStart");
		Assert.Equal("Tap the dish to cook it.", game.Label("TutoMgr/lblTutoCon"));
		game.Run("press TutoMgr.BtnCheckTutoStart");
		Assert.True(On(game, "TutoMgr.goGroupTap") && On(game, "TutoMgr.tutoPointTap.goGroup"));
		game.Run(Times(TAP, 5));
		// the tap step is done: the chef step points at the chef menu, then explains in its panel
		Assert.Equal(1, Pref(game, "tutofirst"));
		Assert.True(On(game, "TutoMgr.tutoPoint.goGroup") && !On(game, "TutoMgr.goGroupTuto"));
		game.Run("press UIGame.BtnMenuOpenPressed 0");
		Assert.True(On(game, "TutoMgr.tutoPointChef.goGroup") && On(game, "TutoMgr.goGroupTuto"));
		TapFor(game, 1500);
		game.Run("press CharMgr.BtnLevelUpPressed");
		game.Run(Times(TAP, 5));
		Assert.Equal(2, Pref(game, "tutofirst"));
		// the card guide, over any step, when the card panel opens
		game.Run("press UIGame.BtnMenuOpenPressed 9");
		Assert.True(On(game, "TutoMgr.goBtnCard") && On(game, "TutoMgr.goGroupTuto"));
		game.Run("press TutoMgr.BtnCheckTutoCard");
		Assert.False(On(game, "TutoMgr.goBtnCard") || On(game, "TutoMgr.goGroupTuto"));
		Assert.Equal(1, Pref(game, "tutocard"));
	}

	[Fact]
	public void TutorialScreenStepsThroughItsPopupsAndReturnsToTheGame()
	{
		using GameSession game = NewGame();
		game.Run(TAP, TAP);
		object taps = game.Get(PD + "TapCount");
		game.Run("press UIGame.BtnTutorialPressed", "wait 3");
		Assert.Contains("TutorialScene", game.Run("scene"));
		Assert.True(On(game, "TutorialMgr.arGoPopup[0]"));
		game.Run("press TutorialMgr.NextTutorial", "wait 2");
		Assert.True(On(game, "TutorialMgr.arGoPopup[1]") && !On(game, "TutorialMgr.arGoPopup[0]"));
		game.Run("press TutorialMgr.PrevTutorial", "wait 2");
		Assert.True(On(game, "TutorialMgr.arGoPopup[0]"));
		for (int i = 0; i < 4; i++)
			game.Run("press TutorialMgr.NextTutorial", "wait 2");
		Assert.Contains("GameScene", game.Run("wait 2", "scene"));
		Assert.Equal(taps.ToString(), game.Get(PD + "TapCount").ToString());
	}

	// 4 tap to cook
	[Fact]
	public void TapsCookTheDishAndAFinishedDishPaysAndLevelsUp()
	{
		using GameSession game = NewGame();
		decimal hp = HP(game), taps = Num(game, PD + "TapCount");
		game.Run(TAP);
		Assert.Equal(taps + 1, Num(game, PD + "TapCount"));
		decimal hit = hp - HP(game);
		Assert.Contains(string.Format(" = {0:#,0}\n", hit), game.Run("show TouchCAbil"));
		// the numbers fade, so a pool of 15 shows every tap
		game.Run(Times(TAP, 15));
		game.Run("wait 1.5", TAP);
		Assert.Equal(1, Shown(game, "UIGame.arTouchEfc") + Shown(game, "UIGame.arTouchEfcCrt"));
		// the dish's end pays the reward shown and moves on
		int iFood = (int)game.Get(PD + "FoodID") - 1;
		string sStep = string.Format(TD + "foodDataList[{0}].arCntStep[{1}]", iFood, game.Get(TD + $"foodDataList[{iFood}].CurStep"));
		decimal gold = Gold(game), level = Level(game), cooked = Num(game, PD + "CookingCount"), step = Num(game, sStep);
		decimal reward = Label(game, "UIGame/lblCookReward");
		for (int i = 0; i < 60 && Level(game) == level; i++)
			game.Run(TAP);
		Assert.Equal(gold + reward, Gold(game));
		Assert.Equal(cooked + 1, Num(game, PD + "CookingCount"));
		Assert.Equal(step + 1, Num(game, sStep));
		Assert.Equal($"Lv.{level + 1}", game.Label("UIGame/lblCookLevel"));
		Assert.Equal(gold + reward, Label(game, "UIGame/lblGameMoney"));
		Assert.Equal(cooked + 1, Label(game, "UIGame/lblCookingCount"));
		Assert.Equal(Num(game, "CookMgr.biCookReward"), Label(game, "UIGame/lblCookReward"));
		// the dish's picture opens its food card
		game.Run("press CookMgr.FoodImgPressed");
		Assert.True(On(game, "UIGame.goPanelCardInfo"));
		Assert.Equal(game.Label("UIGame/lblCookName"), game.Label("UIGame/lblCardName"));
		// without a tap, base hits come by themselves
		hp = HP(game);
		taps = Num(game, PD + "TapCount");
		game.Run("wait 1.5");
		decimal abil = Num(game, "CAbilMgr.Instance.biAbil");
		Assert.True(hp > HP(game) && (hp - HP(game)) % abil == 0);
		Assert.Equal(taps, Num(game, PD + "TapCount"));
	}

	[Fact]
	public void CriticalHitsFollowTheCritRate()
	{
		using GameSession game = NewGame();
		decimal crit = Num(game, "CAbilMgr.Instance.biAbilCrt");
		Assert.True(crit > Num(game, "CAbilMgr.Instance.biAbil"));
		// the base rate of 10 in 100 leaves most taps plain
		game.Call("UnityEngine.Random", "InitState", 1);
		game.Run(Times(TAP, 10));
		Assert.True(Shown(game, "UIGame.arTouchEfcCrt") < 5);
		// 90 more points for 5 seconds (as the cola drink gives): every tap is critical
		game.Invoke("CCRateMgr.Instance.StartPointAdd", 5, 90);
		game.Run("wait 1.5");
		game.Run(Times(TAP, 10));
		Assert.Equal(10, Shown(game, "UIGame.arTouchEfcCrt"));
		Assert.Contains(string.Format(" = {0:#,0}\n", crit), game.Run("show TouchCAbilCrt"));
	}

	// 5 course and boss
	[Fact]
	public void CourseDishAtLevel20IsTimedAndFailingItDropsALevelUntilRetried()
	{
		using GameSession game = NewGame();
		// outside a course the boss buttons do nothing
		decimal level = Level(game);
		game.Run("press CookMgr.BtnBossCancelPressed", "press CookMgr.BtnBossRetryPressed");
		Assert.Equal(level, Level(game));
		CookTo(game, 20);
		Assert.True(On(game, "CookMgr.goBossTime") && On(game, "CookMgr.goBtnBossCancel"));
		game.Run("press CookMgr.FoodImgPressed");	// a course has no food card
		Assert.False(On(game, "UIGame.goPanelCardInfo"));
		Assert.Equal(30, game.Get("CookMgr.leftTimeBoss.LeftTime"));
		// the timeout fails the course: one level down, retry offered
		for (int i = 0; i < 20 && Level(game) == 20; i++)
			game.Run("wait 5");
		Assert.Equal(19, Level(game));
		Assert.True(On(game, "CookMgr.goBtnBossRetry") && !On(game, "CookMgr.goBossTime"));
		Assert.Equal(1, Pref(game, "bossretry"));
		// while the retry waits, a finished dish keeps the level
		for (int i = 0; i < 200 && Num(game, PD + "CookingCount") < 20; i++)
			game.Run(TAP);
		Assert.Equal(19, Level(game));
		game.Run("press CookMgr.BtnBossRetryPressed", "wait 10");
		Assert.Equal(20, Level(game));
		Assert.InRange(Label(game, "CookMgr/lblBossTime"), 19.9m, 20.1m);	// 10 s of play take 10 s off
		game.Run("press CookMgr.BtnBossCancelPressed");
		Assert.Equal(19, Level(game));
		game.Run("press CookMgr.BtnBossRetryPressed");
		Assert.InRange(Label(game, "CookMgr/lblBossTime"), 29.9m, 30m);
		for (int i = 0; i < 800 && Level(game) == 20; i++)
			game.Run(TAP);
		Assert.Equal(21, Level(game));
		Assert.False(On(game, "CookMgr.goBtnBossRetry") || On(game, "CookMgr.goBossTime"));
		Assert.Equal(0, Pref(game, "bossretry"));
	}

	[Fact]
	public void BossDishAt300GrantsItsRestaurantAndDiamonds()
	{
		using GameSession game = NewGame();
		DishTo(game, 300);
		Assert.Equal(300, Level(game));
		// the exam guide stops the game until both of its popups are read
		Assert.Equal(0f, game.Call("UnityEngine.Time", "get_timeScale"));
		Assert.True(On(game, "TutoMgr.goBtnBoss"));
		game.Run("wait 2", "press TutoMgr.BtnCheckTutoBoss", "wait 2", "press TutoMgr.BtnCheckTutoBoss");
		Assert.Equal(1f, game.Call("UnityEngine.Time", "get_timeScale"));
		Assert.Equal(1, Pref(game, "tutoboss"));
		Assert.True(On(game, "UIGame.goCookBoss") && On(game, "CookMgr.goBossTime"));
		Assert.Equal("30", game.Label("CookMgr/lblGetDiaCnt"));
		decimal dia = Num(game, PD + "GameDiamond");
		Assert.Equal(0, game.Get(TD + "resDataList[0].IHave"));
		game.Run("press CookMgr.FinishCookRewardGet", "wait 3");
		Assert.Equal(301, Level(game));
		Assert.Equal(2, game.Get(TD + "resDataList[0].IHave"));
		Assert.Equal(dia + 30, Num(game, PD + "GameDiamond"));
		Assert.Equal(dia + 30, Label(game, "UIGame/lblGameDiamond"));
	}

	// 6 chef
	[Fact]
	public void ChefLevelUpPaysThePriceShownAndRaisesTapPower()
	{
		using GameSession game = NewGame();
		TapFor(game, Label(game, "CharMgr/lblLevelUpPrice"));
		decimal gold = Gold(game), price = Label(game, "CharMgr/lblLevelUpPrice"), abil = Num(game, PD + "CurCAbil");
		game.Run("press CharMgr.BtnLevelUpPressed");
		Assert.Equal(gold - price, Gold(game));
		Assert.Equal("Lv.2", game.Label("CharMgr/lblCharLevel"));
		Assert.True(Num(game, PD + "CurCAbil") > abil && Label(game, "CharMgr/lblLevelUpPrice") > price);
		// short of gold: the fake button, nothing changes
		gold = Gold(game);
		game.Run("press CharMgr.BtnLevelUpPressed", "press CharMgr.BtnLv10Pressed");
		Assert.Equal(gold, Gold(game));
		Assert.Equal(2, game.Get(PD + "CharLevel"));
		Assert.True(On(game, "CharMgr.goBtnLevelUpFake") && On(game, "CharMgr.goBtnLv10Fake") && !On(game, "CharMgr.goBtnLevelUp"));
		// three quick level-ups open the 10 and 100 buttons at their prices
		AddGold(game, "100000000000");
		game.Run(Times("press CharMgr.BtnLevelUpPressed", 3));
		Assert.True(On(game, "CharMgr.goGroupLvUp"));
		gold = Gold(game);
		price = Price(game, "CharMgr.biLevelUpPrice10", "CharMgr/lblLvUp10");
		game.Run("press CharMgr.BtnLv10Pressed");
		Assert.Equal(15, game.Get(PD + "CharLevel"));
		Assert.Equal(gold - price, Gold(game));
		gold = Gold(game);
		price = Price(game, "CharMgr.biLevelUpPrice100", "CharMgr/lblLvUp100");
		game.Run("press CharMgr.BtnLv100Pressed");
		Assert.Equal(115, game.Get(PD + "CharLevel"));
		Assert.Equal(gold - price, Gold(game));
		game.Run("pause");
		Assert.Equal(115L, game.Db("SELECT CharLevel FROM PlayData"));
	}

	// 7 staff
	[Fact]
	public void StaffHiredForGoldPayEveryBonusTimeAndLevelInSteps()
	{
		using GameSession game = NewGame();
		// short of gold: nothing changes
		decimal gold = Gold(game);
		game.Run("press ManageItem.BtnMarketStaffLevelUpGoldPressed");
		Assert.Equal(0, game.Get(TD + "manageDataList[0].Level"));
		Assert.Equal(gold, Gold(game));
		Assert.True(On(game, "ManageItem.goBtnLevelUpGoldFake"));
		// the first hire starts the income timer
		TapFor(game, Label(game, "MarketStaffItem(Clone)/lblLevelUpGold"));
		gold = Gold(game);
		decimal price = Label(game, "MarketStaffItem(Clone)/lblLevelUpGold");
		game.Run("press ManageItem.BtnMarketStaffLevelUpGoldPressed");
		Assert.Equal(gold - price, Gold(game));
		Assert.Equal("Lv.1", game.Label("MarketStaffItem(Clone)/lblLevel"));
		float fTime = (float)game.Get("ManageMgr.fMSTimeList[0]");
		decimal bonus = Num(game, "ManageMgr.biCurBonusList[0]"), earned = Num(game, PD + "CurManage");
		game.Run("wait " + (fTime * 2 + 0.1f).ToString(CultureInfo.InvariantCulture));
		Assert.Equal(earned + 2 * bonus, Num(game, PD + "CurManage"));
		// three quick hires open the 10, 100 and 10000 buttons at their prices
		AddGold(game, "100000000000");
		game.Run(Times("press ManageItem.BtnMarketStaffLevelUpGoldPressed", 3));
		string[] arBtn = { "BtnLevelUpGold10Pressed", "BtnLevelUpGold100Pressed", "BtnLevelUpGold100000Pressed" };
		string[] arLabel = { "lblLvUp10", "lblLvUp100", "lblLvUp10000" };
		string[] arPrice = { "biMSPrice10List", "biMSPrice100List", "biMSPrice10000List" };
		int iLevel = 4;
		for (int i = 0; i < 3; i++)
		{
			gold = Gold(game);
			price = Price(game, "ManageMgr." + arPrice[i] + "[0]", "MarketStaffItem(Clone)/" + arLabel[i]);
			game.Run("press ManageItem." + arBtn[i]);
			iLevel += new[] { 10, 100, 10000 }[i];
			Assert.Equal(iLevel, game.Get(TD + "manageDataList[0].Level"));
			Assert.Equal(gold - price, Gold(game));
		}
		game.Run("pause");
		Assert.Equal((long)iLevel, game.Db("SELECT Level FROM ManageData WHERE ID = 1"));
	}

	// 8 skills
	[Fact]
	public void SkillsLevelUpForGoldAndWorkForTheirTimeThenCoolDown()
	{
		using GameSession game = NewGame();
		DishTo(game, 17);	// a dish that takes more than the cook-damage skill
		AddGold(game, "100000000");
		decimal gold = Gold(game), price = Label(game, "SkillItem(Clone)/lblUpgradePrice");
		game.Run("press SkillItem.BtnUpgradePressed");
		Assert.Equal(gold - price, Gold(game));
		Assert.Equal(2, game.Get(TD + "skillDataList[0].Level"));
		Assert.True(Label(game, "SkillItem(Clone)/lblUpgradePrice") > price);
		// after three quick level-ups, ten at once
		game.Run(Times("press SkillItem.BtnUpgradePressed", 2));
		gold = Gold(game);
		price = Price(game, "SkillMgr.biSkillPrice10List[0]", "SkillItem(Clone)/lblLvUp10");
		game.Run("press SkillItem.BtnUpgrade10Pressed");
		Assert.Equal(14, game.Get(TD + "skillDataList[0].Level"));
		Assert.Equal(gold - price, Gold(game));
		AddGold(game, "1" + new string('0', 27));	// each level costs half as much again
		gold = Gold(game);
		price = Price(game, "SkillMgr.biSkillPrice100List[0]", "SkillItem(Clone)/lblLvUp100");
		game.Run("press SkillItem.BtnUpgrade100Pressed");
		Assert.Equal(114, game.Get(TD + "skillDataList[0].Level"));
		Assert.Equal(gold - price, Gold(game));
		// each skill: its effect at once, its cooldown blocks its button
		decimal abil = Num(game, "CAbilMgr.Instance.biAbil"), hp = HP(game);
		game.Run("press SkillMgr.InvokeSkillCookDamage");
		Assert.True(hp - HP(game) >= 10 * abil);
		game.Run("press SkillMgr.InvokeSkillCAbil", "press SkillMgr.InvokeSkillGoldTap", "press SkillMgr.InvokeSkillAutoTap");
		Assert.True(Num(game, "CAbilMgr.Instance.biAbil") > abil);
		Assert.True((bool)game.Get("ATapMgr.bAutoTap"));
		gold = Gold(game);
		game.Run(TAP);
		Assert.Equal(gold + Num(game, "CRewardMgr.Instance.biGTap"), Gold(game));
		for (int i = 0; i < 4; i++)
		{
			Assert.Equal(1, game.Get(TD + $"skillDataList[{i}].UseCount"));
			Assert.False((bool)game.Get($"SkillMgr.arBtnSkillInvoke[{i}].isEnabled"));
		}
		// the effects end with their time (30 s); the cooldown of the first (60 s) ends later
		game.Run("wait 31");
		Assert.Equal(abil, Num(game, "CAbilMgr.Instance.biAbil"));
		Assert.False((bool)game.Get("ATapMgr.bAutoTap") || (bool)game.Get("GTapMgr.Instance.bIncNow"));
		Assert.False((bool)game.Get("SkillMgr.arBtnSkillInvoke[0].isEnabled"));
		game.Run("wait 30");
		Assert.True((bool)game.Get("SkillMgr.arBtnSkillInvoke[0].isEnabled"));
		Assert.False((bool)game.Get("SkillMgr.arBtnSkillInvoke[1].isEnabled"));
		game.Run("pause");
		Assert.Equal(114L, game.Db("SELECT Level FROM SkillData WHERE ID = 1"));
	}

	// 9 passives
	[Fact]
	public void PassivesOpenWithDishesAndLevelUpForDiamonds()
	{
		using GameSession game = NewGame();
		// the first dish opened the first passive
		Assert.Equal(1, game.Get(TD + "pasvDataList[0].Level"));
		// short of diamonds: the diamond panel, nothing changes
		game.Run("press PasvItem.BtnUpgradePressed");
		Assert.True(On(game, "UIGame.goPanelDiaBuy"));
		Assert.Equal(1, game.Get(TD + "pasvDataList[0].Level"));
		game.Run("press UIGame.BtnPopupClosePressed");
		// the day's attendance reward pays for a level
		game.Run("press AttendMgr.BtnGetRewPressed");
		decimal dia = Num(game, PD + "GameDiamond"), price = Label(game, "PasvItem(Clone)/lblPrice");
		decimal unit10 = Num(game, "CAbilMgr.Instance.biAbilUnit10");
		game.Run("press PasvItem.BtnUpgradePressed");
		Assert.Equal(dia - price, Num(game, PD + "GameDiamond"));
		Assert.Equal(2, game.Get(TD + "pasvDataList[0].Level"));
		Assert.True(Num(game, "CAbilMgr.Instance.biAbilUnit10") > unit10);
		Assert.False(On(game, "UIGame.goPanelDiaBuy"));
		game.Run("pause");
		Assert.Equal(2L, game.Db("SELECT Level FROM PasvData WHERE ID = 1"));
	}

	[Fact]
	public void TimedPassivesHitBySelfEvery7_5And3Seconds()
	{
		using GameSession game = NewGame();
		DishTo(game, 100);
		// each hit starts its timer again and shows its number: watch the frames between hits
		// (the timers and effects are read straight, a scene search per frame is slow)
		object[] arTap = { game.Get("CertMgr.secTap7"), game.Get("CertMgr.secTap5"), game.Get("CertMgr.secTap3") };
		object[] arEfc = ((IEnumerable)game.Get("CertMgr.secTapEfcList")).Cast<object>().Select(o => o.GetType().GetProperty("gameObject").GetValue(o)).ToArray();
		FieldInfo fiTick = arTap[0].GetType().GetField("fEfcTick", BindingFlags.NonPublic | BindingFlags.Instance);
		List<int>[] arHit = { new List<int>(), new List<int>(), new List<int>() };
		float[] arTick = new float[3];
		bool[] arOn = new bool[3];
		int iShown = 0;
		for (int f = 0; f < 450; f++)
		{
			game.Run("wait 0.0333");
			for (int i = 0; i < 3; i++)
			{
				float fTick = (float)fiTick.GetValue(arTap[i]);
				if (f > 0 && fTick > arTick[i] + 0.5f)
					arHit[i].Add(f);
				arTick[i] = fTick;
				bool bOn = (bool)arEfc[i].GetType().GetProperty("activeSelf").GetValue(arEfc[i]);
				iShown += bOn && !arOn[i] ? 1 : 0;
				arOn[i] = bOn;
			}
		}
		int[] arPeriod = { 7, 5, 3 };
		for (int i = 0; i < 3; i++)
		{
			Assert.True(arHit[i].Count >= 2);
			for (int j = 1; j < arHit[i].Count; j++)
				Assert.InRange(arHit[i][j] - arHit[i][j - 1], arPeriod[i] * 30 - 1, arPeriod[i] * 30 + 1);
		}
		Assert.True(iShown >= arHit.Sum(l => l.Count) - 1);
		// a hit cooks with the cooking power
		string sShown = "";
		for (int f = 0; f < 100 && sShown == ""; f++)
			sShown = game.Run("wait 0.0333", "show EfcSecTap");
		Assert.Contains(string.Format(" = {0:#,0}\n", Num(game, "CAbilMgr.Instance.biAbil")), sShown);
	}

	// 10 prestige
	[Fact]
	public void NewRestaurantFromLevel101PaysPrestigeAndStartsTheRunOver()
	{
		using GameSession game = NewGame();
		DishTo(game, 100);
		Assert.True(On(game, "PrestigeMgr.goBtnNewRestaurantFake") && !On(game, "PrestigeMgr.goBtnNewRestaurant"));
		DishTo(game, 101);
		Assert.True(On(game, "PrestigeMgr.goBtnNewRestaurant") && !On(game, "PrestigeMgr.goBtnNewRestaurantFake"));
		// a run to start over: chef levels and a staff member
		game.Run("press CharMgr.BtnLevelUpPressed", "press ManageItem.BtnMarketStaffLevelUpGoldPressed");
		decimal prs = Num(game, PD + "GamePrestige"), dia = Num(game, PD + "GameDiamond");
		game.Run("press UIGame.BtnMenuOpenPressed 4", "press UIGame.BtnNewResOpenPressed");
		Assert.True(On(game, "UIGame.goPanelNewRestaurant"));
		decimal pay = Label(game, "UIGame/lblNewResPrs");
		Assert.True(Label(game, "UIGame/lblNewResPrsAds") > pay);
		game.Run("press UIGame.BtnNewResPressed");
		Assert.False(On(game, "UIGame.goPanelNewRestaurant"));
		// the first restaurant also wins its card (list position 8) and the card's prestige
		Assert.Equal(2, game.Get(TD + "cardDataList[8].IHave"));
		pay += Num(game, TD + "cardDataList[8].RewPrs");
		Assert.Equal(prs + pay, Num(game, PD + "GamePrestige"));
		Assert.Equal(prs + pay, Label(game, "UIGame/lblGamePrestige"));
		Assert.Equal(dia, Num(game, PD + "GameDiamond"));
		Assert.Equal(0, Gold(game));
		Assert.Equal("Lv.1", game.Label("UIGame/lblCookLevel"));
		Assert.Equal("Lv.1", game.Label("CharMgr/lblCharLevel"));
		Assert.Equal(0, game.Get(TD + "manageDataList[0].Level"));
		Assert.True(On(game, "PrestigeMgr.goBtnNewRestaurantFake"));
		game.Run("pause");
		Assert.Equal(1L, game.Db("SELECT CookLevel FROM PlayData"));
		Assert.Equal("1", game.Db("SELECT NewResCount FROM PlayData"));
		Assert.Equal((prs + pay).ToString(), game.Db("SELECT GamePrestige FROM PlayData"));
		Assert.Equal(0L, game.Db("SELECT MAX(Level) FROM ManageData"));
	}

	[Fact]
	public void NewRestaurantAfterAnAdPaysMoreAndPrestigeBuysUpgrades()
	{
		using GameSession game = NewGame();
		DishTo(game, 101);
		decimal prs = Num(game, PD + "GamePrestige");
		game.Run("press UIGame.BtnNewResOpenPressed");
		decimal pay = Label(game, "UIGame/lblNewResPrsAds") + Num(game, TD + "cardDataList[8].RewPrs");
		game.Run("press UIGame.BtnNewResAdsPressed", "wait 1");
		Assert.Equal(prs + pay, Num(game, PD + "GamePrestige"));
		Assert.Equal(1, Level(game));
		// an upgrade for prestige, its bonus on the cooking power
		prs = Num(game, PD + "GamePrestige");
		decimal price = Label(game, "PrestigeItem(Clone)/lblUpgradePrice"), abil = Num(game, "CAbilMgr.Instance.biAbil");
		game.Run("press PrestigeItem.BtnUpgradePressed");
		Assert.Equal(prs - price, Num(game, PD + "GamePrestige"));
		Assert.Equal(1, game.Get(TD + "prestigeDataList[0].Level"));
		Assert.True(Num(game, "CAbilMgr.Instance.biAbil") > abil);
		// short of prestige: the no-prestige panel, nothing changes
		object level = null;
		for (int i = 0; i < 40 && !On(game, "UIGame.goPanelMessage"); i++)
		{
			level = game.Get(TD + "prestigeDataList[0].Level");
			prs = Num(game, PD + "GamePrestige");
			game.Run("press PrestigeItem.BtnUpgradePressed");
		}
		Assert.Equal("Not enough prestige.", game.Label("UIGame/lblMessage"));
		Assert.Equal(level, game.Get(TD + "prestigeDataList[0].Level"));
		Assert.Equal(prs, Num(game, PD + "GamePrestige"));
		// with a restaurant opened and an upgrade bought, the guide is done for good
		game.Run("press UIGame.BtnPopupClosePressed", "press UIGame.BtnMenuOpenPressed 4", "press UIGame.BtnMenuClosePressed");
		Assert.Equal(7, Pref(game, "tutofirst"));
	}
}
