using System;

namespace Cyvino.Passer.Macro.Text
{
	/// <summary>
	/// 行頭のスペースをタブに変換する
	/// </summary>
	public class TextToTabMacro : IMacro
	{
		/// <summary>
		/// マクロ完了のイベント
		/// </summary>
		event MacroEventHandler macroCompletedEvent;
		event MacroEventHandler IMacro.OnMacroCompleted
		{
			add { macroCompletedEvent += value; }
			remove { macroCompletedEvent -= value; }
		}

		/// <summary>
		/// 識別子
		/// </summary>
		/// <returns>識別子</returns>
		public string Id()
		{
			return "Cyvino.Passer.Macro.Text.ToTab";
		}

		/// <summary>
		/// タイプ
		/// </summary>
		/// <returns>タイプ</returns>
		public MacroType Type()
		{
			return MacroType.CutOutText;
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		/// <returns>常にtrue</returns>
		public bool Init()
		{
			return true;
		}

		/// <summary>
		/// 名称
		/// </summary>
		/// <returns>名称</returns>
		public string Name()
		{
			return "TextToTab";
		}

		/// <summary>
		/// 概要
		/// </summary>
		/// <returns>概要</returns>
		public string Summary()
		{
			return "スペースをタブに変換します";
		}

		/// <summary>
		/// 説明
		/// </summary>
		/// <returns>説明</returns>
		public string Description()
		{
			return "引数：0～1個(タブ⇔スペースの文字数、デフォルトは4)" + Environment.NewLine + Environment.NewLine +
				"クリップボード、または選択されたテキストの" + Environment.NewLine +
				"スペースをタブに変換します";
		}

		/// <summary>
		/// テスト結果
		/// </summary>
		/// <returns>テスト結果</returns>
		public bool Test()
		{
			return true;
		}

		/// <summary>
		/// 実行
		/// </summary>
		public void ExecuteAsync(string str, string[] args)
		{
			int tabWidth = 4;
			int pendingSpaces;
			System.Text.StringBuilder oBuild = new System.Text.StringBuilder();

			if(args != null &&
				args.Length > 0 &&
				!int.TryParse(args[0], out tabWidth)) {
				
				tabWidth = 4;
			}

			foreach(string oLine in str.Replace("\r", "").Split('\n'))
			{
				int oStrLen = oLine.Length;
				pendingSpaces = 0;
				for(int i = 0; i < oStrLen; i++) {
					switch(oLine[i]) {
						case ' ':
							pendingSpaces ++;
							if(pendingSpaces == tabWidth) {
								oBuild.Append("\t");
								pendingSpaces = 0;
							}
							break;

						default:
							while(pendingSpaces > 0) {
								oBuild.Append(' ');
								pendingSpaces --;
							}
							oBuild.Append(oLine.Substring(i));
							i = oStrLen;
							break;
					}
				}

				// A line made only of spaces keeps the spaces left under tabWidth.
				oBuild.Append(' ', pendingSpaces);
				oBuild.Append(Environment.NewLine);
			}

			string oRet = oBuild.Remove(oBuild.Length - Environment.NewLine.Length, Environment.NewLine.Length).ToString();
			if(macroCompletedEvent != null) {
				macroCompletedEvent(oRet);
			}
		}
	}
}
