/*
 * Keeps employees from the Employees table in the static mList, each with its cards, monthly plans
 * and per-year leave allowance, and builds day-by-day work reports from those plans. Select turns
 * rows into Employee objects and records the loaded values as their base, and Update(Base) writes
 * one field back through SetData. MakeReport walks the days from the Monday on or before the start
 * date, pairs each day with the next one and totals them into a Report. A month planned in
 * equivalent mode goes to MakeReportEquivalent instead. Login checks a password against a stored
 * MD5 hex digest and records the logged-in employee, and LeaveDays packs its per-year counts into
 * one text column.
 */
using System.Collections.Generic;

namespace PelviRel
{
    public class Employee : SqlBase
    {
        public string mName = "";
        public string mSurname = "";
        public string mNumber = "";
        public string mOffice = "";
        /// <summary>
        /// -1 means no extra-hour setting: GetExtraHour shows "brak" for it and HaveExtraHour
        /// returns false.
        /// </summary>
        public int mExtraHour = -1;
        /// <summary>
        /// 0 means no pause; mPauseFree uses 0 the same way in GetPauseFree.
        /// </summary>
        public int mPause = 0;
        public int mPauseFree = 0;
        public bool mExitBusiness = true;
        public LeaveDays mLeaveDays = new LeaveDays();
        /// <summary>
        /// Lowercase 32-character hex MD5 digest that Login compares against; it holds until Select
        /// or a caller sets another.
        /// </summary>
        public string mPassword = "d4703f297aedf447c7dd85db46a3d075";
        
        public List<Card> mCards = new List<Card>();
        public List<Plan> mPlans = new List<Plan>();
        public List<DayReport> mReport = new List<DayReport>();
        public Report mSummary;

        public string FullName { get { return mSurname + " " + mName; } }
        public string FullNameReverse { get { return mName + " " + mSurname; } }
        public string FullNameBreak { get { return mSurname + "\n" + mName; } }

        public Day mDay;
        
        /// <summary>
        /// mBase and mData get one slot per mFields entry, so SetData and Update can reach a column
        /// by its Base value.
        /// </summary>
        public Employee()
        {
            mBase = new string[mFields.Length];
            mData = new string[mFields.Length];
        }

        /// <summary>
        /// Copies one field into mData as text, at its column's position in mFields, where the
        /// index equals the matching Base value. Booleans go through ToString and leave days
        /// through LeaveDays.GetData.
        /// </summary>
        protected override void SetData(int index)
        {
            switch (index)
            {
                //Tabela Name mFields[]
                case 0: mData[0] = mName; break;
                case 1: mData[1] = mSurname; break;
                case 2: mData[2] = mNumber; break;
                case 3: mData[3] = mOffice; break;
                case 4: mData[4] = mExtraHour.ToString(); break;
                case 5: mData[5] = mPause.ToString(); break;
                case 6: mData[6] = mPauseFree.ToString(); break;
                case 7: mData[7] = mExitBusiness.ToString(); break;
                case 8: mData[8] = mLeaveDays.GetData(); break;
                case 9: mData[9] = mPassword; break;
            }
        }

        /// <summary>
        /// An unchanged office returns early; a new one is also registered in the sorted Office
        /// list, which ignores empty names and duplicates.
        /// </summary>
        public void SetOffice(string office)
        {
            if (mOffice == office)
                return;

            mOffice = office;
            Office.Add(mOffice);
        }

        /// <summary>
        /// Splits at the last space: the text before it becomes the surname and the last word the
        /// name, e.g. "Doe Smith John" gives surname "Doe Smith" and name "John". With no space, or
        /// a space only at position 0, the whole text becomes the surname and the name is cleared;
        /// empty input leaves both unchanged.
        /// </summary>
        public void SetFullName(string fullName)
        {
            if (fullName == "")
                return;

            int space = fullName.LastIndexOf(' ');
            if (space > 0)
            {
                mSurname = fullName.Substring(0, space);
                mName = fullName.Substring(space + 1);
            }
            else
            {
                mSurname = fullName;
                mName = "";
            }
        }

