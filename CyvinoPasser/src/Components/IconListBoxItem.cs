using System.Drawing;

namespace Cyvino.Components
{
	/// <summary>
	/// IconListBox の項目の種類
	/// </summary>
	public enum IconListBoxType
	{
		/// <summary>一覧の項目 (コマンド、文章等)</summary>
		Listitem,
		/// <summary>アイコン画像を持つ項目 (検索エンジン。画像の大きさは決まっていない)</summary>
		Icon
	}

	/// <summary>
	/// IconListBox の項目
	/// </summary>
	public class IconListBoxItem
	{
		/// <summary>
		/// 名前 (キー)
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// 表示する文字列
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// インクリメンタル検索に使うローマ字 (null の場合は Text で検索する)
		/// </summary>
		public string Romaji { get; set; }

		/// <summary>
		/// アイコン (16x16 で描画する)
		/// </summary>
		public Image IconImage { get; set; }

		/// <summary>
		/// ツールチップの文字列 (null の場合は表示しない)
		/// </summary>
		public string ToolTipText { get; set; }

		/// <summary>
		/// 項目に付けるデータ
		/// </summary>
		public object Data { get; set; }

		/// <summary>
		/// 項目の種類
		/// </summary>
		public IconListBoxType Type { get; set; }

		/// <summary>
		/// 表示する文字列 (ListBox.Text もこの値になる)
		/// </summary>
		public override string ToString()
		{
			return this.Text;
		}
	}
}
