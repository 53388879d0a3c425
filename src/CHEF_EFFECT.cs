/// <summary>
/// SubType of the CHEF effect type; index into Global.AR_EfcKitchen. 5 is shown as a raw value.
/// </summary>
public enum CHEF_EFFECT
{
	CHEF_CAPABILITY = 0,
	CHEF_CAPABILITY_UNIT = 1,		// multiplier (value/10)
	CHEF_REWARD = 2,
	CHEF_HP = 3,
	CHEF_GOLD = 4,					// chef level-up cost
	CHEF_CRITICAL = 5,				// crit chance points (raw)
	CHEF_CRITICAL_MULTIPLE = 6,
	CHEF_CRITICAL_NEXT_MINUS = 7,
	CHEF_TOOLCOUNTER_BONUS = 8,
}
