/*
 * Keeps reader events from the Events table and caches those of one date window in the static
 * mList. Each event stores its recorded time and type as originals and holds any correction as a
 * delta. SetData writes the offsets in seconds and in type value, and Select adds them back on
 * load. Correct, Remove and Erase change an event in memory and save it through Insert, Update or
 * Delete, which also keep mList in step. The static getters filter the cache into lists sorted by
 * EventSort, which the first-entry, last-exit and colour helpers use.
 */
using System.Collections.Generic;

namespace PelviRel
{
    public class Event : SqlBase
    {
        public System.DateTime mDateTime = new System.DateTime(1900, 1, 1);
        public long mCardNumber = 0;
        public Type mType = Type.Entry;
        public int mEmployeeId = 0;
        public int mScannerId = 0;
        /// <summary>
        /// Time and type as read from the scanner. Corrections change mDateTime and mType but leave
        /// these alone, except for added events.
        /// </summary>
        public System.DateTime mDateTimeOriginal = new System.DateTime(1900, 1, 1);
        public Type mTypeOriginal = Type.Entry;
        public int mCorUser = 0;
        public Status mStatus = Status.Original;

        public Event()
        {
            mBase = new string[mFields.Length];
            mData = new string[mFields.Length];
        }

        public Event(System.DateTime date)
        {
            mDateTime = date;
        }

        public Event(Type type)
        {
            mType = type;
        }
        
        /// <summary>
        /// Columns 0 to 4 hold the original values. CorDateTime stores mDateTime minus the original
        /// in whole seconds and CorType the difference of the type values, both "0" when unchanged;
        /// e.g. an 08:00:00 event moved to 07:55:00 stores -300, and Entry changed to Exit stores
        /// 1.
        /// </summary>
        protected override void SetData(int index)
        {
            switch (index)
            {
	            case 0: mData[0] = Helper.ToDateTime(mDateTimeOriginal); break;
	            case 1: mData[1] = mCardNumber.ToString(); break;
                case 2: mData[2] = ((int)mTypeOriginal).ToString(); break;
	            case 3: mData[3] = mEmployeeId.ToString(); break;
	            case 4: mData[4] = mScannerId.ToString(); break;
                case 5: mData[5] = (mDateTime != mDateTimeOriginal) ? ((int)((mDateTime - mDateTimeOriginal).TotalSeconds)).ToString() : "0"; break;
                case 6: mData[6] = (mType != mTypeOriginal) ? ((int)mType - (int)mTypeOriginal).ToString() : "0"; break;
	            case 7: mData[7] = mCorUser.ToString(); break;
	            case 8: mData[8] = ((int)mStatus).ToString(); break;
            }
        }

        public string GetDate() { return Helper.ToDate(mDateTime); }

        public string GetTime() { return Helper.ToTime(mDateTime.Hour, mDateTime.Minute); }

        public string GetTimeFull() { return Helper.ToTime(mDateTime.Hour, mDateTime.Minute, mDateTime.Second); }

        public string GetDateTime() { return Helper.ToDateTime(mDateTime); }

        /// <summary>
        /// Events not in Original status show "brak" instead of an original time.
        /// </summary>
        public string GetDateTimeOriginal() { return mStatus == Status.Original ? Helper.ToDateTime(mDateTimeOriginal) : "brak"; }

        public string GetDateTimeFullOriginal() { return mStatus == Status.Original ? Helper.ToDateTimeFull(mDateTimeOriginal) : "brak"; }

        /// <summary>
        /// The photo is found by original time, type and scanner plus either card number or
        /// employee, so corrections do not change the lookup.
        /// </summary>
        public System.Drawing.Image GetPhoto()
        {
            return GetPhoto("Select Photo from Events where (DateTime='"+Helper.ToDateTimeFull(mDateTimeOriginal)+"' and Type='"+
                ((int)mTypeOriginal).ToString()+"' and Scanner='"+ mScannerId.ToString() +"' and (CardNumber='"+mCardNumber.ToString()+
                "' or Employee='"+mEmployeeId.ToString()+"'))");
        }

