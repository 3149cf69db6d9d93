/*
 * Launcher half of MainForm: a search box with a list below it, whose contents depend on the Type
 * of the selected engine. Type 0 lists commands, Type 1 lists file-system paths, and any other
 * type lists web suggestions fetched on a worker thread. Typing goes through TextChanged, then
 * UpdateList, then SetList, which also resizes the borderless form to show at most ten rows. Enter
 * or a click goes to Execute, which hands off to the command, file or search runner; each of these
 * hides the form and starts a process. listMode records what kind of Data the shown items carry,
 * Program.Status blocks rebuilds while the engine list is open, and textChanging stops rebuilds
 * during text changes made by the code itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using Microsoft.WindowsAPICodePack.Shell;
using Cyvino.Components;
using Cyvino.Passer.Properties;
using Cyvino.Utils;

namespace Cyvino.Passer
{
	/// <summary>
	/// ランチャーの画面 (コマンドラインランチャー、ファイル検索、Web 検索)
	/// 常駐部分は MainForm.cs
	/// </summary>
	public partial class MainForm
	{
		#region フィールド

		/// <summary>
		/// メインフォームの表示状態
		/// </summary>
		public enum MainFormStatus { Active, Hide }

		/// <summary>
		/// 一覧に表示している内容
		/// </summary>
		private enum ListMode { None, Command, History, File, Suggest, Engine }

		/// <summary>
		/// 取得したサジェスト (サジェストのスレッドから UI スレッドへ渡す)
		/// </summary>
		private class SuggestResult
		{
			/// <summary>
			/// EngineIndex and Query record what the request was made for, so SuggestEnd can drop
			/// results after the engine or the input has changed.
			/// </summary>
			public int EngineIndex;
			public string Query;
			public string[] Items;
		}

		/// <summary>一覧の最大表示行数</summary>
		private const int LIST_MAX_ROWS = 10;
		/// <summary>パスの区切り文字</summary>
		private static readonly char[] separators = { '\\', '/' };
		/// <summary>GetShellLibrary で開くライブラリ名</summary>
		private static readonly string[] libraryNames = { "ドキュメント", "ピクチャ", "ビデオ", "ミュージック" };

		/// <summary>表示状態</summary>
		public MainFormStatus Status = MainFormStatus.Hide;
		/// <summary>表示前のフォアグラウンドウィンドウ (隠す時にフォーカスを戻す)</summary>
		public IntPtr BeforeHWnd = IntPtr.Zero;

		/// <summary>
		/// Index into Program's engine list; after that list is reloaded it may point at a
		/// different engine, which is why selectedEngineName is also kept.
		/// </summary>
		private int selectedEngineIndex = 0;
		// 選択中の検索エンジンの名前 (検索エンジンの一覧を読み直した時に選び直す)
		private string selectedEngineName = null;
		/// <summary>
		/// Tells Execute and the key handling how to read item.Data: CommandInfo for Command, the
		/// history string for History, a path for File, the suggestion for Suggest, and an int
		/// engine index for Engine.
		/// </summary>
		private ListMode listMode = ListMode.None;
		// 表示後に前面に出す
		private bool activatePending = false;
		// TextChanged で一覧を作り直さない (履歴の呼び出し中)
		private bool textChanging = false;
		// コマンドの一覧 (ReadCommandList で作る)
		private List<IconListBoxItem> commandItemList = new List<IconListBoxItem>();
		// Target の無いコマンドの画像
		private Image commandImage = Resources.EngineCommand.ToBitmap();
		// アイコンの画像
		private Dictionary<Icon, Image> iconImageDic = new Dictionary<Icon, Image>();
		// 最後に取得したサジェスト
		private SuggestResult suggestResult = null;
		/// <summary>
		/// Guards only the swap of the suggestResult reference between the worker thread and the UI
		/// thread.
		/// </summary>
		private readonly object suggestLock = new object();

		/// <summary>
		/// 選択中の検索エンジン (Program.GetEngineIndex / GetEngineInfo の添え字)
		/// </summary>
		public int SelectedEngineIndex
		{
			get { return this.selectedEngineIndex; }
		}

		#endregion

		#region パブリック メソッド

		/// <summary>
		/// 設定を反映する (検索エンジンを記憶しない場合は先頭のエンジンに戻す)
		/// </summary>
		public void ReadSetting()
		{
			// 検索エンジンの一覧が変わっていても、同じ名前のエンジンを選び直す
			int index = (this.selectedEngineName == null) ? -1 : Program.GetEngineIndex(this.selectedEngineName);
			// Falls back to the first engine when memorising is off or the remembered name is no
			// longer found (index -1).
			SetEngine((Program.Main_MemorizeEngine && index >= 0) ? index : 0);
			if (this.Visible)
			{
				// Applies a changed opacity at once while the form is shown.
				this.Opacity = Program.FormOpacity;
				UpdateList();
			}
		}

		/// <summary>
		/// コマンドの一覧を Program.CommandList / CommandDic から作り直す
		/// </summary>
		public void ReadCommandList()
		{
			// The list is rebuilt from nothing on every call.
			this.commandItemList.Clear();
			HashSet<string> names = new HashSet<string>();
			foreach (string name in Program.CommandList)
			{
				// 同じ名前は CommandList に重複して入るので一つにする
				if (!Program.CommandDic.ContainsKey(name) || !names.Add(name))
				{
					continue;
				}
				CommandInfo info = Program.CommandDic[name];
				// アイコンの無いコマンド (Target が無い) はコマンドラインランチャーのアイコン
				Image image = GetIconImage(info.ApplicationIcon) ?? this.commandImage;
				// Data holds the CommandInfo, which ExecuteCommand casts back; the command's
				// Comment becomes the tooltip.
				this.commandItemList.Add(CreateItem(info.Name, info.Name, image, info, info.Comment));
			}
			if (this.Visible)
			{
				UpdateList();
			}
		}

		/// <summary>
		/// 検索エンジンの一覧を表示する (上下キーと Enter、またはクリックで選ぶ)
		/// </summary>
		public void ShowEngineList()
		{
			// Setting this status first makes UpdateList return early, so typing cannot replace
			// the engine list.
			Program.Status = ProgramStatus.SelectingSearchEngine;
			List<IconListBoxItem> items = new List<IconListBoxItem>();
			EngineInfo engine;
			// Stops at the first index for which GetEngineInfo returns null. Data is the int
			// index, which Execute casts back.
			for (int i = 0; (engine = Program.GetEngineInfo(i)) != null; i++)
			{
				items.Add(CreateItem(engine.Name, engine.Name, engine.IconImage, i, engine.Display));
			}
			SetList(ListMode.Engine, items);
			// The stored index can be past the end if the engine list has shrunk.
			if (this.selectedEngineIndex < items.Count)
			{
				this.iconListBox.SelectedIndex = this.selectedEngineIndex;
			}
			// Keeps focus on the text box so its KeyDown handler receives Up, Down and Enter.
			this.SearchTextBox.Focus();
		}

		/// <summary>
		/// フォームの表示状態を変更する
		/// </summary>
		/// <param name="visible">フォームの表示状態</param>
		public void DoVisibleChange(bool visible)
		{
			if (visible)
			{
				Program.Status = ProgramStatus.MainFormOpen;
				if (!Program.Main_MemorizeEngine)
				{
					SetEngine(0);
				}
				// Only on the hidden-to-shown step: clears the text without a rebuild, resets the
				// history pointer, builds the empty-input list and centres the form. For example,
				// a 1920x1040 work area at 0,0 and a 416x34 form give location (752, 503).
				if (!this.Visible)
				{
					// フェードインする場合は Timer が FormOpacity まで上げる
					this.Opacity = Program.Main_FadeIn ? 0 : Program.FormOpacity;
					SetText("", true);
					Program.CommandHistoryIndex = 0;
					UpdateList();
					Rectangle screen = Screen.PrimaryScreen.WorkingArea;
					this.Location = new Point(screen.Left + (screen.Width - this.Width) / 2, screen.Top + (screen.Height - this.Height) / 2);
					this.Visible = true;
					// Timer_Tick consumes this flag to bring the form to the front once it is
					// visible.
					this.activatePending = true;
				}
			}
			else
			{
				// Stopping the timer keeps the fade from raising the opacity of a hidden form.
				this.Timer.Stop();
				this.Visible = false;
				Program.Status = ProgramStatus.Waiting;
				this.Status = MainFormStatus.Hide;
				SetText("", true);
				// An empty list shrinks the form back to iconListBox.Top, so the next show starts
				// at the bare input height.
				SetList(ListMode.None, null);
				// 表示前のウィンドウにフォーカスを戻す
				if (this.BeforeHWnd != IntPtr.Zero)
				{
					Win32.SetForegroundWindow(this.BeforeHWnd);
				}
			}
		}

		#endregion

		#region 検索エンジン

		/// <summary>
		/// 検索エンジンを選択する
		/// </summary>
		/// <param name="index">Program.GetEngineInfo の添え字</param>
		private void SetEngine(int index)
		{
			// An out-of-range index falls back to 0. If even engine 0 is missing, only the index
			// is stored and the icon and label are left unchanged.
			EngineInfo engine = Program.GetEngineInfo(index);
			if (engine == null)
			{
				index = 0;
				engine = Program.GetEngineInfo(0);
			}
			this.selectedEngineIndex = index;
			if (engine != null)
			{
				this.selectedEngineName = engine.Name;
				this.pictureBox_engine.Image = engine.IconImage;
				this.label_display.Text = engine.Display;
			}
		}

		/// <summary>
		/// 検索エンジンのホットキーでエンジンを切り替える
		/// 同じホットキーを持つエンジンが複数ある場合は押すたびに次のエンジンにする
		/// </summary>
		/// <param name="code">ホットキー</param>
		private void SelectEngineFromHotKey(int code)
		{
			EngineInfo engine = Program.GetEngineInfoFromHotKey(code);
			// null は選択中のエンジンだけがこのキーを持つ場合
			if (engine != null)
			{
				// The index is looked up by name, so duplicate names resolve to the first engine
				// with that name.
				SetEngine(Program.GetEngineIndex(engine.Name));
			}
			// Runs whether or not the engine changed, leaving engine selection and rebuilding the
			// list for the current engine.
			EndEngineList();
		}

		/// <summary>
		/// 検索エンジンの選択を終えて入力に戻る
		/// </summary>
		private void EndEngineList()
		{
			// Status is reset only from the selecting state, so calls made in other states leave
			// it alone.
			if (Program.Status == ProgramStatus.SelectingSearchEngine)
			{
				Program.Status = ProgramStatus.MainFormOpen;
			}
			UpdateList();
		}

		#endregion

		#region 一覧

		/// <summary>
		/// 入力と検索エンジンに合わせて一覧を作り直す
		/// </summary>
		private void UpdateList()
		{
			if (Program.Status == ProgramStatus.SelectingSearchEngine)
			{
				return;
			}
			EngineInfo engine = Program.GetEngineInfo(this.selectedEngineIndex);
			string text = this.SearchTextBox.Text;
			if (engine == null)
			{
				SetList(ListMode.None, null);
				return;
			}
			switch (engine.Type)
			{
				case 0:
					SetList(ListMode.Command, GetCommandItems(text));
					break;
				case 1:
					SetList(ListMode.File, GetFileItems(text));
					break;
				default:
					// サジェストは取得できたら SuggestEnd で表示する
					SetList(ListMode.Suggest, null);
					// The list is cleared first, so the previous engine's items do not stay while
					// the suggestions load; blank input requests nothing.
					RequestSuggest(engine, text);
					break;
			}
		}

		/// <summary>
		/// 一覧の内容を設定し、行数に合わせてフォームの高さを変える
		/// </summary>
		private void SetList(ListMode mode, List<IconListBoxItem> items)
		{
			this.listMode = mode;
			this.iconListBox.BeginUpdate();
			this.iconListBox.Items.Clear();
			if (items != null)
			{
				foreach (IconListBoxItem item in items)
				{
					this.iconListBox.Items.Add(item);
				}
			}
			this.iconListBox.EndUpdate();
			// Capped at LIST_MAX_ROWS; further items are reached by scrolling.
			int rows = Math.Min(this.iconListBox.Items.Count, LIST_MAX_ROWS);
			// Adds 2 pixels for the FixedSingle border. Three items give 3 * 18 + 2 = 56.
			this.iconListBox.Height = rows * this.iconListBox.ItemHeight + 2;
			this.iconListBox.Visible = rows > 0;
			// 枠の無いフォームなので Size がそのまま ClientSize になる
			this.Height = (rows > 0) ? this.iconListBox.Bottom + 6 : this.iconListBox.Top;
			this.Invalidate();
		}

		/// <summary>
		/// 一覧の項目を作る
		/// </summary>
		private static IconListBoxItem CreateItem(string name, string text, Image image, object data, string toolTipText)
		{
			IconListBoxItem item = new IconListBoxItem();
			item.Name = name;
			item.Text = text;
			item.IconImage = image;
			item.Data = data;
			item.ToolTipText = toolTipText;
			return item;
		}

		/// <summary>
		/// アイコンを一覧用の画像にする
		/// </summary>
		private Image GetIconImage(Icon icon)
		{
			// Returning null lets callers use ?? to pick a default image.
			if (icon == null)
			{
				return null;
			}
			Image image;
			// Each Icon key is converted with ToBitmap once; later calls return the cached Image.
			if (!this.iconImageDic.TryGetValue(icon, out image))
			{
				image = icon.ToBitmap();
				this.iconImageDic.Add(icon, image);
			}
			return image;
		}

		/// <summary>
		/// 一覧の選択を移動する (-1 は入力欄に戻る)
		/// </summary>
		private void MoveSelection(int step)
		{
			int count = this.iconListBox.Items.Count;
			if (count == 0)
			{
				return;
			}
			int index = this.iconListBox.SelectedIndex + step;
			// Clamps to the range -1 to count - 1, where -1 means no selection. With count 3,
			// index 2 and step +1 stays at 2; index 0 and step -1 gives -1.
			this.iconListBox.SelectedIndex = Math.Max(-1, Math.Min(count - 1, index));
		}

		#endregion

		#region コマンドラインランチャー

		/// <summary>
		/// 入力したコマンド名に合うコマンドの一覧
		/// 引数がある場合はコマンド名が一致するものだけ
		/// </summary>
		private List<IconListBoxItem> GetCommandItems(string text)
		{
			if (text.Trim().Length == 0)
			{
				// A null list makes SetList hide the list.
				return null;
			}
			string[] args = Program.ParseCommand(text);
			string name = args[0].TrimEnd();
			List<IconListBoxItem> items = new List<IconListBoxItem>();
			foreach (IconListBoxItem item in this.commandItemList)
			{
				// With only a name, matching is by prefix; once arguments follow, the name must
				// match exactly. "no" lists notepad and notes, while "notepad a.txt" lists only
				// notepad.
				if (args.Length == 1 ? item.Name.StartsWith(name, StringComparison.OrdinalIgnoreCase)
					: item.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
				{
					items.Add(item);
				}
			}
			return items;
		}

		/// <summary>
		/// コマンドを実行する
		/// 名前の無い入力は @default コマンドに入力全体を引数として渡す
		/// </summary>
		private void ExecuteCommand(IconListBoxItem item)
		{
			string text = this.SearchTextBox.Text;
			if (this.listMode == ListMode.History && item != null)
			{
				// In history mode the selected history line replaces the typed text.
				text = (string)item.Data;
			}
			if (text.Trim().Length == 0)
			{
				return;
			}
			string[] args = Program.ParseCommand(text);
			string name = args[0].TrimEnd();
			// args[1..] joined with single spaces; with no arguments the count is 0, giving "".
			string arguments = string.Join(" ", args, 1, args.Length - 1);
			CommandInfo command;
			if (this.listMode == ListMode.Command && item != null)
			{
				// A selected list item wins over the typed name. Typing "no x" and choosing
				// notepad records "notepad x".
				command = (CommandInfo)item.Data;
				// 履歴には選んだコマンドを入力した引数と共に記録する
				text = (arguments.Length == 0) ? command.Name : command.Name + " " + arguments;
			}
			else if (Program.CommandDic.ContainsKey(name))
			{
				command = Program.CommandDic[name];
			}
			else if (Program.CommandDic.ContainsKey(Program.DefaultCommand))
			{
				command = Program.CommandDic[Program.DefaultCommand];
				// An unknown name falls to the default command, with the whole input as its
				// arguments.
				arguments = text;
			}
			else
			{
				// With no default command nothing happens and the form stays open.
				return;
			}
			// 履歴に追加して保存する
			Program.AddHistoryList(text);
			// Resets the history pointer so the next Up starts again from the newest entry.
			Program.CommandHistoryIndex = 0;
			Program.WriteCommandHistoryList();
			// Hides the form first, which returns focus to the earlier window before the process
			// starts.
			DoVisibleChange(false);
			if (!string.IsNullOrEmpty(command.Arguments))
			{
				// The configured arguments come first: "-n" plus typed "a.txt" gives "-n a.txt".
				arguments = (arguments.Length == 0) ? command.Arguments : command.Arguments + " " + arguments;
			}
			StartProcess(command.Target, arguments, command.Path);
		}

		/// <summary>
		/// 空の入力欄で上下キーを押した時に履歴を呼び出す
		/// </summary>
		/// <param name="step">1 で古い履歴、-1 で新しい履歴</param>
		private void MoveHistory(int step)
		{
			// CommandHistoryIndex は表示中の履歴の位置 + 1 (0 は履歴を表示していない)
			int index = Program.CommandHistoryIndex + step;
			// Valid range is 0 to Count. With three entries, Up on an empty box gives index 1: it
			// selects row 0 and shows CommandHistoryList[0].
			if (index < 0 || index > Program.CommandHistoryList.Count)
			{
				return;
			}
			Program.CommandHistoryIndex = index;
			if (index == 0)
			{
				SetText("", true);
				SetList(ListMode.None, null);
				return;
			}
			List<IconListBoxItem> items = new List<IconListBoxItem>();
			// One bitmap is shared by every history row built in this call.
			Image image = Resources.IconHistory.ToBitmap();
			foreach (string history in Program.CommandHistoryList)
			{
				// Data is the history string, which ExecuteCommand runs in History mode.
				items.Add(CreateItem(history, history, image, history, null));
			}
			SetList(ListMode.History, items);
			this.iconListBox.SelectedIndex = index - 1;
			// keepList true stops TextChanged from resetting CommandHistoryIndex or rebuilding the
			// list.
			SetText(Program.CommandHistoryList[index - 1], true);
		}

		/// <summary>
		/// プロセスを開始する (文書や URL はシェルで開く)
		/// </summary>
		private void StartProcess(string fileName, string arguments, string workingDirectory)
		{
			ProcessStartInfo info = new ProcessStartInfo(fileName, arguments ?? "");
			info.UseShellExecute = true;
			// The working directory is set only when it exists; otherwise the default is used.
			if (!string.IsNullOrEmpty(workingDirectory) && Directory.Exists(workingDirectory))
			{
				info.WorkingDirectory = workingDirectory;
			}
			try
			{
				try
				{
					// using disposes only the Process object, so the started program is not waited
					// on; a null return is accepted by using.
					using (Process.Start(info))
					{
					}
				}
				catch (Win32Exception)
				{
					// On non-Unix platforms the error is rethrown to the outer catch.
					if (Environment.OSVersion.Platform != PlatformID.Unix)
					{
						throw;
					}
					// Mono 6 はシェル実行で文書や URL を開けない (実行ファイル以外は xdg-open に渡す)
					info.Arguments = "\"" + fileName + "\"" + (info.Arguments.Length > 0 ? " " + info.Arguments : "");
					info.FileName = "xdg-open";
					info.UseShellExecute = false;
					using (Process.Start(info))
					{
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure shows an error balloon for 10 seconds with the target and the
				// message, instead of throwing into the UI.
				this.notifyIcon1.ShowBalloonTip(10000, "実行できません", fileName + "\n" + ex.Message, ToolTipIcon.Error);
			}
		}

		#endregion

		#region ファイル検索

		/// <summary>
		/// 入力したパスに合うフォルダとファイルの一覧
		/// 空の場合はデスクトップ、ドキュメントとドライブ
		/// </summary>
		private List<IconListBoxItem> GetFileItems(string text)
		{
			// ParseFile's first element is the path; ExecuteFile uses the rest as arguments.
			string path = (text.Length == 0) ? "" : Program.ParseFile(text)[0];
			// pos is the index after the last separator, or 0 when there is none. "C:\Win" gives
			// pos 3, so dir is "C:\" and name is "Win".
			int pos = path.LastIndexOfAny(separators) + 1;
			// ライブラリ (ドキュメント\ など)
			int first = path.IndexOfAny(separators);
			string library = (first < 0) ? path : path.Substring(0, first);
			// Matches only a bare library name, or a name followed by one separator. "ピクチャ\ab"
			// lists that library filtered by "ab", while "ピクチャ\x\y" falls through to an ordinary
			// path lookup.
			if (Array.IndexOf(libraryNames, library) >= 0 && (first < 0 || first + 1 == pos))
			{
				return GetLibraryItems(library, (first < 0) ? "" : path.Substring(pos));
			}
			List<IconListBoxItem> items = new List<IconListBoxItem>();
			// 区切りの無い入力はルートの項目から選ぶ
			if (pos == 0)
			{
				foreach (IconListBoxItem item in GetRootItems())
				{
					// An empty path matches every root item.
					if (item.Text.StartsWith(path, StringComparison.OrdinalIgnoreCase))
					{
						items.Add(item);
					}
				}
				return items;
			}
			string dir = path.Substring(0, pos);
			string name = path.Substring(pos);
			string[] dirs;
			string[] files;
			try
			{
				// Uses the pattern name + "*"; any exception, such as a missing folder or denied
				// access, returns the empty list.
				dirs = Directory.GetDirectories(dir, name + "*");
				files = Directory.GetFiles(dir, name + "*");
			}
			catch (Exception)
			{
				return items;
			}
			// Folders come before files, each group sorted without regard to case.
			Array.Sort(dirs, StringComparer.OrdinalIgnoreCase);
			Array.Sort(files, StringComparer.OrdinalIgnoreCase);
			Image directoryImage = GetIconImage(Program.DirectoryIcon);
			foreach (string d in dirs)
			{
				string fileName = Path.GetFileName(d);
				// Name, Data and tooltip keep the directory as typed plus the leaf name; Text
				// shows only the leaf.
				items.Add(CreateItem(dir + fileName, fileName, directoryImage, dir + fileName, dir + fileName));
			}
			foreach (string f in files)
			{
				string fileName = Path.GetFileName(f);
				items.Add(CreateItem(dir + fileName, fileName, GetFileImage(f), dir + fileName, dir + fileName));
			}
			return items;
		}

		/// <summary>
		/// ルートの項目 (デスクトップ、ドキュメント、ドライブ)
		/// </summary>
		private List<IconListBoxItem> GetRootItems()
		{
			List<IconListBoxItem> items = new List<IconListBoxItem>();
			string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
			if (Directory.Exists(desktop))
			{
				items.Add(CreateItem(desktop, "デスクトップ", Resources.IconDesktop.ToBitmap(), desktop, desktop));
			}
			string document = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
			if (Directory.Exists(document))
			{
				items.Add(CreateItem(document, "ドキュメント", Resources.IconDocument.ToBitmap(), document, document));
			}
			ReadRootDriveList();
			// The drive items come from RootDriveList, which was refreshed just above.
			items.AddRange(Program.RootDriveList);
			return items;
		}

		/// <summary>
		/// ドライブの一覧を読み直す (CD やリムーバブルディスクの抜き差しがあるため表示ごとに読む)
		/// </summary>
		private void ReadRootDriveList()
		{
			Program.RootDriveList.Clear();
			// Windows のドライブ (Windows 以外ではルート)
			string system = string.IsNullOrEmpty(Environment.SystemDirectory)
				? Path.DirectorySeparatorChar.ToString() : Path.GetPathRoot(Environment.SystemDirectory);
			foreach (DriveInfo drive in DriveInfo.GetDrives())
			{
				Icon icon;
				switch (drive.DriveType)
				{
					case DriveType.CDRom:
						icon = Resources.IconDriveCD;
						break;
					case DriveType.Fixed:
						icon = string.Equals(drive.Name, system, StringComparison.OrdinalIgnoreCase) ? Resources.IconDriveWin : Resources.IconDriveFix;
						break;
					case DriveType.Network:
						icon = Resources.IconDriveNet;
						break;
					case DriveType.Removable:
						icon = Resources.IconDriveRem;
						break;
					default:
						// RAM ディスクや仮想ファイルシステムは表示しない
						continue;
				}
				// Data is the drive name, such as "C:\", so ExecuteFile sees a trailing separator
				// and only puts it into the box.
				Program.RootDriveList.Add(CreateItem(drive.Name, drive.Name, icon.ToBitmap(), drive.Name, drive.Name));
			}
		}

		/// <summary>
		/// ライブラリ (ドキュメント、ピクチャ、ビデオ、ミュージック) の項目
		/// </summary>
		private List<IconListBoxItem> GetLibraryItems(string name, string prefix)
		{
			List<IconListBoxItem> items = new List<IconListBoxItem>();
			ShellLibrary library;
			try
			{
				// Any exception or a null library gives an empty list.
				library = Program.GetShellLibrary(name);
			}
			catch (Exception)
			{
				return items;
			}
			if (library == null)
			{
				return items;
			}
			foreach (ShellObject o in library)
			{
				string fileName = Path.GetFileName(o.ParsingName);
				// An empty prefix matches every entry.
				if (!fileName.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}
				Image image;
				try
				{
					image = Program.GetBitmap(o);
				}
				catch (Exception)
				{
					// サムネイルは WPF が必要 (無い場合は通常のアイコン)
					image = Directory.Exists(o.ParsingName) ? GetIconImage(Program.DirectoryIcon) : GetFileImage(o.ParsingName);
				}
				items.Add(CreateItem(o.ParsingName, fileName, image, o.ParsingName, o.ParsingName));
			}
			return items;
		}

		/// <summary>
		/// ファイルのアイコン (拡張子ごとに Program.ExtIconCacheDic に保持する)
		/// </summary>
		private Image GetFileImage(string path)
		{
			// Keyed by lower-case extension, so all files of one extension share an icon; files
			// without an extension share the key "".
			string ext = Path.GetExtension(path).ToLower();
			Icon icon;
			if (!Program.ExtIconCacheDic.TryGetValue(ext, out icon))
			{
				try
				{
					Win32.SHFILEINFO shinfo = new Win32.SHFILEINFO();
					// Asks the shell for a small icon handle for this path.
					Win32.SHGetFileInfo(path, 0, ref shinfo, Marshal.SizeOf(shinfo), Win32.SHGFI_ICON | Win32.SHGFI_SMALLICON);
					icon = (shinfo.hIcon == IntPtr.Zero) ? null : Icon.FromHandle(shinfo.hIcon);
				}
				catch (Exception)
				{
					icon = null;
				}
				// A null icon is cached too, so a failed lookup is not repeated for that
				// extension.
				Program.ExtIconCacheDic[ext] = icon;
			}
			return GetIconImage(icon);
		}

		/// <summary>
		/// フォルダはその中身を表示し、ファイルはシェルで開く
		/// </summary>
		private void ExecuteFile(IconListBoxItem item)
		{
			string text = this.SearchTextBox.Text;
			if (item == null && text.Trim().Length == 0)
			{
				return;
			}
			string[] args = Program.ParseFile(text);
			// A selected item's path wins over the typed path, but the arguments still come from
			// the typed text.
			string path = (item != null) ? (string)item.Data : args[0];
			string arguments = string.Join(" ", args, 1, args.Length - 1);
			if (Directory.Exists(path))
			{
				// For a folder, the last separator used in the path (or the platform default) is
				// added if missing: "C:\Users" becomes "C:\Users\". SetText then rebuilds the list
				// with its contents.
				if (path.LastIndexOfAny(separators) != path.Length - 1)
				{
					int pos = path.LastIndexOfAny(separators);
					path += (pos >= 0) ? path[pos] : Path.DirectorySeparatorChar;
				}
				SetText(path, false);
				return;
			}
			// A path that is neither a folder nor a file does nothing.
			if (File.Exists(path))
			{
				DoVisibleChange(false);
				StartProcess(path, arguments, Path.GetDirectoryName(path));
			}
		}

		#endregion

		#region Web 検索

		/// <summary>
		/// 検索語を検索エンジンの文字コードで URL エンコードする
		/// </summary>
		private static string EncodeQuery(string text, string encoding)
		{
			return HttpUtility.UrlEncode(text, GetEncoding(encoding));
		}

		/// <summary>
		/// 検索エンジンの文字コード (不明な場合は UTF-8)
		/// </summary>
		private static Encoding GetEncoding(string name)
		{
			try
			{
				// Null, empty or unknown names (GetEncoding throws ArgumentException) give UTF-8.
				return string.IsNullOrEmpty(name) ? Encoding.UTF8 : Encoding.GetEncoding(name);
			}
			catch (ArgumentException)
			{
				return Encoding.UTF8;
			}
		}

		/// <summary>
		/// 検索する (SearchUrl の %s を検索語に置き換えて開く)
		/// </summary>
		private void ExecuteSearch(EngineInfo engine, IconListBoxItem item)
		{
			// In Suggest mode a selected suggestion replaces the typed text.
			string query = (this.listMode == ListMode.Suggest && item != null) ? (string)item.Data : this.SearchTextBox.Text;
			if (query.Trim().Length == 0 || string.IsNullOrEmpty(engine.SearchUrl))
			{
				return;
			}
			// Every %s is replaced; with UTF-8 the query "a b" becomes "a+b".
			string url = engine.SearchUrl.Replace("%s", EncodeQuery(query, engine.Encoding));
			DoVisibleChange(false);
			StartProcess(url, null, null);
		}

		/// <summary>
		/// サジェストを別スレッドで取得する (終わると WM_SUGGEST_END を送る)
		/// </summary>
		private void RequestSuggest(EngineInfo engine, string text)
		{
			// Nothing is requested for blank input or an engine with no SuggestUrl, so the list
			// stays empty.
			if (string.IsNullOrEmpty(engine.SuggestUrl) || text.Trim().Length == 0)
			{
				return;
			}
			string url = engine.SuggestUrl.Replace("%s", EncodeQuery(text, engine.Encoding));
			string encoding = engine.Encoding;
			// Values are captured on the UI thread; the worker touches only these locals and
			// suggestResult.
			int engineIndex = this.selectedEngineIndex;
			// Handle はこのスレッドで取得しておく
			IntPtr hWnd = this.IsHandleCreated ? this.Handle : IntPtr.Zero;
			System.Threading.Thread thread = new System.Threading.Thread(delegate()
			{
				SuggestResult result = new SuggestResult();
				result.EngineIndex = engineIndex;
				result.Query = text;
				result.Items = GetSuggest(url, encoding);
				lock (this.suggestLock)
				{
					// A later result overwrites an earlier one; only the newest is kept.
					this.suggestResult = result;
				}
				// Without a handle the result is stored but no message is posted.
				if (hWnd != IntPtr.Zero)
				{
					Win32.PostMessage(hWnd, Program.WM_SUGGEST_END, IntPtr.Zero, IntPtr.Zero);
				}
			});
			// A background thread does not keep the process alive on exit.
			thread.IsBackground = true;
			thread.Start();
		}

		/// <summary>
		/// サジェストを取得する (応答が無い場合やエラーの場合は null)
		/// </summary>
		private static string[] GetSuggest(string url, string encoding)
		{
			try
			{
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
				request.UserAgent = Program.UserAgent;
				using (WebResponse response = request.GetResponse())
				using (StreamReader reader = new StreamReader(response.GetResponseStream(), GetEncoding(encoding)))
				{
					return ParseSuggest(reader.ReadToEnd());
				}
			}
			catch (Exception)
			{
				// Any failure, including network, parse or cast errors, gives null, which
				// SuggestEnd ignores.
				return null;
			}
		}

		/// <summary>
		/// OpenSearch のサジェスト ["検索語", ["候補1", "候補2", ...], ...] から候補を取り出す
		/// </summary>
		private static string[] ParseSuggest(string json)
		{
			object[] suggest = (object[])new JavaScriptSerializer().DeserializeObject(json);
			// The second element is the candidate array: ["ab",["abc","abd"]] gives {"abc","abd"}.
			return Array.ConvertAll((object[])suggest[1], delegate(object o) { return (string)o; });
		}

		/// <summary>
		/// サジェストの取得が終わった (WM_SUGGEST_END)
		/// 入力がその時のままなら候補を表示する
		/// </summary>
		private void SuggestEnd(ref Message m)
		{
			SuggestResult result;
			lock (this.suggestLock)
			{
				result = this.suggestResult;
			}
			// Discards the result when status is not MainFormOpen (for example while the engine
			// list is open), or when the engine or text changed after the request.
			if (result == null || result.Items == null || Program.Status != ProgramStatus.MainFormOpen
				|| result.EngineIndex != this.selectedEngineIndex || result.Query != this.SearchTextBox.Text)
			{
				return;
			}
			EngineInfo engine = Program.GetEngineInfo(this.selectedEngineIndex);
			List<IconListBoxItem> items = new List<IconListBoxItem>();
			foreach (string s in result.Items)
			{
				// Data is the suggestion text, which ExecuteSearch sends as the query.
				items.Add(CreateItem(s, s, engine.IconImage, s, null));
			}
			SetList(ListMode.Suggest, items);
		}

		#endregion

		#region 入力

		/// <summary>
		/// 入力欄の文字列を設定する
		/// </summary>
		/// <param name="text">文字列</param>
		/// <param name="keepList">一覧を作り直さない</param>
		private void SetText(string text, bool keepList)
		{
			// The flag is read by TextChanged and cleared right after, so it never outlasts this
			// call; the caret then moves to the end.
			this.textChanging = keepList;
			this.SearchTextBox.Text = text;
			this.SearchTextBox.SelectionStart = text.Length;
			this.textChanging = false;
		}

		/// <summary>
		/// Enter: 選択中の項目または入力を実行する
		/// </summary>
		private void Execute()
		{
			IconListBoxItem item = this.iconListBox.SelectedItem as IconListBoxItem;
			if (this.listMode == ListMode.Engine)
			{
				if (item != null)
				{
					// Data is the int index stored by ShowEngineList.
					SetEngine((int)item.Data);
				}
				EndEngineList();
				return;
			}
			EngineInfo engine = Program.GetEngineInfo(this.selectedEngineIndex);
			if (engine == null)
			{
				return;
			}
			switch (engine.Type)
			{
				case 0:
					ExecuteCommand(item);
					break;
				case 1:
					ExecuteFile(item);
					break;
				default:
					ExecuteSearch(engine, item);
					break;
			}
		}

		/// <summary>
		/// ランチャーのキー処理
		/// </summary>
		/// <returns>処理した場合 true</returns>
		private bool ProcessLauncherKey(Keys key)
		{
			switch (key)
			{
				case Keys.Escape:
					// In the engine list Escape only closes the list; otherwise it hides the form.
					if (this.listMode == ListMode.Engine)
					{
						EndEngineList();
					}
					else
					{
						DoVisibleChange(false);
					}
					return true;
				case Keys.Enter:
					Execute();
					return true;
				case Keys.Up:
				case Keys.Down:
					// Up is -1; history gets -step, so Up moves to older entries.
					int step = (key == Keys.Up) ? -1 : 1;
					EngineInfo engine = Program.GetEngineInfo(this.selectedEngineIndex);
					// コマンドラインランチャーの空の入力欄 (または履歴の表示中) は履歴
					if (engine != null && engine.Type == 0 && this.listMode != ListMode.Engine
						&& (this.SearchTextBox.Text.Length == 0 || this.listMode == ListMode.History))
					{
						MoveHistory(-step);
					}
					else
					{
						MoveSelection(step);
					}
					return true;
			}
			return false;
		}

		#endregion

		#region フォーム部品イベント

		private void SearchTextBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (ProcessLauncherKey(e.KeyCode))
			{
				e.Handled = true;
				// SuppressKeyPress also stops the KeyPress and the text box's default handling of
				// the keys consumed here.
				e.SuppressKeyPress = true;
			}
		}

		private void SearchTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			// 検索エンジンの選択中は入力しない
			if (this.listMode == ListMode.Engine)
			{
				// Blocks typed characters while the engine list is shown.
				e.Handled = true;
			}
		}

		private void SearchTextBox_TextChanged(object sender, EventArgs e)
		{
			// 入力欄が空の間は検索エンジンの説明 (Display) を表示する
			this.label_display.Visible = this.SearchTextBox.Text.Length == 0;
			if (this.textChanging)
			{
				return;
			}
			// A user edit leaves history browsing.
			Program.CommandHistoryIndex = 0;
			UpdateList();
		}

		private void label_display_Click(object sender, EventArgs e)
		{
			this.SearchTextBox.Focus();
		}

		private void iconListBox_MouseClick(object sender, MouseEventArgs e)
		{
			// IndexFromPoint returns -1 when the click is not on an item.
			int index = this.iconListBox.IndexFromPoint(e.Location);
			if (index >= 0)
			{
				this.iconListBox.SelectedIndex = index;
				Execute();
			}
			// Execute may have hidden the form, so focus is restored only if it is still visible,
			// for example after opening a folder or choosing an engine.
			if (this.Visible)
			{
				this.SearchTextBox.Focus();
			}
		}

		/// <summary>
		/// フェードイン
		/// </summary>
		private void Timer_Tick(object sender, EventArgs e)
		{
			// 表示が終わってからもう一度前面に出す (X Window System では表示前のウィンドウに
			// フォーカスを移せないため)
			if (this.activatePending && this.Visible)
			{
				this.activatePending = false;
				Program.ForceForegroundWindow(this.Handle);
				this.SearchTextBox.Focus();
			}
			// With FormOpacity 0.8 and FadeInSpeed 0.25, opacity goes 0, 0.25, 0.5, 0.75; then 1.0
			// is not below 0.8, so it is set to 0.8 and the timer stops.
			if (this.Visible && this.Opacity + Program.FadeInSpeed < Program.FormOpacity)
			{
				this.Opacity += Program.FadeInSpeed;
			}
			else
			{
				// Also reached when the form is hidden, which stops the timer.
				this.Opacity = Program.FormOpacity;
				this.Timer.Stop();
			}
		}

		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// 閉じずに隠す
			if (e.CloseReason == CloseReason.UserClosing)
			{
				// Only user closes are cancelled; other close reasons close the form.
				e.Cancel = true;
				DoVisibleChange(false);
			}
		}

		#endregion
	}
}
