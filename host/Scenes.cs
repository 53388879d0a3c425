// The scene builders: what each scene file would hold. Each creates the scene's managers at the
// names the code looks for, in an order that lets every Awake find what it reads, lets SceneKit
// fill the fields the scene would have joined, then sets the inspector values the code needs.
using System;
using System.Linq;
using System.Reflection;
using System.Xml;
using UnityEngine;
using SimpleSQL;

public static class Scenes
{
	public static void Register()
	{
		EngineLoop.RegisterScene("TitleScene", BuildTitle);
		EngineLoop.RegisterScene("PrologueScene", BuildPrologue);
		EngineLoop.RegisterScene("GameScene", BuildGame);
		EngineLoop.RegisterScene("ContestScene", BuildContest);
		EngineLoop.RegisterScene("TutorialScene", BuildTutorial);
		EngineLoop.RegisterScene("GCloudScene", BuildCloud);
	}

	/// <summary>The fade that lives across scenes; each scene brings a copy, as in the game.</summary>
	static void AddFade(SceneKit kit)
	{
		kit.Add<ChangeSceneEfc>("ChangeSceneEfc");
	}

	/// <summary>Sets a field the inspector shows, public or not.</summary>
	static void Set(object o, string sField, object value)
	{
		o.GetType().GetField(sField, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);
	}

	static T Get<T>(object o, string sField)
	{
		return (T)o.GetType().GetField(sField, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
	}

	/// <summary>The object's component of a type, added if it has none.</summary>
	static T On<T>(Component c) where T : Component
	{
		return c.GetComponent<T>() ?? c.gameObject.AddComponent<T>();
	}

	/// <summary>The clip height of a scroll view's panel (the code counts the rows that fit in it).</summary>
	static void Clip(UIScrollView sv, float fHeight)
	{
		sv.GetComponent<UIPanel>().clipSize = new Vector2(640f, fHeight);
	}

	static Vector3 V(float x, float y) { return new Vector3(x, y, 0f); }

	/// <summary>Puts each element of parallel widget arrays inside element i of the first (an icon
	/// and its progress bar and time label).</summary>
	static void Group(Array arParent, params Array[] arChild)
	{
		for (int i = 0; i < arParent.Length; i++)
			foreach (Array ar in arChild)
				Trf(ar.GetValue(i)).SetParent(Trf(arParent.GetValue(i)));
	}

	static Transform Trf(object o)
	{
		return o is GameObject go ? go.transform : ((Component)o).transform;
	}

	/// <summary>A curve object's control points.</summary>
	static void Course(BezierCurve bc, params Vector3[] arV3)
	{
		bc.arV3Point = arV3;
	}

	/// <summary>The chef's food animation: its animation events step the food (ChangeFoodStep, which
	/// no field names); the main camera widens on narrow screens (AutoSizeCamera).</summary>
	static void Chef(CharacterFSM cmpChar)
	{
		GameObject go = SceneKit.Make("AnimFood", cmpChar.transform);
		Set(cmpChar, "goAnimFood", go);
		Set(cmpChar, "animFood", go.AddComponent<Animator>());
		go.AddComponent<ChangeFoodStep>().cmpCharacterFSM = cmpChar;
	}

	static void BuildTitle()
	{
		SceneKit kit = new SceneKit();
		AddFade(kit);
		kit.Add<SettingsReadMgr>("SettingsReadMgr");
		kit.Add<MainMgr>("MainMgr");
		kit.Wire();
	}

	static void BuildPrologue()
	{
		SceneKit kit = new SceneKit();
		AddFade(kit);
		PrologueMgr pm = kit.Add<PrologueMgr>("PrologueMgr");
		kit.sizes["PrologueMgr.arGoScene"] = 2;	// two scene roots: cuts 1-9, cuts 10-13
		kit.sizes["PrologueMgr.arTweenCut1"] = 9;	// PrologueCut1..9 play [0..8]
		kit.with["PrologueMgr.arTweenCut1"] = new[] { typeof(TweenPosition) };	// comic panels slide in
		kit.sizes["PrologueMgr.arGoC10FE"] = 5;	// cut 10 blinks [0..4]
		kit.sizes["PrologueMgr.arTwrC5BE"] = 2;	// only looped over; two swinging pieces
		// PrologueCut10..13 play [0..3]: [0] reads its TweenPosition.to, [1] and [3] are reset to
		// scale 1, [2] fades a sprite's alpha
		Type[][] arCut2 = { new[] { typeof(TweenPosition) }, new[] { typeof(TweenScale) }, new[] { typeof(TweenAlpha), typeof(UISprite) }, new[] { typeof(TweenScale) } };
		pm.arTweenCut2 = new UITweener[arCut2.Length];
		for (int i = 0; i < arCut2.Length; i++)
		{
			GameObject go = SceneKit.Make("arTweenCut2" + i, pm.transform);
			pm.arTweenCut2[i] = (UITweener)go.AddComponent(arCut2[i][0]);
			foreach (Type t in arCut2[i].Skip(1))
				go.AddComponent(t);
		}
		kit.Wire();
	}

	/// <summary>Shop tabs: one per ShopType of the visible rows of the shop data (ShopMgr makes
	/// shopDataWList[ShopType] and a table per list); at least ShopMgr.ST_Etc + 1, which
	/// ContestStartMgr selects.</summary>
	static int ShopTabs()
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(((TextAsset)Resources.Load("Xml/ShopData")).text);
		int n = ShopMgr.ST_Etc + 1;
		foreach (XmlNode node in doc.SelectNodes("ROOT/DATA"))
			if (bool.Parse(node.SelectSingleNode("IsVisible").InnerText))
				n = Math.Max(n, int.Parse(node.SelectSingleNode("ShopType").InnerText) + 1);
		return n;
	}

