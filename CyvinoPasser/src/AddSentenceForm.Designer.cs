using System.Windows.Forms;

namespace Cyvino.Passer
{
	partial class AddSentenceForm : Form
	{
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.label_name = new System.Windows.Forms.Label();
			this.textBox_name = new System.Windows.Forms.TextBox();
			this.label_shortcut = new System.Windows.Forms.Label();
			this.textBox_shortcut = new Cyvino.Components.HotKeyTextBox();
			this.label_type = new System.Windows.Forms.Label();
			this.comboBox_type = new System.Windows.Forms.ComboBox();
			this.label_value = new System.Windows.Forms.Label();
			this.textBox_value = new System.Windows.Forms.TextBox();
			this.label_macroName = new System.Windows.Forms.Label();
			this.comboBox_macroName = new System.Windows.Forms.ComboBox();
			this.label_args = new System.Windows.Forms.Label();
			this.textBox_args = new System.Windows.Forms.TextBox();
			this.label_bar = new System.Windows.Forms.Label();
			this.button_ok = new System.Windows.Forms.Button();
			this.button_cancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label_name
			// 
			this.label_name.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label_name.Location = new System.Drawing.Point(5, 16);
			this.label_name.Name = "label_name";
			this.label_name.Size = new System.Drawing.Size(89, 16);
			this.label_name.TabIndex = 10;
			this.label_name.Text = "設定名";
			this.label_name.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBox_name
			// 
			this.textBox_name.Location = new System.Drawing.Point(96, 13);
			this.textBox_name.Name = "textBox_name";
			this.textBox_name.Size = new System.Drawing.Size(204, 19);
			this.textBox_name.TabIndex = 0;
			this.textBox_name.TextChanged += new System.EventHandler(this.textBox_name_TextChanged);
			// 
			// label_shortcut
			// 
			this.label_shortcut.Location = new System.Drawing.Point(5, 42);
			this.label_shortcut.Name = "label_shortcut";
			this.label_shortcut.Size = new System.Drawing.Size(89, 17);
			this.label_shortcut.TabIndex = 12;
			this.label_shortcut.Text = "ショートカットキー";
			this.label_shortcut.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBox_shortcut
			// 
			this.textBox_shortcut.AcceptKeys = null;
			this.textBox_shortcut.DefaultText = "なし";
			this.textBox_shortcut.HotKeycode = 0;
			this.textBox_shortcut.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.textBox_shortcut.Location = new System.Drawing.Point(96, 40);
			this.textBox_shortcut.Name = "textBox_shortcut";
			this.textBox_shortcut.Size = new System.Drawing.Size(204, 19);
			this.textBox_shortcut.TabIndex = 1;
			this.textBox_shortcut.Text = "なし";
			this.textBox_shortcut.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// label_type
			// 
			this.label_type.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label_type.Location = new System.Drawing.Point(5, 70);
			this.label_type.Name = "label_type";
			this.label_type.Size = new System.Drawing.Size(89, 16);
			this.label_type.TabIndex = 13;
			this.label_type.Text = "タイプ";
			this.label_type.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBox_type
			// 
			this.comboBox_type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_type.FormattingEnabled = true;
			this.comboBox_type.Items.AddRange(new object[] {
            "テキスト",
            "スクリプト",
            "マクロ"});
			this.comboBox_type.Location = new System.Drawing.Point(96, 67);
			this.comboBox_type.Name = "comboBox_type";
			this.comboBox_type.Size = new System.Drawing.Size(121, 20);
			this.comboBox_type.TabIndex = 2;
			this.comboBox_type.SelectedIndexChanged += new System.EventHandler(this.comboBox_type_SelectedIndexChanged);
			// 
			// label_value
			// 
			this.label_value.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label_value.Location = new System.Drawing.Point(5, 98);
			this.label_value.Name = "label_value";
			this.label_value.Size = new System.Drawing.Size(89, 16);
			this.label_value.TabIndex = 14;
			this.label_value.Text = "テキスト";
			this.label_value.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBox_value
			// 
			this.textBox_value.AcceptsReturn = true;
			this.textBox_value.AcceptsTab = true;
			this.textBox_value.Location = new System.Drawing.Point(96, 95);
			this.textBox_value.Multiline = true;
			this.textBox_value.Name = "textBox_value";
			this.textBox_value.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBox_value.Size = new System.Drawing.Size(366, 140);
			this.textBox_value.TabIndex = 3;
			this.textBox_value.WordWrap = false;
			// 
			// label_macroName
			// 
			this.label_macroName.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label_macroName.Location = new System.Drawing.Point(5, 98);
			this.label_macroName.Name = "label_macroName";
			this.label_macroName.Size = new System.Drawing.Size(89, 16);
			this.label_macroName.TabIndex = 15;
			this.label_macroName.Text = "マクロ名";
			this.label_macroName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label_macroName.Visible = false;
			// 
			// comboBox_macroName
			// 
			this.comboBox_macroName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_macroName.FormattingEnabled = true;
			this.comboBox_macroName.Location = new System.Drawing.Point(96, 95);
			this.comboBox_macroName.Name = "comboBox_macroName";
			this.comboBox_macroName.Size = new System.Drawing.Size(204, 20);
			this.comboBox_macroName.TabIndex = 4;
			this.comboBox_macroName.Visible = false;
			// 
			// label_args
			// 
			this.label_args.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label_args.Location = new System.Drawing.Point(5, 126);
			this.label_args.Name = "label_args";
			this.label_args.Size = new System.Drawing.Size(89, 16);
			this.label_args.TabIndex = 16;
			this.label_args.Text = "引数";
			this.label_args.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label_args.Visible = false;
			// 
			// textBox_args
			// 
			this.textBox_args.Location = new System.Drawing.Point(96, 123);
			this.textBox_args.Name = "textBox_args";
			this.textBox_args.Size = new System.Drawing.Size(366, 19);
			this.textBox_args.TabIndex = 5;
			this.textBox_args.Visible = false;
			// 
			// label_bar
			// 
			this.label_bar.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_bar.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label_bar.Location = new System.Drawing.Point(7, 243);
			this.label_bar.Name = "label_bar";
			this.label_bar.Size = new System.Drawing.Size(456, 2);
			this.label_bar.TabIndex = 17;
			// 
			// button_ok
			// 
			this.button_ok.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_ok.Location = new System.Drawing.Point(164, 258);
			this.button_ok.Name = "button_ok";
			this.button_ok.Size = new System.Drawing.Size(64, 24);
			this.button_ok.TabIndex = 6;
			this.button_ok.Text = "OK";
			this.button_ok.Click += new System.EventHandler(this.button_ok_Click);
			// 
			// button_cancel
			// 
			this.button_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button_cancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_cancel.Location = new System.Drawing.Point(252, 258);
			this.button_cancel.Name = "button_cancel";
			this.button_cancel.Size = new System.Drawing.Size(64, 24);
			this.button_cancel.TabIndex = 7;
			this.button_cancel.Text = "ｷｬﾝｾﾙ";
			this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
			// 
			// AddSentenceForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.button_cancel;
			this.ClientSize = new System.Drawing.Size(478, 290);
			this.ControlBox = false;
			this.Controls.Add(this.label_name);
			this.Controls.Add(this.textBox_name);
			this.Controls.Add(this.label_shortcut);
			this.Controls.Add(this.textBox_shortcut);
			this.Controls.Add(this.label_type);
			this.Controls.Add(this.comboBox_type);
			this.Controls.Add(this.label_value);
			this.Controls.Add(this.textBox_value);
			this.Controls.Add(this.label_macroName);
			this.Controls.Add(this.comboBox_macroName);
			this.Controls.Add(this.label_args);
			this.Controls.Add(this.textBox_args);
			this.Controls.Add(this.label_bar);
			this.Controls.Add(this.button_ok);
			this.Controls.Add(this.button_cancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "AddSentenceForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "定型文追加";
			this.TopMost = true;
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label label_name;
		private System.Windows.Forms.TextBox textBox_name;
		private System.Windows.Forms.Label label_shortcut;
		private Cyvino.Components.HotKeyTextBox textBox_shortcut;
		private System.Windows.Forms.Label label_type;
		private System.Windows.Forms.ComboBox comboBox_type;
		private System.Windows.Forms.Label label_value;
		private System.Windows.Forms.TextBox textBox_value;
		private System.Windows.Forms.Label label_macroName;
		private System.Windows.Forms.ComboBox comboBox_macroName;
		private System.Windows.Forms.Label label_args;
		private System.Windows.Forms.TextBox textBox_args;
		private System.Windows.Forms.Label label_bar;
		private System.Windows.Forms.Button button_ok;
		private System.Windows.Forms.Button button_cancel;
	}
}
