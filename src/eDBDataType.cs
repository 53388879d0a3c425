/// <summary>
/// LeftTimeData TYPE.
/// </summary>
public enum eDBDataType
{
	eSkill_Count = 7,	// one skill cooldown per row
}
