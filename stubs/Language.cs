// Stand-in for the localisation plug-in: reads the game's strings file (Sheet.Key=Text lines) beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public static class Language {
	static Dictionary<string, string> strings;

	public static string Get(string key, string sheet) {
		if (strings == null)
			strings = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Strings.txt")).Where(l => l.Contains('='))
				.ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
		string text;
		return strings.TryGetValue(sheet + "." + key, out text) ? text : key;
	}
}
