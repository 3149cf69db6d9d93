/*
 * A read-only text box that records a hotkey as one int: bits 0-7 hold the virtual key and bits
 * 8-15 hold left/right modifier flags. Keys arrive as a custom WM_USER_KEYDOWN message whose
 * LParam already carries modifier bits; WndProc splits it, InputKey filters it, and the HotKeycode
 * setter stores it and renders it through GetKeyText. The static helpers turn a virtual key into
 * its modifier bit or display name for code that builds such values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Cyvino.Utils;

namespace Cyvino.Components
{
	/// <summary>
	/// ホットキー入力テキストボックス
	/// 押したキーの組み合わせをホットキーコード (下位 8 ビット = 仮想キーコード、上位 = 修飾キー) にして表示する
	/// </summary>
	public class HotKeyTextBox : TextBox
	{
		#region 定数
		// 修飾キーのビット
		private const int LCONTROL = 0x2000;
		private const int RCONTROL = 0x1000;
		private const int LALT = 0x0800;
		private const int RALT = 0x0400;
		private const int LSHIFT = 0x0200;
		private const int RSHIFT = 0x0100;
		/// <summary>
		/// Both Win keys map to both top bits, so GetKeyText prints a single "Win" whichever side
		/// was pressed.
		/// </summary>
		private const int WIN = 0xC000;
		#endregion

		#region フィールド
		private int hotKeycode = 0;
		private string defaultText = "";
		#endregion

		#region プロパティ
		/// <summary>
		/// 受け付ける仮想キーコードの一覧
		/// </summary>
		public List<int> AcceptKeys { get; set; }

		/// <summary>
		/// ホットキーが無い (0) ときに表示する文字列
		/// </summary>
		public string DefaultText
		{
			get { return this.defaultText; }
			set
			{
				this.defaultText = value;
				// The shown text is replaced even while a hotkey is set, so DefaultText has to be
				// assigned before HotKeycode.
				this.Text = this.defaultText;
			}
		}

		/// <summary>
		/// ホットキーコード (0 = なし)。設定すると表示も変わる
		/// </summary>
		public int HotKeycode
		{
			get { return this.hotKeycode; }
			set
			{
				this.hotKeycode = value;
				this.Text = (value == 0) ? this.defaultText : GetKeyText(value);
			}
		}
		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public HotKeyTextBox()
		{
			// ReadOnly stops typed characters, disabling shortcuts stops Ctrl+C/V editing, and the
			// Window color keeps it from looking greyed like other read-only boxes.
			this.ReadOnly = true;
			this.ShortcutsEnabled = false;
			this.BackColor = SystemColors.Window;
		}

		#region キー入力
		/// <summary>
		/// キーボードフックから転送されたキー (WParam = WM_KEYDOWN/WM_SYSKEYDOWN, LParam = 押下中の修飾キーを加えたコード)。
		/// フォーカス中のキーはすべてフックが握りつぶして転送する
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == (int)Win32.WMessages.WM_USER_KEYDOWN)
			{
				// E.g. LParam 0x2256 gives vk 0x56 and modifier bits 0x2200 (left Ctrl and left
				// Shift); bits above 16 are dropped.
				int code = (int)m.LParam.ToInt64() & 0xFFFF;
				this.InputKey(code & 0xFF, code & 0xFF00);
				// Returning here keeps the message away from the base TextBox.
				return;
			}
			base.WndProc(ref m);
		}

		/// <summary>
		/// 押されたキーからホットキーコードを設定する
		/// </summary>
		/// <param name="vk">仮想キーコード</param>
		/// <param name="controlCode">修飾キーのビット</param>
		private void InputKey(int vk, int controlCode)
		{
			// BackSpace、Delete 単独で消去
			if (controlCode == 0 && (vk == (int)Keycode.BackSpace || vk == (int)Keycode.Delete))
			{
				this.HotKeycode = 0;
				return;
			}
			// AcceptKeys is dereferenced, so it must be set before keys arrive; unlisted keys
			// leave the stored code unchanged.
			if (!this.AcceptKeys.Contains(vk))
			{
				return;
			}
			// With modifiers, BackSpace or Delete reach this point and are stored like any listed
			// key.
			this.HotKeycode = controlCode | vk;
		}
		#endregion

		#region キーコード変換
		/// <summary>
		/// ホットキーコードの表示文字列 (例: 0x2256 = "Ctrl + Shift + V"、右側の修飾キーは RCtrl、RAlt、RShift)
		/// </summary>
		/// <param name="code">ホットキーコード</param>
		/// <returns>表示文字列 (0 の場合は空)</returns>
		public static string GetKeyText(int code)
		{
			List<string> list = new List<string>();
			// Each bit is tested on its own, so left and right Ctrl together give "Ctrl + RCtrl".
			if ((code & LCONTROL) != 0) list.Add("Ctrl");
			if ((code & RCONTROL) != 0) list.Add("RCtrl");
			if ((code & LALT) != 0) list.Add("Alt");
			if ((code & RALT) != 0) list.Add("RAlt");
			if ((code & LSHIFT) != 0) list.Add("Shift");
			if ((code & RSHIFT) != 0) list.Add("RShift");
			if ((code & WIN) != 0) list.Add("Win");
			int vk = code & 0xFF;
			if (vk != 0)
			{
				// 修飾キー単独の場合は重ねて表示しない
				string name = GetKeyName(vk);
				// E.g. left Ctrl pressed alone with the LCONTROL bit set already lists "Ctrl", so
				// it isn't added twice.
				if (!list.Contains(name))
				{
					list.Add(name);
				}
			}
			// Code 0 sets no bit and no key, so the result is the empty string.
			return string.Join(" + ", list.ToArray());
		}

		/// <summary>
		/// 仮想キーコードの表示名
		/// </summary>
		private static string GetKeyName(int vk)
		{
			switch (vk)
			{
				// Side-less Shift, Ctrl and Alt share the left keys' names.
				case (int)Keycode.Shift: case (int)Keycode.LShift: return "Shift";
				case (int)Keycode.RShift: return "RShift";
				case (int)Keycode.Control: case (int)Keycode.LControl: return "Ctrl";
				case (int)Keycode.RControl: return "RCtrl";
				case (int)Keycode.Alt: case (int)Keycode.LAlt: return "Alt";
				case (int)Keycode.RAlt: return "RAlt";
				case (int)Keycode.LWin: case (int)Keycode.RWin: return "Win";
			}
			if (vk >= (int)Keycode.D0 && vk <= (int)Keycode.D9)
			{
				// Digit keys show as the character with that code rather than the enum member
				// name.
				return ((char)vk).ToString();
			}
			if (Enum.IsDefined(typeof(Keycode), vk))
			{
				return ((Keycode)vk).ToString();
			}
			// Unnamed keys fall back to two hex digits, e.g. 200 gives "0xC8".
			return "0x" + vk.ToString("X2");
		}

		/// <summary>
		/// 修飾キー (Shift、Ctrl、Alt、Win の左右と区別なし) かどうか
		/// </summary>
		public static bool IsControlKey(int vk)
		{
			// Standard Windows codes: 0x10-0x12 side-less Shift/Ctrl/Alt, 0x5B/0x5C the Win keys,
			// 0xA0-0xA5 left/right Shift, Ctrl and Alt.
			return (vk >= 0x10 && vk <= 0x12) || vk == 0x5B || vk == 0x5C || (vk >= 0xA0 && vk <= 0xA5);
		}

		/// <summary>
		/// 修飾キーのビット (修飾キーでない場合、左右の区別が無い場合は 0)
		/// </summary>
		public static int GetControlKeycode(int vk)
		{
			switch (vk)
			{
				case (int)Keycode.LControl: return LCONTROL;
				case (int)Keycode.RControl: return RCONTROL;
				case (int)Keycode.LAlt: return LALT;
				case (int)Keycode.RAlt: return RALT;
				case (int)Keycode.LShift: return LSHIFT;
				case (int)Keycode.RShift: return RSHIFT;
				case (int)Keycode.LWin: case (int)Keycode.RWin: return WIN;
				// Side-less Shift, Ctrl and Alt and all other keys give 0, adding no modifier bit.
				default: return 0;
			}
		}

		/// <summary>
		/// 修飾キーのキースクリプト名 (Keycode の名前: LControl、RAlt、LWin 等。修飾キーでない場合は空)
		/// </summary>
		public static string GetControlKeyText(int vk)
		{
			return IsControlKey(vk) ? ((Keycode)vk).ToString() : "";
		}
		#endregion
	}
}
