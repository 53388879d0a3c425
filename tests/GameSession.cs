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

	public GameSession(string sDataDir = null)
	{
		sData = sDataDir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		// the run's own time server stand-in, so `clock` in one test moves no other
		Environment.SetEnvironmentVariable("TIME_SERVER_URL", (string)Call("TimeServer.TimeServerStub", "Start"));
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

	/// <summary>Calls a static method of a stand-in or game type inside this run.</summary>
	public object Call(string sType, string sMethod, params object[] arArg)
	{
		Type t = context.LoadFromAssemblyName(new AssemblyName("Stubs")).GetType(sType)
			?? context.LoadFromAssemblyName(new AssemblyName("Game")).GetType(sType);
		return t.GetMethod(sMethod).Invoke(null, arArg);
	}

	/// <summary>The value of a label as `show` prints it.</summary>
	public string Label(string sPathEnd)
	{
		string sLine = Run("show " + sPathEnd).Split('\n').FirstOrDefault(l => l.Split(" = ")[0].EndsWith(sPathEnd));
		return sLine?.Substring(sLine.IndexOf(" = ") + 3).TrimEnd('\r');
	}

	/// <summary>A value from the saved database (after a pause or quit has saved it).</summary>
	public object Db(string sQuery)
	{
		using (SqliteConnection con = new SqliteConnection("Data Source=" + Path.Combine(sData, "CookingDatabase.bytes") + ";Pooling=False"))
		{
			con.Open();
			SqliteCommand cmd = con.CreateCommand();
			cmd.CommandText = sQuery;
			return cmd.ExecuteScalar();
		}
	}

	public void Dispose()
	{
		Run("quit");
	}
}
