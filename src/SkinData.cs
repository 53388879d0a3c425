using SimpleSQL;

/// <summary>
/// IHave 2 = owned.
/// </summary>
public class SkinData
{
	public SkinData() {}

	[PrimaryKey]
	public int ID { get; set; }

	[NotNull, Default(0)]
	public int IHave { get; set; }
}
