/*
 * Declares plain data holders for game state and table rows, with no behavior of their own. Many
 * amounts use ScottGarland's BigInteger, whose range is not bound to a fixed width, and many
 * counters use ulong. Several classes repeat columns of the SimpleSQL row classes, such as IHave,
 * Level or the food counters, next to extra fields those tables do not store.
 */
using System;
using UnityEngine;
using ScottGarland;

namespace TapChefDataFormat
{
	/// <summary>
	/// Holds the running play record; fields come in pairs such as Bef/Cur, Game/Use and levels
	/// with a Max, and each member of a pair is a separate value that callers keep in step.
	/// </summary>
	public class sPlayData
	{
		public DateTime LatestConnect;
		public DateTime LatestConnectN;
		public int CharLevel;
		public int CharLevelMax;
		public int CookLevel;
		public int CookLevelMax;
		public BigInteger CookLeftHP;
		public bool BonusCook;
		public int FoodID;

		public BigInteger CurCAbil;
		public BigInteger BefCPrice;
		public BigInteger CurCPrice;
		
		public BigInteger BefCookHP;
		public BigInteger CurCookHP;

		public BigInteger BefCookRew;
		public BigInteger CurCookRew;

		public BigInteger GameMoney;
		public BigInteger UseMoney;

		/// <summary>
		/// Diamond amounts are ulong while money and prestige are BigInteger, so moving values
		/// between them needs a conversion.
		/// </summary>
		public ulong GameDiamond;
		public ulong UseDiamond;

		public BigInteger GamePrestige;
		public BigInteger UsePrestige;

		public int MissionCount;
		public BigInteger MissionCountMax;

		public BigInteger PlayTime;
		public BigInteger TapCount;

		public ulong CookingCount;
		public ulong NewResCount;
		public ulong BonusCount;
		public ulong DrinkCount;
		public ulong AdsCount;

        public BigInteger CurManage;

		public ulong ConnectCount;

		public int AttendGrade;
		public int AttendCount;
		public int AttendContCount;
		public int AttendGet;		
	}

	/// <summary>
	/// Holds contest limits and a clear count apart from the main play record.
	/// </summary>
	public class sSubData
	{
		public int ContestInvitation;
		public int ContestInvitationMax;
		public int ContestRoundMax;
		public ulong ContestClearCnt;
	}

	/// <summary>
	/// Describes one skill; CurPrice is a stored field, and nothing here computes it from BasePrice
	/// and MulPrice.
	/// </summary>
	public class sSkillData
	{
		public int ID;
		public string Path;
		public string Name;
		public string Desc;

		public int SortOrder;

		public int EfcType;
		public int BaseEfc;
		public int AddEfc;

		public int SkillTime;
		public int ReuseTime;

		public BigInteger BasePrice;
		public float MulPrice;
		public BigInteger CurPrice;

		public int Level;
		public int UseCount;
	}

	/// <summary>
	/// Describes one passive entry with int prices, unlike the BigInteger prices of sSkillData.
	/// </summary>
	public class sPasvData
	{
		public int ID;
		public string Path;

		public string Name;
		public string Desc;

		public int OpenLv;
		public int EfcType;
		public int BaseEfc;
		public int AddEfc;

		public int BasePrice;
		public int AddPrice;
		public int Level;
	}

	/// <summary>
	/// Extends the KitchenData row's ID, TYPE, NUM and IHave with price and effect fields not kept
	/// in that table.
	/// </summary>
	public class sKitchenData
	{
		public int ID;
		public int TYPE;
		public int NUM;
		public bool BAnim;
		public ulong BuyPrice;

		public int EfcType;
		public int SubType;
		public int EfcValue;

		public int IHave;
	}

	/// <summary>
	/// Holds bonus and price as BigInteger, while the ManageData table stores the matching columns
	/// as strings, so values are converted both ways.
	/// </summary>
	public class sManageData
	{
		public int ID;
		public string Path;

		public string Name;
		public int BonusTime;

		public BigInteger BaseBonus;
		public BigInteger AddBonus;
		public BigInteger CurBonus;

		public BigInteger BasePrice;
		public BigInteger CurPrice;

		public int Level;
	}

	public class sFoodData
	{
		public int ID;
		public string Path;

		public string Name;

		/// <summary>
		/// Null until assigned, since the class gives it no initial value.
		/// </summary>
		public int[] arCntStep;
		public int CurStep;
	}

	/// <summary>
	/// BuyPrice is a float while BuyPriceKO is an int, so the two prices use different numeric
	/// types.
	/// </summary>
	public class sShopData
	{
		public int ID;
		public string Path;

		public string Name;
		public string Desc;

		public int ShopType;
		public int ItemType;
		public int SubType;
		public int SortOrder;

		public string ItemSKU;		
		public int BuyMulti;
		public int BuyType;
		public float BuyPrice;
		public int BuyPriceKO;
		
		public int ItemCount;
		public int BuyCount;
	}

	/// <summary>
	/// Keeps base and per-level values beside current ones; CurEfc and CurPrice are stored, not
	/// derived here.
	/// </summary>
	public class sShopUpgradeData
	{
		public int ID;

		public int EfcType;
		public int BaseEfc;
		public int AddEfc;

		public int BasePrice;
		public int AddPrice;

		public int MaxLevel;

		public int CurEfc;
		public int CurPrice;
		public int Level;
	}

