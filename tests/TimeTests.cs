using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

// Attendance, commute rewards, offline time, boosts and saving, run from the start.
public class TimeTests
{
	// a first run through the prologue's skip to the game screen, today's attendance taken
	static GameSession NewGame()
	{
		GameSession game = new GameSession();
		game.Run("wait 3", "press PrologueMgr.BtnSkipPressed", "wait 3", "press AttendMgr.BtnGetRewPressed");
		return game;
	}

	// a saved new game whose database the test then changes (input), started again
	static GameSession Restart(string sSql)
	{
		GameSession game = NewGame();
		game.Run("pause");
		game.Dispose();
		game.Db(sSql);
		GameSession again = new GameSession(game.sData);
		again.Run("wait 3");
		return again;
	}

	static long Num(string s)
	{
		return long.Parse(new string(s.Where(char.IsDigit).ToArray()));
	}

	static long Gold(GameSession game)
	{
		return Num(game.Label("UIGame/lblGameMoney"));
	}

	static bool Shown(GameSession game, string sPath)
	{
		return (bool)game.Get(sPath + ".activeSelf");
	}

	// the notifications the Android stand-in holds
	static int Notifications(GameSession game)
	{
		Type t = game.Get("TapChefPluginMgr._AndroidpluginClass").GetType().BaseType;
		return ((IDictionary)t.GetField("notifications").GetValue(null)).Count;
	}

	// NotiRewMgr times the commute bonus on the device clock (DateTime.Now), which `clock` leaves
	// alone: the stored start is moved to now, as when the hours have passed
	static void Due(GameSession game, string sKey)
	{
		string[] ar = ((string)game.Call("UnityEngine.PlayerPrefs", "GetString", sKey, "")).Split('@');
		// none stored: it would fall on a day whose bonus is taken (before 11:00 for the short one)
		if (ar.Length < 3)
			return;
		ar[2] = DateTime.Now.AddMinutes(-1).Ticks.ToString();
		game.Call("UnityEngine.PlayerPrefs", "SetString", sKey, string.Join("@", ar));
	}

	#region Attendance
	[Fact]
	public void ANewDayAddsItsRowRaisesStreakAndGradeRefillsInvitationsAndTheClaimPaysOnce()
	{
		using GameSession game = Restart("UPDATE SubData SET ContestInvitation = 0");
		Assert.Equal(0, game.Get("TCDataMgr.subData.ContestInvitation"));	// the same day refills nothing
		Assert.False(Shown(game, "AttendMgr.goPanelAttend"));
		game.Run("clock 24", "pause", "resume");
		Assert.Equal(3, game.Get("TCDataMgr.subData.ContestInvitation"));
		Assert.Equal("3 / 3", game.Label("ContestStartMgr/lblInvitation"));	// the entry screen is redrawn
		Assert.True(Shown(game, "ContestStartMgr.goBtnInvitation"));
		Assert.True(Shown(game, "AttendMgr.goPanelAttend"));
		Assert.Equal(2L, game.Db("SELECT COUNT(*) FROM AttendData"));
		Assert.Equal("Week 1, day 2 attendance reward", game.Label("lblAttendDay"));
		Assert.Equal("20", game.Label("lblAttendRew"));
		long lDia = Num(game.Label("lblGameDiamond"));
		game.Run("press AttendMgr.BtnGetRewPressed", "press AttendMgr.BtnGetRewPressed");
		Assert.Equal(lDia + 20, Num(game.Label("lblGameDiamond")));
		Assert.False(Shown(game, "AttendMgr.goPanelAttend"));
		// an unclaimed day holds the streak; day 7 of week 1 gives the attendance hat
		game.Run("clock 24", "pause", "resume", "clock 24", "pause", "resume");
		Assert.Equal("Week 1, day 3 attendance reward", game.Label("lblAttendDay"));
		for (int i = 3; i <= 7; i++)
			game.Run("press AttendMgr.BtnGetRewPressed", "clock 24", "pause", "resume");
		Assert.Equal("Week 2, day 1 attendance reward", game.Label("lblAttendDay"));
		Assert.Equal(2, game.Get("TCDataMgr.playData.AttendGrade"));
		Assert.Equal(2L, game.Db("SELECT IHave FROM CustomPData WHERE MGroup = 4 AND MNum = 29"));
	}

