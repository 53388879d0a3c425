using Xunit;

// The start: a first run plays the prologue, a later run opens the game screen with the saved state.
public class StartTests
{
	[Fact]
	public void FirstRunGoesThroughThePrologueAndALaterRunStraightToTheSavedGame()
	{
		string sData;
		string sMoney;
		using (GameSession game = new GameSession())
		{
			sData = game.sData;
			Assert.Contains("PrologueScene", game.Run("wait 8", "scene"));
			Assert.Contains("GameScene", game.Run("press PrologueMgr.BtnSkipPressed", "wait 8", "scene"));
			game.Run("press GetTouch.GetUITouchEvent", "press GetTouch.GetUITouchEvent", "wait 3");
			sMoney = game.Label("UIGame/lblGameMoney");
			Assert.NotEqual("0", sMoney);
			Assert.DoesNotContain("!!", game.Run("show"));
		}
		using (GameSession game = new GameSession(sData))
		{
			Assert.Contains("GameScene", game.Run("wait 8", "scene"));
			Assert.Equal(sMoney, game.Label("UIGame/lblGameMoney"));
		}
	}
}
