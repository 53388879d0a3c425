/// <summary>
/// Skill slots in UseTimeMgr; the auto-tap skill shares its icon with the auto-tap drink.
/// </summary>
public enum SkillAppInfo
{
	SkillDrink = (int)eSkillList.eSkill4,
	SkillMax = (int)eSkillList.eSkill_Count,
}
