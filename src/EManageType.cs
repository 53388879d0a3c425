/// <summary>
/// Extra SQL argument of the staff level sum (not used by the query).
/// </summary>
public enum EManageType
{
	ACOOK = 0,
}
