/*
 * Maps a SimpleSQL table row holding a level and an ownership count per ID.
 */
using SimpleSQL;

public class AchieveData
{
	public AchieveData() {}

	[PrimaryKey]
	public int ID { get; set; }

	[NotNull, Default(1)]
	public int Level { get; set; }

	[Default(1)]
	public int IHave { get; set; }
}
