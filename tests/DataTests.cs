/*
 * Tests that round-trip model rows through the database: employees inserted with SqlBase.Insert
 * and reread by Employee.Select, partial updates of Absence, plans, corrected events, parameters
 * and the database version check. Each test starts from a fresh database from TestSetup.NewBase.
 * Tests that change static Settings restore them in finally.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace PelviRel.Tests
{
	public class DataTests
	{
		// Pracownik wpisany przez SqlBase.Insert: wszystkie pola (data == null) albo tylko podane (reszta NULL).
		class NewEmployee : Employee
		{
			public void Add(string[] fields, string[] data)
			{
				// With null data, SetData copies every field of the object into mData, so the row
				// matches the object; with given data, only those columns are filled.
				Insert("Employees", fields, data ?? SetData());
			}
		}

		static readonly string[] mFields = { "Name", "Surname", "Number", "Office", "ExtraHour", "Pause", "PauseFree", "ExitBusiness", "LeaveDays", "Password", "Exempt" };

		static Employee Find(string surname)
		{
			Employee.mList.Clear();
			Employee.Select();
			// The list is cleared first so Select does not add to rows read earlier.
			return Employee.mList.Find(e => e.mSurname == surname);
		}

		[Fact]
		public void InsertedEmployeeIsListedAndPasswordUpdated()
		{
			string folder = TestSetup.NewBase();
			NewEmployee jan = new NewEmployee { mName = "Jan", mSurname = "Kowalski", mNumber = "007", mPause = 30 };
			jan.mLeaveDays.SetData("24:26");
			jan.Add(mFields, null);
			Assert.NotEqual(0, jan.mId);

			Employee read = Find("Kowalski");
			Assert.Equal(jan.mId, read.mId);
			Assert.Equal("Jan", read.mName);
			Assert.Equal("007", read.mNumber);
			Assert.Equal(30, read.mPause);
			// ExtraHour -1 and ExitBusiness true are the object's defaults and were inserted
			// unchanged.
			Assert.Equal(-1, read.mExtraHour);
			Assert.True(read.mExitBusiness);
			Assert.Equal(26, read.mLeaveDays.GetCount(2024));

			read.mPassword = "abc";
			// Only the Password column is written.
			read.Update(Employee.Base.Password);
			Assert.Equal("abc", Find("Kowalski").mPassword);

			// Brak folderu bazy działa jak niedostępny serwer.
			Settings.mBaseSource = folder + "-missing";
			Assert.False(SqlBase.Init());
		}

		[Fact]
		public void NullColumnsReadAsDefaults()
		{
			TestSetup.NewBase();
			new NewEmployee().Add(new string[] { "Surname" }, new string[] { "Nowak" });
			Employee nowak = Find("Nowak");
			Assert.Equal("", nowak.mNumber);
			// Columns left NULL read back as the same defaults.
			Assert.Equal(-1, nowak.mExtraHour);
			Assert.Equal(0, nowak.mPause);
			Assert.True(nowak.mExitBusiness);
		}

		[Fact]
		public void UpdateWritesOnlyChangedFields()
		{
			TestSetup.NewBase();
			Absence.mList.Clear();
			Absence first = new Absence { mName = "Urlop", mCode = "U", mNorm = true, mLeaveDays = true };
			// first keeps the values it inserted as its base, and second keeps the values it read.
			first.Insert();
			Absence.mList.Clear();
			Absence.Select();
			Absence second = Absence.mList[0];

			first.mName = "Urlop wypoczynkowy";
			// Only Name differs from first's base, so only Name is written.
			first.Update();
			second.mCode = "UW";
			second.Update();
			// first has no changes left, so it sends nothing and cannot overwrite Code with its
			// stale "U".
			first.Update();

			Absence.mList.Clear();
			Absence.Select();
			Absence read = Absence.mList[0];
			Assert.Equal("Urlop wypoczynkowy", read.mName);
			Assert.Equal("UW", read.mCode);
			Assert.True(read.mNorm);
			Assert.False(read.mWork);
			Assert.True(read.mLeaveDays);
		}

		[Fact]
		public void PlanIsReadBackByMonth()
		{
			TestSetup.NewBase();
			NewEmployee jan = new NewEmployee();
			jan.Add(mFields, null);
			Plan plan = new Plan(jan, 2026, 2);
			plan.mDays[27].Decode("P1E03C01E0B03CR01E");
			// This call saves the plan, giving it an Id, and the 10 comes back as 10 hours.
			plan.SetEquivalent(10);
			Assert.NotEqual(0, plan.mId);

			jan.mPlans.Clear();
			Plan read = jan.GetPlan(2026, 2);
			Assert.Equal(plan.mId, read.mId);
			Assert.Equal("P1E03C01E0B03CR01E", read.mDays[27].mDayCode);
			Assert.Equal(Day.Type.Free, read.mDays[26].mType);
			Assert.Equal(new TimeSpan(10, 0, 0), read.mEquivalentTime);
			// A month with no stored plan gives an unsaved plan with mId 0.
			Assert.Equal(0, jan.GetPlan(2026, 3).mId);
		}

		[Fact]
		public void EventIsReadBackCorrected()
		{
			TestSetup.NewBase();
			DateTime today = DateTime.Today;
			// The corrected time and type differ from the original ones, and the asserts show both
			// pairs are stored separately.
			Event entry = new Event { mDateTimeOriginal = today.AddHours(8), mCardNumber = 5000000001, mEmployeeId = 3, mScannerId = 2, mStatus = Event.Status.Added };
			entry.mDateTime = today.AddHours(8).AddMinutes(5);
			entry.mType = Event.Type.Exit;
			entry.Insert();

			Event.Select(today, today);
			Event read = Event.Get(3, today, today.AddDays(1))[0];
			Assert.NotSame(entry, read);
			Assert.Equal(today.AddHours(8).AddMinutes(5), read.mDateTime);
			Assert.Equal(today.AddHours(8), read.mDateTimeOriginal);
			Assert.Equal(Event.Type.Exit, read.mType);
			Assert.Equal(Event.Type.Entry, read.mTypeOriginal);
			// The card number is above the int range and reads back whole as a long.
			Assert.Equal(5000000001, read.mCardNumber);
			Assert.Equal(Event.Status.Added, read.mStatus);
		}

		[Fact]
		public void ParametersFillSettings()
		{
			TestSetup.NewBase();
			int work = Settings.mWorkMax, pause = Settings.mPauseMax;
			bool hidden = Settings.mLoginHiddenVE, extra = Settings.mExtraHoursDouble;
			try
			{
				Parameter.Set("PauseMax", "30");
				// The second Set updates the existing row instead of adding one, so the reread
				// gives 45.
				Parameter.Set("PauseMax", "45");
				Parameter.Set("LoginHiddenVE", "True");
				Parameter.Set("ExtraHoursDouble", "1");
				Parameter.Set("TrialStart", "2026-01-05");
				// Zeroing the values in memory proves Select takes them from the table.
				Settings.mPauseMax = 0;
				Parameter.mTrialStart = "";
				Parameter.Select();
				Assert.Equal(45, Settings.mPauseMax);
				// WorkMax has no row, so it keeps its value.
				Assert.Equal(work, Settings.mWorkMax);
				Assert.True(Settings.mLoginHiddenVE);
				Assert.True(Settings.mExtraHoursDouble);
				Assert.Equal("2026-01-05", Parameter.mTrialStart);
			}
			finally
			{
				Settings.mWorkMax = work;
				Settings.mPauseMax = pause;
				Settings.mLoginHiddenVE = hidden;
				Settings.mExtraHoursDouble = extra;
			}
		}

		[Fact]
		public void OlderBaseVersionStopsProgram()
		{
			TestSetup.NewBase();
			Parameter.Select();
			Assert.True(SqlBaseUtility.Check());
			// Version compares numerically by component, so 1.100 ranks above 1.9, although a text
			// comparison would put it below.
			Parameter.Set("BaseVersion", "1.100");
			Assert.True(SqlBaseUtility.Check());

			Parameter.Set("BaseVersion", "1.9");
			// Check closes Settings.mFormMain, so a throwaway FormMain is created and the real one
			// is restored in finally.
			FormMain main = Settings.mFormMain;
			Timer timer = new Timer { Interval = 200 };
			// Closes the warning box, which is the form opened last.
			timer.Tick += (s, e) => Application.OpenForms[Application.OpenForms.Count - 1].Close();
			try
			{
				new FormMain();
				timer.Start();
				Assert.False(SqlBaseUtility.Check());
			}
			finally
			{
				timer.Stop();
				Settings.mFormMain = FormMain.mInstance = main;
			}
		}
	}
}
