/*
 * Supplies a text macro that converts full-width characters in the input to half-width ones
 * through the Visual Basic StrConv function. The args are ignored, and the remaining members
 * return fixed identity and help strings.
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
    public class ToHankakuMacro : IMacro
    {
        #region IMacro メンバ

        #region IMacro メンバ
        public string Id()
        {
            return "Cyvino.Passer.Macro.Text.ToHankaku";
        }

        public bool Init()
        {
            return true;
        }

        public string Name()
        {
            return "ToHankaku";
        }

        public string Summary()
        {
            return "全角文字を半角に変換します";
        }

        public string Description()
        {
            return new StringBuilder("引数：なし").Append(Environment.NewLine)
                                                  .Append(Environment.NewLine)
                                                  .Append("アイウＡＢＣａｂｃ＃＄％　⇒　ｱｲｳABCabc#$%")
                                                  .ToString();
        }

        public string Execute(string str, string[] args)
        {
            // VbStrConv.Narrow converts full-width letters, digits, symbols and katakana to their
            // half-width forms. For example, アＡ＃ becomes ｱA#, in line with the Description
            // example.
            return Strings.StrConv(str, VbStrConv.Narrow);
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
