/// <summary>
/// Skill slot of the SPowerMgr/SRTimeMgr/SUTimeMgr item bonuses. "SKILL" slots take whole
/// numbers (cook damage, auto taps), "PASIV" slots percents.
/// </summary>
public enum ARRANGE_SKILL
{
	BEST = (int)eSkillList.eSkill1,
	BEST_PASIV = (int)eSkillList.eSkill2,
	COMMON_PASIV = (int)eSkillList.eSkill3,
	COMMON = (int)eSkillList.eSkill4,
}
