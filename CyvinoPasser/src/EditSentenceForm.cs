/*
 * Dialog that edits one existing sentence entry in place. Init fills the macro list and resets the
 * type, after which the caller puts in the entry's values, including its position in the hidden
 * source index and group boxes. The type combo decides which inputs are visible. OK builds a
 * SentenceInfo through AddSentenceForm's shared helper and writes it back into the same slot of
 * the settings form's group list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Cyvino.Passer
{
	/// <summary>
	/// 定型文の編集を行うフォーム
	/// </summary>
	public partial class EditSentenceForm : Form
	{
		/// <summary>
		/// comboBox_macroName の項目と同じ順に並べたマクロ ID (Program.MacroDic のキー)
		/// </summary>
		private List<string> macroIdList = new List<string>();

		#region コンストラクタ

		/// <summary>
		/// 定型文編集用フォームのコンストラクタ
		/// </summary>
		public EditSentenceForm()
		{
			// Windows フォーム デザイナ サポートに必要です。
			InitializeComponent();

			// Shares SettingForm's static key list and focus handlers, so shortcut entry behaves
			// as it does on the settings form.
			this.textBox_shortcut.AcceptKeys = SettingForm.AcceptKeyList;
			this.textBox_shortcut.GotFocus += new System.EventHandler(SettingForm.hotKeyTextBox_GotFocus);
			this.textBox_shortcut.LostFocus += new System.EventHandler(SettingForm.hotKeyTextBox_LostFocus);
		}

		#endregion

		#region Public Method

		/// <summary>
		/// 設定初期化。マクロ一覧を読み込み、タイプをテキストにする。
		/// SettingForm はこの後で編集元の値 (comboBox_macroName.Text にはマクロ名) を設定する。
		/// </summary>
		public void Init()
		{
			// Must run before the caller sets comboBox_macroName.Text, because a DropDownList can
			// only select a name it already holds.
			AddSentenceForm.FillMacroList(this.comboBox_macroName, this.macroIdList);
			// A change of index raises SelectedIndexChanged, but when the index is already 0 no
			// event fires, so ShowTypeInputs is called directly next.
			this.comboBox_type.SelectedIndex = 0;
			ShowTypeInputs();
			CheckName();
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
			// SelectedIndex -1 (nothing chosen) skips the relabel, so Items[-1] is never read.
			if (!macro && this.comboBox_type.SelectedIndex >= 0)
			{
				// For example, index 1 labels the body field "スクリプト".
				this.label_value.Text = this.comboBox_type.Items[this.comboBox_type.SelectedIndex].ToString();
			}
		}

		/// <summary>
		/// 設定名が空の間は OK を無効にする
		/// </summary>
		private void CheckName()
		{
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
			SentenceInfo info = AddSentenceForm.CreateSentenceInfo(this, this.textBox_name, this.textBox_shortcut, this.comboBox_type,
				this.comboBox_macroName, this.macroIdList, this.textBox_args, this.textBox_value);
			// A null result means the helper rejected the input, so the dialog stays open.
			if (info == null) return;

			// 同じグループの同じ位置で置き換える
			int index = int.Parse(this.textBox_srcIndex.Text);
			int group = int.Parse(this.textBox_srcGroup.Text);
			// The group comes from the hidden field, so the replacement stays in its source group.
			info.Group = group;

			// Overwrites the slot instead of inserting, so the entry keeps its place in the group.
			Program.SettingForm.SentenceGroupListTmp[group][index] = info;
			// 新しい名前とアイコンを表示するためリストを作り直す
			Program.SettingForm.RequestSentenceListViewSelect(group, index, true);

			// Setting DialogResult closes the modal dialog with OK.
			this.DialogResult = DialogResult.OK;
		}

		private void button_cancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		#endregion
	}
}
