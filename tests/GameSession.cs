using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Microsoft.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the program, as `dotnet run --project host` starts it: the host, the game and the
/// stand-ins load into a context of their own, so every run starts with fresh statics like a new
/// process, and commands go through HostRunner. A later run on the same data folder is a restart.
/// </summary>
public sealed class GameSession : IDisposable
{
	class GameContext : AssemblyLoadContext
	{
		protected override Assembly Load(AssemblyName name)
		{
			string sPath = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			return name.Name is "Host" or "Game" or "Stubs" ? LoadFromAssemblyPath(sPath) : null;
		}
	}

	readonly GameContext context = new GameContext();
	readonly StringWriter output = new StringWriter();
	readonly MethodInfo miExecute;
	public readonly string sData;

	// under a memory-backed folder where there is one, as the save database writes often; the
	// folders of the last test run are cleared at the first use
	static readonly string sRoot = Path.Combine(Directory.Exists("/dev/shm") ? "/dev/shm" : Path.GetTempPath(), "game-tests");

	static GameSession()
	{
		if (Directory.Exists(sRoot))
			Directory.Delete(sRoot, true);
	}

	/// <summary>A new data folder: a first run on it is a new install.</summary>
	public static string NewDataDir()
	{
		return Path.Combine(sRoot, Guid.NewGuid().ToString("N"));
	}

	public GameSession(string sDataDir = null)
	{
		sData = sDataDir ?? NewDataDir();
		// the run's own time server stand-in, so `clock` in one test moves no other
		Environment.SetEnvironmentVariable("TIME_SERVER_URL", (string)Call("TimeServer.TimeServerStub", "Start"));
		// the same chances on every run of a test
		Call("UnityEngine.Random", "InitState", 1);
		Type runner = context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Host.dll")).GetType("HostRunner");
		miExecute = runner.GetMethod("Execute");
		runner.GetMethod("Start").Invoke(null, new object[] { sData, output });
	}

	/// <summary>Runs command lines and returns what they printed.</summary>
	public string Run(params string[] arLine)
	{
		int iFrom = output.GetStringBuilder().Length;
		foreach (string sLine in arLine)
			miExecute.Invoke(null, new object[] { sLine });
		return output.ToString().Substring(iFrom);
	}

	/// <summary>A stand-in's or the game's type inside this run.</summary>
	public Type GameType(string sType)
	{
		return context.LoadFromAssemblyName(new AssemblyName("Stubs")).GetType(sType)
			?? context.LoadFromAssemblyName(new AssemblyName("Game")).GetType(sType);
	}

	/// <summary>Calls a static method of a stand-in or game type inside this run.</summary>
	public object Call(string sType, string sMethod, params object[] arArg)
	{
		return GameType(sType).GetMethod(sMethod).Invoke(null, arArg);
	}

	/// <summary>Calls a method on the object a path leads to: "TGoldMgr.Instance.AlterAddChar".</summary>
	public object Invoke(string sPath, params object[] arArg)
	{
		int iDot = sPath.LastIndexOf('.');
		object o = Get(sPath.Substring(0, iDot));
		string sName = sPath.Substring(iDot + 1);
		return o.GetType().GetMethods().First(m => m.Name == sName && m.GetParameters().Length == arArg.Length).Invoke(o, arArg);
	}

	/// <summary>A value inside the run by a path of members: "TCDataMgr.playData.TapCount",
	/// "TCDataMgr.Instance.skillDataList[0].Level"; a component type starts from the scene's
	/// active one of that type ("CookMgr.biCookHP").</summary>
	public object Get(string sPath)
	{
		string[] arPart = sPath.Split('.');
		Type t = GameType(arPart[0]);
		Type tObject = GameType("UnityEngine.Object");
		object o = tObject.IsAssignableFrom(t) ? tObject.GetMethod("FindObjectOfType").Invoke(null, new object[] { t }) : null;
		const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;
		for (int i = 1; i < arPart.Length; i++)
		{
			string sName = arPart[i].Split('[')[0];
			Type tt = o?.GetType() ?? t;
			MemberInfo m = (MemberInfo)tt.GetField(sName, flags) ?? tt.GetProperty(sName, flags);
			o = m is FieldInfo fi ? fi.GetValue(o) : ((PropertyInfo)m).GetValue(o);
			foreach (string sIndex in arPart[i].Split('[').Skip(1))
				o = ((System.Collections.IList)o)[int.Parse(sIndex.TrimEnd(']'))];
		}
		return o;
	}

	/// <summary>The value of a label as `show` prints it.</summary>
	public string Label(string sPathEnd)
	{
		string sLine = Run("show " + sPathEnd).Split('\n').FirstOrDefault(l => l.Split(" = ")[0].EndsWith(sPathEnd));
		return sLine?.Substring(sLine.IndexOf(" = ") + 3).TrimEnd('\r');
	}

	/// <summary>A value from the saved database (after a pause or quit has saved it), or a change to it
	/// between runs.</summary>
	public object Db(string sQuery)
	{
		return Db(sData, sQuery);
	}

	public static object Db(string sDataDir, string sQuery)
	{
		using (SqliteConnection con = new SqliteConnection("Data Source=" + Path.Combine(sDataDir, "CookingDatabase.bytes") + ";Pooling=False"))
		{
			con.Open();
			SqliteCommand cmd = con.CreateCommand();
			cmd.CommandText = sQuery;
			return cmd.ExecuteScalar();
		}
	}

	static string sPlayed;

	/// <summary>A restart of one game played past the prologue (each caller gets its own copy), on the
	/// game screen; sSql first changes its save, atTitle acts on the title screen.</summary>
	public static GameSession Played(string sSql = null, Action<GameSession> atTitle = null)
	{
		if (sPlayed == null)
			using (GameSession first = new GameSession())
			{
				first.Run("wait 8", "press PrologueMgr.BtnSkipPressed", "wait 8");
				sPlayed = first.sData;
			}
		string sDataDir = NewDataDir();
		Directory.CreateDirectory(sDataDir);
		foreach (string s in Directory.GetFiles(sPlayed))
			File.Copy(s, Path.Combine(sDataDir, Path.GetFileName(s)));
		if (sSql != null)
			Db(sDataDir, sSql);
		GameSession game = new GameSession(sDataDir);
		atTitle?.Invoke(game);
		game.Run("wait 3");
		return game;
	}

	public void Dispose()
	{
		Run("quit");
	}
}
