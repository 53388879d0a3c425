/// <summary>
/// Tutorial steps (TutoMgr.TUTO_*).
/// </summary>
public enum TutoStepType
{
	TUTO_CONS_PART4 = TutoMgr.TUTO_Costume,
}
