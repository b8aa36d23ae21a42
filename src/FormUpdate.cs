/*
 * A three-step update dialog: offer, download, then install question. The three panels share one
 * location, and only one of them is visible at a time. Choosing Yes ensures a folder under
 * Settings.mPath exists, asks where to save, passes the path to Utility.SetUpdate, and downloads
 * asynchronously into Utility.mUpdate. On completion, a cancel or error deletes the file and
 * closes the dialog; success switches to the install panel. There, the install button returns OK,
 * and cancel calls Utility.SetUpdateWhenClose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace PelviRel {
	public class FormUpdate : Form
	{
		#region Controls
		private ProgressBar progressBar;
		private Button buttonDownloadAbord;
		private Label labelDownloadingInfo;
		private Panel panelDownloading;
		private Panel panelNewVersion;
		private Label labelNewVersionQuestion;
		private Label labelNewVersionInfo;
		private Button buttonYes;
		private Button buttonNo;
		private Panel panelInstallation;
		private Button buttonInstallationYes;
		private Button buttonInstallationNo;
		private Label labelInstallationQuestion;
		private Label labelInstallationInfo;
		private SaveFileDialog saveFileDialog;
		private LinkLabel labelUrl;
		private Label labelInstallationWarning;
		#endregion

		#region Variables
		private string mVersion = "";
		private string mFile = "";
		/// <summary>
		/// Appended to Settings.mPath with no separator, so this relies on that path ending with
		/// one.
		/// </summary>
		private string mDirectory = "Aktualizacje";
		/// <summary>
		/// Created anew for each download in StartDownload and disposed in the completion handler.
		/// </summary>
		private WebClient mWebClient = null;
		#endregion

		private IContainer components = null;

		#region Constructor
		/// <summary>
		/// The labels are extended with +=, so this must follow InitializeComponent, which sets
		/// their base texts.
		/// </summary>
		public FormUpdate(string version)
		{
			InitializeComponent();

			mVersion = version;
			mFile = "View Expert " + mVersion + " update.exe";
			labelNewVersionInfo.Text += "View Expert " + mVersion;
			labelDownloadingInfo.Text += "View Expert " + mVersion;
			labelInstallationInfo.Text = "View Expert " + mVersion + " został pobrany poprawnie.";
		}
		#endregion

		#region Event

		#region Form

		private void FormUpdate_Load(object sender, EventArgs e)
		{
			panelNewVersion.Visible = true;
			panelDownloading.Visible = false;
			panelInstallation.Visible = false;

			// Centres the dialog over the main form. For example, Left 100, Width 800 and a dialog
			// width of 480 give 100 + 400 − 240 = 260. StartPosition is Manual, so these values
			// are kept.
			Left = Settings.mFormMain.Left + Settings.mFormMain.Width / 2 - Width / 2;
			Top = Settings.mFormMain.Top + Settings.mFormMain.Height / 2 - Height / 2;
		}

		private void FormUpdate_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode) {
				case Keys.F9: Helper.PrintScreen(); break;
			}
		}

		#endregion

		#region New version

		private void buttonYes_Click(object sender, EventArgs e)
		{
			// The folder is created before the dialog so that InitialDirectory points at an
			// existing folder. If the save dialog is cancelled, the offer panel stays shown.
			if (!Directory.Exists(Settings.mPath + mDirectory))
				Directory.CreateDirectory(Settings.mPath + mDirectory);

			saveFileDialog.FileName			= mFile;
			saveFileDialog.InitialDirectory = Settings.mPath + mDirectory;

			if (saveFileDialog.ShowDialog() == DialogResult.OK) {
				Utility.SetUpdate(saveFileDialog.FileName);
				panelNewVersion.Visible = false;
				panelDownloading.Visible = true;
				StartDownload();
			}
		}

		private void buttonNo_Click(object sender, EventArgs e)
		{
			Close();
		}

		#endregion

		#region Download

		private void StartDownload()
		{
			// The link label shows the same address that is downloaded, so clicking it opens that
			// address.
			labelUrl.Text = "https://updates.example/updates/" + mFile;

			mWebClient = new WebClient();
			mWebClient.DownloadFileCompleted += new AsyncCompletedEventHandler(DownloadFileCompleted);
			mWebClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(DownloadProgressChanged);
			mWebClient.DownloadFileAsync(new Uri("https://updates.example/updates/" + mFile), Utility.mUpdate);
		}

		private void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
		{
			// ProgressPercentage runs 0–100, matching the bar's default Maximum.
			progressBar.Value = e.ProgressPercentage;
		}

		private void DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
		{
			mWebClient.Dispose();

			// A cancel shows no message, while an error shows its text. Both paths remove the file
			// through Utility.DeleteUpdate.
			if (e.Cancelled || e.Error != null) {
				if (e.Error != null && !e.Cancelled)
					MessageBox.Show(e.Error.Message, "Aktualizacja programu", MessageBoxButtons.OK, MessageBoxIcon.Error);

				Utility.DeleteUpdate();
				Close();
			}
			else {
				panelDownloading.Visible = false;
				panelInstallation.Visible = true;
			}
		}

		private void buttonDownloadAbord_Click(object sender, EventArgs e)
		{
			// CancelAsync makes the completion handler fire with Cancelled set, which takes the
			// delete-and-close path.
			mWebClient.CancelAsync();
			mWebClient.Dispose();
		}

		#endregion

		#region Installation

		private void buttonInstallationYes_Click(object sender, EventArgs e)
		{
			// Setting DialogResult closes the modal form and reports OK to the caller.
			DialogResult = DialogResult.OK;
		}

		private void buttonInstallationNo_Click(object sender, EventArgs e)
		{
			Utility.SetUpdateWhenClose();
			Close();
		}

		#endregion

		private void labelUrl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start(labelUrl.Text);
		}

		#endregion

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
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormUpdate));
			this.progressBar = new ProgressBar();
			this.buttonDownloadAbord = new Button();
			this.labelDownloadingInfo = new Label();
			this.panelDownloading = new Panel();
			this.labelUrl = new LinkLabel();
			this.panelNewVersion = new Panel();
			this.buttonYes = new Button();
			this.buttonNo = new Button();
			this.labelNewVersionQuestion = new Label();
			this.labelNewVersionInfo = new Label();
			this.panelInstallation = new Panel();
			this.labelInstallationWarning = new Label();
			this.buttonInstallationYes = new Button();
			this.buttonInstallationNo = new Button();
			this.labelInstallationQuestion = new Label();
			this.labelInstallationInfo = new Label();
			this.saveFileDialog = new SaveFileDialog();
			this.panelDownloading.SuspendLayout();
			this.panelNewVersion.SuspendLayout();
			this.panelInstallation.SuspendLayout();
			this.SuspendLayout();
			// 
			// progressBar
			// 
			this.progressBar.Location = new Point(10, 38);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new Size(452, 23);
			this.progressBar.Step = 1;
			this.progressBar.TabIndex = 0;
			// 
			// buttonDownloadAbord
			// 
			this.buttonDownloadAbord.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.buttonDownloadAbord.Location = new Point(362, 9);
			this.buttonDownloadAbord.Name = "buttonDownloadAbord";
			this.buttonDownloadAbord.Size = new Size(100, 23);
			this.buttonDownloadAbord.TabIndex = 1;
			this.buttonDownloadAbord.Text = "Przerwij";
			this.buttonDownloadAbord.UseVisualStyleBackColor = true;
			this.buttonDownloadAbord.Click += new EventHandler(this.buttonDownloadAbord_Click);
			// 
			// labelDownloadingInfo
			// 
			this.labelDownloadingInfo.AutoSize = true;
			this.labelDownloadingInfo.Location = new Point(12, 14);
			this.labelDownloadingInfo.Name = "labelDownloadingInfo";
			this.labelDownloadingInfo.Size = new Size(89, 13);
			this.labelDownloadingInfo.TabIndex = 2;
			this.labelDownloadingInfo.Text = "Trwa pobieranie: ";
			// 
			// panelDownloading
			// 
			this.panelDownloading.Controls.Add(this.labelUrl);
			this.panelDownloading.Controls.Add(this.labelDownloadingInfo);
			this.panelDownloading.Controls.Add(this.buttonDownloadAbord);
			this.panelDownloading.Controls.Add(this.progressBar);
			this.panelDownloading.Location = new Point(0, 0);
			this.panelDownloading.Margin = new Padding(0);
			this.panelDownloading.Name = "panelDownloading";
			this.panelDownloading.Size = new Size(474, 91);
			this.panelDownloading.TabIndex = 3;
			this.panelDownloading.Visible = false;
			// 
			// labelUrl
			// 
			this.labelUrl.AutoSize = true;
			this.labelUrl.Location = new Point(12, 69);
			this.labelUrl.Name = "labelUrl";
			this.labelUrl.Size = new Size(0, 13);
			this.labelUrl.TabIndex = 3;
			this.labelUrl.LinkClicked += new LinkLabelLinkClickedEventHandler(this.labelUrl_LinkClicked);
			// 
			// panelNewVersion
			// 
			this.panelNewVersion.Controls.Add(this.buttonYes);
			this.panelNewVersion.Controls.Add(this.buttonNo);
			this.panelNewVersion.Controls.Add(this.labelNewVersionQuestion);
			this.panelNewVersion.Controls.Add(this.labelNewVersionInfo);
			this.panelNewVersion.Location = new Point(0, 0);
			this.panelNewVersion.Margin = new Padding(0);
			this.panelNewVersion.Name = "panelNewVersion";
			this.panelNewVersion.Size = new Size(474, 91);
			this.panelNewVersion.TabIndex = 0;
			// 
			// buttonYes
			// 
			this.buttonYes.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
			this.buttonYes.Location = new Point(362, 54);
			this.buttonYes.Margin = new Padding(8, 3, 3, 3);
			this.buttonYes.Name = "buttonYes";
			this.buttonYes.Size = new Size(100, 23);
			this.buttonYes.TabIndex = 0;
			this.buttonYes.Text = "Tak";
			this.buttonYes.UseVisualStyleBackColor = true;
			this.buttonYes.Click += new EventHandler(this.buttonYes_Click);
			// 
			// buttonNo
			// 
			this.buttonNo.Location = new Point(271, 54);
			this.buttonNo.Margin = new Padding(3, 3, 8, 3);
			this.buttonNo.Name = "buttonNo";
			this.buttonNo.Size = new Size(75, 23);
			this.buttonNo.TabIndex = 1;
			this.buttonNo.Text = "Nie";
			this.buttonNo.UseVisualStyleBackColor = true;
			this.buttonNo.Click += new EventHandler(this.buttonNo_Click);
			// 
			// labelNewVersionQuestion
			// 
			this.labelNewVersionQuestion.AutoSize = true;
			this.labelNewVersionQuestion.Location = new Point(12, 59);
			this.labelNewVersionQuestion.Name = "labelNewVersionQuestion";
			this.labelNewVersionQuestion.Size = new Size(168, 13);
			this.labelNewVersionQuestion.TabIndex = 3;
			this.labelNewVersionQuestion.Text = "Czy chcesz pobrać ją w tej chwili?";
			// 
			// labelNewVersionInfo
			// 
			this.labelNewVersionInfo.AutoSize = true;
			this.labelNewVersionInfo.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
			this.labelNewVersionInfo.Location = new Point(12, 10);
			this.labelNewVersionInfo.Name = "labelNewVersionInfo";
			this.labelNewVersionInfo.Size = new Size(213, 17);
			this.labelNewVersionInfo.TabIndex = 2;
			this.labelNewVersionInfo.Text = "Jest dostępna nowa wersja: ";
			// 
			// panelInstallation
			// 
			this.panelInstallation.Controls.Add(this.labelInstallationWarning);
			this.panelInstallation.Controls.Add(this.buttonInstallationYes);
			this.panelInstallation.Controls.Add(this.buttonInstallationNo);
			this.panelInstallation.Controls.Add(this.labelInstallationQuestion);
			this.panelInstallation.Controls.Add(this.labelInstallationInfo);
			this.panelInstallation.Location = new Point(0, 0);
			this.panelInstallation.Name = "panelInstallation";
			this.panelInstallation.Size = new Size(474, 91);
			this.panelInstallation.TabIndex = 4;
			// 
			// labelInstallationWarning
			// 
			this.labelInstallationWarning.AutoSize = true;
			this.labelInstallationWarning.Location = new Point(12, 64);
			this.labelInstallationWarning.Name = "labelInstallationWarning";
			this.labelInstallationWarning.Size = new Size(246, 13);
			this.labelInstallationWarning.TabIndex = 8;
			this.labelInstallationWarning.Text = "Uruchomiona wersja programu zostanie zamknięta.";
			// 
			// buttonInstallationYes
			// 
			this.buttonInstallationYes.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
			this.buttonInstallationYes.Location = new Point(362, 57);
			this.buttonInstallationYes.Margin = new Padding(8, 3, 3, 3);
			this.buttonInstallationYes.Name = "buttonInstallationYes";
			this.buttonInstallationYes.Size = new Size(100, 23);
			this.buttonInstallationYes.TabIndex = 4;
			this.buttonInstallationYes.Text = "Zainstaluj";
			this.buttonInstallationYes.UseVisualStyleBackColor = true;
			this.buttonInstallationYes.Click += new EventHandler(this.buttonInstallationYes_Click);
			// 
			// buttonInstallationNo
			// 
			this.buttonInstallationNo.Location = new Point(271, 57);
			this.buttonInstallationNo.Margin = new Padding(3, 3, 8, 3);
			this.buttonInstallationNo.Name = "buttonInstallationNo";
			this.buttonInstallationNo.Size = new Size(75, 23);
			this.buttonInstallationNo.TabIndex = 5;
			this.buttonInstallationNo.Text = "Anuluj";
			this.buttonInstallationNo.UseVisualStyleBackColor = true;
			this.buttonInstallationNo.Click += new EventHandler(this.buttonInstallationNo_Click);
			// 
			// labelInstallationQuestion
			// 
			this.labelInstallationQuestion.AutoSize = true;
			this.labelInstallationQuestion.Location = new Point(12, 45);
			this.labelInstallationQuestion.Name = "labelInstallationQuestion";
			this.labelInstallationQuestion.Size = new Size(172, 13);
			this.labelInstallationQuestion.TabIndex = 7;
			this.labelInstallationQuestion.Text = "Czy chcesz zainstalować go teraz?";
			// 
			// labelInstallationInfo
			// 
			this.labelInstallationInfo.AutoSize = true;
			this.labelInstallationInfo.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
			this.labelInstallationInfo.Location = new Point(12, 10);
			this.labelInstallationInfo.Name = "labelInstallationInfo";
			this.labelInstallationInfo.Size = new Size(83, 17);
			this.labelInstallationInfo.TabIndex = 6;
			this.labelInstallationInfo.Text = "Informacja";
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.Filter = "Wszystkie pliki|*.*";
			this.saveFileDialog.Title = "Aktualizacja programu";
			// 
			// FormUpdate
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(474, 91);
			this.ControlBox = false;
			this.Controls.Add(this.panelNewVersion);
			this.Controls.Add(this.panelDownloading);
			this.Controls.Add(this.panelInstallation);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Name = "FormUpdate";
			this.StartPosition = FormStartPosition.Manual;
			this.Text = "Aktualizacja programu";
			this.Load += new EventHandler(this.FormUpdate_Load);
			this.KeyDown += new KeyEventHandler(this.FormUpdate_KeyDown);
			this.panelDownloading.ResumeLayout(false);
			this.panelDownloading.PerformLayout();
			this.panelNewVersion.ResumeLayout(false);
			this.panelNewVersion.PerformLayout();
			this.panelInstallation.ResumeLayout(false);
			this.panelInstallation.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
