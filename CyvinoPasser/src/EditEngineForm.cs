/*
 * Lets the user edit one search engine entry in a fixed-size dialog. Init copies an EngineInfo
 * into the controls and remembers its id and original name. The icon can be replaced from a picked
 * file or from the site's favicon, and iconChanged records that it was. On OK the fields are
 * checked and a new EngineInfo is built. That object replaces the old entry in SettingForm's
 * temporary list and dictionary, and the list is then refreshed and the entry reselected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Net;
using System.Windows.Forms;

using Cyvino.Components;
using Cyvino.Utils;

namespace Cyvino.Passer {
	public class EditEngineForm : System.Windows.Forms.Form {
		/// <summary>
		/// Stays fixed across edits, is copied into the saved EngineInfo and names the icon file in
		/// the engine icon temp directory.
		/// </summary>
		private string id;
		/// <summary>
		/// Name at open time; OK uses it to find and replace the old entry, and the duplicate check
		/// exempts it.
		/// </summary>
		private string originalName;
		private int shortcut;
		/// <summary>
		/// True only after a picked or downloaded image replaced the button icon; Init resets it
		/// and OK copies it into EngineInfo.IconChanged.
		/// </summary>
		private bool iconChanged;

		private System.ComponentModel.IContainer components = null;
		private Label label_name;
		private Label label_shortcut;
		private TextBox textBox_name;
		private Button button_ok;
		private Button button_cancel;
		private Label label_bar;
		private HotKeyTextBox textBox_shortcut;
		private Label label_args;
		private TextBox textBox_display;
		private Label label_searchUrl;
		private TextBox textBox_searchUrl;
		private Label label2;
		private Button button_icon_get;
		private Button button_icon;
		private OpenFileDialog openFileDialog;
		private Label label_engine_duplicate;
		private Label label_suggestUrl;
		private TextBox textBox_suggestUrl;
		private Label label_url;
		private TextBox textBox_url;
		private ComboBox comboBox_encoding;
		private Label label1;

		public EditEngineForm(EngineInfo info) {
			InitializeComponent();
			Init(info);
		}

		/// <summary>
		/// Each call attaches the shortcut box's focus handlers again, in addition to filling the
		/// controls.
		/// </summary>
		public void Init(EngineInfo info) {
			this.id = info.Id;
			this.originalName = info.Name;
			this.shortcut = info.Shortcut;

			this.textBox_name.Text = info.Name;
			this.textBox_url.Text = info.Url;
			this.textBox_searchUrl.Text = info.SearchUrl;
			this.textBox_suggestUrl.Text = info.SuggestUrl;
			this.textBox_display.Text = info.Display;
			this.textBox_shortcut.HotKeycode = info.Shortcut;
			this.button_icon.Image = info.IconImage;
			this.comboBox_encoding.Text = info.Encoding;
			this.textBox_shortcut.AcceptKeys = SettingForm.AcceptKeyList;
			this.textBox_shortcut.GotFocus += new System.EventHandler(SettingForm.hotKeyTextBox_GotFocus);
			this.textBox_shortcut.LostFocus += new System.EventHandler(SettingForm.hotKeyTextBox_LostFocus);
			this.iconChanged = false;
		}

		private void textBox_shortcut_TextChanged(object sender, System.EventArgs e) {

		}

		/// <summary>
		/// The EngineInfo is filled before validation, but any failed check returns with the dialog
		/// still open and SettingForm untouched.
		/// </summary>
		private void button_ok_Click(object sender, System.EventArgs e) {
			EngineInfo info = new EngineInfo();
			info.Id = id;
			info.Name = this.textBox_name.Text;
			info.Url = this.textBox_url.Text;
			info.SearchUrl = this.textBox_searchUrl.Text;
			info.SuggestUrl = this.textBox_suggestUrl.Text;
			info.Shortcut = this.textBox_shortcut.HotKeycode;
			info.Encoding = this.comboBox_encoding.Text;
			info.Display = this.textBox_display.Text;
			info.IconChanged = this.iconChanged;

			if (string.IsNullOrEmpty(info.Url)) {
				MessageBox.Show("URLを入力してください", "入力エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			if (!info.Url.StartsWith("http://") && !info.Url.StartsWith("https://")) {
				MessageBox.Show("URLを正しく入力してください", "入力エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			if (!string.IsNullOrEmpty(info.SearchUrl)) {
				if (!info.SearchUrl.StartsWith("http://") && !info.SearchUrl.StartsWith("https://")) {
					MessageBox.Show("検索URLを正しく入力してください", "入力エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
			}
			if (!string.IsNullOrEmpty(info.SuggestUrl)) {
				if (!info.SuggestUrl.StartsWith("http://") && !info.SuggestUrl.StartsWith("https://")) {
					MessageBox.Show("サジェストURLを正しく入力してください", "入力エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
			}

			// The image is written to disk as PNG and reloaded through a copy; disposing tmpImg
			// releases the file while info keeps its own bitmap.
			if (this.iconChanged) {
				if (!Directory.Exists(Program.EngineIconTmpDir)) {
					Directory.CreateDirectory(Program.EngineIconTmpDir);
				}
				string iconPath = Program.EngineIconTmpDir + "\\" + id;
				(this.button_icon.Image).Save(iconPath, System.Drawing.Imaging.ImageFormat.Png);
				Bitmap tmpImg = new Bitmap(iconPath);
				info.IconImage = new Bitmap(tmpImg);
				tmpImg.Dispose();
			} else {
				info.IconImage = this.button_icon.Image;
			}

			// Replacing at the same index keeps the list order while the key changes; the
			// duplicate check in textBox_name_TextChanged keeps Add from meeting an existing key.
			int pos = Program.SettingForm.EngineListTmp.IndexOf(originalName);
			Program.SettingForm.EngineListTmp[pos] = this.textBox_name.Text;
			Program.SettingForm.EngineDicTmp.Remove(this.originalName);
			Program.SettingForm.EngineDicTmp.Add(info.Name, info);
			Program.SettingForm.ReadEngineList(true);
			Program.SettingForm.RequestEngineListViewSelect(info.Name);

			// Setting DialogResult closes the form when it is shown modally.
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// SHGetFileInfo returns the shell's small icon for the chosen file, so a non-.ico file
		/// yields its file-type icon; ToBitmap copies it before the icon is disposed.
		/// </summary>
		private void button_icon_Click(object sender, System.EventArgs e) {
			if (openFileDialog.ShowDialog() == DialogResult.OK) {
				string file = openFileDialog.FileName;
				if (File.Exists(file)) {
					try {
						Win32.SHFILEINFO shinfo = new Win32.SHFILEINFO();
						Win32.SHGetFileInfo(file, 0, ref shinfo, Marshal.SizeOf(shinfo), Win32.SHGFI_ICON | Win32.SHGFI_SMALLICON);
						System.Drawing.Icon icon = System.Drawing.Icon.FromHandle(shinfo.hIcon);
						this.button_icon.Image = icon.ToBitmap();
						icon.Dispose();
						iconChanged = true;
					} catch (Exception ex) {
						ex.ToString();
					}
				}
			}
		}

		/// <summary>
		/// Keeping the original name is allowed; renaming "A" to "B" while "B" exists shows the
		/// warning and disables OK until the name changes.
		/// </summary>
		private void textBox_name_TextChanged(object sender, System.EventArgs e) {
			if (!originalName.Equals(textBox_name.Text) &&
				Program.SettingForm.EngineListTmp.Contains(textBox_name.Text)) {
					label_engine_duplicate.Visible = true;
					button_ok.Enabled = false;
			} else {
				label_engine_duplicate.Visible = false;
				button_ok.Enabled = true;
			}
		}

		private void button_icon_get_Click(object sender, System.EventArgs e) {
			string iconUrl = textBox_url.Text;
			if (string.IsNullOrEmpty(iconUrl)) {
				MessageBox.Show("URLを入力してください", "入力エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			if (!iconUrl.StartsWith("http://") && !iconUrl.StartsWith("https://")) {
				MessageBox.Show("URLを正しく入力してください", "入力エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			int schemeSlashes = iconUrl.IndexOf("//");
			int lastSlash = iconUrl.LastIndexOf('/');
			if (lastSlash == schemeSlashes + 1) {
				iconUrl = iconUrl + "/favicon.ico";
			} else {
				iconUrl = iconUrl.Substring(0, iconUrl.IndexOf('/',schemeSlashes + 2)) + "/favicon.ico";
			}

			WebClient wc = new WebClient();
			// Downloads to the same path OK saves to; a failure in directory creation or download
			// leaves the current icon as it was.
			string iconPath = Program.EngineIconTmpDir + "\\" + id;
			try {
				Program.CreateEngineIconTmpDir();
				wc.DownloadFile(iconUrl, iconPath);
			} catch {
				MessageBox.Show("ダウンロードエラー");
				return;
			}
			try {
				// Copying and then disposing frees the downloaded file; if it is not a readable
				// image, iconChanged stays unchanged.
				Bitmap tmpImg = new Bitmap(iconPath);
				this.button_icon.Image = new Bitmap(tmpImg);
				tmpImg.Dispose();
				iconChanged = true;
			} catch {
				MessageBox.Show("画像の変換に失敗しました。");
			}
		}

		/// <summary>
		/// Leaves SettingForm untouched; the button also carries DialogResult.Cancel.
		/// </summary>
		private void button_cancel_Click(object sender, System.EventArgs e) {
			this.Close();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.label_name = new System.Windows.Forms.Label();
			this.label_shortcut = new System.Windows.Forms.Label();
			this.textBox_name = new System.Windows.Forms.TextBox();
			this.button_ok = new System.Windows.Forms.Button();
			this.button_cancel = new System.Windows.Forms.Button();
			this.label_bar = new System.Windows.Forms.Label();
			this.label_args = new System.Windows.Forms.Label();
			this.textBox_display = new System.Windows.Forms.TextBox();
			this.textBox_shortcut = new Cyvino.Components.HotKeyTextBox();
			this.label_searchUrl = new System.Windows.Forms.Label();
			this.textBox_searchUrl = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.button_icon_get = new System.Windows.Forms.Button();
			this.button_icon = new System.Windows.Forms.Button();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.label_engine_duplicate = new System.Windows.Forms.Label();
			this.label_suggestUrl = new System.Windows.Forms.Label();
			this.textBox_suggestUrl = new System.Windows.Forms.TextBox();
			this.label_url = new System.Windows.Forms.Label();
			this.textBox_url = new System.Windows.Forms.TextBox();
			this.comboBox_encoding = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label_name
			// 
			this.label_name.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label_name.Location = new System.Drawing.Point(38, 16);
			this.label_name.Name = "label_name";
			this.label_name.Size = new System.Drawing.Size(52, 16);
			this.label_name.TabIndex = 13;
			this.label_name.Text = "エンジン名";
			this.label_name.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label_shortcut
			// 
			this.label_shortcut.Location = new System.Drawing.Point(5, 212);
			this.label_shortcut.Name = "label_shortcut";
			this.label_shortcut.Size = new System.Drawing.Size(89, 17);
			this.label_shortcut.TabIndex = 14;
			this.label_shortcut.Text = "ショートカットキー";
			this.label_shortcut.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBox_name
			// 
			this.textBox_name.Location = new System.Drawing.Point(96, 13);
			this.textBox_name.Name = "textBox_name";
			this.textBox_name.Size = new System.Drawing.Size(204, 19);
			this.textBox_name.TabIndex = 0;
			this.textBox_name.TextChanged += new System.EventHandler(this.textBox_name_TextChanged);
			// 
			// button_ok
			// 
			this.button_ok.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_ok.Location = new System.Drawing.Point(164, 258);
			this.button_ok.Name = "button_ok";
			this.button_ok.Size = new System.Drawing.Size(64, 24);
			this.button_ok.TabIndex = 8;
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
			this.button_cancel.TabIndex = 9;
			this.button_cancel.Text = "ｷｬﾝｾﾙ";
			this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
			// 
			// label_bar
			// 
			this.label_bar.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_bar.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label_bar.Location = new System.Drawing.Point(7, 243);
			this.label_bar.Name = "label_bar";
			this.label_bar.Size = new System.Drawing.Size(456, 2);
			this.label_bar.TabIndex = 5;
			// 
			// label_args
			// 
			this.label_args.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label_args.Location = new System.Drawing.Point(40, 181);
			this.label_args.Name = "label_args";
			this.label_args.Size = new System.Drawing.Size(52, 16);
			this.label_args.TabIndex = 33;
			this.label_args.Text = "表示名";
			this.label_args.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBox_display
			// 
			this.textBox_display.Location = new System.Drawing.Point(96, 178);
			this.textBox_display.Name = "textBox_display";
			this.textBox_display.Size = new System.Drawing.Size(366, 19);
			this.textBox_display.TabIndex = 6;
			// 
			// textBox_shortcut
			// 
			this.textBox_shortcut.AcceptKeys = null;
			this.textBox_shortcut.DefaultText = "なし";
			this.textBox_shortcut.HotKeycode = 0;
			this.textBox_shortcut.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.textBox_shortcut.Location = new System.Drawing.Point(95, 210);
			this.textBox_shortcut.Name = "textBox_shortcut";
			this.textBox_shortcut.Size = new System.Drawing.Size(205, 19);
			this.textBox_shortcut.TabIndex = 7;
			this.textBox_shortcut.Text = "なし";
			this.textBox_shortcut.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.textBox_shortcut.TextChanged += new System.EventHandler(this.textBox_shortcut_TextChanged);
			// 
			// label_searchUrl
			// 
			this.label_searchUrl.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label_searchUrl.Location = new System.Drawing.Point(39, 79);
			this.label_searchUrl.Name = "label_searchUrl";
			this.label_searchUrl.Size = new System.Drawing.Size(52, 16);
			this.label_searchUrl.TabIndex = 37;
			this.label_searchUrl.Text = "検索URL";
			this.label_searchUrl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBox_searchUrl
			// 
			this.textBox_searchUrl.Location = new System.Drawing.Point(95, 76);
			this.textBox_searchUrl.Name = "textBox_searchUrl";
			this.textBox_searchUrl.Size = new System.Drawing.Size(367, 19);
			this.textBox_searchUrl.TabIndex = 4;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.ForeColor = System.Drawing.Color.Black;
			this.label2.Location = new System.Drawing.Point(94, 130);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(285, 12);
			this.label2.TabIndex = 38;
			this.label2.Text = "※URL、サジェストURLのキーワードは %s を指定してください";
			this.label2.Visible = false;
			// 
			// button_icon_get
			// 
			this.button_icon_get.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button_icon_get.Location = new System.Drawing.Point(384, 42);
			this.button_icon_get.Name = "button_icon_get";
			this.button_icon_get.Size = new System.Drawing.Size(78, 24);
			this.button_icon_get.TabIndex = 3;
			this.button_icon_get.Text = "アイコン取得";
			this.button_icon_get.Click += new System.EventHandler(this.button_icon_get_Click);
			// 
			// button_icon
			// 
			this.button_icon.BackColor = System.Drawing.Color.Transparent;
			this.button_icon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.button_icon.Location = new System.Drawing.Point(306, 10);
			this.button_icon.Name = "button_icon";
			this.button_icon.Size = new System.Drawing.Size(24, 24);
			this.button_icon.TabIndex = 1;
			this.button_icon.UseVisualStyleBackColor = false;
			this.button_icon.Click += new System.EventHandler(this.button_icon_Click);
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = "ICONファイル(*.ico)|*.ico|すべてのファイル(*.*)|*.*";
			// 
			// label_engine_duplicate
			// 
			this.label_engine_duplicate.AutoSize = true;
			this.label_engine_duplicate.ForeColor = System.Drawing.Color.Red;
			this.label_engine_duplicate.Location = new System.Drawing.Point(336, 16);
			this.label_engine_duplicate.Name = "label_engine_duplicate";
			this.label_engine_duplicate.Size = new System.Drawing.Size(88, 12);
			this.label_engine_duplicate.TabIndex = 39;
			this.label_engine_duplicate.Text = "※重複しています";
			this.label_engine_duplicate.Visible = false;
			// 
			// label_suggestUrl
			// 
			this.label_suggestUrl.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label_suggestUrl.Location = new System.Drawing.Point(12, 110);
			this.label_suggestUrl.Name = "label_suggestUrl";
			this.label_suggestUrl.Size = new System.Drawing.Size(79, 16);
			this.label_suggestUrl.TabIndex = 41;
			this.label_suggestUrl.Text = "サジェストURL";
			this.label_suggestUrl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBox_suggestUrl
			// 
			this.textBox_suggestUrl.Location = new System.Drawing.Point(95, 107);
			this.textBox_suggestUrl.Name = "textBox_suggestUrl";
			this.textBox_suggestUrl.Size = new System.Drawing.Size(367, 19);
			this.textBox_suggestUrl.TabIndex = 5;
			// 
			// label_url
			// 
			this.label_url.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label_url.Location = new System.Drawing.Point(41, 48);
			this.label_url.Name = "label_url";
			this.label_url.Size = new System.Drawing.Size(52, 16);
			this.label_url.TabIndex = 43;
			this.label_url.Text = "URL";
			this.label_url.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBox_url
			// 
			this.textBox_url.Location = new System.Drawing.Point(97, 45);
			this.textBox_url.Name = "textBox_url";
			this.textBox_url.Size = new System.Drawing.Size(284, 19);
			this.textBox_url.TabIndex = 2;
			// 
			// comboBox_encoding
			// 
			this.comboBox_encoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_encoding.FormattingEnabled = true;
			this.comboBox_encoding.Items.AddRange(new object[] {
            "UTF-8",
            "Shift_JIS",
            "EUC-JP"});
			this.comboBox_encoding.Location = new System.Drawing.Point(95, 147);
			this.comboBox_encoding.Name = "comboBox_encoding";
			this.comboBox_encoding.Size = new System.Drawing.Size(121, 20);
			this.comboBox_encoding.TabIndex = 48;
			// 
			// label1
			// 
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Location = new System.Drawing.Point(39, 151);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(52, 16);
			this.label1.TabIndex = 47;
			this.label1.Text = "文字コード";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// EditEngineForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(478, 290);
			this.ControlBox = false;
			this.Controls.Add(this.comboBox_encoding);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label_url);
			this.Controls.Add(this.textBox_url);
			this.Controls.Add(this.label_suggestUrl);
			this.Controls.Add(this.textBox_suggestUrl);
			this.Controls.Add(this.label_engine_duplicate);
			this.Controls.Add(this.button_icon);
			this.Controls.Add(this.button_icon_get);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label_searchUrl);
			this.Controls.Add(this.textBox_searchUrl);
			this.Controls.Add(this.label_args);
			this.Controls.Add(this.textBox_display);
			this.Controls.Add(this.textBox_shortcut);
			this.Controls.Add(this.label_name);
			this.Controls.Add(this.label_shortcut);
			this.Controls.Add(this.textBox_name);
			this.Controls.Add(this.button_ok);
			this.Controls.Add(this.button_cancel);
			this.Controls.Add(this.label_bar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximumSize = new System.Drawing.Size(484, 318);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(484, 318);
			this.Name = "EditEngineForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "検索エンジン編集";
			this.TopMost = true;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
