// Stand-in for NGUI's Localization: reads the Resources text asset "Localization" (CSV, header
// KEY,<language>,..., one row per key); Get gives the current language's text, or the key when missing.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	private static string[] _languages = new string[0];
	private static Dictionary<string, string[]> _rows;
	private static int _column;

	public static string[] knownLanguages
	{
		get { Load(); return _languages; }
	}

	public static string language
	{
		get { Load(); return _column < _languages.Length ? _languages[_column] : null; }
		// An unknown name is ignored, and unlike NGUI the choice is not saved to PlayerPrefs and
		// no OnLocalize message is sent.
		set
		{
			Load();
			int index = Array.IndexOf(_languages, value);
			if (index >= 0)
			{
				_column = index;
			}
		}
	}

	public static string Get(string key)
	{
		Load();
		string[] row;
		if (_rows != null && _rows.TryGetValue(key, out row) && _column + 1 < row.Length && row[_column + 1].Length > 0)
		{
			return row[_column + 1];
		}
		return key;
	}

	private static void Load()
	{
		if (_rows != null)
		{
			return;
		}
		TextAsset asset = Resources.Load("Localization") as TextAsset;
		if (asset == null)
		{
			return;
		}
		_rows = new Dictionary<string, string[]>();
		string[] lines = asset.text.Split('\n');
		for (int i = 0; i < lines.Length; i++)
		{
			string[] fields = SplitCsv(lines[i].TrimEnd('\r'));
			if (i == 0)
			{
				_languages = new string[fields.Length - 1];
				Array.Copy(fields, 1, _languages, 0, _languages.Length);
			}
			else if (fields[0].Length > 0)
			{
				_rows[fields[0]] = fields;
			}
		}
	}

	private static string[] SplitCsv(string line)
	{
		List<string> fields = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (c == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"')
			{
				field.Append('"');
				i++;
			}
			else if (c == '"')
			{
				quoted = !quoted;
			}
			else if (c == ',' && !quoted)
			{
				fields.Add(field.ToString());
				field.Clear();
			}
			else
			{
				field.Append(c);
			}
		}
		fields.Add(field.ToString());
		return fields.ToArray();
	}
}
