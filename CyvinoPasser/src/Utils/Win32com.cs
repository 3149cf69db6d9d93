/*
 * Declares the COM interop types used to read Windows shell shortcut files. An instance of
 * ShellLinkObject can be cast to either interface: IPersistFile.Load opens a .lnk file, and
 * IShellLinkW then reports its target, arguments, working directory and icon. Because the
 * interfaces derive from IUnknown with no IDispatch, their method order must match the native
 * vtable.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Cyvino.Utils.Win32com
{
	/// <summary>
	/// IShellLinkW (vtable の順に全メソッドを宣言する)
	/// </summary>
	[ComImport, Guid("000214F9-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IShellLinkW
	{
		/// <summary>
		/// Methods without PreserveSig turn a failing HRESULT into a thrown exception; cch is the
		/// capacity of pszFile in characters.
		/// </summary>
		void GetPath([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszFile, int cch, ref Win32.WIN32_FIND_DATAW pfd, uint fFlags);
		void GetIDList(out IntPtr ppidl);
		void SetIDList(IntPtr pidl);
		void GetDescription([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszName, int cch);
		void SetDescription([MarshalAs(UnmanagedType.LPWStr)] string pszName);
		void GetWorkingDirectory([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszDir, int cch);
		void SetWorkingDirectory([MarshalAs(UnmanagedType.LPWStr)] string pszDir);
		void GetArguments([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszArgs, int cch);
		void SetArguments([MarshalAs(UnmanagedType.LPWStr)] string pszArgs);
		void GetHotkey(out short pwHotkey);
		void SetHotkey(short wHotkey);
		void GetShowCmd(out int piShowCmd);
		void SetShowCmd(int iShowCmd);
		void GetIconLocation([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszIconPath, int cch, out int piIcon);
		void SetIconLocation([MarshalAs(UnmanagedType.LPWStr)] string pszIconPath, int iIcon);
		void SetRelativePath([MarshalAs(UnmanagedType.LPWStr)] string pszPathRel, uint dwReserved);
		/// <summary>
		/// fFlags holds SLR_ flags; hwnd can be zero when no UI is wanted.
		/// </summary>
		void Resolve(IntPtr hwnd, uint fFlags);
		void SetPath([MarshalAs(UnmanagedType.LPWStr)] string pszFile);
	}

	/// <summary>
	/// IPersistFile (Load の dwMode を uint で受ける)
	/// </summary>
	[ComImport, Guid("0000010b-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IPersistFile
	{
		void GetClassID(out Guid pClassID);
		/// <summary>
		/// PreserveSig returns the raw HRESULT, because S_FALSE means clean but still counts as
		/// success and would otherwise be lost.
		/// </summary>
		[PreserveSig]
		int IsDirty();
		void Load([MarshalAs(UnmanagedType.LPWStr)] string pszFileName, uint dwMode);
		void Save([MarshalAs(UnmanagedType.LPWStr)] string pszFileName, [MarshalAs(UnmanagedType.Bool)] bool fRemember);
		void SaveCompleted([MarshalAs(UnmanagedType.LPWStr)] string pszFileName);
		/// <summary>
		/// The marshaller frees the native string returned here after copying it into a managed
		/// string.
		/// </summary>
		void GetCurFile([MarshalAs(UnmanagedType.LPWStr)] out string ppszFileName);
	}

	/// <summary>
	/// ShellLink の CoClass
	/// </summary>
	[ComImport, Guid("00021401-0000-0000-C000-000000000046")]
	public class ShellLinkObject
	{
	}
}
