/*
 * Declares the Win32 constants, enums, structures, callbacks and P/Invoke entry points from
 * user32, kernel32, shell32, comctl32 and imm32 that the program calls directly. Every structure
 * uses sequential layout, so the marshaller lays its fields out in declaration order, as the
 * native API expects. Several functions are bound explicitly to their W (Unicode) entry points, so
 * strings cross as UTF-16. Callers combine these pieces themselves: the hook delegate goes with
 * SetWindowsHookEx, the INPUT array goes with SendInput, and the clipboard messages go with the
 * clipboard viewer chain.
 */
using System;
using System.Runtime.InteropServices;

namespace Cyvino.Utils
{
	/// <summary>
	/// Win32 API の宣言
	/// </summary>
	public static class Win32
	{
		#region Constant
		/// <summary>
		/// Standard window message numbers; WM_DRAWCLIPBOARD and WM_CHANGECBCHAIN are the two
		/// messages a window in the clipboard viewer chain receives.
		/// </summary>
		public const int WM_CHAR = 0x0102;
		public const int WM_DRAWCLIPBOARD = 0x0308;
		public const int WM_CHANGECBCHAIN = 0x030D;

		/// <summary>
		/// WH_KEYBOARD_LL selects the low-level keyboard hook; HC_ACTION is the only hook code
		/// whose event data may be processed, and other codes must go straight to CallNextHookEx.
		/// </summary>
		public const int WH_KEYBOARD_LL = 13;
		public const int HC_ACTION = 0;
		/// <summary>
		/// LLKHF_INJECTED is set in KBDLLHOOKSTRUCT.flags for key events produced by SendInput
		/// rather than by a physical keyboard, so a hook can tell the two apart.
		/// </summary>
		public const uint LLKHF_INJECTED = 0x10;

		/// <summary>
		/// INPUT_KEYBOARD is the value Input.type needs for the ki member to be read;
		/// KEYEVENTF_KEYUP turns a key-down into a key-up.
		/// </summary>
		public const uint INPUT_KEYBOARD = 1;
		public const uint KEYEVENTF_EXTENDEDKEY = 0x0001;
		public const uint KEYEVENTF_KEYUP = 0x0002;

		public const uint SHGFI_ICON = 0x100;
		public const uint SHGFI_LARGEICON = 0x0;
		public const uint SHGFI_SMALLICON = 0x1;

		/// <summary>
		/// STGM_READ is the mode for IPersistFile.Load, and SLGP_RAWPATH asks IShellLinkW.GetPath
		/// for the target without expanding environment variables.
		/// </summary>
		public const uint STGM_READ = 0;
		public const uint SLGP_RAWPATH = 0x4;

		/// <summary>
		/// GCL_REVERSECONVERSION makes ImmGetConversionList return readings for a converted string
		/// rather than conversion candidates.
		/// </summary>
		public const uint GCL_REVERSECONVERSION = 0x0002;
		#endregion

		#region Enum
		public enum WindowStyles : int
		{
			/// <summary>
			/// unchecked is required because 0x80000000 exceeds int.MaxValue; the bit pattern is
			/// kept and read as a negative int.
			/// </summary>
			WS_POPUP = unchecked((int)0x80000000),
			WS_THICKFRAME = 0x00040000
		}

		public enum ExWindowStyles : int
		{
			WS_EX_NOACTIVATE = 0x08000000
		}

		/// <summary>
		/// These are message numbers in int form, so they can be compared directly with
		/// Message.Msg; WM_CHAR repeats the constant above.
		/// </summary>
		public enum WMessages : int
		{
			WM_NCLBUTTONDOWN = 0x00A1,
			WM_KEYDOWN = 0x0100,
			WM_KEYUP = 0x0101,
			WM_CHAR = 0x0102,
			WM_SYSKEYDOWN = 0x0104,
			WM_VSCROLL = 0x0115,
			WM_LBUTTONDOWN = 0x0201,
			WM_LBUTTONUP = 0x0202,
			WM_RBUTTONDOWN = 0x0204,
			WM_RBUTTONUP = 0x0205,
			WM_SIZING = 0x0214,
			// キーボードフックから転送されるキーダウン (Program.WM_APP_KHOOK)
			WM_USER_KEYDOWN = 0x8001
		}

		/// <summary>
		/// These are the SHGFI_TYPENAME and SHGFI_ATTRIBUTES flags, kept as int for the
		/// SHGetFileInfo overload that takes int flags.
		/// </summary>
		public enum shgfiType : int
		{
			TYPENAME = 0x400,
			ATTRIBUTES = 0x800
		}

