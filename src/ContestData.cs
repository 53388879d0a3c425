/*
 * Maps a SimpleSQL row recording one flag per ID, false by default.
 */
using SimpleSQL;

public class ContestData
{
	public ContestData() {}

	[PrimaryKey]
	public int ID { get; set; }

	[NotNull, Default(0)]
	public bool BClear { get; set; }
}
