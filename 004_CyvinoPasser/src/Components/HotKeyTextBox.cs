using System.Collections.Generic;
using System.Windows.Forms;

namespace Cyvino.Components
{
	// PLACEHOLDER (to be written)
	public class HotKeyTextBox : TextBox
	{
		public List<int> AcceptKeys { get; set; }
		public string DefaultText { get; set; }
		public int HotKeycode { get; set; }
		public static string GetKeyText(int code) { return code.ToString(); }
		public static bool IsControlKey(int vk) { return false; }
		public static int GetControlKeycode(int vk) { return 0; }
		public static string GetControlKeyText(int vk) { return ""; }
	}
}
