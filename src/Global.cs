using UnityEngine;
using ScottGarland;

/// <summary>
/// Shared tables, flags and small types. The string arrays hold localization keys, except
/// AR_STR_NAME, which holds the Resources sub-folder of each costume group.
/// </summary>
public static class Global
{
	// Menu panels (UIGame.GetCurPanel); they equal the menu badge indexes.
	public static class ePANEL
	{
		public const int Char = 0;
		public const int Manage = 1;
		public const int Cert = 2;
		public const int Skill = 3;
		public const int Prestige = 4;
		public const int Shop = 5;
		public const int Costume = 6;
		public const int Kitchen = 7;
		public const int World = 8;
		public const int Card = 9;
		public const int Achieve = 10;
	}

	// Index into arV3CamPos.
	public enum eCamPos { Center, Top, Bottom }

	// Costume groups (CustomPData MGroup); group 6 is the skin (CUSTOM_MAIN_TYPE.CLN).
	public enum eCUSTOMCHAR { Hair, Eyes, Mouth, Body, Acc, Tools }

	// LeftTimeData rows per TYPE: 7 = one cooldown per skill, 4 = one per boost, 3 = one per
	// shop ad row.
	public enum EScrewWhere { MAX = (int)eSkillList.eSkill_Count }
	public enum EGold { MAX = (int)BoostType.AutoCookAds }
	public enum ESaleCost { MAX = 4 }

	// Card list position checked on each new day (connect-day card).
	public enum CARD_GENERATE_REASON { CONNECT = 9 }

	// Cook level (CookLevelMax) that opens each kitchen category, and the item (NUM) it grants.
	public static readonly int[] OPEN_KICHEN_AT = { 10, 20, 30, 40, 50, 60, 70, 80, 90, 100, 150, 200, 250, 300, 350, 400, 500, 650 };
	public static readonly int[] OPEN_KITCHEN_NUM = { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };

	// Prestige paid for a food card, by step 0..4.
	public static readonly BigInteger[] CARDF_RewPrs = { new BigInteger(10L), new BigInteger(30L), new BigInteger(100L), new BigInteger(300L), new BigInteger(1000L) };

	public static readonly Vector3[] arV3CamPos = { new Vector3(0f, 0f, -10f), new Vector3(0f, 1.5f, -10f), new Vector3(0f, -1.5f, -10f) };

	// Condition texts by condition index (CONDITION_TYPE and AchieveMgr.TYPE_*); "" marks an
	// unused index. 18 takes a restaurant name, 29 is the food card template.
	public static readonly string[] AR_Cond = {
		"cond_connectday", "cond_newres", "cond_adsview", "cond_bonuscook", "cond_drinksell",
		"cond_prsbuy", "cond_costume", "cond_tapcount", "cond_mission", "cond_charlv",
		"cond_managelv", "cond_skill1lv", "cond_skill2lv", "cond_skill3lv", "cond_skill4lv",
		"cond_skilllvsum", "cond_cooklv", "cond_prspoint", "cond_openres", "cond_skill1use",
		"cond_skill2use", "cond_skill3use", "cond_skill4use", "cond_cashboxlv", "cond_cashboxlv",
		"cond_cashboxlv", "cond_cashboxlv", "cond_staff12lv", "cond_contestwin", "cond_foodcard",
		"", "cond_cardcount", "cond_kitchencount", "", "", "", "", "", "", "cond_skilluse", "", "cond_contestround"
	};

