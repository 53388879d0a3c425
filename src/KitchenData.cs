/*
 * Maps a SimpleSQL row with TYPE, NUM and an IHave count that defaults to 1.
 */
using SimpleSQL;

public class KitchenData
{
	public KitchenData() {}

	[PrimaryKey]
	public int ID { get; set; }

	[Default(0)]
	public int TYPE { get; set; }

	[Default(0)]
	public int NUM { get; set; }

	[Default(1)]
	public int IHave { get; set; }
}
