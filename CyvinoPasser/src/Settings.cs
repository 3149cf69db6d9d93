using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Cyvino.Passer
{
	/// <summary>
	/// 設定ファイル (Passer.ini) の読み書きを行うクラス
	/// 1 行に「キー=値」を 1 つ書く。「;」で始まる行はコメント
	/// </summary>
	public static class Settings
	{
		private static Dictionary<string, string> dic = new Dictionary<string, string>();

		/// <summary>
		/// 設定ファイルを読み込みます。ファイルが無い場合は空の設定になります。
		/// </summary>
		public static void Load(string path)
		{
			dic.Clear();
			if (!File.Exists(path))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				int i = line.IndexOf('=');
				if (line.StartsWith(";") || i <= 0)
				{
					continue;
				}
				dic[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
			}
		}

		/// <summary>
		/// 設定ファイルに書き込みます。
		/// </summary>
		public static void Write(string path)
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> pair in dic)
			{
				sb.Append(pair.Key).Append('=').Append(pair.Value).Append("\r\n");
			}
			File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
		}

		public static bool ContainsKey(string key)
		{
			return dic.ContainsKey(key);
		}

		public static string Get(string key)
		{
			string value;
			return dic.TryGetValue(key, out value) ? value : null;
		}

		public static bool GetBool(string key)
		{
			bool value;
			return bool.TryParse(Get(key), out value) && value;
		}

		public static int GetInt(string key)
		{
			int value;
			int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
			return value;
		}

		public static double GetDouble(string key)
		{
			double value;
			double.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
			return value;
		}

		public static void Set(string key, object value)
		{
			dic[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
