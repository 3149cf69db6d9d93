/*
 * Reads the target path, working directory, arguments and description of a Windows shortcut file
 * through the shell link COM object. The constructor loads the file read-only and resolves it;
 * each property then queries the object into one shared buffer.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

using Cyvino.Utils;
using Cyvino.Utils.Win32com;

namespace Cyvino.Passer {
	/// <summary>
	/// ショートカットファイルの情報を取得するクラス
	/// </summary>
	public sealed class ShellLink : IDisposable {
        /// <summary>
        /// Shared by all getters; each call overwrites it, and the returned string is the ToString
        /// copy taken at that moment.
        /// </summary>
        private StringBuilder buffer = new StringBuilder(1024, 1024);
        private IShellLinkW shellLinkW = (IShellLinkW)new ShellLinkObject();
		
		public ShellLink(string shortcutFile) {
            
            ((IPersistFile)shellLinkW).Load(shortcutFile, Win32.STGM_READ);
			// 内部でリンク解決処理(外部リンク先がアクセスできない場合はネットワークドライブアクセス時間が必要)
			// SLR_NO_UI | SLR_ANY_MATCH: リンク先が見つからなくてもダイアログは出さない
            shellLinkW.Resolve(IntPtr.Zero, 3u);
		}
		
		// .NET Framework COM InterOpモード
		// .Net2.0から NETFx 完全準拠ガベージコレクタ
		// COMオブジェクト内部参照カウンタをRelease(null)
		public void Dispose() {
			// Releases the COM object once and nulls the field, so later calls do nothing; the
			// properties cannot be used afterwards because shellLinkW is null.
			if (shellLinkW != null)
				Marshal.ReleaseComObject(shellLinkW);
			shellLinkW = null;
		}
		
		public void Close() { Dispose(); }

		/// <summary>
		/// 現在値を取得する
		/// </summary>
		public string TargetPath {
			get {
				Win32.WIN32_FIND_DATAW pfd = new Win32.WIN32_FIND_DATAW();
                // SLGP_RAWPATH asks for the path as stored, without expanding environment
                // variables.
                shellLinkW.GetPath(buffer, buffer.Capacity, ref pfd, Win32.SLGP_RAWPATH);
				return (buffer.ToString());
			}
		}
		/// <summary>
		/// 現在値を取得する
		/// </summary>
		public string WorkingDirectory {
			get {
                shellLinkW.GetWorkingDirectory(buffer, buffer.Capacity);
				return (buffer.ToString());
			}
		}
		/// <summary>
		/// 現在値を取得する
		/// </summary>
		public string Arguments {
			get {
                shellLinkW.GetArguments(buffer, buffer.Capacity);
				return (buffer.ToString());
			}
		}
		/// <summary>
		/// 現在値を取得する
		/// </summary>
		public string Description {
			get {
                shellLinkW.GetDescription(buffer, buffer.Capacity);
				return (buffer.ToString());
			}
		}
	}
}
