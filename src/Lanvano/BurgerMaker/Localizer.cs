using System.Collections.Generic;
using UnityEngine;

namespace Lanvano.BurgerMaker
{
	/// <summary>
	/// The game's texts, read from a strings file under Resources: one "key=value" a line, "\n"
	/// in a value for a line break, values being format strings. A key that is not there is
	/// returned as it is.
	/// </summary>
	public class Localizer : SingletonMonoBehaviour<Localizer>
	{
		public string stringsFile = "BurgerMaker/Strings";
		public Font   appFont;

		Dictionary<string, string> strings;

		public static string GetStringS(string key, params object[] args)
		{
			return SingletonMonoBehaviour<Localizer>.Instance.GetString(key, args);
		}

		public string GetString(string key, params object[] args)
		{
			if (strings == null)
				Load();

			string value;
			if (!strings.TryGetValue(key, out value))
				return key;

			return string.Format(value, args);
		}

		public Font GetAppFont()
		{
			return appFont;
		}

		void Load()
		{
			strings = new Dictionary<string, string>();

			TextAsset asset = Resources.Load<TextAsset>(stringsFile);
			foreach (string line in asset.text.Split('\n'))
			{
				int separator = line.IndexOf('=');
				if (separator <= 0)
					continue;

				strings[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}
	}
}
