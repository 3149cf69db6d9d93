/*
 * Supplies a text macro that lowercases the input text through the Visual Basic StrConv function.
 * The args are ignored, and the other members return fixed identity and help strings.
 */
using Passer;
using Microsoft.VisualBasic;
using System;
namespace Cyvino.Passer.Macro.Text
{
    public class ToLowerMacro : IMacro
    {
        #region IMacro メンバ

        #region IMacro メンバ
        public string Id()
        {
            return "Cyvino.Passer.Macro.Text.ToLower";
        }

        public bool Init()
        {
            return true;
        }

        public string Name()
        {
            return "ToLower";
        }

        public string Summary()
        {
            return "アルファベットの大文字を小文字に変換します";
        }

        public string Description()
        {
            return new System.Text.StringBuilder("引数：なし").Append(Environment.NewLine)
                                                              .Append(Environment.NewLine)
                                                              .Append("ＡＢＣABC　⇒　ａｂｃabc")
                                                              .ToString();
        }

        public string Execute(string str, string[] args)
        {
            // VbStrConv.Lowercase also lowers full-width letters and leaves character width
            // unchanged. So ＡＢＣABC becomes ａｂｃabc, as the Description shows.
            return Strings.StrConv(str, VbStrConv.Lowercase);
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
