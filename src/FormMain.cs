/*
 * The main window: a button bar, a title label and a panel that hosts one module at a time. It
 * registers itself in mInstance and Settings.mFormMain. On load it restores stored form data and
 * shows the initial module. On closing it stores the form data and, unless a silent close was
 * requested, saves settings and runs the update step.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
	public class FormMain : Form
	{
		public static FormMain mInstance = null;

		private FlowLayoutPanel panelButtons;
		private Label labelTitle;
		public Panel panelModule;
		private bool mCloseSilent = false;

		public FormMain()
		{
			mInstance = this;
			Settings.mFormMain = this;
			panelButtons = new FlowLayoutPanel();
			panelButtons.Dock = DockStyle.Top;
			panelButtons.AutoSize = true;
			labelTitle = new Label();
			labelTitle.Dock = DockStyle.Top;
			labelTitle.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold);
			labelTitle.Height = 24;
			labelTitle.TextAlign = ContentAlignment.MiddleLeft;
			panelModule = new Panel();
			panelModule.Dock = DockStyle.Fill;
			// The fill panel is added before the top-docked bars so it takes only the space they
			// leave.
			Controls.Add(panelModule);
			Controls.Add(labelTitle);
			Controls.Add(panelButtons);
			ClientSize = new Size(880, 560);
			Name = "FormMain";
			Text = Settings.mName + " " + Settings.mVersion;
			Load += new EventHandler(FormMain_Load);
			FormClosing += new FormClosingEventHandler(FormMain_FormClosing);
		}

		private void FormMain_Load(object sender, EventArgs e)
		{
			FormData.Get(this);
			new ControlInit().ShowModule();
		}

		private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
		{
			FormData.Set(this);
			if (mCloseSilent)
			{
				// The flag is reset so it skips only one close.
				mCloseSilent = false;
				return;
			}
			Settings.Save();
			Utility.Update();
		}

		public void SetModule(ControlModule module)
		{
			module.Dock = DockStyle.Fill;
			// A module is added once and reused; showing it hides every other control in the
			// panel.
			if (module.Parent != panelModule)
				panelModule.Controls.Add(module);
			foreach (Control control in panelModule.Controls)
				control.Visible = control == module;
			SetModuleTitle(module.mTitle);
		}

		public void SetModuleTitle(string title)
		{
			labelTitle.Text = title;
		}

		public void SetButtons()
		{
			foreach (ControlModule module in Module.mList)
			{
				Button button = AddButton(module.mTitle);
				// Tag holds the module name that Module.Select looks up on click.
				button.Tag = module.mName;
				button.Click += new EventHandler(buttonModule_Click);
			}
			AddButton("Opcje").Click += new EventHandler(buttonOptions_Click);
		}

		private void buttonModule_Click(object sender, EventArgs e)
		{
			Module.Select((string)((Button)sender).Tag);
		}

		private void buttonOptions_Click(object sender, EventArgs e)
		{
			new FormSettings().ShowDialog(this);
		}

		private Button AddButton(string text)
		{
			Button button = new Button();
			button.AutoSize = true;
			button.Text = text;
			panelButtons.Controls.Add(button);
			return button;
		}

		public void SetCloseSilent()
		{
			mCloseSilent = true;
		}

		// nowsza wersja programu podana w bazie
		public static bool IsUpdate()
		{
			Version version;
			// An empty or unparsable version in the database means no update; Settings.mVersion
			// has to parse, as the Version constructor throws otherwise.
			return Version.TryParse(Parameter.mVersion, out version) && version > new Version(Settings.mVersion);
		}
	}
}
