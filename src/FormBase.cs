/*
 * A dialog for the database connection settings. It shows the server, user and password from
 * Settings in three fields. Ok writes them back, saves Settings and closes with DialogResult.OK;
 * Cancel closes through its DialogResult without touching Settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
	public class FormBase : Form
	{
		private TextBox textBoxSource;
		private TextBox textBoxUser;
		private TextBox textBoxPassword;

		public FormBase()
		{
			textBoxSource = AddField("Serwer", 12, Settings.mBaseSource);
			textBoxUser = AddField("Użytkownik", 40, Settings.mBaseUser);
			textBoxPassword = AddField("Hasło", 68, Settings.mBasePassword);
			// Masks the typed password.
			textBoxPassword.PasswordChar = '*';
			Button buttonOk = new Button();
			buttonOk.Location = new Point(247, 100);
			buttonOk.Size = new Size(115, 23);
			buttonOk.Text = "Ok";
			buttonOk.Click += new EventHandler(buttonOk_Click);
			Button buttonCancel = new Button();
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(15, 100);
			buttonCancel.Size = new Size(75, 23);
			buttonCancel.Text = "Anuluj";
			Controls.Add(buttonOk);
			Controls.Add(buttonCancel);
			AcceptButton = buttonOk;
			CancelButton = buttonCancel;
			ClientSize = new Size(374, 135);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FormBase";
			StartPosition = FormStartPosition.CenterParent;
			Text = "Baza danych";
		}

		/// <summary>
		/// Places a label and a text box on one row at the given top; the fields sit 28 pixels
		/// apart.
		/// </summary>
		private TextBox AddField(string text, int top, string value)
		{
			Label label = new Label();
			label.Location = new Point(12, top);
			label.Size = new Size(109, 20);
			label.Text = text;
			label.TextAlign = ContentAlignment.MiddleRight;
			TextBox textBox = new TextBox();
			textBox.Location = new Point(127, top);
			textBox.Size = new Size(235, 20);
			textBox.Text = value;
			Controls.Add(label);
			Controls.Add(textBox);
			return textBox;
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			Settings.mBaseSource = textBoxSource.Text;
			Settings.mBaseUser = textBoxUser.Text;
			Settings.mBasePassword = textBoxPassword.Text;
			Settings.Save();
			// Set last, after saving, because assigning it closes the modal dialog.
			DialogResult = DialogResult.OK;
		}
	}
}
