using System;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using Cyvino.Components;
using Cyvino.Utils;

namespace Cyvino.Passer
{
	/// <summary>
	/// 常駐部分 (タスクトレイ、キーボードフック、クリップボード監視、キー記録)
	/// ランチャーの画面は MainForm.Launcher.cs
	/// </summary>
	public partial class MainForm : Form
	{
		#region Component
		public NotifyIcon notifyIcon1;
		public Timer timer_keyRecoding;
		private ContextMenuStrip contextMenuStrip_notify;
		private ToolStripMenuItem toolStripMenuItem_setting;
		private ToolStripMenuItem toolStripMenuItem_exit;
		#endregion

		// クリップボードビューアチェインの次のウィンドウ
		private IntPtr nextClipboardViewer = IntPtr.Zero;
		// フックの処理 (GC に回収されないように保持する)
		private KeyboardHook.KeyEventHandler keyEventHandler;

		/// <summary>
		/// MainForm のコンストラクタ
		/// </summary>
		public MainForm()
		{
			InitializeComponent();
			InitializeResident();
		}

		/// <summary>
		/// 常駐部分の初期化
		/// </summary>
		private void InitializeResident()
		{
			this.contextMenuStrip_notify = new ContextMenuStrip();
			this.toolStripMenuItem_setting = new ToolStripMenuItem();
			this.toolStripMenuItem_exit = new ToolStripMenuItem();
			this.notifyIcon1 = new NotifyIcon();
			this.timer_keyRecoding = new Timer();
			// toolStripMenuItem_setting
			this.toolStripMenuItem_setting.Text = "設定";
			this.toolStripMenuItem_setting.Click += new EventHandler(toolStripMenuItem_setting_Click);
			// toolStripMenuItem_exit
			this.toolStripMenuItem_exit.Text = "終了";
			this.toolStripMenuItem_exit.Click += new EventHandler(toolStripMenuItem_exit_Click);
			// contextMenuStrip_notify
			this.contextMenuStrip_notify.Items.AddRange(new ToolStripItem[] {
				this.toolStripMenuItem_setting,
				this.toolStripMenuItem_exit});
			// notifyIcon1
			this.notifyIcon1.Icon = Properties.Resources.App;
			this.notifyIcon1.Text = "Passer";
			this.notifyIcon1.BalloonTipTitle = "キー記録中";
			this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip_notify;
			this.notifyIcon1.DoubleClick += new EventHandler(toolStripMenuItem_setting_Click);
			this.notifyIcon1.Visible = true;
			// timer_keyRecoding (記録中のバルーンを表示し続ける)
			this.timer_keyRecoding.Interval = 10000;
			this.timer_keyRecoding.Tick += new EventHandler(timer_keyRecoding_Tick);
		}

		/// <summary>
		/// ウィンドウハンドル作成時にフックとクリップボード監視を開始する
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			this.keyEventHandler = new KeyboardHook.KeyEventHandler(KeyboardHook_KeyEvent);
			KeyboardHook.Start(this.keyEventHandler);
			this.nextClipboardViewer = Win32.SetClipboardViewer(this.Handle);
		}

		#region タスクトレイ
		/// <summary>
		/// 設定を開く
		/// </summary>
		private void toolStripMenuItem_setting_Click(object sender, EventArgs e)
		{
			Program.SettingForm.DoVisibleChange(true);
			Program.SettingForm.Activate();
		}

		/// <summary>
		/// 終了する (履歴と文章を保存する)
		/// </summary>
		private void toolStripMenuItem_exit_Click(object sender, EventArgs e)
		{
			KeyboardHook.Stop();
			Win32.ChangeClipboardChain(this.Handle, this.nextClipboardViewer);
			Settings.Write(Program.SettingFileName);
			Program.WriteCommandHistoryList();
			Program.WriteSentenceList();
			this.notifyIcon1.Visible = false;
			Application.Exit();
		}
		#endregion

