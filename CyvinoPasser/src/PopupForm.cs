/*
 * A borderless, topmost popup that never takes activation. It shows a loading image until text
 * arrives through RequestSetText or SetText. The Text setter measures the text, resizes the form
 * and calls Locate to keep it on screen. Mouse handlers let the user resize it by dragging its
 * edges, and a forwarded key-down message closes it while Program.Status is kept in step.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cyvino.Utils;

namespace Cyvino.Passer
{
	/// <summary>
	/// ポップアップで表示するフォーム
	/// </summary>
	public partial class PopupForm : Form
	{
		#region フィールド

		/// <summary>サイズ変更なし</summary>
		private const int SWP_NOSIZE = 1;
		/// <summary>位置変更なし</summary>
		private const int SWP_NOMOVE = 2;
		/// <summary>非アクティブ表示</summary>
		private const int SWP_NOACTIVATE = 16;
		/// <summary>常に最前面</summary>
		private const int HWND_TOPMOST = -1;
		/// <summary>影付きウィンドウのクラススタイル</summary>
		private const int CS_DROPSHADOW = 0x00020000;
		/// <summary>非アクティブウィンドウの拡張スタイル</summary>
		private const int WS_EX_NOACTIVATE = 0x08000000;

		/// <summary>
		/// SizeChanged resets this text area to the form size, inset 2 pixels at the top left.
		/// </summary>
		private Rectangle drawRectangle = new Rectangle();
		/// <summary>サイズ変更用操作領域の座標</summary>
		private System.Drawing.Point mousePoint = new System.Drawing.Point(0,0);
		/// <summary>右下のドラッグサイズ変更画像</summary>
		private Bitmap holdBitmap = global::Cyvino.Passer.Properties.Resources.hold;

		#endregion

		#region コンストラクタ

		/// <summary>
		/// Popup用フォームクラスのコンストラクタ
		/// </summary>
		public PopupForm()
		{
			// コンポーネントを初期化する
			InitializeComponent();

			// 境界線幅を設定する
			BorderSpace = 3;
		}

		/// <summary>
		/// The flags only raise the new handle to topmost, keeping position and size and giving no
		/// activation.
		/// </summary>
		protected override void CreateHandle()
		{
			base.CreateHandle();

			// ウィンドウの位置を指定する。常に最前面、位置、サイズ変更なし、非アクティブ表示指定
			Win32.SetWindowPos(new System.Runtime.InteropServices.HandleRef(this, this.Handle), (IntPtr)HWND_TOPMOST, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_NOACTIVATE);
		}
		#endregion

		#region オーバーライド メソッド

		/// <summary>
		/// ウィンドウ作成パラメータ
		/// </summary>
		protected override CreateParams CreateParams
		{
			// CS_DROPSHADOW gives the window a shadow, and WS_EX_NOACTIVATE keeps clicks from
			// activating it.
			get
			{
				// 標準処理のクラススタイルをオーバーライド
				// スタイルを設定する
				CreateParams createParams = base.CreateParams;
				createParams.ClassStyle |= CS_DROPSHADOW;
				createParams.ExStyle |= WS_EX_NOACTIVATE;
				return createParams;
			}
		}

		/// <summary>
		/// 非アクティブ表示状態かどうか
		/// </summary>
		protected override bool ShowWithoutActivation
		{
			get { return true; }
		}

		#endregion

		#region パブリック メソッド

		/// <summary>
		/// 文字列設定メソッドのデリゲート
		/// </summary>
		/// <param name="text">文字列</param>
		private delegate void SetTextDelegate(string text);

		/// <summary>
		/// 文字列を設定する。
		/// </summary>
		/// <param name="text">文字列</param>
		public void RequestSetText(string text)
		{
			// このコントロールを保持するスレッドで実行する
			// Invoke blocks until SetText has run on the thread that owns the handle, so the
			// handle must already exist.
			Invoke(new SetTextDelegate(SetText), new object[] { text });
		}

		/// <summary>
		/// 値を設定する。
		/// </summary>
		/// <param name="text">文字列</param>
		public void SetText(string text)
		{
			// Invalidate is needed because OnPaint draws Text itself.
			Loading = false;
			Text = text;
			Invalidate();
		}

		/// <summary>
		/// フォームの位置を調整する
		/// </summary>
		public void Locate()
		{
			Point location = Location;
			// The screen is chosen by the top-left corner. Example: with a working-area right edge
			// of 1920, X 1850 and width 100, 1950 > 1920, so X becomes 1820.
			Rectangle screenRectangle = Screen.FromPoint(Location).WorkingArea;
			// The form is only moved left or up when it would run past the working area's right or
			// bottom edge. It is never moved right or down.
			if (Location.X + Size.Width > screenRectangle.Right) location.X = screenRectangle.Right - Size.Width;
			if (Location.Y + Size.Height > screenRectangle.Bottom) location.Y = screenRectangle.Bottom - Size.Height;
			Location = location;
		}

		/// <summary>
		/// フォームの表示状態を変更する
		/// </summary>
		/// <param name="visible">フォームの表示状態</param>
		public void DoVisibleChange(bool visible)
		{
			// Close disposes a form shown modelessly, so a hidden popup cannot be shown again.
			if (visible)
			{
				Program.Status = ProgramStatus.PopupFormOpen;
				Visible = true;
			}
			else
			{
				Program.Status = ProgramStatus.Waiting;
				Close();
			}
		}

		#endregion

		#region プライベート メソッド

		/// <summary>
		/// リサイズ処理を行う
		/// </summary>
		/// <param name="x">x方向の変化量</param>
		/// <param name="y">y方向の変化量</param>
		private void DoResize(int x, int y)
		{
			Point newLocation = Location;
			System.Drawing.Size newSize = Size;

			// x and y are pointer client coordinates. For a left edge, width 200 and x = -10 give
			// X - 10 and width 210. Below MinimumSize, for example width 100, minimum 34 and x =
			// 80, X gains 66 and width becomes 34, so the right edge stays.
			if (cursorType == 1 || cursorType == 4 || cursorType == 7)
			{
				if (newSize.Width - x < MinimumSize.Width)
				{
					newLocation.X += ClientRectangle.Width - MinimumSize.Width;
					newSize.Width = MinimumSize.Width;
				}
				else
				{
					newLocation.X += x;
					newSize.Width -= x;
				}
			}
			if (cursorType == 7 || cursorType == 8 || cursorType == 9)
			{
				if (newSize.Height - y < MinimumSize.Height)
				{
					newLocation.Y += ClientRectangle.Height - MinimumSize.Height;
					newSize.Height = MinimumSize.Height;
				}
				else
				{
					newLocation.Y += y;
					newSize.Height -= y;
				}
			}
			// Right and bottom edges keep the gap stored by MouseDown. Pressed at x = 95 on width
			// 100, mousePoint.X is 5, so moving to x = 150 gives width 155.
			if (cursorType == 3 || cursorType == 6 || cursorType == 9)
			{
				int width = x + mousePoint.X;
				if (width < MinimumSize.Width) newSize.Width = MinimumSize.Width;
				else newSize.Width = width;
			}
			if (cursorType == 1 || cursorType == 2 || cursorType == 3)
			{
				int height = y + mousePoint.Y;
				if (height < MinimumSize.Height) newSize.Height = MinimumSize.Height;
				else newSize.Height = height;
			}

			Location = newLocation;
			Size = newSize;
			Invalidate();
		}

		#endregion

		#region フォーム部品イベント

		private void PopupForm_MouseMove(object sender, MouseEventArgs e)
		{
			// Zone codes follow the numeric keypad (7 8 9 top, 4 6 sides, 1 2 3 bottom, 0 none).
			// Zones are only reclassified when not dragging, so a drag keeps the zone found at the
			// press.
			if (cursorDrag && (e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				DoResize(e.X, e.Y);
			}
			else
			{
				if (e.X <= CURSOR_CHANGE_RANGE && e.Y <= CURSOR_CHANGE_RANGE)
				{
					cursorType = 7;
					Cursor = Cursors.SizeNWSE;
				}
				else if (e.X >= Size.Width - 3 && e.Y <= CURSOR_CHANGE_RANGE)
				{
					cursorType = 9;
					Cursor = Cursors.SizeNESW;
				}
				else if (e.X <= CURSOR_CHANGE_RANGE && e.Y >= Size.Height - CURSOR_CHANGE_RANGE)
				{
					cursorType = 1;
					Cursor = Cursors.SizeNESW;
				}
				else if (e.X >= Size.Width - holdBitmap.Width && e.Y >= Size.Height - holdBitmap.Height)
				{
					// Corners are tested before edges, and this bottom-right zone spans the grip
					// image's size.
					cursorType = 3;
					Cursor = Cursors.SizeNWSE;
				}
				else if (e.Y <= CURSOR_CHANGE_RANGE)
				{
					cursorType = 8;
					Cursor = Cursors.SizeNS;
				}
				else if (e.Y >= Size.Height - CURSOR_CHANGE_RANGE)
				{
					cursorType = 2;
					Cursor = Cursors.SizeNS;
				}
				else if (e.X <= CURSOR_CHANGE_RANGE)
				{
					cursorType = 4;
					Cursor = Cursors.SizeWE;
				}
				else if (e.X >= Size.Width - CURSOR_CHANGE_RANGE)
				{
					cursorType = 6;
					Cursor = Cursors.SizeWE;
				}
				else
				{
					cursorType = 0;
					Cursor = Cursors.Default;
				}
			}
		}

		private void PopupForm_MouseUp(object sender, MouseEventArgs e)
		{
			cursorDrag = false;
		}

		private void PopupForm_MouseDown(object sender, MouseEventArgs e)
		{
			// Records the distances from the pointer to the right and bottom edges.
			if (cursorType != 0)
			{
				cursorDrag = true;
				mousePoint.X = Size.Width - e.X;
				mousePoint.Y = Size.Height - e.Y;
			}
		}

		/// <summary>
		/// メッセージを受け取った時の処理
		/// </summary>
		/// <param name="m">受け取ったメッセージ</param>
		protected override void WndProc(ref Message m)
		{
			// キー押下の通知を受け取ったら閉じる
			switch (m.Msg)
			{
				case Program.WM_APP_KHOOK:
					// WParam carries the key message forwarded by the hook; other messages pass
					// through unchanged.
					int keyMessage = m.WParam.ToInt32();
					if (keyMessage == (int)Win32.WMessages.WM_KEYDOWN || keyMessage == (int)Win32.WMessages.WM_SYSKEYDOWN)
					{
						DoVisibleChange(false);
					}
					break;
			}
			base.WndProc(ref m);
		}

		/// <summary>
		/// Form上で描画を行うときの処理を行う
		/// </summary>
		/// <param name="e">PaintEventArgs</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Draws the wrapped text, then a 1-pixel ForeColor frame, then the grip 17 pixels in
			// from the bottom-right corner.
			base.OnPaint(e);

			// フォーム上に文字列を描画する
			e.Graphics.DrawString(Text, Font, Brushes.Black, drawRectangle);
			// ポップアップ系の窓枠を描画する
			using (Pen framePen = new Pen(ForeColor, 1))
				e.Graphics.DrawRectangle(framePen, 0, 0, this.ClientSize.Width - 1, this.ClientSize.Height - 1);
			// 際のサイズ合わせ画像を描画する
			e.Graphics.DrawImage(holdBitmap, new Point(Size.Width - 17, Size.Height - 17));
		}

		/// <summary>
		/// サイズ変更時の処理を行う
		/// </summary>
		/// <param name="sender">作成元</param>
		/// <param name="e">EventArgs</param>
		private void PopupForm_SizeChanged(object sender, System.EventArgs e)
		{
			// On a 99 x 24 form with a 16 x 17 image, this gives 49 - 8 = 41 and 12 - 8 = 4.
			Point point = new Point(this.Size.Width / 2, this.Size.Height / 2);
			point.X -= (this.pictureBox_loading.Size.Width >> 1);
			point.Y -= (this.pictureBox_loading.Size.Height >> 1);
			this.pictureBox_loading.Location = point;

			this.drawRectangle = new Rectangle(2 , 2, this.Width - 10, this.Height - 10);
		}

		#endregion

	}
}
