/*
 * Maps a SimpleSQL row keyed by date, with three flags that start false until set.
 */
using System;
using SimpleSQL;

public class AttendData
{
	public AttendData() {}

	[PrimaryKey]
	public DateTime AttendDate { get; set; }

	[NotNull, Default(0)]
	public bool GetResDia { get; set; }

    [NotNull, Default(0)]
	public bool GetShort { get; set; }

	[NotNull, Default(0)]
	public bool GetLong { get; set; }
}
