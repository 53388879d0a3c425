using SimpleSQL;

/// <summary>
/// The single extra row (ID 1); ContestClearCnt is ulong text.
/// </summary>
public class SubData
{
	public SubData() {}

	[PrimaryKey]
	public int ID { get; set; }

	[NotNull, Default(3)]
	public int ContestInvitation { get; set; }

	[NotNull, Default(3)]
	public int ContestInvitationMax { get; set; }

	[NotNull, Default(0)]
	public int ContestRoundMax { get; set; }

	[NotNull, Default("0")]
	public string ContestClearCnt { get; set; }
}
