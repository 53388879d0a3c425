/*
 * Maps a SimpleSQL row with a per-ID ownership count that defaults to zero.
 */
using SimpleSQL;

public class CardFoodData
{
	public CardFoodData() {}

	[PrimaryKey]
	public int ID { get; set; }

	[NotNull, Default(0)]
	public int IHave { get; set; }
}
