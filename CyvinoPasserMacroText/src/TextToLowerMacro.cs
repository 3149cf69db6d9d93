namespace Cyvino.Passer.Macro.Text
{
	using System;
	using System.Text;
	
	/// <summary>
	/// TextToLower Text Macro
	/// </summary>
	public class TextToLowerMacro : IMacro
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
		
		public TextToLowerMacro()
		{
		}

		/// <summary>
		/// Get ID
		/// </summary>
		/// <returns>ID</returns>
		public string Id()
		{
			return "Cyvino.Passer.Macro.Text.ToLower";
		}
		
		/// <summary>
		/// Get Type
		/// </summary>
		/// <returns>Type</returns>
		public MacroType Type()
		{
			return MacroType.Text;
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
			return "TextToLower";
		}
		
		/// <summary>
		/// Get Summary
		/// </summary>
		/// <returns>Summary</returns>
		public string Summary()
		{
			return "アルファベットの大文字を小文字に変換します";
		}
		
		/// <summary>
		/// Get description
		/// </summary>
		/// <returns>description</returns>
		public string Description()
		{
			var sb = new StringBuilder();
			sb.Append("引数：なし").Append(Environment.NewLine)
				.Append(Environment.NewLine)
				.Append("クリップボード、または選択されたテキストの").Append(Environment.NewLine)
				.Append("大文字を小文字に変換します").Append(Environment.NewLine)
				.Append(Environment.NewLine)
				.Append("ＡＢＣABC　⇒　ａｂｃabc");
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
			// A null or empty input yields an empty string rather than a call into StrConv.
			var ret = "";
			if (!string.IsNullOrEmpty(str)) {
				// StrConv lowercases full-width Latin letters as well as ASCII, for example "ＡＢＣ"
				// becomes "ａｂｃ". Locale 0 selects the current system locale.
				ret = Microsoft.VisualBasic.Strings.StrConv(str, Microsoft.VisualBasic.VbStrConv.Lowercase, 0);
			}
			// The event is raised even when the result is empty, so a listener always gets a
			// reply.
			if (this.macroCompletedEvent != null) {
				this.macroCompletedEvent(ret);
			}
		}
	}
}
