using SimpleSQL;

/// <summary>
/// Non-consumables keep ownership as BuyCount 1/0.
/// </summary>
public class ShopData
{
	public ShopData() {}

	[PrimaryKey]
	public int ID { get; set; }

	[NotNull, Default(0)]
	public int BuyCount { get; set; }
}
