/*
 * Keeps application-wide settings in static fields, with defaults set by their initializers. Load
 * reads a per-user data file under the application data folder and routes named groups to
 * LoadBase, LoadDayColors, Module and FormData. Save rebuilds the same names in a new stream, so
 * the names used in Load and Save must match. ShiftWork keeps shift windows as minute offsets from
 * midnight, parsed from a "from:to|from:to" string. It picks the shift that overlaps an entry/exit
 * span the most.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PelviRel
{
	public class Settings
	{
		public const string mVersion = "3.0.4";
		public static string mCode = "ve";
		public static string mName = "View Expert";
		public static string mBaseVersion = "1.32";	//wersja wymagana jako minimalna bazy danych
		public static string mPath = "";
		public static string mBaseSource = "";
		public static string mBaseUser = "";
		public static string mBasePassword = "";
		public static string mBaseExpert = "Expert";
		public static string mBaseExpertPhoto = "ExpertPhoto";
		public static string mUserLoged = "";
		public static int mNightFrom = 1320;
		public static int mNightTo = 1800;
		/// <summary>
		/// These limits are read by Period.Get as minutes: 1320 is 22 hours, 480 is 8 hours and 90
		/// is an hour and a half.
		/// </summary>
		public static int mWorkMax = 1320;
		public static int mBusinessMax = 480;
		public static int mPauseMax = 90;
		public static bool mWorkingInAbsence = false;
		public static bool mExtraHoursDouble = false;
		public static bool mExtraHoursBeforeWork = false;
		public static bool mNoExtraHoursPlans = false;
		public static bool mLoginHiddenVE = false;
		public static bool mModuleIconsName = true;
		public static int mTimeFormat = 0;
		public static bool mBalancePositive = false;		
		public static string mEmployeeLoged = "";
		public static string mEmployeeNumberMask = "D1";
		public static int mEmployeeNumberMaskCount = 1;
	
		public static string mMailHost = "";
		public static string mMailLogin = "";
		public static string mMailPassword = "";
		public static string mMailFrom = "";
		public static string mUpdate = "";

 		public static bool mUpdateWhenClose = false;
		public static bool mDebug = false;
		/// <summary>
		/// Shared lock object for debug output.
		/// </summary>
		public static object mDebugLock = new object();
		public static FormMain mFormMain = null;
		/// <summary>
		/// Shared color dialog whose 16 custom colors are persisted by Load and Save.
		/// </summary>
		public static ColorDialog mDayColor = new ColorDialog();

		public static void Load()
		{
			mPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Teltalix\\ViewExpert\\";
			// Creates the folder first, so a later Save can write the file even on first run.
			Directory.CreateDirectory(mPath);
			DataStream stream = new DataStream(mPath + "ViewExpert.dat");
			mDayColor.AllowFullOpen = true;
			mDayColor.FullOpen = true;
						
			foreach(DataStreamItem item in stream.mRoot.mItems)
			{
				// Items with unknown names are ignored.
				switch(item.mName)
				{
					case "Base":
						LoadBase((DataStreamGroup) item);
						break;

					case "User":
						item.Get(ref mUserLoged);
						break;

          case "Group":
            // Fills the static ControlGroup size fields directly through the references.
            item.Get(ref ControlGroup.mWidth, ref ControlGroup.mHeight);
            break;

					case "Employee":
						item.Get(ref mEmployeeLoged);
						break;

					case "Modules":
						Module.Load((DataStreamGroup) item);
						break;

					case "Forms":
						FormData.Load((DataStreamGroup) item);
						break;
						
					case "DayColors":
						LoadDayColors((DataStreamGroup) item);
						break;
				}
			}
		}
		
		private static void LoadBase(DataStreamGroup group)
		{
			foreach(DataStreamItem item in group.mItems)
			{
				switch(item.mName)
				{
					case "Source":
						item.Get(ref mBaseSource);
						break;

					// Entries whose names start with '#' are stored through Helper.Code and read
					// back through Helper.Decode. An empty value is left as-is and not decoded.
					case "#User":
						item.Get(ref mBaseUser);
						
						if(mBaseUser != "")
							mBaseUser = Helper.Decode(mBaseUser);
						break;
						
					case "#Password":
						item.Get(ref mBasePassword);
						
						if(mBasePassword != "")
							mBasePassword = Helper.Decode(mBasePassword);
						break;
				}
			}
		}
	
		public static void LoadDayColors(DataStreamGroup group)
		{
			int index = 0;
			int[] custom = new int[16];
			
			// Pre-fills all 16 slots with white in Win32 color format, so slots missing from the
			// file stay white.
			for(int i = 0; i < 16; i ++)
				custom[i] = ColorTranslator.ToWin32(Color.White);

			foreach(DataStreamItem item in group.mItems)
			{
				switch(item.mName)
				{
					case "Color":
						// Stored colors fill the slots in file order.
						custom[index ++] = item.GetInt(0);
						break;
				}
			}
			
			mDayColor.CustomColors = custom;
		}

		public static void Save()
		{
			DataStream stream = new DataStream();

			stream.AddGroup("Base");
			stream.AddData("Source", mBaseSource);
			// Mirrors LoadBase: non-empty credentials are passed through Helper.Code before
			// writing.
			stream.AddData("#User", mBaseUser != "" ? Helper.Code(mBaseUser) : "");
			stream.AddData("#Password", mBasePassword != "" ? Helper.Code(mBasePassword) : "");
			stream.EndGroup();

			stream.AddData("Group", ControlGroup.mWidth, ControlGroup.mHeight);
			// Saves the logged-in employee's full name when someone is logged in, and otherwise
			// keeps the name loaded earlier.
			stream.AddData("Employee", Employee.mLoged != null ? Employee.mLoged.FullName : mEmployeeLoged);
			Module.Save(stream);
			FormData.Save(stream);
			SaveDayColors(stream);
			stream.Save(mPath + "ViewExpert.dat", "ViewExpert.dat");
		}
		
		public static void SaveDayColors(DataStream stream)
		{
			stream.AddGroup("DayColors");
			
			foreach(int color in mDayColor.CustomColors)
				stream.AddData("Color", color);
			
			stream.EndGroup();
		}		
		
		public static void SetEmployeeNumberMask(int count)
		{
			mEmployeeNumberMaskCount = count;
			// The mask is a numeric format string, so count 4 gives "D4", which zero-pads numbers
			// to 4 digits.
			mEmployeeNumberMask = "D" + mEmployeeNumberMaskCount.ToString();
		}
		
		public static void SetMailServer(string data)
		{
			// Empty parts are dropped, so any empty field leaves fewer than four parts and the
			// settings unchanged. The parts are host, login, encoded password and sender.
			string[] m = data.Split(new char[] {'|'}, StringSplitOptions.RemoveEmptyEntries);
			
			if(m.Length != 4)
				return;
			
			mMailHost = m[0];
			mMailLogin = m[1];
			mMailPassword = Helper.Decode(m[2]);
			mMailFrom = m[3];
		}
	}
	
	public class ShiftWork
	{
		/// <summary>
		/// Minutes from the start of the day. The end may go past 1440 for a shift that runs
		/// overnight.
		/// </summary>
		public int mFrom = 0;
		public int mTo = 0;

		/// <summary>
		/// The default text is three shifts in minutes: 6:00–14:00, 14:00–22:00 and 22:00–6:00.
		/// </summary>
		public static string mData = "360:840|840:1320|1320:360";
		public static List<ShiftWork> mList = new List<ShiftWork>();
		
		public ShiftWork()
		{
			mFrom = 360;
			mTo = 840;
		}
		
		public ShiftWork(int from, int to)
		{
			mFrom = from;
			mTo = to;
		}		
		
		public static void Set(string data)
		{
			mData = data;
			Set();
		}
		
		public static void Set()
		{
			mList.Clear();
			
			int from = 0;
			int to = 0;
			string[] l = mData.Split(new char[] {'|'}, StringSplitOptions.RemoveEmptyEntries);
			
			foreach(string s in l)
			{
				string[] t = s.Split(new char[] {':'}, StringSplitOptions.RemoveEmptyEntries);
				
				// Entries that are not two parsable numbers are skipped.
				if(t.Length == 2)
				{
					if(int.TryParse(t[0], out from) && int.TryParse(t[1], out to))
					{
						// An end at or before the start is an overnight shift. The end moves to
						// the next day, and a copy shifted back a day is put first so a shift
						// begun the previous evening also matches. The default data yields
						// (-120,360), (360,840), (840,1320), (1320,1800).
						if(to > from)
							mList.Add(new ShiftWork(from, to));
						else
						{
							mList.Add(new ShiftWork(from, to + 1440));
							
							if(mList.Count > 0)
								mList.Insert(0, new ShiftWork(from - 1440, to));
						}
					}
				}
			}
		}
		
		public static ShiftWork GetWork(Day day, DateTime entry, DateTime exit)
		{
			DateTime from;
			DateTime to;
			TimeSpan max = new TimeSpan(0);
			ShiftWork shift = null;
			
			foreach(ShiftWork sw in mList)
			{
				// Each shift is placed on the given day by adding its minute offsets to the day's
				// date.
				from = day.GetDate().AddMinutes(sw.mFrom);
				to = day.GetDate().AddMinutes(sw.mTo);
				TimeSpan time = GetDuration(entry, exit, from, to);
				
				// A strictly larger overlap is needed to win, so on a tie the earlier shift in the
				// list is kept.
				if(time.TotalSeconds > max.TotalSeconds)
				{
					max = time;
					shift = sw;
				}
			}
			
			// With no overlap at all, the second shift is used, or the only one. With the default
			// data this is 360–840.
			return (shift != null)? shift : mList[mList.Count > 1 ? 1 : 0];
		}

		public static TimeSpan GetDuration(DateTime from, DateTime to, DateTime shiftFrom, DateTime shiftTo)
		{
			// Returns how much of the span lies inside the shift. For a 6:00–14:00 shift, an entry
			// at 5:00 and exit at 9:00 hit the third case and give 3 h. An entry at 7:00 and exit
			// at 12:00 hit the fourth case and give 5 h. The first case handles an exit earlier
			// than the entry that falls inside the shift.
			if(to <= from && to >= shiftFrom && to <= shiftTo)				return shiftTo - to;
			else if(from <= shiftFrom && to >= shiftTo)						return shiftTo - shiftFrom;
			else if(from <= shiftFrom && to >= shiftFrom)					return to - shiftFrom;
			else if(from > shiftFrom && to < shiftTo)						return to - from;
			else if(from <= shiftTo && to >= shiftTo)						return shiftTo - from;
			else if(to <= shiftFrom)										return new TimeSpan(0, 0, 0);
			else if(from >= shiftTo)										return new TimeSpan(0, 0, 0);
			else															return new TimeSpan(0, 0, 0);
		}
		
		public string GetFrom()
		{
			return Get(mFrom);
		}
		
		public string GetTo()
		{
			return Get(mTo);
		}
		
		private string Get(int data)
		{
			// Values past midnight wrap back by one day, so 1800 shows as "6:00". Exactly 1440
			// stays "24:00".
			if(data > (24 * 60))
				data -= 24 * 60;
		
			int hours = data / 60;
			int minutes = data % 60;
			return hours.ToString() + ":" + (minutes >= 10 ? minutes.ToString() : "0" + minutes.ToString());
		}
	}
}
