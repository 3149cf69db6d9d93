/*
 * A macro that takes the passed text, looks up its reading through ImeLanguage.GetYomi, and
 * reports the result as a single string through the completion event. It declares itself as an
 * InOutPopup macro.
 */
using System;
using System.Text;
using Cyvino.Components.IME;

namespace Cyvino.Passer.Macro.Text
{
    public class PopupYomiganaMacro : IMacro
    {
        private ImeLanguage ime = new ImeLanguage();
        // イベント
        private event MacroEventHandler macroCompletedEvent;
        /// <summary>
        /// The event is implemented explicitly, so handlers can only be attached through an IMacro
        /// reference.
        /// </summary>
        event MacroEventHandler IMacro.OnMacroCompleted
        {
            add { this.macroCompletedEvent += value; }
            remove { this.macroCompletedEvent -= value; }
        }

        public string Id()
        {
            return "Cyvino.Passer.Macro.Popup.Yomigana";
        }
        public MacroType Type()
        {
            return MacroType.InOutPopup;
        }
        public bool Init()
        {
            return true;
        }
        public string Name()
        {
            return "PopupYomigana";
        }
        public string Summary()
        {
            return "漢字の読みをポップアップ表示します";
        }
        public string Description()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("引数：なし")
                .Append(Environment.NewLine)
                .Append(Environment.NewLine)
                .Append("クリップボード、または選択されたテキストの")
                .Append(Environment.NewLine)
                .Append("漢字の読みをポップアップで表示します");
            return sb.ToString();
        }
        public bool Test()
        {
            return true;
        }
        public void ExecuteAsync(string str, string[] args)
        {
            // Null or empty input skips the IME and reports an empty string.
            string yomi = "";
            if (!string.IsNullOrEmpty(str))
            {
                // Input longer than 100 characters is not sent to the IME; the event reports a
                // message in its place.
                if (str.Length > 100)
                {
                    yomi = "100文字以内で選択してください";
                }
                else
                {
                    yomi = ime.GetYomi(str);
                }
            }
            // The event is raised on the calling thread before the method returns.
            if (this.macroCompletedEvent != null) { this.macroCompletedEvent(yomi); }
        }
    }
}
