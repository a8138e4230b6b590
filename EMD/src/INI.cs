using System;
using System.Collections.Generic;
using System.IO;

namespace INI
{
	/// <summary>
	/// Reads and writes keys of an INI file ([section] then key=value lines) in managed code.
	/// Section and key names are matched without regard to case.
	/// </summary>
	public class INI
	{
		/// <summary>
		/// Returns the key's value, or "" when the file, the section or the key is missing.
		/// </summary>
		public static string LireINI(string section, string key, string file)
		{
			if (!File.Exists(file))
				return "";
			string[] lines = File.ReadAllLines(file);
			int i = TrouveCle(lines, section, key);
			if (i < 0)
				return "";
			return lines[i].Substring(lines[i].IndexOf('=') + 1).Trim();
		}

		/// <summary>
		/// Sets the key in its section, adding the section or the key when missing; the other
		/// lines are kept.
		/// </summary>
		public static void EcrireINI(string section, string key, string value, string file)
		{
			List<string> lines = new List<string>();
			if (File.Exists(file))
				lines.AddRange(File.ReadAllLines(file));
			int i = TrouveCle(lines, section, key);
			if (i >= 0)
				lines[i] = key + "=" + value;
			else
			{
				int s = TrouveSection(lines, section);
				if (s < 0)
				{
					lines.Add("[" + section + "]");
					s = lines.Count - 1;
				}
				// The key goes after the section's last line, before the next section.
				int fin = s + 1;
				while (fin < lines.Count && !lines[fin].Trim().StartsWith("["))
					fin++;
				lines.Insert(fin, key + "=" + value);
			}
			File.WriteAllLines(file, lines);
		}

		private static int TrouveSection(IList<string> lines, string section)
		{
			for (int i = 0; i < lines.Count; i++)
				if (String.Compare(lines[i].Trim(), "[" + section + "]", true) == 0)
					return i;
			return -1;
		}

		private static int TrouveCle(IList<string> lines, string section, string key)
		{
			int i = TrouveSection(lines, section);
			if (i < 0)
				return -1;
			for (i++; i < lines.Count && !lines[i].Trim().StartsWith("["); i++)
			{
				int eq = lines[i].IndexOf('=');
				if (eq > 0 && String.Compare(lines[i].Substring(0, eq).Trim(), key, true) == 0)
					return i;
			}
			return -1;
		}
	}
}
