/*
 * Edits the launcher's settings in a dialog that is hidden and reused rather than closed: general
 * options and five hotkeys, the command list, six sentence groups, search engines, and a read-only
 * macro list. DoVisibleChange(true) reloads every working copy from Program and Settings, and the
 * list boxes and detail fields show and edit those copies. button_ok_Click pushes the copies back
 * through the Reflect methods, writes them to disk and has the main form reload, while closing or
 * cancelling only hides the form, so unsaved edits are dropped at the next show. The command,
 * sentence and engine lists share one pattern: MouseDown, MouseMove and MouseUp drive the
 * IconListBox Status to start a drag or open an editor, and DragDrop moves the list box row and
 * the working list entry with the same indexes. Files dropped on the form, the tab control or the
 * command page open AddCommandForm through a posted Program.WM_APP_SHOWFORM message that WndProc
 * handles.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Cyvino.Components;
using Cyvino.Utils;

using Cyvino.Passer.Macro;
using System.Text;

namespace Cyvino.Passer {
	/// <summary>
	/// 设置窗口
	/// </summary>
	public class SettingForm : Form {

		/// <summary>
		/// Set by a drop handler just before it posts Program.WM_APP_SHOWFORM, and read and cleared in
		/// WndProc.
		/// </summary>
		public Form TargetForm;

		// 快捷键输入重复检查
		private Dictionary<int, int> checkHotKeyDic = new Dictionary<int, int>();

		/// <summary>
		/// Command keys in the order the list box shows and ReflectCommandList saves. A drag
		/// reorder or a delete changes this list, and the refresh branch of ReadCommandList
		/// rebuilds the list box from it.
		/// </summary>
		private List<String> commandListTmp = new List<string>();
		/// <summary>
		/// The getter hands out the field itself, so a caller that adds to or removes from it
		/// changes the working list directly.
		/// </summary>
		public List<String> CommandListTmp { get { return commandListTmp; } }
		/// <summary>
		/// Maps each command key to its CommandInfo, which is the same object Program.CommandDic
		/// holds. Every key in commandListTmp must be present here, because the refresh branch of
		/// ReadCommandList and ReflectCommandList both index it with each list key.
		/// </summary>
		private Dictionary<String, CommandInfo> commandDicTmp = new Dictionary<string, CommandInfo>();
		public Dictionary<String, CommandInfo> CommandDicTmp { get { return commandDicTmp; } }

		/// <summary>
		/// Six sentence groups, matching radio buttons 0 through 5. Each group is a working copy,
		/// written back to Program only on OK.
		/// </summary>
		private List<SentenceInfo>[] sentenceGroupListTmp = new List<SentenceInfo>[6];
		/// <summary>
		/// As with the other getters, the array itself is returned, so changing one of its lists
		/// changes the working copy.
		/// </summary>
		public List<SentenceInfo>[] SentenceGroupListTmp { get { return sentenceGroupListTmp; } }

		/// <summary>
		/// Maps each Program.MacroDic key to a new MacroInfo that wraps the same macro object and
		/// carries its list box row. It is rebuilt by every ReadMacroList, and no method in this
		/// class writes it back to Program.
		/// </summary>
		private Dictionary<String, MacroInfo> macroDicTmp = new Dictionary<string, MacroInfo>();
		public Dictionary<String, MacroInfo> MacroDicTmp { get { return macroDicTmp; } }

		/// <summary>
		/// Working names for the six groups, indexed like sentenceGroupListTmp. ChangeSentenceGroup
		/// shows entry SentenceRadio in the group box, the box's TextChanged handler stores edits
		/// back here, and ReflectSentenceList copies all six to Program.sentenceGroupName.
		/// </summary>
		private string[] sentenceGroupNameTmp = new string[6];
		public string[] SentenceGroupNameTmp { get { return sentenceGroupNameTmp; } }

		/// <summary>
		/// 在定型文设定中选择的单选按钮
		///　绕过RadioButton的checkChanged方法调用的次数问题
		/// </summary>
		private int sentenceRadio = -1;
		/// <summary>
		/// Starts at -1, so the first radio that becomes checked always passes the != guard in its
		/// handler. It indexes both sentence arrays, so it must be 0 to 5 whenever
		/// ChangeSentenceGroup() runs; ReadSentenceList sets it to 1 on every show.
		/// </summary>
		public int SentenceRadio { get { return sentenceRadio; } }

		/// <summary>
		/// Engine keys in list order. Unlike the list box, it also keeps deleted engines, which
		/// engine_button_delete_Click appends at the end under an "@" name.
		/// </summary>
		private List<String> engineListTmp = new List<string>();
		public List<String> EngineListTmp { get { return engineListTmp; } }
		/// <summary>
		/// Maps engine names to the EngineInfo copies made in ReadEngineList, so edits stay off
		/// Program's objects. After a delete, the entry is stored under its new "@" name.
		/// </summary>
		private Dictionary<String, EngineInfo> engineDicTmp = new Dictionary<string, EngineInfo>();
		public Dictionary<String, EngineInfo> EngineDicTmp { get { return engineDicTmp; } }

		/// <summary>
		/// Exposes the tab control so a page can be chosen from outside, as SettingForm_DragDrop
		/// does here with SelectTab by page name.
		/// </summary>
		public TabControl TabControl { get { return tabControl; } }


		// 有效按键面板列表
		private static readonly List<int> acceptKeyList = new List<int>();
		/// <summary>
		/// Returns the single static list instance, so every box given it accepts the same keys.
		/// </summary>
		public static List<int> AcceptKeyList { get { return acceptKeyList; } }
		/// <summary>
		/// Fills the accepted key list once per process. Every hotkey box, including ones on other
		/// forms via AcceptKeyList, shares this list instance.
		/// </summary>
		static SettingForm() {

			// 添加快捷键
			acceptKeyList.Add((int)Keys.F1);
			// Function keys F1 to F12.
			acceptKeyList.Add((int)Keys.F2);
			acceptKeyList.Add((int)Keys.F3);
			acceptKeyList.Add((int)Keys.F4);
			acceptKeyList.Add((int)Keys.F5);
			acceptKeyList.Add((int)Keys.F6);
			acceptKeyList.Add((int)Keys.F7);
			acceptKeyList.Add((int)Keys.F8);
			acceptKeyList.Add((int)Keys.F9);
			acceptKeyList.Add((int)Keys.F10);
			acceptKeyList.Add((int)Keys.F11);
			acceptKeyList.Add((int)Keys.F12);
			// Digit row keys D1 to D9, then D0, followed by three OEM keys.
			acceptKeyList.Add((int)Keys.D1);
			acceptKeyList.Add((int)Keys.D2);
			acceptKeyList.Add((int)Keys.D3);
			acceptKeyList.Add((int)Keys.D4);
			acceptKeyList.Add((int)Keys.D5);
			acceptKeyList.Add((int)Keys.D6);
			acceptKeyList.Add((int)Keys.D7);
			acceptKeyList.Add((int)Keys.D8);
			acceptKeyList.Add((int)Keys.D9);
			acceptKeyList.Add((int)Keys.D0);
			acceptKeyList.Add((int)Keys.OemMinus);
			acceptKeyList.Add((int)Keys.Oem7);
			acceptKeyList.Add((int)Keys.Oem5);
			// Letter keys in the order Q to P, A to L and Z to M, with OEM keys between the rows.
			acceptKeyList.Add((int)Keys.Q);
			acceptKeyList.Add((int)Keys.W);
			acceptKeyList.Add((int)Keys.E);
			acceptKeyList.Add((int)Keys.R);
			acceptKeyList.Add((int)Keys.T);
			acceptKeyList.Add((int)Keys.Y);
			acceptKeyList.Add((int)Keys.U);
			acceptKeyList.Add((int)Keys.I);
			acceptKeyList.Add((int)Keys.O);
			acceptKeyList.Add((int)Keys.P);
			acceptKeyList.Add((int)Keys.Oem3);
			acceptKeyList.Add((int)Keys.Oem4);
			acceptKeyList.Add((int)Keys.A);
			acceptKeyList.Add((int)Keys.S);
			acceptKeyList.Add((int)Keys.D);
			acceptKeyList.Add((int)Keys.F);
			acceptKeyList.Add((int)Keys.G);
			acceptKeyList.Add((int)Keys.H);
			acceptKeyList.Add((int)Keys.J);
			acceptKeyList.Add((int)Keys.K);
			acceptKeyList.Add((int)Keys.L);
			acceptKeyList.Add((int)Keys.Oemplus);
			acceptKeyList.Add((int)Keys.Oem1);
			acceptKeyList.Add((int)Keys.Oem6);
			acceptKeyList.Add((int)Keys.Z);
			acceptKeyList.Add((int)Keys.X);
			acceptKeyList.Add((int)Keys.C);
			acceptKeyList.Add((int)Keys.V);
			acceptKeyList.Add((int)Keys.B);
			acceptKeyList.Add((int)Keys.N);
			acceptKeyList.Add((int)Keys.M);
			acceptKeyList.Add((int)Keys.Oemcomma);
			acceptKeyList.Add((int)Keys.OemPeriod);
			acceptKeyList.Add((int)Keys.OemQuestion);
			acceptKeyList.Add((int)Keys.Oem102);
			// Arrow keys and the six navigation keys, then Space, Back, Escape, Tab and Enter.
			acceptKeyList.Add((int)Keys.Left);
			acceptKeyList.Add((int)Keys.Up);
			acceptKeyList.Add((int)Keys.Right);
			acceptKeyList.Add((int)Keys.Down);
			acceptKeyList.Add((int)Keys.Insert);
			acceptKeyList.Add((int)Keys.Delete);
			acceptKeyList.Add((int)Keys.Home);
			acceptKeyList.Add((int)Keys.End);
			acceptKeyList.Add((int)Keys.PageUp);
			acceptKeyList.Add((int)Keys.PageDown);
			acceptKeyList.Add((int)Keys.Space);
			acceptKeyList.Add((int)Keys.Back);
			acceptKeyList.Add((int)Keys.Escape);
			acceptKeyList.Add((int)Keys.Tab);
			acceptKeyList.Add((int)Keys.Enter);
			// Modifier keys: LWin, then for Control, Alt (Keys.Menu) and Shift both the generic
			// code and the left and right codes.
			acceptKeyList.Add((int)Keys.LWin);
			acceptKeyList.Add((int)Keys.ControlKey);
			acceptKeyList.Add((int)Keys.LControlKey);
			acceptKeyList.Add((int)Keys.RControlKey);
			acceptKeyList.Add((int)Keys.Menu);
			acceptKeyList.Add((int)Keys.LMenu);
			acceptKeyList.Add((int)Keys.RMenu);
			acceptKeyList.Add((int)Keys.ShiftKey);
			acceptKeyList.Add((int)Keys.LShiftKey);
			acceptKeyList.Add((int)Keys.RShiftKey);

		}

		/// <summary>
		///  コンストラクタ
		/// </summary>
		public SettingForm() {
			// InitializeComponent has to run first because it creates the hotkey boxes wired
			// below. It also sets each box's AcceptKeys to null, which the assignments below
			// replace.
			InitializeComponent();

			// All five boxes share one accepted key list and the same focus and duplicate check
			// handlers. A new hotkey box needs the same wiring and must be added to the array in
			// hotKeyTextBox_TextChanged.
			hotKeyTextBox_Main.AcceptKeys = acceptKeyList;
			// GotFocus and LostFocus are static and use no instance state; they only publish
			// Program's focus handle and status. TextChanged runs the duplicate check across all
			// five boxes.
			hotKeyTextBox_Main.GotFocus += hotKeyTextBox_GotFocus;
			hotKeyTextBox_Main.LostFocus += hotKeyTextBox_LostFocus;
			hotKeyTextBox_Main.TextChanged += hotKeyTextBox_TextChanged;

			hotKeyTextBox_Clip.AcceptKeys = acceptKeyList;
			hotKeyTextBox_Clip.GotFocus += hotKeyTextBox_GotFocus;
			hotKeyTextBox_Clip.LostFocus += hotKeyTextBox_LostFocus;
			hotKeyTextBox_Clip.TextChanged += hotKeyTextBox_TextChanged;

			hotKeyTextBox_ClipPaste.AcceptKeys = acceptKeyList;
			hotKeyTextBox_ClipPaste.GotFocus += hotKeyTextBox_GotFocus;
			hotKeyTextBox_ClipPaste.LostFocus += hotKeyTextBox_LostFocus;
			hotKeyTextBox_ClipPaste.TextChanged += hotKeyTextBox_TextChanged;

			hotKeyTextBox_KeyRecord.AcceptKeys = acceptKeyList;
			hotKeyTextBox_KeyRecord.GotFocus += hotKeyTextBox_GotFocus;
			hotKeyTextBox_KeyRecord.LostFocus += hotKeyTextBox_LostFocus;
			hotKeyTextBox_KeyRecord.TextChanged += hotKeyTextBox_TextChanged;

			hotKeyTextBox_KeyPlay.AcceptKeys = acceptKeyList;
			hotKeyTextBox_KeyPlay.GotFocus += hotKeyTextBox_GotFocus;
			hotKeyTextBox_KeyPlay.LostFocus += hotKeyTextBox_LostFocus;
			hotKeyTextBox_KeyPlay.TextChanged += hotKeyTextBox_TextChanged;

		}

		/// <summary>
		/// 读取设定
		/// </summary>
		private void ReadSetting() {

			// Each control is loaded from the same Settings key that ReflectSetting writes, so
			// renaming a key means changing both methods.
			checkBox_fadeIn.Checked = Settings.GetBool("Passer.Main.FadeIn");
			checkBox_showBalloonWhileRecoding.Checked = Settings.GetBool("Passer.Main.ShowBalloonWhileRecoding");
			checkBox_sendRecordToClipboard.Checked = Settings.GetBool("Passer.Main.SendRecordToClipboard");
			checkBox_showScriptToolTip.Checked = Settings.GetBool("Passer.Sentence.ShowScriptToolTip");
			checkBox_memorizeEngine.Checked = Settings.GetBool("Passer.Main.MemorizeEngine");
			hotKeyTextBox_Main.HotKeycode = Settings.GetInt("Passer.HotKey.Main");
			hotKeyTextBox_Clip.HotKeycode = Settings.GetInt("Passer.HotKey.Clip");
			hotKeyTextBox_ClipPaste.HotKeycode = Settings.GetInt("Passer.HotKey.ClipPaste");
			hotKeyTextBox_KeyRecord.HotKeycode = Settings.GetInt("Passer.HotKey.KeyRecord");
			hotKeyTextBox_KeyPlay.HotKeycode = Settings.GetInt("Passer.HotKey.KeyPlay");

			// TrackBar.Value throws if the stored opacity is outside the designer range of 50 to
			// 100.
			trackBar_opacity.Value = Settings.GetInt("Passer.Form.Opacity");
			// The text box is set directly because TrackBar raises ValueChanged only when the
			// value actually changes. A stored value equal to the current one would otherwise
			// leave the readout stale.
			textBox_opacity.Text = trackBar_opacity.Value.ToString();

		}

		/// <summary>
		/// 读取宏指令列表
		/// </summary>
		public void ReadMacroList() {

			// The detail fields are cleared because rebuilding the list box drops its selection,
			// so no row is selected afterwards.
			this.macro_textBox_id.Text = "";
			this.macro_textBox_summary.Text = "";
			this.macro_textBox_description.Text = "";

			// Both collections are cleared first so that a second call does not duplicate rows.
			// Dictionary.Add would throw on a repeated key.
			this.macroDicTmp.Clear();
			this.macro_iconListBox.Items.Clear();
			foreach(string key in Program.MacroDic.Keys) {
				// A fresh MacroInfo per key wraps the same macro object from Program.MacroDic;
				// only the list box row is new.
				MacroInfo macroInfo = new MacroInfo();
				macroInfo.Macro = Program.MacroDic[key].Macro;
				macroInfo.Item = new IconListBoxItem();
				// The row's Name holds the macro Id, and the selection handler uses it as the key
				// into macroDicTmp. macroDicTmp is keyed by Program.MacroDic keys, so the lookup
				// works only where key and Id are equal.
				macroInfo.Item.Name = macroInfo.Macro.Id();
				macroInfo.Item.Text = macroInfo.Macro.Name();
				macroInfo.Item.IconImage = Properties.Resources.IconMacro.ToBitmap();
				macroInfo.Item.Romaji = Program.Ime.GetRomaji(macroInfo.Item.Text); //罗马字化后的说明文字
				// Rows appear in the enumeration order of Program.MacroDic.Keys.
				macroDicTmp.Add(key, macroInfo);
				macro_iconListBox.Items.Add(macroInfo.Item);
			}

		}

		/// <summary>
		/// 读取定型文列表
		/// </summary>
		public void ReadSentenceList() {

			// Covers all six groups, the length of sentenceGroupNameTmp.
			for(int i = 0; i < sentenceGroupNameTmp.Length; i++) {
				// Group names are strings, so editing the working name leaves
				// Program.sentenceGroupName unchanged until ReflectSentenceList.
				sentenceGroupNameTmp[i] = Program.sentenceGroupName[i];
				// Each group gets a new list holding the same SentenceInfo objects. Adding,
				// removing or reordering does not touch Program's lists until OK, but the entries
				// themselves are shared.
				sentenceGroupListTmp[i] = new List<SentenceInfo>();
				// A missing Program group leaves an empty working list rather than null.
				if(Program.SentenceGroupList[i] != null) {
					foreach(SentenceInfo info in Program.SentenceGroupList[i]) {
						sentenceGroupListTmp[i].Add(info);
					}
				}
			}

			// Setting Checked raises CheckedChanged, and the handler may already reload the group.
			// sentenceRadio is then set and ChangeSentenceGroup is called directly, so group 1 is
			// always shown after a reload.
			sentence_radio1.Checked = true; //eventで横に飛ぶ
			sentenceRadio = 1;

			ChangeSentenceGroup();

		}

		/// <summary>
		/// 读取搜索引擎列表
		/// </summary>
		public void ReadEngineList() {
			// Calls through Program.SettingForm, not this, so it reloads only if that instance is
			// the one shown.
			Program.SettingForm.ReadEngineList(false);
		}

		/// <summary>
		/// 读取命令列表
		/// </summary>
		public void ReadCommandList() {
			// Delegates to the full reload, which replaces the working command collections with
			// Program's.
			ReadCommandList(false);
		}

		/// <summary>
		/// 读取命令列表
		/// </summary>
		/// <param name="refresh">刷新：只更新列表长度，以免影响索引。</param>
		public void ReadCommandList(bool refresh) {

			// The detail fields and the icon are cleared in both branches, since the list box is
			// emptied and no row stays selected.
			this.command_textBox_name.Text = "";
			this.command_textBox_target.Text = "";
			this.command_textBox_path.Text = "";
			this.command_textBox_arguments.Text = "";
			this.command_textBox_comment.Text = "";

			this.command_pictureBox1.Image = null;

			// Refresh rebuilds only the list box from the working copies. The false branch reloads
			// the working copies from Program and throws away unsaved edits.
			if(refresh) {
				// Rows are rebuilt from commandListTmp in its current order, for example after a
				// delete, and commandDicTmp is left as it is.
				this.command_iconListBox.Items.Clear();
				foreach(string key in commandListTmp) {
					IconListBoxItem iconListBoxItem = new IconListBoxItem();
					iconListBoxItem.Name = key;
					iconListBoxItem.Text = key;
					// Each key must be in CommandDicTmp, or the lookup throws
					// KeyNotFoundException. Each row gets its own Bitmap made from the command's
					// icon.
					iconListBoxItem.IconImage = CommandDicTmp[key].ApplicationIcon.ToBitmap();
					iconListBoxItem.Type = IconListBoxType.Listitem;
					iconListBoxItem.Romaji = Program.Ime.GetRomaji(key);
					command_iconListBox.Items.Add(iconListBoxItem);
				}
			} else {
				// The working command list takes its keys in Program order, with the same
				// CommandInfo objects.
				this.commandListTmp.Clear();
				this.commandDicTmp.Clear();
				this.command_iconListBox.Items.Clear();
				// Keys are taken in Program.CommandList order, and each one must be present in
				// Program.CommandDic.
				foreach(string key in Program.CommandList) {
					commandListTmp.Add(key);
					// A key repeated in Program.CommandList would make this Add throw
					// ArgumentException, because the dictionary was just cleared and accepts each
					// key once.
					commandDicTmp.Add(key, Program.CommandDic[key]);
					IconListBoxItem iconListBoxItem = new IconListBoxItem();
					iconListBoxItem.Name = key;
					iconListBoxItem.Text = key;
					iconListBoxItem.IconImage = CommandDicTmp[key].ApplicationIcon.ToBitmap();
					iconListBoxItem.Type = IconListBoxType.Listitem;
					iconListBoxItem.Romaji = Program.Ime.GetRomaji(key);
					this.command_iconListBox.Items.Add(iconListBoxItem);
				}
			}

		}

		/// <summary>
		/// 读取搜素引擎列表
		/// </summary>
		/// <param name="refresh">刷新：只更新列表长度，以免影响索引。</param>
		public void ReadEngineList(bool refresh) {

			// All detail fields and the icon are cleared, because both branches rebuild the list
			// box without a selection.
			engine_textBox_name.Text = "";
			engine_textBox_url.Text = "";
			engine_textBox_searchUrl.Text = "";
			engine_textBox_suggestUrl.Text = "";
			engine_textBox_shortcut.Text = "";
			engine_textBox_encoding.Text = "";
			engine_textBox_display.Text = "";
			engine_textBox_comment.Text = "";

			engine_pictureBox.Image = null;

			if(refresh) {
				engine_iconListBox.Items.Clear();
				foreach(string key in engineListTmp) {
					// Engines marked Removed stay in engineListTmp but are left out of the list
					// box. After a delete, list box indexes no longer match engineListTmp indexes.
					if(!EngineDicTmp[key].Removed) { // 已删除的搜索引擎不添加
						IconListBoxItem iconListBoxItem = new IconListBoxItem();
						iconListBoxItem.Name = key;
						iconListBoxItem.Text = key;
						// The row shares the Image object held by the working EngineInfo, not a
						// copy of it.
						iconListBoxItem.IconImage = EngineDicTmp[key].IconImage;
						iconListBoxItem.Type = IconListBoxType.Listitem;
						iconListBoxItem.Romaji = null; //不需要检索
						engine_iconListBox.Items.Add(iconListBoxItem);
					}
				}
			} else {
				this.engineListTmp.Clear();
				this.engineDicTmp.Clear();
				this.engine_iconListBox.Items.Clear();
				// Rows and working keys follow Program.EngineList order, and each key must exist
				// in Program.EngineDic.
				foreach(string key in Program.EngineList) {
					engineListTmp.Add(key);
					// Each engine is copied field by field into a new EngineInfo, so edits stay
					// off Program's objects until OK. IconChanged and Removed start as false.
					EngineInfo engineInfo = new EngineInfo();
					engineInfo.Id = Program.EngineDic[key].Id;
					engineInfo.Name = Program.EngineDic[key].Name;
					engineInfo.Url = Program.EngineDic[key].Url;
					engineInfo.Shortcut = Program.EngineDic[key].Shortcut;
					engineInfo.SearchUrl = Program.EngineDic[key].SearchUrl;
					engineInfo.SuggestUrl = Program.EngineDic[key].SuggestUrl;
					engineInfo.Encoding = Program.EngineDic[key].Encoding;
					engineInfo.Display = Program.EngineDic[key].Display;
					engineInfo.Type = Program.EngineDic[key].Type;
					// Only the reference is copied, so the working copy and Program's engine hold
					// the same Image object.
					engineInfo.IconImage = Program.EngineDic[key].IconImage;
					engineInfo.IconChanged = false;
					engineInfo.Removed = false;
					// Dictionary.Add throws on a key repeated in Program.EngineList.
					engineDicTmp.Add(key, engineInfo);
					IconListBoxItem iconListBoxItem = new IconListBoxItem();
					iconListBoxItem.Name = key;
					iconListBoxItem.Text = key;
					iconListBoxItem.IconImage = EngineDicTmp[key].IconImage;
					iconListBoxItem.Type = IconListBoxType.Icon;
					iconListBoxItem.Romaji = Program.Ime.GetRomaji(key);
					this.engine_iconListBox.Items.Add(iconListBoxItem);
				}
			}

		}

		/// <summary>
		/// 反射设定
		/// </summary>
		public void ReflectSetting() {
			// These calls change Settings in memory only. The file is written afterwards by
			// Settings.Write in button_ok_Click.
			Settings.Set("Passer.Main.FadeIn", checkBox_fadeIn.Checked);
			Settings.Set("Passer.Main.ShowBalloonWhileRecoding", checkBox_showBalloonWhileRecoding.Checked);
			Settings.Set("Passer.Main.SendRecordToClipboard", checkBox_sendRecordToClipboard.Checked);
			Settings.Set("Passer.Main.MemorizeEngine", checkBox_memorizeEngine.Checked);
			Settings.Set("Passer.Sentence.ShowScriptToolTip", checkBox_showScriptToolTip.Checked);
			Settings.Set("Passer.HotKey.Main", hotKeyTextBox_Main.HotKeycode);
			Settings.Set("Passer.HotKey.Clip", hotKeyTextBox_Clip.HotKeycode);
			Settings.Set("Passer.HotKey.ClipPaste", hotKeyTextBox_ClipPaste.HotKeycode);
			Settings.Set("Passer.HotKey.KeyRecord", hotKeyTextBox_KeyRecord.HotKeycode);
			Settings.Set("Passer.HotKey.KeyPlay", hotKeyTextBox_KeyPlay.HotKeycode);

			// The track bar keeps its value within the designer range of 50 to 100, which
			// ReadSetting depends on when it loads the value back.
			Settings.Set("Passer.Form.Opacity", trackBar_opacity.Value);
		}

		/// <summary>
		/// 反射命令列表
		/// </summary>
		public void ReflectCommandList() {
			// 初始化
			Program.CommandList.Clear();
			// The command collections are cleared and refilled through Program.AddCommand in
			// working list order, so a drag reorder is what sets the saved order.
			Program.CommandDic.Clear();
			// Every key here must also be in commandDicTmp; command_delete keeps that true by
			// removing each key from both collections.
			foreach(string key in commandListTmp) {
				// AddCommand is given only the CommandInfo object, not the working key.
				Program.AddCommand(commandDicTmp[key]);
			}
		}

		/// <summary>
		/// 反射定型文列表
		/// </summary>
		public void ReflectSentenceList() {
			// Unlike ReadSentenceList, which tolerates a null Program group, this loop calls Clear
			// on each Program group list, so all six lists must exist.
			for(int i = 0; i < SentenceGroupListTmp.Length; i++) {
				// The name is copied for every group, including group 0, whose name box is
				// read-only in the dialog.
				Program.sentenceGroupName[i] = sentenceGroupNameTmp[i];
				// Clear and AddRange keep the same list objects in Program, so anything holding a
				// reference to Program.SentenceGroupList[i] sees the new contents.
				Program.SentenceGroupList[i].Clear();
				Program.SentenceGroupList[i].AddRange(SentenceGroupListTmp[i]);
			}
		}

		/// <summary>
		/// 反射搜索引擎列表
		/// </summary>
		public void ReflectEngineList() {
			// Program's engine collections are emptied and rebuilt in engineListTmp order, so a
			// drag reorder sets the saved order.
			Program.EngineList.Clear();
			Program.EngineDic.Clear();
			foreach(string key in engineListTmp) {
				// The working EngineInfo object itself is stored in Program, not a copy.
				EngineInfo engineInfo = engineDicTmp[key];
				// Entries are keyed by engineInfo.Name rather than by the old key. Renamed or
				// "@"-prefixed deleted engines are stored under their current name.
				Program.EngineList.Add(engineInfo.Name);
				// Two working engines with the same Name would make this Add throw.
				Program.EngineDic.Add(engineInfo.Name, engineInfo);
			}
		}

		/// <summary>
		/// 设置命令列表Listview选中项
		/// </summary>
		/// <param name="key">ListView字典的key</param>
		public void RequestCommandListViewSelect(string key) {
			// Rows are scanned from the top. When no row text equals key, nothing is selected and
			// the detail fields keep their contents.
			for(int i = 0; i < command_iconListBox.Items.Count; i++) {
				// Matches the first row whose text equals key, and calls the selection handler
				// directly so the detail fields fill in even when the index did not change.
				if(key.Equals(((IconListBoxItem)command_iconListBox.Items[i]).Text)) {
					command_iconListBox.SelectedIndex = i;
					command_iconListBox_SelectedIndexChanged(null, null);
					break;
				}
			}
		}

		/// <summary>
		/// 设置定型文列表Listview选中项
		/// </summary>
		/// <param name="index">删除选中位置</param>
		public void RequestSentenceListViewSelect(int group, int index, bool refresh) {
			// The group is rebuilt when a refresh is asked for or when another group is requested.
			// ChangeSentenceGroup(int) checks that group's radio and reloads its list.
			if(refresh || this.SentenceRadio != group) {
				ChangeSentenceGroup(group);
			}
			// An empty group selects nothing and leaves SelectedIndex at its current value.
			if(this.sentence_iconListBox.Items.Count == 0) return;
			// The requested index is clamped to the last row. Example: deleting the last of 5 rows
			// asks for index 4 in a list of 4, so index 3 is selected.
			index = (this.sentence_iconListBox.Items.Count > index) ? index : this.sentence_iconListBox.Items.Count - 1;
			// Setting the index lets the list's SelectedIndexChanged handler fill the detail
			// fields and the edit and delete buttons whenever the index changes.
			this.sentence_iconListBox.SelectedIndex = index;
		}

		/// <summary>
		/// 设置搜索引擎列表Listview选中项
		/// </summary>
		/// <param name="key">ListView字典的key</param>
		public void RequestEngineListViewSelect(string key) {
			// This is the same scan as for commands. Row text equals the working engine key, and
			// deleted engines have no row, so their "@" keys never match.
			for(int i = 0; i < engine_iconListBox.Items.Count; i++) {
				if(key.Equals(((IconListBoxItem)engine_iconListBox.Items[i]).Text)) {
					engine_iconListBox.SelectedIndex = i;
					engine_iconListBox_SelectedIndexChanged(null, null);
					break;
				}
			}
		}

		private void SettingForm_DragEnter(object sender, DragEventArgs e) {
			// Only file drops get the Move effect. Any other data leaves Effect at None, so the
			// drop is refused.
			if(e.Data.GetDataPresent(DataFormats.FileDrop)) {
				e.Effect = DragDropEffects.Move;   // Drag中マウスのIconとShapeをMoveに変える
			}
		}

		private void SettingForm_DragDrop(object sender, DragEventArgs e) {
			string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
			// A drop without file data, or with an empty file list, ends here.
			if(files == null || files.Length == 0) return;
			// Only the first file is used; the other dropped files are ignored.
			string filePath = files[0];
			// Switches to the command page by its Name, which must match the designer's
			// "tabPageCommand".
			tabControl.SelectTab("tabPageCommand");
			AddCommandForm addCommandForm = new AddCommandForm();
			// The dialog is given the file before it is stored for WndProc to show.
			addCommandForm.SetSelectedFile(filePath);
			this.TargetForm = addCommandForm;
			// Opening the dialog is posted rather than shown here. The modal ShowDialog then runs
			// after the drop event has returned, from WndProc on Program.WM_APP_SHOWFORM. TargetForm has
			// to be set before the post.
			Win32.PostMessage(this.Handle, Program.WM_APP_SHOWFORM, IntPtr.Zero, IntPtr.Zero);
		}

		/// <summary>
		/// Formが閉じられるとする
		/// </summary>
		private void SettingForm_FormClosing(object sender, FormClosingEventArgs e) {
			// Other close reasons, such as a Windows shutdown or Application.Exit, are not
			// cancelled, and the form closes normally.
			if(e.CloseReason == CloseReason.UserClosing) {
				// DoVisibleChange(false) also moves Program.Status away from SettingFormOpen.
				DoVisibleChange(false);
				// A user close only hides the form and cancels the close. The instance is kept and
				// reused by DoVisibleChange(true).
				e.Cancel = true; // 關閉するイベントをキャンセルする
			}
		}

		// OKボタンが押されたら
		private void button_ok_Click(object sender, EventArgs e) {
			// The working copies are pushed into Program first, then written to disk. Sentences
			// and engines are read back from disk right after writing, and the main form reloads
			// from Program last.
			ReflectSetting();
			// The Reflect calls have to come before the Write calls below; otherwise the files
			// would receive the old Program data.
			ReflectCommandList();
			ReflectSentenceList();
			ReflectEngineList();

			// Saves what ReflectSetting put into Settings to Program.SettingFileName.
			Settings.Write(Program.SettingFileName);
			Program.WriteCommandList();
			Program.WriteSentenceList();
			Program.ReadSentenceList();
			Program.WriteEngineList();
			Program.ReadEngineList();

			Program.ReadSetting();
			Program.MainForm.ReadSetting();
			Program.MainForm.ReadCommandList();

			// Hiding through DoVisibleChange rather than Close keeps this instance for the next
			// show.
			DoVisibleChange(false);
		}
		// キャンセルボタンが押されたら
		private void button_cancel_Click(object sender, EventArgs e) {
			// Nothing is reflected. The next DoVisibleChange(true) reloads every working copy, so
			// the cancelled edits are lost.
			DoVisibleChange(false);
		}

		// 新規ボタンが押されたら
		private void command_button_new_Click(object sender, EventArgs e) {
			// Modal. Nothing after ShowDialog rebuilds the command list here.
			AddCommandForm addCommandForm = new AddCommandForm();
			addCommandForm.ShowDialog();
		}

		// 編集ボタンが押されたら
		private void command_button_edit_Click(object sender, EventArgs e) {
			EditCommandForm editCommandForm = new EditCommandForm();
			// The edit dialog gets the selected row's text, which is the working command key.
			editCommandForm.TextBox_select.Text = command_iconListBox.Text;
			editCommandForm.ShowDialog();
		}

		// 削除ボタンが押されたら
		private void command_button_delete_Click(object sender, EventArgs e) {
			// Shares command_delete with the Delete key handler and the missing-target prompt.
			this.command_delete();
		}

		/// <summary>
		/// 快捷键文本框的值发生变化时
		/// </summary>
		private void hotKeyTextBox_TextChanged(object sender, EventArgs e) {
			// The order of the boxes does not change the result, because the check only asks
			// whether any nonzero code occurs twice.
			HotKeyTextBox[] hotKeyTextBoxes = new HotKeyTextBox[]{
				hotKeyTextBox_Main,
				hotKeyTextBox_Clip,
				hotKeyTextBox_ClipPaste,
				hotKeyTextBox_KeyPlay,
				hotKeyTextBox_KeyRecord
			};
			// The dictionary acts as a set of codes seen so far and starts empty on every check;
			// its values are never read.
			checkHotKeyDic.Clear();
			foreach(HotKeyTextBox box in hotKeyTextBoxes) {
				// A code of 0 means no hotkey. Any number of boxes may be empty without counting
				// as duplicates.
				if(box.HotKeycode != 0) {
					// Example: Main F1, Clip 0, ClipPaste F1. Main adds F1, Clip is skipped as
					// empty, and ClipPaste finds F1 already present, so the error shows and the
					// loop stops.
					if(checkHotKeyDic.ContainsKey(box.HotKeycode)) {
						// On the first duplicate, OK is disabled and the error label is shown. It
						// stays that way until a later change leaves all nonzero codes unique.
						label_hotKeyError.Visible = true;
						button_ok.Enabled = false;
						return;
					} else {
						checkHotKeyDic.Add(box.HotKeycode, 0);
					}
				}
			}
			// Reached only when every nonzero code is unique, which also clears an error left by
			// an earlier duplicate.
			label_hotKeyError.Visible = false;
			button_ok.Enabled = true;
		}

		/// <summary>
		/// 快捷键文本框获得焦点时
		/// </summary>
		public static void hotKeyTextBox_GotFocus(object sender, EventArgs e) {
			// The focused hotkey box handle and the HotKeyTextBoxFocus status are published, so
			// key handling elsewhere can send keys to this box.
			Program.HotKeyTextBoxHandle = ((Control)sender).Handle;
			Program.Status = ProgramStatus.HotKeyTextBoxFocus;
		}

		/// <summary>
		/// 快捷键文本框失去焦点时
		/// </summary>
		public static void hotKeyTextBox_LostFocus(object sender, EventArgs e) {
			// Clears the published handle and sets SettingFormOpen, whatever control focus moved
			// to.
			Program.HotKeyTextBoxHandle = IntPtr.Zero;
			Program.Status = ProgramStatus.SettingFormOpen;
		}

		/// <summary>
		/// フォームを表示のonとoffを切り替える
		/// </summary>
		public void DoVisibleChange(bool visible) {

			// Every show reloads all working copies from Program and from Settings. Edits left
			// from a cancelled session are dropped.
			if(visible) {
				// Settings load first, then commands, macros, sentence groups (which also selects
				// group 1) and engines.
				ReadSetting();
				ReadCommandList();
				ReadMacroList();
				ReadSentenceList();
				// This parameterless overload reloads through Program.SettingForm.
				ReadEngineList();
				// The form becomes visible only after every list is filled.
				this.Visible = true;
				Program.Status = ProgramStatus.SettingFormOpen;
			} else {
				// The form is hidden, not closed, so this instance and its controls stay alive.
				this.Visible = false;
				// Status falls back to MainFormOpen or Waiting depending on whether the main form
				// is still shown.
				if(Program.MainForm.Visible) {
					Program.Status = ProgramStatus.MainFormOpen;
				} else {
					Program.Status = ProgramStatus.Waiting;
				}
			}
		}

		#region 定型文

		/// <summary>
		/// 新規ボタンが押されたら
		/// </summary>
		private void sentence_button_new_Click(object sender, EventArgs e) {
			// Modal. The sentence list is not rebuilt here after the dialog returns.
			AddSentenceForm addSentenceForm = new AddSentenceForm();
			addSentenceForm.ShowDialog();
		}

		//どのグループが選択されているか
		private void sentence_radio0_CheckedChanged(object sender, EventArgs e) {
			// CheckedChanged also fires on the radio that is being unchecked, and the Checked test
			// filters those calls out. The sentenceRadio guard skips a rebuild when the group is
			// already current, for example after ChangeSentenceGroup(int) has set it first.
			if(sentenceRadio != 0) {
				if(this.sentence_radio0.Checked) {
					sentenceRadio = 0;
					ChangeSentenceGroup();
				}
			}
		}
		/// <summary>
		/// Same pattern as radio 0, for group 1 and likewise for groups 2 to 5 below.
		/// </summary>
		private void sentence_radio1_CheckedChanged(object sender, EventArgs e) {
			if(sentenceRadio != 1) {
				if(this.sentence_radio1.Checked) {
					sentenceRadio = 1;
					ChangeSentenceGroup();
				}
			}
		}
		private void sentence_radio2_CheckedChanged(object sender, EventArgs e) {
			if(sentenceRadio != 2) {
				if(this.sentence_radio2.Checked) {
					sentenceRadio = 2;
					ChangeSentenceGroup();
				}
			}
		}
		private void sentence_radio3_CheckedChanged(object sender, EventArgs e) {
			if(sentenceRadio != 3) {
				if(this.sentence_radio3.Checked) {
					sentenceRadio = 3;
					ChangeSentenceGroup();
				}
			}
		}
		private void sentence_radio4_CheckedChanged(object sender, EventArgs e) {
			if(sentenceRadio != 4) {
				if(this.sentence_radio4.Checked) {
					sentenceRadio = 4;
					ChangeSentenceGroup();
				}
			}
		}
		private void sentence_radio5_CheckedChanged(object sender, EventArgs e) {
			if(sentenceRadio != 5) {
				if(this.sentence_radio5.Checked) {
					sentenceRadio = 5;
					ChangeSentenceGroup();
				}
			}
		}

		/// <summary>
		/// 变更定型文设定的SentenceGroup单选按钮
		/// </summary>
		public void ChangeSentenceGroup() {
			// radio must be 0 to 5; with the initial -1, the array reads below would throw.
			int radio = this.SentenceRadio;
			// Setting Text raises the group box's TextChanged, which writes the same name back
			// into SentenceGroupNameTmp[radio].
			this.sentence_textBox_group.Text = this.SentenceGroupNameTmp[radio];
			// 大分类「0」是固定值不可以编辑
			this.sentence_textBox_group.ReadOnly = (radio == 0);
			// Group 0 takes no new entries, and its name box is read-only.
			this.sentence_button_new.Enabled = (radio != 0);
			// Edit and delete stay disabled until the selection handler sees a row.
			this.sentence_button_edit.Enabled = false;
			this.sentence_button_delete.Enabled = false;

			// どっか初期化
			this.sentence_textBox_name.Text = "";
			this.sentence_textBox_type.Text = "";
			this.sentence_textBox_shortcut.Text = "";
			this.sentence_textBox_value.Text = "";
			this.sentence_textBox_macroName.Text = "";
			this.sentence_textBox_args.Text = "";
			this.sentence_textBox_summary.Text = "";
			this.sentence_textBox_description.Text = "";

			// The list is rebuilt from scratch, so the previous group's rows and selection are
			// gone.
			this.sentence_iconListBox.Items.Clear();
			for(int i = 0; i < SentenceGroupListTmp[radio].Count; i++) {
				// Entries with an empty Name are skipped in the list box. If any exist, list
				// indexes no longer line up with SentenceGroupListTmp indexes, which the select,
				// edit and drag code index into directly.
				if(!String.IsNullOrEmpty(SentenceGroupListTmp[radio][i].Name)) {
					IconListBoxItem iconListBoxItem = new IconListBoxItem();
					iconListBoxItem.Name = SentenceGroupListTmp[radio][i].Name;
					iconListBoxItem.Text = SentenceGroupListTmp[radio][i].Name;
					// Program.SentenceIcons is indexed by the entry's Type, so each Type must be a
					// valid index into it.
					iconListBoxItem.IconImage = Program.SentenceIcons[SentenceGroupListTmp[radio][i].Type].ToBitmap(); //图标自定义
					// Only the first 30 characters of the name are romanized for searching.
					// Example: a 45 character name matches on characters 0 to 29.
					iconListBoxItem.Romaji = Program.Ime.GetRomaji(iconListBoxItem.Name.Substring(0, (iconListBoxItem.Name.Length > 30) ? 30 : iconListBoxItem.Name.Length));
					this.sentence_iconListBox.Items.Add(iconListBoxItem);
				}
			}
		}

		/// <summary>
		/// 开启Sentence编辑界面
		/// </summary>
		private void OpenEditSentenceForm() {
			// Nothing opens for group 0 or when no row is selected.
			if(this.SentenceRadio == 0 || this.sentence_iconListBox.SelectedIndex < 0) return;
			// The row index is used directly as the index into the working group list.
			SentenceInfo sentenceInfo = SentenceGroupListTmp[this.SentenceRadio][this.sentence_iconListBox.SelectedIndex];
			EditSentenceForm editSentenceForm = new EditSentenceForm();
			editSentenceForm.Init();
			// The source index and group go to the dialog as text, together with the entry's
			// current values.
			editSentenceForm.textBox_srcIndex.Text = this.sentence_iconListBox.SelectedIndex.ToString();
			editSentenceForm.textBox_srcGroup.Text = SentenceRadio.ToString();
			editSentenceForm.textBox_name.Text = sentenceInfo.Name;
			editSentenceForm.textBox_shortcut.HotKeycode = sentenceInfo.Shortcut;
			// comboBox_type is selected by Type, so Type must be a valid index into its items.
			editSentenceForm.comboBox_type.SelectedIndex = sentenceInfo.Type;
			// Type 2 is a macro. Value holds its arguments and Id keys Program.MacroDic. Other
			// types put Value in the value box.
			if(sentenceInfo.Type == 2) { //マクロの場合
				// The Id has to be present in Program.MacroDic here, since the dictionary indexer
				// throws for a missing key.
				IMacro macro = Program.MacroDic[sentenceInfo.Id].Macro;
				editSentenceForm.comboBox_macroName.Text = macro.Name();
				editSentenceForm.textBox_args.Text = sentenceInfo.Value;
			} else {
				editSentenceForm.textBox_value.Text = sentenceInfo.Value;
			}
			// Modal. The form waits here until the dialog closes.
			editSentenceForm.ShowDialog();
		}

		#endregion 定型文

		/// <summary>
		/// トラックバーを動かしたら
		/// </summary>
		private void trackBar_opacity_ValueChanged(object sender, EventArgs e) {
			// Keeps the read-only readout in step with the track bar, whose range is 50 to 100.
			textBox_opacity.Text = trackBar_opacity.Value.ToString();
		}

		/// <summary>
		/// メッセージ処理
		/// </summary>
		protected override void WndProc(ref System.Windows.Forms.Message m) {
			// Only Program.WM_APP_SHOWFORM gets special handling. Every message, this one
			// included, is still passed to base.WndProc.
			switch(m.Msg) {
				case Program.WM_APP_SHOWFORM: // ドラッグ＆ドロップからの起動
					// TargetForm is cleared after the dialog closes, so a second posted message
					// with nothing pending does nothing.
					if(this.TargetForm != null) {
						// ShowDialog runs a nested message loop and returns only when the dialog
						// closes.
						this.TargetForm.ShowDialog();
						this.TargetForm = null;
					}
					break;
			}
			base.WndProc(ref m);
		}

		#region リストの変更があったら

		/// <summary>
		/// コマンドリスト
		/// </summary>
		private void command_iconListBox_SelectedIndexChanged(object sender, EventArgs e) {
			// With no selection, the details are cleared and edit and delete are disabled.
			if(this.command_iconListBox.SelectedIndex < 0) {
				this.command_textBox_name.Text = "";
				this.command_textBox_target.Text = "";
				this.command_textBox_path.Text = "";
				this.command_textBox_arguments.Text = "";
				this.command_textBox_comment.Text = "";
				this.command_pictureBox1.Image = null;
				this.command_button_edit.Enabled = false;
				this.command_button_delete.Enabled = false;
				return;
			}
			// The row text is the working command key. A key missing from CommandDicTmp would
			// throw here.
			CommandInfo info = CommandDicTmp[this.command_iconListBox.Text];

			// パスが存在しない場合
			if(!File.Exists(info.Target) && !Directory.Exists(info.Target)) {
				this.command_textBox_name.Text = "";
				this.command_textBox_target.Text = "";
				this.command_textBox_path.Text = "";
				this.command_textBox_arguments.Text = "";
				this.command_textBox_comment.Text = "";
				this.command_pictureBox1.Image = null;
				// Edit and delete stay enabled although the fields are empty, so the entry can
				// still be removed afterwards.
				this.command_button_edit.Enabled = true;
				this.command_button_delete.Enabled = true;
				if(MessageBox.Show("ターゲットが存在しません。\n削除しますか？", "読み込みエラー", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK) {
					// OK removes the command from the working copies only. Program changes only
					// when the settings OK button is pressed.
					command_delete();
				}
				// Returns without loading an icon, since the target does not exist.
				return;
			}

			this.command_button_delete.Enabled = true;
			this.command_button_edit.Enabled = true;
			this.command_textBox_name.Text = info.Name;
			this.command_textBox_target.Text = info.Target;
			this.command_textBox_path.Text = info.Path;
			this.command_textBox_arguments.Text = info.Arguments;
			this.command_textBox_comment.Text = info.Comment;

			// Icon取得
			Win32.SHFILEINFO shinfo = new Win32.SHFILEINFO();
			// SHGetFileInfo fills shinfo.hIcon with a small shell icon for the target. It is shown
			// through a Bitmap copy.
			Win32.SHGetFileInfo(info.Target, 0, ref shinfo, Marshal.SizeOf(shinfo), Win32.SHGFI_ICON | Win32.SHGFI_SMALLICON);
			Icon icon = Icon.FromHandle(shinfo.hIcon);
			this.command_pictureBox1.Image = (icon == null) ? null : icon.ToBitmap();
		}

		// 命令列表 Double Click
		private void command_iconListBox_DoubleClick(object sender, EventArgs e) {
		}

		// iconlistbox ｷｰﾀﾞｳﾝｲﾍﾞﾝﾄ
		private void command_iconListBox_KeyDown(object sender, KeyEventArgs e) {
			// Delete with a row selected removes the command, the same as the delete button.
			if(this.command_iconListBox.SelectedIndex > -1 &&
				e.KeyCode == Keys.Delete) {
				command_delete();
			}
		}
		#endregion リストの変更があったら

		#region サジェストの操作に関わるもの

		public void ChangeSentenceGroup(int group) {
			// sentenceRadio is set before Checked, so the radio handler's guard sees no change and
			// leaves the rebuild to the call below. A group outside 0 to 5 matches no case, and
			// the current group is rebuilt unchanged.
			switch(group) {
				case 0: this.sentenceRadio = 0; this.sentence_radio0.Checked = true; break;
				case 1: this.sentenceRadio = 1; this.sentence_radio1.Checked = true; break;
				case 2: this.sentenceRadio = 2; this.sentence_radio2.Checked = true; break;
				case 3: this.sentenceRadio = 3; this.sentence_radio3.Checked = true; break;
				case 4: this.sentenceRadio = 4; this.sentence_radio4.Checked = true; break;
				case 5: this.sentenceRadio = 5; this.sentence_radio5.Checked = true; break;
			}
			// The rebuild clears the list and every detail field for the chosen group.
			ChangeSentenceGroup();
		}

		#endregion サジェストの操作に関わるもの

		private void sentence_textBox_group_TextChanged(object sender, EventArgs e) {
			// Stores typed edits for the current group only. ChangeSentenceGroup also triggers
			// this when it fills the box.
			SentenceGroupNameTmp[SentenceRadio] = sentence_textBox_group.Text;
		}

		private void sentence_button_edit_Click(object sender, EventArgs e) {
			// Same path as a double press on a row.
			this.OpenEditSentenceForm();
		}

		private void sentence_button_delete_Click(object sender, EventArgs e) {
			// Same path as the Delete key in the list.
			this.sentence_delete();
		}

		/// <summary>
		/// Jump iconListBox Click
		/// </summary>
		private void sentence_iconListBox_SelectedIndexChanged(object sender, EventArgs e) {
			// The row index doubles as the index into the active working group.
			if(this.sentence_iconListBox.SelectedIndex >= 0) {
				SentenceInfo info = SentenceGroupListTmp[this.SentenceRadio][this.sentence_iconListBox.SelectedIndex];
				this.sentence_textBox_name.Text = info.Name;
				// The shortcut code is shown as key text through HotKeyTextBox.GetKeyText.
				this.sentence_textBox_shortcut.Text = HotKeyTextBox.GetKeyText(info.Shortcut);
				if(info.Type == 2) { //マクロ
					// Macro entries hide the value box and show the macro name, arguments, summary
					// and description instead.
					this.sentence_label_value.Visible = false;
					this.sentence_textBox_value.Visible = false;
					this.sentence_label_macroName.Visible = true;
					this.sentence_textBox_macroName.Visible = true;
					this.sentence_label_args.Visible = true;
					this.sentence_textBox_args.Visible = true;
					this.sentence_label_summary.Visible = true;
					this.sentence_textBox_summary.Visible = true;
					this.sentence_label_description.Visible = true;
					this.sentence_textBox_description.Visible = true;
				} else { //定型文、スクリプトの場合
					// Sentence and script entries show only the value box.
					this.sentence_label_value.Visible = true;
					this.sentence_textBox_value.Visible = true;
					this.sentence_label_macroName.Visible = false;
					this.sentence_textBox_macroName.Visible = false;
					this.sentence_label_args.Visible = false;
					this.sentence_textBox_args.Visible = false;
					this.sentence_label_summary.Visible = false;
					this.sentence_textBox_summary.Visible = false;
					this.sentence_label_description.Visible = false;
					this.sentence_textBox_description.Visible = false;
				}
				// Lets the visibility changes above paint before the text boxes are filled.
				Application.DoEvents();
				// Types 0 and 1 fill the value box. A type outside 0 to 2 leaves the type and
				// value boxes as they were.
				switch(info.Type) {
					case 0: // 定型文
						this.sentence_textBox_type.Text = "定型文";
						this.sentence_textBox_value.Text = info.Value;
						break;
					case 1: // スクリプト
						this.sentence_textBox_type.Text = "スクリプト";
						this.sentence_textBox_value.Text = info.Value;
						break;
					case 2: //マクロ
						this.sentence_textBox_type.Text = "マクロ";
						// A macro whose Id is no longer in Program.MacroDic shows empty fields
						// instead of throwing.
						if(Program.MacroDic.ContainsKey(info.Id)) {
							IMacro macro = Program.MacroDic[info.Id].Macro;
							this.sentence_textBox_macroName.Text = macro.Name();
							this.sentence_textBox_summary.Text = macro.Summary();
							this.sentence_textBox_description.Text = macro.Description();
							this.sentence_textBox_args.Text = info.Value;
						} else {
							this.sentence_textBox_macroName.Text = "";
							this.sentence_textBox_summary.Text = "";
							this.sentence_textBox_description.Text = "";
							this.sentence_textBox_args.Text = "";
						}
						break;

				}
				// Edit stays disabled for group 0, while delete is allowed in any group.
				this.sentence_button_edit.Enabled = (sentenceRadio != 0);
				this.sentence_button_delete.Enabled = true;
			} else {
				// With no selection, every detail box is emptied and both buttons are disabled.
				this.sentence_textBox_name.Text = "";
				this.sentence_textBox_type.Text = "";
				this.sentence_textBox_shortcut.Text = "";
				this.sentence_textBox_value.Text = "";
				this.sentence_textBox_macroName.Text = "";
				this.sentence_textBox_summary.Text = "";
				this.sentence_textBox_description.Text = "";
				this.sentence_textBox_args.Text = "";

				this.sentence_button_edit.Enabled = false;
				this.sentence_button_delete.Enabled = false;
			}
		}

		private void sentence_iconListBox_DragEnter(object sender, DragEventArgs e) {

			// ドロップ時に指定するマウスカーソルを指定する
			e.Effect = DragDropEffects.Move;   // Drag中マウスのIconとShapeをMoveに変える

			// ドラッグアイコンに画像を設定
			Win32.ImageList_DragEnter(this.Handle, Cursor.Position.X - Left, Cursor.Position.Y - Top);
		}

		/// <summary>
		/// Handles a row moved within the list. Status and the drag image are reset in
		/// QueryContinueDrag.
		/// </summary>
		private void sentence_iconListBox_DragDrop(object sender, DragEventArgs e) {

			// ドラッグイメージを非表示にして、ドロップを確定
			Win32.ImageList_DragLeave(this.Handle);

			// Drag元のデータ形式名を取得
			if(!(e.Data.GetData(typeof(int)) is int src)) return;

			//ドロップされた位置のListBoxをの項目を取得
			//ドロップされた時点で降順になっているので
			int dst = sentence_iconListBox.TopIndex + sentence_iconListBox.DividePoint;

			//ドロップ先とDrag元が同じだったら処理を抜ける
			if(dst < 0 || src == dst || src == dst - 1) return;

			//指定されたindex位置のオブジェクトを一時保管
			object obj = this.sentence_iconListBox.Items[src];
			// Remove the item before inserting it. Once it is gone, every index above src drops by
			// one, so a dst that lay below the moved item must be shifted down first.
			this.sentence_iconListBox.Items.RemoveAt(src);

			//ドロップ先の位置によって挿入先を調整
			if(dst > src) dst--;

			// Example with rows A to F at 0 to 5, src 2 (C) and dst 5: removing C leaves A B D E
			// F, dst drops to 4, and C lands between E and F. With src 2 and dst 3, the guard
			// above returns, because that spot is already C's.
			this.sentence_iconListBox.Items.Insert(dst, obj);

			// Sentence情報を移動
			SentenceInfo sentenceInfo = this.SentenceGroupListTmp[this.SentenceRadio][src];
			// The list box item and the SentenceInfo in the active group are moved with the same
			// src and dst. Row i of the list then keeps pointing at entry i of the group, which
			// edit, select and delete all index into.
			this.SentenceGroupListTmp[this.SentenceRadio].RemoveAt(src);
			this.SentenceGroupListTmp[this.SentenceRadio].Insert(dst, sentenceInfo);

			// リストを再描画
			sentence_iconListBox.Invalidate();

			// 選択インデックスを挿入した項目に渡す
			this.sentence_iconListBox.SelectedIndex = dst;
		}

		/// <summary>
		/// Entering the list resets Status to IDLE, and MouseMove starts a drag only in BEGIN or
		/// DOUBLE_TAP. A state left over from an earlier drag therefore cannot start one without a
		/// new press.
		/// </summary>
		private void sentence_iconListBox_MouseEnter(object sender, EventArgs e) {
			sentence_iconListBox.Status = IconListBox.IDLE;
		}

		/// <summary>
		/// ドラッグイベントを検知するためのメソッドをセット
		/// </summary>
		private void sentence_iconListBox_MouseDown(object sender, MouseEventArgs e) {
			// マウスのカーソル位置にあるItemのIndex(Indexがないときは-1)を渡す
			if(sentence_iconListBox.SelectedIndex < 0) return;
			// Called directly so that the details refresh even for a click on the row that is
			// already selected, which raises no SelectedIndexChanged.
			this.sentence_iconListBox_SelectedIndexChanged(null, null);
			// Drag状態なら範囲外のアイテムでもDropを受け付ける
			if(e.Clicks > 1 && e.Button == MouseButtons.Left) { //double
				// e.Clicks above 1 marks the second press of a double click, and MouseUp then
				// opens the editor.
				sentence_iconListBox.Status = IconListBox.DOUBLE_TAP;
			} else {
				// Any other press arms a drag. The press position below goes into
				// IconListBox.MousePoint, which is static and so shared by all the list boxes.
				sentence_iconListBox.Status = IconListBox.BEGIN;
			}

			// クリック開始位置を記憶
			IconListBox.MousePoint = e.Location;
		}

		/// <summary>
		/// ドラッグ開始を行うメソッドをセット
		/// </summary>
		private void sentence_iconListBox_MouseMove(object sender, MouseEventArgs e) {
			if(sentence_iconListBox.Status == IconListBox.DOUBLE_TAP) {
				// During a double tap, a drag starts only once the pointer has left the press
				// position.
				if(IconListBox.MousePoint.X != e.Location.X || IconListBox.MousePoint.Y != e.Location.Y) {
					sentence_iconListBox.BeginDragDrop(e);
				}
			} else if(sentence_iconListBox.Status == IconListBox.BEGIN && e.Button == MouseButtons.Left) { //left
				// Without a double press, the first move with the left button held starts the
				// drag, even a move of one pixel.
				sentence_iconListBox.BeginDragDrop(e);
			}
		}

		/// <summary>
		/// 使用doubleTapAction来代替doubleClick;解决，双击默认打开（好像20毫秒左右）并居中顶层窗口（不知道啥意思，似乎也只能改主窗体，改了自己的不起效）的问题
		/// </summary>
		private void sentence_iconListBox_MouseUp(object sender, MouseEventArgs e) {
			// The editor is opened here on release instead of from DoubleClick, and the status
			// always returns to IDLE afterwards.
			if(sentence_iconListBox.Status == IconListBox.DOUBLE_TAP) {
				this.OpenEditSentenceForm();
			}
			// Every release returns to IDLE, so a later move without a new press starts no drag.
			sentence_iconListBox.Status = IconListBox.IDLE;
		}

		private void sentence_iconListBox_KeyDown(object sender, KeyEventArgs e) {
			// Delete with a row selected removes the entry, like the delete button.
			if(this.sentence_iconListBox.SelectedIndex > -1 && e.KeyCode == Keys.Delete) {
				this.sentence_delete();
			}
		}

		// 搜索引擎一覧
		private void engine_iconListBox_SelectedIndexChanged(object sender, EventArgs e) {
			if(this.engine_iconListBox.SelectedIndex >= 0) {
				// Engines are looked up by the list box text, which equals the working dictionary
				// key.
				EngineInfo engineInfo = EngineDicTmp[this.engine_iconListBox.Text];
				// Fields come from the working copy, so unsaved edits are shown.
				this.engine_textBox_name.Text = engineInfo.Name;
				this.engine_textBox_url.Text = engineInfo.Url;
				this.engine_textBox_searchUrl.Text = engineInfo.SearchUrl;
				this.engine_textBox_suggestUrl.Text = engineInfo.SuggestUrl;
				this.engine_textBox_shortcut.Text = HotKeyTextBox.GetKeyText(engineInfo.Shortcut);
				this.engine_textBox_encoding.Text = engineInfo.Encoding;
				this.engine_textBox_display.Text = engineInfo.Display;
				// The picture box shows the same Image object that the working EngineInfo holds.
				this.engine_pictureBox.Image = engineInfo.IconImage;
				this.engine_button_edit.Enabled = true;
				this.engine_button_delete.Enabled = true;
			} else {
				// With no selection, the fields are cleared and edit and delete are disabled.
				this.engine_textBox_name.Text = "";
				this.engine_textBox_url.Text = "";
				this.engine_textBox_searchUrl.Text = "";
				this.engine_textBox_suggestUrl.Text = "";
				this.engine_textBox_shortcut.Text = "";
				this.engine_textBox_encoding.Text = "";
				this.engine_textBox_display.Text = "";
				this.engine_textBox_comment.Text = "";
				this.engine_pictureBox.Image = null;
				this.engine_button_edit.Enabled = false;
				this.engine_button_delete.Enabled = false;
			}
		}

		//マクロ一覧
		private void macro_iconListBox_SelectedIndexChanged(object sender, EventArgs e) {
			if(this.macro_iconListBox.SelectedIndex >= 0) {
				// SelectedItem is the IconListBoxItem built in ReadMacroList.
				IconListBoxItem iconListBoxItem = (IconListBoxItem)this.macro_iconListBox.SelectedItem;
				// Macros are looked up by item Name, which holds the macro Id, and macroDicTmp is
				// keyed by Program.MacroDic keys.
				MacroInfo macroInfo = macroDicTmp[iconListBoxItem.Name];
				// The macro page is read-only and only shows the Id, summary and description.
				this.macro_textBox_id.Text = macroInfo.Macro.Id();
				this.macro_textBox_summary.Text = macroInfo.Macro.Summary();
				this.macro_textBox_description.Text = macroInfo.Macro.Description();
			} else {
				this.macro_textBox_id.Text = "";
				this.macro_textBox_summary.Text = "";
				this.macro_textBox_description.Text = "";
			}
		}

		//マクロ一覧で、ショートカットが変更されたら
		private void macro_textBox_shortcut_TextChanged(object sender, EventArgs e) {
			if(this.macro_iconListBox.SelectedIndex >= 0) {
				IconListBoxItem iconListBoxItem = (IconListBoxItem)this.macro_iconListBox.SelectedItem;
				MacroInfo macroInfo = macroDicTmp[iconListBoxItem.Text];
			}
		}

		//define command delete
		private void command_delete() {
			// An empty list returns at once; otherwise the selected row is deleted.
			if(this.command_iconListBox.Items.Count == 0) return;

			int currentIndex = this.command_iconListBox.SelectedIndex;
			// The key is read from the list box text before the item is removed, because
			// afterwards the selection is gone.
			String key = this.command_iconListBox.Text;

			// The row goes first, then the key from both working collections. Program keeps the
			// command until OK.
			this.command_iconListBox.Items.Remove(this.command_iconListBox.SelectedItem);
			commandListTmp.Remove(key);
			commandDicTmp.Remove(key);

			//UPDATE LIST
			Program.SettingForm.ReadCommandList(true);

			//次の項目の選択
			if(this.command_iconListBox.Items.Count > currentIndex) {
				// Example: with 5 rows, deleting row 1 selects the new row 1, which is the next
				// command. Deleting row 4 leaves 4 rows; Count is not above 4, so row 3, the last,
				// is selected.
				this.command_iconListBox.SelectedIndex = currentIndex;
			} else {
				if(this.command_iconListBox.Items.Count > 0) {
					this.command_iconListBox.SelectedIndex = this.command_iconListBox.Items.Count - 1;
				} else {
					// With the list empty, no row can raise the selection handler, so the buttons
					// are disabled here.
					command_button_edit.Enabled = false;
					command_button_delete.Enabled = false;
				}
			}
			// Update forces the pending repaint to happen now.
			this.command_iconListBox.Update();
		}

		//define sentence delete
		private void sentence_delete() {

			//データにより内容が変わる場合があるので

			if(this.sentence_iconListBox.SelectedIndex < 0) return;

			// The selected row index is also the index into the working group, because the rows
			// are built in group order.
			int currentIndex = this.sentence_iconListBox.SelectedIndex;

			//情報を移動
			this.SentenceGroupListTmp[this.SentenceRadio].RemoveAt(currentIndex);

			//リスト再設計
			RequestSentenceListViewSelect(this.SentenceRadio, currentIndex, true); //要求が空なら、リストを選択へ

			// リストを再描画
			sentence_iconListBox.Update();

		}

		/// <summary>
		/// Runs on the drag source during the drag, and only the drop action ends the drag image.
		/// </summary>
		private void sentence_iconListBox_QueryContinueDrag(object sender, QueryContinueDragEventArgs e) {
			// Drop完了後のアイテム再描画を行う
			if(e.Action == DragAction.Drop) {
				// On drop the status becomes NONE rather than IDLE, and the drag image is hidden.
				// Other actions move the drag image to follow the cursor.
				sentence_iconListBox.Status = IconListBox.NONE;
				Win32.ImageList_DragLeave(this.Handle);
				this.sentence_iconListBox.Invalidate();
				return;
			} else {
				// カーソルとドラッグイメージを追従
				// Screen coordinates are shifted by the form's Left and Top, to match the offset
				// given to ImageList_DragEnter.
				Win32.ImageList_DragMove(Cursor.Position.X - Left, Cursor.Position.Y - Top);
			}
		}

		/// <summary>
		/// Serves both purposes of the command list: adding a command from a dropped file and
		/// reordering rows.
		/// </summary>
		private void command_iconListBox_DragDrop(object sender, DragEventArgs e) {

			// A drop that carries files adds a command and returns at once. Only drops without
			// file data fall through to the reordering code below.
			string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
			if(files != null && files.Length > 0) {
				// Only the first dropped file is used, as in the form-level drop handler.
				string path = files[0];
				AddCommandForm addCommandForm = new AddCommandForm();
				addCommandForm.SetSelectedFile(path);
				this.TargetForm = addCommandForm;
				// Posted like the form-level drop, so the dialog opens from WndProc after this
				// handler has returned.
				Win32.PostMessage(this.Handle, Program.WM_APP_SHOWFORM, IntPtr.Zero, IntPtr.Zero);
				return;
			}

			// ドラッグイメージを非表示にして、ドロップを確定
			Win32.ImageList_DragLeave(this.Handle);

			// Drag元のデータ形式名を取得
			if(!(e.Data.GetData(typeof(int)) is int src)) return;

			//ドロップされた位置のListBoxをの項目を取得
			//ドロップされた時点で降順になっているので
			int dst = command_iconListBox.TopIndex + command_iconListBox.DividePoint;

			//ドロップ先とDrag元が同じだったら処理を抜ける
			if(dst < 0 || src == dst || src == dst - 1) return;

			//指定されたindex位置のオブジェクトを一時保管
			IconListBoxItem item = (IconListBoxItem)this.command_iconListBox.Items[src];
			// The list box items and commandListTmp are moved in step with the same src and dst.
			// Their positions must stay one to one, because commandListTmp order is the order
			// ReflectCommandList writes back.
			this.command_iconListBox.Items.RemoveAt(src);
			// Removed at the same src in both, which keeps row i and commandListTmp[i] the same
			// command.
			this.commandListTmp.RemoveAt(src);

			//ドロップ先の位置によって挿入先を調整
			if(dst > src) dst--;
			this.command_iconListBox.Items.Insert(dst, item);
			// item.Name is the command key set in ReadCommandList, so the reinserted key matches
			// the moved row.
			this.commandListTmp.Insert(dst, item.Name);

			// リストを再描画
			this.command_iconListBox.Invalidate();

			// 選択インデックスを挿入した項目に渡す
			this.command_iconListBox.SelectedIndex = dst;
		}

		/// <summary>
		/// Unlike the form's DragEnter, this one sets Move for any data, so both file drops and row
		/// drags are accepted.
		/// </summary>
		private void command_iconListBox_DragEnter(object sender, DragEventArgs e) {
			// ドロップ時に指定するマウスカーソルを指定する
			e.Effect = DragDropEffects.Move;   // Drag中マウスのIconとShapeをMoveに変える

			// ドラッグアイコンに画像を設定
			Win32.ImageList_DragEnter(this.Handle, Cursor.Position.X - Left, Cursor.Position.Y - Top);
		}

		/// <summary>
		/// ドラッグイベントを検知するためのメソッドをセット
		/// </summary>
		private void command_iconListBox_MouseDown(object sender, MouseEventArgs e) {
			// マウスのカーソル位置にあるItemのIndex(Indexがないときは-1)を渡す
			if(command_iconListBox.SelectedIndex < 0) return;
			// Refreshes the details for a click on the already selected row, as in the sentence
			// list.
			this.command_iconListBox_SelectedIndexChanged(null, null);
			// Drag状態なら範囲外のアイテムでもDropを受け付ける
			if(e.Clicks > 1 && e.Button == MouseButtons.Left) { //double
				// Second press of a double click; MouseUp then opens the edit dialog.
				command_iconListBox.Status = IconListBox.DOUBLE_TAP;
			} else {
				command_iconListBox.Status = IconListBox.BEGIN;
			}

			// クリック開始位置を記憶
			IconListBox.MousePoint = e.Location;
		}

		/// <summary>
		/// Resets Status on entry, so only a new press can arm a drag.
		/// </summary>
		private void command_iconListBox_MouseEnter(object sender, EventArgs e) {
			command_iconListBox.Status = IconListBox.IDLE;
		}

		/// <summary>
		/// ドラッグ開始を行うメソッドをセット
		/// </summary>
		private void command_iconListBox_MouseMove(object sender, MouseEventArgs e) {
			// Same drag start rules as the sentence list: a double press needs the pointer to
			// move, and a single press needs the left button held.
			if(command_iconListBox.Status == IconListBox.DOUBLE_TAP) {
				if(IconListBox.MousePoint.X != e.Location.X || IconListBox.MousePoint.Y != e.Location.Y) {
					command_iconListBox.BeginDragDrop(e);
				}
			} else if(command_iconListBox.Status == IconListBox.BEGIN && e.Button == MouseButtons.Left) { //left
				command_iconListBox.BeginDragDrop(e);
			}
		}

		/// <summary>
		/// 使用doubleTapAction来代替doubleClick;解决，双击默认打开（好像20毫秒左右）并居中顶层窗口（不知道啥意思，似乎也只能改主窗体，改了自己的不起效）的问题
		/// </summary>
		private void command_iconListBox_MouseUp(object sender, MouseEventArgs e) {
			// Opens the edit dialog through the edit button's handler, and only when a row is
			// selected.
			if(command_iconListBox.Status == IconListBox.DOUBLE_TAP && command_iconListBox.SelectedIndex >= 0) {
				this.command_button_edit_Click(null, null);
			}
			// Always IDLE after release, whether or not the dialog opened.
			command_iconListBox.Status = IconListBox.IDLE;
		}

		private void command_iconListBox_QueryContinueDrag(object sender, QueryContinueDragEventArgs e) {
			// Drop完了后のアイテム再描画を行う
			if(e.Action == DragAction.Drop) {
				command_iconListBox.Status = IconListBox.NONE;
				Win32.ImageList_DragLeave(this.Handle);
				this.command_iconListBox.Invalidate();
				return;
			} else {
				// カーソルとドラッグイメージを追従
				Win32.ImageList_DragMove(Cursor.Position.X - Left, Cursor.Position.Y - Top);
			}
		}

		/// <summary>
		/// Same drop and follow logic as the command and sentence lists.
		/// </summary>
		private void engine_iconListBox_QueryContinueDrag(object sender, QueryContinueDragEventArgs e) {
			// Dropが完了したらアイテムを描画しなおす
			if(e.Action == DragAction.Drop) {
				engine_iconListBox.Status = IconListBox.NONE;
				Win32.ImageList_DragLeave(this.Handle);
				this.engine_iconListBox.Invalidate();
				return;
			} else {
				// カーソルとドラッグイメージを追従
				Win32.ImageList_DragMove(Cursor.Position.X - Left, Cursor.Position.Y - Top);
			}
		}

		/// <summary>
		/// The engine list accepts only row drags; it has no file-drop branch.
		/// </summary>
		private void engine_iconListBox_DragDrop(object sender, DragEventArgs e) {

			// ドラッグイメージを非表示にして、ドロップを確定
			Win32.ImageList_DragLeave(this.Handle);

			// Drag元のデータ形式名を取得
			if(!(e.Data.GetData(typeof(int)) is int src)) return;

			//ドロップされた位置のListBoxをの項目を取得
			//ドロップされた時点で降順になっているので
			int dst = engine_iconListBox.TopIndex + engine_iconListBox.DividePoint;

			//ドロップ先とDrag元が同じだったら処理を抜ける
			if(dst < 0 || src == dst || src == dst - 1) return;

			//指定されたindex位置のオブジェクトを一時保管
			IconListBoxItem item = (IconListBoxItem)this.engine_iconListBox.Items[src];
			// The list box and engineListTmp are moved by position together. This assumes the
			// visible list and engineListTmp line up index for index.
			this.engine_iconListBox.Items.RemoveAt(src);
			// Delete appends removed engines after the visible ones, which keeps the visible rows
			// at the front of engineListTmp.
			this.engineListTmp.RemoveAt(src);

			//ドロップ先の位置によって挿入先を調整
			if(dst > src) dst--;
			this.engine_iconListBox.Items.Insert(dst, item);
			// item.Name is the engine key set when the rows were built.
			this.engineListTmp.Insert(dst, item.Name);

			// リストを再描画
			this.engine_iconListBox.Invalidate();

			// 選択インデックスを挿入した項目に渡す
			this.engine_iconListBox.SelectedIndex = dst;
		}

		/// <summary>
		/// Sets Move for any data and shows the drag image at the cursor, offset by the form's
		/// position.
		/// </summary>
		private void engine_iconListBox_DragEnter(object sender, DragEventArgs e) {
			// ドロップ時に指定するマウスカーソルを指定する
			e.Effect = DragDropEffects.Move;   // Drag中マウスのIconとShapeをMoveに変える

			// ドラッグアイコンに画像を設定
			Win32.ImageList_DragEnter(this.Handle, Cursor.Position.X - Left, Cursor.Position.Y - Top);
		}

		/// <summary>
		/// ドラッグイベントを検知するためのメソッドをセット
		/// </summary>
		private void engine_iconListBox_MouseDown(object sender, MouseEventArgs e) {
			// マウスのカーソル位置にあるItemのIndex(Indexがないときは-1)を渡す
			if(engine_iconListBox.SelectedIndex < 0) return;
			// Refreshes the details for a click on the already selected row.
			this.engine_iconListBox_SelectedIndexChanged(null, null);
			// Drag状態なら範囲外のアイテムでもDropを受け付ける
			if(e.Clicks > 1 && e.Button == MouseButtons.Left) { //double
				// Second press of a double click; MouseUp then opens the engine editor.
				engine_iconListBox.Status = IconListBox.DOUBLE_TAP;
			} else {
				engine_iconListBox.Status = IconListBox.BEGIN;
			}

			// クリック開始位置を記憶
			IconListBox.MousePoint = e.Location;
		}

		/// <summary>
		/// Resets Status on entry, so only a new press can arm a drag.
		/// </summary>
		private void engine_iconListBox_MouseEnter(object sender, EventArgs e) {
			engine_iconListBox.Status = IconListBox.IDLE;
		}
		/// <summary>
		/// ドラッグ開始を行うメソッドをセット
		/// </summary>
		private void engine_iconListBox_MouseMove(object sender, MouseEventArgs e) {
			// Same drag start rules as the other two lists.
			if(engine_iconListBox.Status == IconListBox.DOUBLE_TAP) {
				if(IconListBox.MousePoint.X != e.Location.X || IconListBox.MousePoint.Y != e.Location.Y) {
					engine_iconListBox.BeginDragDrop(e);
				}
			} else if(engine_iconListBox.Status == IconListBox.BEGIN && e.Button == MouseButtons.Left) { //left
				engine_iconListBox.BeginDragDrop(e);
			}
		}

		/// <summary>
		/// 使用doubleTapAction来代替doubleClick;解决，双击默认打开（好像20毫秒左右）并居中顶层窗口（不知道啥意思，似乎也只能改主窗体，改了自己的不起效）的问题
		/// </summary>
		private void engine_iconListBox_MouseUp(object sender, MouseEventArgs e) {
			// A double press on a selected row opens the engine editor.
			if(engine_iconListBox.Status == IconListBox.DOUBLE_TAP && engine_iconListBox.SelectedIndex >= 0) {
				this.OpenEditEngineForm();
			}
			engine_iconListBox.Status = IconListBox.IDLE;
		}

		/// <summary>
		/// Wired by the designer to the sentence list's DragEnter. Sets Move for any data and shows
		/// the drag image at the cursor, offset by the form's position.
		/// </summary>
		private void sentence_iconListBox_DragEnter_1(object sender, DragEventArgs e) {

			// ドロップ時に指定するマウスカーソルを指定する
			e.Effect = DragDropEffects.Move;   // Drag中マウスのIconとShapeをMoveに変える

			// ドラッグアイコンに画像を設定
			Win32.ImageList_DragEnter(this.Handle, Cursor.Position.X - Left, Cursor.Position.Y - Top);

		}

		private void engine_button_new_Click(object sender, EventArgs e) {
			// Modal. Nothing here rebuilds the engine list afterwards.
			new AddEngineForm().ShowDialog();
		}

		//define engine delete
		private void engine_button_delete_Click(object sender, EventArgs e) {

			// The selected row text is the working engine key.
			String key = this.engine_iconListBox.Text;
			// indexTmp is found in engineListTmp, which also holds removed entries. currentIndex
			// is the visible row, so the two can differ.
			int indexTmp = engineListTmp.IndexOf(key);
			int currentIndex = this.engine_iconListBox.SelectedIndex;

			// The entry is removed by the position IndexOf finds, not by key lookup.
			engineListTmp.RemoveAt(indexTmp); //もしかしたら、EngineList.ContainsKeyの中でアイテムが足りないやつがあるかもしれないので、Indexで削除

			// A deleted engine is not dropped from the list. It is renamed "@" + its Id (unique, so
			// an engine of the same name can be added and deleted again), marked Removed and moved
			// to the end. ReadEngineList(true) then hides it, but ReflectEngineList still writes it
			// back under the new name.
			engineListTmp.Add("@" + engineDicTmp[key].Id); //終わりに移動する （あとで入れ替えを可能にしたので、半角キーは効かない。
			// The same object that is stored under key; it is renamed, flagged and re-keyed below.
			EngineInfo info = engineDicTmp[key];
			info.Name = "@" + info.Id;
			info.Removed = true;
			// The dictionary key is the engine Name. After the rename the entry has to be removed
			// and added again under "@"+Id, or later lookups by name will miss it.
			engineDicTmp.Remove(key);
			// EngineDicTmp returns engineDicTmp, so this adds to the same dictionary the line
			// above removed from.
			EngineDicTmp.Add(info.Name, info); //キーが変更になっているため

			//リスト表示を更新
			Program.SettingForm.ReadEngineList(true);

			//次の項目の選択
			if(this.engine_iconListBox.Items.Count > currentIndex) {
				// Example: engineListTmp holds A, B, C and B is deleted from row 1. B is removed
				// at index 1 and appended as "@"+Id, giving A, C, @Id. The refresh shows A and C,
				// and since Count 2 is above 1, row 1, which is C, is selected. An engine with Id
				// 12 gets the key "@12".
				this.engine_iconListBox.SelectedIndex = currentIndex;
			} else {
				if(this.engine_iconListBox.Items.Count > 0) {
					this.engine_iconListBox.SelectedIndex = this.engine_iconListBox.Items.Count - 1;
				} else {
					// With no visible engine left, no row can raise the selection handler, so both
					// buttons are disabled here.
					engine_button_edit.Enabled = false;
					engine_button_delete.Enabled = false;
				}
			}
			// Forces the pending repaint now.
			this.engine_iconListBox.Update();

		}

		private void engine_button_edit_Click(object sender, EventArgs e) {
			OpenEditEngineForm();
		}

		public void OpenEditEngineForm() {
			// Nothing opens without a selection.
			if(this.engine_iconListBox.SelectedIndex < 0) return;
			EngineInfo engineInfo = EngineDicTmp[this.engine_iconListBox.Text];

			// The dialog receives the working EngineInfo object itself, not a copy.
			EditEngineForm editEngineForm = new EditEngineForm(engineInfo);

			editEngineForm.ShowDialog();
		}

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		protected override void Dispose(bool disposing) {
			// Only the designer container is disposed here.
			if(disposing && (components != null)) {
				// components is never assigned in InitializeComponent, so this branch does not run
				// and only base.Dispose cleans up the controls.
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード

		/// <summary>
		/// Builds the five tab pages and their controls and sets the opacity track bar range to 50
		/// to 100. It sets AcceptKeys on each hotkey box to null, which the constructor replaces,
		/// and wires every handler used above. The file-drop handlers are attached to the form, the
		/// tab control and the command page, and the OK and Cancel buttons also carry a
		/// DialogResult.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingForm));
			this.button_ok = new System.Windows.Forms.Button();
			this.button_cancel = new System.Windows.Forms.Button();
			this.tabPageCommand = new System.Windows.Forms.TabPage();
			this.command_iconListBox = new Cyvino.Components.IconListBox();
			this.command_button_edit = new System.Windows.Forms.Button();
			this.command_pictureBox1 = new System.Windows.Forms.PictureBox();
			this.command_textBox_arguments = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.command_textBox_comment = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.command_textBox_path = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.command_button_delete = new System.Windows.Forms.Button();
			this.command_textBox_name = new System.Windows.Forms.TextBox();
			this.command_textBox_target = new System.Windows.Forms.TextBox();
			this.command_button_new = new System.Windows.Forms.Button();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPageSetting = new System.Windows.Forms.TabPage();
			this.checkBox_memorizeEngine = new System.Windows.Forms.CheckBox();
			this.checkBox_showBalloonWhileRecoding = new System.Windows.Forms.CheckBox();
			this.checkBox_fadeIn = new System.Windows.Forms.CheckBox();
			this.checkBox_sendRecordToClipboard = new System.Windows.Forms.CheckBox();
			this.checkBox_showScriptToolTip = new System.Windows.Forms.CheckBox();
			this.label16 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.textBox_opacity = new System.Windows.Forms.TextBox();
			this.trackBar_opacity = new System.Windows.Forms.TrackBar();
			this.groupBox_hotKey = new System.Windows.Forms.GroupBox();
			this.hotKeyTextBox_KeyPlay = new Cyvino.Components.HotKeyTextBox();
			this.label18 = new System.Windows.Forms.Label();
			this.hotKeyTextBox_KeyRecord = new Cyvino.Components.HotKeyTextBox();
			this.label17 = new System.Windows.Forms.Label();
			this.label_hotKeyError = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.hotKeyTextBox_ClipPaste = new Cyvino.Components.HotKeyTextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.hotKeyTextBox_Clip = new Cyvino.Components.HotKeyTextBox();
			this.hotKeyTextBox_Main = new Cyvino.Components.HotKeyTextBox();
			this.tabPageSentence = new System.Windows.Forms.TabPage();
			this.sentence_label_description = new System.Windows.Forms.Label();
			this.sentence_textBox_description = new System.Windows.Forms.TextBox();
			this.sentence_label_summary = new System.Windows.Forms.Label();
			this.sentence_textBox_summary = new System.Windows.Forms.TextBox();
			this.sentence_label_args = new System.Windows.Forms.Label();
			this.sentence_textBox_args = new System.Windows.Forms.TextBox();
			this.sentence_label_macroName = new System.Windows.Forms.Label();
			this.sentence_textBox_macroName = new System.Windows.Forms.TextBox();
			this.sentence_textBox_group = new System.Windows.Forms.TextBox();
			this.sentence_label_group = new System.Windows.Forms.Label();
			this.sentence_label_value = new System.Windows.Forms.Label();
			this.sentence_textBox_value = new System.Windows.Forms.TextBox();
			this.sentence_textBox_shortcut = new System.Windows.Forms.TextBox();
			this.sentence_label_shortcut = new System.Windows.Forms.Label();
			this.sentence_label_type = new System.Windows.Forms.Label();
			this.sentence_label_name = new System.Windows.Forms.Label();
			this.sentence_textBox_name = new System.Windows.Forms.TextBox();
			this.sentence_textBox_type = new System.Windows.Forms.TextBox();
			this.sentence_button_edit = new System.Windows.Forms.Button();
			this.sentence_button_delete = new System.Windows.Forms.Button();
			this.sentence_button_new = new System.Windows.Forms.Button();
			this.sentence_radio0 = new System.Windows.Forms.RadioButton();
			this.sentence_radio5 = new System.Windows.Forms.RadioButton();
			this.sentence_radio4 = new System.Windows.Forms.RadioButton();
			this.sentence_radio3 = new System.Windows.Forms.RadioButton();
			this.sentence_radio2 = new System.Windows.Forms.RadioButton();
			this.sentence_radio1 = new System.Windows.Forms.RadioButton();
			this.sentence_iconListBox = new Cyvino.Components.IconListBox();
			this.tabPageEngine = new System.Windows.Forms.TabPage();
			this.engine_textBox_encoding = new System.Windows.Forms.TextBox();
			this.label25 = new System.Windows.Forms.Label();
			this.engine_textBox_url = new System.Windows.Forms.TextBox();
			this.label24 = new System.Windows.Forms.Label();
			this.engine_textBox_suggestUrl = new System.Windows.Forms.TextBox();
			this.label_engine_suggestUrl = new System.Windows.Forms.Label();
			this.label21 = new System.Windows.Forms.Label();
			this.engine_textBox_comment = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.engine_textBox_shortcut = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.engine_textBox_display = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.engine_textBox_searchUrl = new System.Windows.Forms.TextBox();
			this.engine_pictureBox = new System.Windows.Forms.PictureBox();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.engine_textBox_name = new System.Windows.Forms.TextBox();
			this.engine_button_edit = new System.Windows.Forms.Button();
			this.engine_button_delete = new System.Windows.Forms.Button();
			this.engine_button_new = new System.Windows.Forms.Button();
			this.engine_iconListBox = new Cyvino.Components.IconListBox();
			this.tabPageMacro = new System.Windows.Forms.TabPage();
			this.macro_textBox_summary = new System.Windows.Forms.TextBox();
			this.label20 = new System.Windows.Forms.Label();
			this.label19 = new System.Windows.Forms.Label();
			this.macro_textBox_description = new System.Windows.Forms.TextBox();
			this.label22 = new System.Windows.Forms.Label();
			this.label23 = new System.Windows.Forms.Label();
			this.macro_textBox_id = new System.Windows.Forms.TextBox();
			this.macro_iconListBox = new Cyvino.Components.IconListBox();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.tabPageCommand.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.command_pictureBox1)).BeginInit();
			this.tabControl.SuspendLayout();
			this.tabPageSetting.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBar_opacity)).BeginInit();
			this.groupBox_hotKey.SuspendLayout();
			this.tabPageSentence.SuspendLayout();
			this.tabPageEngine.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.engine_pictureBox)).BeginInit();
			this.tabPageMacro.SuspendLayout();
			this.SuspendLayout();
			// button_ok
			this.button_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button_ok.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_ok.Location = new System.Drawing.Point(367, 330);
			this.button_ok.Name = "button_ok";
			this.button_ok.Size = new System.Drawing.Size(78, 22);
			this.button_ok.TabIndex = 98;
			this.button_ok.Text = "OK";
			this.button_ok.UseVisualStyleBackColor = true;
			this.button_ok.Click += new System.EventHandler(this.button_ok_Click);
			// button_cancel
			this.button_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button_cancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_cancel.Location = new System.Drawing.Point(451, 330);
			this.button_cancel.Name = "button_cancel";
			this.button_cancel.Size = new System.Drawing.Size(78, 22);
			this.button_cancel.TabIndex = 99;
			this.button_cancel.Text = "ｷｬﾝｾﾙ";
			this.button_cancel.UseVisualStyleBackColor = true;
			this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
			// tabPageCommand
			this.tabPageCommand.AllowDrop = true;
			this.tabPageCommand.BackColor = System.Drawing.Color.Transparent;
			this.tabPageCommand.Controls.Add(this.command_iconListBox);
			this.tabPageCommand.Controls.Add(this.command_button_edit);
			this.tabPageCommand.Controls.Add(this.command_pictureBox1);
			this.tabPageCommand.Controls.Add(this.command_textBox_arguments);
			this.tabPageCommand.Controls.Add(this.label6);
			this.tabPageCommand.Controls.Add(this.command_textBox_comment);
			this.tabPageCommand.Controls.Add(this.label5);
			this.tabPageCommand.Controls.Add(this.command_textBox_path);
			this.tabPageCommand.Controls.Add(this.label4);
			this.tabPageCommand.Controls.Add(this.label3);
			this.tabPageCommand.Controls.Add(this.label2);
			this.tabPageCommand.Controls.Add(this.command_button_delete);
			this.tabPageCommand.Controls.Add(this.command_textBox_name);
			this.tabPageCommand.Controls.Add(this.command_textBox_target);
			this.tabPageCommand.Controls.Add(this.command_button_new);
			this.tabPageCommand.Location = new System.Drawing.Point(4, 22);
			this.tabPageCommand.Name = "tabPageCommand";
			this.tabPageCommand.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageCommand.Size = new System.Drawing.Size(513, 286);
			this.tabPageCommand.TabIndex = 0;
			this.tabPageCommand.Text = "コマンド";
			this.tabPageCommand.UseVisualStyleBackColor = true;
			this.tabPageCommand.DragDrop += new System.Windows.Forms.DragEventHandler(this.SettingForm_DragDrop);
			this.tabPageCommand.DragEnter += new System.Windows.Forms.DragEventHandler(this.SettingForm_DragEnter);
			// command_iconListBox
			this.command_iconListBox.AllowDrop = true;
			this.command_iconListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.command_iconListBox.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.command_iconListBox.FormattingEnabled = true;
			this.command_iconListBox.ItemHeight = 18;
			this.command_iconListBox.Location = new System.Drawing.Point(7, 10);
			this.command_iconListBox.Name = "command_iconListBox";
			this.command_iconListBox.PreSelectedBackgroundImage = Properties.Resources.preselect_7;
			this.command_iconListBox.SearchItemMode = true;
			this.command_iconListBox.SelectedBackgroundImage = Properties.Resources.select_7;
			this.command_iconListBox.Size = new System.Drawing.Size(150, 238);
			this.command_iconListBox.Status = IconListBox.BEGIN;
			this.command_iconListBox.TabIndex = 27;
			this.command_iconListBox.ViewMode = ViewMode.Normal;
			this.command_iconListBox.SelectedIndexChanged += new System.EventHandler(this.command_iconListBox_SelectedIndexChanged);
			this.command_iconListBox.DragDrop += new System.Windows.Forms.DragEventHandler(this.command_iconListBox_DragDrop);
			this.command_iconListBox.DragEnter += new System.Windows.Forms.DragEventHandler(this.command_iconListBox_DragEnter);
			this.command_iconListBox.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.command_iconListBox_QueryContinueDrag);
			this.command_iconListBox.DoubleClick += new System.EventHandler(this.command_iconListBox_DoubleClick);
			this.command_iconListBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.command_iconListBox_KeyDown);
			this.command_iconListBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.command_iconListBox_MouseDown);
			this.command_iconListBox.MouseEnter += new System.EventHandler(this.command_iconListBox_MouseEnter);
			this.command_iconListBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.command_iconListBox_MouseMove);
			this.command_iconListBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.command_iconListBox_MouseUp);
			// command_button_edit
			this.command_button_edit.Enabled = false;
			this.command_button_edit.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.command_button_edit.Location = new System.Drawing.Point(77, 254);
			this.command_button_edit.Name = "command_button_edit";
			this.command_button_edit.Size = new System.Drawing.Size(64, 24);
			this.command_button_edit.TabIndex = 6;
			this.command_button_edit.Text = "編集";
			this.command_button_edit.Click += new System.EventHandler(this.command_button_edit_Click);
			// command_pictureBox1
			this.command_pictureBox1.BackColor = System.Drawing.Color.Transparent;
			this.command_pictureBox1.Location = new System.Drawing.Point(414, 17);
			this.command_pictureBox1.Name = "command_pictureBox1";
			this.command_pictureBox1.Size = new System.Drawing.Size(32, 32);
			this.command_pictureBox1.TabIndex = 25;
			this.command_pictureBox1.TabStop = false;
			// command_textBox_arguments
			this.command_textBox_arguments.Location = new System.Drawing.Point(163, 136);
			this.command_textBox_arguments.Name = "command_textBox_arguments";
			this.command_textBox_arguments.ReadOnly = true;
			this.command_textBox_arguments.Size = new System.Drawing.Size(342, 19);
			this.command_textBox_arguments.TabIndex = 10;
			// label6
			this.label6.AutoSize = true;
			this.label6.BackColor = System.Drawing.Color.Transparent;
			this.label6.Location = new System.Drawing.Point(165, 158);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(38, 12);
			this.label6.TabIndex = 24;
			this.label6.Text = "コメント";
			// command_textBox_comment
			this.command_textBox_comment.AcceptsReturn = true;
			this.command_textBox_comment.AcceptsTab = true;
			this.command_textBox_comment.Location = new System.Drawing.Point(163, 173);
			this.command_textBox_comment.Multiline = true;
			this.command_textBox_comment.Name = "command_textBox_comment";
			this.command_textBox_comment.ReadOnly = true;
			this.command_textBox_comment.Size = new System.Drawing.Size(342, 75);
			this.command_textBox_comment.TabIndex = 11;
			// label5
			this.label5.AutoSize = true;
			this.label5.BackColor = System.Drawing.Color.Transparent;
			this.label5.Location = new System.Drawing.Point(165, 121);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(29, 12);
			this.label5.TabIndex = 23;
			this.label5.Text = "引数";
			// command_textBox_path
			this.command_textBox_path.Location = new System.Drawing.Point(163, 99);
			this.command_textBox_path.Name = "command_textBox_path";
			this.command_textBox_path.ReadOnly = true;
			this.command_textBox_path.Size = new System.Drawing.Size(342, 19);
			this.command_textBox_path.TabIndex = 9;
			// label4
			this.label4.AutoSize = true;
			this.label4.BackColor = System.Drawing.Color.Transparent;
			this.label4.Location = new System.Drawing.Point(165, 84);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(24, 12);
			this.label4.TabIndex = 22;
			this.label4.Text = "パス";
			// label3
			this.label3.AutoSize = true;
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.Location = new System.Drawing.Point(165, 47);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(51, 12);
			this.label3.TabIndex = 21;
			this.label3.Text = "ファイル名";
			// label2
			this.label2.AutoSize = true;
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Location = new System.Drawing.Point(163, 10);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(41, 12);
			this.label2.TabIndex = 20;
			this.label2.Text = "設定名";
			// command_button_delete
			this.command_button_delete.Enabled = false;
			this.command_button_delete.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.command_button_delete.Location = new System.Drawing.Point(147, 254);
			this.command_button_delete.Name = "command_button_delete";
			this.command_button_delete.Size = new System.Drawing.Size(64, 24);
			this.command_button_delete.TabIndex = 5;
			this.command_button_delete.Text = "削除";
			this.command_button_delete.Click += new System.EventHandler(this.command_button_delete_Click);
			// command_textBox_name
			this.command_textBox_name.Location = new System.Drawing.Point(163, 25);
			this.command_textBox_name.Name = "command_textBox_name";
			this.command_textBox_name.ReadOnly = true;
			this.command_textBox_name.Size = new System.Drawing.Size(238, 19);
			this.command_textBox_name.TabIndex = 7;
			// command_textBox_target
			this.command_textBox_target.Location = new System.Drawing.Point(163, 62);
			this.command_textBox_target.Name = "command_textBox_target";
			this.command_textBox_target.ReadOnly = true;
			this.command_textBox_target.Size = new System.Drawing.Size(342, 19);
			this.command_textBox_target.TabIndex = 8;
			// command_button_new
			this.command_button_new.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.command_button_new.Location = new System.Drawing.Point(7, 254);
			this.command_button_new.Name = "command_button_new";
			this.command_button_new.Size = new System.Drawing.Size(64, 24);
			this.command_button_new.TabIndex = 4;
			this.command_button_new.Text = "新規";
			this.command_button_new.Click += new System.EventHandler(this.command_button_new_Click);
			// tabControl
			this.tabControl.AllowDrop = true;
			this.tabControl.Controls.Add(this.tabPageSetting);
			this.tabControl.Controls.Add(this.tabPageCommand);
			this.tabControl.Controls.Add(this.tabPageSentence);
			this.tabControl.Controls.Add(this.tabPageEngine);
			this.tabControl.Controls.Add(this.tabPageMacro);
			this.tabControl.Location = new System.Drawing.Point(12, 12);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(521, 312);
			this.tabControl.TabIndex = 0;
			this.tabControl.DragDrop += new System.Windows.Forms.DragEventHandler(this.SettingForm_DragDrop);
			this.tabControl.DragEnter += new System.Windows.Forms.DragEventHandler(this.SettingForm_DragEnter);
			// tabPageSetting
			this.tabPageSetting.BackColor = System.Drawing.Color.Transparent;
			this.tabPageSetting.Controls.Add(this.checkBox_memorizeEngine);
			this.tabPageSetting.Controls.Add(this.checkBox_showBalloonWhileRecoding);
			this.tabPageSetting.Controls.Add(this.checkBox_fadeIn);
			this.tabPageSetting.Controls.Add(this.checkBox_sendRecordToClipboard);
			this.tabPageSetting.Controls.Add(this.checkBox_showScriptToolTip);
			this.tabPageSetting.Controls.Add(this.label16);
			this.tabPageSetting.Controls.Add(this.label15);
			this.tabPageSetting.Controls.Add(this.label14);
			this.tabPageSetting.Controls.Add(this.textBox_opacity);
			this.tabPageSetting.Controls.Add(this.trackBar_opacity);
			this.tabPageSetting.Controls.Add(this.groupBox_hotKey);
			this.tabPageSetting.Location = new System.Drawing.Point(4, 22);
			this.tabPageSetting.Name = "tabPageSetting";
			this.tabPageSetting.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageSetting.Size = new System.Drawing.Size(513, 286);
			this.tabPageSetting.TabIndex = 3;
			this.tabPageSetting.Text = "設定";
			this.tabPageSetting.UseVisualStyleBackColor = true;
			// checkBox_memorizeEngine
			this.checkBox_memorizeEngine.AutoSize = true;
			this.checkBox_memorizeEngine.BackColor = System.Drawing.Color.Transparent;
			this.checkBox_memorizeEngine.Location = new System.Drawing.Point(16, 117);
			this.checkBox_memorizeEngine.Name = "checkBox_memorizeEngine";
			this.checkBox_memorizeEngine.Size = new System.Drawing.Size(212, 16);
			this.checkBox_memorizeEngine.TabIndex = 17;
			this.checkBox_memorizeEngine.Text = "最後に使用した検索エンジンを記憶する";
			this.checkBox_memorizeEngine.UseVisualStyleBackColor = false;
			// checkBox_showBalloonWhileRecoding
			this.checkBox_showBalloonWhileRecoding.AutoSize = true;
			this.checkBox_showBalloonWhileRecoding.BackColor = System.Drawing.Color.Transparent;
			this.checkBox_showBalloonWhileRecoding.Location = new System.Drawing.Point(16, 71);
			this.checkBox_showBalloonWhileRecoding.Name = "checkBox_showBalloonWhileRecoding";
			this.checkBox_showBalloonWhileRecoding.Size = new System.Drawing.Size(161, 16);
			this.checkBox_showBalloonWhileRecoding.TabIndex = 16;
			this.checkBox_showBalloonWhileRecoding.Text = "キー記録中にバルーンを表示";
			this.checkBox_showBalloonWhileRecoding.UseVisualStyleBackColor = false;
			// checkBox_fadeIn
			this.checkBox_fadeIn.AutoSize = true;
			this.checkBox_fadeIn.BackColor = System.Drawing.Color.Transparent;
			this.checkBox_fadeIn.Location = new System.Drawing.Point(16, 23);
			this.checkBox_fadeIn.Name = "checkBox_fadeIn";
			this.checkBox_fadeIn.Size = new System.Drawing.Size(133, 16);
			this.checkBox_fadeIn.TabIndex = 14;
			this.checkBox_fadeIn.Text = "フェードイン効果を使用";
			this.checkBox_fadeIn.UseVisualStyleBackColor = false;
			// checkBox_sendRecordToClipboard
			this.checkBox_sendRecordToClipboard.AutoSize = true;
			this.checkBox_sendRecordToClipboard.BackColor = System.Drawing.Color.Transparent;
			this.checkBox_sendRecordToClipboard.Location = new System.Drawing.Point(16, 95);
			this.checkBox_sendRecordToClipboard.Name = "checkBox_sendRecordToClipboard";
			this.checkBox_sendRecordToClipboard.Size = new System.Drawing.Size(188, 16);
			this.checkBox_sendRecordToClipboard.TabIndex = 13;
			this.checkBox_sendRecordToClipboard.Text = "記録したキーをクリップボードに送信";
			this.checkBox_sendRecordToClipboard.UseVisualStyleBackColor = false;
			// checkBox_showScriptToolTip
			this.checkBox_showScriptToolTip.AutoSize = true;
			this.checkBox_showScriptToolTip.BackColor = System.Drawing.Color.Transparent;
			this.checkBox_showScriptToolTip.Location = new System.Drawing.Point(16, 47);
			this.checkBox_showScriptToolTip.Name = "checkBox_showScriptToolTip";
			this.checkBox_showScriptToolTip.Size = new System.Drawing.Size(161, 16);
			this.checkBox_showScriptToolTip.TabIndex = 12;
			this.checkBox_showScriptToolTip.Text = "スクリプトにツールチップを表示";
			this.checkBox_showScriptToolTip.UseVisualStyleBackColor = false;
			// label16
			this.label16.AutoSize = true;
			this.label16.BackColor = System.Drawing.Color.Transparent;
			this.label16.Location = new System.Drawing.Point(20, 247);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(29, 12);
			this.label16.TabIndex = 11;
			this.label16.Text = "透明";
			// label15
			this.label15.AutoSize = true;
			this.label15.BackColor = System.Drawing.Color.Transparent;
			this.label15.Location = new System.Drawing.Point(205, 247);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(41, 12);
			this.label15.TabIndex = 10;
			this.label15.Text = "非透明";
			// label14
			this.label14.AutoSize = true;
			this.label14.BackColor = System.Drawing.Color.Transparent;
			this.label14.Location = new System.Drawing.Point(18, 202);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(41, 12);
			this.label14.TabIndex = 9;
			this.label14.Text = "透明度";
			// textBox_opacity
			this.textBox_opacity.Location = new System.Drawing.Point(256, 220);
			this.textBox_opacity.Name = "textBox_opacity";
			this.textBox_opacity.ReadOnly = true;
			this.textBox_opacity.Size = new System.Drawing.Size(39, 19);
			this.textBox_opacity.TabIndex = 8;
			this.textBox_opacity.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// trackBar_opacity
			this.trackBar_opacity.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.trackBar_opacity.Location = new System.Drawing.Point(16, 217);
			this.trackBar_opacity.Maximum = 100;
			this.trackBar_opacity.Minimum = 50;
			this.trackBar_opacity.Name = "trackBar_opacity";
			this.trackBar_opacity.Size = new System.Drawing.Size(233, 45);
			this.trackBar_opacity.TabIndex = 7;
			this.trackBar_opacity.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBar_opacity.Value = 100;
			this.trackBar_opacity.ValueChanged += new System.EventHandler(this.trackBar_opacity_ValueChanged);
			// groupBox_hotKey
			this.groupBox_hotKey.BackColor = System.Drawing.Color.Transparent;
			this.groupBox_hotKey.Controls.Add(this.hotKeyTextBox_KeyPlay);
			this.groupBox_hotKey.Controls.Add(this.label18);
			this.groupBox_hotKey.Controls.Add(this.hotKeyTextBox_KeyRecord);
			this.groupBox_hotKey.Controls.Add(this.label17);
			this.groupBox_hotKey.Controls.Add(this.label_hotKeyError);
			this.groupBox_hotKey.Controls.Add(this.label1);
			this.groupBox_hotKey.Controls.Add(this.label8);
			this.groupBox_hotKey.Controls.Add(this.hotKeyTextBox_ClipPaste);
			this.groupBox_hotKey.Controls.Add(this.label7);
			this.groupBox_hotKey.Controls.Add(this.hotKeyTextBox_Clip);
			this.groupBox_hotKey.Controls.Add(this.hotKeyTextBox_Main);
			this.groupBox_hotKey.Location = new System.Drawing.Point(304, 6);
			this.groupBox_hotKey.Name = "groupBox_hotKey";
			this.groupBox_hotKey.Size = new System.Drawing.Size(203, 261);
			this.groupBox_hotKey.TabIndex = 6;
			this.groupBox_hotKey.TabStop = false;
			this.groupBox_hotKey.Text = "ホットキー";
			// hotKeyTextBox_KeyPlay
			this.hotKeyTextBox_KeyPlay.AcceptKeys = null;
			this.hotKeyTextBox_KeyPlay.DefaultText = "";
			this.hotKeyTextBox_KeyPlay.HotKeycode = 0;
			this.hotKeyTextBox_KeyPlay.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.hotKeyTextBox_KeyPlay.Location = new System.Drawing.Point(18, 216);
			this.hotKeyTextBox_KeyPlay.Name = "hotKeyTextBox_KeyPlay";
			this.hotKeyTextBox_KeyPlay.Size = new System.Drawing.Size(166, 19);
			this.hotKeyTextBox_KeyPlay.TabIndex = 10;
			this.hotKeyTextBox_KeyPlay.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// label18
			this.label18.AutoSize = true;
			this.label18.Location = new System.Drawing.Point(16, 201);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(78, 12);
			this.label18.TabIndex = 9;
			this.label18.Text = "キーボード再生";
			// hotKeyTextBox_KeyRecord
			this.hotKeyTextBox_KeyRecord.AcceptKeys = null;
			this.hotKeyTextBox_KeyRecord.DefaultText = "";
			this.hotKeyTextBox_KeyRecord.HotKeycode = 0;
			this.hotKeyTextBox_KeyRecord.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.hotKeyTextBox_KeyRecord.Location = new System.Drawing.Point(18, 176);
			this.hotKeyTextBox_KeyRecord.Name = "hotKeyTextBox_KeyRecord";
			this.hotKeyTextBox_KeyRecord.Size = new System.Drawing.Size(166, 19);
			this.hotKeyTextBox_KeyRecord.TabIndex = 8;
			this.hotKeyTextBox_KeyRecord.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// label17
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(16, 161);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(78, 12);
			this.label17.TabIndex = 7;
			this.label17.Text = "キーボード記憶";
			// label_hotKeyError
			this.label_hotKeyError.AutoSize = true;
			this.label_hotKeyError.ForeColor = System.Drawing.Color.Red;
			this.label_hotKeyError.Location = new System.Drawing.Point(16, 21);
			this.label_hotKeyError.Name = "label_hotKeyError";
			this.label_hotKeyError.Size = new System.Drawing.Size(88, 12);
			this.label_hotKeyError.TabIndex = 6;
			this.label_hotKeyError.Text = "※重複しています";
			this.label_hotKeyError.Visible = false;
			// label1
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(16, 39);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(49, 12);
			this.label1.TabIndex = 1;
			this.label1.Text = "ランチャー";
			// label8
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(16, 121);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(143, 12);
			this.label8.TabIndex = 5;
			this.label8.Text = "クリップボード文字列貼り付け";
			// hotKeyTextBox_ClipPaste
			this.hotKeyTextBox_ClipPaste.AcceptKeys = null;
			this.hotKeyTextBox_ClipPaste.DefaultText = "";
			this.hotKeyTextBox_ClipPaste.HotKeycode = 0;
			this.hotKeyTextBox_ClipPaste.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.hotKeyTextBox_ClipPaste.Location = new System.Drawing.Point(18, 136);
			this.hotKeyTextBox_ClipPaste.Name = "hotKeyTextBox_ClipPaste";
			this.hotKeyTextBox_ClipPaste.Size = new System.Drawing.Size(166, 19);
			this.hotKeyTextBox_ClipPaste.TabIndex = 3;
			this.hotKeyTextBox_ClipPaste.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// label7
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(16, 80);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(89, 12);
			this.label7.TabIndex = 3;
			this.label7.Text = "クリップボードリスト";
			// hotKeyTextBox_Clip
			this.hotKeyTextBox_Clip.AcceptKeys = null;
			this.hotKeyTextBox_Clip.DefaultText = "";
			this.hotKeyTextBox_Clip.HotKeycode = 0;
			this.hotKeyTextBox_Clip.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.hotKeyTextBox_Clip.Location = new System.Drawing.Point(18, 95);
			this.hotKeyTextBox_Clip.Name = "hotKeyTextBox_Clip";
			this.hotKeyTextBox_Clip.Size = new System.Drawing.Size(166, 19);
			this.hotKeyTextBox_Clip.TabIndex = 2;
			this.hotKeyTextBox_Clip.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// hotKeyTextBox_Main
			this.hotKeyTextBox_Main.AcceptKeys = null;
			this.hotKeyTextBox_Main.DefaultText = "";
			this.hotKeyTextBox_Main.HotKeycode = 0;
			this.hotKeyTextBox_Main.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.hotKeyTextBox_Main.Location = new System.Drawing.Point(18, 54);
			this.hotKeyTextBox_Main.Name = "hotKeyTextBox_Main";
			this.hotKeyTextBox_Main.Size = new System.Drawing.Size(166, 19);
			this.hotKeyTextBox_Main.TabIndex = 1;
			this.hotKeyTextBox_Main.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// tabPageSentence
			this.tabPageSentence.BackColor = System.Drawing.Color.Transparent;
			this.tabPageSentence.Controls.Add(this.sentence_label_description);
			this.tabPageSentence.Controls.Add(this.sentence_textBox_description);
			this.tabPageSentence.Controls.Add(this.sentence_label_summary);
			this.tabPageSentence.Controls.Add(this.sentence_textBox_summary);
			this.tabPageSentence.Controls.Add(this.sentence_label_args);
			this.tabPageSentence.Controls.Add(this.sentence_textBox_args);
			this.tabPageSentence.Controls.Add(this.sentence_label_macroName);
			this.tabPageSentence.Controls.Add(this.sentence_textBox_macroName);
			this.tabPageSentence.Controls.Add(this.sentence_textBox_group);
			this.tabPageSentence.Controls.Add(this.sentence_label_group);
			this.tabPageSentence.Controls.Add(this.sentence_label_value);
			this.tabPageSentence.Controls.Add(this.sentence_textBox_value);
			this.tabPageSentence.Controls.Add(this.sentence_textBox_shortcut);
			this.tabPageSentence.Controls.Add(this.sentence_label_shortcut);
			this.tabPageSentence.Controls.Add(this.sentence_label_type);
			this.tabPageSentence.Controls.Add(this.sentence_label_name);
			this.tabPageSentence.Controls.Add(this.sentence_textBox_name);
			this.tabPageSentence.Controls.Add(this.sentence_textBox_type);
			this.tabPageSentence.Controls.Add(this.sentence_button_edit);
			this.tabPageSentence.Controls.Add(this.sentence_button_delete);
			this.tabPageSentence.Controls.Add(this.sentence_button_new);
			this.tabPageSentence.Controls.Add(this.sentence_radio0);
			this.tabPageSentence.Controls.Add(this.sentence_radio5);
			this.tabPageSentence.Controls.Add(this.sentence_radio4);
			this.tabPageSentence.Controls.Add(this.sentence_radio3);
			this.tabPageSentence.Controls.Add(this.sentence_radio2);
			this.tabPageSentence.Controls.Add(this.sentence_radio1);
			this.tabPageSentence.Controls.Add(this.sentence_iconListBox);
			this.tabPageSentence.Location = new System.Drawing.Point(4, 22);
			this.tabPageSentence.Name = "tabPageSentence";
			this.tabPageSentence.Size = new System.Drawing.Size(513, 286);
			this.tabPageSentence.TabIndex = 4;
			this.tabPageSentence.Text = "定型文";
			this.tabPageSentence.UseVisualStyleBackColor = true;
			// sentence_label_description
			this.sentence_label_description.AutoSize = true;
			this.sentence_label_description.BackColor = System.Drawing.Color.Transparent;
			this.sentence_label_description.Location = new System.Drawing.Point(168, 162);
			this.sentence_label_description.Name = "sentence_label_description";
			this.sentence_label_description.Size = new System.Drawing.Size(55, 12);
			this.sentence_label_description.TabIndex = 46;
			this.sentence_label_description.Text = "マクロ説明";
			this.sentence_label_description.Visible = false;
			// sentence_textBox_description
			this.sentence_textBox_description.AcceptsTab = true;
			this.sentence_textBox_description.Location = new System.Drawing.Point(168, 177);
			this.sentence_textBox_description.Multiline = true;
			this.sentence_textBox_description.Name = "sentence_textBox_description";
			this.sentence_textBox_description.ReadOnly = true;
			this.sentence_textBox_description.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.sentence_textBox_description.Size = new System.Drawing.Size(337, 70);
			this.sentence_textBox_description.TabIndex = 45;
			this.sentence_textBox_description.Visible = false;
			// sentence_label_summary
			this.sentence_label_summary.AutoSize = true;
			this.sentence_label_summary.BackColor = System.Drawing.Color.Transparent;
			this.sentence_label_summary.Location = new System.Drawing.Point(168, 121);
			this.sentence_label_summary.Name = "sentence_label_summary";
			this.sentence_label_summary.Size = new System.Drawing.Size(55, 12);
			this.sentence_label_summary.TabIndex = 44;
			this.sentence_label_summary.Text = "マクロ概要";
			this.sentence_label_summary.Visible = false;
			// sentence_textBox_summary
			this.sentence_textBox_summary.Location = new System.Drawing.Point(170, 136);
			this.sentence_textBox_summary.Name = "sentence_textBox_summary";
			this.sentence_textBox_summary.ReadOnly = true;
			this.sentence_textBox_summary.Size = new System.Drawing.Size(335, 19);
			this.sentence_textBox_summary.TabIndex = 43;
			this.sentence_textBox_summary.Visible = false;
			// sentence_label_args
			this.sentence_label_args.AutoSize = true;
			this.sentence_label_args.BackColor = System.Drawing.Color.Transparent;
			this.sentence_label_args.Location = new System.Drawing.Point(332, 82);
			this.sentence_label_args.Name = "sentence_label_args";
			this.sentence_label_args.Size = new System.Drawing.Size(29, 12);
			this.sentence_label_args.TabIndex = 42;
			this.sentence_label_args.Text = "引数";
			this.sentence_label_args.Visible = false;
			// sentence_textBox_args
			this.sentence_textBox_args.Location = new System.Drawing.Point(334, 97);
			this.sentence_textBox_args.Name = "sentence_textBox_args";
			this.sentence_textBox_args.ReadOnly = true;
			this.sentence_textBox_args.Size = new System.Drawing.Size(171, 19);
			this.sentence_textBox_args.TabIndex = 41;
			this.sentence_textBox_args.Visible = false;
			// sentence_label_macroName
			this.sentence_label_macroName.AutoSize = true;
			this.sentence_label_macroName.BackColor = System.Drawing.Color.Transparent;
			this.sentence_label_macroName.Location = new System.Drawing.Point(168, 82);
			this.sentence_label_macroName.Name = "sentence_label_macroName";
			this.sentence_label_macroName.Size = new System.Drawing.Size(43, 12);
			this.sentence_label_macroName.TabIndex = 40;
			this.sentence_label_macroName.Text = "マクロ名";
			this.sentence_label_macroName.Visible = false;
			// sentence_textBox_macroName
			this.sentence_textBox_macroName.Location = new System.Drawing.Point(170, 97);
			this.sentence_textBox_macroName.Name = "sentence_textBox_macroName";
			this.sentence_textBox_macroName.ReadOnly = true;
			this.sentence_textBox_macroName.Size = new System.Drawing.Size(157, 19);
			this.sentence_textBox_macroName.TabIndex = 39;
			this.sentence_textBox_macroName.Visible = false;
			// sentence_textBox_group
			this.sentence_textBox_group.Location = new System.Drawing.Point(6, 22);
			this.sentence_textBox_group.Name = "sentence_textBox_group";
			this.sentence_textBox_group.Size = new System.Drawing.Size(157, 19);
			this.sentence_textBox_group.TabIndex = 36;
			this.sentence_textBox_group.TextChanged += new System.EventHandler(this.sentence_textBox_group_TextChanged);
			// sentence_label_group
			this.sentence_label_group.AutoSize = true;
			this.sentence_label_group.BackColor = System.Drawing.Color.Transparent;
			this.sentence_label_group.Location = new System.Drawing.Point(4, 6);
			this.sentence_label_group.Name = "sentence_label_group";
			this.sentence_label_group.Size = new System.Drawing.Size(55, 12);
			this.sentence_label_group.TabIndex = 35;
			this.sentence_label_group.Text = "グループ名";
			// sentence_label_value
			this.sentence_label_value.AutoSize = true;
			this.sentence_label_value.BackColor = System.Drawing.Color.Transparent;
			this.sentence_label_value.Location = new System.Drawing.Point(168, 82);
			this.sentence_label_value.Name = "sentence_label_value";
			this.sentence_label_value.Size = new System.Drawing.Size(41, 12);
			this.sentence_label_value.TabIndex = 34;
			this.sentence_label_value.Text = "定型文";
			// sentence_textBox_value
			this.sentence_textBox_value.AcceptsTab = true;
			this.sentence_textBox_value.Location = new System.Drawing.Point(168, 97);
			this.sentence_textBox_value.Multiline = true;
			this.sentence_textBox_value.Name = "sentence_textBox_value";
			this.sentence_textBox_value.ReadOnly = true;
			this.sentence_textBox_value.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.sentence_textBox_value.Size = new System.Drawing.Size(332, 150);
			this.sentence_textBox_value.TabIndex = 29;
			// sentence_textBox_shortcut
			this.sentence_textBox_shortcut.Location = new System.Drawing.Point(334, 59);
			this.sentence_textBox_shortcut.Name = "sentence_textBox_shortcut";
			this.sentence_textBox_shortcut.ReadOnly = true;
			this.sentence_textBox_shortcut.Size = new System.Drawing.Size(171, 19);
			this.sentence_textBox_shortcut.TabIndex = 27;
			// sentence_label_shortcut
			this.sentence_label_shortcut.AutoSize = true;
			this.sentence_label_shortcut.BackColor = System.Drawing.Color.Transparent;
			this.sentence_label_shortcut.Location = new System.Drawing.Point(332, 44);
			this.sentence_label_shortcut.Name = "sentence_label_shortcut";
			this.sentence_label_shortcut.Size = new System.Drawing.Size(83, 12);
			this.sentence_label_shortcut.TabIndex = 32;
			this.sentence_label_shortcut.Text = "ショートカットキー";
			// sentence_label_type
			this.sentence_label_type.AutoSize = true;
			this.sentence_label_type.BackColor = System.Drawing.Color.Transparent;
			this.sentence_label_type.Location = new System.Drawing.Point(168, 44);
			this.sentence_label_type.Name = "sentence_label_type";
			this.sentence_label_type.Size = new System.Drawing.Size(31, 12);
			this.sentence_label_type.TabIndex = 31;
			this.sentence_label_type.Text = "タイプ";
			// sentence_label_name
			this.sentence_label_name.AutoSize = true;
			this.sentence_label_name.BackColor = System.Drawing.Color.Transparent;
			this.sentence_label_name.Location = new System.Drawing.Point(168, 6);
			this.sentence_label_name.Name = "sentence_label_name";
			this.sentence_label_name.Size = new System.Drawing.Size(41, 12);
			this.sentence_label_name.TabIndex = 30;
			this.sentence_label_name.Text = "設定名";
			// sentence_textBox_name
			this.sentence_textBox_name.Location = new System.Drawing.Point(170, 22);
			this.sentence_textBox_name.Name = "sentence_textBox_name";
			this.sentence_textBox_name.ReadOnly = true;
			this.sentence_textBox_name.Size = new System.Drawing.Size(335, 19);
			this.sentence_textBox_name.TabIndex = 25;
			// sentence_textBox_type
			this.sentence_textBox_type.Location = new System.Drawing.Point(170, 59);
			this.sentence_textBox_type.Name = "sentence_textBox_type";
			this.sentence_textBox_type.ReadOnly = true;
			this.sentence_textBox_type.Size = new System.Drawing.Size(157, 19);
			this.sentence_textBox_type.TabIndex = 26;
			// sentence_button_edit
			this.sentence_button_edit.Location = new System.Drawing.Point(240, 252);
			this.sentence_button_edit.Name = "sentence_button_edit";
			this.sentence_button_edit.Size = new System.Drawing.Size(64, 24);
			this.sentence_button_edit.TabIndex = 12;
			this.sentence_button_edit.Text = "編集";
			this.sentence_button_edit.UseVisualStyleBackColor = true;
			this.sentence_button_edit.Click += new System.EventHandler(this.sentence_button_edit_Click);
			// sentence_button_delete
			this.sentence_button_delete.Location = new System.Drawing.Point(310, 252);
			this.sentence_button_delete.Name = "sentence_button_delete";
			this.sentence_button_delete.Size = new System.Drawing.Size(64, 24);
			this.sentence_button_delete.TabIndex = 11;
			this.sentence_button_delete.Text = "削除";
			this.sentence_button_delete.UseVisualStyleBackColor = true;
			this.sentence_button_delete.Click += new System.EventHandler(this.sentence_button_delete_Click);
			// sentence_button_new
			this.sentence_button_new.Location = new System.Drawing.Point(170, 252);
			this.sentence_button_new.Name = "sentence_button_new";
			this.sentence_button_new.Size = new System.Drawing.Size(64, 24);
			this.sentence_button_new.TabIndex = 10;
			this.sentence_button_new.Text = "新規";
			this.sentence_button_new.UseVisualStyleBackColor = true;
			this.sentence_button_new.Click += new System.EventHandler(this.sentence_button_new_Click);
			// sentence_radio0
			this.sentence_radio0.Appearance = System.Windows.Forms.Appearance.Button;
			this.sentence_radio0.AutoSize = true;
			this.sentence_radio0.Location = new System.Drawing.Point(141, 254);
			this.sentence_radio0.Name = "sentence_radio0";
			this.sentence_radio0.Size = new System.Drawing.Size(21, 22);
			this.sentence_radio0.TabIndex = 9;
			this.sentence_radio0.Text = "0";
			this.sentence_radio0.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.sentence_radio0.UseVisualStyleBackColor = true;
			this.sentence_radio0.CheckedChanged += new System.EventHandler(this.sentence_radio0_CheckedChanged);
			// sentence_radio5
			this.sentence_radio5.Appearance = System.Windows.Forms.Appearance.Button;
			this.sentence_radio5.AutoSize = true;
			this.sentence_radio5.Location = new System.Drawing.Point(114, 254);
			this.sentence_radio5.Name = "sentence_radio5";
			this.sentence_radio5.Size = new System.Drawing.Size(21, 22);
			this.sentence_radio5.TabIndex = 8;
			this.sentence_radio5.Text = "5";
			this.sentence_radio5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.sentence_radio5.UseVisualStyleBackColor = true;
			this.sentence_radio5.CheckedChanged += new System.EventHandler(this.sentence_radio5_CheckedChanged);
			// sentence_radio4
			this.sentence_radio4.Appearance = System.Windows.Forms.Appearance.Button;
			this.sentence_radio4.AutoSize = true;
			this.sentence_radio4.Location = new System.Drawing.Point(87, 254);
			this.sentence_radio4.Name = "sentence_radio4";
			this.sentence_radio4.Size = new System.Drawing.Size(21, 22);
			this.sentence_radio4.TabIndex = 7;
			this.sentence_radio4.Text = "4";
			this.sentence_radio4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.sentence_radio4.UseVisualStyleBackColor = true;
			this.sentence_radio4.CheckedChanged += new System.EventHandler(this.sentence_radio4_CheckedChanged);
			// sentence_radio3
			this.sentence_radio3.Appearance = System.Windows.Forms.Appearance.Button;
			this.sentence_radio3.AutoSize = true;
			this.sentence_radio3.Location = new System.Drawing.Point(60, 254);
			this.sentence_radio3.Name = "sentence_radio3";
			this.sentence_radio3.Size = new System.Drawing.Size(21, 22);
			this.sentence_radio3.TabIndex = 6;
			this.sentence_radio3.Text = "3";
			this.sentence_radio3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.sentence_radio3.UseVisualStyleBackColor = true;
			this.sentence_radio3.CheckedChanged += new System.EventHandler(this.sentence_radio3_CheckedChanged);
			// sentence_radio2
			this.sentence_radio2.Appearance = System.Windows.Forms.Appearance.Button;
			this.sentence_radio2.AutoSize = true;
			this.sentence_radio2.Location = new System.Drawing.Point(33, 254);
			this.sentence_radio2.Name = "sentence_radio2";
			this.sentence_radio2.Size = new System.Drawing.Size(21, 22);
			this.sentence_radio2.TabIndex = 5;
			this.sentence_radio2.Text = "2";
			this.sentence_radio2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.sentence_radio2.UseVisualStyleBackColor = true;
			this.sentence_radio2.CheckedChanged += new System.EventHandler(this.sentence_radio2_CheckedChanged);
			// sentence_radio1
			this.sentence_radio1.Appearance = System.Windows.Forms.Appearance.Button;
			this.sentence_radio1.AutoSize = true;
			this.sentence_radio1.Location = new System.Drawing.Point(6, 254);
			this.sentence_radio1.Name = "sentence_radio1";
			this.sentence_radio1.Size = new System.Drawing.Size(21, 22);
			this.sentence_radio1.TabIndex = 4;
			this.sentence_radio1.Text = "1";
			this.sentence_radio1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.sentence_radio1.UseVisualStyleBackColor = true;
			this.sentence_radio1.CheckedChanged += new System.EventHandler(this.sentence_radio1_CheckedChanged);
			// sentence_iconListBox
			this.sentence_iconListBox.AllowDrop = true;
			this.sentence_iconListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.sentence_iconListBox.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.sentence_iconListBox.FormattingEnabled = true;
			this.sentence_iconListBox.ItemHeight = 18;
			this.sentence_iconListBox.Location = new System.Drawing.Point(6, 44);
			this.sentence_iconListBox.Name = "sentence_iconListBox";
			this.sentence_iconListBox.PreSelectedBackgroundImage = Properties.Resources.preselect_7;
			this.sentence_iconListBox.SearchItemMode = true;
			this.sentence_iconListBox.SelectedBackgroundImage = Properties.Resources.select_7;
			this.sentence_iconListBox.Size = new System.Drawing.Size(156, 202);
			this.sentence_iconListBox.Status = IconListBox.BEGIN;
			this.sentence_iconListBox.TabIndex = 38;
			this.sentence_iconListBox.ViewMode = ViewMode.Normal;
			this.sentence_iconListBox.SelectedIndexChanged += new System.EventHandler(this.sentence_iconListBox_SelectedIndexChanged);
			this.sentence_iconListBox.DragDrop += new System.Windows.Forms.DragEventHandler(this.sentence_iconListBox_DragDrop);
			this.sentence_iconListBox.DragEnter += new System.Windows.Forms.DragEventHandler(this.sentence_iconListBox_DragEnter_1);
			this.sentence_iconListBox.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.sentence_iconListBox_QueryContinueDrag);
			this.sentence_iconListBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.sentence_iconListBox_KeyDown);
			this.sentence_iconListBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.sentence_iconListBox_MouseDown);
			this.sentence_iconListBox.MouseEnter += new System.EventHandler(this.sentence_iconListBox_MouseEnter);
			this.sentence_iconListBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.sentence_iconListBox_MouseMove);
			this.sentence_iconListBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.sentence_iconListBox_MouseUp);
			// tabPageEngine
			this.tabPageEngine.Controls.Add(this.engine_textBox_encoding);
			this.tabPageEngine.Controls.Add(this.label25);
			this.tabPageEngine.Controls.Add(this.engine_textBox_url);
			this.tabPageEngine.Controls.Add(this.label24);
			this.tabPageEngine.Controls.Add(this.engine_textBox_suggestUrl);
			this.tabPageEngine.Controls.Add(this.label_engine_suggestUrl);
			this.tabPageEngine.Controls.Add(this.label21);
			this.tabPageEngine.Controls.Add(this.engine_textBox_comment);
			this.tabPageEngine.Controls.Add(this.label11);
			this.tabPageEngine.Controls.Add(this.engine_textBox_shortcut);
			this.tabPageEngine.Controls.Add(this.label12);
			this.tabPageEngine.Controls.Add(this.engine_textBox_display);
			this.tabPageEngine.Controls.Add(this.label13);
			this.tabPageEngine.Controls.Add(this.engine_textBox_searchUrl);
			this.tabPageEngine.Controls.Add(this.engine_pictureBox);
			this.tabPageEngine.Controls.Add(this.label9);
			this.tabPageEngine.Controls.Add(this.label10);
			this.tabPageEngine.Controls.Add(this.engine_textBox_name);
			this.tabPageEngine.Controls.Add(this.engine_button_edit);
			this.tabPageEngine.Controls.Add(this.engine_button_delete);
			this.tabPageEngine.Controls.Add(this.engine_button_new);
			this.tabPageEngine.Controls.Add(this.engine_iconListBox);
			this.tabPageEngine.Location = new System.Drawing.Point(4, 22);
			this.tabPageEngine.Name = "tabPageEngine";
			this.tabPageEngine.Size = new System.Drawing.Size(513, 286);
			this.tabPageEngine.TabIndex = 6;
			this.tabPageEngine.Text = "検索エンジン";
			this.tabPageEngine.UseVisualStyleBackColor = true;
			// engine_textBox_encoding
			this.engine_textBox_encoding.Location = new System.Drawing.Point(163, 176);
			this.engine_textBox_encoding.Name = "engine_textBox_encoding";
			this.engine_textBox_encoding.ReadOnly = true;
			this.engine_textBox_encoding.Size = new System.Drawing.Size(174, 19);
			this.engine_textBox_encoding.TabIndex = 56;
			// label25
			this.label25.AutoSize = true;
			this.label25.BackColor = System.Drawing.Color.Transparent;
			this.label25.Location = new System.Drawing.Point(161, 161);
			this.label25.Name = "label25";
			this.label25.Size = new System.Drawing.Size(56, 12);
			this.label25.TabIndex = 55;
			this.label25.Text = "文字コード";
			// engine_textBox_url
			this.engine_textBox_url.Location = new System.Drawing.Point(163, 62);
			this.engine_textBox_url.Name = "engine_textBox_url";
			this.engine_textBox_url.ReadOnly = true;
			this.engine_textBox_url.Size = new System.Drawing.Size(342, 19);
			this.engine_textBox_url.TabIndex = 54;
			// label24
			this.label24.AutoSize = true;
			this.label24.BackColor = System.Drawing.Color.Transparent;
			this.label24.Location = new System.Drawing.Point(165, 47);
			this.label24.Name = "label24";
			this.label24.Size = new System.Drawing.Size(27, 12);
			this.label24.TabIndex = 53;
			this.label24.Text = "URL";
			// engine_textBox_suggestUrl
			this.engine_textBox_suggestUrl.Location = new System.Drawing.Point(163, 137);
			this.engine_textBox_suggestUrl.Name = "engine_textBox_suggestUrl";
			this.engine_textBox_suggestUrl.ReadOnly = true;
			this.engine_textBox_suggestUrl.Size = new System.Drawing.Size(342, 19);
			this.engine_textBox_suggestUrl.TabIndex = 52;
			// label_engine_suggestUrl
			this.label_engine_suggestUrl.AutoSize = true;
			this.label_engine_suggestUrl.BackColor = System.Drawing.Color.Transparent;
			this.label_engine_suggestUrl.Location = new System.Drawing.Point(165, 122);
			this.label_engine_suggestUrl.Name = "label_engine_suggestUrl";
			this.label_engine_suggestUrl.Size = new System.Drawing.Size(71, 12);
			this.label_engine_suggestUrl.TabIndex = 51;
			this.label_engine_suggestUrl.Text = "サジェストURL";
			// label21
			this.label21.AutoSize = true;
			this.label21.BackColor = System.Drawing.Color.Transparent;
			this.label21.Location = new System.Drawing.Point(165, 239);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(38, 12);
			this.label21.TabIndex = 50;
			this.label21.Text = "コメント";
			this.label21.Visible = false;
			// engine_textBox_comment
			this.engine_textBox_comment.AcceptsReturn = true;
			this.engine_textBox_comment.AcceptsTab = true;
			this.engine_textBox_comment.Location = new System.Drawing.Point(163, 254);
			this.engine_textBox_comment.Multiline = true;
			this.engine_textBox_comment.Name = "engine_textBox_comment";
			this.engine_textBox_comment.ReadOnly = true;
			this.engine_textBox_comment.Size = new System.Drawing.Size(342, 22);
			this.engine_textBox_comment.TabIndex = 49;
			this.engine_textBox_comment.Visible = false;
			// label11
			this.label11.AutoSize = true;
			this.label11.BackColor = System.Drawing.Color.Transparent;
			this.label11.Location = new System.Drawing.Point(341, 202);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(80, 12);
			this.label11.TabIndex = 48;
			this.label11.Text = "ショットカットキー";
			// engine_textBox_shortcut
			this.engine_textBox_shortcut.Location = new System.Drawing.Point(343, 217);
			this.engine_textBox_shortcut.Name = "engine_textBox_shortcut";
			this.engine_textBox_shortcut.ReadOnly = true;
			this.engine_textBox_shortcut.Size = new System.Drawing.Size(160, 19);
			this.engine_textBox_shortcut.TabIndex = 47;
			// label12
			this.label12.AutoSize = true;
			this.label12.BackColor = System.Drawing.Color.Transparent;
			this.label12.Location = new System.Drawing.Point(161, 202);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(41, 12);
			this.label12.TabIndex = 46;
			this.label12.Text = "表示名";
			// engine_textBox_display
			this.engine_textBox_display.Location = new System.Drawing.Point(163, 217);
			this.engine_textBox_display.Name = "engine_textBox_display";
			this.engine_textBox_display.ReadOnly = true;
			this.engine_textBox_display.Size = new System.Drawing.Size(174, 19);
			this.engine_textBox_display.TabIndex = 45;
			// label13
			this.label13.AutoSize = true;
			this.label13.BackColor = System.Drawing.Color.Transparent;
			this.label13.Location = new System.Drawing.Point(161, 202);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(41, 12);
			this.label13.TabIndex = 44;
			this.label13.Text = "定型文";
			// engine_textBox_searchUrl
			this.engine_textBox_searchUrl.Location = new System.Drawing.Point(163, 99);
			this.engine_textBox_searchUrl.Name = "engine_textBox_searchUrl";
			this.engine_textBox_searchUrl.ReadOnly = true;
			this.engine_textBox_searchUrl.Size = new System.Drawing.Size(342, 19);
			this.engine_textBox_searchUrl.TabIndex = 36;
			// engine_pictureBox
			this.engine_pictureBox.BackColor = System.Drawing.Color.Transparent;
			this.engine_pictureBox.Location = new System.Drawing.Point(407, 26);
			this.engine_pictureBox.Name = "engine_pictureBox";
			this.engine_pictureBox.Size = new System.Drawing.Size(16, 16);
			this.engine_pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.engine_pictureBox.TabIndex = 35;
			this.engine_pictureBox.TabStop = false;
			// label9
			this.label9.AutoSize = true;
			this.label9.BackColor = System.Drawing.Color.Transparent;
			this.label9.Location = new System.Drawing.Point(165, 84);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(51, 12);
			this.label9.TabIndex = 34;
			this.label9.Text = "検索URL";
			// label10
			this.label10.AutoSize = true;
			this.label10.BackColor = System.Drawing.Color.Transparent;
			this.label10.Location = new System.Drawing.Point(163, 10);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(41, 12);
			this.label10.TabIndex = 33;
			this.label10.Text = "設定名";
			// engine_textBox_name
			this.engine_textBox_name.Location = new System.Drawing.Point(163, 25);
			this.engine_textBox_name.Name = "engine_textBox_name";
			this.engine_textBox_name.ReadOnly = true;
			this.engine_textBox_name.Size = new System.Drawing.Size(238, 19);
			this.engine_textBox_name.TabIndex = 32;
			// engine_button_edit
			this.engine_button_edit.Enabled = false;
			this.engine_button_edit.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.engine_button_edit.Location = new System.Drawing.Point(77, 254);
			this.engine_button_edit.Name = "engine_button_edit";
			this.engine_button_edit.Size = new System.Drawing.Size(64, 24);
			this.engine_button_edit.TabIndex = 31;
			this.engine_button_edit.Text = "編集";
			this.engine_button_edit.Click += new System.EventHandler(this.engine_button_edit_Click);
			// engine_button_delete
			this.engine_button_delete.Enabled = false;
			this.engine_button_delete.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.engine_button_delete.Location = new System.Drawing.Point(147, 254);
			this.engine_button_delete.Name = "engine_button_delete";
			this.engine_button_delete.Size = new System.Drawing.Size(64, 24);
			this.engine_button_delete.TabIndex = 30;
			this.engine_button_delete.Text = "削除";
			this.engine_button_delete.Click += new System.EventHandler(this.engine_button_delete_Click);
			// engine_button_new
			this.engine_button_new.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.engine_button_new.Location = new System.Drawing.Point(7, 254);
			this.engine_button_new.Name = "engine_button_new";
			this.engine_button_new.Size = new System.Drawing.Size(64, 24);
			this.engine_button_new.TabIndex = 29;
			this.engine_button_new.Text = "新規";
			this.engine_button_new.Click += new System.EventHandler(this.engine_button_new_Click);
			// engine_iconListBox
			this.engine_iconListBox.AllowDrop = true;
			this.engine_iconListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.engine_iconListBox.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.engine_iconListBox.FormattingEnabled = true;
			this.engine_iconListBox.ItemHeight = 18;
			this.engine_iconListBox.Location = new System.Drawing.Point(7, 10);
			this.engine_iconListBox.Name = "engine_iconListBox";
			this.engine_iconListBox.PreSelectedBackgroundImage = Properties.Resources.preselect_7;
			this.engine_iconListBox.SearchItemMode = true;
			this.engine_iconListBox.SelectedBackgroundImage = Properties.Resources.select_7;
			this.engine_iconListBox.Size = new System.Drawing.Size(150, 238);
			this.engine_iconListBox.Status = IconListBox.BEGIN;
			this.engine_iconListBox.TabIndex = 28;
			this.engine_iconListBox.ViewMode = ViewMode.Normal;
			this.engine_iconListBox.SelectedIndexChanged += new System.EventHandler(this.engine_iconListBox_SelectedIndexChanged);
			this.engine_iconListBox.DragDrop += new System.Windows.Forms.DragEventHandler(this.engine_iconListBox_DragDrop);
			this.engine_iconListBox.DragEnter += new System.Windows.Forms.DragEventHandler(this.engine_iconListBox_DragEnter);
			this.engine_iconListBox.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.engine_iconListBox_QueryContinueDrag);
			this.engine_iconListBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.engine_iconListBox_MouseDown);
			this.engine_iconListBox.MouseEnter += new System.EventHandler(this.engine_iconListBox_MouseEnter);
			this.engine_iconListBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.engine_iconListBox_MouseMove);
			this.engine_iconListBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.engine_iconListBox_MouseUp);
			// tabPageMacro
			this.tabPageMacro.BackColor = System.Drawing.Color.Transparent;
			this.tabPageMacro.Controls.Add(this.macro_textBox_summary);
			this.tabPageMacro.Controls.Add(this.label20);
			this.tabPageMacro.Controls.Add(this.label19);
			this.tabPageMacro.Controls.Add(this.macro_textBox_description);
			this.tabPageMacro.Controls.Add(this.label22);
			this.tabPageMacro.Controls.Add(this.label23);
			this.tabPageMacro.Controls.Add(this.macro_textBox_id);
			this.tabPageMacro.Controls.Add(this.macro_iconListBox);
			this.tabPageMacro.Location = new System.Drawing.Point(4, 22);
			this.tabPageMacro.Name = "tabPageMacro";
			this.tabPageMacro.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageMacro.Size = new System.Drawing.Size(513, 286);
			this.tabPageMacro.TabIndex = 5;
			this.tabPageMacro.Text = "マクロ一覧";
			this.tabPageMacro.UseVisualStyleBackColor = true;
			// macro_textBox_summary
			this.macro_textBox_summary.Location = new System.Drawing.Point(167, 59);
			this.macro_textBox_summary.Name = "macro_textBox_summary";
			this.macro_textBox_summary.ReadOnly = true;
			this.macro_textBox_summary.Size = new System.Drawing.Size(330, 19);
			this.macro_textBox_summary.TabIndex = 43;
			// label20
			this.label20.AutoSize = true;
			this.label20.Location = new System.Drawing.Point(167, 44);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(53, 12);
			this.label20.TabIndex = 42;
			this.label20.Text = "機能概要";
			// label19
			this.label19.AutoSize = true;
			this.label19.Location = new System.Drawing.Point(167, 81);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(53, 12);
			this.label19.TabIndex = 37;
			this.label19.Text = "機能説明";
			// macro_textBox_description
			this.macro_textBox_description.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.macro_textBox_description.Location = new System.Drawing.Point(167, 96);
			this.macro_textBox_description.Multiline = true;
			this.macro_textBox_description.Name = "macro_textBox_description";
			this.macro_textBox_description.ReadOnly = true;
			this.macro_textBox_description.Size = new System.Drawing.Size(330, 184);
			this.macro_textBox_description.TabIndex = 32;
			// label22
			this.label22.AutoSize = true;
			this.label22.Location = new System.Drawing.Point(165, 6);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(42, 12);
			this.label22.TabIndex = 34;
			this.label22.Text = "マクロID";
			// label23
			this.label23.AutoSize = true;
			this.label23.Location = new System.Drawing.Point(142, 5);
			this.label23.Name = "label23";
			this.label23.Size = new System.Drawing.Size(0, 12);
			this.label23.TabIndex = 33;
			// macro_textBox_id
			this.macro_textBox_id.Location = new System.Drawing.Point(167, 22);
			this.macro_textBox_id.Name = "macro_textBox_id";
			this.macro_textBox_id.ReadOnly = true;
			this.macro_textBox_id.Size = new System.Drawing.Size(330, 19);
			this.macro_textBox_id.TabIndex = 29;
			// macro_iconListBox
			this.macro_iconListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.macro_iconListBox.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.macro_iconListBox.FormattingEnabled = true;
			this.macro_iconListBox.ItemHeight = 18;
			this.macro_iconListBox.Location = new System.Drawing.Point(4, 6);
			this.macro_iconListBox.Name = "macro_iconListBox";
			this.macro_iconListBox.PreSelectedBackgroundImage = Properties.Resources.preselect_7;
			this.macro_iconListBox.SearchItemMode = true;
			this.macro_iconListBox.SelectedBackgroundImage = ((System.Drawing.Image)(resources.GetObject("macro_iconListBox.SelectedBackgroundImage")));
			this.macro_iconListBox.Size = new System.Drawing.Size(157, 274);
			this.macro_iconListBox.Status = IconListBox.BEGIN;
			this.macro_iconListBox.TabIndex = 41;
			this.macro_iconListBox.ViewMode = ViewMode.Normal;
			this.macro_iconListBox.SelectedIndexChanged += new System.EventHandler(this.macro_iconListBox_SelectedIndexChanged);
			// columnHeader1
			this.columnHeader1.Width = 105;
			// SettingForm
			this.AllowDrop = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(545, 360);
			this.ControlBox = false;
			this.Controls.Add(this.button_cancel);
			this.Controls.Add(this.button_ok);
			this.Controls.Add(this.tabControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SettingForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "設定";
			this.TopMost = true;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SettingForm_FormClosing);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.SettingForm_DragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.SettingForm_DragEnter);
			this.tabPageCommand.ResumeLayout(false);
			this.tabPageCommand.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.command_pictureBox1)).EndInit();
			this.tabControl.ResumeLayout(false);
			this.tabPageSetting.ResumeLayout(false);
			this.tabPageSetting.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBar_opacity)).EndInit();
			this.groupBox_hotKey.ResumeLayout(false);
			this.groupBox_hotKey.PerformLayout();
			this.tabPageSentence.ResumeLayout(false);
			this.tabPageSentence.PerformLayout();
			this.tabPageEngine.ResumeLayout(false);
			this.tabPageEngine.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.engine_pictureBox)).EndInit();
			this.tabPageMacro.ResumeLayout(false);
			this.tabPageMacro.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// Stays null, because InitializeComponent adds nothing to it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button button_ok;
		private System.Windows.Forms.Button button_cancel;
		private System.Windows.Forms.TabPage tabPageCommand;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button command_button_delete;
		private System.Windows.Forms.Button command_button_new;
		private System.Windows.Forms.TextBox command_textBox_arguments;
		private System.Windows.Forms.TextBox command_textBox_path;
		private System.Windows.Forms.TextBox command_textBox_comment;
		private System.Windows.Forms.TextBox command_textBox_name;
		private System.Windows.Forms.TextBox command_textBox_target;
		private System.Windows.Forms.PictureBox command_pictureBox1;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button command_button_edit;
		private System.Windows.Forms.TabPage tabPageSetting;
		/// <summary>
		/// Public, like the other four hotkey boxes, so code outside the form can reach the boxes
		/// directly.
		/// </summary>
		public Cyvino.Components.HotKeyTextBox hotKeyTextBox_Main;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label7;
		public Cyvino.Components.HotKeyTextBox hotKeyTextBox_Clip;
		private System.Windows.Forms.Label label8;
		public Cyvino.Components.HotKeyTextBox hotKeyTextBox_ClipPaste;
		private System.Windows.Forms.GroupBox groupBox_hotKey;
		/// <summary>
		/// Red label that hotKeyTextBox_TextChanged shows while two boxes share a nonzero code.
		/// </summary>
		private System.Windows.Forms.Label label_hotKeyError;
		private System.Windows.Forms.TabPage tabPageSentence;
		private System.Windows.Forms.RadioButton sentence_radio0;
		private System.Windows.Forms.RadioButton sentence_radio5;
		private System.Windows.Forms.RadioButton sentence_radio4;
		private System.Windows.Forms.RadioButton sentence_radio3;
		private System.Windows.Forms.RadioButton sentence_radio2;
		private System.Windows.Forms.RadioButton sentence_radio1;
		private System.Windows.Forms.Button sentence_button_new;
		private System.Windows.Forms.Button sentence_button_edit;
		private System.Windows.Forms.Button sentence_button_delete;
		private System.Windows.Forms.Label sentence_label_value;
		private System.Windows.Forms.TextBox sentence_textBox_value;
		private System.Windows.Forms.TextBox sentence_textBox_shortcut;
		private System.Windows.Forms.Label sentence_label_shortcut;
		private System.Windows.Forms.Label sentence_label_type;
		private System.Windows.Forms.Label sentence_label_name;
		private System.Windows.Forms.TextBox sentence_textBox_name;
		private System.Windows.Forms.TextBox sentence_textBox_type;
		private System.Windows.Forms.TextBox sentence_textBox_group;
		private System.Windows.Forms.Label sentence_label_group;
		/// <summary>
		/// Range 50 to 100, set in InitializeComponent; ReadSetting assigns the stored opacity to
		/// it.
		/// </summary>
		private System.Windows.Forms.TrackBar trackBar_opacity;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.TextBox textBox_opacity;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label15;
		public Cyvino.Components.HotKeyTextBox hotKeyTextBox_KeyPlay;
		private System.Windows.Forms.Label label18;
		public Cyvino.Components.HotKeyTextBox hotKeyTextBox_KeyRecord;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.CheckBox checkBox_sendRecordToClipboard;
		private System.Windows.Forms.CheckBox checkBox_showScriptToolTip;
		private System.Windows.Forms.CheckBox checkBox_fadeIn;
		private System.Windows.Forms.CheckBox checkBox_showBalloonWhileRecoding;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.TabPage tabPageMacro;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.TextBox macro_textBox_description;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.TextBox macro_textBox_id;
		/// <summary>
		/// Rows are built by ReadCommandList and reordered by command_iconListBox_DragDrop.
		/// </summary>
		private Cyvino.Components.IconListBox command_iconListBox;
		private Cyvino.Components.IconListBox sentence_iconListBox;
		private Cyvino.Components.IconListBox macro_iconListBox;
		private System.Windows.Forms.TextBox macro_textBox_summary;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Label sentence_label_args;
		private System.Windows.Forms.TextBox sentence_textBox_args;
		private System.Windows.Forms.Label sentence_label_macroName;
		private System.Windows.Forms.TextBox sentence_textBox_macroName;
		private System.Windows.Forms.Label sentence_label_summary;
		private System.Windows.Forms.TextBox sentence_textBox_summary;
		private System.Windows.Forms.Label sentence_label_description;
		private System.Windows.Forms.TextBox sentence_textBox_description;
		private System.Windows.Forms.TabPage tabPageEngine;
		/// <summary>
		/// Shows only engines that are not marked Removed.
		/// </summary>
		private Cyvino.Components.IconListBox engine_iconListBox;
		private System.Windows.Forms.Button engine_button_edit;
		private System.Windows.Forms.Button engine_button_delete;
		private System.Windows.Forms.Button engine_button_new;
		private System.Windows.Forms.PictureBox engine_pictureBox;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox engine_textBox_name;
		private System.Windows.Forms.TextBox engine_textBox_searchUrl;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox engine_textBox_shortcut;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TextBox engine_textBox_display;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.TextBox engine_textBox_comment;
		private System.Windows.Forms.TextBox engine_textBox_suggestUrl;
		private System.Windows.Forms.Label label_engine_suggestUrl;
		private System.Windows.Forms.CheckBox checkBox_memorizeEngine;
		private System.Windows.Forms.TextBox engine_textBox_url;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.TextBox engine_textBox_encoding;
		private System.Windows.Forms.Label label25;
	}
}
