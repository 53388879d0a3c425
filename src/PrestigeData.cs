using SimpleSQL;

/// <summary>
/// Prices are BigInteger text; a prestige reset sets CurPrice back to BasePrice.
/// </summary>
public class PrestigeData
{
	public PrestigeData() {}

	[PrimaryKey]
	public int ID { get; set; }

	[NotNull, Default("0")]
	public string BasePrice { get; set; }

	[NotNull, Default("0")]
	public string CurPrice { get; set; }

	[NotNull, Default(0)]
	public int Level { get; set; }
}
