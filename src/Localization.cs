using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by key and language ("RU", "EN"), read from the table in Resources/config/localization
/// (tab-separated: key, then one column per language named in the header; "\n" stands for a line
/// break).
/// </summary>
public static class Localization {

	public static string language = "RU";

	static Dictionary<string, Dictionary<string, string>> table;

	/// <summary>
	/// An empty language means the current one. A key missing from the table is returned as is.
	/// </summary>
	public static string value(string key, string lang){
		if (table == null) LoadTable ();
		if (string.IsNullOrEmpty (lang)) lang = language;

		Dictionary<string, string> texts;
		string text;
		if (table.TryGetValue (lang, out texts) && texts.TryGetValue (key, out text))
			return text;
		return key;
	}

	/// <summary>
	/// Rewrites every localized text on screen in the current language.
	/// </summary>
	public static void onLanguageChange(){
		foreach (LocalizableText t in Object.FindObjectsOfType<LocalizableText> ()) {
			t.Localize ();
		}
	}

	static void LoadTable(){
		table = new Dictionary<string, Dictionary<string, string>> ();
		TextAsset asset = Resources.Load<TextAsset> ("config/localization");
		string[] lines = asset.text.Replace ("\r", "").Split ('\n');
		string[] languages = lines [0].Split ('\t');
		for (int l = 1; l < languages.Length; l++) {
			table.Add (languages [l], new Dictionary<string, string> ());
		}
		for (int i = 1; i < lines.Length; i++) {
			if (lines [i].Length == 0) continue;
			string[] cells = lines [i].Replace ("\\n", "\n").Split ('\t');
			for (int l = 1; l < languages.Length; l++) {
				table [languages [l]] [cells [0]] = cells [l];
			}
		}
	}
}
