using System;
using System.IO;
using System.Reflection;

namespace Cyvino.Passer.Tests
{
	/// <summary>
	/// Program のデータファイルを一時フォルダに置く
	/// (テストホストでは Application.StartupPath が SDK のフォルダになるため)
	/// </summary>
	public static class TestData
	{
		public static readonly string Dir = Path.Combine(Path.GetTempPath(), "passer-tests-" + System.Diagnostics.Process.GetCurrentProcess().Id);

		static TestData()
		{
			Directory.CreateDirectory(Dir);
			foreach (FieldInfo f in typeof(Program).GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				if (f.IsInitOnly && f.FieldType == typeof(string) && ((string)f.GetValue(null)).StartsWith(System.Windows.Forms.Application.StartupPath + "\\"))
				{
					f.SetValue(null, Dir + ((string)f.GetValue(null)).Substring(System.Windows.Forms.Application.StartupPath.Length));
				}
			}
			string bin = AppDomain.CurrentDomain.BaseDirectory;
			File.Copy(Path.Combine(bin, "Passer.ini"), Program.SettingFileName, true);
			// ReadMacroList はカレントフォルダの *.exe からマクロを探す
			Directory.SetCurrentDirectory(bin);
		}

		/// <summary>
		/// データファイルを一時フォルダに書く (ルート要素で囲む)
		/// </summary>
		public static void Write(string fileName, string body)
		{
			File.WriteAllText(Path.Combine(Dir, fileName), "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Passer version=\"0.0\">" + body + "</Passer>");
		}
	}
}