	// kitchen TYPE 0..17 (KitchenMgr.arSTR_ToolType); wall (8) and floor (13) have no ToolFSM but
	// WallFloorSetting; the names the tools' animator behaviours find ("Place/GroupBack/ToolSink" ...)
	static readonly string[] arSTR_Tool = {
		"GroupBack/ToolSink", "GroupMid/ToolGasBurner", "GroupBack/ToolShelf", "GroupFront/ToolDeco",
		"GroupMid/ToolCounter", "GroupMid/ToolCBoard", "GroupMid/ToolSpice", "GroupBack/ToolLamp", null,
		"GroupFront/ToolStuff", "GroupBack/ToolRiceCooker", "GroupFront/ToolCTable", "GroupBack/ToolGasRange", null,
		"GroupBack/ToolClock", "GroupBack/ToolWindow", "GroupFront/ToolRug", "GroupMid/ToolCTools" };
	// sprite slots per tool: ToolFSM.SetToolImagePosition moves slots 1-2 of the sink (0), slot 1
	// of the burner (1) and slots 3-5 of the gas range (12); the others show one sprite
	static readonly int[] arI_ToolSlot = { 3, 2, 1, 1, 1, 1, 1, 1, 0, 1, 1, 1, 6, 0, 1, 1, 1, 1 };

