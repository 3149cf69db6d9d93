using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cyvino.Components;
using Cyvino.Passer.Macro;
using Xunit;

namespace Cyvino.Passer.Tests
{
	public class SentenceFormsTests
	{
		const string MacroId = "SentenceFormsTests.Macro";
		const string MacroName = "テスト用マクロ";
		const int Group = 3;

		class FakeMacro : IMacro
		{
			public event MacroEventHandler OnMacroCompleted { add { } remove { } }
			public string Id() { return MacroId; }
			public bool Init() { return true; }
			public MacroType Type() { return MacroType.OutText; }
			public string Name() { return MacroName; }
			public string Summary() { return "概要"; }
			public string Description() { return "説明"; }
			public bool Test() { return true; }
			public void ExecuteAsync(string str, params string[] args) { }
		}

		/// <summary>
		/// The part of Program.Main the dialogs need: loaded macros, the sentence groups and a
		/// SettingForm whose working copy shows group 3.
		/// </summary>
		static List<SentenceInfo> Setup()
		{
			for (int i = 0; i < Program.SentenceGroupList.Length; i++)
			{
				Program.SentenceGroupList[i] = new List<SentenceInfo>();
				Program.sentenceGroupName[i] = i.ToString();
			}
			Program.MacroDic[MacroId] = new MacroInfo { Macro = new FakeMacro() };
			if (Program.SettingForm == null) Program.SettingForm = new SettingForm();
			Program.SettingForm.ReadSentenceList();
			Program.SettingForm.ChangeSentenceGroup(Group);
			return Program.SettingForm.SentenceGroupListTmp[Group];
		}

		static T Field<T>(Form form, string name)
		{
			return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(form);
		}

		/// <summary>
		/// Raises the OK button's Click event and returns the titles of the message boxes it
		/// opened. A refusal opens a modal MessageBox that would hang the run, so a timer running
		/// inside that modal loop closes it.
		/// </summary>
		static List<string> ClickOk(Form form)
		{
			Button ok = Field<Button>(form, "button_ok");
			List<string> shown = new List<string>();
			using (Timer timer = new Timer())
			{
				timer.Interval = 200;
				timer.Tick += delegate
				{
					foreach (Form f in new List<Form>(Application.OpenForms.Cast<Form>()))
					{
						if (f != form && f.Modal)
						{
							shown.Add(f.Text);
							f.Close();
						}
					}
				};
				timer.Start();
				typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ok, new object[] { EventArgs.Empty });
				timer.Stop();
			}
			return shown;
		}

		[Fact]
		public void AddSentenceForm_OkAddsMacroSentenceToCurrentGroup()
		{
			List<SentenceInfo> list = Setup();

			AddSentenceForm add = new AddSentenceForm();
			Field<TextBox>(add, "textBox_name").Text = "翻訳";
			Field<HotKeyTextBox>(add, "textBox_shortcut").HotKeycode = 0x2000 | (int)Keys.T;
			Field<ComboBox>(add, "comboBox_type").SelectedIndex = 2;
			ComboBox macros = Field<ComboBox>(add, "comboBox_macroName");
			macros.SelectedIndex = macros.FindStringExact(MacroName);
			Field<TextBox>(add, "textBox_args").Text = "en ja";
			Assert.Empty(ClickOk(add));

			SentenceInfo info = Assert.Single(list);
			Assert.Equal("翻訳", info.Name);
			Assert.Equal(2, info.Type);
			Assert.Equal(MacroId, info.Id);
			Assert.Equal("en ja", info.Value);
			Assert.Equal(0x2000 | (int)Keys.T, info.Shortcut);
			Assert.Equal(Group, info.Group);
			Assert.Equal(Group, Program.SettingForm.SentenceRadio);
		}

		[Fact]
		public void EditSentenceForm_OkReplacesEntryInPlace()
		{
			List<SentenceInfo> list = Setup();
			SentenceInfo first = new SentenceInfo { Name = "先頭", Type = 0, Value = "a" };
			SentenceInfo macro = new SentenceInfo { Name = "翻訳", Type = 2, Id = MacroId, Value = "en ja", Group = Group };
			list.Add(first);
			list.Add(macro);

			// Filled the way SettingForm.OpenEditSentenceForm does it.
			EditSentenceForm edit = new EditSentenceForm();
			edit.Init();
			edit.textBox_srcIndex.Text = "1";
			edit.textBox_srcGroup.Text = Group.ToString();
			edit.textBox_name.Text = macro.Name;
			edit.textBox_shortcut.HotKeycode = macro.Shortcut;
			edit.comboBox_type.SelectedIndex = macro.Type;
			edit.comboBox_macroName.Text = MacroName;
			edit.textBox_args.Text = macro.Value;
			Assert.Equal(MacroName, edit.comboBox_macroName.Text);

			// Turn it into a key script.
			edit.textBox_name.Text = "改行";
			edit.comboBox_type.SelectedIndex = 1;
			edit.textBox_value.Text = "${Enter}";
			Assert.Empty(ClickOk(edit));

			Assert.Equal(2, list.Count);
			Assert.Same(first, list[0]);
			SentenceInfo info = list[1];
			Assert.NotSame(macro, info);
			Assert.Equal("改行", info.Name);
			Assert.Equal(1, info.Type);
			Assert.Null(info.Id);
			Assert.Equal("${Enter}", info.Value);
			Assert.Equal(Group, info.Group);
		}

		[Fact]
		public void AddSentenceForm_MissingNameOrTextIsRefused()
		{
			List<SentenceInfo> list = Setup();

			AddSentenceForm add = new AddSentenceForm();
			Button ok = Field<Button>(add, "button_ok");
			// No name: OK is disabled.
			Assert.False(ok.Enabled);

			// A text sentence without text: OK warns and adds nothing.
			Field<TextBox>(add, "textBox_name").Text = "空";
			Assert.True(ok.Enabled);
			Assert.Equal(new[] { "入力エラー" }, ClickOk(add));
			Assert.Empty(list);
		}
	}
}
