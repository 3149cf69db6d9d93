using System.Windows.Forms;
using Cyvino.Components;

namespace Cyvino.Passer
{
	// PLACEHOLDER (to be written)
	public class EditSentenceForm : Form
	{
		public TextBox textBox_srcIndex = new TextBox();
		public TextBox textBox_srcGroup = new TextBox();
		public TextBox textBox_name = new TextBox();
		public HotKeyTextBox textBox_shortcut = new HotKeyTextBox();
		public ComboBox comboBox_type = new ComboBox();
		public ComboBox comboBox_macroName = new ComboBox();
		public TextBox textBox_args = new TextBox();
		public TextBox textBox_value = new TextBox();
		public void Init() { }
	}
}
