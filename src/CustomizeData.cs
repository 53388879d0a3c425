/*
 * Maps one SimpleSQL row of appearance and room choices per ID. Eyes through Tools default to 1,
 * while ModuleC and the skin, pet, wall and floor columns default to 0, and CitySelected defaults
 * to -1; a new row holds these values until it is updated.
 */
using SimpleSQL;

public class CustomizeData
{
	public CustomizeData() {}

	[PrimaryKey]
	public int ID { get; set; }

	[NotNull, Default(0)]
	public int ModuleC { get; set; }

	[NotNull, Default(1)]
	public int Eyes { get; set; }

	[NotNull, Default(1)]
	public int Hair { get; set; }

	[NotNull, Default(1)]
	public int Mouth { get; set; }

	[NotNull, Default(1)]
	public int Acc { get; set; }

	[NotNull, Default(1)]
	public int Body { get; set; }

	[NotNull, Default(1)]
	public int Tools { get; set; }

	[NotNull, Default(0)]
	public int SkinColor { get; set; }

	[NotNull, Default(0)]
	public int Pet1 { get; set; }

	[NotNull, Default(0)]
	public int Pet2 { get; set; }

	[NotNull, Default(0)]
	public int WallColor { get; set; }

	[NotNull, Default(0)]
	public int FloorColor { get; set; }

	[NotNull, Default(-1)]
	public int CitySelected { get; set; }
}
