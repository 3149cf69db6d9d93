/*
 * Lowercases the target text with the Visual Basic StrConv lowercase conversion and passes the
 * result synchronously through OnMacroCompleted. A null or empty input yields an empty string
 * rather than null.
 */
using System;
using System.Windows.Forms;
using System.Text;
using Cyvino.Passer.Macro;


namespace Cyvino.Passer.Macro.Text
{
	/// <summary>
	/// 大文字を小文字に変換するマクロです。
	/// </summary>
	public class TextToLowerMacro : IMacro
	{
		#region IMacro メンバ

		/// <summary>
		/// マクロIDを返します。
		/// </summary>
		/// <returns>マクロID</returns>
		public string Id()
		{
			return "Cyvino.Passer.Macro.Text.ToLower";
		}
		
		/// <summary>
		/// マクロタイプを返します。
		/// </summary>
		/// <returns>マクロタイプ</returns>
		public MacroType Type()
		{
			return MacroType.CutOutText;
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
			return "TextToLower";
		}

		/// <summary>
		///  概要を返します。
		/// </summary>
		public string Summary()
		{
			return "アルファベットの大文字を小文字に変換します";
		}
		
		/// <summary>
		/// 説明を返します。
		/// </summary>
		public string Description()
		{
			return new StringBuilder()
				.Append("引数：なし").Append(System.Environment.NewLine)
				.Append("").Append(System.Environment.NewLine)
				.Append("クリップボード、または選択されたテキストの").Append(System.Environment.NewLine)
				.Append("大文字を小文字に変換します").Append(System.Environment.NewLine)
				.Append("").Append(System.Environment.NewLine)
				.Append("ＡＢＣABC　⇒　ａｂｃabc")
				.ToString();
		}

		/// <summary>
		/// テストマクロを返します。
		/// </summary>
		public bool Test()
		{
			return true;
		}

		#endregion

		public event MacroEventHandler OnMacroCompleted;
		
		/// <summary>
		/// マクロを実行します。
		/// </summary>
		/// <param name="str">対象文字列</param>
		/// <param name="args">引数配列</param>
		public void ExecuteAsync(string str, params string[] args)
		{
			string ret = "";
			
			// The guard leaves ret as "" for null or empty input so that listeners get a string;
			// for example, "ABC" becomes "abc".
			if (!string.IsNullOrEmpty(str)) {
				//大文字を小文字に
				ret = Microsoft.VisualBasic.Strings.StrConv(str, Microsoft.VisualBasic.VbStrConv.Lowercase, 0);
			}
			
			// The event is raised even for empty input, so each call notifies listeners once; with
			// no subscriber the result is discarded.
			if (OnMacroCompleted != null) {
				OnMacroCompleted(ret);
			}
		}
	}
}
