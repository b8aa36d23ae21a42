/*
 * A modal dialog that lets the logged-in employee optionally set a new password. Ticking the
 * checkbox enables the two password fields, and OK stores the converted password only when both
 * entries match. The form is passed to FormData.Get on load and to FormData.Set when closing.
 * Escape closes the dialog and F9 calls Helper.PrintScreen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel {
	public class FormSettings : Form
	{
		private Button buttonCancel;
		private Button buttonOk;
		private TextBox textBoxPasswordRepeat;
		private Label labelPasswordRepeat;
		private TextBox textBoxPassword;
		private Label labelPassword;
		private CheckBox checkBoxPasswordSet;

		private IContainer components = null;

		#region Konstruktor
		public FormSettings()
		{
			InitializeComponent();
		}
		#endregion

		#region Zdarzenia

		#region Form

		/// <summary>
		/// Pairs with FormData.Set in FormClosing, so each showing of the dialog is wrapped by one
		/// Get and one Set.
		/// </summary>
		private void FormSettings_Load(object sender, EventArgs e)
		{
			FormData.Get(this);
		}

		/// <summary>
		/// KeyPreview is set in InitializeComponent, so these keys reach the form even while a text
		/// box has focus.
		/// </summary>
		private void FormSettings_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode) {
				case Keys.Escape: Close(); break;
				case Keys.F9: Helper.PrintScreen(); break;
			}
		}

		private void FormSettings_FormClosing(object sender, FormClosingEventArgs e)
		{			
			FormData.Set(this);
		}

		#endregion

		private void buttonOk_Click(object sender, EventArgs e)
		{
			// When the box is unchecked, OK leaves the stored password untouched and just closes
			// with OK.
			if (checkBoxPasswordSet.Checked) {

				// On a mismatch the method returns before setting DialogResult, so the dialog
				// stays open for correction. Two empty, matching entries pass this check.
				if (textBoxPassword.Text != textBoxPasswordRepeat.Text) {
					MessageBox.Show(this, "Błąd w powtórzeniu hasła!", "Hasło", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				Employee.mLoged.mPassword = Helper.ConvertPassword(textBoxPassword.Text);
				Employee.mLoged.Update(Employee.Base.Password);
			}

			DialogResult = DialogResult.OK;
		}

		#endregion

		/// <summary>
		/// The designer starts these four controls disabled, which matches the unchecked initial
		/// state this handler keeps in sync.
		/// </summary>
		private void checkBoxPasswordSet_CheckedChanged(object sender, EventArgs e)
		{
			labelPassword.Enabled = checkBoxPasswordSet.Checked;
			labelPasswordRepeat.Enabled = checkBoxPasswordSet.Checked;
			textBoxPassword.Enabled = checkBoxPasswordSet.Checked;
			textBoxPasswordRepeat.Enabled = checkBoxPasswordSet.Checked;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormSettings));
			this.buttonCancel = new Button();
			this.buttonOk = new Button();
			this.textBoxPasswordRepeat = new TextBox();
			this.labelPasswordRepeat = new Label();
			this.textBoxPassword = new TextBox();
			this.labelPassword = new Label();
			this.checkBoxPasswordSet = new CheckBox();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(15, 90);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(75, 23);
			this.buttonCancel.TabIndex = 10;
			this.buttonCancel.Text = "Anuluj";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// buttonOk
			// 
			this.buttonOk.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.buttonOk.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
			this.buttonOk.Location = new Point(247, 90);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new Size(115, 23);
			this.buttonOk.TabIndex = 9;
			this.buttonOk.Text = "Ok";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
			// 
			// textBoxPasswordRepeat
			// 
			this.textBoxPasswordRepeat.Enabled = false;
			this.textBoxPasswordRepeat.Location = new Point(127, 57);
			this.textBoxPasswordRepeat.Name = "textBoxPasswordRepeat";
			this.textBoxPasswordRepeat.PasswordChar = '*';
			this.textBoxPasswordRepeat.Size = new Size(235, 20);
			this.textBoxPasswordRepeat.TabIndex = 4;
			// 
			// labelPasswordRepeat
			// 
			this.labelPasswordRepeat.Enabled = false;
			this.labelPasswordRepeat.Location = new Point(37, 60);
			this.labelPasswordRepeat.Name = "labelPasswordRepeat";
			this.labelPasswordRepeat.Size = new Size(84, 13);
			this.labelPasswordRepeat.TabIndex = 15;
			this.labelPasswordRepeat.Text = "Powtórz hasło";
			this.labelPasswordRepeat.TextAlign = ContentAlignment.MiddleRight;
			// 
			// textBoxPassword
			// 
			this.textBoxPassword.Enabled = false;
			this.textBoxPassword.Location = new Point(127, 31);
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.PasswordChar = '*';
			this.textBoxPassword.Size = new Size(235, 20);
			this.textBoxPassword.TabIndex = 3;
			// 
			// labelPassword
			// 
			this.labelPassword.Enabled = false;
			this.labelPassword.Location = new Point(37, 34);
			this.labelPassword.Name = "labelPassword";
			this.labelPassword.Size = new Size(84, 13);
			this.labelPassword.TabIndex = 14;
			this.labelPassword.Text = "Hasło";
			this.labelPassword.TextAlign = ContentAlignment.MiddleRight;
			// 
			// checkBoxPasswordSet
			// 
			this.checkBoxPasswordSet.AutoSize = true;
			this.checkBoxPasswordSet.CheckAlign = ContentAlignment.MiddleRight;
			this.checkBoxPasswordSet.Location = new Point(55, 8);
			this.checkBoxPasswordSet.Name = "checkBoxPasswordSet";
			this.checkBoxPasswordSet.Size = new Size(86, 17);
			this.checkBoxPasswordSet.TabIndex = 17;
			this.checkBoxPasswordSet.Text = "Ustaw hasło";
			this.checkBoxPasswordSet.UseVisualStyleBackColor = true;
			this.checkBoxPasswordSet.CheckedChanged += new EventHandler(this.checkBoxPasswordSet_CheckedChanged);
			// 
			// FormSettings
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(374, 125);
			this.ControlBox = false;
			this.Controls.Add(this.checkBoxPasswordSet);
			this.Controls.Add(this.textBoxPassword);
			this.Controls.Add(this.labelPassword);
			this.Controls.Add(this.labelPasswordRepeat);
			this.Controls.Add(this.textBoxPasswordRepeat);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Name = "FormSettings";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Opcje";
			this.FormClosing += new FormClosingEventHandler(this.FormSettings_FormClosing);
			this.Load += new EventHandler(this.FormSettings_Load);
			this.KeyDown += new KeyEventHandler(this.FormSettings_KeyDown);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
