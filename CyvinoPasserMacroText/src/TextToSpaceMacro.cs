namespace Cyvino.Passer.Macro.Text
{
	using System;
	using System.Text;
	
	/// <summary>
	/// TextToSpace Text Macro
	/// </summary>
	public class TextToSpaceMacro : IMacro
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
		
		public TextToSpaceMacro()
		{
		}

		/// <summary>
		/// Get ID
		/// </summary>
		/// <returns>ID</returns>
		public string Id()
		{
			return "Cyvino.Passer.Macro.Text.ToSpace";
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
			return "TextToSpace";
		}
		
		/// <summary>
		/// Get Summary
		/// </summary>
		/// <returns>Summary</returns>
		public string Summary()
		{
			return "タブをスペースに変換します";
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
				.Append("タブをスペースに変換します");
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
			// The tab width falls back to 4 when no argument is given or it does not parse. A
			// parsed value is used as given.
			var tabWidth = 4;
			var sb = new StringBuilder();
			if (args != null && args.Length > 0 && !int.TryParse(args[0], out tabWidth)) {
				tabWidth = 4;
			}
			
			// Only leading blanks are converted. The first character that is neither space nor tab
			// copies the rest of the line unchanged.
			foreach (var line in str.Replace("\r", "").Split('\n')) {
				var len = line.Length;
				// With tabWidth 4, leading " \t" gives one space plus three from the tab, for 4
				// columns in all.
				var columnsToTabStop = tabWidth;
				for (var i = 0; i < len; i++) {
					var ch = line[i];
					if (ch == ' ') {
						sb.Append(' ');
						// Spaces advance the column too, so a later tab pads only to the next
						// multiple of tabWidth.
						columnsToTabStop--;
						if (columnsToTabStop == 0) {
							columnsToTabStop = tabWidth;
						}
					} else if (ch == '\t') {
						while (columnsToTabStop > 0) {
							sb.Append(' ');
							columnsToTabStop--;
						}
						columnsToTabStop = tabWidth;
					} else {
						sb.Append(line.Substring(i));
						break;
					}
				}
				// Each line gets a newline, even the last. The trailing one is cut below.
				sb.Append(Environment.NewLine);
			}
			
			// This removes 2 characters, which matches the length of Environment.NewLine on
			// Windows.
			var ret = sb.Remove(sb.Length - 2, 2).ToString();
			if (this.macroCompletedEvent != null) {
				this.macroCompletedEvent(ret);
			}
		}
	}
}
