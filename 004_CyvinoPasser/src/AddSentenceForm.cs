using System.Windows.Forms;

namespace Cyvino.Passer
{
	// PLACEHOLDER (to be written)
	public class AddSentenceForm : Form
	{
	}
}
