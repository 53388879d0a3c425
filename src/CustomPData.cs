/*
 * Maps a SimpleSQL row with a group, a number and an ownership count; MGroup and MNum have no
 * default, so inserts must supply them.
 */
using SimpleSQL;

public class CustomPData
{
	public CustomPData() {}

	[PrimaryKey]
	public int ID { get; set; }

	[NotNull]
	public int MGroup { get; set; }

	[NotNull]
	public int MNum { get; set; }

	[NotNull, Default(0)]
	public int IHave { get; set; }
}
