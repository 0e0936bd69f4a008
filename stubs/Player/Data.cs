// Stand-in Unity player (host): the game's data files (TextAssets/) as TextAssets.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

static class Data
{
	static string s_Dir;

	// Copied beside the program at build; otherwise found in the repository above it.
	public static string Dir
	{
		get
		{
			if (s_Dir != null) return s_Dir;
			foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
			{
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string dir = Path.Combine(d.FullName, "TextAssets");
					if (Directory.Exists(dir)) return s_Dir = dir;
				}
			}
			throw new DirectoryNotFoundException("TextAssets not found");
		}
	}

	// The data file of that name (any extension), as a TextAsset of that name.
	public static TextAsset Text(string name)
	{
		string[] files = Directory.GetFiles(Dir, name + ".*");
		if (files.Length == 0) throw new FileNotFoundException("TextAssets/" + name);
		return new TextAsset(name, File.ReadAllBytes(files[0]));
	}

	// Rows of a CSV table: ID and the cell of the given column (Enemy's PREFNAME, 4, is the prefab bundle).
	public static List<KeyValuePair<int, string>> Rows(string table, int column)
	{
		List<KeyValuePair<int, string>> list = new List<KeyValuePair<int, string>>();
		string[] lines = File.ReadAllLines(Directory.GetFiles(Dir, table + ".*")[0]);
		for (int i = 2; i < lines.Length; i++)
		{
			string[] cells = lines[i].Split(',');
			int id;
			if (cells.Length > column && int.TryParse(cells[0], out id)) list.Add(new KeyValuePair<int, string>(id, cells[column]));
		}
		return list;
	}
}
