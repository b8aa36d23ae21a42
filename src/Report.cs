/*
 * Accumulates named TimeSpan totals for a stretch of time. Each total can be added to, merged from
 * another report, reset, and shown as signed hours and minutes. Add folds another report into this
 * one. CountBalance derives a balance from the work totals and the norm. The Get methods return an
 * empty string for a zero total, so blank cells mean nothing was recorded.
 */
using System;
using System.Windows.Forms;

namespace PelviRel
{
 	public class Report
	{
		public TimeSpan mPresence = new TimeSpan(0, 0, 0);
		public TimeSpan mNorm = new TimeSpan(0, 0, 0);
		public TimeSpan mWork = new TimeSpan(0, 0, 0);
		public TimeSpan mExtra = new TimeSpan(0, 0, 0);
		public TimeSpan mExtraHalf = new TimeSpan(0, 0, 0);
		public TimeSpan mPause = new TimeSpan(0, 0, 0);
		public TimeSpan mBusiness = new TimeSpan(0, 0, 0);
		public TimeSpan mComeLate = new TimeSpan(0, 0, 0);
		public TimeSpan mNight = new TimeSpan(0, 0, 0);
		public TimeSpan mMakeUp = new TimeSpan(0, 0, 0);
		public TimeSpan mSpecial = new TimeSpan(0, 0, 0);
		public TimeSpan mSpecialReceipt = new TimeSpan(0, 0, 0);
		public TimeSpan mHoliday = new TimeSpan(0, 0, 0);
		public TimeSpan mBalance = new TimeSpan(0, 0, 0);
		public TimeSpan mBalanceWeek = new TimeSpan(0, 0, 0);
		public TimeSpan mWorkSum = new TimeSpan(0, 0, 0);
		
		public Report()
		{			
		}
		
		/// <summary>
		/// mBalance and mBalanceWeek are not merged here. They change only through AddBalance and
		/// AddBalanceWeek, and are cleared by Reset.
		/// </summary>
		public void Add(Report report)
		{
			mPresence = mPresence.Add(report.mPresence);
			mNorm = mNorm.Add(report.mNorm);
			mWork = mWork.Add(report.mWork);
			mExtra = mExtra.Add(report.mExtra);
			mExtraHalf = mExtraHalf.Add(report.mExtraHalf);
			mPause = mPause.Add(report.mPause);
			mBusiness = mBusiness.Add(report.mBusiness);
			mComeLate = mComeLate.Add(report.mComeLate);
			mNight = mNight.Add(report.mNight);
			mMakeUp = mMakeUp.Add(report.mMakeUp);
			mSpecial = mSpecial.Add(report.mSpecial);
			mSpecialReceipt = mSpecialReceipt.Add(report.mSpecialReceipt);
			mHoliday = mHoliday.Add(report.mHoliday);
			mWorkSum = mWorkSum.Add(report.mWorkSum);
		}

		public void AddPresence(TimeSpan time) { mPresence = mPresence.Add(time); }
		public void AddNorm(TimeSpan time) { mNorm = mNorm.Add(time); }
		public void AddWork(TimeSpan time) { mWork = mWork.Add(time); }
		public void AddExtra(TimeSpan time) { mExtra = mExtra.Add(time); }
		public void AddExtraHalf(TimeSpan time) { mExtraHalf = mExtraHalf.Add(time); }
		public void AddPause(TimeSpan time) { mPause = mPause.Add(time); }
		public void AddBusiness(TimeSpan time) { mBusiness = mBusiness.Add(time); }
		public void AddComeLate(TimeSpan time) { mComeLate = mComeLate.Add(time); }
		public void AddNight(TimeSpan time) { mNight = mNight.Add(time); }
		public void AddMakeUp(TimeSpan time) { mMakeUp = mMakeUp.Add(time); }
		public void AddSpecial(TimeSpan time) { mSpecial = mSpecial.Add(time); }
		public void AddSpecialReceipt(TimeSpan time) { mSpecialReceipt = mSpecialReceipt.Add(time); }
		public void AddHoliday(TimeSpan time) { mHoliday = mHoliday.Add(time); }
		public void AddBalance(TimeSpan time) { mBalance = mBalance.Add(time); }
		public void AddBalanceWeek(TimeSpan time) { mBalanceWeek = mBalanceWeek.Add(time); }
		public void AddWorkSum(TimeSpan time) { mWorkSum = mWorkSum.Add(time); }

