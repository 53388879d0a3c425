/*
 * Maps a SimpleSQL row holding a TYPE and a SELECTED value, both defaulting to zero.
 */
using SimpleSQL;

public class KitchenSelectData
{
	public KitchenSelectData() {}

	[PrimaryKey]
	public int ID { get; set; }

	[Default(0)]
	public int TYPE { get; set; }

	[Default(0)]
	public int SELECTED { get; set; }
}
