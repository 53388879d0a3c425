/// <summary>
/// SubType of the MSHR (mission reward) effect type; index into Global.AR_EfcMission.
/// </summary>
public enum MSHR_EFFECT
{
	MSHR_REWARD = 0,
	MSHR_REWARD_UNIT = 1,	// multiplier (value/10)
}
