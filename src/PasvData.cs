/*
 * Holds one passive's saved level, keyed by its PasvData ID.
 */
using SimpleSQL;

public class PasvData
{
	public PasvData() {}

	[PrimaryKey]
	public int ID { get; set; }

	[NotNull, Default(0)]
	public int Level { get; set; }
}
