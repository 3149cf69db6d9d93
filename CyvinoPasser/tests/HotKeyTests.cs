/*
 * Tests the global hotkeys end to end: keys are pressed on the Desktop keyboard, and results are
 * read from Desktop.Editor and Program state. Each test starts from the same single group, which
 * has a plain text sentence, a script sentence and a macro sentence whose Id names no macro. The
 * tests cover copy history and paste, sentence hotkeys, key recording and replay, and hotkeys that
 * have nothing to do.
 */
using System.Collections.Generic;
using Xunit;

namespace Cyvino.Passer.Tests
{
	/// <summary>
	/// グローバルホットキー: 代替キーボードで押し、代替エディタで結果を見る
	/// </summary>
	public class HotKeyTests
	{
		public HotKeyTests()
		{
			// The script value checks two things: ${Enter} is typed as a newline, and $$ escapes
			// the dollar sign, so abc${Enter}日本語ｱ$${Tab} comes out as "abc\n日本語ｱ${Tab}".
			Desktop.Start("<Group id=\"1\" name=\"1\">"
				+ "<Sentence><Name>text</Name><Type>0</Type><Shortcut>4170</Shortcut><Value>日本語のテキスト</Value></Sentence>"
				+ "<Sentence><Name>script</Name><Type>1</Type><Shortcut>4171</Shortcut><Value>abc${Enter}日本語ｱ$${Tab}</Value></Sentence>"
				+ "<Sentence><Name>macro</Name><Id>No.Such.Macro</Id><Type>2</Type><Shortcut>4173</Shortcut><Value /></Sentence>"
				+ "</Group>");
		}

		private static void HotKey(string key)
		{
			// RControl is held around the key, and the key is pressed while it is down.
			Desktop.Keys("down RControl", "press " + key, "up RControl");
		}

		[Fact]
		public void CopyAddsToHistoryAndClipPastePastesIt()
		{
			// This types "hi", then presses C and X with LControl held. The wait needs both a
			// history entry and an empty editor, which shows the cut has happened.
			Desktop.Keys("press H", "press I", "down LControl", "press C", "press X", "up LControl");
			Assert.True(Desktop.WaitFor(() => Program.SentenceGroupList[0].Count > 0 && Desktop.Editor == ""));
			Assert.Equal("hi", Program.SentenceGroupList[0][0].Value);
			HotKey("V");
			Assert.True(Desktop.WaitFor(() => Desktop.Editor == "hi"), Desktop.Editor);
		}

		[Fact]
		public void SentenceHotKeysPasteTextAndTypeScripts()
		{
			HotKey("J");
			Assert.True(Desktop.WaitFor(() => Desktop.Editor == "日本語のテキスト"), Desktop.Editor);
			// The test waits for Waiting before clearing the editor, so the first paste cannot
			// land after the reset.
			Assert.True(Desktop.WaitFor(() => Program.Status == ProgramStatus.Waiting));
			Desktop.Editor = "";
			HotKey("K");
			Assert.True(Desktop.WaitFor(() => Desktop.Editor == "abc\n日本語ｱ${Tab}"), Desktop.Editor);
		}

		[Fact]
		public void RecordedKeysBecomeAScriptThatKeyPlayTypes()
		{
			// 記録開始のホットキーの RControl は記録が始まってから離す
			Desktop.Keys("down RControl", "press R");
			// Recording must have started before RControl is released; otherwise its key-up would
			// be recorded.
			Assert.True(Desktop.WaitFor(() => Program.Status == ProgramStatus.KeyRecoding));
			// 修飾キー二つとキーの組合せは両方の修飾キーを残す
			Desktop.Keys("up RControl", "press A", "down LShift", "press B", "up LShift", "press Enter", "down LShift", "down LControl", "press Q", "up LControl", "up LShift");
			HotKey("R");
			Assert.True(Desktop.WaitFor(() => Program.KeyRecordString != null && Program.Status == ProgramStatus.Waiting));
			// Plain keys become characters ("a", and "B" for Shift+B), and Enter becomes ${Enter}.
			// A two-modifier combination is written as explicit down and up tokens.
			Assert.Equal("aB${Enter}${LShift+}${LControl+}${Q}${LControl-}${LShift-}", Program.KeyRecordString);
			Desktop.Editor = "";
			HotKey("P");
			// 再生の終わり (LShift を離す) まで待つ
			Assert.True(Desktop.WaitFor(() => Desktop.Editor == "aB\n" && Program.Status == ProgramStatus.Waiting), Desktop.Editor);
		}

		[Fact]
		public void KeysWithoutWorkPassThroughAndMistakesSendNothing()
		{
			// With the history empty, the paste hotkey has nothing to paste, so the editor ends
			// with only the "Q" typed afterwards.
			Program.SentenceGroupList[0].Clear();
			HotKey("V");
			Desktop.Keys("down LShift", "press Q", "up LShift");
			Assert.True(Desktop.WaitFor(() => Desktop.Editor == "Q"), Desktop.Editor);

			List<string> messages = new List<string>();
			using (TestData.CloseMessageBoxes(messages))
			{
				// The missing macro must raise a message box, which is collected and closed inside
				// the using block.
				HotKey("M");
				Assert.True(Desktop.WaitFor(() => messages.Count > 0));
			}
			Assert.Equal(new[] { "マクロが見つかりません\nID:No.Such.Macro" }, messages);
			Assert.Equal(ProgramStatus.Waiting, Program.Status);
		}
	}
}
