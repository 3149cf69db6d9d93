namespace Cyvino.Components
{
	// PLACEHOLDER (to be written)
	public static class KeyboardHook
	{
		public static int[] KeyState = new int[256];
		public static void RecodingStart() { }
		public static void RecodingStop(int keycode) { }
	}
}
