/*
 * Stands in for PreviewLabs.PlayerPrefs (a Unity asset): a preferences store of floats, read from
 * its file (PlayerPrefs.FileName) on first use; Flush writes the file that the next run reads.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		static string s_FileName = "game.prefs";
		static Dictionary<string, float> s_Values;

		// Setting it forgets the loaded values, so the next call reads the file at that place.
		public static string FileName
		{
			get { return s_FileName; }
			set { s_FileName = value; s_Values = null; }
		}

		static Dictionary<string, float> Values
		{
			get
			{
				if (s_Values == null)
				{
					s_Values = new Dictionary<string, float>();
					if (File.Exists(s_FileName))
					{
						foreach (string line in File.ReadAllLines(s_FileName))
						{
							string[] f = line.Split('\t');
							s_Values[f[0]] = float.Parse(f[1], CultureInfo.InvariantCulture);
						}
					}
				}
				return s_Values;
			}
		}

		public static bool SystemHasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static float SystemGetFloat(string key)
		{
			float value;
			Values.TryGetValue(key, out value);
			return value;
		}

		public static void SystemSetFloat(string key, float value)
		{
			Values[key] = value;
		}

		public static void Flush()
		{
			File.WriteAllLines(s_FileName, Values.Select(p => p.Key + "\t" + p.Value.ToString("R", CultureInfo.InvariantCulture)));
		}
	}
}
