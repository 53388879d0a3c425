using System.Linq;
using Xunit;

// The start: a first run plays the prologue, a later run opens the game screen with the saved state.
public class StartTests
{
	[Fact]
	public void FirstRunGoesThroughThePrologueAndALaterRunStraightToTheSavedGame()
	{
		string sData;
		string sMoney;
		// the saved state on the labels: gold, diamonds, prestige, cook and chef levels
		string[] arLabel = { "UIGame/lblGameMoney", "UIGame/lblGameDiamond", "UIGame/lblGamePrestige", "UIGame/lblCookLevel", "CharMgr/lblCharLevel" };
		string[] arSaved;
		using (GameSession game = new GameSession())
		{
			sData = game.sData;
			Assert.Contains("PrologueScene", game.Run("wait 8", "scene"));
			Assert.Contains("GameScene", game.Run("press PrologueMgr.BtnSkipPressed", "wait 8", "scene"));
			game.Run("press GetTouch.GetUITouchEvent", "press GetTouch.GetUITouchEvent", "wait 3");
			sMoney = game.Label("UIGame/lblGameMoney");
			Assert.NotEqual("0", sMoney);
			Assert.DoesNotContain("!!", game.Run("show"));
			// dishes finished at once (the shop's finish-dish call) win a food card's prestige;
			// the attendance reward pays diamonds; a chef level
			game.Run(Enumerable.Repeat("press CookMgr.FinishCookRewardGet", 15).ToArray());
			game.Run("press AttendMgr.BtnGetRewPressed", "press CharMgr.BtnLevelUpPressed", "wait 2");
			arSaved = arLabel.Select(game.Label).ToArray();
			Assert.DoesNotContain("0", arSaved);
		}
		using (GameSession game = new GameSession(sData))
		{
			Assert.Contains("GameScene", game.Run("wait 8", "scene"));
			Assert.Equal(arSaved, arLabel.Select(game.Label));
		}
	}
}