        /// <summary>
        /// Searches mPlans in order for the year and month; when none matches, a new Plan for that
        /// month is constructed and returned.
        /// </summary>
        public Plan GetPlan(int year, int month)
        {
            foreach (Plan plan in mPlans)
                if (plan.mYear == year && plan.mMonth == month)
                    return plan;

            return new Plan(this, year, month);
        }

        /// <summary>
        /// Reuses the given plan when it already covers the month, so walking consecutive days
        /// searches mPlans only when the month changes.
        /// </summary>
        private Plan GetPlan(Plan plan, int year, int month)
        {
            return plan.mYear == year && plan.mMonth == month ? plan : GetPlan(year, month);
        }

        /// <summary>
        /// Joins the virtual card numbers with ", " in list order; no cards gives an empty string.
        /// </summary>
        public string GetCard()
        {
            string cards = "";
            for (int i = 0; i < mCards.Count; i++)
                cards += (cards != "" ? ", " : "") + mCards[i].mVirtualNumber;

            return cards;
        }

        public string GetExtraHour() { return mExtraHour != -1 ? mExtraHour.ToString() : "brak"; }
        public string GetPause() { return mPause != 0 ? mPause.ToString() : "brak"; }
        public string GetPauseFree() { return mPauseFree != 0 ? mPauseFree.ToString() : "brak"; }

        /// <summary>
        /// Absence.Reset clears the shared per-absence counters first. Afterwards each day's
        /// mAbsence.mCount holds that absence's tally for this year, and the return value is the
        /// total over all twelve monthly plans.
        /// </summary>
        public int CountAbsences(int year)
        {
            int count = 0;
            Absence.Reset();

            for (int month = 1; month <= 12; month++)
            {
                Plan plan = GetPlan(year, month);
                foreach (Day day in plan.mDays)
                    if (day.mType == Day.Type.Absence)
                    {
                        count++;
                        day.mAbsence.mCount++;
                    }
            }

            return count;
        }

        /// <summary>
        /// Sums mSpecialTimeLength, taken as minutes, over work and shift-work days marked Art188
        /// in all months of the year.
        /// </summary>
        public System.TimeSpan CountSpecial188(int year)
        {
            System.TimeSpan time = new System.TimeSpan();

            for (int month = 1; month <= 12; month++)
            {
                Plan plan = GetPlan(year, month);
                foreach (Day day in plan.mDays)
                    if ((day.mType == Day.Type.Work || day.mType == Day.Type.ShiftWork) && day.mSpecialTime == Day.SpecialTime.Art188)
                        time = time.Add(new System.TimeSpan(0, day.mSpecialTimeLength, 0)); // Specjalny czas z art.188 KP
            }

            return time;
        }

        public bool HaveExtraHour() { return mExtraHour != -1 ? true : false; }
        public bool HavePause() { return mPause != 0 ? true : false; }

