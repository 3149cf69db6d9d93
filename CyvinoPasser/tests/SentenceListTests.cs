/*
 * Tests the sentence list opened by hotkeys, using only Desktop key presses. The constructor loads
 * one place-name group and one empty group. That group has two sentences sharing a shortcut, one
 * script and one empty sentence. Setting SentenceSelectedGroup to 1 makes the Clip hotkey open on
 * 地名. The tests cover moving, group switching, romaji search, sending, copying, closing, saving
 * the size, the shared-shortcut list and the romaji rules.
 */
using System.Windows.Forms;
using Cyvino.Components;
using Xunit;

namespace Cyvino.Passer.Tests
{
	/// <summary>
	/// 文章リスト (Clip ホットキーで開く SentenceForm) を代替キーボードで操作する
	/// </summary>
	public class SentenceListTests
	{
		public SentenceListTests()
		{
			Desktop.Start("<Group id=\"1\" name=\"地名\">"
				+ "<Sentence><Name>東京</Name><Type>0</Type><Shortcut>4177</Shortcut><Value>東京都</Value></Sentence>"
				+ "<Sentence><Name>大阪</Name><Type>0</Type><Shortcut>4177</Shortcut><Value>大阪府</Value></Sentence>"
				+ "<Sentence><Name>京都</Name><Type>1</Type><Shortcut>0</Shortcut><Value>kyo${Enter}</Value></Sentence>"
				+ "<Sentence><Name>空欄</Name><Type>0</Type><Shortcut>0</Shortcut><Value /></Sentence>"
				+ "</Group><Group id=\"2\" name=\"空\" />");
			Program.SentenceSelectedGroup = 1;
		}

		private static IconListBox List
		{
			// Controls.Find searches child controls recursively and returns every match by name;
			// the first match is used.
			get { return (IconListBox)Program.SentenceForm.Controls.Find("iconListBox", true)[0]; }
		}

		private static string Title
		{
			get { return Program.SentenceForm.Controls.Find("label_groupName", true)[0].Text; }
		}

		private static void Open(string key)
		{
			Desktop.Keys("down RControl", "press " + key, "up RControl");
			// Each call waits until the form reports open before sending list keys.
			Assert.True(Desktop.WaitFor(() => Program.Status == ProgramStatus.SentenceFormOpen));
		}

		[Fact]
		public void ClipHotKeyOpensTheGroupAndKeysMoveSearchAndSend()
		{
			Open("C");
			Assert.True(Program.SentenceForm.Visible);
			Assert.Equal("地名", Title);
			Desktop.Keys("press Down");
			// Down moves to index 1, and the tooltip shows that sentence's value.
			Assert.True(Desktop.WaitFor(() => List.SelectedIndex == 1 && Program.ToolTipForm != null && Program.ToolTipForm.Text == "大阪府"));
			Desktop.Keys("press Right");
			Assert.True(Desktop.WaitFor(() => Title == "空"));
			// Left returns to 地名, and typing "ky" selects 京都 at index 2 by its romaji.
			Desktop.Keys("press Left", "press K", "press Y");
			Assert.True(Desktop.WaitFor(() => Title == "地名" && List.SelectedIndex == 2));
			// 何にも合わない読みでは選択は動かない
			Desktop.Keys("press Q");
			Desktop.WaitFor(() => false, 300);
			Assert.Equal(2, List.SelectedIndex);
			Desktop.Keys("press Enter");
			// Enter types the script, so kyo${Enter} becomes "kyo\n" and the list closes.
			Assert.True(Desktop.WaitFor(() => Desktop.Editor == "kyo\n" && Program.Status == ProgramStatus.Waiting), Desktop.Editor);
		}

		[Fact]
		public void CtrlCCopiesAndEscClosesKeepingTheSize()
		{
			Open("C");
			// Ctrl はリストが閉じるまで押したまま
			Desktop.Keys("press Down", "down LControl", "press C");
			Assert.True(Desktop.WaitFor(() => Program.Status == ProgramStatus.Waiting));
			Desktop.Keys("up LControl");
			Assert.Equal("大阪府", Clipboard.GetText());
			// 空の文章はコピーせずに閉じる
			Open("C");
			// A third Down reaches 空欄, whose value is empty, so the clipboard keeps "大阪府".
			Desktop.Keys("press Down", "press Down", "press Down", "down LControl", "press C");
			Assert.True(Desktop.WaitFor(() => Program.Status == ProgramStatus.Waiting && !Program.SentenceForm.Visible));
			Desktop.Keys("up LControl");
			Assert.Equal("大阪府", Clipboard.GetText());
			Open("C");
			Program.SentenceForm.Size = new System.Drawing.Size(260, 200);
			Desktop.Keys("press Escape");
			Assert.True(Desktop.WaitFor(() => Program.Status == ProgramStatus.Waiting));
			// The width set before Escape is saved to settings, and Escape sends nothing to the
			// editor.
			Assert.Equal(260, Settings.GetInt("Passer.Form.Sentence.Width"));
			Assert.Equal("", Desktop.Editor);
		}

		[Fact]
		public void SharedShortcutListsOnlyItsSentencesAndIgnoresGroupKeys()
		{
			Open("Q");
			// A shared shortcut titles the list with its key text and lists only the two sentences
			// that carry it.
			Assert.Equal(HotKeyTextBox.GetKeyText(4177), Title);
			Assert.Equal(2, List.Items.Count);
			// Right is ignored here, Down moves to 大阪府, and Tab sends it.
			Desktop.Keys("press Right", "press Down", "press Tab");
			Assert.True(Desktop.WaitFor(() => Desktop.Editor == "大阪府"), Desktop.Editor);
		}

		[Fact]
		public void RomajiFollowsKeyboardSpelling()
		{
			// 検索に使うローマ字: ヘボン式、促音は子音を重ね、長音は打たず、全角英数は半角
			Assert.Equal("gakkou", Program.Ime.GetRomaji("ガッコウ"));
			Assert.Equal("kyasshu", Program.Ime.GetRomaji("キャッシュ"));
			Assert.Equal("shachou no jimusho", Program.Ime.GetRomaji("しゃちょう の じむしょ"));
			Assert.Equal("chizu tsukue fune", Program.Ime.GetRomaji("ちず つくえ ふね"));
			Assert.Equal("kohi", Program.Ime.GetRomaji("コーヒー"));
			Assert.Equal("abc1-x", Program.Ime.GetRomaji("ＡＢＣ１-X"));
		}
	}
}
