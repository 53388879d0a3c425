/*
 * Starts a new game, skips the prologue, then reads TCDataMgr.Instance's loaded lists through
 * GameSession.Get and checks their sizes, IDs and fixed rows against Global's constants and
 * literal values. Count casts a list to IList for its size, and Row returns one member of a row by
 * the same path syntax.
 */
using System.Collections;
using System.Linq;
using Xunit;

// The data files as the game loads them (ConnectDBMgr.Awake on a fresh save, through TCDataMgr),
// at the sizes and positions the code relies on.
public class DataTests
{
	[Fact]
	public void EveryDataFileLoadsWithTheRowsTheCodeIndexes()
	{
		using (GameSession game = new GameSession())
		{
			// The waits on both sides of the skip let the run reach the game screen before any
			// list is read.
			game.Run("wait 8", "press PrologueMgr.BtnSkipPressed", "wait 8");
			int Count(string sList) => ((IList)game.Get("TCDataMgr.Instance." + sList)).Count;
			object Row(string sPath) => game.Get("TCDataMgr.Instance." + sPath);

			int iFood = Count("foodDataList");
			Assert.InRange(iFood, 1, 30);
			// Each of the five card lists holds one entry per dish: with 20 dishes, every list
			// holds 20.
			for (int i = 0; i < 5; i++)
				Assert.Equal(iFood, Count("cardFoodDataWList[" + i + "]"));
			Assert.Equal(4, Count("skillDataList"));
			Assert.Equal(18, Count("kitchenDataWList"));
			for (int t = 0; t < 18; t++)
			{
				// IHave 2 is the value a bought item gets in the menu tests, so the first row of
				// each of the 18 kitchen types starts owned.
				Assert.Equal(2, (int)Row("kitchenDataWList[" + t + "][0].IHave"));
				// The constant serves both as the row's index and as its NUM, so the two must
				// agree for each type.
				Assert.Equal(Global.OPEN_KITCHEN_NUM[t], (int)Row("kitchenDataWList[" + t + "][" + Global.OPEN_KITCHEN_NUM[t] + "].NUM"));
			}
			Assert.Equal(new[] { 3, 23, 21, 22, 25 }, Enumerable.Range(0, 5).Select(i => (int)Row("shopDataWList[0][" + i + "].ID")));
			Assert.Equal(1, (int)Row("shopDataWList[1][0].ItemType"));
			Assert.Equal(3, (int)Row("shopDataWList[1][0].BuyType"));
			int iAds = 0;
			// BuyType 3 is the type of row [1][0]; counted over all tabs, it must match
			// ESaleCost's member count.
			for (int t = 0; t < Count("shopDataWList"); t++)
				for (int i = 0; i < Count("shopDataWList[" + t + "]"); i++)
					iAds += (int)Row("shopDataWList[" + t + "][" + i + "].BuyType") == 3 ? 1 : 0;
			Assert.Equal((int)Global.ESaleCost.MAX, iAds);
			Assert.Equal(12, Count("manageDataList"));
			// IDs run 1 to 12 in order, so row i holds ID i + 1.
			for (int i = 0; i < 12; i++)
				Assert.Equal(i + 1, (int)Row("manageDataList[" + i + "].ID"));
			for (int i = 0; i < Count("cardDataList"); i++)
				Assert.Equal(i + 1, (int)Row("cardDataList[" + i + "].ID"));
			Assert.True(Count("cardDataList") >= 19);
			Assert.Equal(new[] { 16, 8, 39, 4, 2, 6, 32, 31, 41 }, Enumerable.Range(0, 9).Select(i => (int)Row("achieveDataList[" + i + "].CondType")));
			Assert.True((int)Row("resDataList[0].NeedLv") <= 300);
			Assert.True(long.Parse(Row("contestDataList[0].CHp").ToString()) >= 600);
			Assert.Equal(6, Count("customPDataWList"));
			Assert.True(Count("customPDataWList[4]") >= 2);
			Assert.Equal(0, (int)Row("missionDataList[0].MssType"));
		}
	}
}
