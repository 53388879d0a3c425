/*
 * Maps a SimpleSQL row with a remaining-time counter; ShopReadMgr loads these rows, counts them
 * down by elapsed seconds and writes them back.
 */
using SimpleSQL;

public class LeftTimeData
{
	public LeftTimeData() {}

	[PrimaryKey]
	public int ID { get; set; }

	[NotNull, Default(0)]
	public int TYPE { get; set; }

	[NotNull, Default(0)]
	public int NUM { get; set; }

	[NotNull, Default(0)]
	public int LeftTime { get; set; }
}
