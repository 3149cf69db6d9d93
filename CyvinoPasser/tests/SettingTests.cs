/*
 * Drives the settings dialog end to end. Each test opens it from the tray menu item through
 * reflection and changes hotkeys, commands, sentences, engines or macros through its controls and
 * modal sub-dialogs. It then presses OK and checks the files and Program state that OK writes and
 * reads back. The constructor writes two commands, two engines with icons and the sentence groups,
 * starts the resident parts through Desktop.Start, and keeps a timer that closes message boxes
 * into messages. Keys go out through the keyboard file and results come back through the editor
 * file, so tests wait with Desktop.WaitFor rather than checking at once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cyvino.Components;
using Cyvino.Utils;
using Xunit;

namespace Cyvino.Passer.Tests
{
	/// <summary>The settings dialog (tray menu 設定) driven by its buttons, fields, drops and the stand-in keyboard</summary>
	public class SettingTests : IDisposable
	{
		/// <summary>
		/// Reflection reaches private and protected members of the forms (the menu item field,
		/// WndProc and the drag handlers), so both public and non-public instance members are
		/// searched.
		/// </summary>
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		// TestData makes the test bin folder current
		static readonly string Dir = TestData.Dir, Tool = Dir + "/my tool.exe", Ini = File.ReadAllText("Passer.ini");
		/// <summary>
		/// Texts of the message boxes the closer timer closed, in the order they appeared; Engines
		/// expects none and Mistakes compares the exact list.
		/// </summary>
		readonly List<string> messages = new List<string>();
		readonly Timer closer;
		/// <summary>
		/// The settings form shown by the constructor; Dispose hides it only if a test left it
		/// visible.
		/// </summary>
		readonly SettingForm form;

		public SettingTests()
		{
			string commands = "", engines = "";
			// The icon folder must exist before Bitmap.Save writes into it.
			Directory.CreateDirectory(Program.EngineIconDir);
			// Index 0 gives editor and Wiki, index 1 gives calc and Dict. Each command target is
			// an empty .exe in Dir, and each engine gets a 16x16 PNG icon named by its Id.
			for (int i = 0; i < 2; i++) {
				string c = i == 0 ? "editor" : "calc", e = i == 0 ? "Wiki" : "Dict";
				commands += "<Command><Name>" + c + "</Name><Target>" + Exe(c) + "</Target><Path>" + Dir + "</Path></Command>";
				engines += "<Engine><Id>" + e + "</Id><Name>" + e + "</Name><Url>http://a/</Url></Engine>";
				File.WriteAllText(Exe(c), "");
				using (Bitmap icon = new Bitmap(16, 16)) icon.Save(Program.EngineIconDir + "\\" + e, ImageFormat.Png);
			}
			File.WriteAllText(Tool, "");
			TestData.Write("CommandList.xml", commands);
			TestData.Write("EngineList.xml", engines);
			// Group 0's text is what the ClipPaste hotkey types in HotKeys. Group 1 holds three
			// sentences, and the last is of type 2 and bound to the ToUpper macro by Id.
			Desktop.Start("<Group id=\"0\" name=\"\">" + SentenceXml("clip", "clip text") + "</Group><Group id=\"1\" name=\"1\">" + SentenceXml("おはよう", "a")
				+ SentenceXml("署名", "山田") + SentenceXml("大文字", "", "2", "Cyvino.Passer.Macro.Text.ToUpper") + "</Group>");
			// Both Program's lists and MainForm's own copy are reloaded from the new
			// CommandList.xml, since Desktop.Start reads MainForm's commands only when it first
			// creates the form.
			Program.ReadCommandList();
			Program.MainForm.ReadCommandList();
			// Message boxes are closed and their text kept
			closer = TestData.CloseMessageBoxes(messages);
			((ToolStripItem)typeof(MainForm).GetField("toolStripMenuItem_setting", All).GetValue(Program.MainForm)).PerformClick();
			// Clicking the menu item must show Program.SettingForm; the field keeps it for the
			// assertions and for Dispose.
			Assert.True((form = Program.SettingForm).Visible);
		}

		public void Dispose()
		{
			// The closer is stopped first so that it closes no boxes while the state is being
			// reset.
			closer.Dispose();
			if (form.Visible) form.DoVisibleChange(false);
			// Writes back the Passer.ini text read when the class loaded, then reloads it, so
			// hotkeys changed by a test do not carry into the next one.
			File.WriteAllText(Program.SettingFileName, Ini);
			Settings.Load(Program.SettingFileName);
			Program.ReadSetting();
			// Deleting both files and clearing all four collections before reloading MainForm
			// leaves no commands or engines behind for the next constructor.
			File.Delete(Program.CommandFileName);
			File.Delete(Program.EngineFileName);
			Program.CommandList.Clear(); Program.CommandDic.Clear(); Program.EngineList.Clear(); Program.EngineDic.Clear();
			Program.MainForm.ReadCommandList();
		}

		static string Exe(string name) { return Dir + "/" + name + ".exe"; }
		static string SentenceXml(string name, string value, string type = "0", string id = "") { return "<Sentence><Name>" + name + "</Name><Id>" + id + "</Id><Type>" + type + "</Type><Shortcut>0</Shortcut><Value>" + value + "</Value></Sentence>"; }
		/// <summary>
		/// Finds a control by name anywhere under parent, which defaults to the settings form,
		/// searching nested children too. With no match the [0] index throws, which fails the test.
		/// </summary>
		static T C<T>(string name, Control parent = null) where T : Control { return (T)(parent ?? Program.SettingForm).Controls.Find(name, true)[0]; }
		static void Click(string name, Control parent = null) { C<Button>(name, parent).PerformClick(); }
		/// <summary>
		/// Page names are "tabPage" plus the suffix, so Tab("Engine") selects tabPageEngine.
		/// </summary>
		static void Tab(string name) { C<TabControl>("tabControl").SelectTab("tabPage" + name); }
		/// <summary>
		/// Invokes a possibly protected instance method by name with one argument, for WndProc and
		/// drag events that have no public trigger.
		/// </summary>
		static void Raise(Control c, string method, object e) { c.GetType().GetMethod(method, All).Invoke(c, new[] { e }); }
		/// <summary>
		/// Takes name/value pairs: Set(p, "a", "x", "b", "y") sets a's text to x and b's text to y.
		/// An odd count throws on the missing value.
		/// </summary>
		static void Set(Control parent, params string[] fields) { for (int i = 0; i < fields.Length; i += 2) C<Control>(fields[i], parent).Text = fields[i + 1]; }

		// What the keyboard hook sends a focused hotkey box: modifier bits | key
		static void Press(Control box, int code) { Raise(box, "WndProc", Message.Create(box.Handle, (int)Win32.WMessages.WM_USER_KEYDOWN, (IntPtr)(int)Win32.WMessages.WM_KEYDOWN, (IntPtr)code)); }

		// Focuses a hotkey box and types on the stand-in keyboard (again if a late X focus event took the focus away)
		static void Type(string box, string mods, string key)
		{
			HotKeyTextBox b = C<HotKeyTextBox>("hotKeyTextBox_" + box);
			// Tries at most three times until the box text ends with a space and the key, for
			// example "Ctrl + Shift + V" for V. Moving focus to checkBox_fadeIn first makes the
			// following Focus a real change.
			for (int i = 0; i < 3 && !b.Text.EndsWith(" " + key); i++) {
				C<Control>("checkBox_fadeIn").Focus();
				b.Focus();
				// Keys only reach the box once the program records it by handle as the focused
				// hotkey box.
				Assert.True(Desktop.WaitFor(() => Program.Status == ProgramStatus.HotKeyTextBoxFocus && Program.HotKeyTextBoxHandle == b.Handle));
				// Modifiers are space-separated. "LControl LShift" with V becomes down LControl,
				// down LShift, press V, up LControl, up LShift.
				Desktop.Keys(("down " + mods.Replace(" ", ",down ") + ",press " + key + ",up " + mods.Replace(" ", ",up ")).Split(','));
				// This is a short 2-second wait: a miss leads to another attempt, and after three
				// attempts the caller's assertion reports the failure.
				Desktop.WaitFor(() => b.Text.EndsWith(" " + key), 2000);
			}
		}

		// Drags data over the list to the boundary above row `to` and drops it there
		static void Drop(IconListBox list, object data, int to)
		{
			// Y is the top edge of row to, so to = 0 aims above the first row. The point is
			// converted to screen coordinates because drag events carry them.
			Point p = list.PointToScreen(new Point(5, to * list.ItemHeight));
			// Non-DataObject data, such as the index passed by Drag, is wrapped. The event allows
			// all effects and asks for Move.
			DragEventArgs e = new DragEventArgs(data as DataObject ?? new DataObject(data), 0, p.X, p.Y, DragDropEffects.All, DragDropEffects.Move);
			// Both handlers get the same event args, in the order a real drag delivers them.
			Raise(list, "OnDragOver", e);
			Raise(list, "OnDragDrop", e);
		}

		/// <summary>
		/// Selects the source row first, then drops its index as the data.
		/// </summary>
		static void Drag(IconListBox list, int from, int to) { list.SelectedIndex = from; Drop(list, from, to); }

		// Runs act on the modal dialog T that open shows; act ends it with OK or Cancel
		static void Dialog<T>(Action open, Action<T> act) where T : Form
		{
			// open blocks while the modal dialog runs, so act runs from a 100 ms timer that looks
			// for a visible T.
			Exception error = null;
			bool done = false, busy = false;
			int wait = 0;
			using (Timer driver = new Timer { Interval = 100 }) {
				driver.Tick += delegate {
					T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
					// busy keeps a tick from starting act again while act is still running, since
					// act can pump messages through nested dialogs.
					if (dialog == null || busy) return;
					// If the dialog is still open after act, it is closed after 20 more ticks
					// (about 2 seconds) so that open can return.
					if (done) { if (++wait > 20) dialog.Close(); return; }
					done = busy = true;
					// Errors are kept and rethrown after open returns, wrapped with the dialog's
					// type name.
					try { act(dialog); } catch (Exception e) { error = e; }
					busy = false;
				};
				driver.Start();
				open();
			}
			// done is false only if no visible T appeared while open ran. The last check requires
			// the settings form to be enabled again after the modal dialog closed.
			if (error != null) throw new Exception(typeof(T).Name, error);
			Assert.True(done, typeof(T).Name + " did not open");
			Assert.True(Program.SettingForm.Enabled, "設定 stays disabled after " + typeof(T).Name);
		}

		/// <summary>
		/// Right Control with Space opens the main form; the helper waits until Program reports it
		/// open.
		/// </summary>
		static void Launcher() { Desktop.Keys("down RControl", "press Space", "up RControl"); Assert.True(Desktop.WaitFor(() => Program.Status == ProgramStatus.MainFormOpen)); }

		/// <summary>
		/// Sets the editor file's text, presses right Control with key, then waits until the editor
		/// holds expected and the program is back to Waiting. The failure message carries the
		/// editor's actual text.
		/// </summary>
		static void HotKey(string key, string text, string expected)
		{
			Desktop.Editor = text;
			Desktop.Keys("down RControl", "press " + key, "up RControl");
			Assert.True(Desktop.WaitFor(() => Desktop.Editor == expected && Program.Status == ProgramStatus.Waiting), key + ": " + Desktop.Editor);
		}

		[Fact]
		public void HotKeys()
		{
			Tab("Setting");
			Type("Main", "LControl LShift", "V");
			Assert.Equal("Ctrl + Shift + V", C<Control>("hotKeyTextBox_Main").Text);
			// Right Control with V must be refused for the Clip box, showing the error label and
			// disabling OK; changing it to X clears the error.
			Type("Clip", "RControl", "V");
			Assert.True(C<Label>("label_hotKeyError").Visible && !C<Button>("button_ok").Enabled);
			Type("Clip", "RControl", "X");
			Assert.False(C<Label>("label_hotKeyError").Visible);
			Type("ClipPaste", "RControl", "B");
			Click("button_ok");

			Assert.False(form.Visible);
			// The saved ini must hold the three hotkeys as consecutive lines. Carriage returns are
			// removed so the check holds for either line ending.
			Assert.Contains("Main=8790\nPasser.HotKey.Clip=4184\nPasser.HotKey.ClipPaste=4162\n", File.ReadAllText(Program.SettingFileName).Replace("\r", ""));
			// ClipPaste was set to right Control with B, and it must type group 0's "clip text"
			// into the empty editor.
			HotKey("B", "", "clip text");
		}

		[Fact]
		public void Commands()
		{
			Tab("Command");
			IconListBox list = C<IconListBox>("command_iconListBox");
			// Dropping a file on the command list opens AddCommandForm. The open action waits for
			// a third item, so the list has grown before the test goes on.
			Dialog<AddCommandForm>(() => { Drop(list, new DataObject(DataFormats.FileDrop, new[] { Tool }), 0); Desktop.WaitFor(() => list.Items.Count > 2); }, add => Click("button_ok", add));
			// Row 1 is calc; the edit renames it calculator and gives it the argument -y.
			list.SelectedIndex = 1;
			Dialog<EditCommandForm>(() => Click("command_button_edit"), edit => {
				Set(edit, "textBox_command", "calculator", "textBox_arguments", "-y");
				Click("button_ok", edit);
			});
			list.SelectedIndex = 0;
			Click("command_button_delete");
			// After editor is deleted, calculator heads the list and its details are shown.
			Assert.Equal("calculator", C<Control>("command_textBox_name").Text);
			// Moving my_tool above calculator gives the order checked after OK.
			Drag(list, 1, 0);
			Click("button_ok");

			Assert.True(Program.ReadCommandList());
			CommandInfo tool = Program.CommandDic["my_tool"];
			// The expected text is the order my_tool,calculator, then my_tool's target and folder
			// (Dir), then calculator's arguments. The space in the file name becomes an underscore
			// in the command name.
			Assert.Equal("my_tool,calculator " + Tool + Dir + "-y", string.Join(",", Program.CommandList) + " " + tool.Target + tool.Path + Program.CommandDic["calculator"].Arguments);
			Launcher();
			// Typing "my" in the launcher must list my_tool, showing that the main form uses the
			// saved commands.
			Program.MainForm.SearchTextBox.Text = "my";
			Assert.NotEqual(-1, C<ListBox>("iconListBox", Program.MainForm).FindStringExact("my_tool"));
			Program.MainForm.DoVisibleChange(false);
		}

		/// <summary>
		/// With no macro, the text goes to textBox_value and the macro box selects "-". Otherwise
		/// the text goes to textBox_args and the named macro is chosen. key reaches the shortcut
		/// box as a hook key message.
		/// </summary>
		static void AddSentence(string name, int key, int type, string value, string macro = null)
		{
			Dialog<AddSentenceForm>(() => Click("sentence_button_new"), add => {
				Set(add, "textBox_name", name, macro == null ? "textBox_value" : "textBox_args", value);
				Press(C<Control>("textBox_shortcut", add), key);
				C<ComboBox>("comboBox_type", add).SelectedIndex = type;
				ComboBox macros = C<ComboBox>("comboBox_macroName", add);
				macros.SelectedIndex = macros.FindStringExact(macro ?? "-");
				Click("button_ok", add);
			});
		}

		[Fact]
		public void Sentences()
		{
			Tab("Sentence");
			AddSentence("住所", 0x104A, 0, "東京都");
			AddSentence("改行", 0x104B, 1, "ab${Enter}");
			AddSentence("括弧", 0x1055, 2, "\"[\" \"]\"", "TextSurround");
			IconListBox list = C<IconListBox>("sentence_iconListBox");
			// Row 1 of group 1 is 署名; the edit replaces its shortcut and value.
			list.SelectedIndex = 1;
			Dialog<EditSentenceForm>(() => Click("sentence_button_edit"), edit => {
				Press(edit.textBox_shortcut, 0x104E);
				Set(edit, "textBox_value", "山田太郎");
				Click("button_ok", edit);
			});
			// The group name box renames the shown group, which is checked later as
			// sentenceGroupName[1].
			Set(form, "sentence_textBox_group", "greetings");
			// Deleting おはよう leaves 署名, 大文字, 住所, 改行, 括弧. Moving row 4 to the top gives the order
			// asserted after OK.
			list.SelectedIndex = 0;
			Click("sentence_button_delete");
			Drag(list, 4, 0);
			Click("button_ok");

			// OK has read SentenceList.xml back
			Assert.Equal("greetings:括弧,署名,大文字,住所,改行", Program.sentenceGroupName[1] + ":" + string.Join(",", Program.SentenceGroupList[1].Select(s => s.Name)));
			// Each shortcut is replayed against the editor. Type 0 types its value, type 1 turns
			// ${Enter} into a newline, and the TextSurround sentence wraps the editor's xyz in
			// brackets.
			HotKey("J", "", "東京都");
			HotKey("K", "", "ab\n");
			HotKey("N", "", "山田太郎");
			HotKey("U", "xyz", "[xyz]");
		}

		[Fact]
		public void Engines()
		{
			Tab("Engine");
			string site = TestData.FreeSite();
			Process web = Process.Start(new ProcessStartInfo("python3", "../../../../../stubs/web/server.py " + site.Split(':')[2].Trim('/')) { UseShellExecute = false, RedirectStandardError = true });
			try {
				// A condition that is never true just pumps messages for one second while the
				// server starts.
				Desktop.WaitFor(() => false, 1000);
				Dialog<AddEngineForm>(() => Click("engine_button_new"), add => {
					Set(add, "textBox_name", "Local", "textBox_url", site, "textBox_searchUrl", site + "?q=%s", "textBox_suggestUrl", site + "s?q=%s", "textBox_display", "検索");
					// Encoding index 2 is later expected to read EUC-JP. The icon is fetched from
					// the running server before OK.
					C<ComboBox>("comboBox_encoding", add).SelectedIndex = 2;
					Press(C<Control>("textBox_shortcut", add), 0x104C);
					Click("button_icon_get", add);
					Click("button_ok", add);
				});
			} finally { web.Kill(); }
			// No message box may have appeared during the add, including the icon download.
			Assert.Empty(messages);
			IconListBox list = C<IconListBox>("engine_iconListBox");
			// Row 1 is Dict, renamed Dictionary; row 0, Wiki, is deleted after that.
			list.SelectedIndex = 1;
			Dialog<EditEngineForm>(() => Click("engine_button_edit"), edit => { Set(edit, "textBox_name", "Dictionary"); Click("button_ok", edit); });
			list.SelectedIndex = 0;
			Click("engine_button_delete");
			// 削除した名前でもう一度追加して削除できる
			Dialog<AddEngineForm>(() => Click("engine_button_new"), add => { Set(add, "textBox_name", "Wiki", "textBox_url", site); Click("button_ok", add); });
			// The final list shows that this delete removes the re-added Wiki, whose icon file
			// must then be gone.
			Click("engine_button_delete");
			Click("button_ok");

			// OK has read EngineList.xml and engine\<Id> back
			Assert.Equal(new[] { "Dictionary", "Local" }, Program.EngineList);
			EngineInfo e = Program.EngineDic["Local"];
			// One string compares every saved field at once, ending with the shortcut number.
			Assert.Equal(site + site + "?q=%s" + site + "s?q=%sEUC-JP検索4172", e.Url + e.SearchUrl + e.SuggestUrl + e.Encoding + e.Display + e.Shortcut);
			// The downloaded icon is read back, and its center pixel is compared with a fixed
			// color.
			Assert.Equal(Color.FromArgb(0x20, 0x70, 0xD0).ToArgb(), ((Bitmap)e.IconImage).GetPixel(8, 8).ToArgb());
			Assert.False(File.Exists(Program.EngineIconDir + "\\Wiki"));
			Launcher();
			// Right Control with L in the open launcher must select the Local engine, whose
			// shortcut was set in the add dialog.
			Desktop.Keys("down RControl", "press L", "up RControl");
			Assert.True(Desktop.WaitFor(() => Program.GetEngineInfo(Program.MainForm.SelectedEngineIndex) == e));
			Program.MainForm.DoVisibleChange(false);
		}

		[Fact]
		public void MacroList()
		{
			Tab("Macro");
			ListBox list = C<ListBox>("macro_iconListBox");
			list.SelectedIndex = list.FindStringExact("TextSurround");
			Macro.IMacro m = Program.MacroDic["Cyvino.Passer.Macro.Text.Surround"].Macro;
			// The detail boxes for TextSurround must show the Surround macro's Id, summary and
			// description, with carriage returns dropped from the box text.
			Assert.Equal(m.Id() + m.Summary() + m.Description(), (C<Control>("macro_textBox_id").Text + C<Control>("macro_textBox_summary").Text + C<Control>("macro_textBox_description").Text).Replace("\r", ""));
		}

		[Fact]
		public void Mistakes()
		{
			Tab("Command");
			Dialog<AddCommandForm>(() => Click("command_button_new"), add => {
				// Each pair is a command name and the label text expected for it; both names must
				// disable OK.
				foreach (string[] n in new[] { new[] { "my tool", "※スペースは使用できません" }, new[] { "!tool", "※入力された記号は使用できません" } }) {
					Set(add, "textBox_target", Tool, "textBox_command", n[0]);
					Assert.Equal(n[1], C<Control>("label_duplicate", add).Text);
					Assert.True(C<Control>("label_duplicate", add).Visible && !C<Control>("button_ok", add).Enabled);
				}
				Click("button_cancel", add);
			});
			Tab("Engine");
			Dialog<AddEngineForm>(() => Click("engine_button_new"), add => {
				// An ftp URL is refused both by the icon fetch and by OK, giving two identical
				// messages. A free port with no server then makes the download fail and leaves no
				// icon.
				Set(add, "textBox_name", "Bad", "textBox_url", "ftp://127.0.0.1/");
				Click("button_icon_get", add);
				Click("button_ok", add);
				Set(add, "textBox_url", TestData.FreeSite());
				Click("button_icon_get", add);
				Assert.Null(C<Button>("button_icon", add).Image);
				Click("button_cancel", add);
			});
			Tab("Sentence");
			// 並べ替えの一覧にファイルを落としても何も起こらない
			Drop(C<IconListBox>("sentence_iconListBox"), new DataObject(DataFormats.FileDrop, new[] { Tool }), 0);
			// Neither drop may raise a message box, as the check on messages below shows.
			Drop(C<IconListBox>("engine_iconListBox"), new DataObject(DataFormats.FileDrop, new[] { Tool }), 0);
			Dialog<AddSentenceForm>(() => Click("sentence_button_new"), add => {
				// 名前が無ければ OK は押せず、本文が無ければ警告する
				Assert.False(C<Control>("button_ok", add).Enabled);
				// OK with a name but no text raises the fourth message, and Cancel then ends the
				// dialog.
				Set(add, "textBox_name", "空");
				Click("button_ok", add);
				Click("button_cancel", add);
			});
			// The closed message boxes must match in text and order.
			Assert.Equal(new[] { "URLを正しく入力してください", "URLを正しく入力してください", "ダウンロードエラー", "テキストを入力してください" }, messages);
			Click("button_ok");

			Assert.True(Program.ReadCommandList() && Program.ReadEngineList());
			// Only the constructor's data remains, so nothing from the cancelled or failed dialogs
			// was saved.
			Assert.Equal("editor,calc,Wiki,Dict", string.Join(",", Program.CommandList.Concat(Program.EngineList)));
		}
	}
}
