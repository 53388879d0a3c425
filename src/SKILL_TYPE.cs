/// <summary>
/// Skill index used by the card conditions BT_SKILL_LV_1..4 / BT_SKILL_CNT_1..4.
/// </summary>
public enum SKILL_TYPE
{
	ST_BURN = (int)eSkillList.eSkill1,
	ST_BENDY_LIKE_A_OCTOPUS = (int)eSkillList.eSkill2,
	ST_BECOMING_A_BONE_SPINE = (int)eSkillList.eSkill3,
	ST_BLAKCOUT_COOK = (int)eSkillList.eSkill4,
}
