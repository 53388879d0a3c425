/// <summary>
/// Mission types (MissionMgr.TYPE_*).
/// </summary>
public enum eMissionType
{
	eMiss_Skill = MissionMgr.TYPE_Skill,
}
