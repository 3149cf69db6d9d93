namespace Cyvino.Passer
{
	partial class MainForm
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

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pictureBox_engine = new System.Windows.Forms.PictureBox();
			this.label_display = new System.Windows.Forms.Label();
			this.SearchTextBox = new System.Windows.Forms.TextBox();
			this.iconListBox = new Cyvino.Components.IconListBox();
			this.Timer = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_engine)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox_engine
			// 
			this.pictureBox_engine.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox_engine.Location = new System.Drawing.Point(8, 9);
			this.pictureBox_engine.Name = "pictureBox_engine";
			this.pictureBox_engine.Size = new System.Drawing.Size(16, 16);
			this.pictureBox_engine.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox_engine.TabIndex = 2;
			this.pictureBox_engine.TabStop = false;
			// 
			// label_display
			// 
			this.label_display.BackColor = System.Drawing.SystemColors.Window;
			this.label_display.Font = new System.Drawing.Font("Tahoma", 9.75F);
			this.label_display.ForeColor = System.Drawing.SystemColors.GrayText;
			this.label_display.Location = new System.Drawing.Point(32, 7);
			this.label_display.Name = "label_display";
			this.label_display.Size = new System.Drawing.Size(300, 18);
			this.label_display.TabIndex = 3;
			this.label_display.Click += new System.EventHandler(this.label_display_Click);
			// 
			// SearchTextBox
			// 
			this.SearchTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.SearchTextBox.Font = new System.Drawing.Font("Tahoma", 9.75F);
			this.SearchTextBox.Location = new System.Drawing.Point(30, 6);
			this.SearchTextBox.Name = "SearchTextBox";
			this.SearchTextBox.Size = new System.Drawing.Size(380, 22);
			this.SearchTextBox.TabIndex = 0;
			this.SearchTextBox.TextChanged += new System.EventHandler(this.SearchTextBox_TextChanged);
			this.SearchTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SearchTextBox_KeyDown);
			this.SearchTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SearchTextBox_KeyPress);
			// 
			// iconListBox
			// 
			this.iconListBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.iconListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.iconListBox.Font = new System.Drawing.Font("Tahoma", 9.75F);
			this.iconListBox.FormattingEnabled = true;
			this.iconListBox.IntegralHeight = false;
			this.iconListBox.ItemHeight = 18;
			this.iconListBox.Location = new System.Drawing.Point(6, 34);
			this.iconListBox.Name = "iconListBox";
			this.iconListBox.PreSelectedBackgroundImage = global::Cyvino.Passer.Properties.Resources.preselect_7;
			this.iconListBox.SelectedBackgroundImage = global::Cyvino.Passer.Properties.Resources.select_7;
			this.iconListBox.Size = new System.Drawing.Size(404, 182);
			this.iconListBox.Status = 1;
			this.iconListBox.TabIndex = 1;
			this.iconListBox.TabStop = false;
			this.iconListBox.ViewMode = default(Cyvino.Components.ViewMode);
			this.iconListBox.Visible = false;
			this.iconListBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.iconListBox_MouseClick);
			// 
			// Timer
			// 
			this.Timer.Interval = 50;
			this.Timer.Tick += new System.EventHandler(this.Timer_Tick);
			// 
			// MainForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackgroundImage = global::Cyvino.Passer.Properties.Resources.skin;
			this.ClientSize = new System.Drawing.Size(416, 34);
			this.ControlBox = false;
			this.Controls.Add(this.label_display);
			this.Controls.Add(this.SearchTextBox);
			this.Controls.Add(this.pictureBox_engine);
			this.Controls.Add(this.iconListBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MainForm";
			this.Opacity = 0D;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Passer";
			this.TopMost = true;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_engine)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.PictureBox pictureBox_engine;
		private System.Windows.Forms.Label label_display;
		private Cyvino.Components.IconListBox iconListBox;
		/// <summary>検索語の入力欄</summary>
		public System.Windows.Forms.TextBox SearchTextBox;
		/// <summary>フェードイン用タイマー (HotKeyProcessExecuter.OpenMainForm が開始する)</summary>
		public System.Windows.Forms.Timer Timer;
	}
}
