/// <summary>
/// Card condition types (CardData CondType1/2, CardFoodData CondType2). Each value is also the
/// index of its text in Global.AR_Cond, a space shared with AchieveMgr.TYPE_*; 18, 29 and 39 are
/// text-only (restaurant, food card, skill uses).
/// </summary>
public enum CONDITION_TYPE
{
	BT_ADS = 0,			// checked against ConnectCount (days played)
	BT_NEW_RES = 1,
	BT_GET_GB = AchieveMgr.TYPE_Ads,		// ads watched
	BT_C_MONEY = 3,		// bonus dishes
	BT_C_TIP = AchieveMgr.TYPE_Drink,
	BT_P_BUY = 5,		// prestige upgrades owned
	BT_O_BUY = AchieveMgr.TYPE_Costume,
	BT_TAPCOUNT = 7,
	BT_MISSION = AchieveMgr.TYPE_Mission,
	BT_CHARLV = 9,
	BT_MANAGE_LV = 10,
	BT_SKILL_LV_1 = 11,
	BT_SKILL_LV_2 = 12,
	BT_SKILL_LV_3 = 13,
	BT_SKILL_LV_4 = 14,
	BT_SKILL_LV_SUM = 15,
	BT_COOKLV = AchieveMgr.TYPE_CookLv,
	BT_PRES_POINT = 17,
	BT_SKILL_CNT_1 = 19,
	BT_SKILL_CNT_2 = 20,
	BT_SKILL_CNT_3 = 21,
	BT_SKILL_CNT_4 = 22,
	BT_SHOP_LV_G = 23,
	BT_SHOP_LV_M = 24,
	BT_SHOP_LV_N = 25,
	BT_SHOP_LV_S = 26,
	BT_MS_MAN = 27,
	BT_CONTEST_COUNT = 28,
	BT_CARD_CNT = AchieveMgr.TYPE_Card,
	BT_KITCHEN_CNT = AchieveMgr.TYPE_Kitchen,
	BT_CONTEST_ROUND = AchieveMgr.TYPE_Contest,
}
