/// <summary>
/// PasvData IDs that give a bonus (TCDataMgr.SetPasvBonus). IDs 2, 4 and 6 are the timed taps of
/// CertMgr.
/// </summary>
public enum PASSIVE_TYPE
{
	BT_ABIL = 1,			// every tenth tap bonus
	BT_GOLD = 3,			// TGoldMgr
	BT_C_CRIT_ADD = 5,		// bonus per 100 chef levels
	BT_MANAGE_PRICE = 7,	// skill level-up cost
}
