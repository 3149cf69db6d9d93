/*
 * Carries out the action chosen for a pressed hot key. Execute stores the first list entry in the
 * shared Process field and, for a single entry, dispatches on its type. When there are several
 * entries of a paste, script or macro type, it opens the sentence form limited to them instead.
 * Input-sending actions first move Program.Status from Waiting to SendMessaging, then start a
 * thread, mostly marshalling onto the main form's thread with Invoke. The handlers read Process
 * rather than taking arguments, so it must be set before the thread starts.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Cyvino.Components;
using Cyvino.Passer.Macro;
using Cyvino.Passer.Macro.Text;
using Cyvino.Utils;

namespace Cyvino.Passer
{
	/// <summary>
	/// ホットキー入力処理を実行します
	/// </summary>	
	public static class HotKeyProcessExecuter
	{
		/// <summary>
		/// 処理に渡すための情報
		/// </summary>
		public static volatile HotKeyProcess Process = null;

		/// <summary>
		/// ホットキー入力後の処理を実行します
		/// </summary>
		/// <param name="processList">処理情報のリスト</param>
		public static void Execute(List<HotKeyProcess> processList)
		{
			// Process is assigned before any thread starts, because the handlers read it instead
			// of receiving parameters.
			Process = processList[0];
			if (processList.Count == 1)
			{
				switch (Process.ProcessType)
				{
					case HotKeyProcessType.OpenMainForm:
						OpenMainForm();
						break;
					case HotKeyProcessType.OpenSentenceForm:
						OpenSentenceForm();
						break;
					case HotKeyProcessType.PasteSentence:
						// The Waiting check plus the switch to SendMessaging act as a busy flag: a
						// hot key pressed while another action is running is ignored.
						if (Program.Status == ProgramStatus.Waiting)
						{
							Program.Status = ProgramStatus.SendMessaging;
							new Thread(new ThreadStart(InvokePasteSentence)).Start();
						}
						break;
					case HotKeyProcessType.PasteClipboard:
						// Runs only when the first sentence group has a first entry with a
						// non-empty value, since PasteClipboard copies exactly
						// Program.SentenceGroupList[0][0].
						if (Program.SentenceGroupList[0].Count > 0 &&
							Program.Status == ProgramStatus.Waiting &&
							!"".Equals(Program.SentenceGroupList[0][0].Value))
						{
							Program.Status = ProgramStatus.SendMessaging;
							new Thread(new ThreadStart(InvokePasteClipboard)).Start();
						}
						break;
					case HotKeyProcessType.ExecMacro:
						if (Program.Status == ProgramStatus.Waiting)
						{
							if (Program.MacroDic.ContainsKey(Process.Id))
							{
								Program.Status = ProgramStatus.SendMessaging;
								new Thread(new ThreadStart(InvokeExecMacro)).Start();
							}
							else
							{
								// An unknown macro id only shows this error; Status stays at
								// Waiting.
								string err = "マクロが見つかりません\nID:" + Process.Id;
								MessageBox.Show(Program.MainForm, err, "マクロ実行エラー",
									MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
						}
						break;
					case HotKeyProcessType.ExecScript:
						if (Program.Status == ProgramStatus.Waiting)
						{
							Program.Status = ProgramStatus.SendMessaging;
							new Thread(new ThreadStart(InvokeExecScript)).Start();
						}
						break;
					case HotKeyProcessType.KeyRecord:
						// KeyRecord runs on the calling thread and toggles recording regardless of
						// Status.
						KeyRecord();
						break;
					case HotKeyProcessType.KeyPlay:
						if (Program.Status == ProgramStatus.Waiting)
						{
							Program.Status = ProgramStatus.SendMessaging;
							// Here the new thread runs KeyPlay directly, without Invoke.
							new Thread(new ThreadStart(KeyPlay)).Start();
						}
						break;
				}
			}
			else
			{
				// With several matches, only paste, script and macro types open the chooser; any
				// other type does nothing.
				switch (Process.ProcessType)
				{
					case HotKeyProcessType.PasteSentence:
					case HotKeyProcessType.ExecScript:
					case HotKeyProcessType.ExecMacro:
						OpenSentenceForm(processList);
						break;
				}
			}
		}

		/// <summary>
		/// メインフォームを開く
		/// </summary>
		public static void OpenMainForm()
		{
			switch (Program.MainForm.Status)
			{
				// An already active form just shows its engine list and skips the activation steps
				// below.
				case MainForm.MainFormStatus.Active:
					Program.MainForm.ShowEngineList();
					return;
				case MainForm.MainFormStatus.Hide:
					Program.MainForm.BeforeHWnd = Win32.GetForegroundWindow();
					Program.MainForm.DoVisibleChange(true);
					break;
			}
			// Any status other than Active, including Hide, reaches this activation: forced to the
			// foreground, repainted, search box focused and timer started.
			Program.MainForm.Status = MainForm.MainFormStatus.Active;
			Program.ForceForegroundWindow(Program.MainForm.Handle);
			Program.MainForm.Invalidate();
			Program.MainForm.SearchTextBox.Focus();
			Program.MainForm.Timer.Start();
		}

		/// <summary>
		/// 文章フォームを開く(全文章を呼び出す)
		/// </summary>
		public static void OpenSentenceForm()
		{
			if (Program.Status == ProgramStatus.Waiting)
			{
				// The base rectangle is taken before the new form exists, and the form is later
				// centred on it.
				Rectangle oRectangle = Program.GetSentenceFormBaseRectangle();
				Program.SentenceForm = new SentenceForm();
				// FixData false with the parameterless SetData lists all sentences; the overload
				// below sets it true and passes only the matched entries.
				Program.SentenceForm.FixData = false;
				Program.SentenceForm.SetData();
				Program.SentenceForm.DoVisibleChange(true);

				// A saved size applies only when both width and height keys exist. Size is set
				// before Location so that centring uses the final size.
				if(Settings.ContainsKey("Passer.Form.Sentence.Width")
					&& Settings.ContainsKey("Passer.Form.Sentence.Height")) {
					
					Program.SentenceForm.Size = new Size(Settings.GetInt("Passer.Form.Sentence.Width"),
						Settings.GetInt("Passer.Form.Sentence.Height"));
				}

				Program.SentenceForm.Location = Util.CalcWindowLocate(oRectangle, Program.SentenceForm.Size, Util.Locate.Center);
				Program.SentenceForm.ShowToolTip();
				// SentenceFormOpen makes every Waiting-gated action ignore hot keys while the form
				// is open.
				Program.Status = ProgramStatus.SentenceFormOpen;
			}
		}

		/// <summary>
		/// 文章フォームを開く(指定された文章のみ表示する)
		/// </summary>
		/// <param name="processList">表示する処理情報のリスト</param>
		public static void OpenSentenceForm(List<HotKeyProcess> processList)
		{
			if (Program.Status == ProgramStatus.Waiting)
			{
				Rectangle oRectangle = Program.GetSentenceFormBaseRectangle();
				Program.SentenceForm = new SentenceForm();
				Program.SentenceForm.FixData = true;
				Program.SentenceForm.SetData(processList);
				Program.SentenceForm.DoVisibleChange(true);

				if (Settings.ContainsKey("Passer.Form.Sentence.Width")
					&& Settings.ContainsKey("Passer.Form.Sentence.Height"))
				{

					Program.SentenceForm.Size = new Size(Settings.GetInt("Passer.Form.Sentence.Width"),
						Settings.GetInt("Passer.Form.Sentence.Height"));
				}

				Program.SentenceForm.Location = Util.CalcWindowLocate(oRectangle, Program.SentenceForm.Size, Util.Locate.Center);
				Program.SentenceForm.ShowToolTip();
				Program.Status = ProgramStatus.SentenceFormOpen;
			}
		}

		#region 処理開始

		#region Invoke

		/// <summary>
		/// 文章をペーストします
		/// </summary>
		public static void InvokePasteSentence()
		{
			// Invoke blocks this worker thread until PasteSentence has finished on the main form's
			// thread, where the clipboard is used.
			Program.MainForm.Invoke(new HotKeyProcessDelegate(PasteSentence));
		}

		/// <summary>
		/// クリップボードの内容をペーストします
		/// </summary>
		public static void InvokePasteClipboard()
		{
			Program.MainForm.Invoke(new HotKeyProcessDelegate(PasteClipboard));
		}

		/// <summary>
		/// マクロを実行します
		/// </summary>
		public static void InvokeExecMacro()
		{
			Program.MainForm.Invoke(new HotKeyProcessDelegate(ExecMacro));
		}

		/// <summary>
		/// スクリプトを実行します
		/// </summary>
		public static void InvokeExecScript()
		{
			Program.MainForm.Invoke(new HotKeyProcessDelegate(ExecScript));
		}

		#endregion

		#region 処理

		/// <summary>
		/// 文章をペーストします
		/// </summary>
		private static void PasteSentence()
		{
			Clipboard.SetText(Process.Value);
			// The script presses left Control, then V, then releases Control; the hot key code is
			// passed along with it.
			Program.SendMessage("${LControl+}${V}${LControl-}", Process.HotKey);
			Program.Status = ProgramStatus.Waiting;
		}

		/// <summary>
		/// クリップボードの内容をペーストします
		/// </summary>
		private static void PasteClipboard()
		{
			Clipboard.SetText(Program.SentenceGroupList[0][0].Value);
			Program.SendMessage("${LControl+}${V}${LControl-}", Process.HotKey);
			Program.Status = ProgramStatus.Waiting;
		}

		/// <summary>
		/// マクロを実行します
		/// </summary>
		private static void ExecMacro()
		{
			// The argument string is split on spaces, with double quotes grouping words into one
			// argument.
			MacroExecuter.ExecuteAsync(Process.HotKey, Program.MacroDic[Process.Id].Macro, Util.Split(Process.Value, ' ', '"'));
		}

		/// <summary>
		/// スクリプトを実行します
		/// </summary>
		public static void ExecScript()
		{
			Program.SendMessage(Process.Value, Process.HotKey);
			Program.Status = ProgramStatus.Waiting;
		}

		/// <summary>
		/// キーの記録を開始/停止する
		/// </summary>
		public static void KeyRecord()
		{
			// Pressing the record key again while recording stops the recording.
			if (Program.Status == ProgramStatus.KeyRecoding)
			{
				Program.Status = ProgramStatus.Waiting;
				// 記録データ通知メッセージ
				Win32.PostMessage(Program.MainForm.Handle, Program.WM_APP_REC_END, (System.IntPtr)Process.HotKey, System.IntPtr.Zero);
				Program.MainForm.notifyIcon1.Icon = Properties.Resources.App;
				if (Program.Main_ShowBalloonWhileRecoding)
				{
					// バルーンを閉じる
					Win32.PostMessage(Program.BallonWindowHandle, (int)Win32.WMessages.WM_LBUTTONDOWN, System.IntPtr.Zero, System.IntPtr.Zero);
					Program.BallonWindowHandle = System.IntPtr.Zero;
					Program.MainForm.timer_keyRecoding.Enabled = false;
				}
			}
			else
			{
				// Any previous recording is discarded before a new one starts.
				Program.KeyRecordList.Clear();
				Program.Status = ProgramStatus.KeyRecoding;
				NotifyIcon oNotifyIcon = Program.MainForm.notifyIcon1;
				oNotifyIcon.Icon = Properties.Resources.AppRec;
				if (Program.Main_ShowBalloonWhileRecoding)
				{
					oNotifyIcon.BalloonTipText = "停止キー: " + HotKeyTextBox.GetKeyText(Process.HotKey);
					// int.MaxValue as the timeout keeps the balloon up; windows are then
					// enumerated through the main form's EnumWindowsProc callback.
					oNotifyIcon.ShowBalloonTip(int.MaxValue, oNotifyIcon.BalloonTipTitle, oNotifyIcon.BalloonTipText, ToolTipIcon.Info);
					Win32.EnumWindows(new Win32.WndEnumProc(Program.MainForm.EnumWindowsProc), System.IntPtr.Zero);
					Program.MainForm.timer_keyRecoding.Enabled = true;
				}
			}
		}


		/// <summary>
		/// 記録データをキー入力する
		/// </summary>
		public static void KeyPlay()
		{
			Program.SendMessage(Program.KeyRecordString, Process.HotKey);
			Program.Status = ProgramStatus.Waiting;
		}

		#endregion

		#endregion

		#region 未分類

		/// <summary>
		/// マクロ実行時の置換結果
		/// </summary>
		private static string MacroResult;

		/// <summary>
		/// マクロ実行コールバック
		/// </summary>
		/// <param name="s">置換後データ</param>
		public static void OnMacroCompleted(string s)
		{
			MacroResult = s;
		}

		#endregion

		/// <summary>
		/// ウィンドウ操作用デリゲート
		/// </summary>
		private delegate void HotKeyProcessDelegate();
	}
}
