// The host's commands over the engine stand-in: wait, press, show, scene, pause, resume, back,
// clock, quit (README.md). An exception in game code is printed and the host goes on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class HostRunner
{
	static TextWriter output = Console.Out;

	/// <summary>Sets the data folder, starts the time server stand-in when TIME_SERVER_URL is unset,
	/// registers the scene builders and opens TitleScene.</summary>
	public static void Start(string sDataDir, TextWriter writer)
	{
		output = writer;
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Application.persistentDataPath = Path.GetFullPath(sDataDir);
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("TIME_SERVER_URL")))
			Environment.SetEnvironmentVariable("TIME_SERVER_URL", TimeServer.TimeServerStub.Start());
		EngineLoop.onException = PrintException;
		Scenes.Register();
		EngineLoop.LoadScene("TitleScene");
		EngineLoop.Frame();
	}

	static void PrintException(Exception e)
	{
		if (e is TargetInvocationException && e.InnerException != null)
			e = e.InnerException;
		output.WriteLine("!! {0}: {1}", e.GetType().Name, e.Message);
		foreach (string sFrame in (e.StackTrace ?? "").Split('\n').Take(4))
			output.WriteLine("!!   " + sFrame.Trim());
	}

	/// <summary>Runs one command line; false after quit.</summary>
	public static bool Execute(string sLine)
	{
		// `#` starts a comment at the line's start or after a space; `Type#N` is no comment
		int iHash = (" " + sLine).IndexOf(" #");
		if (iHash >= 0)
			sLine = sLine.Substring(0, iHash);
		string[] arWord = sLine.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (arWord.Length == 0)
			return true;
		try
		{
			switch (arWord[0])
			{
				case "wait":
					// the stand-in time server's clock keeps pace with the game's
					float fSeconds = float.Parse(arWord[1], CultureInfo.InvariantCulture);
					EngineLoop.Run(fSeconds);
					TimeServer.TimeServerStub.AddHours(fSeconds / 3600.0);
					break;
				case "press":
					Press(arWord[1], arWord.Skip(2).ToArray());
					break;
				case "show":
					Show(arWord.Length > 1 ? arWord[1] : "");
					break;
				case "scene":
					output.WriteLine(EngineLoop.activeScene);
					break;
				case "pause":
				case "resume":
					EngineLoop.Broadcast("OnApplicationPause", arWord[0] == "pause");
					EngineLoop.Frame();
					break;
				case "back":
					EngineLoop.backKey = true;
					EngineLoop.Frame();
					break;
				case "clock":
					TimeServer.TimeServerStub.AddHours(double.Parse(arWord[1], CultureInfo.InvariantCulture));
					break;
				case "quit":
					// a device pauses the app before it ends
					EngineLoop.Broadcast("OnApplicationPause", true);
					EngineLoop.Broadcast("OnApplicationQuit");
					output.Flush();
					return false;
				default:
					output.WriteLine("?? unknown command: " + arWord[0]);
					break;
			}
		}
		catch (Exception e)
		{
			PrintException(e);
		}
		output.Flush();
		return true;
	}

	/// <summary>Calls a public method of the N-th active component of a type, as the click on the
	/// button wired to it, with touch 0 held down; then one frame runs.</summary>
	static void Press(string sTarget, string[] arArg)
	{
		int iDot = sTarget.LastIndexOf('.');
		string sType = sTarget.Substring(0, iDot), sMethod = sTarget.Substring(iDot + 1);
		int iNth = 0, iSharp = sType.IndexOf('#');
		if (iSharp >= 0)
		{
			iNth = int.Parse(sType.Substring(iSharp + 1));
			sType = sType.Substring(0, iSharp);
		}
		Type type = typeof(ConnectDBMgr).Assembly.GetType(sType) ?? typeof(UILabel).Assembly.GetType(sType);
		if (type == null)
			throw new ArgumentException("no type " + sType);
		UnityEngine.Object[] arFound = UnityEngine.Object.FindObjectsOfType(type);
		if (iNth >= arFound.Length)
			throw new ArgumentException(string.Format("no active {0}#{1}", sType, iNth));
		MethodInfo mi = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.FirstOrDefault(m => m.Name == sMethod && m.GetParameters().Length == arArg.Length);
		if (mi == null)
			throw new ArgumentException("no method " + sTarget + " with " + arArg.Length + " arguments");
		ParameterInfo[] arParam = mi.GetParameters();
		object[] arValue = new object[arArg.Length];
		for (int i = 0; i < arArg.Length; i++)
		{
			Type pt = arParam[i].ParameterType;
			arValue[i] = pt.IsEnum ? Enum.Parse(pt, arArg[i]) : Convert.ChangeType(arArg[i], pt, CultureInfo.InvariantCulture);
		}
		EngineLoop.touchDown = true;
		try
		{
			mi.Invoke(arFound[iNth], arValue);
		}
		finally
		{
			EngineLoop.touchDown = false;
		}
		EngineLoop.Frame();
	}

	/// <summary>Every active label as `path = text`, those whose path or text holds the word.</summary>
	static void Show(string sWord)
	{
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
		{
			UILabel lbl = (UILabel)o;
			string sPath = PathOf(lbl.transform), sText = (lbl.text ?? "").Replace("\n", "\\n");
			if (sPath.Contains(sWord) || sText.Contains(sWord))
				output.WriteLine("{0} = {1}", sPath, sText);
		}
	}

	public static string PathOf(Transform t)
	{
		StringBuilder sb = new StringBuilder(t.name);
		for (Transform p = t.parent; p != null; p = p.parent)
			sb.Insert(0, p.name + "/");
		return sb.ToString();
	}
}
