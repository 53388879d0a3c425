/// <summary>
/// LeftTimeData TYPE.
/// </summary>
public enum LeftTimeType
{
	PETEVENT = 10,
}