	[Fact]
	public void WithoutTheTimeServerAttendanceWaitsAndComesOnceALaterRequestIsAnswered()
	{
		GameSession first = NewGame();
		first.Run("pause");
		first.Dispose();
		using GameSession game = new GameSession(first.sData);
		string sUrl = Environment.GetEnvironmentVariable("TIME_SERVER_URL");
		Environment.SetEnvironmentVariable("TIME_SERVER_URL", null);	// the server does not answer
		game.Run("wait 3", "clock 24", "pause", "resume", "wait 31");
		Assert.False(Shown(game, "AttendMgr.goPanelAttend"));
		Environment.SetEnvironmentVariable("TIME_SERVER_URL", sUrl);
		game.Run("wait 31");	// asked again every 30 s
		Assert.True(Shown(game, "AttendMgr.goPanelAttend"));
		Assert.Equal("Week 1, day 2 attendance reward", game.Label("lblAttendDay"));
	}
	#endregion

	#region Commute rewards
	[Fact]
	public void APauseSchedulesBothCommuteBonusesAndAResumeInTheirWindowsPaysEachOnce()
	{
		using GameSession game = NewGame();
		game.Run("pause");
		Assert.Equal(2, Notifications(game));
		Due(game, "notishort");
		Due(game, "notilong");
		game.Run("resume");
		Assert.Equal(0, Notifications(game));
		Assert.True(Shown(game, "UIGame.goPanelTimeShort"));
		Assert.True(Shown(game, "UIGame.goPanelTimeLong"));
		long lBonus = Num(game.Label("lblTimeShortGold")) + Num(game.Label("lblTimeLongGold")), lGold = Gold(game);
		game.Run("press UIGame.BtnTimeShortPressed", "press UIGame.BtnTimeLongPressed");
		Assert.True(Gold(game) >= lGold + lBonus);
		// the day's bonuses are taken: no panel again
		game.Run("pause");
		Due(game, "notishort");
		Due(game, "notilong");
		game.Run("resume");
		Assert.False(Shown(game, "UIGame.goPanelTimeShort"));
		Assert.False(Shown(game, "UIGame.goPanelTimeLong"));
	}
	#endregion

	#region Offline time
	[Fact]
	public void TimeAwayRunsTheTimersDownAndPaysStaffIncomeCappedByTheCashBox()
	{
		using GameSession game = Restart("UPDATE PlayData SET GameMoney = '30000'");
		// a staff member, skill 1's 60 s cooldown, the free-diamond ad's 5 min and the auto-cook ad's 5 min
		game.Run("press ManageMgr.BtnMarketStaffLevelUpGoldPressed 0", "press SkillMgr.BtnLvUpPressed 0", "press SkillMgr.InvokeSkillCookDamage",
			"press ShopMgr.BtnBuyShopPressed 1 0", "wait 2", "press UIGame.BtnAdsRewPressed", "press ACookMgr.BtnEventPressed", "wait 2", "press UIGame.BtnAdsRewPressed");
		Assert.NotNull(game.Label("arLblSkillReuse0"));
		Assert.True((int)game.Get("ShopMgr.leftTimeList[0].LeftTime") > 0);
		Assert.True(Shown(game, "UseTimeMgr.arGoBoostIcon[4]"));
		game.Run("pause", "clock 5", "resume");
		Assert.Null(game.Label("arLblSkillReuse0"));
		Assert.Equal(0, game.Get("ShopMgr.leftTimeList[0].LeftTime"));
		Assert.False(Shown(game, "UseTimeMgr.arGoBoostIcon[4]"));
		Assert.Equal(0, game.Get("ACookMgr.leftTime.LeftTime"));
		// 300 gold every 3 s at 70 %, for the cash box's 2 hours, not the 5 away
		long lEarned = Num(game.Label("lblMessage"));
		Assert.InRange(lEarned, 480000, 504001);
	}
	#endregion

