/*
 * Writes every data file Program reads at startup, including a duplicate command and an engine
 * icon, runs the same Read calls and checks what each one loaded. Macros are read with the temp
 * data folder current, which holds an empty other.exe, and the bin folder is made current again
 * afterwards. Parallel test runs are turned off for the whole assembly, since tests share
 * Program's static state and the temp folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cyvino.Passer.Tests
{
	/// <summary>
	/// Program.Main が読み込むデータファイル (Passer.exe の隣)
	/// </summary>
	public class StartupTests
	{
		[Fact]
		public void StartUpReadsEveryDataFile()
		{
			// Both commands are named touch and differ only in Path.
			TestData.Write("CommandList.xml",
				"<CommandList><Command><Name>touch</Name><Target>/usr/bin/touch</Target><Path>/tmp</Path><Arguments /></Command>"
				+ "<Command><Name>touch</Name><Target>/usr/bin/touch</Target><Path>/</Path><Arguments /></Command></CommandList>");
			TestData.Write("CommandHistoryList.xml",
				"<CommandHistoryList><CommandHistory><Command>touch a</Command></CommandHistory></CommandHistoryList>");
			TestData.Write("SentenceList.xml",
				"<SentenceList><Group id=\"0\" name=\"x\"><Sentence><Name>copied</Name><Type>0</Type><Shortcut>0</Shortcut><Value>copied</Value></Sentence></Group>"
				+ "<Group id=\"1\" name=\"挨拶\"><Sentence><Name>こんにちは</Name><Id /><Type>1</Type><Shortcut>4161</Shortcut><Value>abc${Enter}</Value></Sentence></Group></SentenceList>");
			TestData.Write("EngineList.xml",
				"<EngineList><Engine><Id>ab12</Id><Name>Local</Name><Url>http://127.0.0.1/</Url><SearchUrl>http://127.0.0.1/?q=%s</SearchUrl>"
				+ "<SuggestUrl /><Encoding>UTF-8</Encoding><Display>Local 検索</Display><Shortcut>4179</Shortcut></Engine></EngineList>");
			Directory.CreateDirectory(Program.EngineIconDir);
			using (Bitmap icon = new Bitmap(16, 16))
			{
				// The icon file is named by the engine Id, ab12.
				icon.Save(Program.EngineIconDir + "\\ab12", ImageFormat.Png);
			}
			Settings.Load(Program.SettingFileName);

			Assert.True(Program.ReadCommandList(), "ReadCommandList");
			Assert.True(Program.ReadCommandHistoryList(), "ReadCommandHistoryList");
			// マクロは Passer.exe のフォルダから探す (カレントフォルダの実行ファイルは読まない)
			bool macros;
			Directory.SetCurrentDirectory(TestData.Dir);
			File.WriteAllText(TestData.Dir + "/other.exe", "");
			// Message boxes raised while macros load are closed so that the call can return; their
			// texts are discarded.
			using (TestData.CloseMessageBoxes(new List<string>()))
			{
				macros = Program.ReadMacroList();
			}
			// Restores the bin folder as current, as TestData's static constructor set it.
			Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
			Assert.True(macros, "ReadMacroList");
			Assert.True(Program.ReadSentenceList(), "ReadSentenceList");
			Assert.True(Program.ReadEngineList(), "ReadEngineList");
			Program.ReadSetting();

			// 同じ名前のコマンドは後のものが残り、一覧には一度だけ載る
			Assert.Equal("touch/", string.Join(",", Program.CommandList) + Program.CommandDic["touch"].Path);
			Assert.Equal("touch a", Program.CommandHistoryList[0]);
			// Passer.exe 本来の 7 個と、テキストマクロのプラグインから取り込んだ 3 個
			Assert.Equal(10, Program.MacroDic.Count);
			Assert.Contains("Cyvino.Passer.Macro.Text.ToZenkaku", Program.MacroDic.Keys);
			Assert.Equal("クリップボード", Program.sentenceGroupName[0]);
			Assert.Equal("挨拶", Program.sentenceGroupName[1]);
			Assert.Equal("abc${Enter}", Program.SentenceGroupList[1][0].Value);
			// Local is the only engine in the file yet sits at index 2, so two entries come before
			// the engines read from the file.
			Assert.Equal("Local", Program.GetEngineInfo(2).Name);
			Assert.Contains(4179, Program.HotKeyEngineList);
			// Passer.ini の既定のホットキーと文章のショートカット
			Assert.Equal(HotKeyProcessType.OpenMainForm, Program.HotKeyProcessDic[Program.HotKey_Main][0].ProcessType);
			// 4161 is the shortcut written for the type-1 sentence in SentenceList.xml.
			Assert.Equal(HotKeyProcessType.ExecScript, Program.HotKeyProcessDic[4161][0].ProcessType);
			Assert.InRange(Program.FormOpacity, 0.5, 1.0);
		}
	}
}
