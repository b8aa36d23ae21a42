/*
 * Computes one employee's results for one day from its presence periods: norm, work, night, pause
 * and business time, lateness, the split of overtime and running balances. Count fills the
 * inherited totals through Reset, Add and AddWork. SetBalance links each report to the previous
 * one through the static mLast, so reports have to be made day by day in date order.
 */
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
		private bool mReset = false;

		public DayReport(Employee employee, Day day, Day next)
		{
			mEmployee = employee;
			mDay = day;
			mDayNext = next;
			// Only work days outside norm mode and equivalent days get an hourly window; other
			// days span the full date from midnight to midnight.
			bool hours = (day.mType == Day.Type.Work && day.mWork != Day.Work.Norm) || day.mType == Day.Type.Equivalent;
			mDayFrom = hours ? day.GetFrom() : day.GetDate();
			mDayTo = hours ? day.GetTo() : day.GetDate().AddDays(1);
		}

		// położenie okresu względem godzin planu, w kolejności ShiftWork.GetDuration
		public int GetType(DateTime entry, DateTime exit, DateTime from, DateTime to)
		{
			// Codes: 0 the period covers the plan, 1 starts before it and ends inside, 2 lies
			// inside, 3 starts inside and ends after, 4 ends before the plan starts, 5 begins
			// after it ends.
			if(entry <= from && exit >= to) return 0;
			if(entry <= from && exit >= from) return 1;
			if(entry > from && exit < to) return 2;
			if(entry <= to && exit >= to) return 3;
			return exit <= from ? 4 : 5;
		}

		public void Make()
		{
			Count();
			SetBalance(CountBalance(), new TimeSpan(0));
		}

		public void MakeEquivalent()
		{
			Count();
			// Equivalent days add the norm to the balance and start a series at minus
			// mPlanEquivalent instead of zero.
			SetBalance(CountBalance() + mNorm, -mPlanEquivalent);
		}

		public void ResetBalance()
		{
			// Affects only the following SetBalance: the total balance restarts while the weekly
			// balance still carries over.
			mReset = true;
		}

		private void SetBalance(TimeSpan time, TimeSpan start)
		{
			// Steps back to Monday, taking Sunday as 0: Wednesday (3) gives (3 + 6) % 7 = 2 days
			// back, and Sunday gives 6.
			DateTime monday = mDay.GetDate().AddDays(-(((int) mDay.GetDayOfWeek() + 6) % 7));
			mBalance = time + ((mLast != null && !mReset) ? mLast.mBalance : start);
			// The weekly balance carries over only while the previous report falls in the same
			// week.
			mBalanceWeek = time + ((mLast != null && mLast.mDay.GetDate() >= monday) ? mLast.mBalanceWeek : new TimeSpan(0));
			mLast = this;
		}

		private void Count()
		{
			Reset();
			Day.Type type = mDay.mType;
			bool absence = type == Day.Type.Absence;
			bool precise = type == Day.Type.Work && mDay.mWork == Day.Work.Precise;

			if(type == Day.Type.Work || type == Day.Type.Equivalent || (type == Day.Type.ShiftWork && !mDay.mShiftWorkFree))
				mNorm = new TimeSpan(0, mDay.mNormTime, 0);
			else if(absence && mDay.mAbsence.IsSetTime())
				mNorm = new TimeSpan(0, mDay.mAbsenceTime, 0);

			if(type == Day.Type.ShiftWork)
			{
				Period last = mPeriods.Count > 0 ? mPeriods[mPeriods.Count - 1] : null;
				// The shift is picked from the first period's start and the last period's exit, or
				// its entry when it has no exit; with no periods a default shift from the list is
				// used.
				ShiftWork shift = last != null ? ShiftWork.GetWork(mDay, mPeriods[0].GetDateTime(), last.IsExit() ? last.Exit : last.Entry) : ShiftWork.mList[ShiftWork.mList.Count > 1 ? 1 : 0];
				mDayFrom = mDay.GetDate().AddMinutes(shift.mFrom);
				mDayTo = mDay.GetDate().AddMinutes(shift.mTo);
			}

			// The first night window starts at mNightFrom on the previous day; e.g. mNightFrom
			// 1320 gives 22:00 the day before (1320 - 1440 = -120 minutes), and the second window
			// checked below starts one day later.
			DateTime night = mDay.GetDate().AddMinutes(Settings.mNightFrom - 24 * 60);
			foreach(Period p in mPeriods)
			{
				p.Reset();
				if(!p.IsOk())
				{
					mPeriodsOk = false;
					continue;
				}

				p.mPresence = p.Time;
				if(p.IsPause())
					p.mPause = p.Time;
				if(p.IsBusiness())
					p.mBusiness = p.Time;
				if(p.IsWork() || (p.IsBusiness() && mEmployee.mExitBusiness))
				{
					// In precise mode, time before the plan start is not work unless extra hours
					// before work are allowed.
					DateTime entry = (precise && !Settings.mExtraHoursBeforeWork && p.Entry < mDayFrom) ? mDayFrom : p.Entry;
					if(p.Exit > entry)
					{
						p.mWork = p.Exit - entry;
						p.mNight = GetNight(entry, p.Exit, night) + GetNight(entry, p.Exit, night.AddDays(1));
					}
				}
				Add(p);
			}

			TimeSpan pause = new TimeSpan(0, mEmployee.mPause, 0);
			// Up to the employee's allowed pause minutes of the day's pause count as work.
			AddWork(mPause < pause ? mPause : pause);

			if(absence && !Settings.mWorkingInAbsence)
				mWork = mNight = new TimeSpan(0);
			if(absence && mDay.mAbsence.mWork)
				AddWork(mNorm);

			if((type == Day.Type.Work || type == Day.Type.ShiftWork) && mDay.mSpecialTime != Day.SpecialTime.None)
			{
				TimeSpan special = new TimeSpan(0, mDay.mSpecialTimeLength, 0);
				AddWork(special);
				if(mDay.mSpecialTime == Day.SpecialTime.Receipt)
					AddSpecialReceipt(special);
				else
					AddSpecial(special);
			}

			Event first = mPeriods.Count > 0 ? mPeriods[0].mEntry : null;
			if(precise && first != null && first.mDateTime > mDayFrom)
				mComeLate = first.mDateTime - mDayFrom;

			mWorkSum = mWork;
			bool free = type == Day.Type.Free || type == Day.Type.Holiday;
			if(mDay.mHoliday || type == Day.Type.Holiday)
				mHoliday = mWork;

			// nadgodziny: praca ponad normę
			TimeSpan over = mWork - mNorm;
			if(over.Ticks <= 0)
				return;

			// When overtime reaches the employee's threshold (mExtraHour -1 turns this off) on a
			// free day or a basic-overtime day, all of it is overtime, with no length cap.
			if(mEmployee.mExtraHour != -1 && over.TotalMinutes >= mEmployee.mExtraHour && (free || mDay.mExtraTime == Day.ExtraTime.Basic))
			{
				if(free)
					mExtra = over;
				else
					mExtraHalf = over;
			}
			else
			{
				// Otherwise overtime is capped at the day's allowed length; a type outside the
				// three cases returns and leaves work uncut.
				TimeSpan length = new TimeSpan(0, mDay.mExtraTimeLength, 0);
				if(over > length)
					over = length;

				switch(mDay.mExtraTime)
				{
					case Day.ExtraTime.ExtraHalf: mExtraHalf = over; break;
					case Day.ExtraTime.ExtraFull: mExtra = over; break;
					case Day.ExtraTime.MakeUp: mMakeUp = over; break;
					default: return;
				}
			}
			// Example: norm 480 min, work 540, cap 30, ExtraHalf: over is 30, mExtraHalf is 30,
			// and mWork ends at 510 while mWorkSum keeps 540.
			mWork -= over;
		}

		// praca w oknie nocnym zaczynającym się o night
		private static TimeSpan GetNight(DateTime from, DateTime to, DateTime night)
		{
			DateTime end = night.AddMinutes(Settings.mNightTo - Settings.mNightFrom);
			// Clamps the period to the window; when they do not overlap the result is zero.
			if(from < night)
				from = night;
			if(to > end)
				to = end;
			return to > from ? to - from : new TimeSpan(0);
		}

		public string GetDayOfWeek()
		{
			return " " + Day.GetDayOfWeek((int) mDay.GetDayOfWeek());
		}

		public string GetPlanNorm()
		{
			return GetNorm();
		}

		public string GetEntry()
		{
			return GetEventTime(mPeriods.Count > 0 ? mPeriods[0].mEntry : null);
		}

		public string GetExit()
		{
			return GetEventTime(mPeriods.Count > 0 ? mPeriods[mPeriods.Count - 1].mExit : null);
		}

		private string GetEventTime(Event e)
		{
			if(e != null)
				return e.GetTime();
			// Empty only for a day with no periods and no norm; otherwise a missing event shows as
			// "brak".
			return (mPeriods.Count > 0 || mNorm.Ticks != 0) ? "brak" : "";
		}
	}
}