	#region Boosts
	[Fact]
	public void EachBoosterSetsItsEffectIconAndCountdownKeptAcrossARestart()
	{
		string sData;
		using (GameSession game = Restart("UPDATE PlayData SET GameDiamond = '500'"))
		{
			sData = game.sData;
			long lTap = Num(game.Label("lblCAbil").Split(' ')[0]), lReward = Num(game.Label("lblCookReward")), lBonus = Num(game.Label("lblCurBonus"));
			game.Run("press ShopMgr.BtnBuyShopPressed 2 2", "press ShopMgr.BtnBuyShopPressed 2 3", "press ShopMgr.BtnBuyShopPressed 2 4");
			Assert.Contains(string.Format("(+{0:#,0})", lTap * 2), game.Label("lblCAbil"));
			Assert.Equal(lBonus * 3, Num(game.Label("lblCurBonus")));
			Assert.Equal(lReward * 3, Num(game.Label("lblCookReward")));
			object oCooked = game.Get("TCDataMgr.playData.CookingCount");
			game.Run("press ShopMgr.BtnBuyShopPressed 2 5", "wait 10");
			Assert.NotEqual(oCooked, game.Get("TCDataMgr.playData.CookingCount"));	// cooked with no tap
			for (int i = 0; i < 4; i++)
				Assert.Equal("10m", game.Label("arLblBoostTime" + i));
			game.Run("pause");
		}
		using (GameSession game = new GameSession(sData))
		{
			game.Run("wait 3");
			for (int i = 0; i < 4; i++)
				Assert.Equal("10m", game.Label("arLblBoostTime" + i));
			Assert.True((bool)game.Get("CAbilMgr.Instance.bBoost"));
			Assert.True((bool)game.Get("MMoneyMgr.Instance.bBoost"));
			Assert.True((bool)game.Get("CRewardMgr.Instance.bBoost"));
			Assert.True((bool)game.Get("ACookMgr.bAutoCook"));
		}
	}

	[Fact]
	public void TheAutoCookAdGivesFiveMinutesAndItsCooldownAndPaidAutoCookReplacesIt()
	{
		using GameSession game = Restart("UPDATE PlayData SET GameDiamond = '500'");
		game.Run("press ACookMgr.BtnEventPressed", "wait 2", "press UIGame.BtnAdsRewPressed");
		Assert.Equal("5m", game.Label("arLblBoostTime4"));
		Assert.True((bool)game.Get("ACookMgr.bAutoCookAds"));
		Assert.False((bool)game.Get("ACookMgr.btnEvent.isEnabled"));
		Assert.Equal("05:00", game.Label("lblEventTime"));
		game.Run("press ShopMgr.BtnBuyShopPressed 2 5");
		Assert.False(Shown(game, "UseTimeMgr.arGoBoostIcon[4]"));
		Assert.Equal(0, game.Get("UseTimeMgr.boostLeftTimeList[4].LeftTime"));
		Assert.True((bool)game.Get("ACookMgr.bAutoCook"));
	}

	[Fact]
	public void AutoTapBoostsQueueBackToBackAndHoldToTapStaysOffWhileItsPackIsUnpaid()
	{
		using GameSession game = Restart("UPDATE PlayData SET GameMoney = '1000000'");
		// skill 4 twice, its cooldown cleared by the shop's reset ad between
		game.Run("press SkillMgr.BtnLvUpPressed 3", "press SkillMgr.InvokeSkillAutoTap",
			"press ShopMgr.BtnBuyShopPressed 2 10", "wait 2", "press UIGame.BtnAdsRewPressed", "press SkillMgr.InvokeSkillAutoTap");
		Assert.Equal(2, ((IList)game.Get("ATapMgr.sAutoTapQList")).Count);
		game.Run("wait 31");
		Assert.Single((IList)game.Get("ATapMgr.sAutoTapQList"));
		Assert.True((bool)game.Get("ATapMgr.bAutoTap"));
		game.Run("wait 30");
		Assert.False((bool)game.Get("ATapMgr.bAutoTap"));
		// the octo-touch pack's purchase fails unpaid
		game.Run("press ShopMgr.BtnBuyShopPressed 0 0", "press UIGame.BtnConfirmYesPressed", "wait 1", "press GetTouch.GetUITouchEvent");
		Assert.False((bool)game.Get("GetTouch.bOctoTap"));
		Assert.False(Shown(game, "UseTimeMgr.arGoBoostIcon[5]"));
	}
	#endregion