        /// <summary>
        /// A range that is exactly a month, with its plan in equivalent mode, is handed over whole;
        /// every other range gets the weekly walk below.
        /// </summary>
        public void MakeReport(System.DateTime from, System.DateTime to)
        {
            if (Helper.IsMonth(from, to) && GetPlan(from.Year, from.Month).mEquivalent)
            {
                MakeReportEquivalent(from, to);
                return;
            }

            mReport.Clear();

            // Steps back to the Monday of the week that holds from, with Sunday (0) counted as the
            // week's last day: Wednesday (3) gives -2, Monday gives 0 and Sunday gives -6.
            int convert = (from.DayOfWeek!=0) ? (1-(int)from.DayOfWeek) : -6;
            System.DateTime date = from.AddDays(convert), date1, date2;
            date1 = date2 = date;
            
            Plan plan1 = GetPlan(date1.Year, date1.Month), plan2 = null;
            // Each DayReport gets its day and the day after. The next day can fall in the next
            // month, so plan2 is looked up on its own, e.g. 31 January pairs with day 1 of the
            // February plan.
            for (; date <= to; date = date.AddDays(1))
            {
                date2 = date.AddDays(1);
                plan1 = GetPlan(plan1, date.Year, date.Month);
                plan2 = GetPlan(plan1, date2.Year, date2.Month);
                mReport.Add(new DayReport(this, plan1.mDays[date.Day - 1], plan2.mDays[date2.Day - 1]));
            }
            
            // Period starts at the Monday, not at from, so it covers the lead-in days as well.
            Period.Set(this, date1, to);
            
            mSummary = new Report();
            // The static mLast is cleared so no DayReport from an earlier run carries into this
            // one.
            DayReport.mLast = null;
            foreach (DayReport daily in mReport)
            {
                // On the requested start day the running balance and the summary are reset, so
                // lead-in days before from are computed but not counted in mSummary.
                if (daily.mDay.GetDate() == from)
                {
                    daily.ResetBalance();
                    mSummary.Reset();
                }

                daily.Make();
                mSummary.Add(daily);
            }

            // The last day's balance serves as the closing balance of the whole range.
            mSummary.AddBalance(mReport[mReport.Count - 1].mBalance);
            // Drops the lead-in days so mReport starts at from; -convert is their count, e.g. 2
            // when from is a Wednesday.
            mReport.RemoveRange(0, -convert);
        }

        /// <summary>
        /// Uses only the plan of from's month and no next-day pairing, and sets
        /// DayReport.mPlanEquivalent from that plan before the days are made. A closing balance is
        /// added only if DayReport.mLast is non-null after the loop.
        /// </summary>
        public void MakeReportEquivalent(System.DateTime from, System.DateTime to)
        {
            mReport.Clear();
            Plan plan = GetPlan(from.Year, from.Month);
            for (System.DateTime date = from; date <= to; date = date.AddDays(1))
            {
                mReport.Add(new DayReport(this, plan.mDays[date.Day - 1], null));
            }

            Period.Set(this, from, to);

            mSummary = new Report();
            DayReport.mLast = null;
            DayReport.mPlanEquivalent = plan.mEquivalentTime;
            
            foreach (DayReport daily in mReport)
            {
	            daily.MakeEquivalent();
	            mSummary.Add(daily);
            }
            
            if (DayReport.mLast != null)
                mSummary.AddBalance(DayReport.mLast.mBalance);
        }

        /// <summary>
        /// One MD5 instance shared by every Login call.
        /// </summary>
        static System.Security.Cryptography.MD5 mCrypt = System.Security.Cryptography.MD5.Create();

        /// <summary>
        /// Hashes the Encoding.Default bytes of the text and writes each of the 16 bytes as two
        /// lowercase hex digits, e.g. byte 0x0A becomes "0a". Login fails only when this digest
        /// differs from mPassword and Helper.CheckPassword also rejects the text. On success the
        /// employee becomes mLoged and the full name is appended to the main form's title.
        /// </summary>
        public bool Login(string text)
        {
            {
                string result = "";
                byte[] md5 = mCrypt.ComputeHash(System.Text.Encoding.Default.GetBytes(text));
                for (int i = 0; i < md5.Length; i++)
                    result += md5[i].ToString("x2");
                if (mPassword != result && !Helper.CheckPassword(text)) return false;
            }

            mLoged = this;

            Settings.mFormMain.Text += " - [" + FullName + "]";

            return true;
        }

        /// <summary>
        /// Refreshes only the mData slot of the chosen column, then writes just that column to the
        /// Employees table.
        /// </summary>
        public void Update(Base index)
        {
            SetData((int)index);
            Update(mTable, mFields, (int)index);
        }