		public enum shfaType : int
		{
			/// <summary>
			/// This is the shell attribute bit that marks an item as a shortcut; it is tested
			/// against SHFILEINFO.dwAttributes when ATTRIBUTES is requested.
			/// </summary>
			Link = 0x00010000
		}
		#endregion

		#region Struct
		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct POINT
		{
			public int X;
			public int Y;
		}

		/// <summary>
		/// cbSize must be set to the size of this structure before GetGUIThreadInfo is called, or
		/// the call fails.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct GUITHREADINFO
		{
			public uint cbSize;
			public uint flags;
			public IntPtr hwndActive;
			public IntPtr hWndFocus;
			public IntPtr hwndCapture;
			public IntPtr hwndMenuOwner;
			public IntPtr hwndMoveSize;
			public IntPtr hwndCaret;
			/// <summary>
			/// rcCaret is in the client coordinates of hwndCaret and must be converted with
			/// ClientToScreen before use on screen.
			/// </summary>
			public RECT rcCaret;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct KEYBDINPUT
		{
			public ushort wVk;
			public ushort wScan;
			public uint dwFlags;
			public uint time;
			public IntPtr dwExtraInfo;
		}

		/// <summary>
		/// INPUT (キーボード入力のみ使用。共用体の残り MOUSEINPUT との差を padding で埋める)
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct Input
		{
			/// <summary>
			/// SendInput compares its cbSize argument with the native INPUT size, so this structure
			/// must stay the same size as the native one, including the padding.
			/// </summary>
			public uint type;
			public KEYBDINPUT ki;
			private long padding;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct KBDLLHOOKSTRUCT
		{
			public uint vkCode;
			public uint scanCode;
			public uint flags;
			public uint time;
			public IntPtr dwExtraInfo;
		}

		/// <summary>
		/// The two string buffers are fixed-length inline arrays of 260 and 80 UTF-16 characters,
		/// matching the native layout.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct SHFILEINFO
		{
			public IntPtr hIcon;
			public int iIcon;
			public uint dwAttributes;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string szDisplayName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
			public string szTypeName;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct WIN32_FIND_DATAW
		{
			public uint dwFileAttributes;
			public long ftCreationTime;
			public long ftLastAccessTime;
			public long ftLastWriteTime;
			public uint nFileSizeHigh;
			public uint nFileSizeLow;
			public uint dwReserved0;
			public uint dwReserved1;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string cFileName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
			public string cAlternateFileName;
		}
		#endregion

		#region Delegate
		/// <summary>
		/// Any delegate passed to EnumWindows or SetWindowsHookEx must stay referenced by managed
		/// code while native code can call it, or the garbage collector may collect it.
		/// </summary>
		public delegate bool WndEnumProc(IntPtr hWnd, IntPtr lParam);
		/// <summary>
		/// A hook procedure must return the result of CallNextHookEx for events it does not
		/// consume, so that other hooks and the target window still see them.
		/// </summary>
		public delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);
		#endregion

		#region user32
		[DllImport("user32.dll")]
		public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		public static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		public static extern IntPtr GetForegroundWindow();

		[DllImport("user32.dll")]
		public static extern bool SetForegroundWindow(IntPtr hWnd);

		/// <summary>
		/// This returns the thread id that owns the window and fills processId; the thread id is
		/// what GetGUIThreadInfo and AttachThreadInput need.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern uint GetWindowThreadProcessId(IntPtr hWnd, ref uint processId);

		[DllImport("user32.dll")]
		public static extern bool GetGUIThreadInfo(uint idThread, ref GUITHREADINFO gui);

		[DllImport("user32.dll")]
		public static extern bool GetWindowRect(IntPtr hWnd, ref RECT rect);

		[DllImport("user32.dll")]
		public static extern bool BringWindowToTop(IntPtr hWnd);

		/// <summary>
		/// Attaching to another thread's input lets GetFocus and GetCaretPos report that thread's
		/// focus and caret; the attachment must be undone with fAttach false.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern bool AttachThreadInput(uint idAttach, uint idAttachTo, bool fAttach);

		[DllImport("user32.dll")]
		public static extern IntPtr GetFocus();

		/// <summary>
		/// GetCaretPos gives client coordinates of the window that owns the caret, so
		/// ClientToScreen follows it.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern bool GetCaretPos(ref POINT point);

		[DllImport("user32.dll")]
		public static extern bool ClientToScreen(IntPtr hWnd, ref POINT point);

		[DllImport("user32.dll")]
		public static extern uint MapVirtualKey(uint uCode, uint uMapType);

		/// <summary>
		/// nInputs is the number of elements sent; the return value counts the inputs actually
		/// inserted, and 0 means input was blocked.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern uint SendInput(uint nInputs, Input[] pInputs, int cbSize);

		[DllImport("user32.dll")]
		public static extern bool EnumWindows(WndEnumProc lpEnumFunc, IntPtr lParam);

		/// <summary>
		/// maxCount is the capacity of className in characters; the result is the number of
		/// characters copied.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "GetClassNameW")]
		public static extern int GetClassName(IntPtr hWnd, System.Text.StringBuilder className, int maxCount);

		/// <summary>
		/// A HandleRef keeps its managed owner alive until the native call returns.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern bool SetWindowPos(HandleRef hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags);

		[DllImport("user32.dll", EntryPoint = "SetWindowsHookExW")]
		public static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);

		[DllImport("user32.dll")]
		public static extern bool UnhookWindowsHookEx(IntPtr hhk);

		[DllImport("user32.dll")]
		public static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// SetClipboardViewer returns the next window in the chain; the viewer has to forward
		/// WM_DRAWCLIPBOARD to it, and call ChangeClipboardChain when leaving the chain.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern IntPtr SetClipboardViewer(IntPtr hWndNewViewer);

		[DllImport("user32.dll")]
		public static extern bool ChangeClipboardChain(IntPtr hWndRemove, IntPtr hWndNewNext);

		[DllImport("user32.dll")]
		public static extern IntPtr GetKeyboardLayout(uint idThread);

		/// <summary>
		/// ToUnicode writes the characters for a key and a 256-byte key state into pwszBuff; it
		/// returns the character count, or a negative value for a dead key.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int ToUnicode(uint wVirtKey, uint wScanCode, byte[] lpKeyState, [Out, MarshalAs(UnmanagedType.LPWStr)] System.Text.StringBuilder pwszBuff, int cchBuff, uint wFlags);
		#endregion

		#region kernel32
		[DllImport("kernel32.dll")]
		public static extern uint GetCurrentThreadId();

		[DllImport("kernel32.dll")]
		public static extern void Sleep(uint dwMilliseconds);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, EntryPoint = "GetModuleHandleW")]
		public static extern IntPtr GetModuleHandle(string lpModuleName);
		#endregion

