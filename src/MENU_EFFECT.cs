/// <summary>
/// SubType of the MENU (staff) effect type; index into Global.AR_EfcManage. 3 is shown as xN.
/// </summary>
public enum MENU_EFFECT
{
	MENU_REWARD = 0,
	MENU_PRICE = 1,
	MENU_TIME = 2,
	MENU_REWARD_UNIT = 3,	// multiplier (value/10)
}
