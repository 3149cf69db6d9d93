/*
 * Owner-drawn ListBox with fixed 18-pixel rows showing an icon and text, using background images
 * for the selected and hovered rows. BeginDragDrop drags the selected row's index with a picture
 * of the row; while dragging, OnDragOver stores the nearest row boundary, which DividePoint
 * exposes to drop handlers until base OnDragDrop returns. With SearchItemMode on, typed characters
 * accumulate into a prefix matched against each item's romaji or text. Items that are not
 * IconListBoxItem draw text only, never match searches, and give null Data.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Cyvino.Utils;

namespace Cyvino.Components
{
	/// <summary>
	/// IconListBox の表示形式
	/// </summary>
	public enum ViewMode
	{
		/// <summary>アイコンと文字列の 1 行表示</summary>
		Normal
	}

	/// <summary>
	/// アイコン付きリストボックス
	/// 項目のアイコンと文字列を描画し、選択中の項目とマウスが乗っている項目に背景画像を敷く
	/// ローマ字のインクリメンタル検索と、ドラッグ＆ドロップによる並べ替えの補助を行う
	/// </summary>
	public class IconListBox : ListBox
	{
		#region 定数
		/// <summary>マウス状態: なし (ドロップ後)</summary>
		public const int NONE = 0;
		/// <summary>マウス状態: 待機 (マウスがリストに入った)</summary>
		public const int IDLE = 1;
		/// <summary>マウス状態: ボタン押下 (ドラッグ開始待ち)</summary>
		public const int BEGIN = 2;
		/// <summary>マウス状態: ダブルクリックの 2 回目の押下</summary>
		public const int DOUBLE_TAP = 3;

		// アイコンの大きさ
		private const int ICON_SIZE = 16;
		// インクリメンタル検索の入力をリセットする間隔 (ミリ秒)
		private const int SEARCH_RESET_TIME = 1000;
		// ドラッグ画像の最大幅 (ImageList の上限)
		private const int DRAG_IMAGE_MAX_WIDTH = 256;
		#endregion

		#region フィールド
		/// <summary>
		/// マウスボタンを押した位置 (ドラッグ開始の判定用)
		/// </summary>
		public static Point MousePoint;

		// マウスが乗っている項目 (-1 = なし)
		private int preSelectedIndex = -1;
		// ドラッグ中の挿入位置 (TopIndex からの行境界、-1 = ドラッグ中でない)
		private int dragDividePoint = -1;
		// インクリメンタル検索で入力された文字列と最後の入力時刻
		private string searchText = "";
		/// <summary>
		/// Compared with Environment.TickCount; keys more than SEARCH_RESET_TIME ms apart start a
		/// new search string.
		/// </summary>
		private int searchTime = 0;
		#endregion

		#region プロパティ
		/// <summary>
		/// マウス状態 (NONE、IDLE、BEGIN、DOUBLE_TAP。利用側が設定する)
		/// </summary>
		public int Status { get; set; }

		/// <summary>
		/// マウスが乗っている項目の背景画像
		/// </summary>
		public Image PreSelectedBackgroundImage { get; set; }

		/// <summary>
		/// 選択中の項目の背景画像
		/// </summary>
		public Image SelectedBackgroundImage { get; set; }

		/// <summary>
		/// キー入力でインクリメンタル検索を行うかどうか
		/// </summary>
		public bool SearchItemMode { get; set; }

		/// <summary>
		/// 表示形式
		/// </summary>
		public ViewMode ViewMode { get; set; }

		/// <summary>
		/// 全体が見えている行数
		/// </summary>
		public int ShowItemCount
		{
			// Integer division counts only whole rows, e.g. height 100 with 18-pixel rows gives 5.
			get { return this.ClientSize.Height / this.ItemHeight; }
		}

		/// <summary>
		/// ドラッグ中のマウスに最も近い行境界 (TopIndex からの行数。ドロップ先 = TopIndex + DividePoint)
		/// </summary>
		public int DividePoint
		{
			get
			{
				if (this.dragDividePoint >= 0)
				{
					return this.dragDividePoint;
				}
				// Outside a drag the boundary is worked out from the current mouse position.
				return this.CalcDividePoint(this.PointToClient(Control.MousePosition));
			}
		}

		/// <summary>
		/// 選択中の項目のデータ (選択が無い場合は null)
		/// </summary>
		public object Data
		{
			get
			{
				IconListBoxItem item = this.SelectedItem as IconListBoxItem;
				return (item == null) ? null : item.Data;
			}
		}
		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public IconListBox()
		{
			this.DrawMode = DrawMode.OwnerDrawFixed;
			// 16-pixel icon plus 1 pixel above and below.
			this.ItemHeight = ICON_SIZE + 2;
		}

		#region 描画
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if (e.Index < 0 || e.Index >= this.Items.Count)
			{
				// An owner-drawn list can ask for index -1 (e.g. when empty), which only gets its
				// background.
				e.DrawBackground();
				return;
			}
			this.DrawRow(e.Graphics, e.Bounds, e.Index, (e.State & DrawItemState.Selected) != 0);
			// The base call raises DrawItem after the row is painted, so handlers draw on top.
			base.OnDrawItem(e);
		}

		/// <summary>
		/// 1 行を描画する (背景画像、アイコン、文字列)
		/// </summary>
		private void DrawRow(Graphics g, Rectangle r, int index, bool selected)
		{
			Color foreColor = this.ForeColor;
			using (SolidBrush brush = new SolidBrush(this.BackColor))
			{
				g.FillRectangle(brush, r);
			}
			// The selected image wins over the hover image; a selected row with no image falls
			// back to system highlight colors.
			Image background = selected ? this.SelectedBackgroundImage
				: (index == this.preSelectedIndex) ? this.PreSelectedBackgroundImage : null;
			if (background != null)
			{
				// 引き伸ばしても端がぼやけないように端の画素を繰り返す
				using (ImageAttributes attributes = new ImageAttributes())
				{
					attributes.SetWrapMode(WrapMode.TileFlipXY);
					// The whole image is stretched over the row bounds.
					g.DrawImage(background, r, 0, 0, background.Width, background.Height, GraphicsUnit.Pixel, attributes);
				}
			}
			else if (selected)
			{
				g.FillRectangle(SystemBrushes.Highlight, r);
				foreColor = SystemColors.HighlightText;
			}

			IconListBoxItem item = this.Items[index] as IconListBoxItem;
			if (item != null && item.IconImage != null)
			{
				// Centered vertically: (18 - 16) / 2 puts the icon 1 pixel below the row top.
				Rectangle iconRect = new Rectangle(r.Left + 2, r.Top + (r.Height - ICON_SIZE) / 2, ICON_SIZE, ICON_SIZE);
				g.DrawImage(item.IconImage, iconRect);
			}
			// Text always starts 21 pixels in, so it stays aligned whether or not a row has an
			// icon.
			Rectangle textRect = Rectangle.FromLTRB(r.Left + ICON_SIZE + 5, r.Top, r.Right, r.Bottom);
			TextRenderer.DrawText(g, this.GetItemText(this.Items[index]), this.Font, textRect, foreColor,
				TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
		}

		/// <summary>
		/// 行を再描画する
		/// </summary>
		private void InvalidateItem(int index)
		{
			// The hovered index may be -1 or stale after items are removed; GetItemRectangle would
			// throw for it.
			if (index >= 0 && index < this.Items.Count)
			{
				this.Invalidate(this.GetItemRectangle(index));
			}
		}
		#endregion

		#region マウス
		/// <summary>
		/// マウスが乗っている項目を記憶し、背景を描き直す
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			int index = this.IndexFromPoint(e.Location);
			if (index == ListBox.NoMatches)
			{
				index = -1;
			}
			// Both the old and the new hovered rows are invalidated, so one loses and the other
			// gains its background.
			if (index != this.preSelectedIndex)
			{
				this.InvalidateItem(this.preSelectedIndex);
				this.preSelectedIndex = index;
				this.InvalidateItem(index);
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			this.InvalidateItem(this.preSelectedIndex);
			this.preSelectedIndex = -1;
			base.OnMouseLeave(e);
		}
		#endregion

		#region ドラッグ＆ドロップ
		/// <summary>
		/// 選択中の項目のドラッグを開始する (データは項目のインデックス (int))
		/// 左ボタンが押されていない場合は開始しない
		/// </summary>
		/// <param name="e">マウス移動のイベント</param>
		public void BeginDragDrop(MouseEventArgs e)
		{
			int index = this.SelectedIndex;
			if (index < 0 || e.Button != MouseButtons.Left)
			{
				return;
			}
			Rectangle r = this.GetItemRectangle(index);
			// Capped at 256 pixels for the drag image.
			r.Width = Math.Min(r.Width, DRAG_IMAGE_MAX_WIDTH);
			using (Bitmap bitmap = new Bitmap(r.Width, r.Height))
			using (ImageList imageList = new ImageList())
			{
				// ドラッグ画像は選択中の行の絵
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					this.DrawRow(g, new Rectangle(0, 0, r.Width, r.Height), index, true);
				}
				imageList.ColorDepth = ColorDepth.Depth32Bit;
				imageList.ImageSize = bitmap.Size;
				imageList.Images.Add(bitmap);
				// The hotspot is the cursor's offset inside the row, so the image keeps its grip
				// point.
				Win32.ImageList_BeginDrag(imageList.Handle, 0, e.X - r.Left, e.Y - r.Top);
				try
				{
					// DoDragDrop returns only after the drop or cancel, so the drag image and
					// bitmap stay alive until then.
					this.DoDragDrop(index, DragDropEffects.Move);
				}
				finally
				{
					Win32.ImageList_EndDrag();
					// Cleared on every exit, including a cancelled drag or an exception.
					this.EndDividePoint();
				}
			}
		}

		/// <summary>
		/// ドラッグ中は挿入位置を求める
		/// </summary>
		protected override void OnDragOver(DragEventArgs e)
		{
			// Drag coordinates are in screen space and are converted to client coordinates first.
			this.dragDividePoint = this.CalcDividePoint(this.PointToClient(new Point(e.X, e.Y)));
			base.OnDragOver(e);
		}

		protected override void OnDragLeave(EventArgs e)
		{
			this.EndDividePoint();
			base.OnDragLeave(e);
		}

		protected override void OnDragDrop(DragEventArgs e)
		{
			// 利用側のドロップ処理は DividePoint を読むので、処理の後で消す
			base.OnDragDrop(e);
			this.EndDividePoint();
		}

		/// <summary>
		/// 挿入位置を消す
		/// </summary>
		private void EndDividePoint()
		{
			this.dragDividePoint = -1;
		}

		/// <summary>
		/// 指定位置に最も近い行境界 (TopIndex からの行数、0 から最後の項目の下まで)
		/// </summary>
		private int CalcDividePoint(Point p)
		{
			// Rounds to the nearest boundary, e.g. with 18-pixel rows Y=8 gives 0 and Y=9 gives 1.
			int divide = (p.Y + this.ItemHeight / 2) / this.ItemHeight;
			if (p.Y < 0)
			{
				// Integer division truncates toward zero, so far-above points like Y=-30 would
				// give -1 without this.
				divide = 0;
			}
			// Capped at the boundary below the last item, e.g. 10 items with TopIndex 3 give at
			// most 7.
			return Math.Min(divide, this.Items.Count - this.TopIndex);
		}
		#endregion

		#region インクリメンタル検索
		/// <summary>
		/// SearchItemMode の場合、英数字キーでは標準の先頭文字検索 (Mono の ListBox がキーダウンで行う) をさせない
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// KeyCode cast to char is a letter for A-Z and a digit for the number row, so these
			// keys skip the base handler while searching.
			if (this.SearchItemMode && !e.Control && !e.Alt && char.IsLetterOrDigit((char)e.KeyCode))
			{
				return;
			}
			base.OnKeyDown(e);
		}

		/// <summary>
		/// SearchItemMode の場合、入力した文字で検索する
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// The base call runs first, so a KeyPress handler that sets Handled stops the search.
			base.OnKeyPress(e);
			// Control characters such as BackSpace and Enter don't join the search.
			if (this.SearchItemMode && !e.Handled && !char.IsControl(e.KeyChar))
			{
				this.SearchItem(e.KeyChar);
				e.Handled = true;
			}
		}

		/// <summary>
		/// インクリメンタル検索
		/// 入力した文字をそれまでの入力 (1 秒以上空くとリセット) に続け、ローマ字 (Romaji) または Text が
		/// それで始まる項目を選択中の項目から順に探して選択する。一致する項目が無い場合は選択を変えずに入力をリセットする
		/// </summary>
		/// <param name="c">入力した文字</param>
		public void SearchItem(char c)
		{
			int now = Environment.TickCount;
			if (now - this.searchTime > SEARCH_RESET_TIME)
			{
				this.searchText = "";
			}
			this.searchTime = now;
			this.searchText += char.ToLowerInvariant(c);

			int count = this.Items.Count;
			// 新しい検索は次の項目から、続けて入力した場合は選択中の項目から探す
			int start = Math.Max(this.SelectedIndex, 0);
			// A new single-character search begins after the selection, so pressing the same
			// letter again cycles; a longer string rechecks the current item so it stays selected
			// while still matching.
			if (this.searchText.Length == 1 && this.SelectedIndex >= 0)
			{
				start++;
			}
			for (int i = 0; i < count; i++)
			{
				// Wraps around, e.g. with 5 items and start 3 the order is 3, 4, 0, 1, 2.
				int index = (start + i) % count;
				if (this.IsMatch(this.Items[index] as IconListBoxItem, this.searchText))
				{
					this.SelectedIndex = index;
					return;
				}
			}
			// On no match the selection stays and the next key starts afresh.
			this.searchText = "";
		}

		/// <summary>
		/// 項目のローマ字または文字列が、入力で始まるかどうか
		/// </summary>
		private bool IsMatch(IconListBoxItem item, string text)
		{
			if (item == null)
			{
				return false;
			}
			// The search text is already lowercased, and the comparison ignores case anyway.
			return (item.Romaji != null && item.Romaji.StartsWith(text, StringComparison.OrdinalIgnoreCase))
				|| (item.Text != null && item.Text.StartsWith(text, StringComparison.OrdinalIgnoreCase));
		}
		#endregion
	}
}
