/*
 * Expands tabs in the leading whitespace of each line into spaces aligned to tab stops, then
 * passes the text to subscribers of the interface's completion event rather than returning it.
 * Subscriptions go through a compare-and-swap loop on one shared delegate field.
 */
using System;
namespace Cyvino.Passer.Macro.Text
{
	public class TextToSpaceMacro : IMacro
	{
		public string Id()
		{
			return "Cyvino.Passer.Macro.Text.ToSpace";
		}

		public MacroType Type()
		{
			return MacroType.CutOutText;
		}

		public bool Init()
		{
			return true;
		}

		public string Name()
		{
			return "TextToSpace";
		}

		public string Summary()
		{
			return "タブをスペースに変換します";
		}

		public string Description()
		{
			return "引数：0～1個(タブ⇔スペースの文字数、デフォルトは4)" + System.Environment.NewLine +
			System.Environment.NewLine +
			"クリップボード、または選択されたテキストの" + System.Environment.NewLine +
			"タブをスペースに変換します";
		}

		public bool Test()
		{
			return true;
		}

		/// <summary>
		/// Only the leading run of spaces and tabs is rewritten. The first other character ends the
		/// scan and the rest of the line is copied as is, so tabs after text remain.
		/// </summary>
		public void ExecuteAsync(string str, string[] args)
		{
			int tabWidth = 4;
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			if (args != null && args.Length > 0)
			{
				// A non-numeric first argument falls back to 4; any number that parses is used as
				// given.
				if (!int.TryParse(args[0], out tabWidth))
				{
					tabWidth = 4;
				}
			}

			// \r\n を除去するだけのいい加減厨設計
			string buf = str.Replace("\r", "");

			int lineLength = 0;
			int columnsToTabStop = 0;

			foreach (string line in buf.Split('\n'))
			{
				lineLength = line.Length;
				// Reset for every line.
				columnsToTabStop = tabWidth;

				for (int i = 0; i < lineLength; i++)
				{
					char currentChar  = line[i];

					if (currentChar == ' ')
					{
						//半角スペースが来ても特別な事はしない
						sb.Append(' ');

						columnsToTabStop--;
						if (columnsToTabStop == 0)
						{
							columnsToTabStop = tabWidth;
						}
					}
					else if (currentChar == '\t')
					{
						// Pads up to the next stop. With width 4, a line of a space, a tab and x
						// leaves the count at 3 after the space, so the tab adds three spaces,
						// giving four spaces then x.
						for(; columnsToTabStop > 0; columnsToTabStop--)
						{
							sb.Append(' ');
						}

						columnsToTabStop = tabWidth;
					}
					else //処理終了
					{
						sb.Append(line.Substring(i));

						break;
					}
				} //i

				// Every line, whether it ended in \n or \r\n, is rejoined with
				// Environment.NewLine.
				sb.Append(System.Environment.NewLine);
			} //line

			// Drops the final line break, so input "a\n" returns "a" and a line break. Split always
			// gives at least one element, so there is always one line break to remove.
			string result = sb.Remove(sb.Length - System.Environment.NewLine.Length, System.Environment.NewLine.Length).ToString();

			if (this.macroCompleted != null)
			{
				this.macroCompleted(result);
			}
		}

		private MacroEventHandler macroCompleted;
		private event MacroEventHandler macroCompletedEvent
		{
			add
			{
				MacroEventHandler current = this.macroCompleted;
				MacroEventHandler expected;
				do
				{
					expected = current;
					MacroEventHandler updated = (MacroEventHandler)System.Delegate.Combine(expected, value);
					// Stores the new delegate only if the field still holds the value that was
					// read. Otherwise the returned newer value becomes the base and the loop tries
					// again.
					current = System.Threading.Interlocked.CompareExchange<MacroEventHandler>(ref this.macroCompleted, updated, expected);
				}
                while (current != expected);
			}
			remove
			{
				MacroEventHandler current = this.macroCompleted;
				MacroEventHandler expected;
				do
				{
					expected = current;
					MacroEventHandler updated = (MacroEventHandler)System.Delegate.Remove(expected, value);
					current = System.Threading.Interlocked.CompareExchange<MacroEventHandler>(ref this.macroCompleted, updated, expected);
				}
                while (current != expected);
			}
		}
		event MacroEventHandler IMacro.OnMacroCompleted
		{
			add
			{
				this.macroCompletedEvent += value;
			}
			remove
			{
				this.macroCompletedEvent -= value;
			}
		}
	}
}