        /// <summary>
        /// An original event only gets new current values, which Update records as offsets. A
        /// not-yet-stored event (mId 0) and an already inserted one also take the values as
        /// originals, so their offsets stay zero; the first is inserted with the employee's first
        /// card number.
        /// </summary>
        public void Correct(System.DateTime dateTime, Type type, Employee employee)
        {
            if (mStatus == Status.Original)
            {
                mDateTime = dateTime;
                mType = type;

                Update();
            }
            else
            {
                //Evt został wstawiony lub usunięty, mStatus != Status.Original
                if (mId == 0)
                {
                    //Evt został dodany
                    mDateTime = mDateTimeOriginal = dateTime;
                    mType = mTypeOriginal = type;
                    //Przypisujemy identyfikator pracownika
                    if (employee != null && employee.mCards.Count > 0)
                        mCardNumber = employee.mCards[0].mNumber;
                    Insert();
                }
                else
                {
                    //Evt był wstawiony
                    mDateTime = mDateTimeOriginal = dateTime;
                    mType = mTypeOriginal = type;
                    Update();
                }
            }
        }

        /// <summary>
        /// Original events are only marked Removed and kept, and the method returns false. Any
        /// other status deletes the row and the cache entry and returns true.
        /// </summary>
        public bool Remove()
        {
            if (mStatus == Status.Original)
            {
                mStatus = Status.Removed;
                Update();
                return false;
            }

            Delete();
            return true;
        }

        /// <summary>
        /// Restores the original time and type, turns Removed back into Original and clears the
        /// correcting user; Added status is kept.
        /// </summary>
        public void Erase()
        {
            mDateTime = mDateTimeOriginal;
            mType = mTypeOriginal;
            if (mStatus == Status.Removed)
                mStatus = Status.Original;
            mCorUser = 0;

            Update();
        }

        /// <summary>
        /// Insert and Delete keep the cache mList in step with the table.
        /// </summary>
        public void Insert()
        {
            Insert(mTable, mFields, SetData());
            mList.Add(this);
        }

        public void Update()
        {
            Update(mTable, mFields, SetData());
        }

        public void Delete()
        {
            Delete(mTable);
            mList.Remove(this);
        }

        public bool IsOriginal() { return mStatus == Status.Original ? true : false; }

        /// <summary>
        /// True when either the time or the type differs from its original.
        /// </summary>
        public bool IsCorrected() { return (mDateTime != mDateTimeOriginal || mType != mTypeOriginal) ? true : false; }

        public bool IsAdded() { return mStatus == Status.Added ? true : false; }

        public bool IsRemoved() { return mStatus == Status.Removed ? true : false; }

        public string GetCorrectUser()
        {
            return "";
        }

        public enum Status
        {
            Original = 0,
            Added = 1,
            Removed = 2,
            BusinessCompleted = 3
        }

        public enum Type
        {
            Entry = 0,
            Exit = 1,
            ExitBusiness = 2,
            AccessControl = 3
        }

        public enum Base
        {
	        DateTime = 0,
	        CardNumber = 1,
	        Type = 2,
	        Employee = 3,
	        Scanner = 4,
	        CorDateTime = 5,
            CorType = 6,
            CorUser = 7,
            Status = 8
        }

        static string mTable = "Events";
        static string[] mFields = new string[] { 
	        "DateTime", "CardNumber", "Type", "Employee", "Scanner", "CorDateTime", "CorType", "CorUser", "Status" };
        static List<Event> mList = new List<Event>();

        static System.DateTime mFrom;
        static System.DateTime mTo;
        /// <summary>
        /// Widens the window by 10 days on each side. The cache is kept when it already covers the
        /// widened window and today lies outside it, so a window that contains today is always
        /// reloaded. mFrom and mTo start as DateTime.MinValue, so the first call always loads. E.g.
        /// in a non-leap year, loading 1–31 March caches 19 February–10 April, and a later request
        /// for 5–20 March, made in June, returns at once.
        /// </summary>
        public static void Select(System.DateTime from, System.DateTime to)
        {
            System.DateTime now = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, 0, 0, 0);
            from = from.AddDays(-10);
            to = to.AddDays(10);
            if ((now < from || now > to) && from >= mFrom && to <= mTo)
                return;

            mList.Clear();
            mFrom = from;
            mTo = to;
            string where = "DateTime>='" + Helper.ToDateTime(from) + "' and DateTime<='" + Helper.ToDateTime(to) + "'";
            if (Select(mTable, mFields, where))
            {
                while (Read())
                {
                    Event add = new Event();
                    // Reader column 0 is the row id, so each field sits one column past its
                    // mFields index.
                    add.mId = GetInt(0);
                    add.mDateTime = add.mDateTimeOriginal = GetDateTime(1);
                    add.mCardNumber = GetLong(2);
                    add.mType = add.mTypeOriginal = (Type)GetByte(3);
                    add.mEmployeeId = GetInt(4);
                    add.mScannerId = GetInt(5);
                    //Wyliczanie czasu CorDateTime
                    add.mDateTime = add.mDateTime.AddSeconds(GetInt(6));
                    // The type is rebuilt the same way, from the stored type difference.
                    add.mType = (Type)((int)add.mType + GetShort(7));
                    add.mCorUser = GetInt(8, 0);
                    add.mStatus = (Status)GetByte(9);
                    // Records the loaded values as the base snapshot kept by SqlBase.
                    add.SetBase(add.SetData());
                    mList.Add(add);
                }
                CloseSelect();
            }
        }

