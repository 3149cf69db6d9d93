using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Cyvino.Utils
{
	/// <summary>
	/// 汎用処理
	/// </summary>
	public static class Util
	{
		/// <summary>
		/// ウィンドウの表示位置
		/// </summary>
		public enum Locate
		{
			/// <summary>基準の左端に合わせる</summary>
			None,
			/// <summary>基準の中央に合わせる</summary>
			Center
		}

		// 省略記号
		private const string ELLIPSIS = "...";

		#region 文字列
		/// <summary>
		/// 改行とタブを空白にした 1 行の文字列を、指定文字数で切る
		/// </summary>
		/// <param name="text">文字列</param>
		/// <param name="length">最大文字数 (超えた場合は "..." を付ける)</param>
		/// <returns>1 行の文字列</returns>
		public static string TrimCutText(string text, int length)
		{
			string s = text.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ').Replace('\t', ' ').Trim();
			if (s.Length > length)
			{
				s = s.Substring(0, length) + ELLIPSIS;
			}
			return s;
		}

		/// <summary>
		/// 1 行の桁数 (全角は 2 桁) で折り返し、指定行数で切る
		/// </summary>
		/// <param name="text">文字列</param>
		/// <param name="width">1 行の桁数</param>
		/// <param name="lines">最大行数 (超えた場合は "..." で終わる)</param>
		/// <returns>折り返した文字列</returns>
		public static string CutText(string text, int width, int lines)
		{
			string s = text.Replace("\r\n", "\n").Replace('\r', '\n').TrimEnd('\n');
			StringBuilder sb = new StringBuilder();
			int line = 1;
			int column = 0;
			foreach (char c in s)
			{
				int w = IsHalfWidth(c) ? 1 : 2;
				// 改行、または桁あふれで次の行へ
				if (c == '\n' || column + w > width)
				{
					if (line >= lines)
					{
						return sb.Append(ELLIPSIS).ToString();
					}
					sb.Append(Environment.NewLine);
					line++;
					column = 0;
					if (c == '\n')
					{
						continue;
					}
				}
				sb.Append(c);
				column += w;
			}
			return sb.ToString();
		}

		/// <summary>
		/// 半角文字 (1 桁) かどうか (ASCII と半角カナ)
		/// </summary>
		private static bool IsHalfWidth(char c)
		{
			return c <= '\u007E' || (c >= '\uFF61' && c <= '\uFF9F');
		}

		/// <summary>
		/// 区切り文字で分割する (引用符の中の区切り文字では分割しない)
		/// 引用符は取り除き、空の要素は返さない
		/// </summary>
		/// <param name="s">文字列</param>
		/// <param name="separator">区切り文字</param>
		/// <param name="quote">引用符</param>
		/// <returns>分割した文字列 (要素が無い場合は null)</returns>
		public static string[] Split(string s, char separator, char quote)
		{
			List<string> list = new List<string>();
			StringBuilder sb = new StringBuilder();
			bool quoted = false;
			foreach (char c in s)
			{
				if (c == quote)
				{
					quoted = !quoted;
				}
				else if (c == separator && !quoted)
				{
					if (sb.Length > 0)
					{
						list.Add(sb.ToString());
						sb.Length = 0;
					}
				}
				else
				{
					sb.Append(c);
				}
			}
			if (sb.Length > 0)
			{
				list.Add(sb.ToString());
			}
			return list.Count > 0 ? list.ToArray() : null;
		}
		#endregion

		#region ウィンドウ位置
		/// <summary>
		/// 基準の近くにウィンドウを置く位置を求める (画面の作業領域の中に収める)
		/// Center: 基準 (X = 左, Y = 上, Width = 右, Height = 下 の座標) の下の中央。下にはみ出す場合は基準の上
		/// None: 基準の矩形の右横に上端を揃える。右にはみ出す場合は基準の左横
		/// </summary>
		/// <param name="rect">基準</param>
		/// <param name="size">ウィンドウのサイズ</param>
		/// <param name="locate">置き方</param>
		/// <returns>ウィンドウの位置</returns>
		public static Point CalcWindowLocate(Rectangle rect, Size size, Locate locate)
		{
			Rectangle area = Screen.FromPoint(rect.Location).WorkingArea;
			int x = rect.Right;
			int y = rect.Top;
			if (locate == Locate.Center)
			{
				x = rect.Left + (rect.Width - rect.Left - size.Width) / 2;
				y = rect.Height;
				// 下にはみ出す場合は上に表示
				if (y + size.Height > area.Bottom)
				{
					y = rect.Top - size.Height;
				}
			}
			else if (x + size.Width > area.Right)
			{
				// 右にはみ出す場合は左に表示
				x = rect.Left - size.Width;
			}
			x = Math.Max(area.Left, Math.Min(x, area.Right - size.Width));
			y = Math.Max(area.Top, Math.Min(y, area.Bottom - size.Height));
			return new Point(x, y);
		}
		#endregion
	}
}
