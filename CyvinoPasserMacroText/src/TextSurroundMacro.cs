/*
 * Wraps each line of the given text in a start marker and an optional end marker taken from the
 * arguments, or removes them when a line already has them, so running it twice restores the text.
 * Lines are split on LF after CR is dropped, and each output line gets the platform newline. The
 * final newline is removed before the result is raised through the completion event, so with no
 * arguments the text comes back unchanged.
 */
namespace Cyvino.Passer.Macro.Text
{
	using System;
	using System.Text;
	
	/// <summary>
	/// TextSurround Text Macro
	/// </summary>
	public class TextSurroundMacro : IMacro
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
		
		public TextSurroundMacro()
		{
		}
		
		/// <summary>
		/// Get ID
		/// </summary>
		/// <returns>ID</returns>
		public string Id()
		{
			return "Cyvino.Passer.Macro.Text.Surround";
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
			return "TextSurround";
		}
		
		/// <summary>
		/// Get Summary
		/// </summary>
		/// <returns>Summary</returns>
		public string Summary()
		{
			return "指定された文字で囲みます";
		}
		
		/// <summary>
		/// Get description
		/// </summary>
		/// <returns>description</returns>
		public string Description()
		{
			var sb = new StringBuilder();
			sb.Append("引数：1～2個").Append(Environment.NewLine)
				.Append(Environment.NewLine)
				.Append("クリップボード、または選択されたテキストを").Append(Environment.NewLine)
				.Append("指定された文字で囲みます").Append(Environment.NewLine)
				.Append(Environment.NewLine)
				.Append("//　　　　　　　⇒　//選択された文字列").Append(Environment.NewLine)
				.Append("<!-- -->　　　　⇒　<!--選択された文字列-->").Append(Environment.NewLine)
				.Append("\"<!-- \" \" -->\"　⇒　<!-- 選択された文字列 -->");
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
			var sb = new StringBuilder();
			var EOL = Environment.NewLine;
			if (args != null && args.Length > 0) {
				var markerLength = args[0].Length;
				if (args.Length > 1) {
					markerLength += args[1].Length;
				}
				
				// For "a\r\nb\r\n" this gives ["a", "b", ""], where the empty last entry marks a
				// trailing newline.
				var lines = str.Replace("\r", "").Split('\n');
				var last = lines.Length - 1;
				string line;
				for (var i = 0; i < lines.Length; i++) {
					line = lines[i];
					// For text ending in a newline, this extra newline plus the one after the
					// previous line leave exactly one trailing newline once the last newline is
					// removed at the end. An empty input likewise comes back empty.
					if (i == last && string.IsNullOrEmpty(line)) {
						sb = sb.Append(EOL);
						break;
					}
					if (args.Length == 1) {
						// With one argument the marker is toggled: "//" on "//x" gives "x", and on
						// "x" gives "//x".
						if (line.StartsWith(args[0])) {
							sb = sb.Append(line.Substring(args[0].Length)).Append(EOL);
						} else {
							sb = sb.Append(args[0]).Append(line).Append(EOL);
						}
					} else {
						// 文字数不足
						if (markerLength > line.Length) {
							// A line this short cannot hold both markers without them overlapping,
							// so it is only wrapped. This check also keeps the end-marker
							// Substring below from getting a negative start.
							sb = sb.Append(args[0]).Append(line).Append(args[1]).Append(EOL);
						} else if (line.StartsWith(args[0]) && line.Substring(line.Length - args[1].Length).Equals(args[1])) {
							// With "<!--" and "-->", the line "<!--a-->" has length 8 and the
							// markers 7, so Substring(4, 1) yields "a".
							sb = sb.Append(line.Substring(args[0].Length, line.Length - markerLength)).Append(EOL);
						} else {
							sb = sb.Append(args[0]).Append(line).Append(args[1]).Append(EOL);
						}
					}
				}
			} else {
				// 引数が無い場合は文字列をそのまま返す
				sb = sb.Append(str).Append(EOL);
			}
			// 最後の改行を削除
			sb = sb.Remove(sb.Length - EOL.Length, EOL.Length);
			
			if (this.macroCompletedEvent != null) {
				this.macroCompletedEvent(sb.ToString());
			}
		}
	}
}
