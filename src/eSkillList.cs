/// <summary>
/// Skill index (position in skillDataList after sorting by SortOrder).
/// </summary>
public enum eSkillList
{
	eSkill1,	// cook damage, instant
	eSkill2,	// CAbil boost
	eSkill3,	// gold tap boost
	eSkill4,	// auto tap
	eSkill_Count,
}
