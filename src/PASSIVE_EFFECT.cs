/// <summary>
/// Effect type (EfcType) of kitchen, costume, restaurant and card rows; the same codes that
/// StringCombineMgr.GetEfcText switches on. -1 = none.
/// </summary>
public enum PASSIVE_EFFECT
{
	CHEF_TYPE = 0,			// SubType: CHEF_EFFECT
	MENU_TYPE = 1,			// SubType: MENU_EFFECT
	PREST_TYPE = 4,			// SubType: PREST_EFFECT
	STAFF_TYPE = 7,			// SubType: STAFF_EFFECT
	MSHR_TYPE = 9,			// SubType: MSHR_EFFECT
	MENU_TYPE_ADD = 16,		// SubType: staff index, income multiplier
	MENU_TYPE_ADD_AG = 17,	// SubType: staff index, work time cut
	FOOD_TYPE_ADD_F = 20,	// SubType: food index, reward
	FOOD_TYPE_ADD_S = 21,	// SubType: food index, cooking speed
}
