/*
 * Maps a SimpleSQL row holding one count per ID, zero by default.
 */
using SimpleSQL;

public class NotiRewData
{
	public NotiRewData() {}

	[PrimaryKey]
	public int ID { get; set; }

	[NotNull, Default(0)]
	public int ICount { get; set; }
}
