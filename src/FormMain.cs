using System.Windows.Forms;

namespace PelviRel
{
	public class FormMain : Form
	{
		public static FormMain mInstance = null;

		public FormMain()
		{
			mInstance = this;
			Settings.mFormMain = this;
			Name = "FormMain";
			Text = Settings.mName;
		}

		public void SetModule(ControlModule module) { }
		public void SetModuleTitle(string title) { }
		public void SetButtons() { }
		public void SetCloseSilent() { }
	}
}
