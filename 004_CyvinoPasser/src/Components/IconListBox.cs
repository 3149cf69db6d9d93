using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cyvino.Components
{
	// PLACEHOLDER (to be written)
	public enum IconListBoxType { Listitem, Icon }
	public enum ViewMode { Normal }
	public class IconListBoxItem
	{
		public string Name;
		public string Text;
		public string Regex;
		public Image IconImage;
		public string ToolTipText;
		public object Data;
		public IconListBoxType Type;
		public override string ToString() { return Text; }
	}
	public class IconListBox : ListBox
	{
		public const int NONE = 0;
		public const int IDLE = 1;
		public const int BEGIN = 2;
		public const int DOUBLE_TAP = 3;
		public static Point MousePoint;
		public int Status { get; set; }
		public Image PreSelectedBackgroundImage { get; set; }
		public Image SelectedBackgroundImage { get; set; }
		public bool SearchItemMode { get; set; }
		public ViewMode ViewMode { get; set; }
		public int ShowItemCount { get { return ClientSize.Height / ItemHeight; } }
		public int DividePoint { get { return 0; } }
		public object Data { get { return SelectedItem == null ? null : ((IconListBoxItem)SelectedItem).Data; } }
		public void SearchItem(char c) { }
		public void BeginDragDrop(MouseEventArgs e) { DoDragDrop(SelectedIndex, DragDropEffects.Move); }
	}
}
