/// <summary>
/// Mission types (MissionMgr.TYPE_*).
/// </summary>
public enum eMissionCntType
{
	MainCookFood = MissionMgr.TYPE_CookLevel,
}
