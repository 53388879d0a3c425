/// <summary>
/// Achievement condition types (AchieveMgr.TYPE_*).
/// </summary>
public enum eAchieveOne
{
	Stage = AchieveMgr.TYPE_CookLv,
}
