using System;
using System.Windows.Forms;

namespace Cyvino.Passer.Macro
{
	/// <summary>
	/// マクロを実行するためのインタフェース
	/// </summary>
	public interface IMacro
	{
		/// <summary>
		/// マクロ完了時処理。
		/// </summary>
		event MacroEventHandler OnMacroCompleted;

		/// <summary>
		/// マクロIDを返します。
		/// </summary>
		string Id();
		/// <summary>
		/// マクロの初期化を行います。
		/// </summary>
		bool Init();
		/// <summary>
		/// マクロタイプを返します。
		/// </summary>
		MacroType Type();
		/// <summary>
		/// マクロ名を返します。
		/// </summary>
		string Name();
		/// <summary>
		/// 概要を返します。
		/// </summary>
		string Summary();
		/// <summary>
		/// 説明を返します。
		/// </summary>
		string Description();
		/// <summary>
		/// テストマクロを返します。
		/// </summary>
		bool Test();
		/// <summary>
		/// マクロを実行します。
		/// </summary>
		/// <param name="str">対象文字列</param>
		/// <param name="args">引数配列</param>
		void ExecuteAsync(string str, params string[] args);
	}

	/// <summary>
	/// マクロの種類を表す列挙型
	/// </summary>
	public enum MacroType {
		/// <summary>テキストウィンドウ用</summary>
		InOutText,
		/// <summary>テキストウィンドウクリップボード切取用</summary>
		CutOutText,
		/// <summary>テキスト出力用</summary>
		OutText,
		/// <summary>ポップアップウィンドウ用</summary>
		InOutPopup,
		/// <summary>ポップアウト出力用</summary>
		OutPopup
	};

	/// <summary>マクロ完了時処理</summary>
	/// <param name="result">処理結果</param>
	public delegate void MacroEventHandler(string result);
}
