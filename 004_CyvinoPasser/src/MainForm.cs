using System;
using System.Windows.Forms;

namespace Cyvino.Passer
{
	// PLACEHOLDER (to be written)
	public class MainForm : Form
	{
		public enum MainFormStatus { Active, Hide }
		public MainFormStatus Status;
		public int SelectedEngineIndex;
		public IntPtr BeforeHWnd;
		public TextBox SearchTextBox = new TextBox();
		public Timer Timer = new Timer();
		public NotifyIcon notifyIcon1 = new NotifyIcon();
		public Timer timer_keyRecoding = new Timer();
		public void ReadSetting() { }
		public void ReadCommandList() { }
		public void ShowEngineList() { }
		public void DoVisibleChange(bool visible) { }
		public bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam) { return true; }
	}
}
