/*
 * Reads the caret position of whichever window holds focus in the foreground thread by briefly
 * joining that thread's input queue, then converts it from client to screen coordinates, giving
 * (0, 0) on any failure.
 */
using System;
using System.Drawing;
using Cyvino.Utils;

namespace Cyvino.Components
{
	/// <summary>
	/// 他のアプリケーションのスレッドに問い合わせる処理
	/// </summary>
	public class GlobalHook
	{
		/// <summary>
		/// フォアグラウンドウィンドウのキャレット位置をスクリーン座標で取得する (取得できない場合は 0, 0)
		/// </summary>
		public void GetCaretPoint(ref Point caretPoint)
		{
			// Reset first so every early return yields Point.Empty.
			caretPoint = Point.Empty;
			uint pid = 0;
			uint myThreadId = Win32.GetCurrentThreadId();
			uint targetThreadId = Win32.GetWindowThreadProcessId(Win32.GetForegroundWindow(), ref pid);
			// GetCaretPos は呼び出し元の入力キューのキャレットしか返さないので一時的にアタッチする
			if (myThreadId != targetThreadId && !Win32.AttachThreadInput(targetThreadId, myThreadId, true))
			{
				return;
			}
			Win32.POINT p = new Win32.POINT();
			IntPtr hWnd = Win32.GetFocus();
			if (Win32.GetCaretPos(ref p) && hWnd != IntPtr.Zero && Win32.ClientToScreen(hWnd, ref p))
			{
				caretPoint = new Point(p.X, p.Y);
			}
			// Detaching only when attached above; left attached, both threads would keep sharing
			// one input state.
			if (myThreadId != targetThreadId)
			{
				Win32.AttachThreadInput(targetThreadId, myThreadId, false);
			}
		}
	}
}
