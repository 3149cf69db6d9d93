using System.Drawing;

namespace Cyvino.Components
{
	// PLACEHOLDER (to be written)
	public class GlobalHook
	{
		public void GetCaretPoint(ref Point p) { }
	}
}