		#region shell32
		/// <summary>
		/// The two overloads differ only in ref/out and in the type of the flags argument, so
		/// callers can pass either the uint SHGFI_ constants or the int enum values.
		/// </summary>
		[DllImport("shell32.dll", CharSet = CharSet.Unicode, EntryPoint = "SHGetFileInfoW")]
		public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, int cbFileInfo, uint uFlags);

		[DllImport("shell32.dll", CharSet = CharSet.Unicode, EntryPoint = "SHGetFileInfoW")]
		public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, out SHFILEINFO psfi, int cbFileInfo, int uFlags);
		#endregion

		#region comctl32
		/// <summary>
		/// A drag image runs as BeginDrag, DragEnter, then DragMove as the pointer moves, then
		/// DragLeave and EndDrag.
		/// </summary>
		[DllImport("comctl32.dll")]
		public static extern bool ImageList_BeginDrag(IntPtr himlTrack, int iTrack, int dxHotspot, int dyHotspot);

		[DllImport("comctl32.dll")]
		public static extern void ImageList_EndDrag();

		[DllImport("comctl32.dll")]
		public static extern bool ImageList_DragEnter(IntPtr hwndLock, int x, int y);

		[DllImport("comctl32.dll")]
		public static extern bool ImageList_DragLeave(IntPtr hwndLock);

		[DllImport("comctl32.dll")]
		public static extern bool ImageList_DragMove(int x, int y);
		#endregion

		#region imm32
		/// <summary>
		/// Every context from ImmGetContext must be handed back with ImmReleaseContext for the same
		/// window.
		/// </summary>
		[DllImport("imm32.dll")]
		public static extern IntPtr ImmGetContext(IntPtr hWnd);

		[DllImport("imm32.dll")]
		public static extern bool ImmReleaseContext(IntPtr hWnd, IntPtr hIMC);

		/// <summary>
		/// Called with dwBufLen 0, ImmGetConversionList returns the buffer size needed; a second
		/// call then fills lpDst with a CANDIDATELIST.
		/// </summary>
		[DllImport("imm32.dll", CharSet = CharSet.Unicode, EntryPoint = "ImmGetConversionListW")]
		public static extern int ImmGetConversionList(IntPtr hKL, IntPtr hIMC, string lpSrc, IntPtr lpDst, int dwBufLen, uint uFlag);
		#endregion
	}
}
