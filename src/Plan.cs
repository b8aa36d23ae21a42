/*
 * Holds one employee's plan for a month as a row of the Plans table. The row has one code per day
 * plus an equivalent-time value. The constructor loads the row through Select, and the Update
 * overloads write it back through SqlBase's Insert or Update. mData follows the mFields order:
 * employee, year, month, the day codes from index 3, and the equivalent value at index 34. Plain
 * counts of work, free and absence days are derived from the Day objects for display.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace PelviRel
{
	public class Plan : SqlBase
	{
		private static string mTable = "Plans";
		/// <summary>
		/// The position of each name is the index used in mData, so D1 is at 3 and Equivalent is at
		/// 34.
		/// </summary>
		private static string[] mFields = new string[] { "Employee", "Y", "M", "D1", "D2", "D3", "D4", "D5", "D6", "D7", "D8", "D9", "D10", "D11", "D12", "D13", "D14", "D15", "D16", "D17", "D18", "D19", "D20", "D21", "D22", "D23", "D24", "D25", "D26", "D27", "D28", "D29", "D30", "D31", "Equivalent" };
		/// <summary>
		/// Stamped through Helper.SetUpdated after writes, and shared by all plans.
		/// </summary>
		public static long mUpdated = 0;
		public Employee mEmployee;
		public Day[] mDays;
		public int mMonth = 0;
		public int mYear = 0;
		public bool mEquivalent = false;
		public string mEquivalentData = "";
		public TimeSpan mEquivalentTime = new TimeSpan(0, 0, 0);

		public Plan()
		{			
		}

		public Plan(Employee employee, int year, int month)
		{
			mEmployee = employee;
			mYear = year;
			mMonth = month;
			mBase = new string[mFields.Length];
			mData = new string[mFields.Length];
			mDays = new Day[DateTime.DaysInMonth(year, month)];
			// Registers itself with the employee before loading, so the plan is listed even if no
			// row exists yet.
			mEmployee.mPlans.Add(this);
			
			for(int i = 1; i <= mDays.Length; i ++)
				mDays[i-1] = new Day(this, year, month, i);

			Select();
		}
		
		public void Update()
		{
			if(mId == 0)
				Insert(mTable, mFields, SetData());
			else
				Update(mTable, mFields, SetData());
			
			Helper.SetUpdated(ref mUpdated);
		}

		public void Update(Day day)
		{
			// When no row exists yet, the whole row is inserted instead of a single column.
			if(mId == 0)
			{
				Insert(mTable, mFields, SetData());
			}
			else
			{
				// Only the changed day's column is rewritten in an existing row.
				mData[day.mDay + 2] = day.mDayCode;
				Update(mTable, mFields, day.mDay + 2);
			}

			Helper.SetUpdated(ref mUpdated);
		}
		
		public void UpdateEquivalent()
		{
			// Helper.SetUpdated runs only on the update path here.
			if(mId == 0)
				Insert(mTable, mFields, SetData());
			else
			{
				mData[34] = mEquivalentData;
				Update(mTable, mFields, 34);
				Helper.SetUpdated(ref mUpdated);
			}
		}

		protected override string[] SetData()
		{
			mData[0] = mEmployee.mId.ToString();
			mData[1] = mYear.ToString();
			mData[2] = mMonth.ToString();
			
			// Only as many day columns as the month has are filled from mDays.
			for(int i = 0; i < mDays.Length; i ++)
				mData[i + 3] = mDays[i].mDayCode;

			mData[34] = mEquivalentData;
			return mData;
		}

		public string GetWork()
		{
			// When an equivalent time is set, it replaces the day and hour summary.
			if(mEquivalentData != "")
				return GetEquivalent();

			int days = 0;
			int work = 0;
			GetWork(ref days, ref work);
			return GetWorkInfo(days, work);
		}

		public void GetWork(ref int days, ref int work)
		{
			foreach(Day d in mDays)
				if(d.mType == Day.Type.Work)
				{
					days ++;
					work += d.mNormTime;
				}
		}
		
		public static string GetWorkInfo(int days, int work)
		{
			// Returns the day count and the hours:minutes on separate lines. The minutes are
			// padded by hand, so work = 485 gives "8:05".
			return days == 0? "" : days.ToString() + "\n" + (work/60).ToString() + ":" + ((work%60 < 10)? "0" : "") + (work%60).ToString();
		}

		public string GetFree()
		{
			int free = 0;
			GetFree(ref free);
			return GetFreeInfo(free);
		}

		public void GetFree(ref int free)
		{
			foreach(Day d in mDays)
				if(d.mType == Day.Type.Free)
					free += 1;
		}
		
		public static string GetFreeInfo(int free)
		{
			return free == 0? "" : free.ToString();
		}
		
		public string GetAbsence()
		{
			int absence = 0;
			GetAbsence(ref absence);
			return GetAbsenceInfo(absence);
		}

		public void GetAbsence(ref int absence)
		{
			foreach(Day d in mDays)
				if(d.mType == Day.Type.Absence)
					absence += 1;
		}

		public static string GetAbsenceInfo(int absence)
		{
			return absence == 0? "" : absence.ToString();
		}
		
		public void SetEquivalent(int hours)
		{
			// Zero hours clears the equivalent; any other value stores it and encodes it. Both
			// cases persist immediately.
			if(hours != 0)
			{
				mEquivalent = true;
				mEquivalentTime = new TimeSpan(hours, 0, 0);
				CodeEquivalent();
			}
			else
			{
				mEquivalent = false;
				mEquivalentData = "";
			}
			
			UpdateEquivalent();
		}
		
		public string GetEquivalent()
		{
			return Helper.ToTimeSpan(mEquivalentTime);
		}
		
		public void CodeEquivalent()
		{
			// Stored as "T" plus total minutes padded to 5 digits, so 8 hours becomes "T00480".
			mEquivalentData = "T" + ((int) mEquivalentTime.TotalMinutes).ToString("D5");
		}

		public void DecodeEquivalent(string equivalent)
		{
			if(equivalent == "")
				return;

			mEquivalentData = equivalent;
			mEquivalent = true;
			
			// Only values starting with 'T' set the time. Any other non-empty value marks the
			// equivalent as present but leaves the time unchanged.
			if(mEquivalentData[0] == 'T')
			{
				int min = int.Parse(mEquivalentData.Substring(1, 5));
				mEquivalentTime = new TimeSpan(min / 60, min % 60, 0);
			}
		}

		public void Select()
		{
			if(!Select(mTable, "Employee=" + mEmployee.mId + " AND Y=" + mYear.ToString() + " AND M=" + mMonth.ToString()))
				return;

			while(Read())
			{
				// Result column 0 is the row id, so each stored field is one column later than its
				// mData index: day i is at i + 4 and Equivalent is at 35.
				mId = GetInt(0);
															
				for(int i = 0; i < mDays.Length; i ++)
					mDays[i].Decode(GetString(i + 4));

				DecodeEquivalent(GetString(35));				
				
				// Records the values just loaded as the base row.
				SetBase(SetData());
			}
			
			CloseSelect();
		}
	}
}
