/*
 * Maps a SimpleSQL row with five zero-default counters per ID; sFoodData carries the same counters
 * in its arCntStep array.
 */
using SimpleSQL;

public class FoodData
{
	public FoodData() {}

	[PrimaryKey]
	public int ID { get; set; }

	[NotNull, Default(0)]
	public int CntStep0 { get; set; }

	[NotNull, Default(0)]
	public int CntStep1 { get; set; }

	[NotNull, Default(0)]
	public int CntStep2 { get; set; }

	[NotNull, Default(0)]
	public int CntStep3 { get; set; }

	[NotNull, Default(0)]
	public int CntStep4 { get; set; }
}
