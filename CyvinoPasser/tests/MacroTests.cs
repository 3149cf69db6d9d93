/*
 * Tests the built-in macros through sentence hotkeys. The constructor builds one group with a Type
 * 2 sentence for each row of macros, giving each a macro Id, an argument string and a shortcut.
 * Run puts text in Desktop.Editor, presses the key with RControl and returns the editor text.
 * Popup macros are checked through Program.PopupForm instead. The translate test runs first with
 * no service listening, then with a local python3 server.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Cyvino.Passer.Tests
{
	/// <summary>
	/// 文章のホットキーからマクロを実行する (入力は代替エディタの文字列)
	/// </summary>
	public class MacroTests
	{
		/// <summary>
		/// Each row holds the macro name, its argument as XML-escaped text, and the shortcut value;
		/// Text.Surround, Text.DateTime and Google.Popup.Translate each appear with different
		/// arguments.
		/// </summary>
		private static readonly string[][] macros = {
			new[] { "Text.ToUpper", "", "4145" }, new[] { "Text.ToLower", "", "4146" },
			new[] { "Text.ToZenkaku", "", "4147" }, new[] { "Text.ToHankaku", "", "4148" },
			new[] { "Text.Surround", "\"&lt;\" \"&gt;\"", "4149" }, new[] { "Text.Surround", "#", "4150" }, new[] { "Text.Surround", "", "4179" },
			new[] { "Text.ToSpace", "2", "4151" }, new[] { "Text.ToTab", "", "4152" },
			new[] { "Text.DateTime", "", "4153" }, new[] { "Text.DateTime", "ggyy年M月", "4144" },
			new[] { "Popup.Yomigana", "", "4185" }, new[] { "Google.Popup.Translate", "en ja", "4180" },
			new[] { "Google.Popup.Translate", "", "4181" } };

		public MacroTests()
		{
			string group = "<Group id=\"2\" name=\"マクロ\">";
			foreach (string[] m in macros)
			{
				// The row strings are pasted into the XML unescaped, so arguments must already be
				// escaped, as "&lt;" is for '<'.
				group += "<Sentence><Name>" + m[0] + "</Name><Id>Cyvino.Passer.Macro." + m[0] + "</Id><Type>2</Type><Shortcut>"
					+ m[2] + "</Shortcut><Value>" + m[1] + "</Value></Sentence>";
			}
			Desktop.Start(group + "</Group>");
		}

		/// <summary>
		/// エディタに文字列を置いてマクロのホットキーを押し、エディタが変わるかポップアップが出るまで待つ
		/// </summary>
		private static string Run(string key, string text)
		{
			Desktop.Editor = text;
			Desktop.Keys("down RControl", "press " + key, "up RControl");
			// The wait result is ignored. Text a macro leaves unchanged simply returns after the
			// full 4000 ms.
			Desktop.WaitFor(() => (Desktop.Editor != text && Program.Status == ProgramStatus.Waiting)
				|| Program.Status == ProgramStatus.PopupFormOpen, 4000);
			return Desktop.Editor;
		}

		[Fact]
		public void TextMacrosCutConvertAndPasteTheSelection()
		{
			// ToUpper changes ASCII and full-width letters but leaves half-width kana alone;
			// ToLower does the same in the other direction.
			Assert.Equal("ABCＸＹＺｱｲｳ", Run("D1", "abcＸＹＺｱｲｳ"));
			Assert.Equal("abcｘｙｚｱｲｳ", Run("D2", "abcＸＹＺｱｲｳ"));
			// ToZenkaku widens both ASCII and half-width kana (ｱｲｳ becomes アイウ). ToHankaku narrows
			// full-width letters but keeps half-width kana as they are.
			Assert.Equal("ａｂｃＸＹＺアイウ", Run("D3", "abcＸＹＺｱｲｳ"));
			Assert.Equal("abcXYZｱｲｳ", Run("D4", "abcＸＹＺｱｲｳ"));
			// With two arguments, each line gets the prefix and suffix. With the single argument
			// "#", line a gains the prefix while #b loses it.
			Assert.Equal("<a>\n<b>", Run("D5", "a\nb"));
			Assert.Equal("#a\nb", Run("D6", "a\n#b"));
			// 引数が無い場合は文字列をそのまま戻す
			Assert.Equal("a\nb", Run("S", "a\nb"));
			// With a tab width of 2, leading whitespace becomes spaces: tab gives 2 spaces, and
			// space, tab, space gives 3. The inner tab before c is kept.
			Assert.Equal("  a\n   b\tc", Run("D7", "\ta\n \t b\tc"));
			// With no argument, each run of four leading spaces becomes one tab, so 8 spaces give
			// two tabs.
			Assert.Equal("\ta\n\t\tb", Run("D8", "    a\n        b"));
		}

		[Fact]
		public void DateTimePastesTheDateInTheGivenFormat()
		{
			DateTime now = DateTime.Now;
			Assert.StartsWith(now.ToString("yyyy/MM/dd"), Run("D9", ""));
			// The era format gives Reiwa and a two-digit era year (calendar year minus 2018), with
			// the month not padded.
			Assert.Equal("令和" + (now.Year - 2018).ToString("00") + "年" + now.Month + "月", Run("D0", ""));
		}

		[Fact]
		public void YomiganaShowsTheReadingAndAKeyClosesThePopup()
		{
			Run("Y", "漢字");
			Assert.True(Desktop.WaitFor(() => Program.PopupForm.Text == "かんじ"), Program.PopupForm.Text);
			Desktop.Keys("press A");
			Assert.True(Desktop.WaitFor(() => Program.Status == ProgramStatus.Waiting && !Program.PopupForm.Visible));
			// A selection of 101 characters gets the error text instead of a reading, so 100 is
			// the limit.
			Run("Y", new string('あ', 101));
			Assert.True(Desktop.WaitFor(() => Program.PopupForm.Text == "100文字以内で選択してください"), Program.PopupForm.Text);
			Desktop.Keys("press A");
			Assert.True(Desktop.WaitFor(() => Program.Status == ProgramStatus.Waiting));
			// 選択が無い場合はポップアップを出さずに待受けに戻る
			Program.PopupForm = null;
			Run("Y", "");
			Assert.Null(Program.PopupForm);
			Assert.Equal(ProgramStatus.Waiting, Program.Status);
		}

		[Fact]
		public void TranslateShowsTheServiceAnswerOrItsError()
		{
			string site = TestData.FreeSite();
			// The URL points at a port with no server yet, so the first run must end in a
			// non-empty error text.
			Settings.Set("Passer.Macro.Translate.Url", site + "translate");
			Run("T", "good night");
			Assert.True(Desktop.WaitFor(() => !Program.PopupForm.Loading));
			string error = Program.PopupForm.Text;
			Assert.NotEqual("", error);
			Desktop.Keys("press A");
			Assert.True(Desktop.WaitFor(() => Program.Status == ProgramStatus.Waiting));

			string server = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "stubs", "web", "server.py");
			using (Process web = Process.Start(new ProcessStartInfo("python3", "\"" + server + "\" " + site.Split(':')[2].Trim('/')) { UseShellExecute = false, RedirectStandardError = true }))
			{
				web.ErrorDataReceived += delegate { };
				web.BeginErrorReadLine();
				// The condition is always false, so this is a fixed 1000 ms wait for the server to
				// start.
				Desktop.WaitFor(() => false, 1000);
				try
				{
					Run("T", "good night");
					Assert.True(Desktop.WaitFor(() => !Program.PopupForm.Loading));
					Assert.Equal("良い 夜", Program.PopupForm.Text);
					// 引数が無い場合は英日翻訳
					Desktop.Keys("press A");
					Assert.True(Desktop.WaitFor(() => Program.Status == ProgramStatus.Waiting));
					using (TestData.CloseMessageBoxes(new List<string>()))
					{
						Run("U", "good night");
						Assert.True(Desktop.WaitFor(() => !Program.PopupForm.Loading));
					}
					Assert.Equal("良い 夜", Program.PopupForm.Text);
				}
				finally
				{
					web.Kill();
				}
			}
			// Closes the last translation popup so later tests start from Waiting.
			Desktop.Keys("press A");
		}
	}
}
