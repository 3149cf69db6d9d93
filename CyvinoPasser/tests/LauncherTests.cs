/*
 * Tests the MainForm launcher without showing a window. Private WndProc and OnKeyDown are called
 * through reflection, so each message or key is handled synchronously on the test thread. PATH is
 * prefixed with the test bin directory, so documents and URLs opened by the launcher are written
 * to browser.log. Each test clears engines, commands and history, then resets the form to the
 * first engine on entry and on Dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Cyvino.Components;
using Xunit;

namespace Cyvino.Passer.Tests
{
	/// <summary>ランチャー: 入力欄のキーとフォームへのメッセージで動かす (ウィンドウは作らない)</summary>
	public class LauncherTests : IDisposable
	{
		/// <summary>
		/// These flags reach the non-public instance members used below: WndProc, OnKeyDown and the
		/// iconListBox field.
		/// </summary>
		const BindingFlags Inner = BindingFlags.Instance | BindingFlags.NonPublic;
		MainForm form;
		string dir = Path.Combine(TestData.Dir, "launcher");
		string log;

		public LauncherTests()
		{
			Directory.CreateDirectory(dir);
			// The directory is created first because File.Delete throws on a missing directory but
			// not on a missing file. Deleting the log means Opened only sees entries from this
			// test.
			File.Delete(log = Path.Combine(dir, "browser.log"));
			// 開いた文書と URL は xdg-open の代役が書く
			Environment.SetEnvironmentVariable("PATH", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/bin")) + ":" + Environment.GetEnvironmentVariable("PATH"));
			Environment.SetEnvironmentVariable("PASSER_BROWSER_LOG", log);
			Desktop.Start("");
			Program.EngineList.Clear(); Program.EngineDic.Clear();
			Program.CommandList.Clear(); Program.CommandDic.Clear(); Program.CommandHistoryList.Clear();
			// 常駐している MainForm (フックの送り先) を最初の検索エンジンに戻して使う
			form = Program.MainForm;
			FirstEngine();
			Open();
		}

		public void Dispose()
		{
			form.DoVisibleChange(false);
			// 後のテストのランチャーも最初の検索エンジン (コマンド) から始まる
			FirstEngine();
		}

		/// <summary>
		/// ReadSetting with Main_MemorizeEngine off selects index 0, as the first test shows.
		/// Turning it back on lets later hotkey switches be remembered.
		/// </summary>
		void FirstEngine()
		{
			Program.Main_MemorizeEngine = false;
			form.ReadSetting();
			Program.Main_MemorizeEngine = true;
		}

		/// <summary>
		/// Sets both statuses as if the form had been opened by its hotkey, without creating a
		/// window.
		/// </summary>
		void Open() { Program.Status = ProgramStatus.MainFormOpen; form.Status = MainForm.MainFormStatus.Active; }

		/// <summary>
		/// The Message has a zero window handle and a zero lParam; only msg and wParam carry data.
		/// </summary>
		void Send(int msg, int wParam) { typeof(MainForm).GetMethod("WndProc", Inner).Invoke(form, new object[] { Message.Create(IntPtr.Zero, msg, (IntPtr)wParam, IntPtr.Zero) }); }

		void HotKey(int code) { Send(Program.WM_HOTKEY_EXECUTE, code); }

		/// <summary>
		/// Each KeyEventArgs holds only the key code, so no modifier is ever seen as pressed.
		/// </summary>
		void Key(params Keys[] keys) { foreach (Keys k in keys) typeof(Control).GetMethod("OnKeyDown", Inner).Invoke(form.SearchTextBox, new object[] { new KeyEventArgs(k) }); }

		ListBox List { get { return (ListBox)typeof(MainForm).GetField("iconListBox", Inner).GetValue(form); } }

		string Texts() { return string.Join("|", List.Items.Cast<IconListBoxItem>().Select(i => i.Text)); }

		// 名前は文字コードを兼ねる (不明なら UTF-8)
		static void AddEngine(string name, int key, string suggestUrl)
		{
			Program.EngineList.Add(name);
			Program.EngineDic.Add(name, new EngineInfo { Name = name, Type = 2, Shortcut = key, Encoding = name, SearchUrl = "http://127.0.0.1:1/?q=%s", SuggestUrl = suggestUrl });
			if (!Program.HotKeyEngineList.Contains(key)) Program.HotKeyEngineList.Add(key);
		}

		void AddCommand(string name, string arguments)
		{
			// Each command runs touch in dir, so a command's effect can be checked as a new file
			// named after its arguments.
			Program.AddCommand(new CommandInfo { Name = name, Target = "/usr/bin/touch", Arguments = arguments, Path = dir });
			Program.CommandList.Add(name);
			form.ReadCommandList();
		}

		/// <summary>
		/// Polls for up to 5000 ms until the log has a line exactly equal to s.
		/// </summary>
		bool Opened(string s) { return SpinWait.SpinUntil(() => File.Exists(log) && File.ReadAllLines(log).Contains(s), 5000); }

		bool Made(string name) { return SpinWait.SpinUntil(() => File.Exists(Path.Combine(dir, name)), 5000); }

		[Fact]
		public void MemorizedEngineEngineListAndEscHides()
		{
			// After a hotkey switch to engine 1, ReadSetting keeps index 1 while memorizing is on;
			// with it off, ReadSetting goes back to 0.
			HotKey(0x1046);
			form.ReadSetting();
			Assert.Equal(1, form.SelectedEngineIndex);
			Program.Main_MemorizeEngine = false;
			form.ReadSetting();
			Assert.Equal(0, form.SelectedEngineIndex);
			form.ShowEngineList();
			Assert.Equal(2, List.Items.Count);
			Key(Keys.Down, Keys.Enter);
			Assert.Equal(1, form.SelectedEngineIndex);
			Key(Keys.Escape);
			Assert.Equal(ProgramStatus.Waiting, Program.Status);
			Assert.Equal(MainForm.MainFormStatus.Hide, form.Status);
		}

		[Fact]
		public void EngineHotKeysSwitchAndCycle()
		{
			AddEngine("A", 0x1047, null);
			AddEngine("B", 0x1047, null);
			// Both engines share one key, so repeated presses cycle between them: 2, then 3, then
			// back to 2.
			foreach (int index in new[] { 2, 3, 2 })
			{
				HotKey(0x1047);
				Assert.Equal(index, form.SelectedEngineIndex);
			}
			HotKey(0x105A);
			Assert.Equal(0, form.SelectedEngineIndex);
		}

		[Fact]
		public void CommandsDefaultCommandAndHistory()
		{
			AddCommand("mk", "");
			AddCommand("mkx", "x-");
			form.SearchTextBox.Text = "mk";
			Assert.Equal("mk|mkx", Texts());
			// 一覧から選んだコマンドを履歴に記録する
			Key(Keys.Down, Keys.Down, Keys.Enter);
			Assert.True(Made("x-"));
			form.SearchTextBox.Text = "mkx a.txt";
			Key(Keys.Enter);
			Assert.True(Made("a.txt"));
			// @default が無ければ何も起動しない
			form.SearchTextBox.Text = "b.txt";
			Key(Keys.Enter);
			// History is newest first; "b.txt" is not recorded because nothing was launched.
			Assert.Equal(new[] { "mkx a.txt", "mkx" }, Program.CommandHistoryList);
			AddCommand(Program.DefaultCommand, "");
			Key(Keys.Enter);
			Assert.True(Made("b.txt"));
			Assert.Equal(new[] { "b.txt", "mkx a.txt", "mkx" }, Program.CommandHistoryList);
			// The history file holds each entry as element text, between '>' and '<'.
			Assert.Contains(">mkx a.txt<", File.ReadAllText(Program.CommandHistoryFileName));
			// 空の Enter は @default も起動しない
			Open();
			form.SearchTextBox.Text = "";
			Key(Keys.Enter);
			Assert.Equal(MainForm.MainFormStatus.Active, form.Status);
			// Up twice walks back through the history, "b.txt" then "mkx a.txt"; Down returns to
			// "b.txt".
			Key(Keys.Up, Keys.Up);
			Assert.Equal("mkx a.txt", form.SearchTextBox.Text);
			Key(Keys.Down);
			Assert.Equal("b.txt", form.SearchTextBox.Text);
		}

		[Fact]
		public void FileSearchListsEntersFoldersOpensFiles()
		{
			string root = Path.Combine(dir, "files");
			Directory.CreateDirectory(Path.Combine(root, "sub"));
			File.WriteAllText(Path.Combine(root, "sub", "in.txt"), "");
			File.WriteAllText(Path.Combine(root, "f.txt"), "");
			HotKey(0x1046);
			// A trailing '/' lists the folder's contents; here the folder "sub" comes before
			// "f.txt".
			form.SearchTextBox.Text = root + "/";
			Assert.Equal("sub|f.txt", Texts());
			Key(Keys.Down, Keys.Enter);
			Assert.Equal(root + "/sub/", form.SearchTextBox.Text);
			Assert.Equal("in.txt", Texts());
			Key(Keys.Down, Keys.Enter);
			Assert.True(Opened(root + "/sub/in.txt"));
		}

		[Fact]
		public void SuggestAndSearchInEngineEncoding()
		{
			string url = TestData.FreeSite();
			// An HttpListener prefix must end with '/', and url + "Shift_JIS?q=%s" depends on
			// that.
			HttpListener http = new HttpListener();
			http.Prefixes.Add(url);
			http.Start();
			string seen = "";
			new Thread(() =>
			{
				try
				{
					// Each request logs its lowercased raw URL and user agent. The reply is
					// encoded in the encoding named by the path, so /Shift_JIS gets a Shift_JIS
					// body. After http.Stop, GetContext throws, and the catch ends the thread.
					for (HttpListenerContext c; (c = http.GetContext()) != null; c.Response.Close())
					{
						seen += c.Request.RawUrl.ToLower() + " " + c.Request.UserAgent + "\n";
						byte[] body = Encoding.GetEncoding(c.Request.Url.AbsolutePath.Trim('/')).GetBytes("[\"日\", [\"日本\", \"\\u65e5\\u672c\\u8a9e\", \"a \\\"b\\\"\"]]");
						c.Response.OutputStream.Write(body, 0, body.Length);
					}
				}
				catch (Exception) { } // Stop
			}) { IsBackground = true }.Start();
			try
			{
				// The engine name doubles as its encoding, so 日 is sent as the Shift_JIS bytes
				// %93%fa.
				AddEngine("Shift_JIS", 0x1047, url + "Shift_JIS?q=%s");
				HotKey(0x1047);
				form.SearchTextBox.Text = "日";
				// サジェストのスレッドが送るメッセージ
				Assert.True(SpinWait.SpinUntil(() => { Send(Program.WM_SUGGEST_END, 0); return List.Items.Count > 0; }, 5000));
				Assert.Equal("日本|日本語|a \"b\"", Texts());
				Assert.Contains("/shift_jis?q=%93%fa " + Program.UserAgent.Trim(), seen);
				// Down twice then Enter picks 日本語, so %s in SearchUrl becomes its Shift_JIS bytes
				// %93%fa%96%7b%8c%ea.
				Key(Keys.Down, Keys.Down, Keys.Enter);
				Assert.True(Opened("http://127.0.0.1:1/?q=%93%fa%96%7b%8c%ea"));
			}
			finally { http.Stop(); }
		}
	}
}
