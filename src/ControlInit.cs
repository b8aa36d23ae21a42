/*
 * Runs program startup as a step-by-step state machine driven by a timer. Each tick does the work
 * for the current InitType, then SetInitData names the next step, moves the progress bar and
 * updates the label. Init, reached through the base ShowModule on first show, sets the first step,
 * and ShowModule then starts the timer. At Login the timer stops and one of two login panels
 * appears; a successful login sets Logged and restarts the timer, after which cards and absences
 * load and SetInitDataEnd leads to the End step that hands control back to the main form.
 * mInitType and mInitData are the state shared by the tick handler and the login handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

namespace PelviRel
{
    public class ControlInit : ControlModule
    {
        #region InitType enum
        /// <summary>
        /// The order of declaration does not decide the order of the steps; each case in timer_Tick
        /// names its successor through SetInitData.
        /// </summary>
        public enum InitType
        {
            Base,
            Parameters,
            Modules,
            LicenceFind,
            Groups,
            Users,
            Login,
            Logged,
            Employees,
            Cards,
            Absences,
            OrdersCheck,
            Orders,
            EventsExportCheck,
            EventsExport,
            AccessControlEventsCheck,
            AccessControlEvents,
            End,
        }

        #endregion

        #region variables declaration

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Fires every 200 ms, as set in InitializeComponent, and each tick runs at most one
        /// startup step; SetInitDataEnd slows it to 500 ms for the final step.
        /// </summary>
        private Timer timer;
        private Panel panelInit;
        private ProgressBar progressBarInit;
        private Font mFont = new Font("Microsoft Sans Serif", 8.25f);
        private Label labelInit;
        private Button buttonLogin;
        private Label labelPassword;
        private TextBox textBoxPassword;
        private ListView listView;
        private ColumnHeader columnHeaderEmployee;
        private SolidBrush mBrushActivating = new SolidBrush(Color.DarkGreen);
        private SolidBrush mBrushActivated = new SolidBrush(Color.Black);
        /// <summary>
        /// Login by picking a name from the list; shown instead of panelLoginHidden when
        /// Settings.mLoginHiddenVE is false.
        /// </summary>
        private Panel panelLogin;
        private Panel panelLoginHidden;
        /// <summary>
        /// Current step. The tick handler reads it, and SetInitData, SetInitDataEnd and the two
        /// login handlers write it.
        /// </summary>
        private InitType mInitType = InitType.Base;
        /// <summary>
        /// Set while a step is running, so a tick that arrives during a modal dialog (ShowDialog
        /// and MessageBox keep processing messages) does nothing. A step that returns early leaves
        /// it set, which also blocks later ticks until a login handler clears it.
        /// </summary>
        private bool mInitData = false;
        private TextBox textBoxHiddenEmployee;
        private Label labelHiddenEmployee;
        private TextBox textBoxHiddenPassword;
        private Label labelHiddenPassword;
        private Button buttonHiddenLoggin;
        private Label labelSearch;
        private Button buttonSearchClear;
        private TextBox textBoxSearch;
        #endregion

        // ***********************************************************************
        public ControlInit()
            : base()
        {
            InitializeComponent();
            mTitle = "Inicjacja danych";
        } // Create

        // ***********************************************************************
        public override void Init()
        {
            Settings.mFormMain.SetModule(this);

            // Base is the only step that sets the progress bar maximum, so it must be the first
            // step passed to SetInitData.
            SetInitData("Łączenie z bazą...", InitType.Base);
        }

        // ***********************************************************************
        public override void ShowModule()
        {
            base.ShowModule();

            // Starts the timer only after base.ShowModule has run Init on first show, so the first
            // tick already sees the Base step.
            timer.Enabled = true;
        }

        // ***********************************************************************
        private void timer_Tick(object sender, EventArgs e)
        {
            // Checked and set in that order on the UI thread, so only one step runs at a time.
            if (mInitData == true) return;
            mInitData = true;
            if (mInitType == InitType.End)
            {
                // Disabled first and mInitData is left set, so the End work below runs once only.
                timer.Enabled = false;
                Settings.mFormMain.SetButtons();
                Module.Hide();
                Module.Set();
                Module.Select("Report");
                // "Zainstaluj" zamyka program po zamknięciu okna aktualizacji
                if (FormMain.IsUpdate() && new FormUpdate(Parameter.mVersion).ShowDialog(FormMain.mInstance) == DialogResult.OK)
                    Settings.mFormMain.Close();
            }
            else
            {
                switch (mInitType)
                {
                    case InitType.Base:
                        // Keeps retrying the connection. Each failure shows FormBase, and any
                        // result other than OK ends the tick without moving to the next step.
                        while (SqlBase.Init() == false)
                            if (new FormBase().ShowDialog(FormMain.mInstance) != DialogResult.OK)
                                return;
                        SetInitData("Wczytanie parametrów...", InitType.Parameters);
                        break;
                    case InitType.Parameters:
                        Parameter.Select();
                        Licence.Select();
                        ShiftWork.Set();
                        // Returning here ends the tick before the licence check and leaves the
                        // step at Parameters.
                        if (SqlBaseUtility.Check() == false)
                            return;
                        // sprawdzenie czy program może być uruchomiony
                        Expert.CheckTrial();
                        if (Expert.mModuleVE == false)
                        {
                            // jeśli nie to pokaż okienko trial
                            if (Expert.mTrial == true)
                                Expert.SetTrialFormInfo(FormMain.mInstance);
                            else
                            {
                                MessageBox.Show(this, "Okres wersji trial się zakończył!\nLicencja na obsługę programu \"View Expert\" nie została zakupiona.\nDziękujemy za używanie naszego oprogramowania.", "View Expert",
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                                // Called before Close in this path, unlike the close after the
                                // update dialog above.
                                Settings.mFormMain.SetCloseSilent();
                                Settings.mFormMain.Close();
                                return;
                            }
                        }
                        SetInitData("Wczytanie danych modułów...", InitType.Modules);
                        break;
                    case InitType.Modules:
                        Module.InitModules();
                        SetInitData("Wczytanie pracowników...", InitType.Employees);
                        break;
                    case InitType.Employees:
                        Employee.Select();
                        SetInitData("Logowanie ...", InitType.Login);
                        break;
                    case InitType.Login:
                        // Stops the timer so nothing advances until a login handler sets Logged
                        // and enables it again.
                        timer.Enabled = false;
                        Settings.mFormMain.SetModuleTitle("Logowanie ...");
                        panelInit.Visible = false;
                        if (Settings.mLoginHiddenVE == true)
                        {
                            panelLogin.Visible = false;
                            panelLoginHidden.Visible = true;
                            textBoxHiddenEmployee.Focus();
                        }
                        else
                        {
                            panelLogin.Visible = true;
                            panelLoginHidden.Visible = false;
                            FillEmployee();
                            textBoxPassword.Focus();
                        }
                        // tutaj zakończ wykonywanie funcji wszystko musi być po zalogowaniu
                        return;
                    case InitType.Logged:
                        Settings.mFormMain.SetModuleTitle("Inicjowanie danych ...");
                        panelInit.Visible = true;
                        panelLogin.Visible = false;
                        panelLoginHidden.Visible = false;
                        SetInitData("Wczytanie kart...", InitType.Cards);
                        break;
                    case InitType.Cards:
                        Card.Select();
                        SetInitData("Wczytanie kodów nieobecności...", InitType.Absences);
                        break;
                    case InitType.Absences:
                        Absence.Select();
                        // Absences is the last loading step; SetInitDataEnd fills the progress bar
                        // and makes the next tick run the End branch.
                        SetInitDataEnd();
                        break;
                }
                // Reached only by cases that break; each return above leaves mInitData set.
                mInitData = false;
            }
        } // init_Timer_Tick

        // ***********************************************************************
        public void Stop()
        {
            timer.Enabled = false;
            Settings.mFormMain.SetModuleTitle("");
            panelInit.Visible = false;
        }

        // ***********************************************************************
        public void Start()
        {
            // Does not reset mInitType or mInitData, so startup resumes at the current step if no
            // step is in progress.
            timer.Enabled = true;
            Settings.mFormMain.SetModuleTitle("Inicjacja danych");
            panelInit.Visible = true;
        }

        // ***********************************************************************
        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clears the password whenever the selection changes, so a password typed for one
            // employee is not submitted for another.
            textBoxPassword.Text = "";
        }

        // ***********************************************************************
        private void textBoxPassword_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The Enter key arrives as a carriage return, so Enter submits the same way as the
            // button.
            if (e.KeyChar == '\r')
                CheckLogin();
        }

        // ***********************************************************************
        private void buttonLogin_Click(object sender, EventArgs e)
        {
            CheckLogin();
        }

        // ***********************************************************************
        private void CheckLogin()
        {
            // If no employee is selected, nothing happens and no message is shown.
            if (listView.SelectedItems.Count == 0) return;

            // Tag holds the Employee that FillEmployee attached to this row.
            Employee employeeLoged = (Employee)listView.SelectedItems[0].Tag;
            if (employeeLoged.Login(textBoxPassword.Text))
            {
                // Setting the step, enabling the timer and clearing the guard all happen on the UI
                // thread, so the next tick runs the Logged step.
                mInitType = InitType.Logged;
                timer.Enabled = true;
                mInitData = false;
            }
            else
            {
                MessageBox.Show(this, "Błędne hasło!", "Logowanie", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                textBoxPassword.Text = "";
                textBoxPassword.Focus();
            }
        }

        // ***********************************************************************
        private void buttonHiddenLoggin_Click(object sender, EventArgs e)
        {
            foreach (Employee pEmployee in Employee.mList)
            {
                // Compares the exact text, case-sensitive, against both name orders. With
                // duplicate names, each match is tried until one accepts the password.
                if ((pEmployee.FullName == textBoxHiddenEmployee.Text || pEmployee.FullNameReverse == textBoxHiddenEmployee.Text)
                    && pEmployee.Login(textBoxHiddenPassword.Text))
                {
                    mInitType = InitType.Logged;
                    timer.Enabled = true;
                    mInitData = false;
                    return;
                }
            }
            MessageBox.Show(this, "Podano nieprawidłowe dane!", "Logowanie", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            textBoxHiddenPassword.Text = "";
            textBoxHiddenPassword.Focus();
        }

        // ***********************************************************************
        public void SetInitData(string title, InitType initType)
        {
            // A skip of 0 moves the progress bar by exactly one.
            SetInitData(title, initType, 0);
        }

        // ***********************************************************************
        public void SetInitData(string title, InitType initType, int skip)
        {
            // The bar reaches its maximum of 17 only through SetInitDataEnd.
            if (initType == InitType.Base)
                progressBarInit.Maximum = 17;
            labelInit.Text = title;
            mInitType = initType;
            // Tracing the calls: Base gives 1, then Parameters 2, Modules 3, Employees 4, Login 5,
            // Cards 6 and Absences 7. Logged is set directly by the login handlers and adds
            // nothing. A positive skip adds extra units.
            progressBarInit.Value += skip + 1;
            labelInit.Invalidate();
            progressBarInit.Invalidate();
        }

        // ***********************************************************************
        public void SetInitDataEnd()
        {
            // The next tick, 500 ms later, finds End and runs the handover in timer_Tick.
            timer.Interval = 500;
            mInitType = InitType.End;
            progressBarInit.Value = progressBarInit.Maximum;
            progressBarInit.Invalidate();
        }
        // ***********************************************************************
        private void FillEmployee()
        {
            List<Employee> list = new List<Employee>();
            // An empty search shows every employee in list order.
            if (textBoxSearch.Text == "")
                list.AddRange(Employee.mList);
            else
            {
                // Case-insensitive substring match on first name or surname; for example, "an"
                // matches "Anna" because "anna" contains "an".
                string text = textBoxSearch.Text.ToLower();
                foreach (Employee pEmployee in Employee.mList)
                    if (pEmployee.mName.ToLower().IndexOf(text) != -1 ||
                        pEmployee.mSurname.ToLower().IndexOf(text) != -1)
                        list.Add(pEmployee);
            }
            ListViewItem pItem = null;
            listView.Items.Clear();
            foreach (Employee pEmployee in list)
            {
                ListViewItem pListViewItem = listView.Items.Add(pEmployee.FullName);
                pListViewItem.Tag = pEmployee;
                // Preselects the employee stored in Settings.mEmployeeLoged. If several rows share
                // that name, the last one wins.
                if (pEmployee.FullName == Settings.mEmployeeLoged)
                {
                    pItem = pListViewItem;
                }
            }
            if (pItem != null)
            {
                pItem.Selected = true;
                pItem.EnsureVisible();
            }
            else if (listView.Items.Count > 0)
                listView.Items[0].Selected = true;
        }

        // ***********************************************************************
        private void textBoxSearch_TextChanged(object sender, EventArgs e)
        {
            // A green background shows that the list is filtered.
            textBoxSearch.BackColor = textBoxSearch.Text != "" ? Color.PaleGreen : SystemColors.Control;
            FillEmployee();
        }

        // ***********************************************************************
        private void buttonSearchClear_Click(object sender, EventArgs e)
        {
            // Changing the text raises TextChanged, which restores the colour and refills the full
            // list.
            textBoxSearch.Text = "";
        }

        // ***********************************************************************
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // ***********************************************************************
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer = new Timer(this.components);
            this.panelInit = new Panel();
            this.labelInit = new Label();
            this.progressBarInit = new ProgressBar();
            this.panelLoginHidden = new Panel();
            this.textBoxHiddenEmployee = new TextBox();
            this.labelHiddenEmployee = new Label();
            this.textBoxHiddenPassword = new TextBox();
            this.labelHiddenPassword = new Label();
            this.buttonHiddenLoggin = new Button();
            this.buttonLogin = new Button();
            this.labelPassword = new Label();
            this.textBoxPassword = new TextBox();
            this.listView = new ListView();
            this.columnHeaderEmployee = new ColumnHeader();
            this.panelLogin = new Panel();
            this.labelSearch = new Label();
            this.textBoxSearch = new TextBox();
            this.buttonSearchClear = new Button();
            this.panelInit.SuspendLayout();
            this.panelLoginHidden.SuspendLayout();
            this.panelLogin.SuspendLayout();
            this.SuspendLayout();
            // 
            // timer
            // 
            this.timer.Interval = 200;
            this.timer.Tick += new EventHandler(this.timer_Tick);
            // 
            // panelInit
            // 
            this.panelInit.Controls.Add(this.labelInit);
            this.panelInit.Controls.Add(this.progressBarInit);
            this.panelInit.Dock = DockStyle.Fill;
            this.panelInit.Location = new Point(0, 0);
            this.panelInit.Name = "panelInit";
            this.panelInit.Size = new Size(640, 320);
            this.panelInit.TabIndex = 1;
            // 
            // labelInit
            // 
            this.labelInit.Anchor = AnchorStyles.None;
            this.labelInit.Location = new Point(120, 144);
            this.labelInit.Name = "labelInit";
            this.labelInit.Size = new Size(400, 13);
            this.labelInit.TabIndex = 1;
            this.labelInit.Text = "Wczytywanie parametrów...";
            // 
            // progressBarInit
            // 
            this.progressBarInit.Anchor = AnchorStyles.None;
            this.progressBarInit.Location = new Point(120, 160);
            this.progressBarInit.Name = "progressBarInit";
            this.progressBarInit.Size = new Size(400, 23);
            this.progressBarInit.TabIndex = 0;
            // 
            // panelLoginHidden
            // 
            this.panelLoginHidden.Anchor = AnchorStyles.None;
            this.panelLoginHidden.Controls.Add(this.textBoxHiddenEmployee);
            this.panelLoginHidden.Controls.Add(this.labelHiddenEmployee);
            this.panelLoginHidden.Controls.Add(this.textBoxHiddenPassword);
            this.panelLoginHidden.Controls.Add(this.labelHiddenPassword);
            this.panelLoginHidden.Controls.Add(this.buttonHiddenLoggin);
            this.panelLoginHidden.Location = new Point(180, 97);
            this.panelLoginHidden.Name = "panelLoginHidden";
            this.panelLoginHidden.Size = new Size(280, 127);
            this.panelLoginHidden.TabIndex = 6;
            this.panelLoginHidden.Visible = false;
            // 
            // textBoxHiddenEmployee
            // 
            this.textBoxHiddenEmployee.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxHiddenEmployee.Location = new Point(0, 21);
            this.textBoxHiddenEmployee.Name = "textBoxHiddenEmployee";
            this.textBoxHiddenEmployee.Size = new Size(280, 20);
            this.textBoxHiddenEmployee.TabIndex = 4;
            // 
            // labelHiddenEmployee
            // 
            this.labelHiddenEmployee.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.labelHiddenEmployee.AutoSize = true;
            this.labelHiddenEmployee.Location = new Point(3, 5);
            this.labelHiddenEmployee.Name = "labelHiddenEmployee";
            this.labelHiddenEmployee.Size = new Size(60, 13);
            this.labelHiddenEmployee.TabIndex = 5;
            this.labelHiddenEmployee.Text = "Pracownik:";
            // 
            // textBoxHiddenPassword
            // 
            this.textBoxHiddenPassword.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxHiddenPassword.Location = new Point(0, 70);
            this.textBoxHiddenPassword.Name = "textBoxHiddenPassword";
            this.textBoxHiddenPassword.PasswordChar = '*';
            this.textBoxHiddenPassword.Size = new Size(280, 20);
            this.textBoxHiddenPassword.TabIndex = 1;
            // 
            // labelHiddenPassword
            // 
            this.labelHiddenPassword.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.labelHiddenPassword.AutoSize = true;
            this.labelHiddenPassword.Location = new Point(3, 54);
            this.labelHiddenPassword.Name = "labelHiddenPassword";
            this.labelHiddenPassword.Size = new Size(39, 13);
            this.labelHiddenPassword.TabIndex = 3;
            this.labelHiddenPassword.Text = "Hasło:";
            // 
            // buttonHiddenLoggin
            // 
            this.buttonHiddenLoggin.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.buttonHiddenLoggin.Location = new Point(0, 101);
            this.buttonHiddenLoggin.Name = "buttonHiddenLoggin";
            this.buttonHiddenLoggin.Size = new Size(280, 23);
            this.buttonHiddenLoggin.TabIndex = 2;
            this.buttonHiddenLoggin.Text = "Zaloguj";
            this.buttonHiddenLoggin.UseVisualStyleBackColor = true;
            this.buttonHiddenLoggin.Click += new EventHandler(this.buttonHiddenLoggin_Click);
            // 
            // buttonLogin
            // 
            this.buttonLogin.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.buttonLogin.Location = new Point(0, 245);
            this.buttonLogin.Name = "buttonLogin";
            this.buttonLogin.Size = new Size(280, 23);
            this.buttonLogin.TabIndex = 2;
            this.buttonLogin.Text = "Zaloguj";
            this.buttonLogin.UseVisualStyleBackColor = true;
            this.buttonLogin.Click += new EventHandler(this.buttonLogin_Click);
            // 
            // labelPassword
            // 
            this.labelPassword.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new Point(20, 222);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new Size(36, 13);
            this.labelPassword.TabIndex = 3;
            this.labelPassword.Text = "Hasło";
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxPassword.Location = new Point(65, 219);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new Size(212, 20);
            this.textBoxPassword.TabIndex = 1;
            this.textBoxPassword.KeyPress += new KeyPressEventHandler(this.textBoxPassword_KeyPress);
            // 
            // listView
            // 
            this.listView.BackColor = Color.FromArgb(176, 176, 176);
            this.listView.BorderStyle = BorderStyle.FixedSingle;
            this.listView.Columns.AddRange(new ColumnHeader[] { this.columnHeaderEmployee });
            this.listView.FullRowSelect = true;
            this.listView.HideSelection = false;
            this.listView.Location = new Point(0, 0);
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.ShowGroups = false;
            this.listView.Size = new Size(280, 186);
            this.listView.TabIndex = 0;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = View.Details;
            this.listView.SelectedIndexChanged += new EventHandler(this.listView_SelectedIndexChanged);
            // 
            // columnHeaderEmployee
            // 
            this.columnHeaderEmployee.Text = "Pracownik";
            this.columnHeaderEmployee.Width = 254;
            // 
            // panelLogin
            // 
            this.panelLogin.Anchor = AnchorStyles.None;
            this.panelLogin.Controls.Add(this.labelSearch);
            this.panelLogin.Controls.Add(this.textBoxPassword);
            this.panelLogin.Controls.Add(this.textBoxSearch);
            this.panelLogin.Controls.Add(this.buttonSearchClear);
            this.panelLogin.Controls.Add(this.labelPassword);
            this.panelLogin.Controls.Add(this.buttonLogin);
            this.panelLogin.Controls.Add(this.listView);
            this.panelLogin.Location = new Point(180, 24);
            this.panelLogin.Name = "panelLogin";
            this.panelLogin.Size = new Size(280, 271);
            this.panelLogin.TabIndex = 0;
            this.panelLogin.Visible = false;
            // 
            // labelSearch
            // 
            this.labelSearch.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.labelSearch.AutoSize = true;
            this.labelSearch.Location = new Point(9, 196);
            this.labelSearch.Margin = new Padding(5, 5, 0, 5);
            this.labelSearch.Name = "labelSearch";
            this.labelSearch.Size = new Size(53, 13);
            this.labelSearch.TabIndex = 15;
            this.labelSearch.Text = "Wyszukaj";
            this.labelSearch.TextAlign = ContentAlignment.MiddleRight;
            // 
            // textBoxSearch
            // 
            this.textBoxSearch.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxSearch.BackColor = SystemColors.Control;
            this.textBoxSearch.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.textBoxSearch.Location = new Point(65, 193);
            this.textBoxSearch.Margin = new Padding(3, 3, 0, 3);
            this.textBoxSearch.Name = "textBoxSearch";
            this.textBoxSearch.Size = new Size(186, 20);
            this.textBoxSearch.TabIndex = 13;
            this.textBoxSearch.TextChanged += new EventHandler(this.textBoxSearch_TextChanged);
            // 
            // buttonSearchClear
            // 
            this.buttonSearchClear.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonSearchClear.Image = PelviRel.Properties.Resources.Remove;
            this.buttonSearchClear.Location = new Point(254, 192);
            this.buttonSearchClear.Name = "buttonSearchClear";
            this.buttonSearchClear.Size = new Size(22, 22);
            this.buttonSearchClear.TabIndex = 14;
            this.buttonSearchClear.UseVisualStyleBackColor = true;
            this.buttonSearchClear.Click += new EventHandler(this.buttonSearchClear_Click);
            // 
            // ControlInit
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panelLogin);
            this.Controls.Add(this.panelLoginHidden);
            this.Controls.Add(this.panelInit);
            this.Name = "ControlInit";
            this.Size = new Size(640, 320);
            this.panelInit.ResumeLayout(false);
            this.panelLoginHidden.ResumeLayout(false);
            this.panelLoginHidden.PerformLayout();
            this.panelLogin.ResumeLayout(false);
            this.panelLogin.PerformLayout();
            this.ResumeLayout(false);
        }
    } // class ControlInit
} // namespace PelviRel
