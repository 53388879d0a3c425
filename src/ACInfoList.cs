/// <summary>
/// LBACGCMgr.SaveACScore types, as ints.
/// </summary>
public static class ACInfoList
{
	public const int AC_NewRes = (int)LBACGCMgr.ACSCore.NEW_RES;
}
