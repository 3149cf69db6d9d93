/*
 * Produces the current local date and time as text and raises OnMacroCompleted synchronously with
 * it; the input text is ignored. With no arguments a fixed pattern is used. Otherwise the
 * arguments are joined with single spaces into a .NET format string. Any "ggyy" in it is first
 * replaced by the era and two-digit year from the Japanese calendar.
 */
using System;
using System.Text;
using Cyvino.Passer.Macro;

namespace Cyvino.Passer.Macro.Text
{
	/// <summary>
	/// 現在の日付/時刻を出力するマクロです。
	/// </summary>
	public class TextDateTimeMacro : IMacro
	{
		#region IMacro メンバ

		/// <summary>
		/// マクロIDを返します。
		/// </summary>
		/// <returns>マクロID</returns>
		public string Id()
		{
			return "Cyvino.Passer.Macro.Text.DateTime";
		}
		
		/// <summary>
		/// マクロタイプを返します。
		/// </summary>
		/// <returns>マクロタイプ</returns>
		public MacroType Type()
		{
			return MacroType.OutText;
		}

		/// <summary>
		/// マクロの初期化を行います。
		/// </summary>
		public bool Init()
		{
			return true;
		}

		/// <summary>
		/// マクロ名を返します。
		/// </summary>
		public string Name()
		{
			return "TextDateTime";
		}

		/// <summary>
		///  概要を返します。
		/// </summary>
		public string Summary()
		{
			return "現在の日付/時刻を出力します";
		}
		
		/// <summary>
		/// 説明を返します。
		/// </summary>
		public string Description()
		{
			return new StringBuilder()
				.Append("引数：0～1個").Append(System.Environment.NewLine)
				.Append("").Append(System.Environment.NewLine)
				.Append("引数なし　　　　⇒　2010/01/01 01:23:45").Append(System.Environment.NewLine)
				.Append("yyyy年M月d日　　⇒　2010年1月1日").Append(System.Environment.NewLine)
				.Append("MM月dd日　　　　⇒　01月01日").Append(System.Environment.NewLine)
				.Append("HH時mm分ss秒　　⇒　01時23分45秒").Append(System.Environment.NewLine)
				.Append("ggyy年MM月dd日　⇒　平成22年01月01日").Append(System.Environment.NewLine)
				.Append("ggyy年⇔yyyy年　⇒　平成22年⇔2010年").Append(System.Environment.NewLine)
				.ToString();
		}

		/// <summary>
		/// テストマクロを返します。
		/// </summary>
		public bool Test()
		{
			return true;
		}

		public event MacroEventHandler OnMacroCompleted;

		/// <summary>
		/// マクロを実行します。
		/// </summary>
		/// <param name="str">対象文字列</param>
		/// <param name="args">引数配列</param>
		public void ExecuteAsync(string str, params string[] args)
		{
			//和暦
			System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("ja-JP", true);
			// The Japanese calendar is set only on this culture, so it affects just the ggyy
			// replacement; the final ToString uses the current culture.
			ci.DateTimeFormat.Calendar = new System.Globalization.JapaneseCalendar();
			
			//現在日時
			DateTime dt = DateTime.Now;
			
			if (args == null || args.Length == 0) {
				if (OnMacroCompleted != null) {
					OnMacroCompleted(dt.ToString("yyyy/MM/dd HH:mm:ss"));
				}
				return;
			}
			
			//引数を結合する
			string format = "";
			foreach (string arg in args) {
				// Example: {"HH時", "mm分"} builds "HH時 mm分 ", and the Substring below drops the
				// trailing space to give "HH時 mm分".
				format += arg + " ";
			}
			//空白文字を削る
			format = format.Substring(0, format.Length - 1);

			//年号
			string wnengo = dt.ToString("ggyy", ci);      //和暦（年号）
			// The replacement is done before formatting because the final ToString does not use
			// the Japanese calendar; the era text is put into the format string literally.
			format = format.Replace("ggyy", wnengo);

			if (OnMacroCompleted != null) {
				OnMacroCompleted(dt.ToString(format));
			}
			
		}
		#endregion
	}
}
