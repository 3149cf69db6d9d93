/*
 * Wraps each line of its input in one or two marker strings, or removes markers a line already
 * has, and hands the result to OnMacroCompleted handlers. ExecuteAsync does all the work and
 * raises the event before it returns; the other IMacro members return fixed values.
 */
using System;
using System.Text;

namespace Cyvino.Passer.Macro.Text
{
    public class TextSurroundMacro : IMacro
    {
        public TextSurroundMacro()
        {
        }

        public string Id()
        {
            return "Cyvino.Passer.Macro.Text.Surround";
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
            return "TextSurround";
        }

        public string Summary()
        {
            return "指定された文字で囲みます";
        }

        public string Description()
        {
            return new StringBuilder()
                .Append("引数：1～2個")
                .Append(Environment.NewLine)
                .Append(Environment.NewLine)
                .Append("クリップボード、または選択されたテキストを")
                .Append(Environment.NewLine)
                .Append("指定された文字で囲みます")
                .Append(Environment.NewLine)
                .Append(Environment.NewLine)
                .Append("//　　　　　　　⇒　//選択された文字列")
                .Append(Environment.NewLine)
                .Append("<!-- -->　　　　⇒　<!--選択された文字列-->")
                .Append(Environment.NewLine)
                .Append("\"<!-- \" \" -->\"　⇒　<!-- 選択された文字列 -->").ToString();
        }

        public bool Test()
        {
            return true;
        }

        /// <summary>
        /// Backing store for the explicit IMacro.OnMacroCompleted event, whose accessors only add
        /// and remove handlers here.
        /// </summary>
        private event MacroEventHandler macroCompletedEvent;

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

        /// <summary>
        /// With one argument, each line toggles a prefix. With two or more, only args[0] and
        /// args[1] are used, as opening and closing markers.
        /// </summary>
        public void ExecuteAsync(string str, string[] args)
        {
            StringBuilder ret = new StringBuilder();

            if(null != args && args.Length > 0)
            {
                // With "<!--" and "-->" this is 7, so any line shorter than 7 cannot already hold
                // both markers and is always wrapped.
                int markerLength = args[0].Length;

                if(args.Length > 1)
                {
                    markerLength += args[1].Length;
                }

                // CRs are dropped before splitting on LF, so CRLF and LF input give the same
                // lines; every output line ends with Environment.NewLine.
                string[] lines = str.Replace("\r","").Split('\n');
                for(int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i];

                    // A final empty piece comes from a trailing newline and is kept as one
                    // newline. Example: "a\n" with "//" builds "//a", newline, newline, and the
                    // Remove below leaves "//a" plus one newline.
                    if(i == lines.Length - 1 && string.IsNullOrEmpty(line))
                    {
                        ret = ret.Append(Environment.NewLine);
                        break;
                    }

                    else if(1 == args.Length)
                    {
                        // Example with "//": "//x" becomes "x", and "x" becomes "//x".
                        if(line.StartsWith(args[0]))
                        {
                            ret = ret.Append(line.Substring(args[0].Length)).Append(Environment.NewLine);
                        }

                        else
                        {
                            ret = ret.Append(args[0]).Append(line).Append(Environment.NewLine);
                        }
                    }

                    else if(markerLength > line.Length)
                    {
                        // A line shorter than both markers together is always wrapped, which also
                        // keeps the Substring calls below within range.
                        ret = ret.Append(args[0]).Append(line).Append(args[1]).Append(Environment.NewLine);
                    }

                    else if(line.StartsWith(args[0])
                         && line.Substring(line.Length - args[1].Length).Equals(args[1]))
                    {
                        // Example with "<!--" and "-->": "<!--a-->" has length 8, so Substring(4,
                        // 8 - 7) gives "a".
                        ret = ret.Append(line.Substring(args[0].Length, line.Length - markerLength)).Append(Environment.NewLine);
                    }

                    else
                    {
                        ret = ret.Append(args[0]).Append(line).Append(args[1]).Append(Environment.NewLine);
                    }
                }
            }
            else
            {
                // 引数が無い場合は文字列をそのまま返す
                ret = ret.Append(str).Append(Environment.NewLine);
            }

            // Drops the newline appended after the last line. Every path appends at least one,
            // since Split returns one empty piece for empty input.
            ret = ret.Remove(ret.Length - Environment.NewLine.Length, Environment.NewLine.Length);

            // Raised only when at least one handler is attached.
            if(null != macroCompletedEvent)
            {
                macroCompletedEvent(ret.ToString());
            }
        }
    }
}
