/*
 * Looks up the reading of a piece of text through an `ImeLanguage` instance and hands the result,
 * or a fixed length-limit message, to whoever subscribed to the macro's completion event.
 */
using System;

using Cyvino.Components.IME;

namespace Cyvino.Passer.Macro.Text
{
    public class PopupYomiganaMacro : IMacro
    {
        #region Event

        /// <summary>
        /// Backing delegate for the explicitly implemented `IMacro.OnMacroCompleted`, raised only
        /// at the end of `ExecuteAsync`.
        /// </summary>
        event MacroEventHandler macroCompletedEvent;
        event MacroEventHandler IMacro.OnMacroCompleted
        {
            add { macroCompletedEvent += value; }
            remove { macroCompletedEvent -= value; }
        }

        #endregion

        #region Plugin

        public string Id()
        {
            return "Cyvino.Passer.Macro.Popup.Yomigana";
        }

        public MacroType Type()
        {
            return MacroType.Misc;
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
            return "引数：なし" + Environment.NewLine +
                Environment.NewLine +
                "クリップボード、または選択されたテキストの" + Environment.NewLine +
                "漢字の読みをポップアップで表示します";
        }

        public bool Test()
        {
            return true;
        }
        #endregion

        /// <summary>
        /// One converter per macro object, reused by every `ExecuteAsync` call.
        /// </summary>
        private Cyvino.Components.IME.ImeLanguage ime = new Cyvino.Components.IME.ImeLanguage();
        /// <summary>
        /// Runs synchronously and ignores `args`. Null or empty `str` still raises the event, with
        /// an empty message.
        /// </summary>
        public void ExecuteAsync(string str, string[] args)
        {
            string msg = "";
            if (!string.IsNullOrEmpty(str))
            {
                // A 101-character string gets the limit message, while a 100-character one is
                // still converted.
                if (str.Length > 100)
                {
                    msg = "100文字以内で選択してください";
                }
                else
                    msg = ime.GetYomi(str);
            }
            // Skipping the call when there are no subscribers avoids invoking a null delegate.
            if (macroCompletedEvent != null)
                macroCompletedEvent(msg);
        }
    }
}
