// Builds src/Resources/CookingDatabase.bytes, the save database the game copies on its first run,
// with the project's own ConnectDBMgr.CreateAllTable through the SimpleSQL stand-in.
using System;
using System.IO;
using SimpleSQL;
using UnityEngine;

public static class MakeDb
{
	public static void Run(string sTarget)
	{
		string sDir = Path.Combine(Path.GetTempPath(), "makedb-" + Guid.NewGuid().ToString("N"));
		Application.persistentDataPath = sDir;
		// an empty file: the manager opens it as is, with nothing to copy
		File.WriteAllBytes(Path.Combine(sDir, "CookingDatabase.bytes"), new byte[0]);

		// inactive, so ConnectDBMgr.Awake does not run
		GameObject go = new GameObject("MakeDb");
		go.SetActive(false);
		SimpleSQLManager cmpSql = go.AddComponent<SimpleSQLManager>();
		ConnectDBMgr cmpDB = go.AddComponent<ConnectDBMgr>();
		cmpDB.dbMgr = cmpSql;
		cmpDB.CreateAllTable();
		// queried at every load, but missing from CreateAllTable
		cmpSql.CreateTable<PasvData>();
		cmpSql.CreateTable<NotiRewData>();

		// OnDestroy closes the connection; an object that never woke gets none from the engine
		UnityEngine.Object.Destroy(go);
		EngineLoop.FlushDestroy();
		EngineLoop.Send(cmpSql, "OnDestroy");

		string sFull = Path.GetFullPath(sTarget);
		Directory.CreateDirectory(Path.GetDirectoryName(sFull));
		File.Copy(Path.Combine(sDir, "CookingDatabase.bytes"), sFull, true);
		Directory.Delete(sDir, true);
		Console.WriteLine("database written: " + sFull);
	}
}
