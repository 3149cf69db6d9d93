/*
 * Points Program's data files at a temp folder for each process. It gives tests helpers to write
 * those files, close message boxes, find a free port, and drive the resident program through an
 * editor file and a keyboard file named by environment variables. The static constructor runs on
 * first use of TestData: it rewrites Program's path fields through reflection before tests read
 * them and copies Passer.ini into the folder. WaitFor pumps Windows messages, so timers and hook
 * messages are handled while a test waits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;

namespace Cyvino.Passer.Tests
{
	/// <summary>
	/// Program のデータファイルを一時フォルダに置く
	/// (テストホストでは Application.StartupPath が SDK のフォルダになるため)
	/// </summary>
	public static class TestData
	{
		/// <summary>
		/// The process id keeps separate test runs in separate folders.
		/// </summary>
		public static readonly string Dir = Path.Combine(Path.GetTempPath(), "passer-tests-" + System.Diagnostics.Process.GetCurrentProcess().Id);

		static TestData()
		{
			Directory.CreateDirectory(Dir);
			// Each public static readonly string that starts with the startup folder and a
			// backslash gets the same relative path under Dir; for example, StartupPath\engine
			// becomes Dir\engine.
			foreach (FieldInfo f in typeof(Program).GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				if (f.IsInitOnly && f.FieldType == typeof(string) && ((string)f.GetValue(null)).StartsWith(System.Windows.Forms.Application.StartupPath + "\\"))
				{
					f.SetValue(null, Dir + ((string)f.GetValue(null)).Substring(System.Windows.Forms.Application.StartupPath.Length));
				}
			}
			string bin = AppDomain.CurrentDomain.BaseDirectory;
			// Copies the bin Passer.ini to the rewritten setting path, overwriting any file
			// already there.
			File.Copy(Path.Combine(bin, "Passer.ini"), Program.SettingFileName, true);
			// テストは Passer.ini などをテストの bin フォルダから読む
			Directory.SetCurrentDirectory(bin);
		}

		/// <summary>
		/// データファイルを一時フォルダに書く (ルート要素で囲む)
		/// </summary>
		public static void Write(string fileName, string body)
		{
			// The body is wrapped in a Passer root element after the XML declaration, so callers
			// pass only inner elements.
			File.WriteAllText(Path.Combine(Dir, fileName), "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Passer version=\"0.0\">" + body + "</Passer>");
		}

		/// <summary>
		/// 開いたメッセージボックスを閉じてその文を texts に加えるタイマー (Dispose で止める)
		/// </summary>
		public static Timer CloseMessageBoxes(List<string> texts)
		{
			Timer closer = new Timer { Interval = 100 };
			closer.Tick += delegate {
				// Boxes are found by type name. ToList copies the matches first, because closing a
				// form changes OpenForms during the loop.
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "MessageBoxForm").ToList()) {
					// The box text is read from its private msgbox_text field.
					texts.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f));
					f.Close();
				}
			};
			closer.Start();
			return closer;
		}

		/// <summary>
		/// 空いているポートの URL (http://127.0.0.1:ポート/)
		/// </summary>
		public static string FreeSite()
		{
			// Port 0 makes the OS pick a free port, which is released again before returning, so
			// it is only likely to be still free when used.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			string site = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
			listener.Stop();
			return site;
		}
	}

	/// <summary>
	/// 常駐した Passer (MainForm とキーボードフック) と代替エディタ・キーボード
	/// (test.sh が PASSER_TARGET と PASSER_KEYBOARD を用意する)
	/// </summary>
	public static class Desktop
	{
		private static readonly string target = Environment.GetEnvironmentVariable("PASSER_TARGET");
		private static readonly string keyboard = Environment.GetEnvironmentVariable("PASSER_KEYBOARD");

		/// <summary>
		/// 文章リストを読み直し、Program.Main と同じ順に常駐部分を用意する
		/// </summary>
		public static void Start(string sentences)
		{
			// An empty group 0 is written ahead of the caller's groups.
			TestData.Write("SentenceList.xml", "<SentenceList><Group id=\"0\" name=\"\" />" + sentences + "</SentenceList>");
			Settings.Load(Program.SettingFileName);
			Program.ReadMacroList();
			Program.ReadSentenceList();
			Program.ReadEngineList();
			Program.ReadSetting();
			// MainForm and SettingForm are created once per process; later calls only reload the
			// data.
			if (Program.MainForm == null)
			{
				Program.MainForm = new MainForm();
				Program.MainFormHandle = Program.MainForm.Handle;
				Program.MainForm.ReadSetting();
				Program.MainForm.ReadCommandList();
				Program.SettingForm = new SettingForm();
			}
			Program.Status = ProgramStatus.Waiting;
			// Waits up to 8 seconds for the first clipboard check to finish, then empties the
			// editor file.
			WaitFor(() => !Program.ClipboardFirstTime);
			Editor = "";
		}

		/// <summary>
		/// 代替キーボードに打つ (例: "down RControl", "press V", "up RControl")
		/// </summary>
		public static void Keys(params string[] lines)
		{
			// Lines are appended, each ending with a newline, so the keyboard file gets one
			// command per line.
			File.AppendAllText(keyboard, string.Join("\n", lines) + "\n");
		}

		/// <summary>
		/// メッセージを処理しながら条件を待つ (8 秒まで)
		/// </summary>
		public static bool WaitFor(Func<bool> condition)
		{
			return WaitFor(condition, 8000);
		}

		/// <summary>
		/// メッセージを処理しながら条件を待つ
		/// </summary>
		public static bool WaitFor(Func<bool> condition, int timeout)
		{
			System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
			// Between checks, DoEvents runs queued messages and the thread sleeps 20 ms. false is
			// returned only once more than timeout milliseconds have passed.
			while (!condition())
			{
				if (sw.ElapsedMilliseconds > timeout)
				{
					return false;
				}
				System.Windows.Forms.Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			return true;
		}

		/// <summary>
		/// 代替エディタの文字列
		/// </summary>
		public static string Editor
		{
			// A missing editor file reads as empty text.
			get { return File.Exists(target) ? File.ReadAllText(target) : ""; }
			set { File.WriteAllText(target, value); }
		}
	}
}
