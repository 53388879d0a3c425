// The start: plays the Unity engine's part for the game. It opens TitleScene, runs frames and reads
// typed commands (README.md lists them), one a line; end of input acts as `quit`.
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length == 2 && args[0] == "--make-db")
		{
			MakeDb.Run(args[1]);
			return 0;
		}
		string sData = Path.Combine(Environment.CurrentDirectory, "data");
		for (int i = 0; i + 1 < args.Length; i++)
			if (args[i] == "--data")
				sData = args[i + 1];
		HostRunner.Start(sData, Console.Out);
		string sLine;
		while ((sLine = Console.ReadLine()) != null)
			if (!HostRunner.Execute(sLine))
				return 0;
		HostRunner.Execute("quit");
		return 0;
	}
}
