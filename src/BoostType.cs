/// <summary>
/// Boost number, 1-based: boostLeftTimeList[n-1] and ShopData booster SubType.
/// </summary>
public enum BoostType
{
	TapBoost = 1,
	TimeBoost = 2,
	SaleBoost = 3,
	AutoCook = 4,
	AutoCookAds = 5,
}
