using System.IO;
using System.Linq;
using Xunit;

// The cooking loop, levels, staff, skills, passives and prestige, run from the start.
public class CookTests
{
	// a first run through the prologue's skip to the game screen
	static GameSession NewGame()
	{
		GameSession game = new GameSession();
		game.Run("wait 3", "press PrologueMgr.BtnSkipPressed", "wait 3");
		return game;
	}

	static string[] Taps(int n)
	{
		return Enumerable.Repeat("press GetTouch.GetUITouchEvent", n).ToArray();
	}

	static int Level(GameSession game)
	{
		return (int)game.Get("TCDataMgr.playData.CookLevel");
	}

	// taps dishes until the cook level reaches iLevel, spending the gold on chef levels
	static void CookTo(GameSession game, int iLevel)
	{
		while (Level(game) < iLevel)
			game.Run(Taps(20).Concat(Enumerable.Repeat("press CharMgr.BtnLevelUpPressed", 3)).Append("press CharMgr.BtnLv10Pressed").ToArray());
	}

	[Fact]
	public void Probe()
	{
		using GameSession game = NewGame();
		var sw = System.Diagnostics.Stopwatch.StartNew();
		string s = "";
		foreach (int l in new[] { 20, 21, 41, 61, 81, 101 })
		{
			CookTo(game, l);
			s += l + " at " + sw.ElapsedMilliseconds + " taps " + game.Get("TCDataMgr.playData.TapCount") + " chef " + game.Get("TCDataMgr.playData.CharLevel") + "\n";
			File.WriteAllText("/tmp/jobs1/probe.txt", s);
		}
		s += game.Run("show UIGame/lbl");
		File.WriteAllText("/tmp/jobs1/probe.txt", s);
	}
}
