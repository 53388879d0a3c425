/*
 * Maps a SimpleSQL row holding a DBVer number per ID, zero by default.
 */
using SimpleSQL;

public class DatabaseInfo
{
	public DatabaseInfo() {}

	[PrimaryKey]
	public int ID { get; set; }

	[NotNull, Default(0)]
	public int DBVer { get; set; }
}