	/// <summary>
	/// Like sSkillData, stores CurPrice separately from BasePrice, AddPrice and MulPrice.
	/// </summary>
	public class sPrestigeData
	{
		public int ID;
		public string Path;

		public string Name;
		public int MaxLevel;
		public int SortOrder;

		public int EfcType;
		public int SubType;

		public int BaseEffect;
		public int AddEffect;

		public BigInteger BasePrice;
		public BigInteger AddPrice;
		public float MulPrice;

		public BigInteger CurPrice;
		public int Level;
	}

	/// <summary>
	/// Mirrors CustomPData's MGroup, MNum and IHave, adding display, effect and price fields.
	/// </summary>
	public class sCustomPData
	{
		public int ID;
		public int MGroup;
		public int MNum;
		public string Path;

		public string Name;
		public int SortOrder;

		public int EfcType;
		public int SubType;
		public int EfcValue;

		public ulong BuyPrice;
		public int IHave;
	}

	/// <summary>
	/// Holds two Unity Colors per entry plus a ulong price and an ownership count.
	/// </summary>
	public class sSkinData
	{
		public int ID;
		public Color SkinColor;
		public Color ShadowColor;

		public ulong BuyPrice;
		public int IHave;
	}

	/// <summary>
	/// Eyes through SkinColor use the same names as the CustomizeData columns; rewards come as
	/// three numbered type, subtype and count triples.
	/// </summary>
	public class sContestData
	{
		public int ID;
		public BigInteger CHp;

		public int Eyes;
		public int Hair;
		public int Mouth;
		public int Acc;
		public int Body;
		public int Tools;
		public int SkinColor;

		public string PlayerDialog;
		public string EnemyDialog1;
		public string EnemyDialog2;

		public ulong RewDia;
		public int RewType1;
		public int SubType1;
		public int RewNum1;
		public int RewType2;
		public int SubType2;
		public int RewNum2;
		public int RewType3;
		public int SubType3;
		public int RewNum3;
		public int RptType1;
		public int RptCnt1;
		public int RptType2;
		public int RptCnt2;

		public bool BClear;
	}

	/// <summary>
	/// Carries up to three effect slots as numbered type, subtype and value triples, as do
	/// sCardData and sCardFoodData.
	/// </summary>
	public class sResData
	{
		public int ID;
		public string Path;

		public string Name;
		public int NeedLv;
		public ulong BuyPrice;
		public int BGColor;

		public int EfcType1;
		public int SubType1;
		public int EfcValue1;

		public int EfcType2;
		public int SubType2;
		public int EfcValue2;

		public int EfcType3;
		public int SubType3;
		public int EfcValue3;
		
		public int IHave;
	}

	/// <summary>
	/// Adds two numbered condition pairs to the three effect triples; IHave matches the CardData
	/// column.
	/// </summary>
	public class sCardData
	{
		public int ID;
		public string Path;
		public string Name;
		public string Desc;
		public int BGColor;

		public BigInteger RewPrs;

		public int EfcType1;
		public int SubType1;
		public int EfcValue1;

		public int EfcType2;
		public int SubType2;
		public int EfcValue2;

		public int EfcType3;
		public int SubType3;
		public int EfcValue3;

		public int CondType1;
		public int CondValue1;

		public int CondType2;
		public int CondValue2;

		public int IHave;
	}

	/// <summary>
	/// Its first condition is a single CondValue with no CondType, unlike sCardData.
	/// </summary>
	public class sCardFoodData
	{
		public int ID;
		public string Path;
		public string Name;
		public string Desc;
		public int BGColor;

		public int Step;
		public int Num;

		public int EfcType1;
		public int SubType1;
		public int EfcValue1;

		public int EfcType2;
		public int SubType2;
		public int EfcValue2;

		public int EfcType3;
		public int SubType3;
		public int EfcValue3;

		public int CondValue;

		public int CondType2;
		public int CondValue2;

		public int IHave;
	}

	/// <summary>
	/// ICount matches the NotiRewData table column.
	/// </summary>
	public class sNotiRewData
	{
		public int ID;
		public string Path;
		public string Desc;

		public int RewType;
		public int RewCntS;
		public int RewCntL;
		public int ICount;
	}

	/// <summary>
	/// Level and IHave match the AchieveData columns; TargetCond is ulong while the base conditions
	/// are int.
	/// </summary>
	public class sAchieveData
	{
		public int ID;
		public string Name;

		public int CondType;
		public int BaseCond1;
		public int BaseCond2;
		public int BaseCond3;
		public int AddCond;
		public ulong TargetCond;

		public int Level;
		public int MaxLevel;

		public ulong RewCnt;

		public int IHave;
	}

	/// <summary>
	/// One MissionData.xml row (mirrors the CurMissionData table). MssType is a MissionMgr.TYPE_*
	/// value; RewType TCDataMgr.RT_Dia pays diamonds, any other gold.
	/// </summary>
	public class sMissionData
	{
		public int ID;
		public string Desc;
		public int MssRate;
		public int MssType;
		public int SubType;
		public int MssCond;
		public float MssReward;
		public int RewType;
	}

	public class ApkInfoFormat
	{
		public string AppVer;
	}

	/// <summary>
	/// ServerTime is kept as a string, so callers parse it themselves.
	/// </summary>
	public class TimeInfoFormat
	{
		public string ServerTime;
	}
}
