/// <summary>
/// Tutorial steps (TutoMgr.TUTO_*), as ints.
/// </summary>
public static class eTuto
{
	public const int eTUTO_MOVE_MENU = TutoMgr.TUTO_Skill;
}
