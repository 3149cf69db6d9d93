/*
 * Supplies a text macro that converts half-width characters in the input to full-width ones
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
    public class ToZenkakuMacro : IMacro
    {
        #region IMacro メンバ

        #region IMacro メンバ
        public string Id()
        {
            return "Cyvino.Passer.Macro.Text.ToZenkaku";
        }

        public bool Init()
        {
            return true;
        }

        public string Name()
        {
            return "ToZenkaku";
        }

        public string Summary()
        {
            return "半角文字を全角に変換します";
        }

        public string Description()
        {
            return new StringBuilder("引数：なし").Append(Environment.NewLine)
                                                  .Append(Environment.NewLine)
                                                  .Append("ｱｲｳABCabc#$%　⇒　アイウＡＢＣａｂｃ＃＄％")
                                                  .ToString();
        }

        public string Execute(string str, string[] args)
        {
            // VbStrConv.Wide is the reverse of the Narrow conversion that ToHankakuMacro uses. For
            // example, ｱA# becomes アＡ＃.
            return Strings.StrConv(str, VbStrConv.Wide);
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
