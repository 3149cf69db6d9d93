namespace Cyvino.Components.IME
{
	// PLACEHOLDER (to be written)
	public class ImeLanguage
	{
		public string GetRomaji(string text) { return text; }
		public string GetYomi(string text) { return text; }
	}
}
