/*
 * Dialog that collects a new search engine's name, site URL, optional search and suggest URLs,
 * encoding, display name, hotkey and icon. On OK it adds an EngineInfo to the setting form's
 * temporary engine list and dictionary. Init resets the fields and takes a fresh id from Program,
 * and that id also names the temporary icon file that both the icon download and OK write. The
 * name box is checked as the user types, and OK checks the name again and validates the URLs
 * before adding the engine.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Cyvino.Utils;

namespace Cyvino.Passer {
	public partial class AddEngineForm : Form {
		/// <summary>
		/// Taken from Program.GetEngineID in Init; becomes EngineInfo.Id and the file name of this
		/// engine's icon in Program.EngineIconTmpDir.
		/// </summary>
		string id;
		/// <summary>
		/// Set only after an icon was loaded from a file or a download; at OK it decides whether
		/// the button image or the default resource becomes the engine icon.
		/// </summary>
		bool iconChanged;

		public AddEngineForm() {
			InitializeComponent();
			Init();
		}

		private void textBox_shortcut_TextChanged(object sender, EventArgs e) {
		}

		/// <summary>
		/// Called from the constructor; clears every input, selects UTF-8, sets hotkey 0 so the box
		/// shows its default text, and allocates a new id.
		/// </summary>
		public void Init() {
			textBox_name.Text = "";
			textBox_url.Text = "";
			textBox_searchUrl.Text = "";
			textBox_suggestUrl.Text = "";
			textBox_display.Text = "";
			textBox_shortcut.HotKeycode = 0;
			button_icon.Image = null;
			comboBox_encoding.Text = "UTF-8";
			textBox_shortcut.AcceptKeys = SettingForm.AcceptKeyList;
			this.textBox_shortcut.GotFocus += new System.EventHandler(SettingForm.hotKeyTextBox_GotFocus);
			this.textBox_shortcut.LostFocus += new System.EventHandler(SettingForm.hotKeyTextBox_LostFocus);
			id = Program.GetEngineID();
			iconChanged = false;
		}

		private void button_ok_Click(object sender, EventArgs e) {

			EngineInfo Engine = new EngineInfo();

			Engine.Id = id;
			Engine.Name = textBox_name.Text;
			Engine.Url = textBox_url.Text;
			Engine.SearchUrl = textBox_searchUrl.Text;
			Engine.SuggestUrl = textBox_suggestUrl.Text;
			Engine.Shortcut = textBox_shortcut.HotKeycode;
			Engine.Encoding = comboBox_encoding.Text;
			Engine.Display = textBox_display.Text;
			Engine.IconChanged = iconChanged;

			// A name clash counts only when the existing entry is not marked Removed, the same
			// rule textBox_name_TextChanged applies while typing.
			if (Program.SettingForm.EngineListTmp.Contains(textBox_name.Text) &&
				!Program.SettingForm.EngineDicTmp[textBox_name.Text].Removed) {

				MessageBox.Show("すでに登録されている名前です");
				return;
			}

			if (string.IsNullOrEmpty(Engine.Url)) {
				MessageBox.Show("URLを入力してください", "入力エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			} else if (!Engine.Url.StartsWith("http://") && !Engine.Url.StartsWith("https://")) {
				MessageBox.Show("URLを正しく入力してください", "入力エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			
			if (!string.IsNullOrEmpty(Engine.SearchUrl) &&
			    !Engine.SearchUrl.StartsWith("http://") && !Engine.SearchUrl.StartsWith("https://")) {
				MessageBox.Show("検索URLを正しく入力してください", "入力エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			
			if (!string.IsNullOrEmpty(Engine.SuggestUrl) &&
			    !Engine.SuggestUrl.StartsWith("http://") && !Engine.SuggestUrl.StartsWith("https://")) {
				MessageBox.Show("サジェストURLを正しく入力してください", "入力エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			
			if (iconChanged) {
				if (!Directory.Exists(Program.EngineIconTmpDir)) {
					Directory.CreateDirectory(Program.EngineIconTmpDir);
				}
				// Same path button_icon_get_Click downloads to; the shown image is saved there
				// again as PNG, overwriting any downloaded file.
				string filePath = Program.EngineIconTmpDir + @"\" + id;
				button_icon.Image.Save(filePath, System.Drawing.Imaging.ImageFormat.Png);
				// Copying into a second Bitmap and disposing the one loaded from disk releases the
				// file, since a Bitmap built from a file keeps it open while alive.
				Bitmap b = new Bitmap(filePath);
				Engine.IconImage = new Bitmap(b);
				b.Dispose();
			} else {
				Engine.IconImage = Properties.Resources.DefaultEngine.ToBitmap();
			}

			// List and dictionary are both keyed by name and kept in step; ReadEngineList
			// refreshes the setting form's view before the new entry is selected.
			Program.SettingForm.EngineListTmp.Add(Engine.Name);
			Program.SettingForm.EngineDicTmp.Add(Engine.Name, Engine);
			Program.SettingForm.ReadEngineList(true);
			Program.SettingForm.RequestEngineListViewSelect(Engine.Name);

			// Ends the dialog with OK (ShowDialog hides the form), as Cancel ends it with Cancel.
			this.DialogResult = DialogResult.OK;
		}

		private void button_icon_Click(object sender, EventArgs e) {
			if (this.openFileDialog.ShowDialog() == DialogResult.OK) {
				string path = openFileDialog.FileName;
				if (File.Exists(path)) {
					try {
						Cyvino.Utils.Win32.SHFILEINFO shinfo = new Cyvino.Utils.Win32.SHFILEINFO();
						// Asks the shell for the large icon of the chosen file, so a non-.ico file
						// yields the icon the shell shows for it.
						Cyvino.Utils.Win32.SHGetFileInfo(path, 0, ref shinfo,
							Marshal.SizeOf(shinfo),
							Cyvino.Utils.Win32.SHGFI_ICON | Cyvino.Utils.Win32.SHGFI_LARGEICON);

						Icon icon = Icon.FromHandle(shinfo.hIcon);
						this.button_icon.Image = icon.ToBitmap();
						icon.Dispose();
						iconChanged = true;

					} catch (Exception exc) {
						// Any failure leaves the previous image and iconChanged as they were.
						exc.ToString();
					}
				}
			}
		}

		/// <summary>
		/// An empty name returns early, so the warning label and OK button keep the state they had
		/// for the previous text.
		/// </summary>
		private void textBox_name_TextChanged(object sender, EventArgs e) {
			if (string.IsNullOrEmpty(textBox_name.Text)) {
				return;
			}
			if (textBox_name.Text[0] == '@') {
				this.label_engine_duplicate.Text = "※先頭に@は使用できません";
				this.label_engine_duplicate.Visible = true;
				button_ok.Enabled = false;
				return;
			}
			if (Program.SettingForm.EngineListTmp.Contains(textBox_name.Text) && 
			    !Program.SettingForm.EngineDicTmp[textBox_name.Text].Removed) {
				this.label_engine_duplicate.Text = "※重複しています";
				this.label_engine_duplicate.Visible = true;
				button_ok.Enabled = false;
			} else {
				this.label_engine_duplicate.Visible = false;
				button_ok.Enabled = true;
			}
		}

		private void button_icon_get_Click(object sender, EventArgs e) {
			string url = this.textBox_url.Text;
			if (string.IsNullOrEmpty(url)) {
				MessageBox.Show("URLを入力してください", "入力エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			} else if (!url.StartsWith("http://") && !url.StartsWith("https://")) {
				MessageBox.Show("URLを正しく入力してください", "入力エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			int schemeSlashes = url.IndexOf("//");
			if (url.LastIndexOf('/') == schemeSlashes + 1) {
				url = url + @"/favicon.ico";
			} else {
				url = url.Substring(0, url.IndexOf('/', schemeSlashes + 2)) + @"/favicon.ico";
			}

			WebClient wc = new WebClient();
			try {
				Program.CreateEngineIconTmpDir();
				string filePath = Program.EngineIconTmpDir + @"\" + id;
				// On any exception the error message is shown and iconChanged keeps its value.
				wc.DownloadFile(url, filePath);
				Bitmap b = new Bitmap(filePath);
				button_icon.Image = new Bitmap(b);
				b.Dispose();
				iconChanged = true;
			} catch {
				MessageBox.Show("ダウンロードエラー");
			}
		}

		private void button_cancel_Click(object sender, EventArgs e) {
			// The designer also gives this button DialogResult Cancel.
			this.Close();
		}
	}
}
