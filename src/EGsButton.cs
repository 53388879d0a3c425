/// <summary>
/// Extra SQL argument of the skill sums (not used by the query).
/// </summary>
public enum EGsButton
{
	SCREW = 0,
}
