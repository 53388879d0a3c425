/*
 * Loads the game's static tables from XML text assets, merges each with the player's saved rows
 * from ConnectDBMgr, and feeds the bonus of every owned entry into the singleton effect managers.
 * SetDBMgr is the entry point: it stores the three collaborators, upgrades the DB once, compares
 * PlayerPrefs stamps with the UPDATE_* constants to trigger reinit calls, and then runs LoadDBData
 * once. LoadDBData clears the effect managers, reads the play, sub and customize records, and
 * calls each Load* method. Each Load* method walks the XML nodes in order while a cursor walks the
 * DB rows with matching IDs; saved state comes from the DB, and items without a row get one in a
 * batch insert. After loading, the Check* passes unlock passives, set food steps and award cards
 * whose conditions are already met. Runtime methods such as IncreaseFoodStepCount, GetKitchenItem,
 * GetCostume and GetNewRes change one entry, save it, add its bonus, and in some cases re-check
 * the cards that depend on it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System;
using ScottGarland;

// == Tap Chef data ==
//
// ○ Loads data(.xml) into the game manager, and the DB.
//
// ○ Game Data information
//      - Each type of data manager inherited in the 'Singleton'...
//
//
// ○ DB of SQLite-net data
//      - To be created when you first start continues.
//      - Inherited in the 'Singleton'...
//

/// <summary>
/// Tap chef data.
/// </summary>
public class TCDataMgr : Singleton<TCDataMgr>
{
    // .xml상의 데이타 경로입니다.
    public const string	PATH_XML				=	"Xml/";			

    /// <summary>
    /// Version stamps kept in PlayerPrefs. A loader compares the stored int (-1 when the key is
    /// absent) with its constant, recomputes the derived values when they differ, and then stores
    /// the constant. Raising one of these numbers therefore makes that recomputation run once on
    /// the next load. UPDATE_SKILL is read by LoadSkillData, UPDATE_MANAGE by LoadManageData,
    /// UPDATE_PRESTIGE by LoadPrestigeData, and UPDATE_CPRICE, UPDATE_CHP and UPDATE_CREW by
    /// UpdateChefCookData.
    /// </summary>
    public const int	UPDATE_SKILL			=	2;
    public const int	UPDATE_MANAGE			=	2;
    public const int	UPDATE_PRESTIGE			=	1;
    public const int	UPDATE_CPRICE			=	1;
    public const int	UPDATE_CHP				=	4;
    public const int	UPDATE_CREW				=	1;        
    /// <summary>
    /// Written to the "updateall" key on each SetDBMgr call; this class does not read that key
    /// back.
    /// </summary>
    public const int	UPDATE_ALL				=	7;

    /// <summary>
    /// UPDATE_PLAY and UPDATE_SUB gate the ReinitPlayData and ReinitSubData calls in SetDBMgr. On a
    /// fresh install the keys read -1, which differs from 0, so both reinit calls run once.
    /// </summary>
    public const int	UPDATE_PLAY				=	0;
    public const int	UPDATE_SUB				=   0;
    /// <summary>
    /// Stored under "updatecs" without being compared first, so no load step in this class depends
    /// on it.
    /// </summary>
    public const int	UPDATE_CUSTOMIZE		=   0;
    /// <summary>
    /// Serves two roles: it is the "updatelt" stamp that triggers ReinitLeftTimeData, and it is the
    /// target DB version that CheckDBVer upgrades to.
    /// </summary>
    public const int	UPDATE_LEFTTIME			=	2;		//현재 사용 중인 시간
    public const int	RT_Dia					=	1;		// mission RewType paid in diamonds

    /// <summary>
    /// bCheck makes SetDBMgr run CheckDBVer only once, and bLoad makes it run LoadDBData only once.
    /// ResetCheckLoad clears both guards. CheckDBVer also clears bLoad after an upgrade, so the
    /// upgraded rows are loaded again.
    /// </summary>
    protected bool	bCheck;
    protected bool	bLoad;
    
    /// <summary>
    /// Static, so every caller shares the same play, sub and customize records. LoadDBData replaces
    /// all three from the DB. The chef recalculation and several loaders read CookLevel,
    /// CookLevelMax and CharLevel from playData, so playData has to be assigned before they run.
    /// </summary>
    public static TapChefDataFormat.sPlayData	    playData;
    public static TapChefDataFormat.sSubData        subData;
    public static CustomizeData     customizeData;

    public static AttendData    curAttendData;
    /// <summary>
    /// Replaced from the DB by LoadCurMissionData on each full load.
    /// </summary>
    public CurMissionData   curMissionData;

    /// <summary>
    /// Item counts of the food and manage tables. ResetAllValuemgr sets them from the XML node
    /// counts. LoadFoodData and LoadManageData then set them again from the lists they build, which
    /// have the same length.
    /// </summary>
    public int  iCntFood;
    public int  iCntManage;

    /// <summary>
    /// Sum of MssRate for each mission type, indexed by MssType and built by LoadMissionData.
    /// </summary>
    public List<int>   iMssRateList;
    /// <summary>
    /// Copy of playData.MissionCountMax, parsed through its string form; it is 0 if that string is
    /// not a valid UInt64.
    /// </summary>
    public UInt64  iMissionCountMax;

    /// <summary>
    /// Skill level total and skill use-count total as reported by the DB after each full load.
    /// BT_SKILL_LV_SUM card conditions compare against iSkillLvSum.
    /// </summary>
    public int  iSkillLvSum;
    public UInt64  iSkillCount;

    /// <summary>
    /// Sum of all manage levels from the DB. LoadDBData and ReloadManageData refresh it, and
    /// BT_MANAGE_LV card conditions read it.
    /// </summary>
    public int  iManageLevelSum;

    /// <summary>
    /// Number of owned kitchen items overall. The lists below are indexed by kitchen TYPE and hold,
    /// for each type: owned items, owned items with a nonzero NUM, all counted items, and the index
    /// where the owned run at the start of the type ends.
    /// </summary>
    public int  iKitchenCount;
    public List<int> iKitchenCountList;
    public List<int> iKitchenBuyCountList;
    public List<int> iKitchenAllList;
    public List<int> iKitchenLastList;
    /// <summary>
    /// Owned items of TOOL_TYPE_COUNTER whose NUM is nonzero.
    /// </summary>
    public int  iToolCounterCount;

    /// <summary>
    /// Owned prestige entries, owned costumes (skins plus modules) and owned modules alone, as
    /// counted by the DB. GetCostume raises the last two right after a grant.
    /// </summary>
    public int  iPrestigeCount;
    public int  iCustomCount;
    public int  iCustomPCount;
    /// <summary>
    /// One list per CUSTOM_MAIN_TYPE. GetCostume fills it with the indexes of items granted with
    /// the badge flag, so the outer list must have a slot for every type before GetCostume runs.
    /// </summary>
    public List<List<int> > iNewCosTempWList;

    /// <summary>
    /// Running total of owned cards plus owned card-foods. LoadCardData, LoadCardFoodData and the
    /// card checks add to it.
    /// </summary>
    public UInt64   iCardAllCount;
    public int  iCardCount;
    /// <summary>
    /// Indexes of cards awarded while cmpCardMgr is null. In that case the card counters are also
    /// raised here instead of through the card manager.
    /// </summary>
    public List<int>   iNewCardTempList;
    /// <summary>
    /// Owned card-foods per step, indexed like the outer list of cardFoodDataWList.
    /// </summary>
    public List<int>   iCardFoodCountList;

    public List<int>    iAchieveIndexList;

    /// <summary>
    /// iLastRes is the index where the run of owned res entries from the front ends. It starts at
    /// the field default 0 and is only moved forward. iLastPasv is the last passive index that
    /// CheckAllPasv found unlocked, or -1 if there is none.
    /// </summary>
    public int  iLastRes;
    public int  iLastPasv;

    /// <summary>
    /// Totals per collection. iAllKitchen counts the items LoadKitchenData counts. iAllPrestige
    /// counts every prestige node, including invisible ones. iAllCustom is the module and skin node
    /// counts, each minus one. iAllCard is the card and card-food node counts.
    /// </summary>
    public int  iAllKitchen;
    public int  iAllPrestige;
    public int  iAllCustom;
    public int  iAllCard;

    /// <summary>
    /// Tables rebuilt by the Load* methods. Flat lists follow XML order unless they are sorted by
    /// SortOrder afterwards (skills and prestige). The ...WList fields are lists of lists whose
    /// outer index is the kitchen TYPE, the shop ShopType, the module MGroup or the card-food Step.
    /// </summary>
    public List<TapChefDataFormat.sNotiRewData>     notiRewDataList;
    public List<TapChefDataFormat.sSkillData>    skillDataList;
    public List<TapChefDataFormat.sPasvData>    pasvDataList;
    public List<List<TapChefDataFormat.sKitchenData> >  kitchenDataWList;
    public List<KitchenSelectData>  kitchenSelDataList;
    public List<TapChefDataFormat.sManageData>   manageDataList;
    public List<List<TapChefDataFormat.sShopData> >     shopDataWList;
    public List<TapChefDataFormat.sShopUpgradeData>     shopUpgradeDataList;
    public List<TapChefDataFormat.sResData>     resDataList;
    public List<TapChefDataFormat.sAchieveData> achieveDataList;
    public List<TapChefDataFormat.sContestData> contestDataList;
    public List<TapChefDataFormat.sPrestigeData>		prestigeDataList;
    public List<List<TapChefDataFormat.sCustomPData> >  customPDataWList;
    public List<TapChefDataFormat.sSkinData>    skinDataList;
    public List<TapChefDataFormat.sMissionData>     missionDataList;
    public List<TapChefDataFormat.sFoodData>		foodDataList;
    public List<TapChefDataFormat.sCardData>    cardDataList;
    public List<List<TapChefDataFormat.sCardFoodData> > cardFoodDataWList;

    /// <summary>
    /// Effect value of each prestige entry. SetPrestigeBonus appends one value per entry during
    /// LoadPrestigeData (badd true) and later overwrites values by position (badd false).
    /// </summary>
    public List<int>    iPrsEffectList;

    /// <summary>
    /// Set by SetDBMgr. The DB manager is used without null checks, while the card and custom
    /// managers are checked for null before each use.
    /// </summary>
    protected ConnectDBMgr cmpConnectDBMgr;
    protected CardMgr   cmpCardMgr;
    protected CustomMgr cmpCustomMgr;

    public TCDataMgr()
    {                
        // Created here so CheckCard and GetCostume can write to these lists even before any load
        // or card manager exists.
        iPrsEffectList = new List<int>();
        iNewCardTempList = new List<int>();        

        if (null == iNewCosTempWList)
        {
            // One inner list per CUSTOM_MAIN_TYPE.COUNT, so GetCostume can use the costume type
            // directly as an index.
            iNewCosTempWList = new List<List<int> >();
            for (int i = 0; i < (int)CUSTOM_MAIN_TYPE.COUNT; ++i)
            {
                iNewCosTempWList.Add(new List<int>());    
            }
        }
    }

    /// <summary>
    /// Clears both guards, so the next SetDBMgr call runs the DB version check and the full load
    /// again.
    /// </summary>
    public void ResetCheckLoad()
    {
        bCheck = false;
        bLoad = false;
    }

    /// <summary>
    /// Entry point of loading. The collaborators are stored first because CheckDBVer and every
    /// loader use cmpConnectDBMgr. The method then upgrades the DB, applies the PlayerPrefs-driven
    /// reinits, and finally loads everything. The reinits come before LoadDBData, so the load reads
    /// the reinitialized rows.
    /// </summary>
    public void SetDBMgr(ConnectDBMgr dbmgr, CardMgr cardmgr, CustomMgr customMgr)
    {                        
        cmpConnectDBMgr = dbmgr;
        cmpCardMgr = cardmgr;
        cmpCustomMgr = customMgr;
        
        // 현재 DB의 버전을 확인합니다. 오래된 DB라면 새로운 DB에 맞게 데이타를 변환저장합니다.
        if (!bCheck)
        {
            CheckDBVer();
        }             

        PlayerPrefs.SetInt("updateall", UPDATE_ALL);
		// GetInt returns -1 when the key is missing, so this reinit runs on a first launch and
		// whenever UPDATE_PLAY changes. The stamp is written right after, so the reinit happens
		// once per change.
		if (!PlayerPrefs.GetInt("updateplay", -1).Equals(UPDATE_PLAY))
		{
            cmpConnectDBMgr.ReinitPlayData();
		}
        PlayerPrefs.SetInt("updateplay", UPDATE_PLAY);
		
		if (!PlayerPrefs.GetInt("updatesub", -1).Equals(UPDATE_SUB))
		{
            cmpConnectDBMgr.ReinitSubData();
		}
        PlayerPrefs.SetInt("updatesub", UPDATE_SUB);

        PlayerPrefs.SetInt("updatecs", UPDATE_CUSTOMIZE);

		// Same pattern for the left-time rows, keyed by UPDATE_LEFTTIME.
		if (!PlayerPrefs.GetInt("updatelt", -1).Equals(UPDATE_LEFTTIME))
		{
            cmpConnectDBMgr.ReinitLeftTimeData();
		}        
        PlayerPrefs.SetInt("updatelt", UPDATE_LEFTTIME);

        // Writes the stamps set above to storage before the load starts.
        PlayerPrefs.Save();                       

        // 로드되어 있는지 확인합니다. 1번만 거치게 체크합니다.
		if (!bLoad)
		{		    
			// Runs when nothing has been loaded yet, or when CheckDBVer or ResetCheckLoad cleared
			// bLoad.
			LoadDBData();            
		}        
    }
    
    /// <summary>
    /// Brings the DB up to version UPDATE_LEFTTIME one step at a time. bCheck is set first, so
    /// later SetDBMgr calls skip this method.
    /// </summary>
    public void CheckDBVer()
    {
        bCheck = true;

	    int iver = cmpConnectDBMgr.GetDBVer();
        Debug.Log ("DB ver : " + iver + " / " + UPDATE_LEFTTIME);
        // If the DB is already current, the method returns without touching bLoad, so an existing
        // load is kept.
        if (iver >= UPDATE_LEFTTIME) return;
        
        // iver+1 ~ CUR_VER 까지 순차적으로 업데이트를 진행합니다.
        for (int i = (iver+1); i <= UPDATE_LEFTTIME; ++i)
        {
            // Steps are applied in ascending order, one per version above the stored one. For
            // example, from version 0 this calls UpdateDB(1) and then UpdateDB(2).
            cmpConnectDBMgr.UpdateDB(i);
        }

        // Makes SetDBMgr run LoadDBData again after an upgrade.
        bLoad = false;
    }
    
    /// <summary>
    /// Full load, where the order of steps matters. Effect managers are cleared before any loader
    /// adds bonuses. The play records are read before the loaders that use cook and char levels.
    /// Every table is loaded before the Check* passes that read several tables. The owned counts
    /// are fetched before CheckAllCard, which compares card conditions with them.
    /// </summary>
    protected void LoadDBData()
    {
        // Set at the start so SetDBMgr will not start a second load.
        bLoad = true;

        // Each loader feeds the bonus of every owned entry to the effect managers again, so
        // clearing them first keeps a repeated load from adding those bonuses a second time.
        ResetAllValuemgr();
        // Reset here because LoadCardData, LoadCardFoodData, LoadCustomPData and LoadSkinData add
        // to these totals with +=.
        iAllCard = 0;
        iAllCustom = 0;

        // 현재 진행정보로 DB를 초기화합니다.
        playData = cmpConnectDBMgr.GetPlayData();    
        subData = cmpConnectDBMgr.GetSubData();
        customizeData = cmpConnectDBMgr.GetCustomizeData();

        // Runs right after the effect managers were cleared and the records were read, before any
        // loader adds its bonuses.
        Singleton<CRewardMgr>.Instance.CalcReward();

        UInt64.TryParse(playData.MissionCountMax.ToString(), out iMissionCountMax);

        // 셰프년도 추가하여 업데이트(CPrice, CHP, CRew)        
        UpdateChefCookData();

        // 음식 연성 데이터를 로드합니다.
        LoadFoodData();
        // Food rows are loaded well before the card-food rows; CheckAllFoodStep and the food card
        // checks need both.
        LoadCurMissionData();

        LoadNotiRewData();
        LoadSkillData();
        LoadPasvData();
        LoadManageData();
        LoadKitchenData();        
        LoadShopData();
        LoadShopUpgradeData();
        LoadPrestigeData();
        LoadCustomPData();              
        LoadSkinData();
        LoadMissionData();
        LoadResData();
        LoadAchieveData();
        LoadContestData();
        LoadCardData();
        LoadCardFoodData();

        // These DB totals are read after the loaders, which may have just inserted new rows.
        iSkillLvSum = cmpConnectDBMgr.GetSkillLevelSum();
        iSkillCount = (UInt64)cmpConnectDBMgr.GetSkillCountSum();

        iManageLevelSum = cmpConnectDBMgr.GetManageLevelSum();

        iPrestigeCount = cmpConnectDBMgr.GetPrestigeHaveCount();
        iCustomCount = cmpConnectDBMgr.GetCustomizeHaveCount();
        iCustomPCount = cmpConnectDBMgr.GetCustomizeHaveCountP();

        // LoadPasvData already unlocks passives whose OpenLv was reached; this pass also sets
        // iLastPasv.
        CheckAllPasv();

        // Needs both foodDataList and cardFoodDataWList, so it must come after LoadCardFoodData.
        CheckAllFoodStep();

        //### 이전 데이타 변환
        CheckAllCard();
        // Awards food cards whose step count already meets their condition; it runs after
        // CheckAllCard has processed the status cards.
        CheckAllCardFood();     
    }

    /// <summary>
    /// Parses the food and manage XML only to set iCntFood and iCntManage. It then clears each
    /// effect manager that the bonus setters in this class write to, CCMultipleMgr and GTapMgr
    /// included.
    /// </summary>
    protected void ResetAllValuemgr()
    {
        // FoodMgr
        {
            TextAsset textAsset = Resources.Load("Xml/FoodData") as TextAsset;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(textAsset.text);
            XmlNodeList nodeList = doc.SelectNodes("ROOT/DATA");

            iCntFood = nodeList.Count;
        }
        
        // ManageMgr
        {
            TextAsset textAsset = Resources.Load("Xml/ManageData") as TextAsset;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(textAsset.text);
            XmlNodeList nodeList = doc.SelectNodes("ROOT/DATA");

            iCntManage = nodeList.Count;
        }

        Singleton<CAbilMgr>.Instance.Clear();
        Singleton<CCMultipleMgr>.Instance.Clear();
        Singleton<CCRateMgr>.Instance.Clear();
        Singleton<CHpMgr>.Instance.Clear();
        Singleton<CRewardMgr>.Instance.Clear();        
        Singleton<GTapMgr>.Instance.Clear();
        Singleton<MSRewardMgr>.Instance.Clear();
        Singleton<MMoneyMgr>.Instance.Clear();
        Singleton<MPriceMgr>.Instance.Clear();
        Singleton<MTimeMgr>.Instance.Clear();
        Singleton<PGetMgr>.Instance.Clear();
        Singleton<PPriceMgr>.Instance.Clear();
        Singleton<SPowerMgr>.Instance.Clear();
        Singleton<SPriceMgr>.Instance.Clear();
        Singleton<SRTimeMgr>.Instance.Clear();
        Singleton<SUTimeMgr>.Instance.Clear();
        Singleton<TPriceMgr>.Instance.Clear();
		Singleton<TGoldMgr>.Instance.Clear();
    }

    /// <summary>
    /// Reads the current mission record from the DB; no XML is involved.
    /// </summary>
    public void LoadCurMissionData()
    {
        curMissionData = cmpConnectDBMgr.GetCurMissionData();
    }

    /// <summary>
    /// Rebuilds the mission table from XML alone, with no DB merge, and sums MssRate per mission
    /// type into iMssRateList.
    /// </summary>
    public void LoadMissionData()
    {
        if (null != missionDataList)
        {
            missionDataList.Clear();
            missionDataList = null;
        }
        missionDataList = new List<TapChefDataFormat.sMissionData>();

        if (null != iMssRateList)
        {
            iMssRateList.Clear();
            iMssRateList = null;
        }
        iMssRateList = new List<int>();               

        TextAsset textAsset = Resources.Load(PATH_XML + "MissionData") as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(textAsset.text);
        XmlNodeList nodeList = doc.SelectNodes("ROOT/DATA");

        for (int i = 0; i < nodeList.Count; ++i)
        {
            TapChefDataFormat.sMissionData sdata = new TapChefDataFormat.sMissionData();
            sdata.ID = int.Parse(nodeList[i].SelectSingleNode("ID").InnerText);
            sdata.Desc = nodeList[i].SelectSingleNode("Desc").InnerText;

            sdata.MssRate = int.Parse(nodeList[i].SelectSingleNode("MssRate").InnerText);

            sdata.MssType = int.Parse(nodeList[i].SelectSingleNode("MssType").InnerText);
            sdata.SubType = int.Parse(nodeList[i].SelectSingleNode("SubType").InnerText);
            sdata.MssCond = int.Parse(nodeList[i].SelectSingleNode("MssCond").InnerText);
            sdata.MssReward = float.Parse(nodeList[i].SelectSingleNode("MssReward").InnerText);
            sdata.RewType = int.Parse(nodeList[i].SelectSingleNode("RewType").InnerText);
            
            // Pads the list with zeros until MssType is a valid index. For example, a first
            // mission with MssType 2 turns [] into [0,0,0] before its rate goes into slot 2.
            // Missions that share a type add up, and a negative MssType throws at the next line.
            while (iMssRateList.Count < sdata.MssType + 1) 
            {
                iMssRateList.Add(0);
            }

            iMssRateList[sdata.MssType] += sdata.MssRate;

            missionDataList.Add(sdata);
        }
    }
    
    // 음식 연성 데이터를 로드합니다.
    public void LoadFoodData()
    {
        // Same rebuild-and-merge scheme as the other loaders. The XML supplies the static fields,
        // matching DB rows supply the saved step counts, and XML items with no DB row get a fresh
        // row.
        if (null != foodDataList)       
        {
            foodDataList.Clear();
            foodDataList = null;
        }
        foodDataList = new List<TapChefDataFormat.sFoodData>();

        // DB rows must come in the same ID order as the XML nodes. The cursor iFoodDataIndex only
        // moves forward when the next DB row has the current XML ID.
        List<FoodData> sqlFoodDataList = cmpConnectDBMgr.GetFoodData();
        List<FoodData> newFoodDataList = new List<FoodData>();

        // SQLite에 저장되어 있는 데이타를 받아옵니다. 처음 실행하는 경우라면 FoodData.xml에서 읽어와 SQLite에 저장합니다.     
        TextAsset textAsset = Resources.Load("Xml/FoodData") as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(textAsset.text);
        XmlNodeList nodeList = doc.SelectNodes("ROOT/DATA");
         
        int iFoodDataIndex = -1;
        for (int i = 0; i < nodeList.Count; ++i)
        {
            TapChefDataFormat.sFoodData sdata = new TapChefDataFormat.sFoodData();
            sdata.ID = int.Parse(nodeList[i].SelectSingleNode("ID").InnerText);

            sdata.Path = nodeList[i].SelectSingleNode("Path").InnerText;

            sdata.Name = nodeList[i].SelectSingleNode("Name").InnerText;

            // Match test of the merge. Example: DB IDs [1,3] and XML IDs [1,2,3] give 1 matched, 2
            // new and 3 matched. If a DB row's ID no longer appears in the XML, the cursor stops
            // at that row, and every later XML item takes the else branch and gets a new row.
            if (iFoodDataIndex < sqlFoodDataList.Count - 1 && sqlFoodDataList[iFoodDataIndex + 1].ID.Equals(sdata.ID))
            {
                iFoodDataIndex++;

                // Five step counters, one per cooking step, copied from the five DB columns.
                sdata.arCntStep = new int[5];

                sdata.arCntStep[0] = sqlFoodDataList[iFoodDataIndex].CntStep0;
                sdata.arCntStep[1] = sqlFoodDataList[iFoodDataIndex].CntStep1;
                sdata.arCntStep[2] = sqlFoodDataList[iFoodDataIndex].CntStep2;
                sdata.arCntStep[3] = sqlFoodDataList[iFoodDataIndex].CntStep3;
                sdata.arCntStep[4] = sqlFoodDataList[iFoodDataIndex].CntStep4;
            }
            else
            {
                // 오래된 DB를 보유하고 있으면 새로운 데이타를 생성합니다.
                sdata.arCntStep = new int[5];
                sdata.arCntStep[0] = 0;
                sdata.arCntStep[1] = 0;
                sdata.arCntStep[2] = 0;
                sdata.arCntStep[3] = 0;
                sdata.arCntStep[4] = 0;

                // New rows are collected here and inserted in a single call after the loop.
                FoodData newData = new FoodData();
                newData.ID = sdata.ID;
                newData.CntStep0 = sdata.arCntStep[0];
                newData.CntStep1 = sdata.arCntStep[1];
                newData.CntStep2 = sdata.arCntStep[2];
                newData.CntStep3 = sdata.arCntStep[3];
                newData.CntStep4 = sdata.arCntStep[4];

                newFoodDataList.Add(newData);
            }

            // Starts at the last step (4). CheckAllFoodStep later lowers it to the first step
            // whose card-food condition is not yet met.
            sdata.CurStep = sdata.arCntStep.Length - 1;
                        
            foodDataList.Add(sdata);
        }

        iCntFood = foodDataList.Count;

        if (newFoodDataList.Count > 0)
        {
            cmpConnectDBMgr.InsertFoodData(newFoodDataList);
        }
    }

    // 해당 음식을 해당 단계에 1회 연성합니다.
    // 기본적으로 호출후에 DB에 저장합니다.
    public void IncreaseFoodStepCount(int index, int istep) {

        // Adds one to a food's count at a step, saves only that step's DB column, and then checks
        // the card-food for that step and food. index must be valid in both foodDataList and
        // cardFoodDataWList[istep], because both are indexed by the same food position. istep must
        // be 0 to 4.
        foodDataList[index].arCntStep[istep]++;
        // Moves CurStep to the next step once the count reaches this step's card-food CondValue,
        // except at the last step. Example: with CondValue 10 at step 1, a count going from 9 to
        // 10 sets CurStep to 2.
        if (foodDataList[index].arCntStep[istep] >= cardFoodDataWList[istep][index].CondValue &&
            istep < foodDataList[index].arCntStep.Length - 1) {
            foodDataList[index].CurStep = istep + 1;
        }

        int icnt = foodDataList[index].arCntStep[istep];
        int iFoodID = foodDataList[index].ID;

        // One DB update per step column. For a valid istep the default branch is never reached,
        // and an invalid istep would already have thrown at the array access above.
        switch (istep)
        {
            case 0:
                cmpConnectDBMgr.UpdateFoodDataStep0(iFoodID, icnt);
                break;
            case 1:
                cmpConnectDBMgr.UpdateFoodDataStep1(iFoodID, icnt);
                break;
            case 2:
                cmpConnectDBMgr.UpdateFoodDataStep2(iFoodID, icnt);
                break;
            case 3:
                cmpConnectDBMgr.UpdateFoodDataStep3(iFoodID, icnt);
                break;
            case 4:
                cmpConnectDBMgr.UpdateFoodDataStep4(iFoodID, icnt);
                break;
            default:
                break;
        }

        // Runs after the new count is saved, so any award is based on the stored count.
        CheckCardFood(istep, index);
    }

    /// <summary>
    /// Same as IncreaseFoodStepCount but sets the count to icnt instead of adding one; icnt is also
    /// the value written to the DB.
    /// </summary>
    public void UpdateFoodStepCount(int index, int istep, int icnt) {
        foodDataList[index].arCntStep[istep] = icnt;
        if (foodDataList[index].arCntStep[istep] >= cardFoodDataWList[istep][index].CondValue &&
            istep < foodDataList[index].arCntStep.Length - 1) {
            foodDataList[index].CurStep = istep + 1;
        }

        int iFoodID = foodDataList[index].ID;

        switch (istep) {
            case 0:
                cmpConnectDBMgr.UpdateFoodDataStep0(iFoodID, icnt);
                break;
            case 1:
                cmpConnectDBMgr.UpdateFoodDataStep1(iFoodID, icnt);
                break;
            case 2:
                cmpConnectDBMgr.UpdateFoodDataStep2(iFoodID, icnt);
                break;
            case 3:
                cmpConnectDBMgr.UpdateFoodDataStep3(iFoodID, icnt);
                break;
            case 4:
                cmpConnectDBMgr.UpdateFoodDataStep4(iFoodID, icnt);
                break;
            default:
                break;
        }

        CheckCardFood(istep, index);
    }

    // Notice
    public void LoadNotiRewData()
    {
        // Merges notice rewards. Static fields come from XML and ICount comes from matching DB
        // rows; items without a row start with ICount 0 and are inserted together after the loop.
        if (null != notiRewDataList)
        {
            notiRewDataList.Clear();
            notiRewDataList = null;
        }
        notiRewDataList = new List<TapChefDataFormat.sNotiRewData>();

        List<NotiRewData> sqlDataList = cmpConnectDBMgr.GetNotiRewData();
        List<NotiRewData> newDataList = new List<NotiRewData>();

        // SQLite에 저장되어 있는 데이타를 받아옵니다. 처음 실행하는 경우라면 xml에서 읽어와 SQLite에 저장합니다.     
        TextAsset textAsset = Resources.Load("Xml/NotiRewData") as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(textAsset.text);
        XmlNodeList nodeList = doc.SelectNodes("ROOT/DATA");

        int iDataIndex = -1;
        for (int i = 0; i < nodeList.Count; ++i)
        {
            TapChefDataFormat.sNotiRewData sdata = new TapChefDataFormat.sNotiRewData();

            sdata.ID = int.Parse(nodeList[i].SelectSingleNode("ID").InnerText);
            sdata.Path = nodeList[i].SelectSingleNode("Path").InnerText;

            sdata.Desc = nodeList[i].SelectSingleNode("Desc").InnerText;
            sdata.RewType = int.Parse(nodeList[i].SelectSingleNode("RewType").InnerText);
            sdata.RewCntS = int.Parse(nodeList[i].SelectSingleNode("RewCntS").InnerText);
            sdata.RewCntL = int.Parse(nodeList[i].SelectSingleNode("RewCntL").InnerText);

            if (iDataIndex < sqlDataList.Count - 1 && sqlDataList[iDataIndex + 1].ID.Equals(sdata.ID))
            {
                iDataIndex++;
                sdata.ICount = sqlDataList[iDataIndex].ICount;
            }
            else
            {
                // 오래된 DB를 보유하고 있으면 새로운 데이타를 생성합니다.
                NotiRewData newData = new NotiRewData();
                newData.ID = sdata.ID;
                newData.ICount = 0;
                newDataList.Add(newData);

                sdata.ICount = newData.ICount;
            }

            notiRewDataList.Add(sdata);
        }

        if (newDataList.Count > 0)
        {
            cmpConnectDBMgr.InsertNotiRewData(newDataList);
        }
    }

    // 수석셰프 보유 금액을 이용하여 요리사 비용, HP, 머니 보상에 대한 정보를 갱신합니다.
    public void UpdateChefCookData()
    {
        // When the stamp is stale, rebuilds the chef price from CharLevel by replaying
        // CalcOrgCPrice level by level. Example: CharLevel 1 skips the loop (Bef 0, Cur 1500).
        // CharLevel 3 gives about 16500 at level 2 and about 50250 at level 3, so Bef becomes
        // 16500 and Cur 50250.
        bool bupdate = (PlayerPrefs.GetInt("updatecprice", -1) == UPDATE_CPRICE) ? false : true;
        if (bupdate)
        {
            // iedlv always stays one below i, so CalcOrgCPrice never takes its equal-level early
            // return here.
            int iedlv = 1;            
			BigInteger iedbef = new BigInteger(0L);
			BigInteger iedvalue = new BigInteger("1500");
            for (int i = 2; i <= playData.CharLevel; ++i)
            {
                if (bupdate)
                {
                    iedbef = iedvalue;
                    iedvalue = CalcOrgCPrice(iedlv, i, iedbef);
                }
                iedlv++;
            }

            if (bupdate)
            {
                playData.BefCPrice = iedbef;
                playData.CurCPrice = iedvalue;
            }
            
            PlayerPrefs.SetInt("updatecprice", UPDATE_CPRICE);
        }

        // Recomputed from CharLevel on every load, without a stamp. For example, CharLevel 3 gives
        // 100 + 100·3·2.2 = 760.
        playData.CurCAbil = CalcOrgCAbil(playData.CharLevel);
		
		// HP and reward share one replay over CookLevel, but each is rewritten only if its own
		// stamp is stale; both stamps are then stored together. Example for CookLevel 2: HP is 250
		// + 500·2 = 1250 and reward is 1500 + 150·4 = 2100.
		bool bupdatehp = (PlayerPrefs.GetInt("updatechp", -1) == UPDATE_CHP) ? false : true;
		bool bupdaterew = (PlayerPrefs.GetInt("updatecrew", -1) == UPDATE_CREW) ? false : true;
        if (bupdatehp || bupdaterew)
        {
			int iedlv = 1;
			BigInteger iedbef = new BigInteger(0L);
			BigInteger iedvalue = new BigInteger("250");

			BigInteger iedbefrew = new BigInteger(0L);
			BigInteger iedvaluerew = new BigInteger("1500");
			
			// 셰프 HP는 100lv당 2배시 50% 증가하는 구조이므로 RecheckBonus()에서 처리했습니다.
            for (int i = 2; i <= playData.CookLevel; ++i)
            {
				if (bupdatehp)
				{
					iedbef = iedvalue;
					iedvalue = CalcOrgCHp(iedlv, i, iedbef);
				}
				
				if (bupdaterew)
				{
					iedbefrew = iedvaluerew;
					iedvaluerew = CalcOrgCRew(iedlv, i, iedbefrew);					
				}

                iedlv++;
            }

			if (bupdatehp)
			{            	
				playData.BefCookHP = iedbef;
				playData.CurCookHP = iedvalue;                
			}
			
			if (bupdaterew)
			{
				playData.BefCookRew = iedbefrew;
				playData.CurCookRew = iedvaluerew;                
			}
			
			PlayerPrefs.SetInt("updatechp", UPDATE_CHP);
			PlayerPrefs.SetInt("updatecrew", UPDATE_CREW);
		}

		// Saves the stamps written above; the price stamp was set inside its own block.
		PlayerPrefs.Save();
    }

    /// <summary>
    /// Loads the skill data.
    /// </summary>        
    public void LoadSkillData()
    {
        // Rebuilds the skill table from XML and merges Level, UseCount and CurPrice from DB rows
        // matched in ID order.
        if (null != skillDataList)
        {
            skillDataList.Clear();
            skillDataList = null;
        }
        skillDataList = new List<TapChefDataFormat.sSkillData>();

        // SQLite에 저장되어 있는 데이타를 받아옵니다. 처음 실행하는 경우라면 SkillData.xml에서 읽어와 SQLite에 저장합니다.     
        List<SkillData> sqlSkillDataList = cmpConnectDBMgr.GetSkillData();
        List<SkillData> newSkillDataList = new List<SkillData>();

        // True when the "updateskill" stamp differs from UPDATE_SKILL. In that case each saved
        // skill's price is recomputed from its level and written back.
        bool bupdate = (PlayerPrefs.GetInt("updateskill", -1).Equals(UPDATE_SKILL)) ? false : true;

        TextAsset textAsset = Resources.Load("Xml/SkillData") as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(textAsset.text);
        XmlNodeList nodeList = doc.SelectNodes("ROOT/DATA");

        int iSkillDataIndex = -1;
        for (int i = 0; i < nodeList.Count; ++i)
        {
            TapChefDataFormat.sSkillData sdata = new TapChefDataFormat.sSkillData();
            sdata.ID = int.Parse(nodeList[i].SelectSingleNode("ID").InnerText);
            sdata.Path = nodeList[i].SelectSingleNode("Path").InnerText;
            sdata.Name = nodeList[i].SelectSingleNode("Name").InnerText;
            sdata.Desc = nodeList[i].SelectSingleNode("Desc").InnerText;
            sdata.SortOrder = int.Parse(nodeList[i].SelectSingleNode("SortOrder").InnerText);
            sdata.EfcType = int.Parse(nodeList[i].SelectSingleNode("EfcType").InnerText);
            sdata.BaseEfc = int.Parse(nodeList[i].SelectSingleNode("BaseEfc").InnerText);
            sdata.AddEfc = int.Parse(nodeList[i].SelectSingleNode("AddEfc").InnerText);
            sdata.SkillTime = int.Parse(nodeList[i].SelectSingleNode("SkillTime").InnerText);
            sdata.ReuseTime = int.Parse(nodeList[i].SelectSingleNode("ReuseTime").InnerText);
            sdata.BasePrice = new BigInteger(nodeList[i].SelectSingleNode("BasePrice").InnerText);
            // A small epsilon is added to each parsed multiplier, the same way as for the other
            // float factors in this class.
            sdata.MulPrice = float.Parse(nodeList[i].SelectSingleNode("MulPrice").InnerText) + 0.00001f;

            if (iSkillDataIndex < sqlSkillDataList.Count - 1 && sqlSkillDataList[iSkillDataIndex + 1].ID.Equals(sdata.ID))
            {
                iSkillDataIndex++;
                sdata.Level = sqlSkillDataList[iSkillDataIndex].Level;
                sdata.UseCount = sqlSkillDataList[iSkillDataIndex].UseCount;

                // CurPrice = BasePrice × MulPrice^(Level−1). Example: base 100, MulPrice 1.5 and
                // level 3 give 100, then 150, then 225. Level 1 or lower keeps BasePrice.
                if (bupdate)
                {
                    BigInteger curvalue = sdata.BasePrice;
                    for (int j = 1; j < sdata.Level; ++j)
                    {
                        curvalue = ((BigInteger.MultiplyFloat(curvalue, sdata.MulPrice)));
                    }
                    sdata.CurPrice = curvalue;
                    cmpConnectDBMgr.UpdateSkillData(sdata.ID, sdata.CurPrice.ToString());
                }
                else
                {
                    // Without a stale stamp, the saved price string is used as is.
                    sdata.CurPrice = new BigInteger(sqlSkillDataList[iSkillDataIndex].CurPrice);
                }
            }
            else
            {
                // 오래된 DB를 보유하고 있으면 새로운 데이타를 생성합니다.
                SkillData newData = new SkillData();
                // New skills start at level 1, with CurPrice equal to BasePrice and no uses.
                newData.ID = sdata.ID;
                newData.CurPrice = sdata.BasePrice.ToString();
                newData.Level = 1;
                newData.UseCount = 0;
                newSkillDataList.Add(newData);

                sdata.CurPrice = sdata.BasePrice;
                sdata.Level = newData.Level;
                sdata.UseCount = newData.UseCount;
            }

            skillDataList.Add(sdata);            
        }

        // Sorted only after the merge, because the merge depends on XML order. After sorting,
        // positions follow SortOrder, and the card checks index this list by SKILL_TYPE.
        skillDataList.Sort((x, y) => x.SortOrder.CompareTo(y.SortOrder));       

        if (newSkillDataList.Count > 0)
        {
            cmpConnectDBMgr.InsertSkillData(newSkillDataList);
        }

        // The stamp is stored after the recomputation so it runs only once.
        PlayerPrefs.SetInt("updateskill", UPDATE_SKILL);
        PlayerPrefs.Save();
    }

    // Passive
    public void LoadPasvData()
    {
        // Rebuilds the passives and applies each unlocked passive's bonus while loading. Levels
        // come from the DB, and a passive is raised to level 1 as soon as CookLevel reaches its
        // OpenLv.
        if (null != pasvDataList)
        {
            pasvDataList.Clear();
            pasvDataList = null;
        }
        pasvDataList = new List<TapChefDataFormat.sPasvData>();

        List<PasvData> sqlDataList = cmpConnectDBMgr.GetPasvData();
        List<PasvData> newDataList = new List<PasvData>();

        // SQLite에 저장되어 있는 데이타를 받아옵니다. 처음 실행하는 경우라면 xml에서 읽어와 SQLite에 저장합니다.     
        TextAsset textAsset = Resources.Load("Xml/PasvData") as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(textAsset.text);
        XmlNodeList nodeList = doc.SelectNodes("ROOT/DATA");

        int iDataIndex = -1;
        for (int i = 0; i < nodeList.Count; ++i)
        {
            TapChefDataFormat.sPasvData sdata = new TapChefDataFormat.sPasvData();

            sdata.ID = int.Parse(nodeList[i].SelectSingleNode("ID").InnerText);
            sdata.Path = nodeList[i].SelectSingleNode("Path").InnerText;
            sdata.Name = nodeList[i].SelectSingleNode("Name").InnerText;
            sdata.Desc = nodeList[i].SelectSingleNode("Desc").InnerText;
            sdata.OpenLv = int.Parse(nodeList[i].SelectSingleNode("OpenLv").InnerText);
            sdata.EfcType = int.Parse(nodeList[i].SelectSingleNode("EfcType").InnerText);
            sdata.BaseEfc = int.Parse(nodeList[i].SelectSingleNode("BaseEfc").InnerText);
            sdata.AddEfc = int.Parse(nodeList[i].SelectSingleNode("AddEfc").InnerText);

            sdata.BasePrice = int.Parse(nodeList[i].SelectSingleNode("BasePrice").InnerText);
            sdata.AddPrice = int.Parse(nodeList[i].SelectSingleNode("AddPrice").InnerText);

            if (iDataIndex < sqlDataList.Count - 1 && sqlDataList[iDataIndex + 1].ID.Equals(sdata.ID))
            {
                iDataIndex++;
                sdata.Level = sqlDataList[iDataIndex].Level;

                // Unlocks a saved level-0 passive whose OpenLv has been reached and saves the new
                // level.
                if (sdata.Level < 1 && playData.CookLevel >= sdata.OpenLv)
                {
                    sdata.Level = 1;

                    // SQL 갱신
                    cmpConnectDBMgr.UpdatePasvData(sdata.ID, sdata.Level);
                }                    
            }
            else
            {
                // 오래된 DB를 보유하고 있으면 새로운 데이타를 생성합니다.
                PasvData newData = new PasvData();
                newData.ID = sdata.ID;
                // New rows start at level 1 if the passive is already open, otherwise at 0.
                if (playData.CookLevel >= sdata.OpenLv)
                {
                    newData.Level = 1;
                }
                else
                {
                    newData.Level = 0;
                }            

                newDataList.Add(newData);

                sdata.Level = newData.Level;
            }

            pasvDataList.Add(sdata);

            // Called for every passive; SetPasvBonus ignores level 0, so only unlocked passives
            // add a bonus.
            SetPasvBonus(sdata.ID, sdata.Level, sdata.EfcType, sdata.BaseEfc, sdata.AddEfc);
        }

        if (newDataList.Count > 0)
        {
            cmpConnectDBMgr.InsertPasvData(newDataList);
        }
    }

    /// <summary>
    /// Walks the passives in list order, unlocking each open one and recording the last unlocked
    /// index. The first locked passive whose OpenLv is above CookLevel ends the scan, so later
    /// passives stay locked even if their OpenLv is lower. Example: levels [1,0,0], OpenLv [1,5,10]
    /// and CookLevel 7: index 1 is unlocked and saved, index 2 stops the scan, and iLastPasv ends
    /// at 1.
    /// </summary>
    public void CheckAllPasv()
    {
        iLastPasv = -1;

        for (int i = 0; i < pasvDataList.Count; ++i)
        {
            if (pasvDataList[i].Level > 0)
            {
                iLastPasv = i;
                continue;
            }

            if (playData.CookLevel < pasvDataList[i].OpenLv)
            {
                break;
            }            

            // Only a level-0 entry reaches this line, so this pass adds each passive's bonus at
            // most once.
            pasvDataList[i].Level = 1;
            iLastPasv = i;
            
            // 스킬을 획득했으니 패시브에 보너스를 갱신합니다.
            SetPasvBonus(pasvDataList[i].ID, pasvDataList[i].Level, pasvDataList[i].EfcType, pasvDataList[i].BaseEfc, pasvDataList[i].AddEfc);

            // SQL 갱신
            cmpConnectDBMgr.UpdatePasvData(pasvDataList[i].ID, pasvDataList[i].Level);
        }
    }

    /// <summary>
    /// Converts a passive's level into an effect value and hands it to one effect manager. index is
    /// the passive ID cast to PASSIVE_TYPE; IDs that match no case add nothing.
    /// </summary>
    public void SetPasvBonus(int index, int ilevel, int iefctype, int ibaseefc, int iaddefc)
    {        
        // Locked passives add nothing.
        if (ilevel <= 0)
        {
            return;
        }

        // Linear in level: base + add·(level−1). Example: base 50, add 10 and level 3 give 70,
        // which becomes 0.07 for EfcType 0 and 7 for any other type.
        int icuref = ibaseefc + (iaddefc * (ilevel - 1));
        float fVal = 0.0f;

        if (iefctype.Equals(0))
        {
            fVal = (float)icuref / 1000f;
        }
        else
        {
            fVal = (float)icuref / 10f;
        }

        switch ((PASSIVE_TYPE)index)
        {
            case PASSIVE_TYPE.BT_ABIL:
                Singleton<CAbilMgr>.Instance.AlterPasvUnit10(fVal);
                break;
            case PASSIVE_TYPE.BT_GOLD:
                Singleton<TGoldMgr>.Instance.AlterAddChar(fVal);
                break;
            case PASSIVE_TYPE.BT_C_CRIT_ADD:
                Singleton<CAbilMgr>.Instance.AlterPasvLv100Add(fVal);
                break;
            case PASSIVE_TYPE.BT_MANAGE_PRICE:
                Singleton<SPriceMgr>.Instance.AlterAddChef(fVal);
                break;            
            default:
                break;
        }
    }


    /// <summary>
    /// Inits the manage data.
    /// </summary>        
    public void LoadManageData()
    {
        // Rebuilds the manage table. Bonus and price are derived from Level and the XML base
        // values, and DB rows are rewritten when the stamp is stale or the XML base values
        // changed.
        if (null != manageDataList)
        {
            manageDataList.Clear();
            manageDataList = null;
        }
        manageDataList = new List<TapChefDataFormat.sManageData>();

        // SQLite에 저장되어 있는 데이타를 받아옵니다. 처음 실행하는 경우라면 ManageData.xml에서 읽어와 SQLite에 저장합니다.     
        List<ManageData> sqlManageDataList = cmpConnectDBMgr.GetManageData();
        List<ManageData> newManageDataList = new List<ManageData>();

        bool bupdate = (PlayerPrefs.GetInt("updatemanage", -1).Equals(UPDATE_MANAGE)) ? false : true;

        TextAsset textAsset = Resources.Load("Xml/ManageData") as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(textAsset.text);
        XmlNodeList nodeList = doc.SelectNodes("ROOT/DATA");

        int iManageDataIndex = -1;
        for (int i = 0; i < nodeList.Count; ++i)
        {
            TapChefDataFormat.sManageData sdata = new TapChefDataFormat.sManageData();
            sdata.ID = int.Parse(nodeList[i].SelectSingleNode("ID").InnerText);
            sdata.Path = nodeList[i].SelectSingleNode("Path").InnerText;
            sdata.Name = nodeList[i].SelectSingleNode("Name").InnerText;
            sdata.BonusTime = int.Parse(nodeList[i].SelectSingleNode("BonusTime").InnerText);
            sdata.BaseBonus = new BigInteger(nodeList[i].SelectSingleNode("BaseBonus").InnerText);
            sdata.BasePrice = new BigInteger(nodeList[i].SelectSingleNode("BasePrice").InnerText);

            if (iManageDataIndex < sqlManageDataList.Count - 1 && sqlManageDataList[iManageDataIndex + 1].ID.Equals(sdata.ID))
            {
                iManageDataIndex++;
                sdata.Level = sqlManageDataList[iManageDataIndex].Level;

                if (sdata.Level > 0)
                {
                    // AddBonus is BaseBonus × D_LvUpBonus, rounded down to a multiple of 100 by
                    // the integer division, so a product of 12345 becomes 12300. CurBonus then
                    // grows by AddBonus for each level above 1.
                    sdata.AddBonus = (BigInteger.MultiplyDouble(sdata.BaseBonus, ManageMgr.D_LvUpBonus) / 100 * 100);
                    sdata.CurBonus = (sdata.BaseBonus + (sdata.AddBonus * (BigInteger)(sdata.Level - 1)));
                    // The factor ManageMgr.D_LvUpPrice is 2/19. For example, BasePrice 1900 at level
                    // 3 gives 200·3 = 600.
                    sdata.CurPrice = (BigInteger.MultiplyDouble(sdata.BasePrice, ManageMgr.D_LvUpPrice)) * (BigInteger)sdata.Level;

                    // Writes the derived values back when the stamp is stale or when either stored
                    // base string differs from the XML, so a changed base value reaches the DB on
                    // the next load.
                    if (bupdate || !sdata.BaseBonus.ToString().Equals(sqlManageDataList[iManageDataIndex].BaseBonus) ||
                        !sdata.BasePrice.ToString().Equals(sqlManageDataList[iManageDataIndex].BasePrice))
                    {
                        cmpConnectDBMgr.UpdateManageData(sdata.ID, sdata.BaseBonus.ToString(), sdata.CurBonus.ToString(),
                                                         sdata.BasePrice.ToString(), sdata.CurPrice.ToString());
                    }
                }
                else
                {
                    // Level 0 entries have no bonus yet; AddBonus equals BaseBonus and the price
                    // is BasePrice.
                    sdata.AddBonus = sdata.BaseBonus;
                    sdata.CurBonus = 0;
                    sdata.CurPrice = sdata.BasePrice;
                }
            }
            else
            {
                // 오래된 DB를 보유하고 있으면 새로운 데이타를 생성합니다.
                sdata.Level = 0;
                sdata.AddBonus = sdata.BaseBonus;
                sdata.CurBonus = 0;
                sdata.CurPrice = sdata.BasePrice;

                ManageData newData = new ManageData();
                newData.ID = sdata.ID;
                newData.BaseBonus = sdata.BaseBonus.ToString();
                newData.CurBonus = sdata.CurBonus.ToString();
                newData.BasePrice = sdata.BasePrice.ToString();
                newData.CurPrice = sdata.CurPrice.ToString();
                newData.Level = sdata.Level;
              
                newManageDataList.Add(newData);
            }

            manageDataList.Add(sdata);
        }

        iCntManage = manageDataList.Count;

        if (newManageDataList.Count > 0)
        {
            cmpConnectDBMgr.InsertManageData(newManageDataList);
        }

        PlayerPrefs.SetInt("updatemanage", UPDATE_MANAGE);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Re-reads levels from the DB into the existing manage list without parsing the XML again, and
    /// recomputes bonus and price the same way LoadManageData does. If the list was never built, it
    /// falls back to a full load.
    /// </summary>
    public void ReloadManageData()
    {
        if (null == manageDataList)
        {
            LoadManageData();
            return;
        }

        List<ManageData> sqlManageDataList = cmpConnectDBMgr.GetManageData();
        List<ManageData> newManageDataList = new List<ManageData>();

        int iManageDataIndex = -1;
        for (int i = 0; i < manageDataList.Count; ++i)
        {
            // Same ID-ordered cursor as the loaders; an entry with no matching DB row falls
            // through to the reset below.
            if (iManageDataIndex < sqlManageDataList.Count - 1)
            {
                if (sqlManageDataList[iManageDataIndex + 1].ID.Equals(manageDataList[i].ID))
                {
                    iManageDataIndex++;
                    manageDataList[i].Level = sqlManageDataList[iManageDataIndex].Level;

                    if (manageDataList[i].Level > 0)
                    {
                        manageDataList[i].AddBonus = (BigInteger.MultiplyDouble(manageDataList[i].BaseBonus, ManageMgr.D_LvUpBonus) / 100 * 100);
                        manageDataList[i].CurBonus = (manageDataList[i].BaseBonus + (manageDataList[i].AddBonus * (BigInteger)(manageDataList[i].Level - 1)));
                        manageDataList[i].CurPrice = (BigInteger.MultiplyDouble(manageDataList[i].BasePrice, ManageMgr.D_LvUpPrice)) * (BigInteger)manageDataList[i].Level;                        
                    }
                    else
                    {
                        manageDataList[i].AddBonus = manageDataList[i].BaseBonus;
                        manageDataList[i].CurBonus = 0;
                        manageDataList[i].CurPrice = manageDataList[i].BasePrice;                        
                    }

                    continue;
                }
            }

            // Entry without a DB row: it is reset to level 0 and queued for insert with CurBonus
            // "0" and CurPrice equal to BasePrice.
            manageDataList[i].Level = 0;
            manageDataList[i].AddBonus = manageDataList[i].BaseBonus;
            manageDataList[i].CurBonus = 0;
            manageDataList[i].CurPrice = manageDataList[i].BasePrice;

            ManageData newData = new ManageData();
            newData.ID = manageDataList[i].ID;
            newData.BaseBonus = manageDataList[i].BaseBonus.ToString();
            newData.CurBonus = "0";
            newData.BasePrice = manageDataList[i].BasePrice.ToString();
            newData.CurPrice = newData.BasePrice;
            newData.Level = manageDataList[i].Level;

            newManageDataList.Add(newData);
        }

        if (newManageDataList.Count > 0)
        {
            cmpConnectDBMgr.InsertManageData(newManageDataList);
        }

        // Refreshed after any inserts, so the sum matches the DB.
        iManageLevelSum = cmpConnectDBMgr.GetManageLevelSum();
    }

    /// <summary>
    /// Inits the kitchen data.
    /// </summary>        
    public void LoadKitchenData()
    {
        // Counters are zeroed. The per-type lists are emptied in place, so the same list objects
        // are kept.
        iAllKitchen = 0;
        iKitchenCount = 0;
        iToolCounterCount = 0;

        if (null == iKitchenCountList)
        {
            iKitchenCountList = new List<int>();
        }
        iKitchenCountList.Clear();

        if (null == iKitchenBuyCountList)
        {
            iKitchenBuyCountList = new List<int>();
        }
        iKitchenBuyCountList.Clear();

        if (null == iKitchenAllList)
        {
            iKitchenAllList = new List<int>();
        }
        iKitchenAllList.Clear();

        if (null == iKitchenLastList)
        {
            iKitchenLastList = new List<int>();
        }
        iKitchenLastList.Clear();

        if (null != kitchenSelDataList)
        {
            kitchenSelDataList.Clear();
            kitchenSelDataList = null;
        }

        if (null != kitchenDataWList)
        {
            for (int i = 0; i < kitchenDataWList.Count; ++i)
            {
                if (null != kitchenDataWList[i])
                {
                    kitchenDataWList[i].Clear();
                    kitchenDataWList[i] = null;
                }
            }
            kitchenDataWList.Clear();
            kitchenDataWList = null;
        }

        // Selection rows come straight from the DB; rows missing for newly seen types are added
        // during the loop.
        kitchenSelDataList = cmpConnectDBMgr.GetKitchenSelectData();
        List<KitchenSelectData> newselList = new List<KitchenSelectData>();

        kitchenDataWList = new List<List<TapChefDataFormat.sKitchenData> >();

        // SQLite에 저장되어 있는 데이타를 받아옵니다. 처음 실행하는 경우라면 xml에서 읽어와 SQLite에 저장합니다.     
        List<KitchenData> sqlKitchenDataList = cmpConnectDBMgr.GetKitchenData();
        List<KitchenData> newKitchenDataList = new List<KitchenData>();
        
        TextAsset textAsset = Resources.Load("Xml/KitchenData") as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(textAsset.text);
        XmlNodeList nodeList = doc.SelectNodes("ROOT/DATA");

        // itypePre is the current type slot and ikitchenDataIndex is the DB cursor; both start at
        // -1.
        int itypePre = -1;
        int ikitchenDataIndex = -1;
        for (int i = 0; i < nodeList.Count; ++i)
        {
            TapChefDataFormat.sKitchenData sdata = new TapChefDataFormat.sKitchenData();
            sdata.ID = int.Parse(nodeList[i].SelectSingleNode("ID").InnerText);
            sdata.TYPE = int.Parse(nodeList[i].SelectSingleNode("TYPE").InnerText);
            sdata.NUM = int.Parse(nodeList[i].SelectSingleNode("NUM").InnerText);
            sdata.BAnim = bool.Parse(nodeList[i].SelectSingleNode("BAnim").InnerText);            
            sdata.BuyPrice = UInt64.Parse(nodeList[i].SelectSingleNode("BuyPrice").InnerText);
            sdata.EfcType = int.Parse(nodeList[i].SelectSingleNode("EfcType").InnerText);
            sdata.SubType = int.Parse(nodeList[i].SelectSingleNode("SubType").InnerText);
            sdata.EfcValue = int.Parse(nodeList[i].SelectSingleNode("EfcValue").InnerText);

            if (ikitchenDataIndex < sqlKitchenDataList.Count - 1 && sqlKitchenDataList[ikitchenDataIndex + 1].ID.Equals(sdata.ID))
            {
                ikitchenDataIndex++;
                // For a known item, IHave is first taken from the XML. When it differs from the
                // DB, an XML value of 2 wins and is saved; any other XML value gives way to the DB
                // value. So the XML can grant ownership but cannot take it away.
                sdata.IHave = int.Parse(nodeList[i].SelectSingleNode("IHave").InnerText);

                if (sdata.IHave != sqlKitchenDataList[ikitchenDataIndex].IHave)
                {
                    if (sdata.IHave == 2)
                    {
                        cmpConnectDBMgr.UpdateKitchenData(sdata.ID, 2);
                    }
                    else
                    {
                        sdata.IHave = sqlKitchenDataList[ikitchenDataIndex].IHave;
                    }
                }
            }
            else
            {
                // 없는 DB의 경우
                KitchenData newData = new KitchenData();
                // Unknown items get their XML ownership value and a new DB row that carries TYPE
                // and NUM.
                sdata.IHave = int.Parse(nodeList[i].SelectSingleNode("IHave").InnerText);
                newData.IHave = sdata.IHave;
                newData.ID = sdata.ID;
                newData.TYPE = sdata.TYPE;
                newData.NUM = sdata.NUM;
                newKitchenDataList.Add(newData);
            }

            // 강제개방이 필요한 경우
            if (sdata.IHave != 2)
            {
                // Force-opens the item whose NUM equals the type's OPEN_KITCHEN_NUM once
                // CookLevelMax reaches that type's OPEN_KICHEN_AT value, and saves it.
                if (playData.CookLevelMax >= Global.OPEN_KICHEN_AT[sdata.TYPE] && (sdata.NUM == Global.OPEN_KITCHEN_NUM[sdata.TYPE]))
                {
                    sdata.IHave = 2;

                    cmpConnectDBMgr.UpdateKitchenData(sdata.ID, 2);
                }
            }

            // On a new TYPE, creates slots and selection rows for every type up to it, so a type
            // absent from the XML still gets an empty slot. For example, TYPE 0 followed by TYPE 2
            // creates slots 0, 1 and 2. j starts at the previous type, which either already has a
            // slot or is -1, so no slot is created twice.
            if (!itypePre.Equals(sdata.TYPE))
            {
                for (int j = itypePre; j <= sdata.TYPE; ++j)
                {
                    // Each new slot starts with zero counts and a last-owned index of -1. The
                    // first item of a type therefore passes the run check below and is either
                    // owned or buyable.
                    if (j >= kitchenDataWList.Count)
                    {
                        kitchenDataWList.Add(new List<TapChefDataFormat.sKitchenData>());
                        iKitchenCountList.Add(0);
                        iKitchenBuyCountList.Add(0);
                        iKitchenAllList.Add(0);

                        iKitchenLastList.Add(-1);
                    }

                    // 선택 사항 추가
                    if (j >= kitchenSelDataList.Count)
                    {
                        // Selection rows get sequential IDs (Count + 1) and start with SELECTED 0.
                        KitchenSelectData selData = new KitchenSelectData();
                        selData.ID = kitchenSelDataList.Count + 1;
                        selData.TYPE = j;
                        selData.SELECTED = 0;
                        kitchenSelDataList.Add(selData);
                        newselList.Add(selData);
                    }
                }

                // If a type appears again after a higher one, its items go into that earlier slot,
                // because itypePre is simply set to it.
                itypePre = sdata.TYPE;
            }            

            bool bhave = (sdata.IHave == 2);

            if (bhave)
            {
                // iKitchenLastList holds the index of the last item in the owned run that starts
                // each type. Count is this item's index before it is added, so the check says
                // the previous item (Count−1) was still in the run; for example, last = 1 and
                // Count = 2 means this item becomes index 2.
                if (iKitchenLastList[itypePre] >= kitchenDataWList[itypePre].Count - 1)
                {
                    iKitchenLastList[itypePre] = kitchenDataWList[itypePre].Count;
                }
            }
            else
            {
                // An unowned item is buyable (1) only when it comes right after the owned run;
                // otherwise it is locked (0). Example: items 0 and 1 are owned, so last is 1. Item
                // 2 sees Count 2 and gets 1; item 3 sees 1 < 2 and gets 0. These 0 and 1 values
                // are kept in memory only.
                if (iKitchenLastList[itypePre] >= kitchenDataWList[itypePre].Count - 1)
                {
                    sdata.IHave = 1;
                }
                else
                {
                    sdata.IHave = 0;
                }
            }

            // Only IHave 2 adds a bonus, so items with 0 or 1 add nothing.
            SetKitchenBonus(sdata.EfcType, sdata.SubType, sdata.EfcValue, sdata.IHave);

            kitchenDataWList[itypePre].Add(sdata);

            // NUM 0 items count toward the totals only for types 5, 8, 11, 13 and 15, and they
            // never count toward iKitchenBuyCountList or iToolCounterCount. All other NUM 0 items
            // are left out of every count.
            if (0 == sdata.NUM)
            {
                switch(itypePre) 
                {                
                    case 11:
                    case 13:
                    case 15:                
                    case 5:
                    case 8:
                        // 잠금to로 열 수는 없지만 전체 수에는 포함.
                        iAllKitchen++;
                        iKitchenAllList[itypePre]++;
                        if (bhave)
                        {
                            iKitchenCount++;
                            iKitchenCountList[itypePre]++;
                        }
                        break;
                    default:
                    break;
                }                
                
                continue;
            }

            // Regular items always count toward the totals, and toward the owned counts when
            // owned.
            iAllKitchen++;
            iKitchenAllList[itypePre]++;
            
            if (bhave)
            {
                iKitchenCount++;
                iKitchenCountList[itypePre]++;
                iKitchenBuyCountList[itypePre]++;

                if (itypePre.Equals((int)KITCHEN_TYPE.TOOL_TYPE_COUNTER))
                {
                    iToolCounterCount++;
                }
            }
        }

        // Kitchen rows and selection rows are inserted in separate batches after the loop.
        if (newKitchenDataList.Count > 0)
        {
            cmpConnectDBMgr.InsertKitchenData(newKitchenDataList);
        }

        if (newselList.Count > 0)
        {
            cmpConnectDBMgr.InsertKitchenSelectData(newselList);
        }
    }    

    /// <summary>
    /// Marks one kitchen item as owned, saves it, adds its bonus and logs the event. The counts
    /// rise unconditionally, so callers must not pass an item that is already owned.
    /// iKitchenLastList and the neighbouring items' 0/1 states are not updated here.
    /// </summary>
    public void GetKitchenItem(int itype, int index)
    {
        iKitchenCount++;
        iKitchenCountList[itype]++;
        iKitchenBuyCountList[itype]++;

        kitchenDataWList[itype][index].IHave = 2;
        cmpConnectDBMgr.UpdateKitchenData(kitchenDataWList[itype][index].ID, 2);

        SetKitchenBonus(kitchenDataWList[itype][index].EfcType, kitchenDataWList[itype][index].SubType, 
                        kitchenDataWList[itype][index].EfcValue, kitchenDataWList[itype][index].IHave);

        AnalyticsMgr.EventGetKitchen(iKitchenCount, 
                                     kitchenDataWList[itype][index].TYPE,
                                     kitchenDataWList[itype][index].NUM);
    }

	/// <summary>
	/// Adds one kitchen item's bonus to the manager chosen by effect type and subtype; istep is not
	/// used. Values are per-mille, so EfcValue 25 becomes 0.025.
	/// </summary>
	protected void SetKitchenBonus(int iefctype, int isubtype, int ivalue, int ihave, int istep = 0)
    {
        // Negative types, non-positive values and items that are not owned (IHave other than 2)
        // add nothing.
        if (iefctype < 0 || ivalue <= 0 || !ihave.Equals(2))
        {
            return;
        }

        float fVal = 0.0f;

        if (ivalue > 0)
        {
            fVal = (float)ivalue / 1000f;
        }                                

        switch ((PASSIVE_EFFECT)iefctype)
        {                
            case PASSIVE_EFFECT.CHEF_TYPE:
                switch ((CHEF_EFFECT)isubtype)
                {                        
                    case CHEF_EFFECT.CHEF_CAPABILITY:                        
                        Singleton<CAbilMgr>.Instance.InsertKitchenAdd(fVal);
                        break;
                    case CHEF_EFFECT.CHEF_REWARD:
                        Singleton<CRewardMgr>.Instance.InsertKitchenAdd(fVal);
                        break;
                    default:
                    break;
                }
                break;
            case PASSIVE_EFFECT.MENU_TYPE:
                switch ((MENU_EFFECT)isubtype)
                {                        
                    case MENU_EFFECT.MENU_REWARD:
                        Singleton<MMoneyMgr>.Instance.InsertKitchenAdd(fVal);
                        break;

                    default:
                    break;
                }
                break;          
            case PASSIVE_EFFECT.PREST_TYPE:
                switch ((PREST_EFFECT)isubtype)
                {                        
                    case PREST_EFFECT.PREST_GAINED:
                        Singleton<PGetMgr>.Instance.InsertKitchenAdd(fVal);
                        break;
                    default:
                    break;
                }
                break;
            default:
                break;
        }        
    }
    
    // Shop
    public void LoadShopData()
    {
        // Rebuilds the shop lists per ShopType and merges BuyCount from the DB. Invisible items
        // are kept out of the lists but still take part in the DB merge.
        if (null != shopDataWList)
        {
            for (int i = 0; i < shopDataWList.Count; ++i)
            {
                if (null != shopDataWList[i])
                {
                    shopDataWList[i].Clear();
                    shopDataWList[i] = null;
                }
            }
            shopDataWList.Clear();
            shopDataWList = null;
        }
        shopDataWList = new List<List<TapChefDataFormat.sShopData> >();

        // SQLite에 저장되어 있는 데이타를 받아옵니다. 처음 실행하는 경우라면 xml에서 읽어와 SQLite에 저장합니다.     
        List<ShopData> sqlDataList = cmpConnectDBMgr.GetShopData();
        List<ShopData> newDataList = new List<ShopData>();

        TextAsset textAsset = Resources.Load("Xml/ShopData") as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(textAsset.text);
        XmlNodeList nodeList = doc.SelectNodes("ROOT/DATA");

        int itypePre = -1;
        int iDataIndex = -1;
        for (int i = 0; i < nodeList.Count; ++i)
        {
            bool bvisible = bool.Parse(nodeList[i].SelectSingleNode("IsVisible").InnerText);

            // 보이지 않는다면
            if (!bvisible)
            {
                // An invisible item still advances the cursor or gets a DB row, so the visible
                // items after it keep matching their rows.
                int iitemid = int.Parse(nodeList[i].SelectSingleNode("ID").InnerText);

                if (iDataIndex < sqlDataList.Count - 1 && sqlDataList[iDataIndex + 1].ID.Equals(iitemid))
                {
                    iDataIndex++;
                }
                else
                {
                    ShopData newData = new ShopData();
                    newData.ID = iitemid;
                    newData.BuyCount = 0;
                    newDataList.Add(newData);                
                }

                continue;
            }

            TapChefDataFormat.sShopData sdata = new TapChefDataFormat.sShopData();
            sdata.ID = int.Parse(nodeList[i].SelectSingleNode("ID").InnerText);
            sdata.Path = nodeList[i].SelectSingleNode("Path").InnerText;
            sdata.Name = nodeList[i].SelectSingleNode("Name").InnerText;

            // Desc and ItemSKU are optional nodes; when they are absent, the fields become empty
            // strings instead of throwing.
            if (null != nodeList[i].SelectSingleNode("Desc"))
            {
                sdata.Desc = nodeList[i].SelectSingleNode("Desc").InnerText;
            }
            else
            {
                sdata.Desc = string.Empty;
            }
            sdata.ShopType = int.Parse(nodeList[i].SelectSingleNode("ShopType").InnerText);
            sdata.ItemType = int.Parse(nodeList[i].SelectSingleNode("ItemType").InnerText);
            sdata.SubType = int.Parse(nodeList[i].SelectSingleNode("SubType").InnerText);
            sdata.SortOrder = int.Parse(nodeList[i].SelectSingleNode("SortOrder").InnerText);
            
            // IOS 등을 위해 프로퍼티 이름을 결제에서 요구하는 형식에 맞게 수정
            if (null != nodeList[i].SelectSingleNode("ItemSKU"))
            {
                sdata.ItemSKU = nodeList[i].SelectSingleNode("ItemSKU").InnerText;
            }
            else
            {
                sdata.ItemSKU = string.Empty;
            }

            sdata.BuyMulti = int.Parse(nodeList[i].SelectSingleNode("BuyMulti").InnerText);
            sdata.BuyType = int.Parse(nodeList[i].SelectSingleNode("BuyType").InnerText);
            // An epsilon is added to the parsed price, as elsewhere in this class.
            sdata.BuyPrice = float.Parse(nodeList[i].SelectSingleNode("BuyPrice").InnerText) + 0.00001f;
            sdata.BuyPriceKO = int.Parse(nodeList[i].SelectSingleNode("BuyPriceKO").InnerText);
            sdata.ItemCount = int.Parse(nodeList[i].SelectSingleNode("ItemCount").InnerText);

            if (iDataIndex < sqlDataList.Count - 1 && sqlDataList[iDataIndex + 1].ID.Equals(sdata.ID))
            {
                iDataIndex++;
                sdata.BuyCount = sqlDataList[iDataIndex].BuyCount;
            }
            else
            {
                // 오래된 DB를 보유하고 있으면 새로운 데이타를 생성합니다.
                sdata.BuyCount = 0;
                ShopData newData = new ShopData();
                newData.ID = sdata.ID;
                newData.BuyCount = sdata.BuyCount;
                newDataList.Add(newData);       
            }

            // Same slot-growing step as in LoadKitchenData, keyed by ShopType.
            if (!itypePre.Equals(sdata.ShopType))
            {
                // 중간에 xml에서 항목을 추가/삭제 함에 따라 유동적으로 생성해줍니다. 논리상 sdata.ShopType는 언제나 itypePre보다 크게 됩니다.
                for (int j = itypePre; j <= sdata.ShopType; ++j)
                {
                    if (j >= shopDataWList.Count)
                    {
                        shopDataWList.Add(new List<TapChefDataFormat.sShopData>());
                    }
                }

                itypePre = sdata.ShopType;
            }

            shopDataWList[itypePre].Add(sdata);
        }

        // Each shop slot is sorted by SortOrder after the merge.
        for (int i = 0; i < shopDataWList.Count; ++i)
        {
            shopDataWList[i].Sort((x, y) => x.SortOrder.CompareTo(y.SortOrder));
        }

        if (newDataList.Count > 0)
        {
            cmpConnectDBMgr.InsertShopData(newDataList);
        }
    }

    // Shop Open, Cashbox, Msgbox
    public void LoadShopUpgradeData()
    {
        // Rebuilds the shop upgrades. Level comes from the DB, and CurEfc and CurPrice are derived
        // from it.
        if (null != shopUpgradeDataList)
        {
            shopUpgradeDataList.Clear();
            shopUpgradeDataList = null;
        }
        shopUpgradeDataList = new List<TapChefDataFormat.sShopUpgradeData>();

        List<ShopUpgradeData> sqlDataList = cmpConnectDBMgr.GetShopUpgradeData();
        List<ShopUpgradeData> newDataList = new List<ShopUpgradeData>();

        // SQLite에 저장되어 있는 데이타를 받아옵니다. 처음 실행하는 경우라면 xml에서 읽어와 SQLite에 저장합니다.     
        TextAsset textAsset = Resources.Load("Xml/ShopUpgradeData") as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(textAsset.text);
        XmlNodeList nodeList = doc.SelectNodes("ROOT/DATA");

        int iDataIndex = -1;
        for (int i = 0; i < nodeList.Count; ++i)
        {
            TapChefDataFormat.sShopUpgradeData sdata = new TapChefDataFormat.sShopUpgradeData();
            sdata.ID = int.Parse(nodeList[i].SelectSingleNode("ID").InnerText);
            sdata.EfcType = int.Parse(nodeList[i].SelectSingleNode("EfcType").InnerText);
            sdata.BaseEfc = int.Parse(nodeList[i].SelectSingleNode("BaseEfc").InnerText);
            sdata.AddEfc = int.Parse(nodeList[i].SelectSingleNode("AddEfc").InnerText);            
            sdata.BasePrice = int.Parse(nodeList[i].SelectSingleNode("BasePrice").InnerText);
            sdata.AddPrice = int.Parse(nodeList[i].SelectSingleNode("AddPrice").InnerText);
            sdata.MaxLevel = int.Parse(nodeList[i].SelectSingleNode("MaxLevel").InnerText);

            if (iDataIndex < sqlDataList.Count - 1 && sqlDataList[iDataIndex + 1].ID.Equals(sdata.ID))
            {
                iDataIndex++;
                sdata.Level = sqlDataList[iDataIndex].Level;                   
            }
            else
            {
                // 오래된 DB를 보유하고 있으면 새로운 데이타를 생성합니다.
                sdata.Level = (sdata.ID.Equals(1)) ? 1 : 0;
                // New rows start at level 1 for ID 1 and at level 0 for every other ID. The CurEfc
                // set here is recomputed a few lines down.
                sdata.CurEfc = (sdata.ID.Equals(1)) ? sdata.BaseEfc : 0;

                ShopUpgradeData newData = new ShopUpgradeData();
                newData.ID = sdata.ID;
                newData.Level = sdata.Level;
                newDataList.Add(newData);
            }

            // CurEfc is 0 at level 0, otherwise BaseEfc + (Level−1)·AddEfc. CurPrice follows the
            // same formula for price: base 100, add 50 and level 3 give 200, and at level 0 it
            // comes to BasePrice − AddPrice.
            sdata.CurEfc = (sdata.Level <= 0) ? 0 : sdata.BaseEfc + ((sdata.Level - 1) * sdata.AddEfc);
            sdata.CurPrice = sdata.BasePrice + ((sdata.Level - 1) * sdata.AddPrice);

            shopUpgradeDataList.Add(sdata);
        }

        if (newDataList.Count > 0)
        {
            cmpConnectDBMgr.InsertShopUpgradeData(newDataList);
        }
    }

    /// <summary>
    /// Returns the cashbox entry's current effect, loading the table first if needed. The list is
    /// indexed by SHOP_UPGRADE_TYPE.CASHBOX_LV, so the XML order decides which entry that is.
    /// </summary>
    public int GetCashBoxHour()
    {
        if (null == shopUpgradeDataList)
        {
            LoadShopUpgradeData();
        }

        return shopUpgradeDataList[(int)SHOP_UPGRADE_TYPE.CASHBOX_LV].CurEfc;
    }

    /// <summary>
    /// Inits the prestige data.
    /// </summary>    
    public void LoadPrestigeData()
    {
        // Rebuilds the prestige entries, merges Level and CurPrice from the DB, sorts by SortOrder
        // and applies each entry's bonus.
        if (null != prestigeDataList)
        {
            prestigeDataList.Clear();
            prestigeDataList = null;
        }
        prestigeDataList = new List<TapChefDataFormat.sPrestigeData>();

        // SQLite에 저장되어 있는 데이타를 받아옵니다. 처음 실행하는 경우라면 xml에서 읽어와 SQLite에 저장합니다.     
        List<PrestigeData> sqlPrestigeDataList = cmpConnectDBMgr.GetPrestigeData();
        List<PrestigeData> newPrestigeDataList = new List<PrestigeData>();

        bool bupdate = (PlayerPrefs.GetInt("updateprestige", -1).Equals(UPDATE_PRESTIGE)) ? false : true;

        TextAsset textAsset = Resources.Load("Xml/PrestigeData") as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(textAsset.text);
        XmlNodeList nodeList = doc.SelectNodes("ROOT/DATA");
        // Counts every node, invisible ones included.
        iAllPrestige = nodeList.Count;

        int iPrestigeDataIndex = -1;
        for (int i = 0; i < nodeList.Count; ++i)
        {
            bool bvisible = bool.Parse(nodeList[i].SelectSingleNode("IsVisible").InnerText);

            // 보이지 않는다면
            if (!bvisible)
            {
                int iitemid = int.Parse(nodeList[i].SelectSingleNode("ID").InnerText);

                // Invisible entries get a DB row with level 0 and the XML base price, but no list
                // entry.
                if (iPrestigeDataIndex < sqlPrestigeDataList.Count - 1 && sqlPrestigeDataList[iPrestigeDataIndex + 1].ID.Equals(iitemid))
                {
                    iPrestigeDataIndex++;
                }
                else
                {
                    PrestigeData newData = new PrestigeData();
                    newData.ID = iitemid;
                    
                    newData.BasePrice = nodeList[i].SelectSingleNode("BasePrice").InnerText;
                    newData.CurPrice = newData.BasePrice;
                    newData.Level = 0;
                    
                    newPrestigeDataList.Add(newData);      
                }

                continue;
            }

            TapChefDataFormat.sPrestigeData sdata = new TapChefDataFormat.sPrestigeData();
            sdata.ID = int.Parse(nodeList[i].SelectSingleNode("ID").InnerText);
            sdata.Path = nodeList[i].SelectSingleNode("Path").InnerText;
            sdata.Name = nodeList[i].SelectSingleNode("Name").InnerText;
            sdata.MaxLevel = int.Parse(nodeList[i].SelectSingleNode("MaxLevel").InnerText);
            sdata.SortOrder = int.Parse(nodeList[i].SelectSingleNode("SortOrder").InnerText);            
            sdata.EfcType = int.Parse(nodeList[i].SelectSingleNode("EfcType").InnerText);
            sdata.SubType = int.Parse(nodeList[i].SelectSingleNode("SubType").InnerText);
            sdata.BaseEffect = int.Parse(nodeList[i].SelectSingleNode("BaseEffect").InnerText);
            sdata.AddEffect = int.Parse(nodeList[i].SelectSingleNode("AddEffect").InnerText);            
            sdata.BasePrice = new BigInteger(nodeList[i].SelectSingleNode("BasePrice").InnerText);
            sdata.AddPrice = new BigInteger(nodeList[i].SelectSingleNode("AddPrice").InnerText);
            sdata.MulPrice = float.Parse(nodeList[i].SelectSingleNode("MulPrice").InnerText) + 0.00001f;
            
            sdata.CurPrice = sdata.BasePrice;
            sdata.Level = 0;

            if (iPrestigeDataIndex < sqlPrestigeDataList.Count - 1 && sqlPrestigeDataList[iPrestigeDataIndex + 1].ID.Equals(sdata.ID))
            {
                iPrestigeDataIndex++;
                sdata.Level = sqlPrestigeDataList[iPrestigeDataIndex].Level;                    

                // Recomputes the price when the XML base price changed or the stamp is stale; each
                // level applies price·MulPrice + AddPrice. Example: base 10, MulPrice 2, AddPrice
                // 5 and level 2 give 10, then 25, then 55. Level 0 keeps BasePrice.
                if (!sdata.BasePrice.ToString().Equals(sqlPrestigeDataList[iPrestigeDataIndex].BasePrice) || bupdate)
                {
                    BigInteger curvalue = sdata.BasePrice;
                    for (int j = 0; j < sdata.Level; ++j)
                    {
                        curvalue = ((BigInteger.MultiplyFloat(curvalue, sdata.MulPrice)) + sdata.AddPrice);
                    }
                    sdata.CurPrice = curvalue;
                    cmpConnectDBMgr.UpdatePrestigeData(sdata.ID, sdata.BasePrice.ToString(), sdata.CurPrice.ToString());
                }
                else
                {
                    sdata.CurPrice = new BigInteger(sqlPrestigeDataList[iPrestigeDataIndex].CurPrice);
                }
            }
            else
            {
                // 오래된 DB를 보유하고 있으면 새로운 데이타를 생성합니다.
                sdata.Level = 0;
                sdata.CurPrice = sdata.BasePrice;

                PrestigeData newData = new PrestigeData();
                newData.ID = sdata.ID;
                newData.BasePrice = sdata.BasePrice.ToString();
                newData.CurPrice = newData.BasePrice;
                newData.Level = sdata.Level;

                newPrestigeDataList.Add(newData);
            }

            prestigeDataList.Add(sdata);
        }

        // Sorted after the merge; the positions SetPrestigeBonus receives below are positions in
        // this sorted list.
        prestigeDataList.Sort((x, y) => x.SortOrder.CompareTo(y.SortOrder));

        // 바로 효과 적용.
        for (int i = 0; i < prestigeDataList.Count; ++i)
        {
            // badd true appends one value per entry to iPrsEffectList in sorted order. This also
            // happens for level-0 entries, which append 0.
            SetPrestigeBonus(i, prestigeDataList[i].EfcType, prestigeDataList[i].SubType,
                             prestigeDataList[i].Level, prestigeDataList[i].BaseEffect, prestigeDataList[i].AddEffect, true);
        }

        if (newPrestigeDataList.Count > 0)
        {
            cmpConnectDBMgr.InsertPrestigeData(newPrestigeDataList);
        }

        PlayerPrefs.SetInt("updateprestige", UPDATE_PRESTIGE);
        PlayerPrefs.Save();
    }

    // 리셋으로 인해 데이타를 초기화 합니다.
    public void ResetPrestigeData()
    {
        // Resets every prestige level to 0 and every price to BasePrice, both in memory and in the
        // DB, then recounts the owned entries. The effect managers are not changed here.
        if (null == prestigeDataList)
        {
            LoadPrestigeData();
        }

        for (int i = 0; i < prestigeDataList.Count; ++i)
        {
            if (prestigeDataList[i].Level < 1)
            {
                continue;
            }

            prestigeDataList[i].Level = 0;
            prestigeDataList[i].CurPrice = prestigeDataList[i].BasePrice;
        }

        cmpConnectDBMgr.ResetPrestigeData();
        iPrestigeCount = cmpConnectDBMgr.GetPrestigeHaveCount();
    }

    /// <summary>
    /// Computes an entry's effect from its level, records it in iPrsEffectList, and passes it to
    /// the matching effect manager. With badd true the value is appended (load time); with badd
    /// false it replaces the value at index.
    /// </summary>
    public void SetPrestigeBonus(int index, int iefctype, int isubtype, int ilevel, int ibaseefc, int iaddefc, bool badd)
    {
        // Level 0 gives 0; otherwise base + add·(level−1). For example, base 20, add 5 and level 4
        // give 35.
        int icuref = 0;

        if (ilevel > 0)
        {
            icuref = ibaseefc + (iaddefc * (ilevel - 1));
        }

        if (badd)
        {
            iPrsEffectList.Add(icuref);
        }
        else
        {
            iPrsEffectList[index] = icuref;            
        }

        const int MIN_PERCENT = 0;
        // Parsed as (badd && icuref <= 0) || ilevel <= 0. Level 0 always returns after its 0 is
        // recorded, and at load time a non-positive effect also returns.
        if (badd && icuref <= MIN_PERCENT || ilevel <= 0)
        {
            return;
        }

        float fVal = 0.0f;

        // Per-mille conversion, so 35 becomes 0.035. STAFF_UNLOCK_TIME_ALL below takes the raw
        // icuref instead.
        if (icuref > 0)
        {
            fVal = (float)icuref / 1000f;
        }

        switch ((PRESTIGE_MODIFY_TYPE)iefctype)
        {
            case PRESTIGE_MODIFY_TYPE.CHEF_TYPE:
                switch ((CHEF_EFFECT)isubtype)
                {
                    case CHEF_EFFECT.CHEF_CAPABILITY:
                        Singleton<CAbilMgr>.Instance.AlterAddPrestige(fVal);
                        break;
                    case CHEF_EFFECT.CHEF_REWARD:
                        Singleton<CRewardMgr>.Instance.AlterAddPrestige(fVal);
                        break;
                    case CHEF_EFFECT.CHEF_HP:
                        Singleton<CHpMgr>.Instance.AlterAddPrestige(fVal);
                        break;
                    case CHEF_EFFECT.CHEF_GOLD:
                        Singleton<TPriceMgr>.Instance.AlterAddPrestige(fVal);
                        break;
                    case CHEF_EFFECT.CHEF_TOOLCOUNTER_BONUS:
                        Singleton<CAbilMgr>.Instance.AlterAddPrestige2(fVal);
                        break;
                    default:
                        break;
                }
                break;
            case PRESTIGE_MODIFY_TYPE.MENU_TYPE:
                 switch ((MENU_EFFECT)isubtype)
                {
                    case MENU_EFFECT.MENU_PRICE:
                        Singleton<MPriceMgr>.Instance.AlterAddPrestige(fVal);
                        break;
                    case MENU_EFFECT.MENU_TIME:
                        Singleton<MTimeMgr>.Instance.AlterAddPrestige(fVal);
                        break;
                    case MENU_EFFECT.MENU_REWARD:
                        Singleton<MMoneyMgr>.Instance.AlterAddPrestige(fVal);
                        break;
                    default:
                        break;
                }
                break;        
            case PRESTIGE_MODIFY_TYPE.STAFF_TYPE:
                switch ((STAFF_EFFECT)isubtype)
                {
                    case STAFF_EFFECT.STAFF_UNLOCK_PRICE:
                        Singleton<SPriceMgr>.Instance.AlterAddPrestige(fVal);
                        break;
                    case STAFF_EFFECT.STAFF_RANDOM_TIME:
                        Singleton<SRTimeMgr>.Instance.AlterAddPrestige(fVal);
                        break;
                    case STAFF_EFFECT.STAFF_UNLOCK_TIME_ALL:
                        Singleton<SUTimeMgr>.Instance.AlterAddPrestige(icuref);
                        break;
                    default:
                        break;
                }
                break;
            case PRESTIGE_MODIFY_TYPE.PREST_TYPE:
                switch ((PREST_EFFECT)isubtype)
                {
                    case PREST_EFFECT.PREST_PRICE:
                        Singleton<PPriceMgr>.Instance.AlterAddPrestige(fVal);
                        break;
                    case PREST_EFFECT.PREST_GAINED:
                        Singleton<PGetMgr>.Instance.AlterAddPrestige(fVal);
                        break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }
    }

    // CustomP
    public void LoadCustomPData()
    {
        // Rebuilds the modules grouped by MGroup, merges IHave from the DB and adds the bonus of
        // each owned module.
        if (null != customPDataWList)
        {
            for (int i = 0; i < customPDataWList.Count; ++i)
            {
                if (null != customPDataWList[i])
                {
                    customPDataWList[i].Clear();
                    customPDataWList[i] = null;
                }
            }
            customPDataWList.Clear();
            customPDataWList = null;
        }
        customPDataWList = new List<List<TapChefDataFormat.sCustomPData> >();

        // SQLite에 저장되어 있는 데이타를 받아옵니다. 처음 실행하는 경우라면 xml에서 읽어와 SQLite에 저장합니다.     
        List<CustomPData> sqlDataList = cmpConnectDBMgr.GetCustomPData();
        List<CustomPData> newDataList = new List<CustomPData>();

        TextAsset textAsset = Resources.Load("Xml/CustomPData") as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(textAsset.text);
        XmlNodeList nodeList = doc.SelectNodes("ROOT/DATA");
        // Adds the node count minus one to the custom total.
        iAllCustom += nodeList.Count - 1;

        int imgroupPre = -1;
        int iDataIndex = -1;
        for (int i = 0; i < nodeList.Count; ++i)
        {            
            TapChefDataFormat.sCustomPData sdata = new TapChefDataFormat.sCustomPData();
            sdata.ID = int.Parse(nodeList[i].SelectSingleNode("ID").InnerText);
            sdata.MGroup = int.Parse(nodeList[i].SelectSingleNode("MGroup").InnerText);
            sdata.MNum = int.Parse(nodeList[i].SelectSingleNode("MNum").InnerText);
            sdata.Path = nodeList[i].SelectSingleNode("Path").InnerText;
            sdata.Name = nodeList[i].SelectSingleNode("Name").InnerText;
            sdata.SortOrder = int.Parse(nodeList[i].SelectSingleNode("SortOrder").InnerText);
            sdata.EfcType = int.Parse(nodeList[i].SelectSingleNode("EfcType").InnerText);
            sdata.SubType = int.Parse(nodeList[i].SelectSingleNode("SubType").InnerText);
            sdata.EfcValue = int.Parse(nodeList[i].SelectSingleNode("EfcValue").InnerText);
            sdata.BuyPrice = UInt64.Parse(nodeList[i].SelectSingleNode("BuyPrice").InnerText);

            if (iDataIndex < sqlDataList.Count - 1 && sqlDataList[iDataIndex + 1].ID.Equals(sdata.ID))
            {
                iDataIndex++;
                sdata.IHave = sqlDataList[iDataIndex].IHave;
            }
            else
            {
                // 오래된 DB를 보유하고 있으면 새로운 데이타를 생성합니다.
                sdata.IHave = int.Parse(nodeList[i].SelectSingleNode("IHave").InnerText);

                CustomPData newData = new CustomPData();
                newData.IHave = sdata.IHave;
                newData.ID = sdata.ID;
                newData.MGroup = sdata.MGroup;
                newData.MNum = sdata.MNum;
                newDataList.Add(newData);
            }

            // Grows the outer list until the group index exists. Groups need not be consecutive,
            // because the while loop fills any gap; a first group 3, for example, creates slots 0
            // to 3.
            if (!imgroupPre.Equals(sdata.MGroup))
            {
                imgroupPre = sdata.MGroup;
                while (imgroupPre >= customPDataWList.Count)
                {                    
                    customPDataWList.Add(new List<TapChefDataFormat.sCustomPData>());
                }
            }
                        
            SetModuleBonus(sdata.EfcType, sdata.SubType, sdata.EfcValue, sdata.IHave);

            customPDataWList[imgroupPre].Add(sdata);
        }

        // Each group is sorted by SortOrder after the merge, so GetCostume's index is a position
        // in sorted order.
        for (int i = 0; i < customPDataWList.Count; ++i)
        {
            customPDataWList[i].Sort((x, y) => x.SortOrder.CompareTo(y.SortOrder));
        }

        if (newDataList.Count > 0)
        {
            cmpConnectDBMgr.InsertCustomPData(newDataList);
        }
    }

    /// <summary>
    /// Rebuilds the skins with IHave from the DB; skins carry no bonus.
    /// </summary>
    public void LoadSkinData()
    {
        if (null != skinDataList)
        {
            skinDataList.Clear();
            skinDataList = null;
        }
        skinDataList = new List<TapChefDataFormat.sSkinData>();

        // SQLite에 저장되어 있는 데이타를 받아옵니다. 처음 실행하는 경우라면 xml에서 읽어와 SQLite에 저장합니다.     
        List<SkinData> sqlDataList = cmpConnectDBMgr.GetSkinData();
        List<SkinData> newDataList = new List<SkinData>();

        TextAsset textAsset = Resources.Load("Xml/SkinData") as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(textAsset.text);
        XmlNodeList nodeList = doc.SelectNodes("ROOT/DATA");
        iAllCustom += nodeList.Count - 1;
        
        int iDataIndex = -1;
        for (int i = 0; i < nodeList.Count; ++i)
        {                        
            TapChefDataFormat.sSkinData sdata = new TapChefDataFormat.sSkinData();
            sdata.ID = int.Parse(nodeList[i].SelectSingleNode("ID").InnerText);

            // Colour channels are 0 to 255 in the XML and are divided by 255 to fit Unity's 0 to 1
            // Color range.
            sdata.SkinColor = new Color(float.Parse(nodeList[i].SelectSingleNode("ISkinRed").InnerText)/255,
                                        float.Parse(nodeList[i].SelectSingleNode("ISkinGreen").InnerText)/255,
                                        float.Parse(nodeList[i].SelectSingleNode("ISkinBlue").InnerText)/255);            
            sdata.ShadowColor = new Color(float.Parse(nodeList[i].SelectSingleNode("ISkinShadowRed").InnerText) / 255,
                                          float.Parse(nodeList[i].SelectSingleNode("ISkinShadowGreen").InnerText) / 255,
                                          float.Parse(nodeList[i].SelectSingleNode("ISkinShadowBlue").InnerText) / 255);            

            sdata.BuyPrice = UInt64.Parse(nodeList[i].SelectSingleNode("BuyPrice").InnerText);

            if (iDataIndex < sqlDataList.Count - 1 && sqlDataList[iDataIndex + 1].ID.Equals(sdata.ID))
            {
                iDataIndex++;
                sdata.IHave = sqlDataList[iDataIndex].IHave;
            }
            else
            {
                // 오래된 DB를 보유하고 있으면 새로운 데이타를 생성합니다.
                sdata.IHave = int.Parse(nodeList[i].SelectSingleNode("IHave").InnerText);

                SkinData newData = new SkinData();
                newData.IHave = sdata.IHave;
                newData.ID = sdata.ID;
                newDataList.Add(newData);
            }

            skinDataList.Add(sdata);
        }

        if (newDataList.Count > 0)
        {
            cmpConnectDBMgr.InsertSkinData(newDataList);
        }
    }

    // 예외처리 없이 바로 획득합니다. 
    public void GetCostume(int type, int index, bool bbadge = false, bool bpasv = true)
    {
        // Grants one costume without cost checks. CUSTOM_MAIN_TYPE.CLN selects a skin by index;
        // any other non-negative type selects a module in that group. Returns early if the tables
        // are not loaded, the index is out of range, or the item is already owned.
        if (null == customPDataWList || null == skinDataList)
        {
            return;
        }

        if (type == (int)CUSTOM_MAIN_TYPE.CLN)
        {
            if (index >= skinDataList.Count)
            {
                return;
            }

            if (skinDataList[index].IHave == 2)
            {
                return;
            }

            // Records the index for a new-item badge only when asked to.
            if (bbadge)
            {
                iNewCosTempWList[(int)CUSTOM_MAIN_TYPE.CLN].Add(index);
            }

            skinDataList[index].IHave = 2;
            cmpConnectDBMgr.UpdateSkinData(skinDataList[index].ID, skinDataList[index].IHave);

            // Skins raise only iCustomCount; modules below raise both iCustomCount and
            // iCustomPCount.
            iCustomCount++;
            
            // 카드 체크
            CheckCard((int)CARD_DATA_TYPE.COSTUME);
            // CheckCard receives CARD_DATA_TYPE.COSTUME as a card index, so that single card is
            // checked against the new costume count.
            AnalyticsMgr.EventGetCustomSkin((int)CUSTOM_MAIN_TYPE.CLN, 
                                            skinDataList[index].ID);

            // 리뷰 시스템 갱신
            LBACGCMgr.Instance.SaveACScore((int)LBACGCMgr.ACSCore.USER_PROGRESS, iCustomCount, 1);
        }
        else if (type >= 0)
        {
            if (type >= customPDataWList.Count || index >= customPDataWList[type].Count)
            {
                return;
            }

            if (customPDataWList[type][index].IHave == 2)
            {
                return;
            }

            if (bbadge)
            {
                iNewCosTempWList[type].Add(index);
            }

            customPDataWList[type][index].IHave = 2;
            cmpConnectDBMgr.UpdateCustomPData(customPDataWList[type][index].ID, customPDataWList[type][index].IHave);
            iCustomCount++;
            iCustomPCount++;

            // 카드 체크
            CheckCard((int)CARD_DATA_TYPE.COSTUME);
            AnalyticsMgr.EventGetCustomP(iCustomPCount, 
                                         customPDataWList[type][index].MGroup,
                                         customPDataWList[type][index].MNum);

            // 리뷰 시스템 갱신
            LBACGCMgr.Instance.SaveACScore((int)LBACGCMgr.ACSCore.USER_PROGRESS, iCustomCount, 1);

            int iefctype = Singleton<TCDataMgr>.Instance.customPDataWList[type][index].EfcType;
            int isubtype = Singleton<TCDataMgr>.Instance.customPDataWList[type][index].SubType;

            // Only modules add a bonus here; IHave is passed as 2 because the module has just been
            // granted.
            SetModuleBonus(iefctype, isubtype, customPDataWList[type][index].EfcValue, 2);
        }

        // Reached after a grant, or for a negative type other than CLN; the early returns above
        // skip it.
        if (null != cmpCustomMgr)
        {
            cmpCustomMgr.GetModule(type, index, bbadge, bpasv);
        }
    }

    /// <summary>
    /// Same gate and per-mille scale as SetKitchenBonus, but it feeds the custom slots of the
    /// effect managers.
    /// </summary>
    public void SetModuleBonus(int iefctype, int isubtype, int ivalue, int ihave)
    {
        if (iefctype < 0 || ivalue <= 0 || !ihave.Equals(2))
        {
            return;
        }

        float fVal = 0.0f;

        if (ivalue > 0)
        {
            fVal = (float)ivalue / 1000f;
        }

        switch ((PASSIVE_EFFECT)iefctype)
        {   
            case PASSIVE_EFFECT.CHEF_TYPE:
                switch ((CHEF_EFFECT)isubtype)
                {                        
                    case CHEF_EFFECT.CHEF_CAPABILITY:
                        Singleton<CAbilMgr>.Instance.InsertCustomAdd(fVal);
                        break;
                    case CHEF_EFFECT.CHEF_REWARD:
                        Singleton<CRewardMgr>.Instance.InsertCustomAdd(fVal);
                        break;
                    default:
                    break;
                }
                break;
            case PASSIVE_EFFECT.MENU_TYPE:
                switch ((MENU_EFFECT)isubtype)
                {                        
                    case MENU_EFFECT.MENU_REWARD:
                        Singleton<MMoneyMgr>.Instance.InsertCustomAdd(fVal);
                        break;

                    default:
                    break;
                }
                break;          
            case PASSIVE_EFFECT.PREST_TYPE:
                switch ((PREST_EFFECT)isubtype)
                {                        
                    case PREST_EFFECT.PREST_GAINED:
                        Singleton<PGetMgr>.Instance.InsertCustomAdd(fVal);
                        break;
                    default:
                    break;
                }
                break;
            default:
                break;
        }        
    }

    /// <summary>
    /// Rebuilds the res entries, merges IHave from the DB, adds each owned entry's three bonuses,
    /// and extends iLastRes.
    /// </summary>
    public void LoadResData()
    {
        if (null != resDataList)
        {
            resDataList.Clear();
            resDataList = null;
        }
        resDataList = new List<TapChefDataFormat.sResData>();
        
        // SQLite에 저장되어 있는 데이타를 받아옵니다. 처음 실행하는 경우라면 xml에서 읽어와 SQLite에 저장합니다.     
        List<ResData> sqlDataList = cmpConnectDBMgr.GetResData();
        List<ResData> newDataList = new List<ResData>();
        
        TextAsset textAsset = Resources.Load("Xml/ResData") as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(textAsset.text);
        XmlNodeList nodeList = doc.SelectNodes("ROOT/DATA");
        
        int iDataIndex = -1;
        for (int i = 0; i < nodeList.Count; ++i)
        {
            TapChefDataFormat.sResData sdata = new TapChefDataFormat.sResData();
            sdata.ID = int.Parse(nodeList[i].SelectSingleNode("ID").InnerText);
            sdata.Path = nodeList[i].SelectSingleNode("Path").InnerText;            
            sdata.Name = nodeList[i].SelectSingleNode("Name").InnerText;
            sdata.NeedLv = int.Parse(nodeList[i].SelectSingleNode("NeedLv").InnerText);
            sdata.BuyPrice = UInt64.Parse(nodeList[i].SelectSingleNode("BuyPrice").InnerText);
            sdata.BGColor = int.Parse(nodeList[i].SelectSingleNode("BGColor").InnerText); 
            sdata.EfcType1 = int.Parse(nodeList[i].SelectSingleNode("EfcType1").InnerText);
            sdata.SubType1 = int.Parse(nodeList[i].SelectSingleNode("SubType1").InnerText);
            sdata.EfcValue1 = int.Parse(nodeList[i].SelectSingleNode("EfcValue1").InnerText);
            sdata.EfcType2 = int.Parse(nodeList[i].SelectSingleNode("EfcType2").InnerText);
            sdata.SubType2 = int.Parse(nodeList[i].SelectSingleNode("SubType2").InnerText);
            sdata.EfcValue2 = int.Parse(nodeList[i].SelectSingleNode("EfcValue2").InnerText);
            sdata.EfcType3 = int.Parse(nodeList[i].SelectSingleNode("EfcType3").InnerText);
            sdata.SubType3 = int.Parse(nodeList[i].SelectSingleNode("SubType3").InnerText);
            sdata.EfcValue3 = int.Parse(nodeList[i].SelectSingleNode("EfcValue3").InnerText);

            if (iDataIndex < sqlDataList.Count - 1 && sqlDataList[iDataIndex + 1].ID.Equals(sdata.ID))
            {
                iDataIndex++;

                sdata.IHave = sqlDataList[iDataIndex].IHave;
            }
            else
            {
                // 오래된 DB를 보유하고 있으면 새로운 데이타를 생성합니다.
                sdata.IHave = int.Parse(nodeList[i].SelectSingleNode("IHave").InnerText);

                ResData newData = new ResData();
                newData.IHave = sdata.IHave;
                newData.ID = sdata.ID;
                newDataList.Add(newData);
            }

            // Each entry has three effect slots; a call adds nothing unless the entry is owned and
            // the slot has a type and a positive value.
            SetCardResBonus(sdata.EfcType1, sdata.SubType1, sdata.EfcValue1, sdata.IHave);
            SetCardResBonus(sdata.EfcType2, sdata.SubType2, sdata.EfcValue2, sdata.IHave);
            SetCardResBonus(sdata.EfcType3, sdata.SubType3, sdata.EfcValue3, sdata.IHave);

            // Extends the owned run only when it reached the previous index. Starting from the
            // default 0, owned entries 1, 2 and 3 move it to 3; an unowned entry 2 stops it at 1
            // even if entry 3 is owned.
            if (sdata.IHave.Equals(2) && iLastRes.Equals(i-1))
            {
                iLastRes = i;
            }

            resDataList.Add(sdata);
        }

        if (newDataList.Count > 0)
        {
            cmpConnectDBMgr.InsertResData(newDataList);
        }
    }

    /// <summary>
    /// Grants the res entry at index and returns true. Returns false for a bad index or an entry
    /// that is already owned. In both owned cases, iLastRes moves to the end of the owned run
    /// starting at index.
    /// </summary>
    public bool GetNewRes(int index)
    {
        if (null == resDataList || index < 0 || index >= resDataList.Count)
        {
            return false;
        }

        if (resDataList[index].IHave.Equals(2))
        {
            for (int i = index; i < resDataList.Count; ++i)
            {
                if (resDataList[i].IHave.Equals(2))
                {
                    iLastRes = i;
                }
                else
                {
                    break;
                }
            }
            return false;
        }

        resDataList[index].IHave = 2;
        cmpConnectDBMgr.UpdateResData(resDataList[index].ID, 2);

        // The scan starts at index, not at the front. With owned flags [yes,no,yes,yes,no],
        // granting index 1 sets iLastRes to 3.
        for (int i = index; i < resDataList.Count; ++i)
        {
            if (resDataList[i].IHave.Equals(2))
            {
                iLastRes = i;
            }
            else
            {
                break;
            }
        }

        SetCardResBonus(resDataList[index].EfcType1, resDataList[index].SubType1, resDataList[index].EfcValue1, resDataList[index].IHave);
        SetCardResBonus(resDataList[index].EfcType2, resDataList[index].SubType2, resDataList[index].EfcValue2, resDataList[index].IHave);
        SetCardResBonus(resDataList[index].EfcType3, resDataList[index].SubType3, resDataList[index].EfcValue3, resDataList[index].IHave);

        AnalyticsMgr.EventGetWorld(resDataList[index].ID);

        return true;
    }

    /// <summary>
    /// Looks only at the entry right after iLastRes. If that entry is already owned, the run is
    /// extended; if CookLevel is below its NeedLv, nothing happens; otherwise it is granted and
    /// saved with its bonuses. At most one entry is granted per call.
    /// </summary>
    public void CheckNewRes()
    {
        if (null == resDataList || iLastRes >= resDataList.Count - 1)
        {
            return;
        }

        int iindex = iLastRes + 1;
        if (resDataList[iindex].IHave.Equals(2))
        {
            for (int i = iindex; i < resDataList.Count; ++i)
            {
                if (resDataList[i].IHave.Equals(2))
                {
                    iLastRes = i;
                }
                else
                {
                    break;
                }
            }
            return;
        }
        else if (playData.CookLevel < resDataList[iindex].NeedLv)
        {
            return;
        }

        resDataList[iindex].IHave = 2;
        cmpConnectDBMgr.UpdateResData(resDataList[iindex].ID, 2);
        for (int i = iindex; i < resDataList.Count; ++i)
        {
            if (resDataList[i].IHave.Equals(2))
            {
                iLastRes = i;
            }
            else
            {
                break;
            }
        }

        SetCardResBonus(resDataList[iindex].EfcType1, resDataList[iindex].SubType1, resDataList[iindex].EfcValue1, resDataList[iindex].IHave);
        SetCardResBonus(resDataList[iindex].EfcType2, resDataList[iindex].SubType2, resDataList[iindex].EfcValue2, resDataList[iindex].IHave);
        SetCardResBonus(resDataList[iindex].EfcType3, resDataList[iindex].SubType3, resDataList[iindex].EfcValue3, resDataList[iindex].IHave);
    }

    /// <summary>
    /// Returns the localized condition text filled in with NeedLv, or null for an out-of-range
    /// index.
    /// </summary>
    public string GetResCondition(int index)
    {
        if (index < 0 || index >= resDataList.Count)
        {
            return null;
        }

        return string.Format(LocalizationText.GetText("cond_cook_lvupover"), resDataList[index].NeedLv);
    }

    /// <summary>
    /// Rebuilds the achievements with Level and IHave from the DB and derives TargetCond from the
    /// level.
    /// </summary>
    public void LoadAchieveData()
    {
        if (null != achieveDataList)
        {
            achieveDataList.Clear();
            achieveDataList = null;
        }
        achieveDataList = new List<TapChefDataFormat.sAchieveData>();

        if (null != iAchieveIndexList)
        {
            iAchieveIndexList.Clear();
            iAchieveIndexList = null;
        }
        iAchieveIndexList = new List<int>();

        List<AchieveData> sqlDataList = cmpConnectDBMgr.GetAchieveData();
        List<AchieveData> newDataList = new List<AchieveData>();
        
        TextAsset textAsset = Resources.Load("Xml/AchieveData") as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(textAsset.text);
        XmlNodeList nodeList = doc.SelectNodes("ROOT/DATA");
        
        int iDataIndex = -1;
        for (int i = 0; i < nodeList.Count; ++i)
        {
            TapChefDataFormat.sAchieveData sdata = new TapChefDataFormat.sAchieveData();
            sdata.ID = int.Parse(nodeList[i].SelectSingleNode("ID").InnerText);                                 
            sdata.Name = nodeList[i].SelectSingleNode("Name").InnerText;
            sdata.CondType = int.Parse(nodeList[i].SelectSingleNode("CondType").InnerText);
            sdata.BaseCond1 = int.Parse(nodeList[i].SelectSingleNode("BaseCond1").InnerText);
            sdata.BaseCond2 = int.Parse(nodeList[i].SelectSingleNode("BaseCond2").InnerText);
            sdata.BaseCond3 = int.Parse(nodeList[i].SelectSingleNode("BaseCond3").InnerText);            
            sdata.AddCond = int.Parse(nodeList[i].SelectSingleNode("AddCond").InnerText);
            sdata.MaxLevel = int.Parse(nodeList[i].SelectSingleNode("MaxLevel").InnerText);
            sdata.RewCnt = UInt64.Parse(nodeList[i].SelectSingleNode("RewCnt").InnerText);

            if (iDataIndex < sqlDataList.Count - 1 && sqlDataList[iDataIndex + 1].ID.Equals(sdata.ID))
            {
                iDataIndex++;
                sdata.Level = sqlDataList[iDataIndex].Level;
                sdata.IHave = sqlDataList[iDataIndex].IHave;

                // A saved IHave of 2 is kept only at MaxLevel; below it, the entry goes back to 0.
                if (sdata.IHave == 2)
                {
                    if (sdata.Level < sdata.MaxLevel)
                    {
                        sdata.IHave = 0;
                    }
                }

                // TargetCond by level: level 1 or lower uses BaseCond1, 2 uses BaseCond2, 3 uses
                // BaseCond3, and above 3 uses BaseCond3 + (Level−3)·AddCond. Example: BaseCond3
                // 100, AddCond 50 and level 5 give 200.
                if (sdata.Level > 3)
                {
                    sdata.TargetCond = ((UInt64)sdata.BaseCond3 + ((UInt64)(sdata.Level - 3) * (UInt64)sdata.AddCond));
                }
                else if (sdata.Level == 3) 
                {
                    sdata.TargetCond = ((UInt64)sdata.BaseCond3);
                }
                else if (sdata.Level == 2) 
                {
                    sdata.TargetCond = ((UInt64)sdata.BaseCond2);
                }
                else 
                {
                    sdata.TargetCond = ((UInt64)sdata.BaseCond1);
                }
            }
            else
            {
                // 새로만든 상태
                sdata.Level = 1;
                // New achievements start at level 1, not completed, with BaseCond1 as their
                // target.
                sdata.IHave = 0;
                sdata.TargetCond = (UInt64)sdata.BaseCond1;
                
                AchieveData newData = new AchieveData();
                newData.ID = sdata.ID;
                newData.Level = sdata.Level;
                newData.IHave = sdata.IHave;
                newDataList.Add(newData);
            }

            achieveDataList.Add(sdata);
        }

        if (newDataList.Count > 0)
        {
            cmpConnectDBMgr.InsertAchieveData(newDataList);
        }
    }

    /// <summary>
    /// Rebuilds the contests from XML and merges only BClear from the DB; new rows start uncleared.
    /// </summary>
    public void LoadContestData()
    {
        if (null != contestDataList)
        {
            contestDataList.Clear();
            contestDataList = null;
        }
        contestDataList = new List<TapChefDataFormat.sContestData>();

        List<ContestData> sqlDataList = cmpConnectDBMgr.GetContestData();
        List<ContestData> newDataList = new List<ContestData>();
        
        TextAsset textAsset = Resources.Load("Xml/ContestData") as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(textAsset.text);
        XmlNodeList nodeList = doc.SelectNodes("ROOT/DATA");
        
        int iDataIndex = -1;
        for (int i = 0; i < nodeList.Count; ++i)
        {
            TapChefDataFormat.sContestData sdata = new TapChefDataFormat.sContestData();
            sdata.ID = int.Parse(nodeList[i].SelectSingleNode("ID").InnerText);                                 
            sdata.CHp = new BigInteger(nodeList[i].SelectSingleNode("CHp").InnerText);
            sdata.Eyes = int.Parse(nodeList[i].SelectSingleNode("Eyes").InnerText);
            sdata.Hair = int.Parse(nodeList[i].SelectSingleNode("Hair").InnerText);
            sdata.Mouth = int.Parse(nodeList[i].SelectSingleNode("Mouth").InnerText);
            sdata.Acc = int.Parse(nodeList[i].SelectSingleNode("Acc").InnerText);
            sdata.Body = int.Parse(nodeList[i].SelectSingleNode("Body").InnerText);
            sdata.Tools = int.Parse(nodeList[i].SelectSingleNode("Tools").InnerText);
            sdata.SkinColor = int.Parse(nodeList[i].SelectSingleNode("SkinColor").InnerText);
            
            sdata.PlayerDialog = nodeList[i].SelectSingleNode("PlayerDialog").InnerText;
            sdata.EnemyDialog1 = nodeList[i].SelectSingleNode("EnemyDialog1").InnerText;
            sdata.EnemyDialog2 = nodeList[i].SelectSingleNode("EnemyDialog2").InnerText;
            
            sdata.RewDia = UInt64.Parse(nodeList[i].SelectSingleNode("RewDia").InnerText);            
            
            sdata.RewType1 = int.Parse(nodeList[i].SelectSingleNode("RewType1").InnerText);
            sdata.SubType1 = int.Parse(nodeList[i].SelectSingleNode("SubType1").InnerText);
            sdata.RewNum1 = int.Parse(nodeList[i].SelectSingleNode("RewNum1").InnerText);
            sdata.RewType2 = int.Parse(nodeList[i].SelectSingleNode("RewType2").InnerText);
            sdata.SubType2 = int.Parse(nodeList[i].SelectSingleNode("SubType2").InnerText);
            sdata.RewNum2 = int.Parse(nodeList[i].SelectSingleNode("RewNum2").InnerText);
            sdata.RewType3 = int.Parse(nodeList[i].SelectSingleNode("RewType3").InnerText);
            sdata.SubType3 = int.Parse(nodeList[i].SelectSingleNode("SubType3").InnerText);
            sdata.RewNum3 = int.Parse(nodeList[i].SelectSingleNode("RewNum3").InnerText);

            sdata.RptType1 = int.Parse(nodeList[i].SelectSingleNode("RptType1").InnerText);
            sdata.RptCnt1 = int.Parse(nodeList[i].SelectSingleNode("RptCnt1").InnerText);
            sdata.RptType2 = int.Parse(nodeList[i].SelectSingleNode("RptType2").InnerText);
            sdata.RptCnt2 = int.Parse(nodeList[i].SelectSingleNode("RptCnt2").InnerText);            

            if (iDataIndex < sqlDataList.Count - 1 && sqlDataList[iDataIndex + 1].ID.Equals(sdata.ID))
            {
                iDataIndex++;
                sdata.BClear = sqlDataList[iDataIndex].BClear;
            }
            else
            {
                // 새로만든 상태            
                sdata.BClear = false;
                
                ContestData newData = new ContestData();
                newData.ID = sdata.ID;
                newData.BClear = sdata.BClear;
                newDataList.Add(newData);
            }

            contestDataList.Add(sdata);
        }

        if (newDataList.Count > 0)
        {
            cmpConnectDBMgr.InsertContestData(newDataList);
        }
    }

    /// <summary>
    /// Rebuilds the status cards, merges IHave from the DB, counts the owned ones and adds their
    /// bonuses.
    /// </summary>
    public void LoadCardData()
    {
        // iCardCount restarts at 0 on each load, while iCardAllCount is only ever added to.
        iCardCount = 0;        

        if (null != cardDataList)
        {
            cardDataList.Clear();
            cardDataList = null;
        }
        cardDataList = new List<TapChefDataFormat.sCardData>();

        List<CardData> sqlDataList = cmpConnectDBMgr.GetCardData();
        List<CardData> newDataList = new List<CardData>();
        
        TextAsset textAsset = Resources.Load("Xml/CardData") as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(textAsset.text);
        XmlNodeList nodeList = doc.SelectNodes("ROOT/DATA");

        iAllCard += nodeList.Count;

        int iDataIndex = -1;
        for (int i = 0; i < nodeList.Count; ++i)
        {
            TapChefDataFormat.sCardData sdata = new TapChefDataFormat.sCardData();
            sdata.ID = int.Parse(nodeList[i].SelectSingleNode("ID").InnerText);
            sdata.Path = nodeList[i].SelectSingleNode("Path").InnerText;
            sdata.Name = nodeList[i].SelectSingleNode("Name").InnerText;
            sdata.Desc = nodeList[i].SelectSingleNode("Desc").InnerText;
            sdata.BGColor = int.Parse(nodeList[i].SelectSingleNode("BGColor").InnerText);

            sdata.RewPrs = new BigInteger(nodeList[i].SelectSingleNode("RewPrs").InnerText);
         
            sdata.EfcType1 = int.Parse(nodeList[i].SelectSingleNode("EfcType1").InnerText);
            sdata.SubType1 = int.Parse(nodeList[i].SelectSingleNode("SubType1").InnerText);
            sdata.EfcValue1 = int.Parse(nodeList[i].SelectSingleNode("EfcValue1").InnerText);
            sdata.EfcType2 = int.Parse(nodeList[i].SelectSingleNode("EfcType2").InnerText);
            sdata.SubType2 = int.Parse(nodeList[i].SelectSingleNode("SubType2").InnerText);
            sdata.EfcValue2 = int.Parse(nodeList[i].SelectSingleNode("EfcValue2").InnerText);
            sdata.EfcType3 = int.Parse(nodeList[i].SelectSingleNode("EfcType3").InnerText);
            sdata.SubType3 = int.Parse(nodeList[i].SelectSingleNode("SubType3").InnerText);
            sdata.EfcValue3 = int.Parse(nodeList[i].SelectSingleNode("EfcValue3").InnerText);

            sdata.CondType1 = int.Parse(nodeList[i].SelectSingleNode("CondType1").InnerText);
            sdata.CondValue1 = int.Parse(nodeList[i].SelectSingleNode("CondValue1").InnerText);
            sdata.CondType2 = int.Parse(nodeList[i].SelectSingleNode("CondType2").InnerText);
            sdata.CondValue2 = int.Parse(nodeList[i].SelectSingleNode("CondValue2").InnerText);

            if (iDataIndex < sqlDataList.Count - 1 && sqlDataList[iDataIndex + 1].ID.Equals(sdata.ID))
            {
                iDataIndex++;
                sdata.IHave = sqlDataList[iDataIndex].IHave;
            }
            else
            {
                // 오래된 DB를 보유하고 있으면 새로운 데이타를 생성합니다.
                sdata.IHave = int.Parse(nodeList[i].SelectSingleNode("IHave").InnerText);

                CardData newData = new CardData();
                newData.IHave = sdata.IHave;
                newData.ID = sdata.ID;
                newData.IHave = sdata.IHave;
                newDataList.Add(newData);
            }

            // Counted from the merged IHave, before the card checks run.
            if (sdata.IHave.Equals(2))
            {
                iCardCount++;
                iCardAllCount++;
            }

            SetCardResBonus(sdata.EfcType1, sdata.SubType1, sdata.EfcValue1, sdata.IHave);
            SetCardResBonus(sdata.EfcType2, sdata.SubType2, sdata.EfcValue2, sdata.IHave);
            SetCardResBonus(sdata.EfcType3, sdata.SubType3, sdata.EfcValue3, sdata.IHave);

            cardDataList.Add(sdata);
        }

        if (newDataList.Count > 0)
        {
            cmpConnectDBMgr.InsertCardData(newDataList);
        }
    }

    /// <summary>
    /// Awards every status card whose conditions are met. Condition 1 picks a counter by CondType1
    /// and compares CondValue1 with it; an owned card or an unknown type leaves bold false.
    /// Condition 2 is checked only when condition 1 holds, and a negative CondType2 means there is
    /// no second condition. Cards are checked in list order and iCardCount can rise during the
    /// pass, so when cmpCardMgr is null an earlier card can satisfy a later BT_CARD_CNT condition.
    /// </summary>
    public void CheckAllCard()
    {       
        for (int i = 0; i < cardDataList.Count; ++i)
        {
            bool bold = false;
            bool bnew = false;

            switch (cardDataList[i].CondType1) {
                case (int)CONDITION_TYPE.BT_ADS:
                    // Which counter is read depends on the case, not the case name: BT_ADS reads
                    // ConnectCount, BT_GET_GB reads AdsCount, BT_C_MONEY reads BonusCount and
                    // BT_C_TIP reads DrinkCount. These counters are cast to int before the
                    // comparison.
                    bold = (cardDataList[i].CondValue1 <= (int)playData.ConnectCount && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_NEW_RES:
                    bold = (cardDataList[i].CondValue1 <= (int)playData.NewResCount && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_GET_GB:
                    bold = (cardDataList[i].CondValue1 <= (int)playData.AdsCount && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_C_MONEY:
                    bold = (cardDataList[i].CondValue1 <= (int)playData.BonusCount && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_C_TIP:
                    bold = (cardDataList[i].CondValue1 <= (int)playData.DrinkCount && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_P_BUY:
                    bold = (cardDataList[i].CondValue1 <= iPrestigeCount && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_O_BUY:
                    bold = (cardDataList[i].CondValue1 <= iCustomCount && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_TAPCOUNT:
                    bold = (cardDataList[i].CondValue1 <= playData.TapCount && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_MISSION:
                    bold = (cardDataList[i].CondValue1 <= playData.MissionCountMax && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_COOKLV:
                    bold = (cardDataList[i].CondValue1 <= playData.CookLevel && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_CHARLV:
                    bold = (cardDataList[i].CondValue1 <= playData.CharLevel && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_MANAGE_LV: // 직함 관리 레벨
                    bold = (cardDataList[i].CondValue1 <= iManageLevelSum && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_SKILL_LV_1: // 스킬 1 레벨
                    // Skill cases index skillDataList by SKILL_TYPE, which is a position in the
                    // list sorted by SortOrder.
                    bold = (cardDataList[i].CondValue1 <= skillDataList[(int)SKILL_TYPE.ST_BURN].Level && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_SKILL_LV_2: // 스킬 2 레벨
                    bold = (cardDataList[i].CondValue1 <= skillDataList[(int)SKILL_TYPE.ST_BENDY_LIKE_A_OCTOPUS].Level && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_SKILL_LV_3: // 스킬 3 레벨        
                    bold = (cardDataList[i].CondValue1 <= skillDataList[(int)SKILL_TYPE.ST_BECOMING_A_BONE_SPINE].Level && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_SKILL_LV_4: // 스킬 4 레벨
                    bold = (cardDataList[i].CondValue1 <= skillDataList[(int)SKILL_TYPE.ST_BLAKCOUT_COOK].Level && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_SKILL_CNT_1: // 스킬 1 사용 횟수
                    bold = (cardDataList[i].CondValue1 <= skillDataList[(int)SKILL_TYPE.ST_BURN].UseCount && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_SKILL_CNT_2: // 스킬 2 사용 횟수
                    bold = (cardDataList[i].CondValue1 <= skillDataList[(int)SKILL_TYPE.ST_BENDY_LIKE_A_OCTOPUS].UseCount && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_SKILL_CNT_3: // 스킬 3 사용 횟수
                    bold = (cardDataList[i].CondValue1 <= skillDataList[(int)SKILL_TYPE.ST_BECOMING_A_BONE_SPINE].UseCount && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_SKILL_CNT_4: // 스킬 4 사용 횟수
                    bold = (cardDataList[i].CondValue1 <= skillDataList[(int)SKILL_TYPE.ST_BLAKCOUT_COOK].UseCount && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_PRES_POINT: // 소지 특별식권 수
                    bold = (cardDataList[i].CondValue1 <= playData.GamePrestige && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_CARD_CNT: // 카드 획득 수
                    bold = (cardDataList[i].CondValue1 <= iCardCount && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_KITCHEN_CNT: // 부엌 구매 수
                    bold = (cardDataList[i].CondValue1 <= iKitchenCount && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_SKILL_LV_SUM: // 기술 레벨 총합
                    bold = (cardDataList[i].CondValue1 <= iSkillLvSum && !cardDataList[i].IHave.Equals(2));
                    break;
                // All four shop-level cases read the level of the CASHBOX_LV upgrade.
                case (int)CONDITION_TYPE.BT_SHOP_LV_G: //(캐쉬박스 보상 비율 증가 레벨)
                    bold = (cardDataList[i].CondValue1 <= shopUpgradeDataList[(int)SHOP_UPGRADE_TYPE.CASHBOX_LV].Level && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_SHOP_LV_M: // (캐쉬박스 업무량 증가 레벨)
                    bold = (cardDataList[i].CondValue1 <= shopUpgradeDataList[(int)SHOP_UPGRADE_TYPE.CASHBOX_LV].Level && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_SHOP_LV_N: // (캐쉬박스 신뢰도 증가 레벨)
                    bold = (cardDataList[i].CondValue1 <= shopUpgradeDataList[(int)SHOP_UPGRADE_TYPE.CASHBOX_LV].Level && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_SHOP_LV_S: // (캐쉬박스 유지비 감소 레벨)
                    bold = (cardDataList[i].CondValue1 <= shopUpgradeDataList[(int)SHOP_UPGRADE_TYPE.CASHBOX_LV].Level && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_MS_MAN: // (마셜 효과 증가 레벨)
                    // BT_MS_MAN reads the manage entry at fixed position 11, so the manage XML
                    // must have at least 12 entries.
                    bold = (cardDataList[i].CondValue1 <= manageDataList[11].Level && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_CONTEST_ROUND:
                    bold = (cardDataList[i].CondValue1 <= subData.ContestRoundMax && !cardDataList[i].IHave.Equals(2));
                    break;
                case (int)CONDITION_TYPE.BT_CONTEST_COUNT:
                    bold = (cardDataList[i].CondValue1 <= (int)subData.ContestClearCnt && !cardDataList[i].IHave.Equals(2));
                    break;
                default:
                    break;
            }

            if (bold && cardDataList[i].CondType2 >= 0)
            {
                switch ((CONDITION_TYPE)cardDataList[i].CondType2)
                {
                    case CONDITION_TYPE.BT_ADS:
                        bnew = (cardDataList[i].CondValue2 <= (int)playData.ConnectCount);
                        break;
                    case CONDITION_TYPE.BT_NEW_RES:
                        bnew = (cardDataList[i].CondValue2 <= (int)playData.NewResCount);
                        break;
                    case CONDITION_TYPE.BT_GET_GB:
                        bnew = (cardDataList[i].CondValue2 <= (int)playData.AdsCount);
                        break;
                    case CONDITION_TYPE.BT_C_MONEY:
                        bnew = (cardDataList[i].CondValue2 <= (int)playData.BonusCount);
                        break;
                    case CONDITION_TYPE.BT_C_TIP:
                        bnew = (cardDataList[i].CondValue2 <= (int)playData.DrinkCount);
                        break;
                    case CONDITION_TYPE.BT_P_BUY:
                        bnew = (cardDataList[i].CondValue2 <= iPrestigeCount);
                        break;
                    case CONDITION_TYPE.BT_O_BUY:
                        bnew = (cardDataList[i].CondValue2 <= iCustomCount);
                        break;
                    case CONDITION_TYPE.BT_TAPCOUNT:
                        bnew = (cardDataList[i].CondValue2 <= playData.TapCount);
                        break;
                    case CONDITION_TYPE.BT_MISSION:
                        bnew = (cardDataList[i].CondValue2 <= playData.MissionCountMax);
                        break;
                    case CONDITION_TYPE.BT_COOKLV:
                        bnew = (cardDataList[i].CondValue2 <= playData.CookLevel);
                        break;
                    case CONDITION_TYPE.BT_CHARLV:
                        bnew = (cardDataList[i].CondValue2 <= playData.CharLevel);
                        break;
                    case CONDITION_TYPE.BT_MANAGE_LV: // 직함 관리 레벨
                        bnew = (cardDataList[i].CondValue2 <= iManageLevelSum);
                        break;
                    case CONDITION_TYPE.BT_SKILL_LV_1: // 스킬 1 레벨
                        bnew = (cardDataList[i].CondValue2 <= skillDataList[(int)SKILL_TYPE.ST_BURN].Level);
                        break;
                    case CONDITION_TYPE.BT_SKILL_LV_2: // 스킬 2 레벨
                        bnew = (cardDataList[i].CondValue2 <= skillDataList[(int)SKILL_TYPE.ST_BENDY_LIKE_A_OCTOPUS].Level);
                        break;
                    case CONDITION_TYPE.BT_SKILL_LV_3: // 스킬 3 레벨        
                        bnew = (cardDataList[i].CondValue2 <= skillDataList[(int)SKILL_TYPE.ST_BECOMING_A_BONE_SPINE].Level);
                        break;
                    case CONDITION_TYPE.BT_SKILL_LV_4: // 스킬 4 레벨
                        bnew = (cardDataList[i].CondValue2 <= skillDataList[(int)SKILL_TYPE.ST_BLAKCOUT_COOK].Level);
                        break;
                    case CONDITION_TYPE.BT_SKILL_CNT_1: // 스킬 1 사용 횟수
                        bnew = (cardDataList[i].CondValue2 <= skillDataList[(int)SKILL_TYPE.ST_BURN].UseCount);
                        break;
                    case CONDITION_TYPE.BT_SKILL_CNT_2: // 스킬 2 사용 횟수
                        bnew = (cardDataList[i].CondValue2 <= skillDataList[(int)SKILL_TYPE.ST_BENDY_LIKE_A_OCTOPUS].UseCount);
                        break;
                    case CONDITION_TYPE.BT_SKILL_CNT_3: // 스킬 3 사용 횟수
                        bnew = (cardDataList[i].CondValue2 <= skillDataList[(int)SKILL_TYPE.ST_BECOMING_A_BONE_SPINE].UseCount);
                        break;
                    case CONDITION_TYPE.BT_SKILL_CNT_4: // 스킬 4 사용 횟수
                        bnew = (cardDataList[i].CondValue2 <= skillDataList[(int)SKILL_TYPE.ST_BLAKCOUT_COOK].UseCount);
                        break;
                    case CONDITION_TYPE.BT_PRES_POINT: // 소지 특별식권 수
                        bnew = (cardDataList[i].CondValue2 <= playData.GamePrestige);
                        break;
                    case CONDITION_TYPE.BT_CARD_CNT: // 카드 획득 수
                        bnew = (cardDataList[i].CondValue2 <= iCardCount);
                        break;
                    case CONDITION_TYPE.BT_KITCHEN_CNT: // 부엌 구매 수
                        bnew = (cardDataList[i].CondValue2 <= iKitchenCount);
                        break;
                    case CONDITION_TYPE.BT_SKILL_LV_SUM: // 기술 레벨 총합
                        bnew = (cardDataList[i].CondValue2 <= iSkillLvSum);
                        break;
                    case CONDITION_TYPE.BT_SHOP_LV_G: //(캐쉬박스 보상 비율 증가 레벨)
                        bnew = (cardDataList[i].CondValue2 <= shopUpgradeDataList[(int)SHOP_UPGRADE_TYPE.CASHBOX_LV].Level);
                        break;
                    case CONDITION_TYPE.BT_SHOP_LV_M: // (캐쉬박스 업무량 증가 레벨)
                        bnew = (cardDataList[i].CondValue2 <= shopUpgradeDataList[(int)SHOP_UPGRADE_TYPE.CASHBOX_LV].Level);
                        break;
                    case CONDITION_TYPE.BT_SHOP_LV_N: // (캐쉬박스 신뢰도 증가 레벨)
                        bnew = (cardDataList[i].CondValue2 <= shopUpgradeDataList[(int)SHOP_UPGRADE_TYPE.CASHBOX_LV].Level);
                        break;
                    case CONDITION_TYPE.BT_SHOP_LV_S: // (캐쉬박스 유지비 감소 레벨)
                        bnew = (cardDataList[i].CondValue2 <= shopUpgradeDataList[(int)SHOP_UPGRADE_TYPE.CASHBOX_LV].Level);
                        break;
                    case CONDITION_TYPE.BT_MS_MAN: // (마셜 효과 증가 레벨)
                        bnew = (cardDataList[i].CondValue2 <= manageDataList[11].Level);
                        break;
                    case CONDITION_TYPE.BT_CONTEST_ROUND:
                        bnew = (cardDataList[i].CondValue2 <= subData.ContestRoundMax);
                        break;
                    case CONDITION_TYPE.BT_CONTEST_COUNT:
                        bnew = (cardDataList[i].CondValue2 <= (int)subData.ContestClearCnt);
                        break;
                    default:
                        break;
                }
            }
            else if (cardDataList[i].CondType2 < 0)
            {
                // No second condition, so it counts as met.
                bnew = true;
            }

            // Award: mark the card owned, add RewPrs to prestige, save, log, and add the three
            // bonuses. The index then goes to the card manager; if there is none, it is queued and
            // the counts are raised here.
            if (bold && bnew)
            {
                cardDataList[i].IHave = 2;
                Singleton<GameMoneyMgr>.Instance.AddPrestige(cardDataList[i].RewPrs);
                cmpConnectDBMgr.UpdateCardData(cardDataList[i].ID, 2);
                AnalyticsMgr.EventGetCard((int)CARD_DATA_TYPE.STATUS, cardDataList[i].ID);    

                SetCardResBonus(cardDataList[i].EfcType1, cardDataList[i].SubType1, cardDataList[i].EfcValue1, cardDataList[i].IHave);
                SetCardResBonus(cardDataList[i].EfcType2, cardDataList[i].SubType2, cardDataList[i].EfcValue2, cardDataList[i].IHave);
                SetCardResBonus(cardDataList[i].EfcType3, cardDataList[i].SubType3, cardDataList[i].EfcValue3, cardDataList[i].IHave);

                if (null != cmpCardMgr)
                {
                    cmpCardMgr.GetCard(i);
                }
                else
                {
                    iNewCardTempList.Add(i);
                    iCardCount++;
                    iCardAllCount++;
                }
            }
        }
    }

    /// <summary>
    /// Runs the same two-condition test as CheckAllCard for one card index. Returns early for a
    /// null list, an index past the end, or a card that is already owned.
    /// </summary>
    public void CheckCard(int index)
    {  
        if (null == cardDataList || index >= cardDataList.Count)
        {
            return;
        }

        if (cardDataList[index].IHave.Equals(2))
        {
            return;
        }

        bool bold = false;
        bool bnew = false;

        // These cases mirror CheckAllCard. A change to one condition type must be made in both
        // methods, and in both condition switches of each.
        switch (cardDataList[index].CondType1)
        {
            case (int)CONDITION_TYPE.BT_ADS:
                bold = (cardDataList[index].CondValue1 <= (int)playData.ConnectCount && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_NEW_RES:
                bold = (cardDataList[index].CondValue1 <= (int)playData.NewResCount && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_GET_GB:
                bold = (cardDataList[index].CondValue1 <= (int)playData.AdsCount && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_C_MONEY:
                bold = (cardDataList[index].CondValue1 <= (int)playData.BonusCount && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_C_TIP:
                bold = (cardDataList[index].CondValue1 <= (int)playData.DrinkCount && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_P_BUY:
                bold = (cardDataList[index].CondValue1 <= iPrestigeCount && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_O_BUY:
                bold = (cardDataList[index].CondValue1 <= iCustomCount && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_TAPCOUNT:
                bold = (cardDataList[index].CondValue1 <= playData.TapCount && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_MISSION:                
                bold = (cardDataList[index].CondValue1 <= playData.MissionCountMax && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_COOKLV:
                bold = (cardDataList[index].CondValue1 <= playData.CookLevel && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_CHARLV:
                bold = (cardDataList[index].CondValue1 <= playData.CharLevel && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_MANAGE_LV: // 직함 관리 레벨 
                bold = (cardDataList[index].CondValue1 <= iManageLevelSum && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_SKILL_LV_1: // 스킬 1 레벨
                bold = (cardDataList[index].CondValue1 <= skillDataList[(int)SKILL_TYPE.ST_BURN].Level && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_SKILL_LV_2: // 스킬 2 레벨
                bold = (cardDataList[index].CondValue1 <= skillDataList[(int)SKILL_TYPE.ST_BENDY_LIKE_A_OCTOPUS].Level && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_SKILL_LV_3: // 스킬 3 레벨        
                bold = (cardDataList[index].CondValue1 <= skillDataList[(int)SKILL_TYPE.ST_BECOMING_A_BONE_SPINE].Level && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_SKILL_LV_4: // 스킬 4 레벨
                bold = (cardDataList[index].CondValue1 <= skillDataList[(int)SKILL_TYPE.ST_BLAKCOUT_COOK].Level && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_SKILL_CNT_1: // 스킬 1 사용 횟수
                bold = (cardDataList[index].CondValue1 <= skillDataList[(int)SKILL_TYPE.ST_BURN].UseCount && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_SKILL_CNT_2: // 스킬 2 사용 횟수
                bold = (cardDataList[index].CondValue1 <= skillDataList[(int)SKILL_TYPE.ST_BENDY_LIKE_A_OCTOPUS].UseCount && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_SKILL_CNT_3: // 스킬 3 사용 횟수
                bold = (cardDataList[index].CondValue1 <= skillDataList[(int)SKILL_TYPE.ST_BECOMING_A_BONE_SPINE].UseCount && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_SKILL_CNT_4: // 스킬 4 사용 횟수
                bold = (cardDataList[index].CondValue1 <= skillDataList[(int)SKILL_TYPE.ST_BLAKCOUT_COOK].UseCount && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_PRES_POINT: // 소지 특별식권 수
                bold = (cardDataList[index].CondValue1 <= playData.GamePrestige && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_CARD_CNT: // 카드 획득 수
                bold = (cardDataList[index].CondValue1 <= iCardCount && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_KITCHEN_CNT: // 부엌 구매 수
                bold = (cardDataList[index].CondValue1 <= iKitchenCount && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_SKILL_LV_SUM: // 기술 레벨 총합
                bold = (cardDataList[index].CondValue1 <= iSkillLvSum && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_SHOP_LV_G: //(캐쉬박스 보상 비율 증가 레벨)
                bold = (cardDataList[index].CondValue1 <= shopUpgradeDataList[(int)SHOP_UPGRADE_TYPE.CASHBOX_LV].Level && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_SHOP_LV_M: // (캐쉬박스 업무량 증가 레벨)
                bold = (cardDataList[index].CondValue1 <= shopUpgradeDataList[(int)SHOP_UPGRADE_TYPE.CASHBOX_LV].Level && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_SHOP_LV_N: // (캐쉬박스 신뢰도 증가 레벨)
                bold = (cardDataList[index].CondValue1 <= shopUpgradeDataList[(int)SHOP_UPGRADE_TYPE.CASHBOX_LV].Level && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_SHOP_LV_S: // (캐쉬박스 유지비 감소 레벨)
                bold = (cardDataList[index].CondValue1 <= shopUpgradeDataList[(int)SHOP_UPGRADE_TYPE.CASHBOX_LV].Level && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_MS_MAN: // (마셜 효과 증가 레벨)
                bold = (cardDataList[index].CondValue1 <= manageDataList[11].Level && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_CONTEST_ROUND:
                bold = (cardDataList[index].CondValue1 <= subData.ContestRoundMax && !cardDataList[index].IHave.Equals(2));
                break;
            case (int)CONDITION_TYPE.BT_CONTEST_COUNT:
                bold = (cardDataList[index].CondValue1 <= (int)subData.ContestClearCnt && !cardDataList[index].IHave.Equals(2));
                break;
            default:
                break;
        }

        if (bold && cardDataList[index].CondType2 >= 0)
        {
            switch ((CONDITION_TYPE)cardDataList[index].CondType2)
            {
                case CONDITION_TYPE.BT_ADS:
                    bnew = (cardDataList[index].CondValue2 <= (int)playData.ConnectCount);
                    break;
                case CONDITION_TYPE.BT_NEW_RES:
                    bnew = (cardDataList[index].CondValue2 <= (int)playData.NewResCount);
                    break;
                case CONDITION_TYPE.BT_GET_GB:
                    bnew = (cardDataList[index].CondValue2 <= (int)playData.AdsCount);
                    break;
                case CONDITION_TYPE.BT_C_MONEY:
                    bnew = (cardDataList[index].CondValue2 <= (int)playData.BonusCount);
                    break;
                case CONDITION_TYPE.BT_C_TIP:
                    bnew = (cardDataList[index].CondValue2 <= (int)playData.DrinkCount);
                    break;
                case CONDITION_TYPE.BT_P_BUY:
                    bnew = (cardDataList[index].CondValue2 <= iPrestigeCount);
                    break;
                case CONDITION_TYPE.BT_O_BUY:
                    bnew = (cardDataList[index].CondValue2 <= iCustomCount);
                    break;
                case CONDITION_TYPE.BT_TAPCOUNT:
                    bnew = (cardDataList[index].CondValue2 <= playData.TapCount);
                    break;
                case CONDITION_TYPE.BT_MISSION:
                    bnew = (cardDataList[index].CondValue2 <= playData.MissionCountMax);
                    break;
                case CONDITION_TYPE.BT_COOKLV:
                    bnew = (cardDataList[index].CondValue2 <= playData.CookLevel);
                    break;
                case CONDITION_TYPE.BT_CHARLV:
                    bnew = (cardDataList[index].CondValue2 <= playData.CharLevel);
                    break;
                case CONDITION_TYPE.BT_MANAGE_LV: // 직함 관리 레벨
                    bnew = (cardDataList[index].CondValue2 <= iManageLevelSum);
                    break;
                case CONDITION_TYPE.BT_SKILL_LV_1: // 스킬 1 레벨
                    bnew = (cardDataList[index].CondValue2 <= skillDataList[(int)SKILL_TYPE.ST_BURN].Level);
                    break;
                case CONDITION_TYPE.BT_SKILL_LV_2: // 스킬 2 레벨
                    bnew = (cardDataList[index].CondValue2 <= skillDataList[(int)SKILL_TYPE.ST_BENDY_LIKE_A_OCTOPUS].Level);
                    break;
                case CONDITION_TYPE.BT_SKILL_LV_3: // 스킬 3 레벨        
                    bnew = (cardDataList[index].CondValue2 <= skillDataList[(int)SKILL_TYPE.ST_BECOMING_A_BONE_SPINE].Level);
                    break;
                case CONDITION_TYPE.BT_SKILL_LV_4: // 스킬 4 레벨
                    bnew = (cardDataList[index].CondValue2 <= skillDataList[(int)SKILL_TYPE.ST_BLAKCOUT_COOK].Level);
                    break;
                case CONDITION_TYPE.BT_SKILL_CNT_1: // 스킬 1 사용 횟수
                    bnew = (cardDataList[index].CondValue2 <= skillDataList[(int)SKILL_TYPE.ST_BURN].UseCount);
                    break;
                case CONDITION_TYPE.BT_SKILL_CNT_2: // 스킬 2 사용 횟수
                    bnew = (cardDataList[index].CondValue2 <= skillDataList[(int)SKILL_TYPE.ST_BENDY_LIKE_A_OCTOPUS].UseCount);
                    break;
                case CONDITION_TYPE.BT_SKILL_CNT_3: // 스킬 3 사용 횟수
                    bnew = (cardDataList[index].CondValue2 <= skillDataList[(int)SKILL_TYPE.ST_BECOMING_A_BONE_SPINE].UseCount);
                    break;
                case CONDITION_TYPE.BT_SKILL_CNT_4: // 스킬 4 사용 횟수
                    bnew = (cardDataList[index].CondValue2 <= skillDataList[(int)SKILL_TYPE.ST_BLAKCOUT_COOK].UseCount);
                    break;
                case CONDITION_TYPE.BT_PRES_POINT: // 소지 특별식권 수
                    bnew = (cardDataList[index].CondValue2 <= playData.GamePrestige);
                    break;
                case CONDITION_TYPE.BT_CARD_CNT: // 카드 획득 수
                    bnew = (cardDataList[index].CondValue2 <= iCardCount);
                    break;
                case CONDITION_TYPE.BT_KITCHEN_CNT: // 부엌 구매 수
                    bnew = (cardDataList[index].CondValue2 <= iKitchenCount);
                    break;
                case CONDITION_TYPE.BT_SKILL_LV_SUM: // 기술 레벨 총합
                    bnew = (cardDataList[index].CondValue2 <= iSkillLvSum);
                    break;
                case CONDITION_TYPE.BT_SHOP_LV_G: //(캐쉬박스 보상 비율 증가 레벨)
                    bnew = (cardDataList[index].CondValue2 <= shopUpgradeDataList[(int)SHOP_UPGRADE_TYPE.CASHBOX_LV].Level);
                    break;
                case CONDITION_TYPE.BT_SHOP_LV_M: // (캐쉬박스 업무량 증가 레벨)
                    bnew = (cardDataList[index].CondValue2 <= shopUpgradeDataList[(int)SHOP_UPGRADE_TYPE.CASHBOX_LV].Level);
                    break;
                case CONDITION_TYPE.BT_SHOP_LV_N: // (캐쉬박스 신뢰도 증가 레벨)
                    bnew = (cardDataList[index].CondValue2 <= shopUpgradeDataList[(int)SHOP_UPGRADE_TYPE.CASHBOX_LV].Level);
                    break;
                case CONDITION_TYPE.BT_SHOP_LV_S: // (캐쉬박스 유지비 감소 레벨)
                    bnew = (cardDataList[index].CondValue2 <= shopUpgradeDataList[(int)SHOP_UPGRADE_TYPE.CASHBOX_LV].Level);
                    break;
                case CONDITION_TYPE.BT_MS_MAN: // (마셜 효과 증가 레벨)
                    bnew = (cardDataList[index].CondValue2 <= manageDataList[11].Level);
                    break;
                case CONDITION_TYPE.BT_CONTEST_ROUND:
                    bnew = (cardDataList[index].CondValue2 <= subData.ContestRoundMax);
                    break;
                case CONDITION_TYPE.BT_CONTEST_COUNT:
                    bnew = (cardDataList[index].CondValue2 <= (int)subData.ContestClearCnt);
                    break;
                default:
                    break;
            }
        }
        else if (cardDataList[index].CondType2 < 0)
        {
            bnew = true;
        }

        if (bold && bnew)
        {
            cardDataList[index].IHave = 2;
            Singleton<GameMoneyMgr>.Instance.AddPrestige(cardDataList[index].RewPrs);
            cmpConnectDBMgr.UpdateCardData(cardDataList[index].ID, 2);
            AnalyticsMgr.EventGetCard((int)CARD_DATA_TYPE.STATUS, cardDataList[index].ID); 

            SetCardResBonus(cardDataList[index].EfcType1, cardDataList[index].SubType1, cardDataList[index].EfcValue1, cardDataList[index].IHave);
            SetCardResBonus(cardDataList[index].EfcType2, cardDataList[index].SubType2, cardDataList[index].EfcValue2, cardDataList[index].IHave);
            SetCardResBonus(cardDataList[index].EfcType3, cardDataList[index].SubType3, cardDataList[index].EfcValue3, cardDataList[index].IHave);

            if (null != cmpCardMgr)
            {
                cmpCardMgr.GetCard(index);
            }
            else
            {
                iNewCardTempList.Add(index);
                iCardCount++;
                iCardAllCount++;
            }
        }
    }

    /// <summary>
    /// Rebuilds the food cards grouped by Step and merges IHave from the DB. The outer index is
    /// Step and the inner position is XML order, which IncreaseFoodStepCount, CheckAllFoodStep and
    /// the card-food checks use as the food index. Each step's entries must therefore list the
    /// foods in foodDataList order.
    /// </summary>
    public void LoadCardFoodData()
    {
        if (null != cardFoodDataWList)
        {
            for (int i = 0; i < cardFoodDataWList.Count; ++i)
            {
                if (null != cardFoodDataWList[i])
                {
                    cardFoodDataWList[i].Clear();
                    cardFoodDataWList[i] = null;
                }
            }
            cardFoodDataWList.Clear();
            cardFoodDataWList = null;
        }
        cardFoodDataWList = new List<List<TapChefDataFormat.sCardFoodData> >();

        List<CardFoodData> sqlDataList = cmpConnectDBMgr.GetCardFoodData();
        List<CardFoodData> newDataList = new List<CardFoodData>();

        // Recreated on each load, so the per-step owned counts start at 0.
        iCardFoodCountList = new List<int>();
        
        TextAsset textAsset = Resources.Load("Xml/CardFoodData") as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(textAsset.text);
        XmlNodeList nodeList = doc.SelectNodes("ROOT/DATA");

        iAllCard += nodeList.Count;

        int istepPre = -1;
        int iDataIndex = -1;

        for (int i = 0; i < nodeList.Count; ++i)
        {
            TapChefDataFormat.sCardFoodData sdata = new TapChefDataFormat.sCardFoodData();
            sdata.ID = int.Parse(nodeList[i].SelectSingleNode("ID").InnerText);
            sdata.Path = nodeList[i].SelectSingleNode("Path").InnerText;
            sdata.Name = nodeList[i].SelectSingleNode("Name").InnerText;
            sdata.Desc = nodeList[i].SelectSingleNode("Desc").InnerText;
            sdata.BGColor = int.Parse(nodeList[i].SelectSingleNode("BGColor").InnerText);
            sdata.Step = int.Parse(nodeList[i].SelectSingleNode("Step").InnerText);
            sdata.Num = int.Parse(nodeList[i].SelectSingleNode("Num").InnerText);
            sdata.EfcType1 = int.Parse(nodeList[i].SelectSingleNode("EfcType1").InnerText);
            sdata.SubType1 = int.Parse(nodeList[i].SelectSingleNode("SubType1").InnerText);
            sdata.EfcValue1 = int.Parse(nodeList[i].SelectSingleNode("EfcValue1").InnerText);
            sdata.EfcType2 = int.Parse(nodeList[i].SelectSingleNode("EfcType2").InnerText);
            sdata.SubType2 = int.Parse(nodeList[i].SelectSingleNode("SubType2").InnerText);
            sdata.EfcValue2 = int.Parse(nodeList[i].SelectSingleNode("EfcValue2").InnerText);
            sdata.EfcType3 = int.Parse(nodeList[i].SelectSingleNode("EfcType3").InnerText);
            sdata.SubType3 = int.Parse(nodeList[i].SelectSingleNode("SubType3").InnerText);
            sdata.EfcValue3 = int.Parse(nodeList[i].SelectSingleNode("EfcValue3").InnerText);
            sdata.CondValue = int.Parse(nodeList[i].SelectSingleNode("CondValue").InnerText);
            sdata.CondType2 = int.Parse(nodeList[i].SelectSingleNode("CondType2").InnerText);
            sdata.CondValue2 = int.Parse(nodeList[i].SelectSingleNode("CondValue2").InnerText);

            if (iDataIndex < sqlDataList.Count - 1 && sqlDataList[iDataIndex + 1].ID.Equals(sdata.ID))
            {
                iDataIndex++;
                sdata.IHave = sqlDataList[iDataIndex].IHave;
            }
            else
            {
                // 오래된 DB를 보유하고 있으면 새로운 데이타를 생성합니다.
                sdata.IHave = int.Parse(nodeList[i].SelectSingleNode("IHave").InnerText);

                CardFoodData newData = new CardFoodData();
                newData.IHave = sdata.IHave;
                newData.ID = sdata.ID;
                newData.IHave = sdata.IHave;
                newDataList.Add(newData);
            }

            // Same slot-growing step as in LoadKitchenData, keyed by Step; the counter list grows
            // alongside the slots.
            if (istepPre != sdata.Step)
            {
                // 중간에 xml에서 항목을 추가/삭제 함에 따라 유동적으로 생성해줍니다. 논리상 sdata.Step는 언제나 istepPre보다 크게 됩니다.
                for (int j = istepPre; j <= sdata.Step; ++j)
                {
                    if (j >= cardFoodDataWList.Count)
                    {
                        cardFoodDataWList.Add(new List<TapChefDataFormat.sCardFoodData>());

                        iCardFoodCountList.Add(0);
                    }
                }

                istepPre = sdata.Step;
            }

            SetCardResBonus(sdata.EfcType1, sdata.SubType1, sdata.EfcValue1, sdata.IHave);
            SetCardResBonus(sdata.EfcType2, sdata.SubType2, sdata.EfcValue2, sdata.IHave);
            SetCardResBonus(sdata.EfcType3, sdata.SubType3, sdata.EfcValue3, sdata.IHave);

            cardFoodDataWList[istepPre].Add(sdata);
            
            if (sdata.IHave.Equals(2))
            {
                iCardFoodCountList[istepPre]++;
                iCardAllCount++;
            }
        }

        if (newDataList.Count > 0)
        {
            cmpConnectDBMgr.InsertCardFoodData(newDataList);
        }
    }

    /// <summary>
    /// Sets each food's CurStep to the first step whose count is below that step's card-food
    /// CondValue, or to the last step (4) when all conditions are met. Example: counts [10,3,0,0,0]
    /// with CondValues 10 and 5 for steps 0 and 1 give CurStep 1.
    /// </summary>
    public void CheckAllFoodStep()
    {
        for (int i = 0; i < foodDataList.Count; ++i)
        {
            foodDataList[i].CurStep = foodDataList[i].arCntStep.Length - 1;

            for (int j = 0; j < foodDataList[i].arCntStep.Length; ++j)
            {
                if (foodDataList[i].arCntStep[j] < cardFoodDataWList[j][i].CondValue)
                {
                    foodDataList[i].CurStep = j;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Awards every unowned food card whose step count has reached its CondValue; card [i][j] is
    /// checked against food j's count at step i. The prestige reward comes from Global.CARDF_RewPrs
    /// for the step, not from the card itself.
    /// </summary>
    public void CheckAllCardFood()
    {       
        for (int i = 0; i < cardFoodDataWList.Count; ++i)
        {
            for (int j = 0; j < cardFoodDataWList[i].Count; ++j)
            {
                bool bold = false;

                bold = (cardFoodDataWList[i][j].CondValue <= foodDataList[j].arCntStep[i] && 
                        !cardFoodDataWList[i][j].IHave.Equals(2));

                if (bold) 
                {
                    cardFoodDataWList[i][j].IHave = 2;
                    Singleton<GameMoneyMgr>.Instance.AddPrestige(Global.CARDF_RewPrs[i]);
                    cmpConnectDBMgr.UpdateCardFoodData(cardFoodDataWList[i][j].ID, 2);

                    // The step is passed as istep, which SetCardResBonus does not use.
                    SetCardResBonus(cardFoodDataWList[i][j].EfcType1, cardFoodDataWList[i][j].SubType1, cardFoodDataWList[i][j].EfcValue1, cardFoodDataWList[i][j].IHave, i);
                    SetCardResBonus(cardFoodDataWList[i][j].EfcType2, cardFoodDataWList[i][j].SubType2, cardFoodDataWList[i][j].EfcValue2, cardFoodDataWList[i][j].IHave, i);
                    SetCardResBonus(cardFoodDataWList[i][j].EfcType3, cardFoodDataWList[i][j].SubType3, cardFoodDataWList[i][j].EfcValue3, cardFoodDataWList[i][j].IHave, i);

                    // Without a card manager, the step count and the total are raised here.
                    if (null != cmpCardMgr)
                    {
                        cmpCardMgr.GetCardFood(i, j);
                    }
                    else
                    {
                        iCardFoodCountList[i]++;
                        iCardAllCount++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Single-card version of CheckAllCardFood, run after a food's step count changes. The inner
    /// list is null-checked, but istep must already be a valid step index.
    /// </summary>
    public void CheckCardFood(int istep, int index)
    {
        if (null == cardFoodDataWList[istep] || index >= cardFoodDataWList[istep].Count)
        {
            return;
        }

        if (cardFoodDataWList[istep][index].IHave.Equals(2))
        {
            return;
        }

        bool isHave = false;
        
        if (cardFoodDataWList[istep][index].CondValue <= foodDataList[index].arCntStep[istep])
        {
            cardFoodDataWList[istep][index].IHave = 2;
            Singleton<GameMoneyMgr>.Instance.AddPrestige(Global.CARDF_RewPrs[istep]);
            cmpConnectDBMgr.UpdateCardFoodData(cardFoodDataWList[istep][index].ID, 2);

            isHave = true;
        }

        if (isHave)
        {
            SetCardResBonus(cardFoodDataWList[istep][index].EfcType1, cardFoodDataWList[istep][index].SubType1, cardFoodDataWList[istep][index].EfcValue1, cardFoodDataWList[istep][index].IHave, istep);
            SetCardResBonus(cardFoodDataWList[istep][index].EfcType2, cardFoodDataWList[istep][index].SubType2, cardFoodDataWList[istep][index].EfcValue2, cardFoodDataWList[istep][index].IHave, istep);
            SetCardResBonus(cardFoodDataWList[istep][index].EfcType3, cardFoodDataWList[istep][index].SubType3, cardFoodDataWList[istep][index].EfcValue3, cardFoodDataWList[istep][index].IHave, istep);

            if (null != cmpCardMgr)
            {
                cmpCardMgr.GetCardFood(istep, index);
            }
            else
            {
                iCardFoodCountList[istep]++;
                iCardAllCount++;
            }
        }
    }

    /// <summary>
    /// Only owned (2) entries with a non-negative type and a positive value add anything. Two
    /// scales are used: fVal = value/1000 for additive slots (250 → 0.25) and fVal10 = value/10 for
    /// unit/multiple slots (250 → 25). Some staff entries receive the raw value instead. istep is
    /// not used.
    /// </summary>
    protected void SetCardResBonus(int iefctype, int isubtype, int ivalue, int ihave, int istep = 0)
    {
        if (iefctype < 0 || ivalue <= 0 || !ihave.Equals(2))
        {
            return;
        }

        float fVal = 0.0f;
        float fVal10 = 0.0f;

        if (ivalue > 0)
        {
            fVal = (float)ivalue / 1000f;
            fVal10 = (float)ivalue / 10f;
        }        

        switch ((PASSIVE_EFFECT)iefctype)
        {                
            case PASSIVE_EFFECT.CHEF_TYPE:
                switch ((CHEF_EFFECT)isubtype)
                {                        
                    case CHEF_EFFECT.CHEF_CAPABILITY:                        
                        Singleton<CAbilMgr>.Instance.InsertCardAdd(fVal);
                        break;
                    case CHEF_EFFECT.CHEF_CAPABILITY_UNIT:
                        Singleton<CAbilMgr>.Instance.InsertCardMul(fVal10);
                        break;
                    case CHEF_EFFECT.CHEF_REWARD:
                        Singleton<CRewardMgr>.Instance.InsertCardAdd(fVal);
                        break;
                    // These two subtypes are accepted but add nothing.
                    case CHEF_EFFECT.CHEF_CRITICAL_MULTIPLE:
                        break;
                    case CHEF_EFFECT.CHEF_CRITICAL:
                        // The crit-rate manager receives the raw value, not a scaled one.
                        Singleton<CCRateMgr>.Instance.InsertCardAdd(ivalue);
                        break;
                    case CHEF_EFFECT.CHEF_CRITICAL_NEXT_MINUS:
                        break;
                    case CHEF_EFFECT.CHEF_HP:
                        Singleton<CHpMgr>.Instance.InsertCardAdd(fVal);
                        break;
                    case CHEF_EFFECT.CHEF_GOLD:
                        Singleton<TPriceMgr>.Instance.InsertCardAdd(fVal);
                        break;
                    default:
                        break;
                }
                break;
            case PASSIVE_EFFECT.MENU_TYPE:
                switch ((MENU_EFFECT)isubtype)
                {                        
                    case MENU_EFFECT.MENU_PRICE:
                        Singleton<MPriceMgr>.Instance.InsertCardAdd(fVal);
                        break;
                    case MENU_EFFECT.MENU_TIME:
                        Singleton<MTimeMgr>.Instance.InsertCardAdd(fVal);
                        break;
                    case MENU_EFFECT.MENU_REWARD:
                        Singleton<MMoneyMgr>.Instance.InsertCardAdd(fVal);
                        break;
                    case MENU_EFFECT.MENU_REWARD_UNIT:
                        Singleton<MMoneyMgr>.Instance.InsertCardMultiple(fVal10);
                        break;
                    default:
                        break;
                }
                break;
            case PASSIVE_EFFECT.MENU_TYPE_ADD:
                // These two types pass the subtype to the manager as an item selector instead of
                // switching on it.
                Singleton<MMoneyMgr>.Instance.InsertCardItemMul(fVal10, isubtype);
                break;
            case PASSIVE_EFFECT.MENU_TYPE_ADD_AG:
                Singleton<MTimeMgr>.Instance.InsertCardItemAdd(fVal, isubtype);
                break;
            case PASSIVE_EFFECT.PREST_TYPE:
                switch ((PREST_EFFECT)isubtype)
                {
                    case PREST_EFFECT.PREST_PRICE:
                        Singleton<PPriceMgr>.Instance.InsertCardAdd(fVal);
                        break;
                    case PREST_EFFECT.PREST_GAINED:
                        Singleton<PGetMgr>.Instance.InsertCardAdd(fVal);
                        break;
                    default:
                        break;
                }
                break;
            case PASSIVE_EFFECT.STAFF_TYPE:
                switch ((STAFF_EFFECT) isubtype)
                {
                    case STAFF_EFFECT.STAFF_UNLOCK_PRICE:
                        Singleton<SPriceMgr>.Instance.InsertCardAdd(fVal);
                        break;
                    case STAFF_EFFECT.STAFF_RANDOM_TIME_BEST_SKILL:
                        Singleton<SRTimeMgr>.Instance.InsertCardItemAdd(fVal, (int)ARRANGE_SKILL.BEST);
                        break;
                    case STAFF_EFFECT.STAFF_RANDOM_TIME_BEST_PASIV:
                        Singleton<SRTimeMgr>.Instance.InsertCardItemAdd(fVal, (int)ARRANGE_SKILL.BEST_PASIV);
                        break;
                    case STAFF_EFFECT.STAFF_RANDOM_TIME_COMM_SKILL:
                        Singleton<SRTimeMgr>.Instance.InsertCardItemAdd(fVal, (int)ARRANGE_SKILL.COMMON);
                        break;
                    case STAFF_EFFECT.STAFF_RANDOM_TIME_COMM_PASIV:
                        Singleton<SRTimeMgr>.Instance.InsertCardItemAdd(fVal, (int)ARRANGE_SKILL.COMMON_PASIV);
                        break;
                    case STAFF_EFFECT.STAFF_FIX_TIME_BEST_PASIV:
                        Singleton<SUTimeMgr>.Instance.InsertCardAdd(ivalue, (int)ARRANGE_SKILL.BEST_PASIV);                        
                        break;
                    case STAFF_EFFECT.STAFF_FIX_TIME_COMM_SKILL:
                        Singleton<SUTimeMgr>.Instance.InsertCardAdd(ivalue, (int)ARRANGE_SKILL.COMMON);                        
                        break;
                    case STAFF_EFFECT.STAFF_FIX_TIME_COMM_PASIV:
                        Singleton<SUTimeMgr>.Instance.InsertCardAdd(ivalue, (int)ARRANGE_SKILL.COMMON_PASIV);                        
                        break;
                    case STAFF_EFFECT.STAFF_POW_TIME_BEST_SKILL:
                        // Among the POW_TIME entries, the skill variants receive the raw value and
                        // the passive variants receive the per-mille value.
                        Singleton<SPowerMgr>.Instance.InsertCardAdd(ivalue, (int)ARRANGE_SKILL.BEST);                        
                        break;
                    case STAFF_EFFECT.STAFF_POW_TIME_BEST_PASIV:
                        Singleton<SPowerMgr>.Instance.InsertCardAdd(fVal, (int)ARRANGE_SKILL.BEST_PASIV);                        
                        break;
                    case STAFF_EFFECT.STAFF_POW_TIME_COMM_SKILL:
                        Singleton<SPowerMgr>.Instance.InsertCardAdd(ivalue, (int)ARRANGE_SKILL.COMMON);                        
                        break;
                    case STAFF_EFFECT.STAFF_POW_TIME_COMM_PASIV:
                        Singleton<SPowerMgr>.Instance.InsertCardAdd(fVal, (int)ARRANGE_SKILL.COMMON_PASIV);                        
                        break;
                    case STAFF_EFFECT.STAFF_RANDOM_TIME:
                        Singleton<SRTimeMgr>.Instance.InsertCardAdd(fVal);
                        break;
                    default:
                        break;
                }
                break;                    
            case PASSIVE_EFFECT.MSHR_TYPE:
                switch ((MSHR_EFFECT)isubtype)
                {                        
                    case MSHR_EFFECT.MSHR_REWARD:
                        Singleton<MSRewardMgr>.Instance.InsertCardAdd(fVal);
                        break;
                    case MSHR_EFFECT.MSHR_REWARD_UNIT:
                        Singleton<MSRewardMgr>.Instance.InsertCardMul(fVal10);
                        break;
                    default:
                    break;
                }
                break;
            case PASSIVE_EFFECT.FOOD_TYPE_ADD_F:
                // The food types pass the subtype first, then the per-mille value.
                Singleton<CRewardMgr>.Instance.InsertAddCardFood(isubtype, fVal);
                break;
            case PASSIVE_EFFECT.FOOD_TYPE_ADD_S:
                Singleton<CHpMgr>.Instance.InsertAddCardFood(isubtype, fVal);
                break;
            default:
                break;
        }        
    }    

    // 셰프업무능력 초기화용
    public BigInteger CalcOrgCAbil(int ilevel)
    {
        // Base chef ability for a level: 100 + 100·level·2.2. Level 10 gives 100 + 2200 = 2300.
        BigInteger biv = new BigInteger("100");
        return (biv + (BigInteger.MultiplyFloat((biv * ilevel), 2.20001f)));
    }

    // 셰프 게임 등록비용 초기화용
    public BigInteger CalcOrgCPrice(long ibeflv, long inextlv, BigInteger bibefvalue)
    {
        // 이전 비용보다 레벨이 작거나 같을 수 없음
        if (ibeflv == inextlv)
        {
            // ibeflv is compared only for equality; equal levels return the previous value
            // unchanged.
            return bibefvalue;
        }

        BigInteger biv = new BigInteger("1500");
        // Adds 1500·n²·2.5 for the new level n, then at every 100th level multiplies the whole
        // total by 1.5. Level 2 adds 15000; level 100 adds 37,500,000 before the ×1.5 is applied.
        BigInteger biedvalue = (bibefvalue + (BigInteger.MultiplyFloat((biv * (inextlv * inextlv)), 2.50001f)));

        if ((inextlv % 100) == 0)
        {
            biedvalue = BigInteger.MultiplyFloat(biedvalue, 1.50001f);
        }

        return biedvalue;
    }

    // 셰프 관람객 초기화용
    public BigInteger CalcOrgCHp(long ibeflv, long inextlv, BigInteger bibefvalue)
    {
        // 이전 비용보다 레벨이 작거나 같을 수 없음
        if (ibeflv == inextlv)
        {
            return bibefvalue;
        }

        BigInteger biv = new BigInteger("250");
        // Adds 250·n·2 = 500·n per level, with the same ×1.5 at multiples of 100; level 2 adds
        // 1000.
        BigInteger biedvalue = (bibefvalue + (BigInteger.MultiplyFloat((biv * inextlv), 2.00001f)));

        if ((inextlv % 100) == 0)
        {
            biedvalue = BigInteger.MultiplyFloat(biedvalue, 1.50001f);
        }

        return biedvalue;
    }

    public BigInteger CalcOrgCRew(long ibeflv, long inextlv, BigInteger bibefvalue)
    {
        // 이전 비용보다 레벨이 작거나 같을 수 없음
        if (ibeflv == inextlv)
        {
            return bibefvalue;
        }

        BigInteger biv = new BigInteger("1500");
        // Adds 1500·n²·0.1 = 150·n² per level, again with ×1.5 at multiples of 100; level 3 adds
        // 1350.
        BigInteger biedvalue = (bibefvalue + (BigInteger.MultiplyFloat((biv * (inextlv * inextlv)), 0.10001f)));

        if ((inextlv % 100) == 0)
        {
            biedvalue = BigInteger.MultiplyFloat(biedvalue, 1.50001f);
        }

        return biedvalue;
    }

    // 부활시 특식권 계산
    public BigInteger GetAvailablePrestige(UInt64 ulevel, float fadsbonus)         
    {
        // Levels below 101 give 0.
        BigInteger bigprs = new BigInteger(0L);

        if (ulevel >= 101)
        {
            // Base amount is L²·0.01·(1 + ⌊L·0.01⌋·0.2), truncated to an integer. Level 101 gives
            // 102.01·1.2 ≈ 122, and level 200 gives 400·1.4 = 560. The product L·L is taken in
            // UInt64 before the conversion to float.
            bigprs = new BigInteger((UInt64)((float)(ulevel * ulevel) * 0.01f * (1f + (int)((float)ulevel * 0.010001f) * 0.200001f)));
            // Scaled by PGetMgr's prestige-gain total, then by the ads bonus only when that bonus
            // exceeds 1.
            bigprs = BigInteger.MultiplyFloat(bigprs, Singleton<PGetMgr>.Instance.GetTotalPercent());

            if (fadsbonus > 1.0f)
            {
                bigprs = BigInteger.MultiplyFloat(bigprs, fadsbonus);
            }
        }

        return bigprs;
    }
}
