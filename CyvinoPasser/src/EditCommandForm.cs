/*
 * Edits one command entry held in the setting form's CommandListTmp and CommandDicTmp, keyed by
 * the text of textBox_select. Each time the form becomes visible, VisibleChanged fills the fields
 * from that entry. The file picker and typing into the name box feed TextChanged, which enables or
 * disables OK. On OK, the old entry is replaced with a new CommandInfo, the list view is refreshed
 * and the form is hidden.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Cyvino.Utils;

namespace Cyvino.Passer
{
	/// <summary>
	/// コマンドの編集を行うフォーム
	/// </summary>
	public partial class EditCommandForm : System.Windows.Forms.Form
	{
		#region コンストラクタ

		/// <summary>
		/// コマンド編集用フォームのコンストラクタ
		/// </summary>
		public EditCommandForm()
		{
			// Windows フォーム デザイナ サポートに必要です。
			InitializeComponent();
		}

		#endregion

		#region フォームのコントロールプロパティ

		/// <summary>
		/// テキストボックスのプロパティ
		/// </summary>
		public TextBox TextBox_select
		{
			// This box's text is the dictionary key of the entry being edited, so the caller sets
			// it before showing the form.
			get { return textBox_select; }
			set { textBox_select = value; }
		}

		/// <summary>
		/// テキストボックスのプロパティ
		/// </summary>
		public TextBox TextBox_command
		{
			get { return textBox_command; }
		}
		#endregion

		#region フォームの部品イベントコールバック

		private void button_view_Click(object sender, System.EventArgs e)
		{
			if (DialogResult.OK == openFileDialog1.ShowDialog(this))
			{
				// ファイル名 + パス の文字列を分解する
				int index = openFileDialog1.FileName.LastIndexOfAny(new char[] { '\\', '/' });
				if (index == -1)
				{
					index = 0;
				}
				// Keeps the part after the last \ or / and drops the last extension, e.g.
				// "C:\Tools\app.exe" gives name "app" and path "C:\Tools".
				string commandName = openFileDialog1.FileName.Substring(index + 1);
				
				// Only the last dot counts: "a.tar.gz" yields "a.tar", and a name with no dot is
				// kept whole.
				if (commandName.LastIndexOf('.') != -1)
				{
					commandName = commandName.Substring(0, commandName.LastIndexOf('.'));
				}
				// Assigning the name raises TextChanged, so the picked name is validated at once.
				textBox_command.Text = commandName;
				textBox_target.Text = openFileDialog1.FileName;
				textBox_path.Text = openFileDialog1.FileName.Substring(0, index);
			}
		}

		private void button_ok_Click(object sender, System.EventArgs e)
		{
			// 選択がされているか
			if (string.IsNullOrEmpty(textBox_target.Text))
			{
				MessageBox.Show("ファイル名が選択されていません");
				return;
			}
			// ファイル名チェック
			if (!File.Exists(textBox_target.Text))
			{
				MessageBox.Show(this, "ファイルが存在しません\n" + textBox_target.Text, "登録エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// 現在の値をリストから一時的に無くす（文字列が同じ場合に誤作動が起きないように）
			int index = Program.SettingForm.CommandListTmp.IndexOf(textBox_select.Text);
			Program.SettingForm.CommandListTmp[index] = textBox_command.Text;
			Program.SettingForm.CommandDicTmp.Remove(textBox_select.Text);

			CommandInfo info = new CommandInfo();
			info.Name = textBox_command.Text;
			info.Target = textBox_target.Text;
			info.Path = textBox_path.Text;
			info.Arguments = textBox_arguments.Text;
			// An empty comment is stored as null.
			info.Comment = textBox_comment.Text.Length == 0 ? null : textBox_comment.Text;
			// 入力値をリストに追加する
			Program.AddCommand(Program.SettingForm.CommandDicTmp, null, info);
			// リストビューに表示する
			Program.SettingForm.ReadCommandList(true);
			Program.SettingForm.RequestCommandListViewSelect(info.Name);
			// The form is hidden, not closed, so the next show reuses this instance and
			// VisibleChanged refills it.
			this.Visible = false;
		}

		/// <summary>
		/// The first matching check decides. An empty name disables OK. Program.DefaultCommand is
		/// accepted without further checks. A leading \, !, $, : or @, any space, or a name already
		/// in CommandDicTmp is refused, unless that name equals textBox_select's text.
		/// </summary>
		private void textBox_command_TextChanged(object sender, System.EventArgs e)
		{
			if (textBox_command.Text.Length == 0)
			{
				// 表示消去・無効化
				label_duplicate.Visible = false;
				button_ok.Enabled = false;
				return;
			}
			else if (Program.DefaultCommand.Equals(textBox_command.Text))
			{
				// 表示消去
				label_duplicate.Visible = false;
				button_ok.Enabled = true;
				return;
			}

			char head = textBox_command.Text[0];
			if (head == '\\' || head == '!' || head == '$' || head == ':' || head == '@')
			{
				label_duplicate.Text = "※入力された記号は使用できません";
				label_duplicate.Visible = true;
				button_ok.Enabled = false;
			}
			else if (textBox_command.Text.IndexOf(' ') != -1)
			{
				label_duplicate.Text = "※スペースは使用できません";
				label_duplicate.Visible = true;
				button_ok.Enabled = false;
			}
			else if (Program.SettingForm.CommandDicTmp.ContainsKey(textBox_command.Text) && !textBox_select.Text.Equals(textBox_command.Text))
			{
				label_duplicate.Text = "※重複しています";
				label_duplicate.Visible = true;
				button_ok.Enabled = false;
			}
			else
			{
				label_duplicate.Visible = false;
				button_ok.Enabled = true;
			}
		}

		private void EditCommandForm_VisibleChanged(object sender, System.EventArgs e)
		{
			// This also fires on hide. Fields load only on show and only when the key exists;
			// otherwise they keep their earlier values.
			if (this.Visible && Program.SettingForm.CommandDicTmp.ContainsKey(textBox_select.Text))
			{
				CommandInfo info = Program.SettingForm.CommandDicTmp[textBox_select.Text];
				textBox_command.Text = info.Name;
				textBox_target.Text = info.Target;
				textBox_path.Text = info.Path;
				textBox_arguments.Text = info.Arguments;
				textBox_comment.Text = info.Comment;
			}
		}
		#endregion
	}
}
