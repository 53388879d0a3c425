// The scene builders: what each scene file would hold. Each creates the scene's managers at the
// names the code looks for, in an order that lets every Awake find what it reads, then lets
// SceneKit fill the fields the scene would have joined.
using System;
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
		kit.Add<PrologueMgr>("PrologueMgr");
		kit.Wire();
	}

	static void BuildGame()
	{
		SceneKit kit = new SceneKit();
		AddFade(kit);
		ConnectDBMgr cmpDB = kit.Add<ConnectDBMgr>("DBMgr");
		cmpDB.dbMgr = cmpDB.gameObject.AddComponent<SimpleSQLManager>();
		kit.Add<CharacterFSM>("CharacterWrapper/Character");
		kit.Add<UIGame>("UIGame");
		kit.Add<GetTouchUI>("GetTouchUI");
		kit.Add<DraggableTag>("DraggableTag");
		kit.Add<DraggableMssTag>("DraggableMssTag");
		kit.Add<TouchBoxDegree>("TouchBoxDegree");
		kit.Add<SNSMgr>("SNSMgr");
		kit.Add<RouletteMgr>("RouletteMgr");
		kit.Add<LBACGCMgr>("LBACGCMgr");
		kit.Wire();
	}

	static void BuildContest()
	{
		SceneKit kit = new SceneKit();
		AddFade(kit);
		ConnectDBMgr cmpDB = kit.Add<ContestDBMgr>("DBMgr");
		cmpDB.dbMgr = cmpDB.gameObject.AddComponent<SimpleSQLManager>();
		kit.Add<CharacterFSM>("CharacterWrapper/Character");
		kit.Add<ContestMgr>("ContestMgr");
		kit.Add<GetTouchContest>("GetTouchContest");
		kit.Wire();
	}

	static void BuildTutorial()
	{
		SceneKit kit = new SceneKit();
		AddFade(kit);
		kit.Add<TutoSettingsReadMgr>("TutoSettingsReadMgr");
		kit.Add<TutorialMgr>("TutorialMgr");
		kit.Wire();
	}

	static void BuildCloud()
	{
		SceneKit kit = new SceneKit();
		AddFade(kit);
		kit.Add<GCloudMgr>("GCloudMgr");
		kit.Wire();
	}
}