		/// <summary>
		/// Computes work + extra at half rate + extra + make-up - norm, adding mExtra a second time
		/// when extra hours count double. For example, 7 h work, 1 h extra and an 8 h norm give 0,
		/// or +1 h when doubled. The result is returned and not stored.
		/// </summary>
		public TimeSpan CountBalance() { return mWork + mExtraHalf + mExtra + mMakeUp - mNorm + (Settings.mExtraHoursDouble ? mExtra : new TimeSpan(0)); }

		public string GetPresence() { return GetTime(mPresence); }
		public string GetNorm() { return GetTime(mNorm); }
		public string GetWork() { return GetTime(mWork); }
		public string GetExtra() { return GetTime(mExtra); }
		public string GetExtraHalf() { return GetTime(mExtraHalf); }
		public string GetPause() { return GetTime(mPause); }
		public string GetBusiness() { return GetTime(mBusiness); }
		public string GetComeLate() { return GetTime(mComeLate); }
		public string GetNight() { return GetTime(mNight); }
		public string GetMakeUp() { return GetTime(mMakeUp); }
		public string GetSpecial() { return GetTime(mSpecial); }
		public string GetSpecialReceipt() { return GetTime(mSpecialReceipt); }
		public string GetHoliday() { return GetTime(mHoliday); }
		/// <summary>
		/// With mBalancePositive set, a zero or positive balance shows blank and only a deficit is
		/// displayed.
		/// </summary>
		public string GetBalance(bool showSeconds) { return (Settings.mBalancePositive && mBalance.TotalSeconds >= 0) ? "" : GetTime(mBalance); }
		public string GetBalance() { return (Settings.mBalancePositive && mBalance.TotalSeconds >= 0) ? "" : GetTime(mBalance); }
		/// <summary>
		/// Applies the same rule as GetBalance to the weekly balance.
		/// </summary>
		public string GetBalanceWeek(bool showSeconds) { return (Settings.mBalancePositive && mBalanceWeek.TotalSeconds >= 0) ? "" : GetTime(mBalanceWeek); }
		public string GetBalanceWeek() { return (Settings.mBalancePositive && mBalanceWeek.TotalSeconds >= 0) ? "" : GetTime(mBalanceWeek); }
		public string GetWorkSum() { return GetTime(mWorkSum); }

		public void Reset()
		{
  		mPresence = new TimeSpan(0, 0, 0);
  		mNorm = new TimeSpan(0, 0, 0);
			mWork = new TimeSpan(0, 0, 0);
			mExtra = new TimeSpan(0, 0, 0);
  		mExtraHalf = new TimeSpan(0, 0, 0);
  		mPause = new TimeSpan(0, 0, 0);
  		mBusiness = new TimeSpan(0, 0, 0);
  		mComeLate = new TimeSpan(0, 0, 0);
  		mNight = new TimeSpan(0, 0, 0);
  		mMakeUp = new TimeSpan(0, 0, 0);
  		mSpecial = new TimeSpan(0, 0, 0);
  		mSpecialReceipt = new TimeSpan(0, 0, 0);
  		mHoliday = new TimeSpan(0, 0, 0);
  		mBalance = new TimeSpan(0, 0, 0);
			mBalanceWeek = new TimeSpan(0, 0, 0);
  		mWorkSum = new TimeSpan(0, 0, 0);
		}
		
		private string GetTime(TimeSpan time)
		{			
			string sign = "";
			// Whole days are folded into hours, so 1 day 2 h shows as 26 hours instead of 2.
			int hours = time.Days * 24 + time.Hours;
			int minutes = time.Minutes;

			// TimeSpan components share the total's sign, so -1 h 30 min gives Hours -1 and
			// Minutes -30. The sign is printed once, and both parts are then made positive.
			if(hours < 0 || minutes < 0)
				sign = "-";

			hours = Math.Abs(hours);
			minutes = Math.Abs(minutes);
			// Seconds are ignored, so a span under one minute, positive or negative, shows as
			// empty.
			return (hours == 0 && minutes == 0)? "" : sign + Helper.ToTime(hours, minutes);
		}
	}
}
