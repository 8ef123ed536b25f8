using System;
using System.Collections.Generic;

// Texts of the current locale. Each locale is made of two text assets holding one entry per line,
// "key<TAB>text", '#' starting a comment line and "\n" standing for a line break:
// "static" is keyed by the LocalizationID names, "dynamic" by path keys such as "Region/18/Name".
// A key that the locale lacks is displayed as the key itself.
public class LocalizationManager
{
	private static LocalizationManager _instance;

	private Dictionary<string, string> _texts = new Dictionary<string, string>();

	public static LocalizationManager Instance
	{
		get
		{
			_instance = _instance == null ? new LocalizationManager() : _instance;
			return _instance;
		}
	}

	public void ParseLocale(string staticText, string dynamicText)
	{
		// Both files fill one table, so a dynamic entry overwrites a static one with the same key.
		_texts.Clear();
		parseEntries(staticText);
		parseEntries(dynamicText);
	}

	private void parseEntries(string text)
	{
		foreach (string rawLine in text.Split('\n'))
		{
			// Drops the CR of CRLF files and a byte order mark that would otherwise become part of
			// the first key.
			string line = rawLine.TrimEnd('\r').TrimStart('\uFEFF');
			if (line.Length == 0 || line[0] == '#')
			{
				continue;
			}
			int tab = line.IndexOf('\t');
			// Skips lines with no tab or with an empty key.
			if (tab <= 0)
			{
				continue;
			}
			_texts[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
		}
	}

	public string GetString(LocalizationID id)
	{
		return GetString(id.ToString());
	}

	public string GetString(LocalizationID id, params object[] args)
	{
		return GetString(id.ToString(), args);
	}

	public string GetString(string key)
	{
		string text;
		return _texts.TryGetValue(key, out text) ? text : key;
	}

	public string GetString(string key, params object[] args)
	{
		string text;
		// A missing key is returned bare, without the arguments applied.
		return _texts.TryGetValue(key, out text) ? string.Format(text, args) : key;
	}
}