	static void BuildGame()
	{
		SceneKit kit = new SceneKit();
		AddFade(kit);
		// the database first: its Awake loads the data every other Awake reads
		ConnectDBMgr cmpDB = kit.Add<ConnectDBMgr>("DBMgr");
		cmpDB.dbMgr = cmpDB.gameObject.AddComponent<SimpleSQLManager>();

		// cameras shared by the touch handlers and the effects that map between them
		GameObject goMain = SceneKit.Make("Main Camera"), goUI = SceneKit.Make("UI Root/Camera");
		goMain.AddComponent<Camera>().orthographicSize = 6.4f;	// 12.8 world units over the screen height
		goMain.AddComponent<AutoSizeCamera>();
		goUI.AddComponent<Camera>().orthographicSize = 640f;	// NGUI pixels: 1280 over the screen height
		SceneKit.Make("UI Root/CameraPanel").AddComponent<Camera>();
		SceneKit.Make("UI Root/CameraPopup").AddComponent<Camera>();
		GameObject goKit = SceneKit.Make("KitchenCamera");
		goKit.AddComponent<Camera>();
		kit.named["cameraMain"] = kit.named["trfCameraMain"] = kit.named["cameraTarget"] = goMain;
		kit.named["cameraUI"] = kit.named["cameraNGUI"] = kit.named["cameraDrag"] = goUI;
		kit.named["cameraUIPanel"] = GameObject.Find("UI Root/CameraPanel");
		kit.named["cameraUIPopup"] = GameObject.Find("UI Root/CameraPopup");
		kit.named["goCameraKit"] = kit.named["trfCameraKit"] = goKit;	// KitchenMgr shows and moves one kitchen camera

		CharacterFSM cmpChar = kit.Add<CharacterFSM>("CharacterWrapper/Character");
		Chef(cmpChar);
		ToolFSM[] arTool = new ToolFSM[arSTR_Tool.Length];
		for (int i = 0; i < arTool.Length; i++)
		{
			if (arSTR_Tool[i] == null)
				continue;
			arTool[i] = kit.Add<ToolFSM>("Place/" + arSTR_Tool[i]);
			arTool[i].arSprendTool = new SpriteRenderer[arI_ToolSlot[i]];
			// the cooking tools play their cook sounds (ToolSink/RiceCooker/GasRange/GasBurner behaviours)
			if (i == 0 || i == 1 || i == 10 || i == 12)
				kit.Add<ToolCookSoundFSM>("Place/" + arSTR_Tool[i]);
		}
		Set(cmpChar, "cmpBurnerFSM", arTool[1]);	// the burner idles and fires with the pan cooking

		// the managers, at root; the ones the others call in Awake come first
		kit.Add<ATapMgr>("ATapMgr");
		kit.Add<ACookMgr>("ACookMgr");
		kit.Add<UseTimeMgr>("UseTimeMgr");
		kit.Add<CookMgr>("CookMgr");
		kit.Add<UICookBar>("UICookBar");
		kit.Add<BonusCookMgr>("BonusCookMgr");
		kit.Add<CharMgr>("CharMgr");
		kit.Add<ManageMgr>("ManageMgr");
		kit.Add<CertMgr>("CertMgr");
		SkillMgr cmpSkill = kit.Add<SkillMgr>("SkillMgr");
		kit.Add<PrestigeMgr>("PrestigeMgr");
		ShopMgr cmpShop = kit.Add<ShopMgr>("ShopMgr");
		CustomMgr cmpCustom = kit.Add<CustomMgr>("CustomMgr");
		KitchenMgr cmpKitchen = kit.Add<KitchenMgr>("KitchenMgr");
		ResMgr cmpRes = kit.Add<ResMgr>("ResMgr");
		CardMgr cmpCard = kit.Add<CardMgr>("CardMgr");
		kit.Add<AchieveMgr>("AchieveMgr");
		kit.Add<MissionMgr>("MissionMgr");
		kit.Add<DrinkMgr>("DrinkMgr");
		FairyMgr cmpFairy = kit.Add<FairyMgr>("FairyMgr");
		PetMgr cmpPet = kit.Add<PetMgr>("PetMgr");
		kit.Add<AttendMgr>("AttendMgr");
		kit.Add<NotiRewMgr>("NotiRewMgr");
		kit.Add<AdsMgr>("AdsMgr");
		kit.Add<IAPMgr>("IAPMgr");
		kit.Add<ContestStartMgr>("ContestStartMgr");
		kit.Add<TutoMgr>("TutoMgr");
		kit.Add<TapChefPluginMgr>("TapChefPluginMgr");
		kit.Add<GetTouch>("GetTouch");
		kit.Add<GetTouchUI>("GetTouchUI");
		// the sliding skill and mission tags move themselves with their own TweenPosition, when told
		On<TweenPosition>(kit.Add<DraggableTag>("UI Root/DraggableTag")).enabled = false;
		On<TweenPosition>(kit.Add<DraggableMssTag>("UI Root/DraggableMssTag")).enabled = false;
		kit.Add<TouchBoxDegree>("UI Root/TouchBoxDegree");
		kit.Add<SNSMgr>("SNSMgr");
		kit.Add<RouletteMgr>("RouletteMgr");
		// kept across scenes (DontDestroyOnLoad): one copy only, the first GameScene's
		if (UnityEngine.Object.FindObjectOfType(typeof(LBACGCMgr)) == null)
			kit.Add<LBACGCMgr>("LBACGCMgr");
		PetUIFSM cmpPetUI = kit.Add<PetUIFSM>("UI Root/PetUI");
		kit.Add<SubCharFSM>("CharacterWrapper/SubCharacter");
		SettingsMgr cmpSettings = kit.Add<SettingsMgr>("SettingsMgr");	// its Awake reloads every manager's text
		kit.Add<UIGame>("UIGame");	// last: its Awake closes the panels, its Start sums up

		// sizes the code indexes
		foreach (string s in new[] { "asSkillInvoke", "arMethodSkillStart", "arBtnSkillInvoke", "arUi2dSkillIcon", "arUi2dSkillReuse", "arLblSkillReuse" })
			kit.sizes["SkillMgr." + s] = 4;	// eSkillList.eSkill_Count, one per skill row
		foreach (string s in new[] { "arMethodSkillFinish", "arGoSkillIcon", "arUi2dSkillPrg", "arLblSkillTime" })
			kit.sizes["UseTimeMgr." + s] = 4;	// SkillAppInfo.SkillMax
		foreach (string s in new[] { "arGoDrinkIcon", "arUi2dDrinkPrg", "arLblDrinkTime" })
			kit.sizes["UseTimeMgr." + s] = 3;	// timed drinks DrinkMgr.I_CABIL, I_AUTOTAP, I_CRTRATE (I_GOLD is instant)
		kit.skip.Add("UseTimeMgr.arTwsBoostIcon");	// on the icons, below
		foreach (string s in new[] { "arGoBoostIcon", "arUi2dBoostPrg", "arLblBoostTime" })
			kit.sizes["UseTimeMgr." + s] = 6;	// BoostType 1..5, and 6 the octo-tap icon (GetTouch.SetOctoTap)
		foreach (string s in new[] { "arTrfMDList", "arSvModule", "arGoBadge", "arTglTab", "arTrfTab", "arGoModuleTapGrid", "arAtlasIcon" })
			kit.sizes["CustomMgr." + s] = 7;	// CUSTOM_MAIN_TYPE.COUNT: parts 0..5 and skin 6
		int iShopTabs = ShopTabs();
		foreach (string s in new[] { "arTblShop", "arTglShopTab", "arTrfShopTab" })
			kit.sizes["ShopMgr." + s] = iShopTabs;
		kit.sizes["KitchenMgr.arAtlasToolIcon"] = 18;	// an icon atlas per kitchen TYPE
		kit.skip.Add("KitchenMgr.arCmpToolFSM");	// set below, wall and floor left empty
		kit.sizes["SettingsMgr.arTglLanguage"] = SettingsMgr.arStrLangName.Length;	// 12 languages
		kit.sizes["SettingsMgr.arLblMute"] = kit.sizes["SettingsMgr.arLblVolume"] = 3;	// BGM, effects, UI
		kit.sizes["UIGame.arGoMenuPanel"] = 13;	// Global.ePANEL 0..10, PANEL_Settings 11, PANEL_Language 12
		kit.sizes["UIGame.arGoMenuBadge"] = 11;	// Global.ePANEL 0..10 (arBMenuBadge)
		kit.sizes["CardMgr.arTrfCardFood"] = 5;	// a page per food step 0..4 (Start reads a grid per page)
		kit.sizes["CardMgr.arAtlasCardFood"] = 5;	// an atlas per food step
		foreach (string s in new[] { "arSvCard", "arUi2dScroll", "arTglTab", "arTrfTab", "arTabBadge" })
			kit.sizes["CardMgr." + s] = 2;	// tabs Index_Achieve 0, Index_Food 1 (no code selects Index_City)
		kit.sizes["CookMgr.arGoPtcCoinRain"] = 3;	// a pool looped over for an idle one
		kit.sizes["FairyMgr.arCourse"] = 3;	// courses picked at random
		kit.sizes["ClockFSM.arSprClock"] = 4;	// SetTimeImage shows [0..3]
		kit.sizes["GetCardEfc.arUi2dImg"] = 2;	// [1] is the card image, [0] its frame
		kit.sizes["ContestStartMgr.arConRewItem"] = 3;	// first-clear rewards RewType1..3
		kit.sizes[".arDragSV"] = 1;	// looped over: the row's drag area
		// row prefabs: the item component and the sprite whose height the lists read
		kit.with["CharMgr.goBtnLevelUp"] = new[] { typeof(PlayAudioSource) };	// CharMgr.Awake takes the button's sound
		kit.prefabs["SkillMgr.prfSkillItem"] = new[] { typeof(SkillItem), typeof(UISprite) };
		kit.prefabs["ShopMgr.prfShopItem"] = new[] { typeof(ShopItem), typeof(UISprite) };
		kit.prefabs["PrestigeMgr.prfPrestigeItem"] = new[] { typeof(PrestigeItem), typeof(UISprite) };
		kit.prefabs["AchieveMgr.prfAchieveItem"] = new[] { typeof(AchieveItem), typeof(UISprite) };
		kit.prefabs["ManageMgr.prfMarketStaffItem"] = new[] { typeof(ManageItem), typeof(UISprite) };
		kit.prefabs["ManageMgr.prfManageItemgr"] = new[] { typeof(ManagementItemgr) };
		kit.prefabs["KitchenMgr.prfToolMenu"] = new[] { typeof(ToolMenuItem), typeof(UISprite) };
		kit.prefabs["CustomMgr.prfModuleLine"] = new[] { typeof(UISprite) };
		kit.prefabs["CertMgr.prfEfcSecTap"] = new[] { typeof(SecTapEfc) };
		kit.prefabs["UIGame.prfTouchCAbil"] = kit.prefabs["UIGame.prfTouchCAbilCrt"] = new[] { typeof(GetNumerEfc) };
		kit.Wire();

		// inspector values and the objects the code expects on the widgets
		Clip(cmpSkill.svSkill, 350f);	// SkillMgr: "a 350 px view and 100 px cells"
		Clip(cmpShop.svShop, 430f);	// ShopMgr: "a view 430 high with rows 100 high"
		Clip(kit.Get<PrestigeMgr>().svPrestigeItem, 450f);	// PrestigeMgr: "a 450 px view with 100 px cells"
		Clip(kit.Get<ManageMgr>().svMarketStaff, 450f);	// ManageMgr: "a 450 high view with 100 high cells"
		Clip(kit.Get<AchieveMgr>().svAchieve, 750f);	// AchieveMgr: "a 750 view and 100 cells"
		Clip(cmpKitchen.svTool, 420f);	// KitchenMgr: "a 420-high view with 100-high rows"
		Clip(cmpRes.svResItem, 500f);	// ResMgr: "panel 500, cell 120"
		foreach (UIScrollView sv in cmpCustom.arSvModule)
			Clip(sv, 400f);	// CustomMgr: "a 400 high view with 120 high lines"
		foreach (UIScrollView sv in cmpCard.arSvCard)
			Clip(sv, 500f);	// CardMgr: room for four 120 lines and the 24 gap
		cmpCustom.prfModuleLine.GetComponent<UISprite>().height = 120;	// a line of four costume items
		for (int i = 0; i < 7; i++)
		{
			On<UITable>(cmpCustom.arTrfMDList[i]).columns = 1;	// one line object per table row
			ModuleTabItem tab = On<ModuleTabItem>(cmpCustom.arTglTab[i]);
			tab.inum = i;
			tab.cmpCustomMgr = cmpCustom;
		}
		UIGrid grid = On<UIGrid>(cmpCard.trfCard);
		grid.maxPerLine = 4;	// CardMgr: "10 cards and 4 per line ... 3 * 120 + 24"
		grid.cellHeight = 120f;
		foreach (Transform t in cmpCard.arTrfCardFood)
		{
			grid = On<UIGrid>(t);
			grid.maxPerLine = 4;
			grid.cellHeight = 120f;
		}
		cmpRes.gridResItem.maxPerLine = 3;	// ResMgr: "7 items at 3 per line"
		cmpRes.gridResItem.cellHeight = 120f;
		for (int i = 0; i < iShopTabs; i++)
		{
			ShopTabItem tab = On<ShopTabItem>(cmpShop.arTglShopTab[i]);
			tab.inum = i;
			tab.cmpShopMgr = cmpShop;
		}
		UIToggle[] arTglLang = Get<UIToggle[]>(cmpSettings, "arTglLanguage");
		for (int i = 0; i < arTglLang.Length; i++)
			On<LanguageItem>(arTglLang[i]).index = i;
		cmpKitchen.arCmpToolFSM = arTool;
		// the skill and drink icons wait in the hidden holder and move to the shown table while their
		// time runs, with their bar and label; the boost icons sit in the table, shown on demand
		UseTimeMgr cmpUT = kit.Get<UseTimeMgr>();
		Group(cmpUT.arGoSkillIcon, cmpUT.arUi2dSkillPrg, cmpUT.arLblSkillTime);
		Group(cmpUT.arGoDrinkIcon, cmpUT.arUi2dDrinkPrg, cmpUT.arLblDrinkTime);
		Group(cmpUT.arGoBoostIcon, cmpUT.arUi2dBoostPrg, cmpUT.arLblBoostTime);
		foreach (GameObject go in cmpUT.arGoSkillIcon.Concat(cmpUT.arGoDrinkIcon))
			go.transform.SetParent(cmpUT.trfSkillDrinkBoostInvisible);
		foreach (GameObject go in cmpUT.arGoBoostIcon)
			go.transform.SetParent(cmpUT.tblSkillDrinkBoost.transform);
		cmpUT.arTwsBoostIcon = cmpUT.arGoBoostIcon.Select(go => go.AddComponent<TweenScale>()).ToArray();	// the icon pops itself
		// a skill button holds its icon, cooldown fill and cooldown label
		Group(cmpSkill.arBtnSkillInvoke, cmpSkill.arUi2dSkillIcon, cmpSkill.arUi2dSkillReuse, cmpSkill.arLblSkillReuse);
		// each skill's effect on the chef starts with the skill and ends with its time
		Action[] arShow = { cmpChar.ShowEfcSkill1, cmpChar.ShowEfcSkill2, cmpChar.ShowEfcSkill3, cmpChar.ShowEfcSkill4 };
		Action[] arHide = { cmpChar.HideEfcSkill1, cmpChar.HideEfcSkill2, cmpChar.HideEfcSkill3, cmpChar.HideEfcSkill4 };
		for (int i = 0; i < 4; i++)
		{
			cmpSkill.arMethodSkillStart[i].AddListener(arShow[i]);
			cmpUT.arMethodSkillFinish[i].AddListener(arHide[i]);
		}
		// the fairy waits off screen and flies three courses across the kitchen
		cmpFairy.trfFairy.position = V(0f, 9f);
		Course(cmpFairy.arCourse[0], V(-5f, 2f), V(-1f, 5f), V(2f, -1f), V(5f, 3f));
		Course(cmpFairy.arCourse[1], V(5f, 1f), V(1f, 4f), V(-2f, 0f), V(-5f, 3f));
		Course(cmpFairy.arCourse[2], V(-5f, -1f), V(0f, 3f), V(5f, -1f));
		// the pets walk between points on the floor (world units) and in their UI box (pixels)
		Set(Get<PetFSM>(cmpPet, "petFSMBeen"), "arV3MovePoint", new[] { V(-2f, -3f), V(0f, -3.4f), V(2f, -3f) });
		Set(cmpPetUI, "arV3MovePoint", new[] { V(-120f, 0f), V(0f, -20f), V(120f, 0f) });
		// the skill drawer rests closed beside its closed and full-open places (its x at one skill
		// row) and opens when dragged past their middle
		DraggableTag cmpTag = kit.Get<DraggableTag>();
		Transform[] arAnchor = { cmpTag.trfTopLeft, cmpTag.trfBotRight, cmpTag.trfOpenStandard };
		for (int i = 0; i < arAnchor.Length; i++)
		{
			arAnchor[i].SetParent(cmpTag.transform.parent);
			arAnchor[i].localPosition = V(new[] { -680f, 728f, 24f }[i], 0f);
		}
		cmpTag.transform.localPosition = arAnchor[0].localPosition;
		// the tap and bonus-tap numbers go back to their pools when they have risen
		UIGame cmpUIGame = kit.Get<UIGame>();
		foreach (GetNumerEfc efc in new[] { cmpUIGame.prfTouchCAbil, cmpUIGame.prfTouchCAbilCrt }.Select(go => go.GetComponent<GetNumerEfc>()))
			TweenEnd.Join(efc.twpSelf, efc, "DisableSelf");
		SecTapEfc efcSecTap = kit.Get<CertMgr>().prfEfcSecTap.GetComponent<SecTapEfc>();
		TweenEnd.Join(efcSecTap.twpSelf, efcSecTap, "DisableSelf");
	}

