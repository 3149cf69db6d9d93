/*
 * Supplies a text macro that uppercases the input text through the Visual Basic StrConv function.
 * The args are ignored, and the other members return fixed identity and help strings.
 */
using System.Text;
using System;
using Microsoft.VisualBasic;
using Passer;
/// <summary>
/// Macro.Text名前空間:テキスト処理を行うマクロを格納する名前空間です。
/// </summary>
namespace Cyvino.Passer.Macro.Text
{
    public class ToUpperMacro : IMacro
    {
        #region IMacro メンバ

        #region IMacro メンバ
        public string Id()
        {
            return "Cyvino.Passer.Macro.Text.ToUpper";
        }

        public bool Init()
        {
            return true;
        }

        public string Name()
        {
            return "ToUpper";
        }

        public string Summary()
        {
            return "アルファベットの小文字を大文字に変換します";
        }

        public string Description()
        {
            return new StringBuilder("引数：なし").Append(Environment.NewLine)
                                                  .Append(Environment.NewLine)
                                                  .Append("abcａｂｃ　⇒　 ABCＡＢＣ")
                                                  .ToString();
        }

        public string Execute(string str, string[] args)
        {
            // VbStrConv.Uppercase also raises full-width letters and keeps each character's width.
            // So abcａｂｃ becomes ABCＡＢＣ, matching the Description.
            return Strings.StrConv(str, VbStrConv.Uppercase);
        }

        public void ExecuteAsync(string str, string[] args)
        {
        }

        private event MacroEventHandler macroCompletedEvent;

        event MacroEventHandler IMacro.OnMacroCompleted
        {
            add { macroCompletedEvent += value; }
            remove { macroCompletedEvent -= value; }
        }

        #endregion

        #endregion
    }
}
