using System;
using System.Collections.Generic;

namespace PelviRel
{
	public class DayReport : Report
	{
		public static DayReport mLast = null;
		public static TimeSpan mPlanEquivalent = new TimeSpan(0);
		public Employee mEmployee;
		public Day mDay;
		public Day mDayNext;
		public List<Period> mPeriods = new List<Period>();
		public bool mPeriodsOk = true;
		public DateTime mDayFrom;
		public DateTime mDayTo;

		public DayReport(Employee employee, Day day, Day next)
		{
			mEmployee = employee;
			mDay = day;
			mDayNext = next;
		}

		public int GetType(DateTime entry, DateTime exit, DateTime from, DateTime to) { return 0; }
		public void Make() { }
		public void MakeEquivalent() { }
		public void ResetBalance() { }
		public string GetDayOfWeek() { return ""; }
		public string GetPlanNorm() { return ""; }
		public string GetEntry() { return ""; }
		public string GetExit() { return ""; }
	}
}
