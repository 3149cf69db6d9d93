/*
 * Supplies a text macro that ignores its input text and returns the current local date and time,
 * formatted from the macro arguments. Execute does the work, and the other members return fixed
 * identity and help strings.
 */
using Passer;
using System.Text;
using System;
using System.Globalization;
/// <summary>
/// Macro.Text名前空間:テキストに対して処理を行うマクロを格納する名前空間です。
/// </summary>
namespace Cyvino.Passer.Macro.Text
{
    public class DateTimeMacro : IMacro
    {

        #region IMacro メンバ

        /// <summary>
        /// The identifier is the namespace path plus the macro name, so each macro class in this
        /// namespace returns a different value.
        /// </summary>
        public string Id()
        {
            return "Cyvino.Passer.Macro.Text.DateTime";
        }

        public bool Init()
        {
            return true;
        }

        public string Name()
        {
            return "DateTime";
        }

        public string Summary()
        {
            return "現在の日付/時刻を出力します";
        }

        public string Description()
        {
            return new StringBuilder("引数：0～1個").Append(System.Environment.NewLine)
                                                .Append(System.Environment.NewLine)
                                                .Append("引数なしの場合　　　　　　　 ⇒　2010/01/01 01:23:45").Append(System.Environment.NewLine)
                                                .Append("yyyy年M月d日 H時m分s秒　　　 ⇒　2010年1月1日 1時23分45秒").Append(System.Environment.NewLine)
                                                .Append("yyyy年MM月dd日 HH時mm分ss秒　⇒　2010年01月01日 01時23分45秒").Append(System.Environment.NewLine)
                                                .Append("ggyy年MM月dd日 HH時mm分ss秒　⇒　平成22年01月01日 01時23分45秒").Append(System.Environment.NewLine)
                                                .Append("ggyy年⇔yyyy年　　　　　　　 ⇒　平成22年⇔2010年").Append(System.Environment.NewLine)
                                                .ToString();
        }


        public string Execute(string str, string[] args)
        {
            var culture = new CultureInfo("ja-JP", true);
            // Only the ggyy substitution below uses this culture. With the Japanese calendar, gg
            // gives the era name and yy gives the year within that era.
            culture.DateTimeFormat.Calendar = new JapaneseCalendar();
            var dtNow = System.DateTime.Now;
            if (args == null || args.Length == 0)
            {
                // With no arguments, the default pattern is formatted with the current culture, so
                // / and : become that culture's date and time separators.
                return dtNow.ToString("yyyy/MM/dd HH:mm:ss");
            }
            string format = "";
            // The arguments are rejoined with single spaces, which rebuilds a format the caller
            // split on spaces. For example, [yyyy年M月d日, H時m分s秒] becomes yyyy年M月d日 H時m分s秒.
            foreach (var item in args)
            {
                format += item + " ";
            }
            // Drops the trailing space the loop adds. args has at least one item here, so the
            // length is at least one.
            format = format.Substring(0, format.Length - 1);
            string ggyy = dtNow.ToString("ggyy", culture);
            // Each ggyy is replaced with literal era text before the final formatting. For
            // example, 2010 becomes 平成22, while any remaining yyyy is still formatted as a
            // Gregorian year.
            format = format.Replace("ggyy", ggyy);
            // Formats with the current culture and its Gregorian calendar. A one-character result
            // such as d is read as a standard format specifier, not a custom one.
            return dtNow.ToString(format);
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
    }
}
