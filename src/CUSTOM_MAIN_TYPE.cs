/// <summary>
/// Costume main categories: groups 0..5 (Global.eCUSTOMCHAR) and the skin.
/// </summary>
public enum CUSTOM_MAIN_TYPE
{
	CLN = 6,	// skin colour
	COUNT = 7,
}
