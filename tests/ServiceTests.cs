/*
 * Drives a running game through text commands and reflection to check its ads, in-app store, cloud
 * save, Play Games, settings, external links, Android plugin and touch controls. Each test starts
 * a played session with Start, or reopens a kept data folder with new GameSession(sData) after the
 * first session is disposed. Commands such as "press", "wait", "pause" and "back" run through Run,
 * and results are read back through Get, Label, Db and the reflection helpers Set and Of. Before a
 * press, Ads chooses each ad network's result and Buy marks a product as paid. Printed captures
 * console output so link and leaderboard calls can be checked.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Xunit;

// The outside services through their stand-ins: rewarded ads, the store, cloud save, leaderboards,
// settings, links, the Android plugin, and the small drag and press controls.
public class ServiceTests
{
	// A restart of one game played past the prologue, on the game screen; sSql first changes its save
	static GameSession Start(string sSql = null, Action<GameSession> atTitle = null) => GameSession.Played(sSql, atTitle);

	/// <summary>
	/// Covers public and non-public, instance and static members, so Set and Of reach private
	/// fields and static state alike.
	/// </summary>
	const BindingFlags BF = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	// Sets a field or property of an object, or a static one of a type (enums by name)
	static void Set(object o, string sMember, object v)
	{
		// A Type argument means a static member, so the target is null; any other object is its
		// own target, looked up on its runtime type.
		Type t = o as Type ?? o.GetType();
		object target = o is Type ? null : o;
		// A field is preferred over a property of the same name; with neither, p is null and
		// reading PropertyType throws.
		FieldInfo f = t.GetField(sMember, BF);
		PropertyInfo p = t.GetProperty(sMember, BF);
		Type vt = f?.FieldType ?? p.PropertyType;
		// Unwraps a Nullable<T> member so a nullable enum still gets its string parsed to the
		// enum.
		vt = Nullable.GetUnderlyingType(vt) ?? vt;
		// Only string-to-enum is converted; any other value must already be the member's exact
		// type (0.5f for a float, not 0.5), or SetValue throws.
		if (v is string s && vt.IsEnum)
			v = Enum.Parse(vt, s);
		if (f != null)
			f.SetValue(target, v);
		else
			p.SetValue(target, v);
	}

	// A field or property of an object, or a static one of a type (a stand-in's state)
	static object Of(object o, string sMember)
	{
		Type t = o as Type ?? o.GetType();
		object target = o is Type ? null : o;
		// A null field value also falls through to the property lookup, which throws when no such
		// property exists.
		return t.GetField(sMember, BF)?.GetValue(target) ?? t.GetProperty(sMember, BF).GetValue(target);
	}

	// What each ad network has: a result name, or null for no ad ready
	static void Ads(GameSession g, string sUnity, string sVungle, string sAppLovin)
	{
		// Unity's result is set as given, even null, while Vungle and AppLovin turn null into
		// "NotReady".
		Set(g.GameType("UnityEngine.Advertisements.Advertisement"), "testResult", sUnity);
		Set(g.GameType("Vungle"), "testResult", sVungle ?? "NotReady");
		Set(g.GameType("AppLovin"), "testResult", sAppLovin ?? "NotReady");
	}

	// Steps of a Play Games incremental achievement, or a leaderboard's best score
	static object Play(GameSession g, string sDict, string sId)
	{
		// sDict is "steps" for incremental achievement progress or "scores" for leaderboard bests;
		// an id never reported yields null, which the sign-in tests poll and assert on.
		IDictionary dict = (IDictionary)Of(Of(g.GameType("GooglePlayGames.PlayGamesPlatform"), "Instance"), sDict);
		return dict.Contains(sId) ? dict[sId] : null;
	}

	static ulong Dia(GameSession g)
	{
		// Converted whatever numeric type GameDiamond holds, so expected totals can use ulong
		// arithmetic.
		return Convert.ToUInt64(g.Get("TCDataMgr.playData.GameDiamond"));
	}

	// One of the three drinks offered that is not gold (its amount moves with the cooking)
	static int Drink(GameSession g)
	{
		// When the first offered drink is 3 (gold), the second is picked: a list starting 3 gives
		// 1, any other start gives 0.
		return (int)g.Get("UIGame.iDrinkList[0]") != 3 ? 0 : 1;
	}

	/// <summary>
	/// The achievement id looked up in the "steps" dictionary.
	/// </summary>
	const string AC_Ads = "CgkIl7j56_IBEAIQDw";

	/// <summary>
	/// Five ads are watched: new restaurant, fairy, shop rubies, drink and auto cook, so AdsCount
	/// and the achievement steps both end at 5.
	/// </summary>
	[Fact]
	public void WatchedAdsCountAndGiveEachKindItsReward()
	{
		using GameSession game = Start("UPDATE PlayData SET CookLevel = 101");
		// a new restaurant (its prestige, and the new restaurant's card), through the first network
		game.Run("press UIGame.BtnNewResOpenPressed");
		// The prestige promised on the ad offer is a lower bound for the prestige shown after the
		// reward.
		ulong ulPrs = ulong.Parse(game.Label("lblNewResPrsAds"));
		game.Run("press UIGame.BtnNewResAdsPressed", "wait 0.5");
		Assert.True(ulong.Parse(game.Label("lblGamePrestige")) >= ulPrs);
		Assert.Equal(1UL, Convert.ToUInt64(game.Get("TCDataMgr.playData.NewResCount")));
		ulong ulDia = Dia(game);
		// the fairy
		game.Run("press UIGame.OpenPanelFairy 0", "press UIGame.BtnFairyAdsPressed", "wait 1", "press UIGame.BtnFairyROKPressed");
		// The fairy's ad reward is 30 rubies.
		Assert.Equal(ulDia + 30, Dia(game));
		// shop rubies, through the second network
		Ads(game, null, "Finished", "Finished");
		game.Run("press ShopMgr.BtnBuyShopPressed 1 0", "wait 1", "press UIGame.BtnAdsRewPressed");
		Assert.Equal(ulDia + 40, Dia(game));
		// a drink, through the third: the ad's tier
		Ads(game, null, null, "Finished");
		game.Run("press DrinkMgr.BtnEventPressed");
		game.Run("press UIGame.BtnDrinkPressed " + Drink(game));
		string sAdsTier = game.Label("lblSurpriseAds");
		game.Run("press UIGame.BtnSurpriseAdsPressed", "wait 1");
		// The reward popup shows the ad tier taken from the surprise panel.
		Assert.Equal(sAdsTier, game.Label("lblAdsRew"));
		game.Run("press UIGame.BtnAdsRewPressed");
		Assert.Equal(1UL, Convert.ToUInt64(game.Get("TCDataMgr.playData.DrinkCount")));
		// auto cook
		Ads(game, "Finished", null, null);
		game.Run("press ACookMgr.BtnEventPressed", "wait 1", "press UIGame.BtnAdsRewPressed");
		Assert.True((bool)game.Get("ACookMgr.bAutoCookAds"));
		Assert.Equal(5UL, Convert.ToUInt64(game.Get("TCDataMgr.playData.AdsCount")));
		// Compared as objects, so the stored step count must be a boxed int.
		Assert.Equal(5, Play(game, "steps", AC_Ads));
	}

	[Fact]
	public void SkippedOrFailedAdsUndoTheirOfferAndAFailedOneSaysSo()
	{
		using GameSession game = Start("UPDATE PlayData SET CookLevel = 101");
		ulong ulDia = Dia(game);
		// skipped: the fairy may come again, the shop row's cooldown is cleared, no message
		Ads(game, "Skipped", null, "Skipped");
		game.Run("press UIGame.OpenPanelFairy 0", "press UIGame.BtnFairyAdsPressed", "wait 0.5");
		// -1 means no fairy reward is selected, so the fairy can come again.
		Assert.Equal(-1, game.Get("FairyMgr.iSelectedReward"));
		Assert.False((bool)game.Get("UIGame.goPanelFairyR.activeSelf"));
		Ads(game, null, null, "Skipped");
		game.Run("press ShopMgr.BtnBuyShopPressed 1 0", "wait 1");
		// "00:00" on row 1, 0's timer shows the cooldown the ad started was cleared.
		Assert.Equal("00:00", game.Get("ShopMgr.arShopItemList[1][0].lblBuyTime.text"));
		Assert.False((bool)game.Get("UIGame.goPanelMessage.activeSelf"));
		// failed: the drink pays its free tier, auto cook stays off, the new restaurant waits
		Ads(game, "Failed", null, null);
		game.Run("press DrinkMgr.BtnEventPressed");
		game.Run("press UIGame.BtnDrinkPressed " + Drink(game));
		string sFree = game.Label("lblSurpriseFree");
		game.Run("press UIGame.BtnSurpriseAdsPressed", "wait 0.5");
		// A failed ad still pays the free tier shown on the surprise panel.
		Assert.Equal(sFree, game.Label("lblAdsRew"));
		Assert.Equal("The ad could not be shown. Try again later.", game.Label("lblMessage"));
		Ads(game, null, "Skipped", null);
		// The reward popup and the message are closed first, so the auto cook button is pressed on
		// the bare game screen.
		game.Run("press UIGame.BtnAdsRewPressed", "press UIGame.BtnPopupClosePressed", "press ACookMgr.BtnEventPressed", "wait 1");
		Assert.False((bool)game.Get("ACookMgr.bAutoCookAds"));
		Assert.True((bool)game.Get("UIGame.goPanelMessage.activeSelf"));
		game.Run("press UIGame.BtnNewResOpenPressed", "press UIGame.BtnNewResAdsPressed", "wait 1");
		Assert.True((bool)game.Get("UIGame.goPanelNewRestaurant.activeSelf"));
		Assert.Equal(0UL, Convert.ToUInt64(game.Get("TCDataMgr.playData.NewResCount")));
		// No rubies came from any of the skipped or failed ads, and none of them was counted.
		Assert.Equal(ulDia, Dia(game));
		Assert.Equal(0UL, Convert.ToUInt64(game.Get("TCDataMgr.playData.AdsCount")));
	}

	[Fact]
	public void WithNoAdReadyTheRewardFailsUntilThirtyAdsWereShownOrOneIsReady()
	{
		using (GameSession game = Start())
		{
			Ads(game, null, null, null);
			game.Run("press UIGame.OpenPanelFairy 0", "press UIGame.BtnFairyAdsPressed");
			Assert.Equal("The ad could not be shown. Try again later.", game.Label("lblMessage"));
			Assert.False((bool)game.Get("UIGame.goPanelFairyR.activeSelf"));
		}
		// The callback runs at the title, before the game screen; with showadscnt at 30, a missing
		// ad still pays and counts.
		using (GameSession game = Start(null, g => g.Call("UnityEngine.PlayerPrefs", "SetInt", "showadscnt", 30)))
		{
			Ads(game, null, null, null);
			game.Run("press UIGame.OpenPanelFairy 0", "press UIGame.BtnFairyAdsPressed");
			Assert.True((bool)game.Get("UIGame.goPanelFairyR.activeSelf"));
			Assert.Equal(1UL, Convert.ToUInt64(game.Get("TCDataMgr.playData.AdsCount")));
		}
		// none ready at the start, then one is: it is shown and its result still comes back
		using (GameSession game = Start(null, g => Ads(g, null, null, null)))
		{
			Ads(game, "Finished", null, null);
			game.Run("press UIGame.OpenPanelFairy 0", "press UIGame.BtnFairyAdsPressed", "wait 1");
			Assert.True((bool)game.Get("UIGame.goPanelFairyR.activeSelf"));
		}
	}

	/// <summary>
	/// Marks a product id as paid on the purchasing module, so its next purchase or restore
	/// succeeds.
	/// </summary>
	static void Buy(GameSession g, string sSku)
	{
		g.Call("UnityEngine.Purchasing.StandardPurchasingModule", "MarkBoughtForTest", sSku);
	}

	[Fact]
	public void TheStoreRefusesAnUnpaidPurchaseAndGivesABoughtOneOnce()
	{
		using GameSession game = Start();
		Assert.Equal(6 + 5, ((IList)Of(game.Get("IAPMgr.m_StoreController.products"), "listProduct")).Count);	// packs of rubies, paid packs
		ulong ulDia = Dia(game);
		// Row 1, column 1 of the shop, then the confirm popup's yes.
		string[] arBuy = { "press ShopMgr.BtnBuyShopPressed 1 1", "press UIGame.BtnConfirmYesPressed" };	// 100 rubies, $0.99
		game.Run(arBuy[0]);
		Assert.Equal("Buy Ruby Pouch for $0.99?", game.Label("lblConfirm"));
		game.Run(arBuy[1]);
		Assert.Equal("The purchase failed.", game.Label("lblMessage"));
		Assert.Equal(ulDia, Dia(game));
		Buy(game, "tapdish.dia1");
		game.Run(arBuy);
		Assert.Equal(ulDia + 100, Dia(game));
		game.Run("press UIGame.BtnPopupClosePressed");
		// The mark covers one purchase: the repeat fails and the rubies stay at + 100.
		game.Run(arBuy);
		Assert.Equal("The purchase failed.", game.Label("lblMessage"));
		Assert.Equal(ulDia + 100, Dia(game));
	}

	[Fact]
	public void PaidPacksFollowTheStoreOnceAndARestoreBringsThemBack()
	{
		// Run at the title, so these three packs are already paid when the store starts.
		Action<GameSession> packs = g => { Buy(g, "tapdish.octostouch"); Buy(g, "tapdish.beenpack"); Buy(g, "tapdish.rmvinterstitial"); };
		ulong ulDia;
		string sData;
		using (GameSession game = Start(null, packs))
		{
			sData = game.sData;
			ulDia = Dia(game);
			// 300 + 500 + 100 = 900 rubies, counted from none.
			Assert.Equal(300UL + 500 + 100, ulDia);	// each pack's rubies, from none
			Assert.True((bool)game.Get("GetTouch.bOctoTap"));
			Assert.True((bool)game.Get("PetMgr.bPetBeen"));
			Assert.True((bool)game.Get("Global.bRmvInterstitial"));
			Buy(game, "tapdish.rubypack1");
			// The restore pays the newly marked ruby pack (+ 1000), and the pause saves it.
			game.Run("press IAPMgr.RestorePurchases", "pause");
			Assert.Equal(ulDia + 1000, Dia(game));
		}
		// Same data folder, opened without Start; the same products are marked again, yet after 3
		// s the rubies have not grown, so nothing is paid twice.
		using (GameSession game = new GameSession(sData))
		{
			packs(game);
			Buy(game, "tapdish.rubypack1");
			game.Run("wait 3");
			Assert.Equal(ulDia + 1000, Dia(game));
		}
	}

	/// <summary>
	/// Opens the cloud scene and lets it load.
	/// </summary>
	static readonly string[] arSTR_Cloud = { "press UIGame.BtnCloudPressed", "wait 2" };
	/// <summary>
	/// Closes the completion popup and waits out the restart.
	/// </summary>
	static readonly string[] arSTR_CompOK = { "wait 1", "press GCloudMgr.BtnCompOKPressed", "wait 4" };

	[Fact]
	public void CloudSaveLoadsBackKeepingTheBackupThatRestoreCopiesBack()
	{
		using GameSession game = Start();
		ulong ulDia = Dia(game);
		game.Run(arSTR_Cloud);
		Assert.Contains("GCloudScene", game.Run("scene"));
		// Saving leads to the completion popup, and its OK sends the game back to the title.
		game.Run("press GCloudMgr.BtnSavePressed");
		Assert.Equal("Game loaded. The game will restart.", game.Label("lblPopupCompMsg"));
		Assert.Contains("TitleScene", game.Run("wait 1", "press GCloudMgr.BtnCompOKPressed", "wait 2", "scene"));
		// 30 rubies are earned after the save, so the local game differs from the cloud copy by
		// exactly that.
		game.Run("wait 3", "press UIGame.OpenPanelFairy 0", "press UIGame.BtnFairyAdsPressed", "wait 0.5", "press UIGame.BtnFairyROKPressed", "pause", "resume");
		Assert.Equal(ulDia + 30, Dia(game));
		// the cloud's game comes back; the one it replaced is the backup
		game.Run(arSTR_Cloud);
		game.Run("press GCloudMgr.BtnLoadPressed", "wait 1");
		Assert.Equal("Load the saved game from the cloud?", game.Label("lblPopupConfMsg1"));
		game.Run("press GCloudMgr.BtnConfirmYesPressed");
		game.Run(arSTR_CompOK);
		// The cloud copy replaced the local game, and the replaced database is kept as
		// CookingDatabase_bak.bytes in the data folder.
		Assert.Equal(ulDia, Dia(game));
		Assert.True(File.Exists(Path.Combine(game.sData, "CookingDatabase_bak.bytes")));
		// restoring the backup
		game.Run(arSTR_Cloud);
		// Copying the backup back needs the long wait before the completion popup appears.
		game.Run("press GCloudMgr.BtnReturnPressed", "wait 1", "press GCloudMgr.BtnConfirmYesPressed", "wait 10");
		game.Run(arSTR_CompOK);
		Assert.Equal(ulDia + 30, Dia(game));
		// leaving by the button and by the back key
		game.Run(arSTR_Cloud);
		Assert.Contains("GameScene", game.Run("press GCloudMgr.BtnBackToScenePressed", "wait 3", "scene"));
		game.Run(arSTR_Cloud);
		Assert.Contains("GameScene", game.Run("back", "wait 3", "scene"));
	}

	[Fact]
	public void CloudLoadWithNoSavedGameOrBackupSaysSo()
	{
		using GameSession game = Start();
		game.Run(arSTR_Cloud);
		// With no cloud save, the load's confirmation ends in a message instead of a restart.
		game.Run("press GCloudMgr.BtnLoadPressed", "wait 1", "press GCloudMgr.BtnConfirmYesPressed", "wait 1");
		Assert.Equal("No saved game found.", game.Label("lblMsg"));
		game.Run("back", "wait 1");
		Assert.Null(game.Label("lblMsg"));
		game.Run("press GCloudMgr.BtnReturnPressed", "wait 1", "press GCloudMgr.BtnConfirmYesPressed", "wait 1");
		Assert.Equal("No saved game found.", game.Label("lblMsg"));
		// The back key closed the message, so a second back still leaves the cloud scene showing.
		Assert.Contains("GCloudScene", game.Run("back", "wait 1", "scene"));
	}

	// What commands print, with what the stand-ins print to the console (links, logs)
	static string Printed(GameSession g, params string[] arLine)
	{
		// Both writers are saved and both streams go to one StringWriter; the finally puts them
		// back even if a command throws.
		TextWriter twOut = Console.Out, twErr = Console.Error;
		StringWriter sw = new StringWriter();
		Console.SetOut(sw);
		Console.SetError(sw);
		try
		{
			// Console lines written while the commands ran come first, followed by Run's own
			// returned text.
			sw.Write(g.Run(arLine));
		}
		finally
		{
			Console.SetOut(twOut);
			Console.SetError(twErr);
		}
		return sw.ToString();
	}

	/// <summary>
	/// The cook-level leaderboard id looked up in the "scores" dictionary.
	/// </summary>
	const string LB_CookLv = "CgkIl7j56_IBEAIQAQ";

	[Fact]
	public void SignedInThePlayerReportsTheCookLevelAndOpensTheBoards()
	{
		using GameSession game = Start();
		// Taps and waits half a second, up to 20 times (10 s of game time), until a score has been
		// reported.
		for (int i = 0; i < 20 && Play(game, "scores", LB_CookLv) == null; i++)
			game.Run("press GetTouch.GetUITouchEvent", "wait 0.5");
		// Compared as a boxed long, the type the reported score is stored as.
		Assert.Equal(Convert.ToInt64(game.Get("TCDataMgr.playData.CookLevelMax")), Play(game, "scores", LB_CookLv));
		Assert.Contains("PlayGames: leaderboard UI " + LB_CookLv, Printed(game, "press UIGame.BtnLeaderboardPressed"));
		Assert.Contains("PlayGames: achievements UI", Printed(game, "press UIGame.BtnGGAchievePressed"));
	}

	[Fact]
	public void SignedOutTheBoardsAskForASignInAndAchievementsWaitInTheQueue()
	{
		using GameSession game = Start();
		object user = Of(Of(game.GameType("GooglePlayGames.PlayGamesPlatform"), "Instance"), "localUser");
		// Signs the player out.
		Set(user, "authenticated", false);
		game.Run("press UIGame.OpenPanelFairy 0", "press UIGame.BtnFairyAdsPressed", "wait 0.5");
		// Signed out, the fairy ad's achievement step is not reported.
		Assert.Null(Play(game, "steps", AC_Ads));
		Assert.DoesNotContain("PlayGames", Printed(game, "press UIGame.BtnLeaderboardPressed"));
		Assert.Equal("Please sign in to Google Play Games first.", game.Label("lblMessage"));
		// Pressing the board asks for a sign-in, which sets authenticated back to true.
		Assert.True((bool)Of(user, "authenticated"));
		game.Run("wait 60");
		// After a minute the queued step has been reported as 1.
		Assert.Equal(1, Play(game, "steps", AC_Ads));
	}

	[Fact]
	public void ASavedLanguageReloadsEveryLabelAndIsKeptForTheNextStart()
	{
		string sData;
		using (GameSession game = Start())
		{
			sData = game.sData;
			game.Run("press SettingsMgr.TglLanguageSelected 1 true", "press SettingsMgr.SaveSettingsLang");
			Assert.Equal("저장", game.Label("SettingsMgr/lblBtnSave"));
			// The current dish name consists only of Hangul syllables and spaces.
			Assert.Matches("^[가-힣 ]+$", game.Label("lblCookName"));	// the dish cooked now
			Assert.Equal("설거지 담당", game.Label("MarketStaffItem(Clone)/lblName"));
			// a choice cancelled: the toggles go back, the language stays
			Set(game.Get("SettingsMgr.arTglLanguage[1]"), "value", false);
			Set(game.Get("SettingsMgr.arTglLanguage[2]"), "value", true);
			game.Run("press SettingsMgr.TglLanguageSelected 2 true", "press SettingsMgr.CancelSettingsLang", "press SettingsMgr.SaveSettingsLang");
			Assert.True((bool)game.Get("SettingsMgr.arTglLanguage[1].value"));
			Assert.False((bool)game.Get("SettingsMgr.arTglLanguage[2].value"));
			Assert.Equal("저장", game.Label("SettingsMgr/lblBtnSave"));
		}
		using (GameSession game = new GameSession(sData))
		{
			// Read at start-up, before any wait.
			Assert.Equal(1, game.Get("Global.iLanguage"));
			game.Run("wait 3");
			Assert.Equal("저장", game.Label("SettingsMgr/lblBtnSave"));
		}
	}

	[Fact]
	public void SoundAndNotificationSettingsApplyAtOnceAreCancelledOrSavedAndReadAtTheNextStart()
	{
		string sData;
		using (GameSession game = Start())
		{
			sData = game.sData;
			// The audio mixer's parameter values, keyed by parameter name.
			IDictionary mixer = (IDictionary)game.Get("SettingsMgr.amxMaster.m_values");
			string[] arChange = { "press SettingsMgr.ChangeBGMVolume", "press SettingsMgr.ChangeEFCMute" };
			Action change = () =>
			{
				Set(game.Get("SettingsMgr.sldVolumeBGM"), "value", 0.5f);
				Set(game.Get("SettingsMgr.tglMuteEFC"), "value", true);
				Set(game.Get("SettingsMgr.tglNotification"), "value", false);
				game.Run(arChange);
			};
			change();
			// 0.5 on a slider over -30..0 dB gives -30 + 0.5 × 30 = -15.
			Assert.Equal(-15.0, (float)mixer["bgmvolume"], 3);	// slider 0..1 over -30..0 dB
			// A muted channel is set to -80 dB.
			Assert.Equal(-80f, mixer["efmvolume"]);
			game.Run("press SettingsMgr.CancelSettings");
			// The cancel restores the slider's 0.8, which is -30 + 0.8 × 30 = -6 dB.
			Assert.Equal(-6.0, (float)mixer["bgmvolume"], 3);
			Assert.Equal(-6.0, (float)mixer["efmvolume"], 3);
			Assert.Equal(0.8f, game.Get("SettingsMgr.sldVolumeBGM.value"));
			Assert.True((bool)game.Get("SettingsMgr.tglNotification.value"));
			change();
			game.Run("press SettingsMgr.SaveSettings");
			Assert.False((bool)game.Get("Global.bNotification"));
		}
		using (GameSession game = new GameSession(sData))
		{
			// At the next start the saved values are applied by SettingsReadMgr; uimvolume, never
			// changed, stays at -6.
			IDictionary mixer = (IDictionary)game.Get("SettingsReadMgr.amxMaster.m_values");
			Assert.Equal(-15.0, (float)mixer["bgmvolume"], 3);
			Assert.Equal(-80f, mixer["efmvolume"]);
			Assert.Equal(-6.0, (float)mixer["uimvolume"], 3);
			Assert.False((bool)game.Get("Global.bNotification"));
		}
	}

	[Fact]
	public void LinksSaveFirstAndOpenTheAppsOwnAddressWhenItIsInstalled()
	{
		using GameSession game = Start();
		Assert.Contains("OpenURL: market://details?id=com.example.samplegame", Printed(game, "press SNSMgr.OpenStoreItem"));
		// LatestConnect is read before the 2 s wait, so the next link's save must give a different
		// value.
		object oSaved = game.Db("SELECT LatestConnect FROM PlayData");
		game.Run("wait 2");
		Assert.Contains("OpenURL: https://cafe.naver.com/samplegame", Printed(game, "press SNSMgr.OpenCafe"));
		Assert.NotEqual(oSaved, game.Db("SELECT LatestConnect FROM PlayData"));
		Assert.Contains("OpenURL: https://www.facebook.com/samplegame/", Printed(game, "press SNSMgr.OpenFBPage"));
		// Static list of the package names that count as installed.
		IList arApp = (IList)Of(game.GameType("UnityEngine.AndroidJavaObject"), "installedPackages");
		arApp.Add("com.nhn.android.navercafe");
		arApp.Add("com.facebook.katana");
		// Once the apps are listed, each link opens the app's own address instead of the web page.
		Assert.Contains("OpenURL: navercafe://cafe?cafeUrl=samplegame&appId=com.naver.android.cafe", Printed(game, "press SNSMgr.OpenCafe"));
		Assert.Contains("OpenURL: fb://page/PAGE_ID_PLACEHOLDER", Printed(game, "press SNSMgr.OpenFBPage"));
	}

	[Fact]
	public void ThePluginSchedulesAndCancelsNotificationsAndKnowsTheInstalledApps()
	{
		using GameSession game = Start();
		// Scheduled notifications, keyed by id.
		IDictionary notes = (IDictionary)Of(game.GameType("UnityEngine.AndroidJavaObject"), "notifications");
		game.Run("pause");
		// Pausing schedules the commute bonus reminders, and resuming cancels them all.
		Assert.NotEmpty(notes);	// the commute bonus reminders, scheduled on leaving
		game.Run("resume");
		Assert.Empty(notes);
		// Returns the new notification's id, which is its key in notes.
		int iId = (int)game.Invoke("TapChefPluginMgr.SendNotification", 60000L, "t", "title", "msg", true, true, false, "icon", "small");
		Assert.True(notes.Contains(iId));
		// CancelNotification takes an array of ids.
		game.Invoke("TapChefPluginMgr.CancelNotification", new[] { iId });
		Assert.Empty(notes);
		Assert.False((bool)game.Invoke("TapChefPluginMgr.IsAppInstalled", "com.facebook.katana"));
		((IList)Of(game.GameType("UnityEngine.AndroidJavaObject"), "installedPackages")).Add("com.facebook.katana");
		Assert.True((bool)game.Invoke("TapChefPluginMgr.IsAppInstalled", "com.facebook.katana"));
	}

	// NGUI's press on a control at a screen x, the pointer moved to another and let go
	static void Drag(GameSession g, string sType, float x0, float x1)
	{
		object c = g.Get(sType);
		FieldInfo fiTouch = g.GameType("UnityEngine.EngineLoop").GetField("touchPosition");
		// The pointer is set before each press and release; y stays at 640 and only x moves.
		fiTouch.SetValue(null, Activator.CreateInstance(g.GameType("UnityEngine.Vector2"), x0, 640f));
		g.Call("UnityEngine.EngineLoop", "Send", c, "OnPress", new object[] { true });
		fiTouch.SetValue(null, Activator.CreateInstance(g.GameType("UnityEngine.Vector2"), x1, 640f));
		// The short wait lets the control see the moved pointer before the release.
		g.Run("wait 0.1");
		g.Call("UnityEngine.EngineLoop", "Send", c, "OnPress", new object[] { false });
		g.Run("wait 1");
	}

	[Fact]
	public void TheSmallControlsDoWhatTheirCodeDoesWhenPressedOrDragged()
	{
		using GameSession game = Start();
		float fCamY = (float)game.Get("UIGame.trfCameraMain.localPosition.y");
		// the skill drawer opens when dragged past the middle, and the kitchen moves up
		Drag(game, "DraggableTag", 5f, 300f);
		// Released at x 300, the drawer falls back closed to -680.
		Assert.Equal(-680f, game.Get("DraggableTag.transform.localPosition.x"));
		Drag(game, "DraggableTag", 5f, 715f);
		// Released at 715, past the middle, the drawer opens at 728 and the camera rises by 2.
		Assert.Equal(728f, game.Get("DraggableTag.transform.localPosition.x"));
		Assert.Equal(fCamY + 2f, game.Get("UIGame.trfCameraMain.localPosition.y"));
		Drag(game, "DraggableTag", 715f, 5f);
		Assert.Equal(-680f, game.Get("DraggableTag.transform.localPosition.x"));
		Assert.Equal(fCamY, game.Get("UIGame.trfCameraMain.localPosition.y"));
		// the mission tag opens and closes in turn, hiding the side menu
		game.Run("press UIGame.BtnSideMenuPressed", "press DraggableMssTag.OpenClosePanel");
		Assert.True((bool)game.Get("MissionMgr.bOpenTouch"));
		Assert.False((bool)game.Get("UIGame.goSideMenu.activeSelf"));
		game.Run("press DraggableMssTag.OpenClosePanel");
		Assert.False((bool)game.Get("MissionMgr.bOpenTouch"));
		// the roulette: a spin starts from rest, turns and comes to a stop; reset turns it back
		object qtnRest = Of(game.GameType("UnityEngine.Quaternion"), "identity");
		game.Run("press RouletteMgr.BtnRotatePressed", "wait 1");
		Assert.False((bool)game.Get("RouletteMgr.bStop"));
		Assert.NotEqual(qtnRest, game.Get("RouletteMgr.trfRlt.localRotation"));
		// 6 + 1.5 + 11 = 18.5 s, so after 20 s the spin is over.
		game.Run("wait 20");	// 6 s up to 720, 1.5 s held, 11 s down to 60
		Assert.True((bool)game.Get("RouletteMgr.bStop"));
		object qtnStop = game.Get("RouletteMgr.trfRlt.localRotation");
		game.Run("wait 1");
		// A second later the stopped wheel has not moved.
		Assert.Equal(qtnStop, game.Get("RouletteMgr.trfRlt.localRotation"));
		// Turned to 90 degrees by hand, so the reset has a rotation to undo.
		Set(game.Get("RouletteMgr.trfRlt"), "localRotation", game.Call("UnityEngine.Quaternion", "Euler", 0f, 0f, 90f));
		game.Run("press RouletteMgr.BtnResetPressed");
		Assert.Equal(qtnRest, game.Get("RouletteMgr.trfRlt.localRotation"));
		// a press on the degree box does nothing
		Drag(game, "TouchBoxDegree", 5f, 715f);
		Assert.Equal(-680f, game.Get("DraggableTag.transform.localPosition.x"));
		Assert.Equal(fCamY, game.Get("UIGame.trfCameraMain.localPosition.y"));
	}
}