		#region キーボードフック
		/// <summary>
		/// フックからのキー (フックのスレッドで呼ばれるので、状態を見て転送するだけにする)
		/// </summary>
		/// <returns>キーを握りつぶす場合 true</returns>
		private bool KeyboardHook_KeyEvent(int message, int vk, int lParam)
		{
			bool down = (message == (int)Win32.WMessages.WM_KEYDOWN || message == (int)Win32.WMessages.WM_SYSKEYDOWN);
			int code = KeyboardHook.GetKeycode(vk);
			switch (Program.Status)
			{
				case ProgramStatus.Waiting:
				case ProgramStatus.MainFormOpen:
				case ProgramStatus.SelectingSearchEngine:
					if (down && IsExecutableHotKey(code))
					{
						Win32.PostMessage(this.Handle, Program.WM_HOTKEY_EXECUTE, (IntPtr)code, IntPtr.Zero);
						return true;
					}
					break;
				case ProgramStatus.KeyRecoding:
					// 停止キー
					if (down && code == Program.HotKey_KeyRecord && Program.HotKeyProcessDic.ContainsKey(code))
					{
						Win32.PostMessage(this.Handle, Program.WM_HOTKEY_EXECUTE, (IntPtr)code, IntPtr.Zero);
						return true;
					}
					Win32.PostMessage(this.Handle, down ? Program.WM_APP_KEYDOWN : Program.WM_APP_KEYUP, (IntPtr)vk, (IntPtr)lParam);
					char c = down ? KeyboardHook.GetChar(vk, lParam) : '\0';
					if (c != '\0')
					{
						Win32.PostMessage(this.Handle, Program.WM_APP_CHAR, (IntPtr)c, (IntPtr)lParam);
					}
					break;
				case ProgramStatus.PopupFormOpen:
					if (down && Program.PopupForm != null)
					{
						Win32.PostMessage(Program.PopupForm.Handle, Program.WM_APP_KHOOK, (IntPtr)message, (IntPtr)vk);
						return true;
					}
					break;
				case ProgramStatus.SentenceFormOpen:
					if (down && Program.SentenceForm != null)
					{
						if (Program.SentenceForm.IsProcessKey(code))
						{
							Win32.PostMessage(Program.SentenceForm.Handle, (int)Win32.WMessages.WM_USER_KEYDOWN, (IntPtr)message, (IntPtr)vk);
							return true;
						}
						// 文字は検索に使う
						char ch = KeyboardHook.GetChar(vk, lParam);
						if (ch >= ' ')
						{
							Win32.PostMessage(Program.SentenceForm.Handle, Win32.WM_CHAR, (IntPtr)ch, (IntPtr)lParam);
							return true;
						}
					}
					break;
				case ProgramStatus.HotKeyTextBoxFocus:
					if (down)
					{
						// 修飾キーが先に離されても良いように押下中の修飾キーを加えたコードを渡す
						Win32.PostMessage(Program.HotKeyTextBoxHandle, (int)Win32.WMessages.WM_USER_KEYDOWN, (IntPtr)message, (IntPtr)code);
					}
					return true;
			}
			return false;
		}

		/// <summary>
		/// 現在の状態で実行するホットキーかどうか
		/// </summary>
		private bool IsExecutableHotKey(int code)
		{
			if (Program.Status == ProgramStatus.Waiting)
			{
				return Program.HotKeyProcessDic.ContainsKey(code);
			}
			// メインフォーム表示中はメインのホットキーと検索エンジンのホットキーのみ
			return (code == Program.HotKey_Main && Program.HotKeyProcessDic.ContainsKey(code))
				|| Program.HotKeyEngineList.Contains(code);
		}
		#endregion

