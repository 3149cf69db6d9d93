/*
 * Produces the current date and time as text for the macro host, raising the completion event with
 * the result instead of returning it. With no arguments it uses a fixed year/month/day
 * hour:minute:second pattern. Otherwise the arguments are joined into one custom format string.
 * Any "ggyy" in that string is first replaced with the Japanese era name and era year, and the
 * rest is then formatted normally.
 */
namespace Cyvino.Passer.Macro.Text
{
	using System;
	using System.Globalization;
	using System.Text;
	
	/// <summary>
	/// TextDateTime Text Macro
	/// </summary>
	public class TextDateTimeMacro : IMacro
	{
		private MacroEventHandler macroCompletedEvent = null;
		event MacroEventHandler IMacro.OnMacroCompleted
		{
			add {
				this.macroCompletedEvent += value;
			}
			remove {
				this.macroCompletedEvent -= value;
			}
		}
		
		public TextDateTimeMacro()
		{
		}

		/// <summary>
		/// Get ID
		/// </summary>
		/// <returns>ID</returns>
		public string Id()
		{
			return "Cyvino.Passer.Macro.Text.DateTime";
		}
		
		/// <summary>
		/// Get Type
		/// </summary>
		/// <returns>Type</returns>
		public MacroType Type()
		{
			return MacroType.Date;
		}
		
		/// <summary>
		/// Init Macro
		/// </summary>
		/// <returns>Success Failure</returns>
		public bool Init()
		{
			return true;
		}
		
		/// <summary>
		/// Get Name
		/// </summary>
		/// <returns>Name</returns>
		public string Name()
		{
			return "TextDateTime";
		}
		
		/// <summary>
		/// Get Summary
		/// </summary>
		/// <returns>Summary</returns>
		public string Summary()
		{
			return "現在の日付/時刻を出力します";
		}
		
		/// <summary>
		/// Get description
		/// </summary>
		/// <returns>description</returns>
		public string Description()
		{
			var sb = new StringBuilder();
			sb.Append("引数：0～1個").Append(Environment.NewLine)
				.Append(Environment.NewLine)
				.Append("引数なし　　　　⇒　2010/01/01 01:23:45").Append(Environment.NewLine)
				.Append("yyyy年M月d日　　⇒　2010年1月1日").Append(Environment.NewLine)
				.Append("MM月dd日　　　　⇒　01月01日").Append(Environment.NewLine)
				.Append("HH時mm分ss秒　　⇒　01時23分45秒").Append(Environment.NewLine)
				.Append("ggyy年MM月dd日　⇒　平成22年01月01日").Append(Environment.NewLine)
				.Append("ggyy年⇔yyyy年　⇒　平成22年⇔2010年").Append(Environment.NewLine);
			return sb.ToString();
		}
		
		/// <summary>
		/// Test
		/// </summary>
		/// <returns>Success Failure</returns>
		public bool Test()
		{
			return true;
		}

		/// <summary>
		/// execute Macro
		/// </summary>
		/// <param name="str">targetString</param>
		/// <param name="args">Arguments</param>
		public void ExecuteAsync(string str, string[] args)
		{
			// The Japanese calendar must be set on this culture before the era lookup below, so
			// that "gg" gives the era name and "yy" the year within the era rather than the
			// Gregorian year.
			var culture = new CultureInfo("ja-JP", true);
			culture.DateTimeFormat.Calendar = new System.Globalization.JapaneseCalendar();
			// Read once so the era year and the rest of the format describe the same instant.
			var dt = DateTime.Now;
			if (args == null || args.Length == 0) {
				if (this.macroCompletedEvent != null) {
					this.macroCompletedEvent(dt.ToString("yyyy/MM/dd HH:mm:ss"));
				}
				return;
			}
			
			var format = "";
			// Arguments ["yyyy年", "MM月"] build "yyyy年 MM月 ". At least one argument exists here, so
			// there is always a trailing space for the next line to cut off.
			foreach (var arg in args) {
				format = format + arg + " ";
			}
			format = format.Substring(0, format.Length - 1);
			
			var eraYear = dt.ToString("ggyy", culture);
			format = format.Replace("ggyy", eraYear);
			
			if (this.macroCompletedEvent != null) {
				// Formatted with the thread's current culture, not the Japanese one, which is used
				// only for the "ggyy" substitution.
				this.macroCompletedEvent(dt.ToString(format));
			}
		}
	}
}
