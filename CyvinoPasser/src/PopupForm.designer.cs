using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cyvino.Passer
{
	public partial class PopupForm : Form
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region コンポーネント デザイナで生成されたコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pictureBox_loading = new System.Windows.Forms.PictureBox();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.コピーToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_loading)).BeginInit();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBox_loading
			// 
			this.pictureBox_loading.Image = global::Cyvino.Passer.Properties.Resources.loading;
			this.pictureBox_loading.Location = new System.Drawing.Point(9, 5);
			this.pictureBox_loading.Name = "pictureBox_loading";
			this.pictureBox_loading.Size = new System.Drawing.Size(16, 17);
			this.pictureBox_loading.TabIndex = 0;
			this.pictureBox_loading.TabStop = false;
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.コピーToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(98, 26);
			// 
			// コピーToolStripMenuItem
			// 
			this.コピーToolStripMenuItem.Name = "コピーToolStripMenuItem";
			this.コピーToolStripMenuItem.Size = new System.Drawing.Size(97, 22);
			this.コピーToolStripMenuItem.Text = "コピー";
			// 
			// PopupForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.BackColor = System.Drawing.SystemColors.Info;
			this.ClientSize = new System.Drawing.Size(99, 24);
			this.ControlBox = false;
			this.Controls.Add(this.pictureBox_loading);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ForeColor = System.Drawing.SystemColors.WindowFrame;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MinimumSize = new System.Drawing.Size(34, 24);
			this.Name = "PopupForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.TopMost = true;
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PopupForm_MouseUp);
			this.SizeChanged += new System.EventHandler(this.PopupForm_SizeChanged);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PopupForm_MouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PopupForm_MouseMove);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_loading)).EndInit();
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private PictureBox pictureBox_loading;
		private ContextMenuStrip contextMenuStrip1;
		private ToolStripMenuItem コピーToolStripMenuItem;
		/// <summary>カーソルの表示変更処理割り当てd</summary>
		private const int CURSOR_CHANGE_RANGE = 4;
		/// <summary>カーソル表示変更タイプ</summary>
		private int cursorType;
		/// <summary>カーソルがドラッグ状態であるか</summary>
		private bool cursorDrag;
		/// <summary>境界領域の大きさ</summary>
		private int borderSpace;

		/// <summary>
		/// 境界領域の大きさをプロパティ
		/// </summary>
		public int BorderSpace
		{
			get { return borderSpace; }
			set { borderSpace = value; }
		}

		/// <summary>
		/// 文字列のプロパティ
		/// </summary>
		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				// フォームのサイズを変更する
				using (Graphics graph = CreateGraphics())
				{
					Size newSize = graph.MeasureString(value, Font, 600).ToSize();
					newSize.Width += 14;
					newSize.Height += 8;
					Size = newSize;
				}
				// フォームの位置を調整する
				Locate();
			}
		}

		/// <summary>
		/// ロード中のプロパティ
		/// </summary>
		public bool Loading
		{
			get { return pictureBox_loading.Visible; }
			set { pictureBox_loading.Visible = value; }
		}
	}
}
