/// <summary>
/// SubType of the STAFF (skill) effect type; index into Global.AR_EfcSkill. GetEfcText shows 5,
/// 6, 7 and 13 as seconds and 8, 10 as whole numbers, matching the raw values those slots take.
/// </summary>
public enum STAFF_EFFECT
{
	STAFF_UNLOCK_PRICE = 0,				// skill level-up cost
	STAFF_RANDOM_TIME = 1,				// all cooldowns
	STAFF_RANDOM_TIME_BEST_SKILL = 2,
	STAFF_RANDOM_TIME_BEST_PASIV = 3,
	STAFF_RANDOM_TIME_COMM_SKILL = 4,
	STAFF_FIX_TIME_BEST_PASIV = 5,		// seconds of duration
	STAFF_FIX_TIME_COMM_SKILL = 6,
	STAFF_FIX_TIME_COMM_PASIV = 7,
	STAFF_POW_TIME_BEST_SKILL = 8,		// whole number
	STAFF_POW_TIME_BEST_PASIV = 9,
	STAFF_POW_TIME_COMM_SKILL = 10,		// whole number
	STAFF_POW_TIME_COMM_PASIV = 11,
	STAFF_RANDOM_TIME_COMM_PASIV = 12,
	STAFF_UNLOCK_TIME_ALL = 13,			// seconds, all skills (prestige)
}
