/*
 * Collects a setting name, a hotkey, a type and either body text or a macro with arguments, checks
 * them into a SentenceInfo and appends it to the sentence group the settings form is showing. The
 * type combo's index drives both which inputs ShowTypeInputs makes visible and how
 * CreateSentenceInfo fills Type, Id and Value. FillMacroList and CreateSentenceInfo are static and
 * take the controls as parameters, so they touch no instance state. Init resets every input and
 * refills the macro list, and must run again before a kept form is reused.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Cyvino.Components;

namespace Cyvino.Passer
{
	/// <summary>
	/// 定型文の追加を行うフォーム
	/// </summary>
	public partial class AddSentenceForm : Form
	{
		/// <summary>
		/// comboBox_macroName の項目と同じ順に並べたマクロ ID (Program.MacroDic のキー)
		/// </summary>
		private List<string> macroIdList = new List<string>();

		#region コンストラクタ

		/// <summary>
		/// 定型文追加用フォームのコンストラクタ
		/// </summary>
		public AddSentenceForm()
		{
			// Windows フォーム デザイナ サポートに必要です。
			InitializeComponent();

			// 設定画面の他のホットキー入力欄と同じ受付キーとフォーカス処理
			this.textBox_shortcut.AcceptKeys = SettingForm.AcceptKeyList;
			this.textBox_shortcut.GotFocus += new System.EventHandler(SettingForm.hotKeyTextBox_GotFocus);
			this.textBox_shortcut.LostFocus += new System.EventHandler(SettingForm.hotKeyTextBox_LostFocus);

			// Init runs once here, so a form kept and shown again still holds the last entries
			// until Init is called.
			Init();
		}

		#endregion

		#region Public Method

		/// <summary>設定初期化</summary>
		public void Init()
		{
			this.textBox_name.Text = "";
			// 0 makes the box show its DefaultText, which the designer set before this runs.
			this.textBox_shortcut.HotKeycode = 0;
			this.textBox_value.Text = "";
			this.textBox_args.Text = "";
			// The list is refilled on each Init so macros loaded or removed since the last opening
			// are picked up and macroIdList stays index-aligned with the combo.
			FillMacroList(this.comboBox_macroName, this.macroIdList);
			this.comboBox_type.SelectedIndex = 0;
			// Called directly because setting SelectedIndex to the value it already holds raises
			// no SelectedIndexChanged.
			ShowTypeInputs();
			// On first run the name is already empty, so the Text assignment above raises no
			// TextChanged and OK would stay enabled without this call.
			CheckName();
		}

		#endregion

		#region 定型文ダイアログ共通処理 (EditSentenceForm からも使用)

		/// <summary>
		/// 読み込み済みのマクロ名をコンボボックスに並べ、同じ順のマクロ ID を idList に入れる。
		/// 何も選択されていない状態にする。
		/// </summary>
		internal static void FillMacroList(ComboBox combo, List<string> idList)
		{
			combo.Items.Clear();
			// Both are cleared and filled together, so combo item i always belongs to idList[i].
			idList.Clear();
			// Positions are keyed by dictionary key, so two macros with the same display name
			// still resolve to different IDs.
			foreach (KeyValuePair<string, MacroInfo> pair in Program.MacroDic)
			{
				combo.Items.Add(pair.Value.Macro.Name());
				idList.Add(pair.Key);
			}
			// Starting with no selection makes CreateSentenceInfo refuse a macro entry until the
			// user picks one.
			combo.SelectedIndex = -1;
		}

		/// <summary>
		/// 入力値を検査して SentenceInfo を作る。入力に誤りがあれば警告を表示して null を返す。
		/// Group はここでは設定しない。
		/// </summary>
		internal static SentenceInfo CreateSentenceInfo(Form owner, TextBox name, HotKeyTextBox shortcut, ComboBox type,
			ComboBox macroName, List<string> macroIdList, TextBox args, TextBox value)
		{
			SentenceInfo info = new SentenceInfo();
			// The name is not checked here; in this form CheckName keeps OK disabled while it is
			// empty.
			info.Name = name.Text;
			info.Shortcut = shortcut.HotKeycode;

			// The combo index is stored as Type, so the designer's item order must match Type
			// values 0, 1 and 2.
			switch (type.SelectedIndex)
			{
				case 0: // テキスト
				case 1: // スクリプト
					// Only emptiness is rejected; text of spaces alone is accepted.
					if (string.IsNullOrEmpty(value.Text))
					{
						MessageBox.Show(owner, (type.SelectedIndex == 0 ? "テキスト" : "スクリプト") + "を入力してください", "入力エラー",
							MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						return null;
					}
					info.Type = type.SelectedIndex;
					info.Id = null;
					info.Value = value.Text;
					break;
				case 2: // マクロ
					// コンボボックスはマクロ名、定型文にはマクロ ID (MacroDic のキー) を保存する
					int index = macroName.SelectedIndex;
					// FindStringExact is case-insensitive and returns the first item whose text
					// matches.
					if (index < 0 && !string.IsNullOrEmpty(macroName.Text))
					{
						index = macroName.FindStringExact(macroName.Text);
					}
					// Rejected when nothing is chosen, when the index runs past idList, or when
					// the macro has left Program.MacroDic since the list was filled.
					if (index < 0 || index >= macroIdList.Count || !Program.MacroDic.ContainsKey(macroIdList[index]))
					{
						MessageBox.Show(owner, "マクロを選択してください", "入力エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						return null;
					}
					info.Type = 2;
					info.Id = macroIdList[index];
					// Value はマクロの引数 (空白区切り、空でもよい)
					info.Value = args.Text;
					break;
			}
			return info;
		}

		#endregion

		#region フォームの部品イベントコールバック

		/// <summary>
		/// タイプに合った入力欄を表示する (テキスト・スクリプトは本文、マクロはマクロ名と引数)
		/// </summary>
		private void ShowTypeInputs()
		{
			bool macro = (this.comboBox_type.SelectedIndex == 2);
			this.label_value.Visible = !macro;
			this.textBox_value.Visible = !macro;
			this.label_macroName.Visible = macro;
			this.comboBox_macroName.Visible = macro;
			this.label_args.Visible = macro;
			this.textBox_args.Visible = macro;
			if (!macro && this.comboBox_type.SelectedIndex >= 0)
			{
				// The label copies the chosen item's text, e.g. index 1 gives "スクリプト"; the -1
				// guard above avoids indexing Items with -1.
				this.label_value.Text = this.comboBox_type.Items[this.comboBox_type.SelectedIndex].ToString();
			}
		}

		/// <summary>
		/// 設定名が空の間は OK を無効にする
		/// </summary>
		private void CheckName()
		{
			// The text is not trimmed, so a single space enables OK.
			this.button_ok.Enabled = (this.textBox_name.Text.Length != 0);
		}

		private void comboBox_type_SelectedIndexChanged(object sender, EventArgs e)
		{
			ShowTypeInputs();
		}

		private void textBox_name_TextChanged(object sender, EventArgs e)
		{
			CheckName();
		}

		private void button_ok_Click(object sender, EventArgs e)
		{
			SentenceInfo info = CreateSentenceInfo(this, this.textBox_name, this.textBox_shortcut, this.comboBox_type,
				this.comboBox_macroName, this.macroIdList, this.textBox_args, this.textBox_value);
			// CreateSentenceInfo has already shown the warning, so the dialog stays open for
			// correction.
			if (info == null) return;

			// 設定画面で表示中のグループの末尾に追加する (グループ 0 では新規ボタンが無効)
			int group = Program.SettingForm.SentenceRadio;
			info.Group = group;

			List<SentenceInfo> list = Program.SettingForm.SentenceGroupListTmp[group];
			// After Add, Count - 1 is the new item's index, which the next call selects.
			list.Add(info);
			// リストを作り直してから選択する
			Program.SettingForm.RequestSentenceListViewSelect(group, list.Count - 1, true);

			// OK でダイアログを閉じる
			this.DialogResult = DialogResult.OK;
		}

		private void button_cancel_Click(object sender, EventArgs e)
		{
			// The button also has DialogResult.Cancel, which closes a modal dialog; Close
			// additionally covers a form shown modelessly.
			this.Close();
		}

		#endregion
	}
}
