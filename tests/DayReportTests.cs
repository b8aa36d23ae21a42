/*
 * Tests for per-day work-time reports. Days are built from plan codes with Day.Decode and events
 * from short strings like "E8:00"; Period.Get groups the events and DayReport.Make computes
 * presence, work, pause, lateness, overtime, night time and balances. ReportJob goes through the
 * database and Employee.MakeReport, while the other tests build reports in memory. DayReport.mLast
 * carries the balance from one report to the next, so tests that check balances clear it first.
 * Tests that change Settings flags reset them in finally.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace PelviRel.Tests
{
	public class DayReportTests
	{
		// 2.03.2026 is a Monday
		static Day D(int day, string code)
		{
			Day d = new Day(null, 2026, 3, day);
			d.Decode(code);
			return d;
		}

		// events as "E8:00" entry, "X16:00" exit, "B10:00" business exit; hours may pass 24 or go below 0
		static List<Event> Events(int day, string[] events)
		{
			List<Event> list = new List<Event>();
			foreach(string s in events)
			{
				// "X16:00" gives {"16","00"}, so 960 minutes are added to midnight. "E-2:00" gives
				// -120 minutes, which is 22:00 of the day before, and "X30:00" is 6:00 of the next
				// day.
				string[] t = s.Substring(1).Split(':');
				Event e = new Event(new DateTime(2026, 3, day).AddMinutes(int.Parse(t[0]) * 60 + int.Parse(t[1])));
				// Any letter other than E or X becomes a business exit.
				e.mType = s[0] == 'E' ? Event.Type.Entry : s[0] == 'X' ? Event.Type.Exit : Event.Type.ExitBusiness;
				e.mEmployeeId = 1;
				list.Add(e);
			}
			return list;
		}

		static DayReport R(Employee emp, Day day, params string[] events)
		{
			DayReport r = new DayReport(emp, day, null);
			// Periods must be in place before Make, which computes everything from them.
			r.mPeriods.AddRange(Period.Get(Events(day.mDay, events)));
			r.Make();
			return r;
		}

		static TimeSpan H(double hours) { return TimeSpan.FromHours(hours); }
		static TimeSpan M(int minutes) { return TimeSpan.FromMinutes(minutes); }

		const string Precise = "P1E03C01E0NN";	// 8:00-16:00, norm 8:00

		[Fact]
		public void ReportJob()
		{
			TestSetup.NewBase();
			Employee emp = new Employee { mId = 7 };
			Plan plan = new Plan(emp, 2025, 3);
			plan.mDays[4].Decode("P1E03C01E0B000N");	// Wed 5.03.2025
			plan.mDays[5].Decode(Precise);
			plan.mDays[6].Decode("SNN");
			plan.Update();
			plan = new Plan(new Employee { mId = 8 }, 2025, 3);
			plan.mDays[6].Decode(Precise);	// Fri 7.03.2025
			plan.mDays[9].Decode(Precise);	// Mon 10.03.2025
			plan.Update();
			// "employee day event", events as in Events(), business exits only for employee 8
			foreach(string s in new[] { "7 3 E8:00", "7 3 X17:00", "7 5 E8:20", "7 5 X12:00", "7 5 E12:30", "7 5 X18:00", "7 7 E22:00", "7 8 X6:00",
				"8 7 E8:00", "8 7 X17:00", "8 9 E23:00", "8 10 B9:00", "8 10 E10:00", "8 10 X16:00" })
			{
				// Splitting on space and colon turns "7 5 E8:20" into {"7","5","E8","20"}, so t[2]
				// holds the type letter and the hour.
				string[] t = s.Split(' ', ':');
				DateTime time = new DateTime(2025, 3, int.Parse(t[1]), int.Parse(t[2].Substring(1)), int.Parse(t[3]), 0);
				Event e = new Event { mDateTime = time, mDateTimeOriginal = time, mEmployeeId = int.Parse(t[0]) };
				e.mType = e.mTypeOriginal = t[2][0] == 'E' ? Event.Type.Entry : t[2][0] == 'X' ? Event.Type.Exit : Event.Type.ExitBusiness;
				e.Insert();
			}

			ShiftWork.Set();
			emp = new Employee { mId = 7, mPause = 15, mExtraHour = 60 };
			DateTime from = new DateTime(2025, 3, 5), to = new DateTime(2025, 3, 7, 23, 59, 59);
			// Events are read one day past the range so a night period that ends after midnight is
			// included.
			Event.Select(from, to.AddDays(1));
			emp.MakeReport(from, to);

			Assert.Equal(3, emp.mReport.Count);
			DayReport wed = emp.mReport[0], thu = emp.mReport[1], fri = emp.mReport[2];
			Assert.Equal(" śro", wed.GetDayOfWeek());
			Assert.Equal(3, wed.mPeriods.Count);
			Assert.Equal("8:20", wed.GetEntry());
			Assert.Equal("18:00", wed.GetExit());
			// Presence runs from entry to exit, 8:20 to 18:00; minus the 0:30 pause plus the
			// 15-minute allowance leaves 9:25, split into 8:00 of work and 1:25 of overtime.
			Assert.Equal("9:40", wed.GetPresence());
			Assert.Equal("8:00", wed.GetWork());
			Assert.Equal("0:30", wed.GetPause());
			Assert.Equal("0:20", wed.GetComeLate());
			Assert.Equal("1:25", wed.GetExtraHalf());
			Assert.Equal("brak", thu.GetEntry());
			Assert.Equal("8:00", thu.GetPlanNorm());
			// The balance is cumulative: 1:25 carried from Wednesday minus the unworked 8:00 norm.
			Assert.Equal("-6:35", thu.GetBalance());
			Assert.Equal("22:00", fri.GetEntry());
			Assert.Equal("8:00", fri.GetNight());
			Assert.Equal(new DateTime(2025, 3, 7, 22, 0, 0), fri.mDayFrom);

			Report sum = emp.mSummary;
			// Presence is 9:40 + 8:00 and work is 8:00 + 8:00; the summary balance is the last
			// day's running balance.
			Assert.Equal("17:40", sum.GetPresence());
			Assert.Equal("16:00", sum.GetWork());
			Assert.Equal("0:20", sum.GetComeLate());
			Assert.Equal("8:00", sum.GetNight());
			Assert.Equal("-6:35", sum.GetBalance());
			Assert.Equal(fri.mBalance, sum.mBalance);

			// from a Sunday: the week's balance counts from its Monday; a night period moved to Monday keeps its chained periods there
			emp = new Employee { mId = 8 };
			from = new DateTime(2025, 3, 9);
			to = new DateTime(2025, 3, 10, 23, 59, 59);
			Event.Select(from, to.AddDays(1));
			emp.MakeReport(from, to);
			Assert.Equal(2, emp.mReport.Count);
			// The Friday before worked 9 hours against an 8-hour norm with no overtime right, so
			// the Sunday week balance starts at +1:00.
			Assert.Equal(H(1), emp.mReport[0].mBalanceWeek);
			Assert.Equal(3, emp.mReport[1].mPeriods.Count);
		}

		[Fact]
		public void PauseAllowanceBusinessAndMissingExit()
		{
			Employee emp = new Employee { mPause = 15 };
			DayReport r = R(emp, D(3, Precise), "E8:00", "X12:00", "E12:30", "X16:30");
			// 8:00 to 16:30 is 8.5 hours. Removing the 0.5 pause and adding back the 15-minute
			// allowance gives 8.25 hours, which is 0.25 over the 8-hour norm.
			Assert.Equal(H(8.5), r.mPresence);
			Assert.Equal(H(0.5), r.mPause);
			Assert.Equal(H(8.25), r.mWork);
			Assert.Equal(H(0.25), r.CountBalance());
			Assert.Equal(H(0.5), r.mPeriods[1].mPause);
			Assert.True(r.mPeriodsOk);

			emp = new Employee();
			r = R(emp, D(3, Precise), "E8:00", "B10:00", "E12:00", "X16:00");
			Assert.Equal(H(2), r.mBusiness);
			// By default the 10:00 to 12:00 business exit counts as work: 2 + 2 + 4 = 8 hours.
			Assert.Equal(H(8), r.mWork);
			emp.mExitBusiness = false;
			r = R(emp, D(3, Precise), "E8:00", "B10:00", "E12:00", "X16:00");
			Assert.Equal(H(2), r.mBusiness);
			Assert.Equal(H(6), r.mWork);
			// Presence still spans entry to exit, including the business time.
			Assert.Equal(H(8), r.mPresence);

			r = R(emp, D(3, Precise), "E8:00");
			Assert.False(r.mPeriodsOk);
			Assert.Equal(H(0), r.mPresence);
			Assert.Equal("brak", r.GetExit());
			// An empty day with no events shows "" instead of "brak".
			Assert.Equal("", R(emp, D(1, "")).GetExit());
		}

		[Fact]
		public void LatenessAndTimeBeforeWork()
		{
			Employee emp = new Employee();
			DayReport r = R(emp, D(3, Precise), "E8:20", "X16:00");
			Assert.Equal(M(20), r.mComeLate);
			// Coming at 7:30 is not late, and work is clipped to the 8-hour plan unless
			// ExtraHoursBeforeWork is set.
			r = R(emp, D(3, Precise), "E7:30", "X16:00");
			Assert.Equal(H(0), r.mComeLate);
			Assert.Equal(H(8.5), r.mPresence);
			Assert.Equal(H(8), r.mWork);
			Settings.mExtraHoursBeforeWork = true;
			try { Assert.Equal(H(8.5), R(emp, D(3, Precise), "E7:30", "X16:00").mWork); }
			finally { Settings.mExtraHoursBeforeWork = false; }
			// a range day neither clips nor counts lateness
			r = R(emp, D(3, "R1E03C01E0NN"), "E7:30", "X16:20");
			Assert.Equal(H(0), r.mComeLate);
			// 7:30 to 16:20 is 530 minutes, all counted as work.
			Assert.Equal(M(530), r.mWork);
		}

		[Fact]
		public void AbsenceKinds()
		{
			Employee emp = new Employee();
			Day day = D(3, "");
			day.mType = Day.Type.Absence;
			day.mAbsenceTime = 480;
			day.mAbsence = new Absence { mNorm = true };
			DayReport r = R(emp, day);
			Assert.Equal(H(8), r.mNorm);
			// This absence carries an 8-hour norm with nothing worked, so the balance is -8 hours.
			Assert.Equal(H(-8), r.CountBalance());
			Assert.Equal("brak", r.GetEntry());
			day.mAbsence = new Absence { mWork = true };
			r = R(emp, day, "E8:00", "X12:00");
			// A work absence counts its 480 minutes as work, so the 4 attended hours add nothing
			// and the balance is 0.
			Assert.Equal(H(8), r.mWork);
			Assert.Equal(H(0), r.CountBalance());
			Settings.mWorkingInAbsence = true;
			// With WorkingInAbsence, the 4 attended hours are added to the absence's 8.
			try { Assert.Equal(H(12), R(emp, day, "E8:00", "X12:00").mWork); }
			finally { Settings.mWorkingInAbsence = false; }
			day.mAbsence = new Absence();
			r = R(emp, day, "E8:00", "X12:00");
			Assert.Equal(H(0), r.mNorm);
			Assert.Equal(H(0), r.mWork);
			// A plain absence has no norm and no work, although presence still shows the 4
			// attended hours.
			Assert.Equal(H(4), r.mPresence);
		}

		[Fact]
		public void OvertimeKindsAndRight()
		{
			Employee emp = new Employee();
			string[] ten = { "E8:00", "X18:00" };
			Day basic = D(3, "P1E03C01E0B000N");
			DayReport r = R(emp, basic, ten);
			Assert.Equal(H(10), r.mWork);	// no right
			emp.mExtraHour = 180;
			Assert.Equal(H(10), R(emp, basic, ten).mWork);	// less than the employee's minimum
			emp.mExtraHour = 60;
			r = R(emp, basic, ten);
			// With a 60-minute minimum, the 2 hours past the 8-hour norm become half-rate
			// overtime; mWorkSum keeps the full 10.
			Assert.Equal(H(8), r.mWork);
			Assert.Equal(H(2), r.mExtraHalf);
			Assert.Equal(H(10), r.mWorkSum);
			Assert.Equal(H(2), r.CountBalance());

			r = R(emp, D(3, "P1E03C01E0E03CN"), ten);
			Assert.Equal(H(1), r.mExtra);
			Assert.Equal(H(9), r.mWork);
			r = R(emp, D(3, "P1E03C01E0M03CN"), ten);
			Assert.Equal(H(1), r.mMakeUp);

			r = R(emp, D(7, ""), ten);
			// On this Saturday with an empty code, all 10 hours count as overtime and none as
			// work.
			Assert.Equal(H(10), r.mExtra);
			Assert.Equal(H(0), r.mWork);
			Assert.Equal(H(0), r.mHoliday);
			r = R(emp, D(3, "HP1E03C01E0NN"), ten);
			Assert.Equal(H(10), r.mHoliday);
			Assert.Equal(H(10), r.mWork);

			r = R(emp, D(3, "P1E03C01E0NS03C"), "E8:00", "X16:00");
			Assert.Equal(H(9), r.mWork);
			// Attending 8:00 to 16:00 gives 9 hours of work, 1 of them special.
			Assert.Equal(H(1), r.mSpecial);
		}

		[Fact]
		public void NightAndShift()
		{
			// The shifts are given in minutes: 6:00-14:00, 14:00-22:00 and 22:00-6:00.
			ShiftWork.Set("360:840|840:1320|1320:360");
			Employee emp = new Employee();
			DayReport r = R(emp, D(3, "N1E0NN"), "E-2:00", "X6:00", "E21:00", "X23:00");
			Assert.Equal(H(9), r.mNight);
			// The periods last 8 + 2 = 10 hours, and 9 of them fall in night time.
			Assert.Equal(H(10), r.mWork);

			r = R(emp, D(3, "SNN"), "E21:30", "X30:00");
			// An entry at 21:30 is matched to the 22:00-6:00 shift, and the day spans that shift.
			Assert.Equal(new DateTime(2026, 3, 3, 22, 0, 0), r.mDayFrom);
			Assert.Equal(new DateTime(2026, 3, 4, 6, 0, 0), r.mDayTo);
			Assert.Equal(H(8), r.mNight);
			Assert.Equal(H(8), r.mNorm);
			Assert.Equal(H(0), R(emp, D(3, "SFNN")).mNorm);

			// the night shift listed first; a single shift that the period misses
			ShiftWork.Set("1320:360|360:840|840:1320");
			Assert.Equal(new DateTime(2026, 3, 3, 6, 0, 0), R(emp, D(3, "SNN"), "E6:00", "X14:00").mDayFrom);
			ShiftWork.Set("360:840");
			Assert.Equal(new DateTime(2026, 3, 3, 6, 0, 0), R(emp, D(3, "SNN"), "E20:00", "X22:00").mDayFrom);
			Assert.Equal(new DateTime(2026, 3, 3, 6, 0, 0), R(emp, D(3, "SNN")).mDayFrom);
			ShiftWork.Set("360:840|840:1320|1320:360");

			DateTime f = new DateTime(2026, 3, 3, 8, 0, 0), t = f.AddHours(8);
			// The return value classifies a span against the range f..t: 0 covers it, 1 starts
			// before and ends inside, 2 lies inside, 3 starts inside and ends after, 4 lies wholly
			// before, 5 wholly after.
			Assert.Equal(0, r.GetType(f.AddHours(-1), t.AddHours(1), f, t));
			Assert.Equal(1, r.GetType(f.AddHours(-9), f.AddHours(1), f, t));
			Assert.Equal(2, r.GetType(f.AddHours(1), t.AddHours(-1), f, t));
			Assert.Equal(3, r.GetType(f.AddHours(1), t.AddHours(1), f, t));
			Assert.Equal(4, r.GetType(f.AddHours(-3), f.AddHours(-1), f, t));
			Assert.Equal(5, r.GetType(t.AddHours(1), t.AddHours(3), f, t));
		}

		[Fact]
		public void BalanceResetAndWeek()
		{
			Employee emp = new Employee();
			DayReport.mLast = null;
			DayReport thu = R(emp, D(5, Precise), "E8:00", "X17:00");
			DayReport fri = new DayReport(emp, D(6, Precise), null);
			fri.mPeriods.AddRange(Period.Get(Events(6, new[] { "E8:00", "X18:00" })));
			// ResetBalance before Make starts the running balance from zero for this day, while
			// the week balance keeps adding up.
			fri.ResetBalance();
			fri.Make();
			DayReport mon = R(emp, D(9, Precise), "E8:00", "X16:00");
			Assert.Equal(H(1), thu.mBalance);
			Assert.Equal(H(2), fri.mBalance);
			// Friday's balance is only its own 10 - 8 hours, while the week total is Thursday's 1
			// plus Friday's 2.
			Assert.Equal(H(3), fri.mBalanceWeek);
			Assert.Equal(H(2), mon.mBalance);
			// Monday carries the balance of 2, but its week total restarts at 0 because it worked
			// exactly the norm.
			Assert.Equal(H(0), mon.mBalanceWeek);
			Assert.Same(mon, DayReport.mLast);
		}

		[Fact]
		public void EquivalentMonth()
		{
			Employee emp = new Employee();
			DayReport.mLast = null;
			DayReport.mPlanEquivalent = H(16);
			DayReport a = new DayReport(emp, D(3, "E1E03C01E0"), null);
			a.mPeriods.AddRange(Period.Get(Events(3, new[] { "E8:00", "X18:00" })));
			a.MakeEquivalent();
			DayReport b = new DayReport(emp, D(4, "E1E03C01E0"), null);
			b.mPeriods.AddRange(Period.Get(Events(4, new[] { "E8:00", "X16:00" })));
			b.MakeEquivalent();
			Assert.Equal(new DateTime(2026, 3, 3, 8, 0, 0), a.mDayFrom);
			// The first day sets the 16-hour month equivalent against its 10 worked hours (-6);
			// the next day adds its 8 hours, reaching 2.
			Assert.Equal(H(-6), a.mBalance);
			Assert.Equal(H(2), b.mBalance);
		}
	}
}
