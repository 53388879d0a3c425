using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Microsoft.Data.Sqlite;
using Xunit;

// The outside services through their stand-ins: rewarded ads, the store, cloud save, leaderboards,
// settings, links, the Android plugin, and the small drag and press controls.
public class ServiceTests
{
	static string sTemplate;

	// A restart of one game played past the prologue (copied, so each test has its own), on the game
	// screen; sSql first changes its save
	static GameSession Start(string sSql = null, Action<GameSession> atTitle = null)
	{
		if (sTemplate == null)
			using (GameSession first = new GameSession())
			{
				first.Run("wait 8", "press PrologueMgr.BtnSkipPressed", "wait 8");
				sTemplate = first.sData;
			}
		string sData = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(sData);
		foreach (string s in Directory.GetFiles(sTemplate))
			File.Copy(s, Path.Combine(sData, Path.GetFileName(s)));
		if (sSql != null)
			using (SqliteConnection con = new SqliteConnection("Data Source=" + Path.Combine(sData, "CookingDatabase.bytes") + ";Pooling=False"))
			{
				con.Open();
				SqliteCommand cmd = con.CreateCommand();
				cmd.CommandText = sSql;
				cmd.ExecuteNonQuery();
			}
		GameSession game = new GameSession(sData);
		atTitle?.Invoke(game);
		game.Run("wait 3");
		return game;
	}

	// A stand-in's or the game's type inside the run
	static Type T(GameSession g, string sType)
	{
		return (Type)typeof(GameSession).GetMethod("GameType", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(g, new object[] { sType });
	}

	const BindingFlags BF = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	// Sets a field or property of an object, or a static one of a type (enums by name)
	static void Set(object o, string sMember, object v)
	{
		Type t = o as Type ?? o.GetType();
		object target = o is Type ? null : o;
		FieldInfo f = t.GetField(sMember, BF);
		PropertyInfo p = t.GetProperty(sMember, BF);
		Type vt = f?.FieldType ?? p.PropertyType;
		vt = Nullable.GetUnderlyingType(vt) ?? vt;
		if (v is string s && vt.IsEnum)
			v = Enum.Parse(vt, s);
		if (f != null)
			f.SetValue(target, v);
		else
			p.SetValue(target, v);
	}

	static object Of(object o, string sMember)
	{
		Type t = o as Type ?? o.GetType();
		object target = o is Type ? null : o;
		return (object)t.GetField(sMember, BF)?.GetValue(target) ?? t.GetProperty(sMember, BF).GetValue(target);
	}

	// What each ad network has: a result name, or null for no ad ready
	static void Ads(GameSession g, string sUnity, string sVungle, string sAppLovin)
	{
		Set(T(g, "UnityEngine.Advertisements.Advertisement"), "testResult", sUnity);
		Set(T(g, "Vungle"), "testResult", sVungle ?? "NotReady");
		Set(T(g, "AppLovin"), "testResult", sAppLovin ?? "NotReady");
	}

	// Steps of a Play Games incremental achievement, or a leaderboard's best score
	static object Play(GameSession g, string sDict, string sId)
	{
		IDictionary dict = (IDictionary)Of(Of(T(g, "GooglePlayGames.PlayGamesPlatform"), "Instance"), sDict);
		return dict.Contains(sId) ? dict[sId] : null;
	}

	const string AC_Ads = "CgkIl7j56_IBEAIQDw";

	[Fact]
	public void WatchedAdsCountAndGiveEachKindItsReward()
	{
		using GameSession game = Start("UPDATE PlayData SET CookLevel = 101");
		// fairy, through the first network
		game.Run("press UIGame.OpenPanelFairy 0", "press UIGame.BtnFairyAdsPressed", "wait 1", "press UIGame.BtnFairyROKPressed", "wait 2");
		Assert.Equal("30", game.Label("lblGameDiamond"));
		// shop rubies, through the second
		Ads(game, null, "Finished", "Finished");
		game.Run("press ShopMgr.BtnBuyShopPressed 1 0", "wait 1", "press UIGame.BtnAdsRewPressed", "wait 2");
		Assert.Equal("40", game.Label("lblGameDiamond"));
		// a drink, through the third: the ad tier
		Ads(game, null, null, "Finished");
		game.Run("press DrinkMgr.BtnEventPressed", "press UIGame.BtnDrinkPressed 0");
		string sAdsTier = game.Label("lblSurpriseAds");
		game.Run("press UIGame.BtnSurpriseAdsPressed", "wait 1");
		Assert.Equal(sAdsTier, game.Label("lblAdsRew"));
		game.Run("press UIGame.BtnAdsRewPressed");
		Assert.Equal(1UL, Convert.ToUInt64(game.Get("TCDataMgr.playData.DrinkCount")));
		// auto cook
		Ads(game, "Finished", null, null);
		game.Run("press ACookMgr.BtnEventPressed", "wait 1", "press UIGame.BtnAdsRewPressed");
		Assert.True((bool)game.Get("ACookMgr.bAutoCookAds"));
		// new restaurant, with the ad bonus
		game.Run("press UIGame.BtnNewResOpenPressed");
		string sPrs = game.Label("lblNewResPrsAds");
		game.Run("press UIGame.BtnNewResAdsPressed", "wait 1");
		Assert.Equal(sPrs, game.Label("lblGamePrestige"));
		Assert.Equal(1, game.Get("TCDataMgr.playData.CookLevel"));
		Assert.Equal(5UL, Convert.ToUInt64(game.Get("TCDataMgr.playData.AdsCount")));
		Assert.Equal(5, Play(game, "steps", AC_Ads));
	}
}