	static void BuildContest()
	{
		SceneKit kit = new SceneKit();
		kit.makeLinks = false;	// only what ContestDBMgr keeps: the game-scene managers are not in this scene
		AddFade(kit);
		ConnectDBMgr cmpDB = kit.Add<ContestDBMgr>("DBMgr");
		cmpDB.dbMgr = cmpDB.gameObject.AddComponent<SimpleSQLManager>();
		kit.Add<ShopReadMgr>("ShopReadMgr");
		GameObject goMain = SceneKit.Make("Main Camera"), goUI = SceneKit.Make("UI Root/Camera");
		goMain.AddComponent<Camera>().orthographicSize = 6.4f;
		goMain.AddComponent<AutoSizeCamera>();
		goUI.AddComponent<Camera>();
		SceneKit.Make("UI Root/CameraPanel").AddComponent<Camera>();
		SceneKit.Make("UI Root/CameraPopup").AddComponent<Camera>();
		kit.named["cameraMain"] = goMain;
		kit.named["cameraUI"] = kit.named["cameraNGUI"] = goUI;
		kit.named["cameraUIPanel"] = GameObject.Find("UI Root/CameraPanel");
		kit.named["cameraUIPopup"] = GameObject.Find("UI Root/CameraPopup");
		CharacterFSM cmpPlayer = kit.Add<CharacterFSM>("CharacterWrapper/Character");
		CharacterFSM cmpEnemy = kit.Add<CharacterFSM>("EnemyWrapper/Character");
		Chef(cmpPlayer);
		Chef(cmpEnemy);
		ContestMgr cmpContest = kit.Add<ContestMgr>("ContestMgr");
		Set(cmpContest, "charPlayerFSM", cmpPlayer);
		Set(cmpContest, "charEnemyFSM", cmpEnemy);
		kit.Add<GetTouchContest>("GetTouchContest");
		for (int i = 0; i < 3; i++)
			kit.Add<ContestAudience>("Audience/ContestAudience" + i);	// the crowd; no field names them
		kit.sizes["ContestMgr.arConRewItem"] = kit.sizes["ContestMgr.arPpConRewItem"] = 3;	// reward slots [0..2]
		kit.sizes["ContestMgr.arAtlasCostume"] = 7;	// a costume atlas per CUSTOM_MAIN_TYPE (checked < Length)
		kit.sizes["ContestAudience.arGoEmoticon"] = 3;	// emoticons picked at random
		// the popups scale in with their own tween (ContestMgr.Awake reads it)
		foreach (string s in new[] { "goPopupContestHelp", "goPopupConFin", "goPopupConRew", "goPopupQuitConfirm" })
			kit.with["ContestMgr." + s] = new[] { typeof(TweenScale) };
		kit.prefabs["ContestMgr.prfTouchCAbil"] = kit.prefabs["ContestMgr.prfTouchCAbilCrt"] = new[] { typeof(GetNumerEfc) };
		kit.Wire();
	}