        /// <summary>
        /// Both ends are inclusive, and the result is sorted by time, then type.
        /// </summary>
        public static List<Event> Get(int employeeId, System.DateTime from, System.DateTime to)
        {
            List<Event> result = new List<Event>();
            foreach (Event evt in mList)
                if (evt.mEmployeeId == employeeId && evt.mDateTime >= from && evt.mDateTime <= to)
                    result.Add(evt);

            result.Sort(new EventSort());
            return result;
        }

        /// <summary>
        /// Leaves out AccessControl events.
        /// </summary>
        public static List<Event> Get(System.DateTime from, System.DateTime to)
        {
            List<Event> result = new List<Event>();
            foreach (Event evt in mList)
                if (evt.mDateTime >= from && evt.mDateTime <= to && evt.mType != Type.AccessControl)
                    result.Add(evt);

            result.Sort(new EventSort());
            return result;
        }

        /// <summary>
        /// Filters only on Original status, of any type, so added and removed events are left out.
        /// </summary>
        public static List<Event> GetAccessControl(System.DateTime from, System.DateTime to)
        {
            List<Event> result = new List<Event>();
            foreach (Event evt in mList)
                if (evt.mDateTime >= from && evt.mDateTime <= to && evt.mStatus == Status.Original)
                    result.Add(evt);

            result.Sort(new EventSort());
            return result;
        }

        public static string GetName(Type evt)
        {
            switch (evt)
            {
                case Type.Entry: return "Wejście";
                case Type.Exit: return "Wyjście";
                case Type.ExitBusiness: return "Wyjście służbowe";
                default: return "";
            }
        }

        static System.Drawing.Color mColorEntry = System.Drawing.Color.FromArgb(210, 255, 210);
        static System.Drawing.Color mColorExit = System.Drawing.Color.FromArgb(255, 210, 210);
        static System.Drawing.Color mColorExitBusiness = System.Drawing.Color.FromArgb(210, 210, 255);

        /// <summary>
        /// Corrected wins over added; every other event is white.
        /// </summary>
        public static System.Drawing.Color GetColor(Event evt)
        {
            if (evt.IsCorrected()) return System.Drawing.Color.FromArgb(228, 211, 228);
            else if (evt.IsAdded()) return System.Drawing.Color.FromArgb(211, 228, 228);

	        return System.Drawing.Color.White;
        }

        public static System.Drawing.Color GetTypeColor(Event evt)
        {
            // Removed events are grey whatever their type; AccessControl and any other type fall
            // through to white.
            if (evt.mStatus == Status.Removed) return System.Drawing.Color.FromArgb(170, 170, 170);
            else
            {
                switch (evt.mType)
                {
                    case Type.Entry: return mColorEntry;
                    case Type.Exit: return mColorExit;
		            case Type.ExitBusiness: return mColorExitBusiness;
                }
            }

	        return System.Drawing.Color.White;
        }

        /// <summary>
        /// Expects a list sorted by EventSort, so the first Entry is the earliest one; ExitBusiness
        /// does not count as an entry.
        /// </summary>
        public static Event GetFirstEntry(List<Event> list)
        {
            foreach (Event item in list)
                if (item.mType == Type.Entry)
                    return item;

            return null;
        }

        /// <summary>
        /// Scanning from the end finds the latest plain Exit; ExitBusiness is not matched.
        /// </summary>
        public static Event GetLastExit(List<Event> list)
        {
            for (int i = list.Count-1; i >= 0; i--)
                if (list[i].mType == Type.Exit)
                    return list[i];
                
            return null;
        }
    }

    /// <summary>
    /// When times are equal the lower type value comes first, so an Entry sorts before an Exit at
    /// the same instant.
    /// </summary>
    public class EventSort : IComparer<Event>
    {
        public int Compare(Event x, Event y)
        {
            int comp = x.mDateTime.CompareTo(y.mDateTime);
            if(comp != 0)
                return comp;

            return x.mType.CompareTo(y.mType);
        }
    }
}
