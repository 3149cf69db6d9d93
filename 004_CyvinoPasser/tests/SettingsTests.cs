using System.IO;
using Xunit;

namespace Cyvino.Passer.Tests
{
	public class SettingsTests
	{
		[Fact]
		public void WriteThenLoadKeepsEveryValue()
		{
			string path = Path.GetTempFileName();
			Settings.Load(path);
			Settings.Set("Passer.Form.Opacity", 85);
			Settings.Set("Passer.Main.FadeIn", true);
			Settings.Write(path);
			Settings.Set("Passer.Form.Opacity", 0);
			Settings.Load(path);
			Assert.Equal(85, Settings.GetInt("Passer.Form.Opacity"));
			Assert.Equal(0.85, Settings.GetDouble("Passer.Form.Opacity") / 100.0, 3);
			Assert.True(Settings.GetBool("Passer.Main.FadeIn"));
			Assert.False(Settings.ContainsKey("Passer.HotKey.Main"));
		}
	}
}
