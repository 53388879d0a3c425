/*
 * Maps a SimpleSQL row giving an ownership count per ID, defaulting to zero.
 */
using SimpleSQL;

public class CardData
{
	public CardData() {}

	[PrimaryKey]
	public int ID { get; set; }

	[NotNull, Default(0)]
	public int IHave { get; set; }
}
