/// <summary>
/// Auto-tap multiplier passed to ATapMgr.StartAutoTap.
/// </summary>
public enum EATapFlag
{
	eAT_INC = 1,
}
