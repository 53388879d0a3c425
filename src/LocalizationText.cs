using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Text table Resources/Localization.txt: UTF-8, tab-separated, first line KEY and the language
/// codes of SettingsMgr.arStrLangName, then one row per key. An empty cell falls back to EN, an
/// unknown key returns the key itself; "\n" in a cell is a line break. Loaded on first use.
/// </summary>
public static class LocalizationText
{
	static Dictionary<string, string[]> dicText;
	static string[] arLang;
	// Column of the current language, 0 = EN.
	static int iLang = 0;

	public static void SetLanguage(string lang)
	{
		Load();
		iLang = Math.Max(0, Array.IndexOf(arLang, lang));
	}

	public static string GetText(string key)
	{
		Load();
		string[] arcell;
		if (key == null || !dicText.TryGetValue(key, out arcell))
			return key;

		string s = iLang < arcell.Length ? arcell[iLang] : string.Empty;
		return s.Length > 0 ? s : arcell[0];
	}

	static void Load()
	{
		if (dicText != null)
			return;

		dicText = new Dictionary<string, string[]>();
		arLang = new string[] { "EN" };

		TextAsset textAsset = Resources.Load<TextAsset>("Localization");
		if (textAsset == null)
		{
			Debug.Log("LocalizationText : no Localization table");
			return;
		}

		string[] arline = textAsset.text.TrimStart('\uFEFF').Split('\n');
		for (int i = 0; i < arline.Length; i++)
		{
			string[] arcol = arline[i].TrimEnd('\r').Replace("\\n", "\n").Split('\t');
			if (arcol.Length < 2 || arcol[0].Length < 1)
				continue;

			string[] arcell = new string[arcol.Length - 1];
			Array.Copy(arcol, 1, arcell, 0, arcell.Length);
			if (i == 0)
				arLang = arcell;
			else
				dicText[arcol[0]] = arcell;
		}
	}
}