	// Effect texts by SubType: CHEF_EFFECT, MENU_EFFECT, staff index (2x), PREST_EFFECT,
	// STAFF_EFFECT, MSHR_EFFECT; the food ones use entry 0 with {1} = food name.
	public static readonly string[] AR_EfcKitchen = {
		"efc_cabil", "efc_cabil_mul", "efc_dishreward", "efc_cookspeed", "efc_chefcost",
		"efc_critrate", "efc_critpower", "efc_critnext", "efc_counterbonus"
	};
	public static readonly string[] AR_EfcManage = { "efc_staffincome", "efc_staffcost", "efc_stafftime", "efc_staffincome_mul" };
	public static readonly string[] AR_EfcMMoneyN = {
		"efc_staff1_income", "efc_staff2_income", "efc_staff3_income", "efc_staff4_income", "efc_staff5_income", "efc_staff6_income",
		"efc_staff7_income", "efc_staff8_income", "efc_staff9_income", "efc_staff10_income", "efc_staff11_income", "efc_staff12_income"
	};
	public static readonly string[] AR_EfcMTime = {
		"efc_staff1_time", "efc_staff2_time", "efc_staff3_time", "efc_staff4_time", "efc_staff5_time", "efc_staff6_time",
		"efc_staff7_time", "efc_staff8_time", "efc_staff9_time", "efc_staff10_time", "efc_staff11_time", "efc_staff12_time"
	};
	public static readonly string[] AR_EfcPrestige = { "efc_prsgain", "efc_prscost" };
	public static readonly string[] AR_EfcSkill = {
		"efc_skillcost", "efc_skillcool_all", "efc_skill1cool", "efc_skill2cool", "efc_skill4cool",
		"efc_skill2time", "efc_skill4time", "efc_skill3time", "efc_skill1power", "efc_skill2power",
		"efc_skill4power", "efc_skill3power", "efc_skill3cool", "efc_skilltime_all"
	};
	public static readonly string[] AR_EfcMission = { "efc_missionrew", "efc_missionrew_mul" };
	public static readonly string[] AR_EfcFReward = { "efc_foodreward" };
	public static readonly string[] AR_EfcFHp = { "efc_foodspeed" };

	// Module/{AR_STR_NAME[group]}/{Path}, by costume group 0..5.
	public static readonly string[] AR_STR_NAME = { "hair", "eyes", "mouth", "body", "acc", "tools" };

	public static readonly Color CLR_SkillDisable = new Color(0.45f, 0.45f, 0.45f);
	public static readonly Color CLR_VDarkBrown = new Color(0.25f, 0.15f, 0.08f);

	// Room colours by CustomizeData.WallColor / FloorColor; the wall arrays share one length.
	public static readonly Color[] AR_CLR_WallLeft = {
		new Color(0.93f, 0.87f, 0.76f), new Color(0.80f, 0.88f, 0.93f), new Color(0.93f, 0.80f, 0.82f),
		new Color(0.82f, 0.91f, 0.80f), new Color(0.90f, 0.90f, 0.90f), new Color(0.85f, 0.78f, 0.92f)
	};
	public static readonly Color[] AR_CLR_WallRight = {
		new Color(0.85f, 0.78f, 0.66f), new Color(0.70f, 0.80f, 0.86f), new Color(0.86f, 0.70f, 0.73f),
		new Color(0.72f, 0.84f, 0.70f), new Color(0.80f, 0.80f, 0.80f), new Color(0.76f, 0.68f, 0.85f)
	};
	public static readonly Color[] AR_CLR_WallRightBG = {
		new Color(0.75f, 0.67f, 0.55f), new Color(0.58f, 0.70f, 0.78f), new Color(0.78f, 0.58f, 0.62f),
		new Color(0.60f, 0.76f, 0.58f), new Color(0.68f, 0.68f, 0.68f), new Color(0.66f, 0.56f, 0.78f)
	};
	public static readonly Color[] AR_CLR_Floor = {
		new Color(0.62f, 0.45f, 0.30f), new Color(0.55f, 0.55f, 0.58f), new Color(0.80f, 0.70f, 0.55f),
		new Color(0.45f, 0.32f, 0.22f), new Color(0.72f, 0.56f, 0.40f), new Color(0.40f, 0.50f, 0.45f)
	};
	public static readonly Color[] AR_CLR_FloorBG = {
		new Color(0.52f, 0.36f, 0.23f), new Color(0.45f, 0.45f, 0.48f), new Color(0.70f, 0.60f, 0.45f),
		new Color(0.35f, 0.24f, 0.16f), new Color(0.62f, 0.46f, 0.31f), new Color(0.31f, 0.40f, 0.36f)
	};

	// Index into SettingsMgr.arStrLangName.
	public static int iLanguage = 0;
	public static bool bNotification = true;
	// Set by ConnectDBMgr on the first connect of a new day.
	public static bool bFirstConnect = false;
	// True once the no-ads item (ShopData ID 25) is owned.
	public static bool bRmvInterstitial = false;

	public static void SetRmvInterstitial(bool bremove)
	{
		bRmvInterstitial = bremove;
	}
}