	static void BuildTutorial()
	{
		SceneKit kit = new SceneKit();
		AddFade(kit);
		TutorialMgr cmpTuto = kit.Add<TutorialMgr>("TutorialMgr");
		kit.Add<TutoSettingsReadMgr>("TutoSettingsReadMgr");
		kit.sizes["TutorialMgr.arGoPopup"] = kit.sizes["TutorialMgr.arGoPanelActivate"] = 4;	// a popup per title tuto_title0..3
		kit.sizes["TutorialMgr.arLblTitle"] = 4;
		kit.sizes["TutorialMgr.arCourse"] = 3;	// arCourse[i] flies from popup i to i+1
		kit.sizes["TutorialMgr.arLblName2"] = kit.sizes["TutorialMgr.arLblCon2"] = 7;	// seven menus on popup 2
		kit.sizes["TutorialMgr.arLblName3"] = kit.sizes["TutorialMgr.arLblCon3"] = 6;	// six items on popup 3
		kit.active.Add("TutorialMgr.arGoPanelActivate");	// Awake hides them
		kit.active.Add("TutorialMgr.arGoPopup");
		kit.skip.Add("TutorialMgr.arTwsPopup");	// the popups' own tweens, below
		kit.Wire();
		cmpTuto.arTwsPopup = cmpTuto.arGoPopup.Select(go => go.AddComponent<TweenScale>()).ToArray();
		foreach (TweenScale tws in cmpTuto.arTwsPopup)
			tws.duration = 0.3f;	// shorter than the fairy's flight, which hides the old popup after it
		// the fairy rests beside each popup (NGUI pixels); course 1 swings left past x -650 and
		// course 2 right past x 650, where TutorialMgr turns it round
		cmpTuto.arV3FairyPos = new[] { V(400f, 300f), V(-400f, 300f), V(-500f, -200f), V(500f, -200f) };
		Course(cmpTuto.arCourse[0], V(400f, 300f), V(0f, 450f), V(-400f, 300f));
		Course(cmpTuto.arCourse[1], V(-400f, 300f), V(-900f, 100f), V(-500f, -200f));
		Course(cmpTuto.arCourse[2], V(-500f, -200f), V(0f, -400f), V(900f, -300f), V(500f, -200f));
	}

	static void BuildCloud()
	{
		SceneKit kit = new SceneKit();
		AddFade(kit);
		GCloudMgr cmpCloud = kit.Add<GCloudMgr>("GCloudMgr");
		// the popups scale in with their own tween (GCloudMgr.Awake reads it)
		foreach (string s in new[] { "goPanelConfirm", "goPanelComp", "goPanelMsg" })
			kit.with["GCloudMgr." + s] = new[] { typeof(TweenScale) };
		kit.Wire();
		// each popup holds its labels
		GameObject[] arPopup = { cmpCloud.goPanelConfirm, cmpCloud.goPanelComp, cmpCloud.goPanelMsg };
		Group(arPopup, new[] { cmpCloud.lblPopupConfTitle, cmpCloud.lblPopupCompMsg, cmpCloud.lblMsg }, new[] { cmpCloud.lblPopupConfYes, cmpCloud.lblPopupCompOK, cmpCloud.lblPopupMsgOK });
		Group(new[] { arPopup[0], arPopup[0], arPopup[0] }, new[] { cmpCloud.lblPopupConfMsg1, cmpCloud.lblPopupConfMsg2, cmpCloud.lblPopupConfNo });
	}
}