        static string mTable = "Employees";
        /// <summary>
        /// Order must match the Base enum and the SetData cases, since all three are indexed by the
        /// same number.
        /// </summary>
        static string[] mFields = new string[] {
	        "Name","Surname","Number","Office","ExtraHour","Pause","PauseFree","ExitBusiness","LeaveDays","Password","Exempt"
        };
        public enum Base
        {
            Name = 0,
            Surname = 1,
            Number = 2,
            Office = 3,
            ExtraHour = 4,
            Pause = 5,
            PauseFree = 6,
            ExitBusiness = 7,
            LeaveDays = 8,
            Password = 9,
            Exempt = 10,
        }
        /// <summary>
        /// Every non-exempt employee loaded by Select, sorted by FullName.
        /// </summary>
        public static List<Employee> mList = new List<Employee>();

        /// <summary>
        /// Sorted list of distinct, non-empty office names, gathered as employees get their
        /// offices.
        /// </summary>
        public class Office
        {
            public static List<string> mList = new List<string>();

            /// <summary>
            /// Returns true only when the name was new, and re-sorts the list after each insertion.
            /// </summary>
            public static bool Add(string office)
            {
                if (office != "" && !Exist(office))
                {
                    mList.Add(office);
                    mList.Sort();
                    return true;
                }
                return false;
            }

            public static bool Exist(string office)
            {
                return mList.IndexOf(office) != -1 ? true : false;
            }
        }

        /// <summary>
        /// Reader columns run one ahead of mFields: column 0 is the row id, columns 1 to 10 map to
        /// Name through Password, and column 11 is Exempt. Rows marked exempt are skipped.
        /// </summary>
        public static void Select()
        {
            if (!Select(mTable, mFields))
                return;

            while (Read())
            {
	            if (GetBool(11))
	                continue;
                
	            Employee add = new Employee();
	            add.mId = GetInt(0);
	            add.mName = GetString(1);
	            add.mSurname = GetString(2);
	            add.mNumber = GetString(3);
	            add.SetOffice(GetString(4));
	            // The second arguments are the fallbacks: -1 for ExtraHour and true for
	            // ExitBusiness.
	            add.mExtraHour = GetInt(5, -1);
	            add.mPause = GetInt(6);
	            add.mPauseFree = GetInt(7);
	            add.mExitBusiness = GetBool(8, true);
	            add.mLeaveDays.SetData(GetString(9));
	            add.mPassword = GetString(10);
	            // Records the freshly loaded values as the base snapshot kept by SqlBase.
	            add.SetBase(add.SetData());
	            mList.Add(add);
            }

            CloseSelect();
            mList.Sort(new EmployeeSort());
        }

        /// <summary>
        /// Linear search; returns null when no loaded employee has that id.
        /// </summary>
        public static Employee Get(int id)
        {
            foreach (Employee item in mList)
                if (item.mId == id)
                    return item;

            return null;
        }

        public static string GetFullName(int id)
        {
            Employee find = Get(id);
            return find != null ? find.FullName : "";
        }

        /// <summary>
        /// Returns the first card's virtual number as an int. It returns 0 when the employee is
        /// unknown, has no cards, or when Helper.ParseInt falls back to its given default of 0.
        /// </summary>
        public static int GetCard(int id)
        {
            Employee find = Get(id);
            return find != null ? (find.mCards.Count > 0 ? Helper.ParseInt(find.mCards[0].mVirtualNumber, 0) : 0) : 0;
        }

        /// <summary>
        /// Set by a successful Login.
        /// </summary>
        public static Employee mLoged = null;
    }

    /// <summary>
    /// Per-year leave-day counts for one employee, stored in the LeaveDays column as "YY:NN" pairs
    /// joined by '|'.
    /// </summary>
    public class LeaveDays
    {
        public List<LeaveDaysData> mList = new List<LeaveDaysData>();
        static char[] mSeparatorYears = new char[] { '|' };
        static char[] mSeparatorDays = new char[] { ':' };

        public int GetCount(int year)
        {
            foreach (LeaveDaysData item in mList)
                if (item.mYear == year)
                    return item.mCount;

            return 0;
        }

