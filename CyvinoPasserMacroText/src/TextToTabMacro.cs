namespace Cyvino.Passer.Macro.Text
{
	using System;
	using System.Text;
	
	/// <summary>
	/// TextToTab Text Macro
	/// </summary>
	public class TextToTabMacro : IMacro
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
		
		public TextToTabMacro()
		{
		}
		
		/// <summary>
		/// Get ID
		/// </summary>
		/// <returns>ID</returns>
		public string Id()
		{
			return "Cyvino.Passer.Macro.Text.ToTab";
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
			return "TextToTab";
		}
		
		/// <summary>
		/// Get Summary
		/// </summary>
		/// <returns>Summary</returns>
		public string Summary()
		{
			return "スペースをタブに変換します";
		}
		
		/// <summary>
		/// Get description
		/// </summary>
		/// <returns>description</returns>
		public string Description()
		{
			var sb = new StringBuilder();
			sb.Append("引数：0～1個(タブ⇔スペースの文字数、デフォルトは4)").Append(Environment.NewLine)
				.Append(Environment.NewLine)
				.Append("クリップボード、または選択されたテキストの").Append(Environment.NewLine)
				.Append("スペースをタブに変換します");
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
			// The tab width falls back to 4 when no argument is given or it does not parse.
			var tabWidth = 4;
			var sb = new StringBuilder();
			if (args != null && args.Length > 0 && !int.TryParse(args[0], out tabWidth)) {
				tabWidth = 4;
			}
			
			foreach (var line in str.Replace("\r", "").Split('\n')) {
				var len = line.Length;
				// Each run of tabWidth spaces becomes one tab.
				var pendingSpaces = 0;
				for (var i = 0; i < len; i++) {
					var ch = line[i];
					if (ch == ' ') {
						pendingSpaces++;
						// With tabWidth 4, a line starting with six spaces gives one tab and leaves
						// two spaces pending. Those are written back as spaces at the first other
						// character.
						if (pendingSpaces == tabWidth) {
							sb.Append("\t");
							pendingSpaces = 0;
						}
					} else {
						// Leading tabs and other characters end the indentation scan. The pending
						// spaces are flushed so the column is kept, and the rest of the line is
						// copied unchanged.
						while (pendingSpaces > 0) {
							sb.Append(' ');
							pendingSpaces--;
						}
						sb.Append(line.Substring(i));
						break;
					}
				}
				// A line made only of spaces keeps the spaces left under tabWidth.
				sb.Append(' ', pendingSpaces);
				sb.Append(Environment.NewLine);
			}
			
			// This removes the last newline added above. It assumes Environment.NewLine is two
			// characters long.
			var ret = sb.Remove(sb.Length - 2, 2).ToString();
			if (this.macroCompletedEvent != null) {
				this.macroCompletedEvent(ret);
			}
		}
	}
}
