using SimpleSQL;

/// <summary>
/// New rows: level 1 for ID 1 (cash box), 0 for the rest.
/// </summary>
public class ShopUpgradeData
{
	public ShopUpgradeData() {}

	[PrimaryKey]
	public int ID { get; set; }

	[NotNull, Default(0)]
	public int Level { get; set; }
}