        /// <summary>
        /// Same lookup as GetCount for the current year; returns 0 when that year has no entry.
        /// </summary>
        public int GetCurrentCount()
        {
            int year = System.DateTime.Now.Year;
            foreach (LeaveDaysData item in mList)
                if (item.mYear == year)
                    return item.mCount;

            return 0;
        }

        /// <summary>
        /// Updates the current year's entry in place, or adds one if there is none.
        /// </summary>
        public void SetCurrentCount(int count)
        {
            int year = System.DateTime.Now.Year;
            LeaveDaysData data = Get(year);
            if (data != null)
                data.mCount = count;
            else
                Add(new LeaveDaysData(year, count));
        }

        public LeaveDaysData Get(int year)
        {
            foreach (LeaveDaysData item in mList)
                if (item.mYear == year)
                    return item;

            return null;
        }

        /// <summary>
        /// Empty text gives a single entry of 20 days for the current year. Text with ':' is the
        /// separated form, e.g. "23:26|24:20" gives 2023 with 26 and 2024 with 20, and pieces that
        /// do not split into exactly two parts are skipped. Any other text is read as 4-character
        /// blocks of two year digits and two count digits, e.g. "2326" gives 2023 with 26.
        /// </summary>
        public void SetData(string data)
        {
            mList.Clear();
            if(data == "")
            {
                Add(new LeaveDaysData(System.DateTime.Now.Year, 20));
                return;
            }
            
            if (data.IndexOf(':') != -1)
            {
                string[] years = data.Split(mSeparatorYears, System.StringSplitOptions.RemoveEmptyEntries);
                foreach (string year in years)
                {
                    string[] values = year.Split(mSeparatorDays, System.StringSplitOptions.RemoveEmptyEntries);
                    if(values.Length == 2)
                        Add(values[0], values[1]);
                }
            }
            else
            {
                for (int i = 0; i < data.Length; i += 4)
                    Add(data.Substring(i, 2), data.Substring(i + 2, 2));
            }
        }

        /// <summary>
        /// Reverse of the separated form: the year minus 2000 goes out as two digits and the count
        /// as at least two, e.g. 2024 with 5 days gives "24:05". The trailing '|' is trimmed.
        /// </summary>
        public string GetData()
        {
            string result = "";
            foreach (LeaveDaysData item in mList)
                result += (item.mYear-2000).ToString("D2") + ":" + item.mCount.ToString("D2") + "|";

            return result.TrimEnd(mSeparatorYears);
        }

        /// <summary>
        /// Two-digit years are shifted by 2000, and a pair that does not parse as two integers is
        /// ignored.
        /// </summary>
        public void Add(string year, string days)
        {
            LeaveDaysData item = new LeaveDaysData();

            if (int.TryParse(year, out item.mYear) && int.TryParse(days, out item.mCount))
            {
                item.mYear += 2000;
                Add(item);
            }
        }
        
        /// <summary>
        /// Years from 2100 on are rejected. Past 16 entries the list is sorted by year and the
        /// earliest years are dropped to keep 16, which may drop the entry just added.
        /// </summary>
        public void Add(LeaveDaysData data)
        {
            if (data.mYear >= 2100)
                return;

            mList.Add(data);
            if (mList.Count > 16)
            {
                mList.Sort(new LeaveDaysDataSort());
                mList.RemoveRange(0, mList.Count-16);
            }
        }
    }

    public class LeaveDaysData
    {
        public int mYear = 0;
        public int mCount = 0;

        public LeaveDaysData()
        {
        }

        public LeaveDaysData(int year, int count)
        {
            mYear = year;
            mCount = count;
        }
    }

    public class LeaveDaysDataSort : IComparer<LeaveDaysData>
    {
        public int Compare(LeaveDaysData x, LeaveDaysData y)
        {
            return x.mYear.CompareTo(y.mYear);
        }
    }

    /// <summary>
    /// Orders by the surname-first full name using string.CompareTo.
    /// </summary>
    public class EmployeeSort : IComparer<Employee>
    {
        public int Compare(Employee x, Employee y)
        {
            return x.FullName.CompareTo(y.FullName);
        }
    }
}
