using SimpleSQL;

/// <summary>
/// CurPrice is BigInteger text. Read back through SUM(Level) and SUM(UseCount) too.
/// </summary>
public class SkillData
{
	public SkillData() {}

	[PrimaryKey]
	public int ID { get; set; }

	[NotNull, Default("0")]
	public string CurPrice { get; set; }

	[NotNull, Default(1)]
	public int Level { get; set; }

	[NotNull, Default(0)]
	public int UseCount { get; set; }
}
