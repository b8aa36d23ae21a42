/*
 * xUnit tests that drive sign-in, the settings dialog, module switching, trial and licence checks,
 * and update detection against a fresh database from TestSetup.NewBase. Rows are written directly
 * through a SqlBase subclass and reread by each model's Select. Private form fields and handlers
 * are reached by reflection. Modal message boxes are closed by a WinForms timer, whose ticks run
 * inside the box's own message loop.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace PelviRel.Tests
{
	public class AppTests
	{
		// Wiersz tabeli zapisany przez SqlBase.Insert.
		class Row : SqlBase
		{
			/// <summary>
			/// Inserting in the constructor leaves mId holding the new row's Id.
			/// </summary>
			public Row(string table, string[] fields, params string[] data) { Insert(table, fields, data); }
		}

		static Employee SignIn(string password)
		{
			TestSetup.NewBase();
			// The password is stored in the form given by Helper.ConvertPassword, so Login with
			// the plain text has to match it.
			new Row("Employees", new string[] { "Name", "Surname", "Password", "Exempt" }, "Jan", "Kowalski", Helper.ConvertPassword(password), "0");
			Employee.mList.Clear();
			Employee.Select();
			// FullName puts the surname before the name.
			Employee employee = Employee.mList.Find(e => e.FullName == "Kowalski Jan");
			Assert.True(employee.Login(password));
			return employee;
		}

		static T Field<T>(object form, string name)
		{
			// Reads a private instance field, such as a designer-created control.
			return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		[Fact]
		public void SignInNamesEmployeeInTitle()
		{
			using (FormMain form = new FormMain())
			{
				Employee employee = SignIn("tajne");
				Assert.Contains("[Kowalski Jan]", form.Text);
				Assert.Same(employee, Employee.mLoged);

				// karty wszystkich pracowników: własna, cudza i wolna
				Row nowak = new Row("Employees", new string[] { "Name", "Surname", "Exempt" }, "Anna", "Nowak", "0");
				string[] fields = { "Number", "VirtualNumber", "Employee" };
				new Row("Cards", fields, "1", "001", employee.mId.ToString());
				new Row("Cards", fields, "2", "002", nowak.mId.ToString());
				// A null Employee is bound as NULL, which makes this the free card.
				new Row("Cards", fields, "3", "003", null);
				Employee.mList.Clear();
				Employee.Select();
				Card.Select();
				Assert.Equal("001", Employee.Get(employee.mId).GetCard());
				Assert.Equal("002", Employee.Get(nowak.mId).GetCard());
				Assert.True(Card.Exist(2));
				Assert.Equal("003", Card.GetFree()[0].VirtualNumber);
				// The title and mLoged are reset by hand so the test can see that a failed login
				// sets neither.
				form.Text = Settings.mName;
				Employee.mLoged = null;
				Assert.False(employee.Login("zle"));
				Assert.Null(Employee.mLoged);
				Assert.DoesNotContain("Kowalski", form.Text);
			}
		}

		[Fact]
		public void SettingsChangePassword()
		{
			using (FormMain main = new FormMain())
			using (FormSettings form = new FormSettings())
			{
				SignIn("stare");
				Field<CheckBox>(form, "checkBoxPasswordSet").Checked = true;
				Field<TextBox>(form, "textBoxPassword").Text = "nowe";
				Field<TextBox>(form, "textBoxPasswordRepeat").Text = "inne";
				MethodInfo ok = typeof(FormSettings).GetMethod("buttonOk_Click", BindingFlags.NonPublic | BindingFlags.Instance);
				// zamyka komunikat o błędnym powtórzeniu hasła
				string message = null;
				// Every 200 ms the tick closes the first open form other than the two under test
				// and records its caption.
				Timer timer = new Timer();
				timer.Interval = 200;
				timer.Tick += delegate
				{
					foreach (Form open in Application.OpenForms)
						if (open != main && open != form) { message = open.Text; open.Close(); break; }
				};
				timer.Start();
				ok.Invoke(form, new object[] { null, EventArgs.Empty });
				// Disposed here so it cannot close forms opened later.
				timer.Dispose();
				Assert.Equal("Hasło", message);
				// DialogResult stays None, so the dialog would stay open.
				Assert.Equal(DialogResult.None, form.DialogResult);

				Field<TextBox>(form, "textBoxPasswordRepeat").Text = "nowe";
				ok.Invoke(form, new object[] { null, EventArgs.Empty });
				Assert.Equal(DialogResult.OK, form.DialogResult);
				Employee.mList.Clear();
				Employee.Select();
				Assert.False(Employee.mList[0].Login("stare"));
				Assert.True(Employee.mList[0].Login("nowe"));
			}
		}

		[Fact]
		public void ModuleSelectAndSave()
		{
			Expert.mModuleRCP = Expert.mTrial = false;
			DataStream saved = new DataStream();
			saved.AddGroup("Report");
			saved.AddData("Template", "Mój");
			saved.EndGroup();
			// Loaded before the modules exist, so ControlReport.mData already holds the saved
			// template when the report module reads it.
			Module.Load(saved.mRoot);
			using (FormMain form = new FormMain())
			{
				form.Show();
				SignIn("tajne");
				Module.InitModules();
				// Hide acts on controls already in the panel; Set then adds the new modules hidden
				// and docked.
				Module.Hide();
				Module.Set();
				Module.Select("Plans");
				ControlModule report = Module.mList[0], plans = Module.mList[1];
				Assert.True(plans.Visible);
				Assert.False(report.Visible);

				DataStream stream = new DataStream();
				Module.Save(stream);
				DataStreamGroup modules = (DataStreamGroup)stream.mRoot.mItems[0];
				Assert.Equal("Modules", modules.mName);
				// Plans was shown, so it writes its own data; Report was never shown, so its
				// parked group is written unchanged after it.
				Assert.Equal(new string[] { "Plans", "Report" }, modules.mItems.ConvertAll(i => i.mName));
				Assert.Equal("Mój", ((DataStreamGroup)modules.mItems[1]).mItems[0].GetString(0));

				Module.Select("Report");
				Assert.True(report.Visible);
				Assert.False(plans.Visible);
				stream = new DataStream();
				Module.Save(stream);
				modules = (DataStreamGroup)stream.mRoot.mItems[0];
				// Once both modules have been shown, they save in list order.
				Assert.Equal(new string[] { "Report", "Plans" }, modules.mItems.ConvertAll(i => i.mName));
				// Showing the report module applied the template from the loaded group.
				Assert.Equal("Mój", report.mTemplateActive);
			}
		}

		[Fact]
		public void TrialAndLicence()
		{
			using (FormMain form = new FormMain())
			{
				TestSetup.NewBase();
				// Clearing the field before Select shows the value is read from the table.
				Parameter.mTrialStart = "";
				Parameter.Select();
				Licence.Select();
				Expert.CheckTrial();
				Assert.True(Expert.mTrial);
				Assert.False(Expert.mModuleVE);
				Assert.True(Expert.IsActiveModuleRcp());
				Expert.SetTrialFormInfo(form);
				Assert.Contains("pozostało dni: 30", form.Text);
				Parameter.mTrialStart = "";
				Parameter.Select();
				// The trial start was stored in the table during the first check.
				Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), Parameter.mTrialStart);

				// A start 31 days back lies past the 30 days reported above.
				Parameter.Set("TrialStart", DateTime.Today.AddDays(-31).ToString("yyyy-MM-dd"));
				Parameter.Select();
				Expert.CheckTrial();
				Assert.False(Expert.mTrial);
				Assert.False(Expert.mModuleVE);
				Assert.False(Expert.IsActiveModuleRcp());

				// Key is bracketed because it is a reserved word in SQL.
				string[] fields = { "Module", "[Key]" };
				new Row("Licences", fields, "ve", Convert.ToBase64String(new byte[256]));
				new Row("Licences", fields, "rcp", "klucz");
				Licence.Select();
				// Licence keys that do not verify leave both modules off.
				Expert.CheckTrial();
				Assert.False(Expert.mModuleVE);
				Assert.False(Expert.mModuleRCP);
			}
		}

		[Fact]
		public void UpdateOfferedForNewerVersion()
		{
			TestSetup.NewBase();
			// A version newer than the running one offers an update; the running version itself
			// does not.
			Parameter.Set("Version", "3.0.10");
			Parameter.mVersion = "";
			Parameter.Select();
			Assert.True(FormMain.IsUpdate());
			Parameter.Set("Version", Settings.mVersion);
			Parameter.Select();
			Assert.False(FormMain.IsUpdate());
		}
	}
}