	#region Saving
	[Fact]
	public void APauseSavesPlayDataTimersCustomizingAndMissionAndTheNextStartReadsThemBack()
	{
		// input: a tap mission as the current one
		GameSession game = Restart("UPDATE CurMissionData SET Desc = 'mssdesc_tap', MssType = 0, SubType = 0, MssCond = 100, CurCond = 0");
		game.Run("press GetTouch.GetUITouchEvent", "press GetTouch.GetUITouchEvent", "press KitchenMgr.BtnChangeColorPressed 8",
			"press ACookMgr.BtnEventPressed", "wait 2", "press UIGame.BtnAdsRewPressed", "pause");
		// the game saves on pause (a device pauses an app before it ends); it has no quit handler
		game.Dispose();
		Assert.Equal(2L, game.Db("SELECT CurCond FROM CurMissionData"));
		using GameSession again = new GameSession(game.sData);
		again.Run("wait 3");
		Assert.Equal(game.Db("SELECT TapCount FROM PlayData"), again.Get("TCDataMgr.playData.TapCount").ToString());
		Assert.Equal(2, again.Get("TCDataMgr.Instance.curMissionData.CurCond"));
		Assert.Equal(1, again.Get("TCDataMgr.customizeData.WallColor"));
		Assert.Equal("5m", again.Label("arLblBoostTime4"));
	}

	[Fact]
	public void EnteringTheContestSavesLikeAPause()
	{
		using GameSession game = NewGame();
		game.Run("press KitchenMgr.BtnChangeColorPressed 8", "press ACookMgr.BtnEventPressed", "wait 2", "press UIGame.BtnAdsRewPressed",
			"press ContestStartMgr.BtnContestPressed", "wait 3");
		Assert.Contains("ContestScene", game.Run("scene"));
		Assert.Equal(1L, game.Db("SELECT WallColor FROM CustomizeData"));
		Assert.True((long)game.Db("SELECT LeftTime FROM LeftTimeData WHERE TYPE = 4 AND NUM = 4") > 0);
	}

	[Fact]
	public void AnOlderDatabaseIsUpgradedOnTheNextStartKeepingItsData()
	{
		GameSession game = NewGame();
		game.Run("press KitchenMgr.BtnChangeColorPressed 8", "pause");
		game.Dispose();
		// the save as the version-2 step (ConnectDBMgr.UpdateDB) finds it: DBVer 1, no SubData,
		// SkinData or ContestData, skin colours one lower, costume groups one higher; with the
		// update marks gone from the prefs, ReinitPlayData/SubData/LeftTimeData run too
		foreach (string s in new[] { "UPDATE DatabaseInfo SET DBVer = 1", "DROP TABLE SubData", "DROP TABLE SkinData", "DROP TABLE ContestData",
			"UPDATE CustomizeData SET SkinColor = SkinColor - 1", "UPDATE CustomPData SET MGroup = MGroup + 1" })
			game.Db(s);
		string sPrefs = Path.Combine(game.sData, "PlayerPrefs.json");
		JsonObject prefs = JsonNode.Parse(File.ReadAllText(sPrefs)).AsObject();
		foreach (string s in new[] { "updateplay", "updatesub", "updatelt" })
			prefs.Remove(s);
		File.WriteAllText(sPrefs, prefs.ToJsonString());
		using GameSession again = new GameSession(game.sData);
		Assert.DoesNotContain("!!", again.Run("wait 3", "show"));
		Assert.Equal(2L, again.Db("SELECT DBVer FROM DatabaseInfo"));
		Assert.Equal(3L, again.Db("SELECT ContestInvitation FROM SubData"));
		Assert.Equal(0L, again.Db("SELECT SkinColor FROM CustomizeData"));
		Assert.Equal(5L, again.Db("SELECT MAX(MGroup) FROM CustomPData"));
		Assert.True((long)again.Db("SELECT COUNT(*) FROM SkinData") > 0);
		Assert.Equal(1, again.Get("TCDataMgr.customizeData.WallColor"));
		Assert.Equal(2, again.Call("UnityEngine.PlayerPrefs", "GetInt", "updatelt", -1));
	}
	#endregion
}
