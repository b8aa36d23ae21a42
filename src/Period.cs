/*
 * Turns one employee's clock events into periods and files those periods under report days. Each
 * period pairs an entry event with an exit event and is tagged as work, pause or business.
 * Get(List<Event>) walks the events once. It keeps the previous event and the period being built,
 * and compares each gap with the minute limits in Settings. Set and Assign load periods for a date
 * window and place each one at a day index counted from the window start. A period that starts
 * exactly where the previous one ended goes to that previous period's day.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PelviRel
{
	/// <summary>
	/// Inherits the Report totals. A period may hold only an entry or only an exit, which is how an
	/// unmatched clock event is kept.
	/// </summary>
	public class Period : Report
	{
		public enum Type
		{
			Work,
			Pause,
			Business,
			BusinessCompleted
		}

		public Type mType = Type.Work;
		public Event mEntry = null;
		public Event mExit = null;
		
		public Period()
		{
		}

		public TimeSpan Time
		{
			// Both events are dereferenced, so this is only valid when IsOk() holds. GetLength and
			// GetLengthFull check that before reading it.
			get { return mExit.mDateTime - mEntry.mDateTime; }
		}

		public DateTime Entry
		{
			// A missing event reads as 1 January 1900 instead of throwing. The setter, by
			// contrast, needs the event to exist.
			get { return mEntry != null ? mEntry.mDateTime : new DateTime(1900, 1, 1); }
			set { mEntry.mDateTime = value; }
		}
		
		public DateTime Exit
		{
			get { return mExit != null ? mExit.mDateTime : new DateTime(1900, 1, 1); }
			set { mExit.mDateTime = value; }
		}
		
		public DateTime Date
		{
			// Uses the entry's calendar date and falls back to the exit's when there is no entry.
			// Set and Assign turn this date into the day index.
			get
			{
				if(mEntry != null)
					return new DateTime(mEntry.mDateTime.Year, mEntry.mDateTime.Month, mEntry.mDateTime.Day);
				else
					return new DateTime(mExit.mDateTime.Year, mExit.mDateTime.Month, mExit.mDateTime.Day);
			}
		}
		
		public int EmployeeId
		{
			get
			{
				return mEntry != null ? mEntry.mEmployeeId : mExit.mEmployeeId;
			}
		}
		
		public bool IsNull()  { return mEntry == null && mExit == null; }
		public bool IsOk()    { return mEntry != null && mExit != null; }
		public bool IsEntry() { return mEntry != null; }
		public bool IsExit()  { return mExit  != null; }
		public bool IsWork() { return mType == Type.Work; }
		public bool IsBusiness() { return mType == Type.Business; }
		public bool IsPause() { return mType == Type.Pause; }
		public bool IsOriginal() { return (mEntry != null && mEntry.IsOriginal()) || (mExit != null && mExit.IsOriginal()); }

		public DateTime GetDateTime() { return mEntry != null ? mEntry.mDateTime : mExit.mDateTime; }
		public string GetDate()    { return mEntry != null ? mEntry.GetDate() : mExit.GetDate(); }
		public string GetEntryTime()  { return mEntry != null ? mEntry.GetTime() : ""; }
		public string GetEntryTimeFull() { return mEntry != null ? mEntry.GetTimeFull() : ""; }
		public string GetEntryDateTime() { return mEntry != null ? mEntry.GetDateTime() : ""; }
		public string GetEntryDateTimeOriginal() { return mEntry != null ? mEntry.GetDateTimeOriginal() : "brak"; }
		/// <summary>
		/// An open business period shows "--:--" instead of the missing marker used for other
		/// period types.
		/// </summary>
		public string GetExitTime()  { return mExit != null ? mExit.GetTime() : (mType != Type.Business ? "brak" : "--:--"); }
		public string GetExitTimeFull() { return mExit != null ? mExit.GetTimeFull() : (mType != Type.Business ? "brak" : "--:--"); }
		public string GetExitDateTime() { return mExit != null ? mExit.GetDateTime() : "brak"; }
		public string GetExitDateTimeOriginal() { return mExit != null ? mExit.GetDateTimeOriginal() : "brak"; }
		public string GetLength() { return mEntry != null && mExit != null ? Helper.ToTimeSpan(Time) : ""; }
		public string GetLengthFull() { return mEntry != null && mExit != null ? Helper.ToTimeSpanFull(Time) : ""; }
		/// <summary>
		/// Declared without new, so it hides object.GetType() for callers typed as Period. Work
		/// periods have an empty label.
		/// </summary>
		public string GetType() 
		{
			switch(mType)
			{
				case Type.Work: return "";
				case Type.Pause: return "Przerwa";
				case Type.Business: return "Służbowe";
				default: return "";
			}
		}

		public static List<Period> Get(int employeeId, DateTime from, DateTime to)
		{
			return Get(Event.Get(employeeId, from, to));
		}

		public static List<Period> Get(List<Event> events)
		{
			// The Settings values are minutes, because the third argument of this constructor is
			// minutes. The default pause limit of 90 becomes 1 h 30 min.
			TimeSpan tsPause = new TimeSpan(0, 0, Settings.mPauseMax, 0);
			TimeSpan tsBusiness = new TimeSpan(0, 0, Settings.mBusinessMax, 0);
			TimeSpan tsWork = new TimeSpan(0, 0, Settings.mWorkMax, 0);
			List<Period> list = new List<Period>();
			// Seeds the previous event as an Exit, so the first Entry is not taken as a return
			// from a business trip.
			Event eventLast = new Event(Event.Type.Exit);
			Period period = new Period();
			
			foreach(Event e in events)
			{
				// Removed events are skipped entirely and never become eventLast.
				if(e.mStatus == Event.Status.Removed)
					continue;
				
				switch(e.mType)
				{
					case Event.Type.Entry:
						if(period.mEntry == null)
						{
							// Returning within the business limit after an ExitBusiness records
							// one business period, from that exit to this entry. The break leaves
							// only the switch, so eventLast is still updated.
							if(eventLast.mType == Event.Type.ExitBusiness)
							{
								if(((e.mDateTime - eventLast.mDateTime) <= tsBusiness))
								{
									period.mEntry = eventLast;
									period.mExit = e;
									period.mType = Period.Type.Business;
									list.Add(period);
									period = new Period();
									break;
								}
							}
              
							// A short gap since the previous event becomes a pause period spanning
							// the gap, and a fresh work period opens at this entry. For example,
							// exit 12:00 and entry 13:00 give 60 min, which is within 90, so a
							// pause is recorded.
							if((e.mDateTime - eventLast.mDateTime) <= tsPause)
							{
								period.mEntry = eventLast;
								period.mExit = e;
								period.mType = Period.Type.Pause;
								list.Add(period);
                period = new Period();
                period.mEntry = e;
							}
							else
								period.mEntry = e;
						}
						else
						{
							// The open period is still stored when this branch is skipped. It is
							// kept without an exit, and a new period starts at this entry.
							if(eventLast.mType == Event.Type.ExitBusiness && ((e.mDateTime - eventLast.mDateTime) <= tsBusiness))
							{
								period.mExit = e;
							}
              
							list.Add(period);
              period = new Period();
              period.mEntry = e;
						}
						break;
						
					case Event.Type.Exit:
						// An exit within the work limit of the previous event closes the current
						// period. Otherwise a non-empty current period is stored open, and the
						// exit gets a period of its own.
						if((e.mDateTime - eventLast.mDateTime) <= tsWork)
						{
							period.mExit = e;
						}
						else
						{
							if(period.IsNull())
								period.mExit = e;
							else
							{
								list.Add(period);
								period = new Period();
								period.mExit = e;
							}
						}
          
						// Every exit ends a period, so the current one is always stored here.
						list.Add(period);
						period = new Period();
						break;

					// One event both closes the current work period and opens a business period
					// starting at that same exit.
					case Event.Type.ExitBusiness:
						period.mExit = e;
						list.Add(period);
						period = new Period();
						period.mType = Period.Type.Business;
						period.mEntry = e;
						break;
				}

				eventLast = e;
			}
			
			// Keeps a final period left unfinished at the end of the events.
			if(period.IsEntry() || period.IsExit())
				list.Add(period);

			return list;
		}
		
		public static Event GetFirstEntryEvent(List<Period> list)
		{
			foreach(Period p in list)
				if(p.mEntry != null)
					return p.mEntry;

			return null;
		}

		public static Event GetLastExitEvent(List<Period> list)
		{
			Event e = null;
			
			// Walks the whole list so the last period that has an exit wins.
			foreach(Period p in list)
				if(p.mExit != null)
					e = p.mExit;
			
			return e;
		}
		
		public static void Set(Employee employee, DateTime from, DateTime to)
		{
			int day;
			int dayLast = 0;
			Period periodLast = null;
			// Loads one extra day past the end so a period finishing after midnight on the last
			// day is included.
			List<Period> list = Get(employee.mId, from, to.AddDays(1));
			
			foreach(Period p in list)
			{
				day = (p.Date - from).Days;
				
				// A period starting exactly at the previous period's exit joins the previous
				// period's day, even if its own date differs.
				if(periodLast != null && periodLast.Exit == p.Entry)
				{
					employee.mReport[dayLast].mPeriods.Add(p);
					periodLast = p;
				}
				else
				{
					// A period crossing midnight can be filed under the following day. This
					// happens when that day is a work day and its GetType rates the span at 2 or
					// below.
					if(p.IsOk() && (p.mEntry.mDateTime.Date < p.mExit.mDateTime.Date) && ((day + 1) < employee.mReport.Count))
					{
						DayReport dr = employee.mReport[day + 1];

						if(dr.mDay.mType == Day.Type.Work && dr.GetType(p.Entry, p.Exit, dr.mDayFrom, dr.mDayTo) <= 2)
						{
							dr.mPeriods.Add(p);
							periodLast = p;
							dayLast = day + 1;
							continue;
						}
					}

					// Periods whose day index is past the employee's report list are dropped.
					if(day < employee.mReport.Count)
					{
						employee.mReport[day].mPeriods.Add(p);
						periodLast = p;						
						dayLast = day;
					}
				}
			}
		}
		
		public static List<List<Period>> Assign(Employee employee, DateTime from, DateTime to)
		{
			List<List<Period>> list = new List<List<Period>>();
			// Day buckets are inclusive of both ends. From 1 March to 31 March gives days = 30 and
			// 31 lists.
			int days = (to - from).Days;

			for(int i = 0; i <= days; i ++)
				list.Add(new List<Period>());
			
			int dayLast = 0;
			Period periodLast = null;
			// Reads one day before and one day after the window so chains crossing its edges are
			// seen.
			List<Period> periods = Get(employee.mId, from.AddDays(-1), to.AddDays(1));
			
			foreach(Period p in periods)
			{
				int day = (p.Date - from).Days;
				
				// Here only pause links chain a period to the previous period's day, unlike Set.
				if(periodLast != null && (p.mType == Period.Type.Pause || periodLast.mType == Period.Type.Pause) && periodLast.Exit == p.Entry)
				{
					if(dayLast >= 0 && dayLast < list.Count)
						list[dayLast].Add(p);
					
					periodLast = p;
				}
				else
				{
					if(day >= 0 && day < list.Count)
						list[day].Add(p);

					// Out-of-range periods still become the chain anchor, so a pause following
					// them is also dropped.
					periodLast = p;						
					dayLast = day;
				}
			}

			return list;
		}
	}

	public class PeriodSort : IComparer<Period>
	{
		public PeriodSort()
		{
		}

		public int Compare(Period x, Period y)
		{
			// Each side is compared by its entry time, or by its exit time when it has no entry.
			if(x.IsEntry())
			{
				return  x.Entry.CompareTo(y.IsEntry()? y.Entry : y.Exit);
			}
			else
			{
				return  x.Exit.CompareTo(y.IsEntry()? y.Entry : y.Exit);
			}
		}
	}
}
