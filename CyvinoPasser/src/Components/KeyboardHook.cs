/*
 * Installs a low-level keyboard hook and tracks which keys are up or down. HookProc writes every
 * non-tagged key event into physicalState and KeyState. Outside a RecodingStart/RecodingStop span,
 * it then passes the message, key and a rebuilt lParam to the handler given to Start, and swallows
 * the key when the handler returns true. Injected keys whose extra info is 8 or 9 skip both state
 * tracking and the handler. GetKeycode and GetChar read KeyState to build a hotkey code or the
 * typed character.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Cyvino.Utils;

namespace Cyvino.Components
{
	/// <summary>
	/// 低レベルキーボードフック
	/// 物理キーの押下状態を保持し、キーごとに処理側へ問い合わせる
	/// </summary>
	public static class KeyboardHook
	{
		/// <summary>
		/// キー処理 (true を返すとキーを握りつぶす)
		/// </summary>
		/// <param name="message">WM_KEYDOWN, WM_KEYUP, WM_SYSKEYDOWN, WM_SYSKEYUP</param>
		/// <param name="vk">仮想キーコード</param>
		/// <param name="lParam">キーメッセージの lParam と同じ形式 (リピート数 | スキャンコード &lt;&lt; 16 | 拡張キー &lt;&lt; 24)</param>
		public delegate bool KeyEventHandler(int message, int vk, int lParam);

		/// <summary>
		/// キーの押下状態 (1 = 押下, 0 = 解放)
		/// 送信処理中に押しっぱなしのキーを離した場合は、送信処理側が 1 を書き込む
		/// </summary>
		public static int[] KeyState = new int[256];

		// 物理キーの押下状態
		private static int[] physicalState = new int[256];
		// 送信中 (RecodingStart から RecodingStop まで)
		private static volatile bool sending = false;

		private static IntPtr hHook = IntPtr.Zero;
		// GC に回収されないように保持する
		private static Win32.HookProc hookProc = new Win32.HookProc(HookProc);
		private static KeyEventHandler handler;

		/// <summary>
		/// フックを開始する
		/// </summary>
		public static bool Start(KeyEventHandler keyEventHandler)
		{
			// The handler is replaced even when a hook already exists, so calling Start again only
			// swaps the callback and never installs a second hook.
			handler = keyEventHandler;
			if (hHook == IntPtr.Zero)
			{
				hHook = Win32.SetWindowsHookEx(Win32.WH_KEYBOARD_LL, hookProc, Win32.GetModuleHandle(null), 0);
			}
			return hHook != IntPtr.Zero;
		}

		/// <summary>
		/// フックを終了する
		/// </summary>
		public static void Stop()
		{
			if (hHook != IntPtr.Zero)
			{
				Win32.UnhookWindowsHookEx(hHook);
				hHook = IntPtr.Zero;
			}
		}

		/// <summary>
		/// 送信記録開始
		/// 送信が終わるまでキーを処理側に渡さない
		/// </summary>
		public static void RecodingStart()
		{
			sending = true;
		}

		/// <summary>
		/// 送信記録終了
		/// 送信中に離されたホットキーの修飾キーは押下状態を解放に戻す
		/// </summary>
		public static void RecodingStop(int keycode)
		{
			int[] vks = { (int)Keycode.LControl, (int)Keycode.RControl, (int)Keycode.LAlt, (int)Keycode.RAlt, (int)Keycode.LShift, (int)Keycode.RShift };
			for (int i = 0; i < vks.Length; i++)
			{
				// 0x2000 LControl, 0x1000 RControl, 0x0800 LAlt, 0x0400 RAlt, 0x0200 LShift, 0x0100 RShift
				if ((keycode & (0x2000 >> i)) != 0 && physicalState[vks[i]] == 0)
				{
					// Only modifiers named in keycode that are also physically up are cleared, so
					// a modifier still held keeps its pressed state.
					KeyState[vks[i]] = 0;
				}
			}
			// Cleared last, so the handler sees no keys until the modifier states have been
			// corrected.
			sending = false;
		}

		/// <summary>
		/// 押下中の修飾キーを加えたホットキーコードを返す
		/// </summary>
		public static int GetKeycode(int vk)
		{
			// The low byte is the key and higher bits are modifiers. For example, 'A' (0x41) with
			// LControl held gives 0x2041.
			int code = vk & 0xFF;
			if (KeyState[(int)Keycode.LControl] == 1) code |= 0x2000;
			if (KeyState[(int)Keycode.RControl] == 1) code |= 0x1000;
			if (KeyState[(int)Keycode.LAlt] == 1) code |= 0x0800;
			if (KeyState[(int)Keycode.RAlt] == 1) code |= 0x0400;
			if (KeyState[(int)Keycode.LShift] == 1) code |= 0x0200;
			if (KeyState[(int)Keycode.RShift] == 1) code |= 0x0100;
			// Either Win key sets both 0xC000 bits.
			if (KeyState[(int)Keycode.LWin] == 1 || KeyState[(int)Keycode.RWin] == 1) code |= 0xC000;
			return code;
		}

		/// <summary>
		/// 現在の押下状態でキーが入力する文字を返す (文字が無い場合は 0)
		/// </summary>
		public static char GetChar(int vk, int lParam)
		{
			byte[] state = new byte[256];
			for (int i = 0; i < 256; i++)
			{
				// ToUnicode treats a key as pressed when the high bit 0x80 is set in its state
				// byte.
				state[i] = (byte)(KeyState[i] == 1 ? 0x80 : 0);
			}
			// The generic Shift, Control and Alt entries are merged from their left and right
			// keys, because only left/right states are tracked.
			state[(int)Keycode.Shift] = (byte)(state[(int)Keycode.LShift] | state[(int)Keycode.RShift]);
			state[(int)Keycode.Control] = (byte)(state[(int)Keycode.LControl] | state[(int)Keycode.RControl]);
			state[(int)Keycode.Alt] = (byte)(state[(int)Keycode.LAlt] | state[(int)Keycode.RAlt]);
			StringBuilder sb = new StringBuilder(8);
			// Bits 16–23 of lParam hold the scan code. A result other than exactly one character,
			// such as a dead key, gives '\0'.
			if (Win32.ToUnicode((uint)vk, (uint)(lParam >> 16) & 0xFF, state, sb, 8, 0) == 1)
			{
				return sb[0];
			}
			return '\0';
		}

		/// <summary>
		/// フックプロシージャ
		/// </summary>
		private static IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam)
		{
			if (nCode == Win32.HC_ACTION)
			{
				Win32.KBDLLHOOKSTRUCT kb = (Win32.KBDLLHOOKSTRUCT)Marshal.PtrToStructure(lParam, typeof(Win32.KBDLLHOOKSTRUCT));
				int extra = kb.dwExtraInfo.ToInt32();
				// Program.SendMessage が送信したキー (dwExtraInfo 8 = 押下, 9 = 解放) はそのまま通す
				if ((kb.flags & Win32.LLKHF_INJECTED) == 0 || (extra != 8 && extra != 9))
				{
					int message = wParam.ToInt32();
					int vk = (int)kb.vkCode & 0xFF;
					// Key-down and sys-key-down count as pressed; every other message counts as
					// released.
					int state = (message == (int)Win32.WMessages.WM_KEYDOWN || message == (int)Win32.WMessages.WM_SYSKEYDOWN) ? 1 : 0;
					physicalState[vk] = state;
					KeyState[vk] = state;
					if (!sending && handler != null)
					{
						// For example, scan code 0x1E on a non-extended key gives 0x001E0001.
						int keyParam = 1 | (int)((kb.scanCode & 0xFF) << 16) | (int)((kb.flags & 0x01) << 24);
						if (handler(message, vk, keyParam))
						{
							// A nonzero return stops the key from reaching later hooks and the
							// target window.
							return (IntPtr)1;
						}
					}
				}
			}
			return Win32.CallNextHookEx(hHook, nCode, wParam, lParam);
		}
	}
}
