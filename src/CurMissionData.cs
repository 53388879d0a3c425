/*
 * Maps a SimpleSQL row for a mission: its text, type, condition and reward fields, plus two
 * progress columns, CurCond and GetRew, that both start at zero.
 */
using SimpleSQL;

public class CurMissionData
{
	public CurMissionData() {}

	[PrimaryKey]
	public int ID { get; set; }

	[NotNull, Default("")]
	public string Desc { get; set; }

	[NotNull, Default(0)]
	public int MssType { get; set; }

	[NotNull, Default(0)]
	public int SubType { get; set; }

	[NotNull, Default(0)]
	public int MssCond { get; set; }

	[NotNull, Default(0)]
	public float MssReward { get; set; }

	[NotNull, Default(0)]
	public int RewType { get; set; }

	/// <summary>
	/// Both BefType columns default to -1 rather than 0.
	/// </summary>
	[NotNull, Default(-1)]
	public int BefType1 { get; set; }

	[NotNull, Default(-1)]
	public int BefType2 { get; set; }

	[NotNull, Default(0)]
	public int CurCond { get; set; }

	[NotNull, Default(0)]
	public int GetRew { get; set; }
}
