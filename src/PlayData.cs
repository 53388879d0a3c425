/*
 * Maps the player's progress row to a SQLite table through SimpleSQL attributes: each property is
 * a NOT NULL column, ID is the key, and the Default values fill columns that an insert leaves out.
 */
using System;
using SimpleSQL;

/// <summary>
/// The single play row (ID 1), in ConnectDBMgr's SELECT order. Big numbers are decimal text
/// (BigInteger or ulong in sPlayData); the defaults are those of ConnectDBMgr.NewPlayData.
/// </summary>
public class PlayData
{
	public PlayData() {}

	[PrimaryKey]
	public int ID { get; set; }

	/// <summary>
	/// TimeUtils.GetReAccessTime reads this for the seconds away; DateTime.MinValue counts as no
	/// earlier connect and gives 0.
	/// </summary>
	[NotNull]
	public DateTime LatestConnect { get; set; }

	/// <summary>
	/// The network-time counterpart, read by GetReAccessTimeN only once network time was obtained,
	/// so changing the local clock cannot add offline time.
	/// </summary>
	[NotNull]
	public DateTime LatestConnectN { get; set; }

	[NotNull, Default(1)]
	public int CharLevel { get; set; }

	[NotNull, Default(1)]
	public int CharLevelMax { get; set; }

	[NotNull, Default(1)]
	public int CookLevel { get; set; }

	[NotNull, Default(1)]
	public int CookLevelMax { get; set; }

	/// <summary>
	/// Starts at 250 like CurCookHP, so the first cook begins with all of its HP left.
	/// </summary>
	[NotNull, Default("250")]
	public string CookLeftHP { get; set; }

	/// <summary>
	/// Stored as 0/1, so the default 0 means false.
	/// </summary>
	[NotNull, Default(0)]
	public bool BonusCook { get; set; }

	[NotNull, Default(1)]
	public int FoodID { get; set; }

	/// <summary>
	/// Each Bef/Cur pair has the same default, so the earlier and current values match on a new
	/// row.
	/// </summary>
	[NotNull, Default("100")]
	public string BefCAbil { get; set; }

	[NotNull, Default("100")]
	public string CurCAbil { get; set; }

	[NotNull, Default("1500")]
	public string BefCPrice { get; set; }

	[NotNull, Default("1500")]
	public string CurCPrice { get; set; }

	[NotNull, Default("250")]
	public string BefCookHP { get; set; }

	[NotNull, Default("250")]
	public string CurCookHP { get; set; }

	[NotNull, Default("1500")]
	public string BefCookRew { get; set; }

	[NotNull, Default("1500")]
	public string CurCookRew { get; set; }

	[NotNull, Default("0")]
	public string GameMoney { get; set; }

	[NotNull, Default("0")]
	public string UseMoney { get; set; }

	[NotNull, Default("0")]
	public string GameDiamond { get; set; }

	[NotNull, Default("0")]
	public string UseDiamond { get; set; }

	[NotNull, Default("0")]
	public string GamePrestige { get; set; }

	[NotNull, Default("0")]
	public string UsePrestige { get; set; }

	[NotNull, Default(0)]
	public int MissionCount { get; set; }

	[NotNull, Default("0")]
	public string MissionCountMax { get; set; }

	[NotNull, Default("0")]
	public string PlayTime { get; set; }

	[NotNull, Default("0")]
	public string TapCount { get; set; }

	[NotNull, Default("0")]
	public string CookingCount { get; set; }

	[NotNull, Default("0")]
	public string NewResCount { get; set; }

	[NotNull, Default("0")]
	public string BonusCount { get; set; }

	[NotNull, Default("0")]
	public string DrinkCount { get; set; }

	/// <summary>
	/// UIGame compares this with a count taken before a drink ad to tell whether that ad finished.
	/// </summary>
	[NotNull, Default("0")]
	public string AdsCount { get; set; }

	[NotNull, Default("0")]
	public string CurManage { get; set; }

	[NotNull, Default("0")]
	public string ConnectCount { get; set; }

	[NotNull, Default(1)]
	public int AttendGrade { get; set; }

	[NotNull, Default(0)]
	public int AttendCount { get; set; }

	[NotNull, Default(0)]
	public int AttendContCount { get; set; }

	/// <summary>
	/// Starts at ATTEND.GET_NOGIVEUSE, cast to int for storage.
	/// </summary>
	[NotNull, Default((int)ATTEND.GET_NOGIVEUSE)]
	public int AttendGet { get; set; }
}
