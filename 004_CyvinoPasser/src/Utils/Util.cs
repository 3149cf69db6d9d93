using System;
using System.Drawing;

namespace Cyvino.Utils
{
	// PLACEHOLDER (to be written)
	public static class Util
	{
		public enum Locate { None, Center }
		public static string TrimCutText(string text, int length) { return text; }
		public static string CutText(string text, int width, int lines) { return text; }
		public static Point CalcWindowLocate(Rectangle rect, Size size, Locate locate) { return rect.Location; }
		public static string[] Split(string s, char separator, char quote) { return s.Split(separator); }
	}
}
