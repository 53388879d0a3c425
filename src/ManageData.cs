/*
 * Maps a SimpleSQL row whose bonus and price columns are strings defaulting to "100", while
 * sManageData keeps the same values as BigInteger.
 */
using SimpleSQL;

public class ManageData
{
	public ManageData() {}

	[PrimaryKey]
	public int ID { get; set; }

	[NotNull, Default("100")]
	public string BaseBonus { get; set; }

	[NotNull, Default("100")]
	public string CurBonus { get; set; }

	[NotNull, Default("100")]
	public string BasePrice { get; set; }

	[NotNull, Default("100")]
	public string CurPrice { get; set; }

	[NotNull, Default(0)]
	public int Level { get; set; }
}
