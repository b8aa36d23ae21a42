using System.Windows.Forms;

namespace PelviRel
{
	public class FormBase : Form
	{
	}
}
