using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Cyvino.Components;
using Cyvino.Components.IME;
using Cyvino.Utils;
using Xunit;

namespace Cyvino.Passer.Tests
{
	public class ComponentsTests
	{
		private const int WM_KEYDOWN = 0x0100;

		/// <summary>HotKeyTextBox that takes a message as the keyboard hook posts it</summary>
		private class ForwardedBox : HotKeyTextBox
		{
			public void Forward(int vk)
			{
				Message m = Message.Create(IntPtr.Zero, (int)Win32.WMessages.WM_USER_KEYDOWN, (IntPtr)WM_KEYDOWN, (IntPtr)vk);
				this.WndProc(ref m);
			}
		}

		[Fact]
		public void RomajiSearchSelectsTypedReadingAndKeepsSelectionOnMiss()
		{
			ImeLanguage ime = new ImeLanguage();
			IconListBox list = new IconListBox();
			list.SearchItemMode = true;
			// as Program.ReadSentenceList builds them (Regex from the reading)
			foreach (string[] s in new[] { new[] { "東京", "とうきょう" }, new[] { "大阪", "おおさか" } })
			{
				list.Items.Add(new IconListBoxItem { Name = s[0], Text = s[0], Regex = ime.GetRomaji(s[1]), Data = s[1] });
			}
			list.SelectedIndex = 0;

			list.SearchItem('o');
			list.SearchItem('o');
			Assert.Equal(1, list.SelectedIndex);
			Assert.Equal("大阪", list.Text);

			list.SearchItem('x');
			Assert.Equal(1, list.SelectedIndex);
			// the miss starts a new search
			list.SearchItem('T');
			Assert.Equal("東京", list.Text);
		}

		[Fact]
		public void RomajiFollowsKeyboardSpelling()
		{
			ImeLanguage ime = new ImeLanguage();
			Assert.Equal("toukyou", ime.GetRomaji("とうきょう"));
			Assert.Equal("gakkou", ime.GetRomaji("ガッコウ"));
			Assert.Equal("kyasshu", ime.GetRomaji("キャッシュ"));
			Assert.Equal("shachou no jimusho", ime.GetRomaji("しゃちょう の じむしょ"));
			Assert.Equal("chizu tsukue fune", ime.GetRomaji("ちず つくえ ふね"));
			Assert.Equal("kohi", ime.GetRomaji("コーヒー"));
			Assert.Equal("abc1-x", ime.GetRomaji("ＡＢＣ１-X"));
		}

		[Fact]
		public void HotKeyCodesNameTheirModifiers()
		{
			Assert.Equal("Ctrl + Shift + V", HotKeyTextBox.GetKeyText(0x2256));
			Assert.Equal("RCtrl + Z", HotKeyTextBox.GetKeyText(0x105A));
			Assert.Equal("Win", HotKeyTextBox.GetKeyText(0xC05B));

			Assert.Equal(0x2000, HotKeyTextBox.GetControlKeycode(0xA2));
			Assert.Equal(0x0400, HotKeyTextBox.GetControlKeycode(0xA5));
			Assert.Equal(0x0100, HotKeyTextBox.GetControlKeycode(0xA1));
			Assert.Equal(0xC000, HotKeyTextBox.GetControlKeycode(0x5C));
			Assert.Equal(0, HotKeyTextBox.GetControlKeycode(0x56));

			// ${Name+} tokens must be Keycode names
			Assert.Equal("RControl", HotKeyTextBox.GetControlKeyText(0xA3));
			Assert.Equal("LWin", HotKeyTextBox.GetControlKeyText(0x5B));
			for (int vk = 0; vk < 256; vk++)
			{
				if (HotKeyTextBox.IsControlKey(vk))
				{
					Assert.True(Enum.IsDefined(typeof(Keycode), HotKeyTextBox.GetControlKeyText(vk)));
				}
			}
		}

		[Fact]
		public void HotKeyBoxTakesForwardedKeys()
		{
			ForwardedBox box = new ForwardedBox();
			box.DefaultText = "なし";
			box.AcceptKeys = new List<int> { 0x5A, 0x2E };
			box.Forward(0x5A);
			Assert.Equal(0x5A, box.HotKeycode);
			Assert.Equal("Z", box.Text);

			box.Forward(0x7C);	// F13 is not accepted
			Assert.Equal(0x5A, box.HotKeycode);

			KeyboardHook.KeyState[0xA3] = 1;
			try
			{
				box.Forward(KeyboardHook.GetKeycode(0x5A));
			}
			finally
			{
				KeyboardHook.KeyState[0xA3] = 0;
			}
			Assert.Equal(0x105A, box.HotKeycode);
			Assert.Equal("RCtrl + Z", box.Text);

			box.Forward(0x2E);	// Delete alone clears
			Assert.Equal(0, box.HotKeycode);
			Assert.Equal("なし", box.Text);
		}

		[Fact]
		public void SplitKeepsQuotedSeparators()
		{
			Assert.Equal(new[] { "<", ">" }, Util.Split("\"<\" \">\"", ' ', '"'));
			Assert.Equal(new[] { "a", "b c", "d" }, Util.Split(" a  \"b c\" d ", ' ', '"'));
		}

		[Fact]
		public void WindowIsPlacedByItsAnchorInsideWorkingArea()
		{
			Rectangle area = Screen.FromPoint(new Point(100, 100)).WorkingArea;
			Size size = new Size(200, 100);
			int l = area.Left, t = area.Top;
			// Center: X, Y, then right and bottom coordinates (the caret); below, flipped above at the bottom
			Assert.Equal(new Point(l + 200, t + 56),
				Util.CalcWindowLocate(new Rectangle(l + 100, t + 40, l + 500, t + 56), size, Util.Locate.Center));
			Assert.Equal(new Point(l + 100, area.Bottom - 130),
				Util.CalcWindowLocate(new Rectangle(l + 50, area.Bottom - 30, l + 350, area.Bottom - 14), size, Util.Locate.Center));
			// None: beside a form's bounds at the selected row, flipped to the left at the right edge
			Assert.Equal(new Point(l + 350, t + 40),
				Util.CalcWindowLocate(new Rectangle(l + 50, t + 40, 300, 200), size, Util.Locate.None));
			Assert.Equal(new Point(area.Right - 400, t + 40),
				Util.CalcWindowLocate(new Rectangle(area.Right - 200, t + 40, 200, 200), size, Util.Locate.None));
		}

		[Fact]
		public void CutTextWrapsByColumnsAndEllipsizes()
		{
			string nl = Environment.NewLine;
			Assert.Equal("あいうえ" + nl + "おかきく...", Util.CutText("あいうえおかきくけこ", 8, 2));
			Assert.Equal("ab" + nl + "c" + nl + "de...", Util.CutText("abc\r\ndef", 2, 3));
			Assert.Equal("short" + nl + "text", Util.CutText("short\ntext\n", 80, 20));
			Assert.Equal("a b...", Util.TrimCutText(" a\r\nb\tc ", 3));
		}
	}
}