		/// <summary>
		/// メッセージ処理
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case Program.WM_HOTKEY_EXECUTE:
					ExecuteHotKey((int)m.WParam);
					return;
				case Program.WM_APP_KEYDOWN:
				case Program.WM_APP_KEYUP:
				case Program.WM_APP_CHAR:
					if (Program.Status == ProgramStatus.KeyRecoding)
					{
						KeyRecordInfo info = new KeyRecordInfo();
						info.Message = m.Msg;
						info.Keycode = (int)m.WParam;
						info.VkCode = (int)m.LParam;
						Program.KeyRecordList.Add(info);
					}
					return;
				case Program.WM_APP_REC_END:
					EndKeyRecord((int)m.WParam);
					return;
				case Program.WM_SUGGEST_END:
					SuggestEnd(ref m);
					return;
				case Win32.WM_DRAWCLIPBOARD:
					DrawClipboard();
					if (this.nextClipboardViewer != IntPtr.Zero)
					{
						Win32.SendMessage(this.nextClipboardViewer, m.Msg, m.WParam, m.LParam);
					}
					return;
				case Win32.WM_CHANGECBCHAIN:
					if (m.WParam == this.nextClipboardViewer)
					{
						this.nextClipboardViewer = m.LParam;
					}
					else if (this.nextClipboardViewer != IntPtr.Zero)
					{
						Win32.SendMessage(this.nextClipboardViewer, m.Msg, m.WParam, m.LParam);
					}
					return;
			}
			base.WndProc(ref m);
		}

		/// <summary>
		/// ホットキーの処理を実行する
		/// </summary>
		private void ExecuteHotKey(int code)
		{
			if ((Program.Status == ProgramStatus.MainFormOpen || Program.Status == ProgramStatus.SelectingSearchEngine)
				&& code != Program.HotKey_Main && Program.HotKeyEngineList.Contains(code))
			{
				SelectEngineFromHotKey(code);
			}
			else if (Program.HotKeyProcessDic.ContainsKey(code))
			{
				HotKeyProcessExecuter.Execute(Program.HotKeyProcessDic[code]);
			}
		}

		#region クリップボード
		/// <summary>
		/// クリップボードの内容を履歴 (文章グループ 0) に追加する
		/// </summary>
		private void DrawClipboard()
		{
			// 登録時の通知は読み飛ばす
			if (Program.ClipboardFirstTime)
			{
				Program.ClipboardFirstTime = false;
				return;
			}
			// 自分で送信するためにクリップボードを使った場合は追加しない
			if (Program.Status == ProgramStatus.SendMessaging || Program.Status == ProgramStatus.SendMessageClosing)
			{
				return;
			}
			try
			{
				string text = Clipboard.GetText();
				if (!string.IsNullOrEmpty(text))
				{
					Program.AddClipboardList(text);
				}
			}
			catch (System.Runtime.InteropServices.ExternalException)
			{
				// 他のアプリケーションが開いている
			}
		}
		#endregion

		#region キー記録
		/// <summary>
		/// キー記録の終了 (記録をスクリプトに変換する)
		/// </summary>
		private void EndKeyRecord(int hotKey)
		{
			KeyRecordParser parser = new KeyRecordParser();
			Program.KeyRecordString = parser.Parse(Program.KeyRecordList, hotKey);
			if (Program.Main_SendRecordToClipboard && !string.IsNullOrEmpty(Program.KeyRecordString))
			{
				Clipboard.SetText(Program.KeyRecordString);
			}
			if (parser.ErrorString != null)
			{
				this.notifyIcon1.ShowBalloonTip(10000, "キー記録エラー", parser.ErrorString, ToolTipIcon.Error);
			}
		}

		/// <summary>
		/// 記録中のバルーンを表示し直す
		/// </summary>
		private void timer_keyRecoding_Tick(object sender, EventArgs e)
		{
			if (Program.Status == ProgramStatus.KeyRecoding)
			{
				this.notifyIcon1.ShowBalloonTip(int.MaxValue, this.notifyIcon1.BalloonTipTitle, this.notifyIcon1.BalloonTipText, ToolTipIcon.Info);
				Win32.EnumWindows(new Win32.WndEnumProc(EnumWindowsProc), IntPtr.Zero);
			}
		}

		/// <summary>
		/// 自プロセスのバルーン (tooltips_class32) を探す
		/// </summary>
		public bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam)
		{
			uint pid = 0;
			Win32.GetWindowThreadProcessId(hWnd, ref pid);
			StringBuilder className = new StringBuilder(256);
			Win32.GetClassName(hWnd, className, className.Capacity);
			if (pid == (uint)Process.GetCurrentProcess().Id && className.ToString() == "tooltips_class32")
			{
				Program.BallonWindowHandle = hWnd;
				return false;
			}
			return true;
		}
		#endregion
	}
}
