/// <summary>
/// Achievement condition types (AchieveMgr.TYPE_*).
/// </summary>
public enum eAchieveType
{
	eAch_Skill = AchieveMgr.TYPE_Skill,
}
