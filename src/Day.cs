/*
 * Holds one calendar day of a plan and packs it into a compact text code. Code builds mDayCode
 * from a type letter followed by times and lengths written as three-digit hexadecimal minute
 * counts. CodeExtraTime, CodeSpecialTime and CodeDescription add their parts in that order. Decode
 * reads the same layout back and calls the matching Decode helpers in the same order. ToString
 * turns the day into cell text, the Get methods turn minute offsets into dates and spans, and
 * Update hands the day to its owning Plan.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace PelviRel
{
	public class Day
	{
		public enum Type { Free = 0, Work, ShiftWork, Equivalent, Absence, Holiday };
		public enum Work { Precise = 0, Range, Norm };
		public enum ExtraTime { None = 0, Basic, ExtraHalf, ExtraFull, MakeUp };
		public enum SpecialTime { None = 0, Receipt, Special, Art188 };

		public bool Description
		{ 
			// True only when a description is switched on and also has text.
			get { return mDescription && mDescriptionInfo != ""; }
		}

		public Plan mPlan = null;
		public Day.Type mType = Day.Type.Free;
		public Day.Work mWork = Work.Precise;
		public Absence mAbsence = null;
		public bool mHoliday = false;
		public bool mShiftWorkFree = false;
		public ExtraTime mExtraTime = ExtraTime.None;
		public int mExtraTimeLength = 0;
		public SpecialTime mSpecialTime = SpecialTime.None;
		public int mSpecialTimeLength = 60;
		public int mYear = 2000;
		public int mMonth = 1;
		public int mDay = 1;
		/// <summary>
		/// Times are minutes from midnight, so the defaults 480 and 960 mean 8:00 and 16:00, and a
		/// norm of 480 is eight hours.
		/// </summary>
		public int mFromTime = 480;
		public int mToTime = 960;
		public int mNormTime = 480;
		public int mAbsenceTime = 480;
		public bool mDescription = false;
		public Color mDescriptionColor = SystemColors.Control;
		public string mDescriptionInfo = "";
		public string mDayCode = "";

		public Day ()
		{
		}

		public Day (Day day)
		{
			CopyFrom (day);
		}

		public Day (Plan plan, int year, int month, int day)
		{
			mPlan = plan;
			mYear = year;
			mMonth = month;
			mDay = day;
		}

		public void CopyFrom (Day day)
		{
			mType = day.mType;
			mWork = day.mWork;
			mAbsence = day.mAbsence;
			mHoliday = day.mHoliday;
			mFromTime = day.mFromTime;
			mToTime = day.mToTime;
			mNormTime = day.mNormTime;
			mAbsenceTime = day.mAbsenceTime;
			mExtraTime = day.mExtraTime;
			mExtraTimeLength = day.mExtraTimeLength;
			mSpecialTime = day.mSpecialTime;
			mSpecialTimeLength = day.mSpecialTimeLength;
			mShiftWorkFree = day.mShiftWorkFree;
			mDescription = day.mDescription;
			mDescriptionColor = day.mDescriptionColor;
			mDescriptionInfo = day.mDescriptionInfo;
			mDayCode = day.mDayCode;
		}

		/// <summary>
		/// Example: a precise work day from 480 to 960 with norm 480 and no extra or special time
		/// codes as "P1E03C01E0NN". Norm days leave out the from and to parts, and a holiday work
		/// day gets a leading "H".
		/// </summary>
		public void Code ()
		{
			mDayCode = "";
			switch (mType)
			{
			case Day.Type.Free:
				break;
			case Day.Type.Work:
				if (mHoliday) mDayCode += "H";
				switch (mWork)
				{
				case Day.Work.Precise:
					mDayCode += "P";
					break;
				case Day.Work.Range:
					mDayCode += "R";
					break;
				case Day.Work.Norm:
					mDayCode += "N";
					break;
				}
				if (mWork != Day.Work.Norm)
				{
					mDayCode += ToHex(mFromTime, 3);
					mDayCode += ToHex(mToTime, 3);
				}
				mDayCode += ToHex(mNormTime, 3);
				CodeExtraTime ();
				CodeSpecialTime ();
				break;
			// An absence codes as "A", the absence id and the absence time, so id 5 for 480
			// minutes gives "A0051E0".
			case Day.Type.Absence:
				mDayCode += "A";
				mDayCode += ToHex (mAbsence.mId, 3);
				mDayCode += ToHex (mAbsenceTime, 3);
				break;
			case Day.Type.Holiday:
				mDayCode += "H";
				break;
			case Day.Type.ShiftWork:
				mDayCode += "S";
				if (mShiftWorkFree) mDayCode += "F";
				CodeExtraTime ();
				CodeSpecialTime ();
				break;
			case Day.Type.Equivalent:
				// Equivalent days carry from, to and norm, plus an optional "T" with the extra
				// length; they have no extra-time or special-time letters.
				mDayCode += "E" + ToHex (mFromTime, 3) + ToHex (mToTime, 3) + ToHex (mNormTime, 3);
				if (mExtraTimeLength != 0)
					mDayCode += "T" + ToHex (mExtraTimeLength, 3);
				break;
			}
			// The description is appended last for every type, Free included.
			CodeDescription ();
		}

		public void CodeExtraTime ()
		{
			switch (mExtraTime)
			{
			case Day.ExtraTime.None:
				mDayCode += "N";
				break;
			case Day.ExtraTime.Basic:
				mDayCode += "B" + ToHex (mExtraTimeLength, 3);
				break;
			case Day.ExtraTime.ExtraHalf:
				mDayCode += "H" + ToHex (mExtraTimeLength, 3);
				break;
			case Day.ExtraTime.ExtraFull:
				mDayCode += "E" + ToHex (mExtraTimeLength, 3);
				break;
			case Day.ExtraTime.MakeUp:
				mDayCode += "M" + ToHex (mExtraTimeLength, 3);
				break;
			}
		}

		public void CodeSpecialTime ()
		{
			switch (mSpecialTime)
			{
			case Day.SpecialTime.None:
				mDayCode += "N";
				break;
			case Day.SpecialTime.Receipt:
				mDayCode += "R" + ToHex (mSpecialTimeLength, 3);
				break;
			case Day.SpecialTime.Special:
				mDayCode += "S" + ToHex (mSpecialTimeLength, 3);
				break;
			case Day.SpecialTime.Art188:
				mDayCode += "A" + ToHex (mSpecialTimeLength, 3);
				break;
			}
		}

		public void CodeDescription ()
		{
			if (!mDescription) return;
			// Layout is "D", the colour code from Helper.GetColorCode, one hex digit giving the
			// text length, then the text. DecodeDescription reads the colour back as three
			// characters.
			mDayCode += "D" + Helper.GetColorCode (mDescriptionColor) + ToHex (mDescriptionInfo.Length, 1) + mDescriptionInfo;
		}

		/// <summary>
		/// Fields that the code does not mention keep their current values, so decoding into a
		/// fresh Day leaves those fields at their defaults.
		/// </summary>
		public void Decode (string dayCode)
		{
			mDayCode = dayCode;
			if (dayCode == "")
			{
				mType = Day.Type.Free;
				return;
			}
			// A lone "H" is a holiday; a longer code that starts with "H" falls through to a
			// holiday work day.
			if (dayCode == "H")
			{
				mType = Day.Type.Holiday;
				return;
			}
			if (dayCode[0] == 'A')
			{
				mAbsence = Absence.Get (ToInt (dayCode.Substring (1, 3)));
				mAbsenceTime = ToInt (dayCode.Substring (4, 3));
				// An id with no matching absence makes the day Free, while the absence time read
				// from the code is still stored.
				mType = mAbsence != null ? Day.Type.Absence : Day.Type.Free;
			}
			else if (dayCode[0] == 'S')
			{
				mType = Day.Type.ShiftWork;
				// Shift days get fixed bounds of 420 to 1800 minutes, which is 7:00 to 7:00 on the
				// next day.
				mFromTime = 420;
				mToTime = 7 * 60 + 23 * 60;
				dayCode = dayCode.Remove (0, 1);
				if (dayCode.Length > 0)
					if (dayCode[0] == 'F')
					{
						mShiftWorkFree = true;
						dayCode = dayCode.Remove (0, 1);
					}
				dayCode = DecodeExtraTime (dayCode);
				dayCode = DecodeSpecialTime (dayCode);
			}
			else if (dayCode[0] == 'E')
			{
				mType = Day.Type.Equivalent;
				mFromTime = ToInt (dayCode.Substring (1, 3));
				mToTime = ToInt (dayCode.Substring (4, 3));
				mNormTime = ToInt (dayCode.Substring (7, 3));
				dayCode = dayCode.Remove (0, 10);
				if (dayCode.Length > 0)
					if (dayCode[0] == 'T')
					{
						mExtraTimeLength = ToInt (dayCode.Substring (1, 3));
						dayCode = dayCode.Remove (0, 4);
					}
			}
			else
			{
				mType = Day.Type.Work;
				if (dayCode[0] == 'H')
				{
					mHoliday = true;
					dayCode = dayCode.Remove (0, 1);
				}
				if (dayCode[0] == 'P' || dayCode[0] == 'R')
				{
					mWork = dayCode[0] == 'P' ? Day.Work.Precise : Day.Work.Range;
					mFromTime = ToInt (dayCode.Substring (1, 3));
					mToTime = ToInt (dayCode.Substring (4, 3));
					mNormTime = ToInt (dayCode.Substring (7, 3));
					dayCode = dayCode.Remove (0, 10);
				}
				else if (dayCode[0] == 'N')
				{
					mWork = Day.Work.Norm;
					mNormTime = ToInt (dayCode.Substring (1, 3));
					dayCode = dayCode.Remove (0, 4);
				}
				else return;
				dayCode = DecodeExtraTime (dayCode);
				dayCode = DecodeSpecialTime (dayCode);
				// When extra time is set, a single leftover character that is not a description
				// marker becomes the extra-time kind, equal to its hex value plus one, with zero
				// length. For example, "2" gives ExtraFull.
				if (dayCode.Length > 0 && dayCode[0] != 'D' && mExtraTime != Day.ExtraTime.None)
				{
					mExtraTime = (Day.ExtraTime)(ToInt (dayCode[0].ToString ()) + 1);
					mExtraTimeLength = 0;
					dayCode = dayCode.Remove (0, 1);
				}
			}
			if (dayCode.Length > 0)
				if (dayCode[0] == 'D')
					dayCode = DecodeDescription (dayCode);
		}

		/// <summary>
		/// Consumes one extra-time entry: a letter followed by three hex digits, a lone "N", or the
		/// single digits "0" and "1", which set None or Basic with no length. Any other first
		/// character leaves the code untouched.
		/// </summary>
		public string DecodeExtraTime (string dayCode)
		{
			if (dayCode.Length > 0)
			{
				switch (dayCode[0])
				{
				case 'N':
					mExtraTime = Day.ExtraTime.None;
					dayCode = dayCode.Remove (0, 1);
					break;
				case 'B':
					mExtraTime = Day.ExtraTime.Basic;
					mExtraTimeLength = ToInt (dayCode.Substring (1, 3));
					dayCode = dayCode.Remove (0, 4);
					break;
				case 'H':
					mExtraTime = Day.ExtraTime.ExtraHalf;
					mExtraTimeLength = ToInt (dayCode.Substring (1, 3));
					dayCode = dayCode.Remove (0, 4);
					break;
				case 'E':
					mExtraTime = Day.ExtraTime.ExtraFull;
					mExtraTimeLength = ToInt (dayCode.Substring (1, 3));
					dayCode = dayCode.Remove (0, 4);
					break;
				case 'M':
					mExtraTime = Day.ExtraTime.MakeUp;
					mExtraTimeLength = ToInt (dayCode.Substring (1, 3));
					dayCode = dayCode.Remove (0, 4);
					break;
				case '0':
					mExtraTime = Day.ExtraTime.None;
					dayCode = dayCode.Remove (0, 1);
					break;
				case '1':
					mExtraTime = Day.ExtraTime.Basic;
					dayCode = dayCode.Remove (0, 1);
					break;
				}
			}
			return dayCode;
		}

		/// <summary>
		/// Consumes one special-time entry in the same letter-plus-three-digits form; "N" stands
		/// alone, and an unknown first character leaves the code unchanged.
		/// </summary>
		public string DecodeSpecialTime (string dayCode)
		{
			if (dayCode.Length > 0)
			{
				switch (dayCode[0])
				{
				case 'N':
					mSpecialTime = Day.SpecialTime.None;
					dayCode = dayCode.Remove (0, 1);
					break;
				case 'R':
					mSpecialTime = Day.SpecialTime.Receipt;
					mSpecialTimeLength = ToInt (dayCode.Substring (1, 3));
					dayCode = dayCode.Remove (0, 4);
					break;
				case 'S':
					mSpecialTime = Day.SpecialTime.Special;
					mSpecialTimeLength = ToInt (dayCode.Substring (1, 3));
					dayCode = dayCode.Remove (0, 4);
					break;
				case 'A':
					mSpecialTime = Day.SpecialTime.Art188;
					mSpecialTimeLength = ToInt (dayCode.Substring (1, 3));
					dayCode = dayCode.Remove (0, 4);
					break;
				}
			}
			return dayCode;
		}

		public string DecodeDescription (string dayCode)
		{
			// Codes shorter than five characters are returned unchanged and leave the description
			// off.
			if (dayCode.Length < 5) return dayCode;
			mDescription = true;
			mDescriptionColor = Helper.GetColorDecode (dayCode.Substring (1, 3));
			int length = ToInt (dayCode.Substring (4, 1));
			// A zero length keeps whatever info text the day already had.
			if (length > 0) mDescriptionInfo = dayCode.Substring (5, length);
			return dayCode.Remove (0, 5 + length);
		}

		//========================================================================================================================

		private string ToHex (int number, int count)
		{
			// Pads to count hex digits, so 480 with count 3 gives "1E0".
			return number.ToString ("X" + count);
		}

		private int ToInt (string str)
		{
			// Parses hexadecimal; a non-hex substring makes int.Parse throw a FormatException.
			return int.Parse (str, System.Globalization.NumberStyles.HexNumber);
		}

		private bool ToBool(char str)
		{
			return str == '1';
		}

		/// <summary>
		/// Mask "p" gives the multi-line plan cell, "f", "t" and "n" give single times, and "r"
		/// gives a range; any other mask gives an empty string. Description text, when present,
		/// overrides every mask, with each slash turned into a line break.
		/// </summary>
		public string ToString (string mask)
		{
			if (mDescription && mDescriptionInfo != "")
				return mDescriptionInfo.Replace ("/", "\n");
			switch (mask)
			{
			case "p":
				string result = "";
				switch (mType)
				{
				case Day.Type.Free:
					break;
				case Day.Type.Work:
					if (mWork != Day.Work.Norm)
					{
						result = ToTime (mFromTime) + "\n";
						result += ToTime (mToTime) + "\n";
						result += ToTime (mNormTime);
					}
					else result = ToTime (mNormTime);
					break;
				case Day.Type.Absence:
					result = mAbsence.mCode;
					if (mAbsence.IsSetTime ()) result += "\n" + ToTime (mAbsenceTime);
					break;
				case Day.Type.Holiday:
					break;
				case Day.Type.ShiftWork:
					// A shift day shows "Zm", plus a second line "W" when the shift is free.
					result = "Zm" + (mShiftWorkFree ? "\nW" : "");
					break;
				case Day.Type.Equivalent:
					result = ToTime (mNormTime);
					break;
				}
				return result;
			case "f":
				return ToTime (mFromTime);
			case "t":
				return ToTime (mToTime);
			case "n":
				return ToTime (mNormTime);
			case "r":
				if (mWork == Day.Work.Norm)
					return ToTime (mNormTime);
				return ToTime (mFromTime) + " - " + ToTime (mToTime);
			}
			return "";
		}

		private string ToTime (int time)
		{
			// Splits minutes into hours and minutes, so 510 becomes 8 and 30.
			return Helper.ToTime (time / 60, time % 60);
		}

		//========================================================================================================================

		public void Update ()
		{
			mPlan.Update (this);
		}

		public DateTime GetDate ()
		{
			return new DateTime (mYear, mMonth, mDay, 0, 0, 0);
		}

		public DateTime GetFrom ()
		{
			return new DateTime (mYear, mMonth, mDay, 0, 0, 0).AddMinutes(mFromTime);
		}

		public DateTime GetFrom (int minutes)
		{
			return new DateTime (mYear, mMonth, mDay, 0, 0, 0).AddMinutes (minutes);
		}

		public DateTime GetTo ()
		{
			DateTime date = new DateTime (mYear, mMonth, mDay, 0, 0, 0);
			// The end falls on the next day unless to is after from and the norm is under a full
			// day. For example, from 1320 to 360 ends at 6:00 on the following day.
			return date.AddMinutes (mToTime > mFromTime && mNormTime < 24 * 60 ? mToTime : mToTime + 24 * 60);
		}

		public DateTime GetTo (int minutes)
		{
			return new DateTime (mYear, mMonth, mDay, 0, 0, 0).AddMinutes (minutes);
		}

		public TimeSpan GetNorm ()
		{
			// Absence days count the absence time instead of the norm.
			return new TimeSpan (0, mType == Day.Type.Absence ? mAbsenceTime : mNormTime, 0);
		}

		public TimeSpan GetNorm (int minutes)
		{
			return new TimeSpan (0, minutes, 0);
		}

		public DayOfWeek GetDayOfWeek ()
		{
			return GetDate ().DayOfWeek;
		}

		public static string GetDayOfWeek (int day)
		{
			// The index follows DayOfWeek numbering, where 0 is Sunday; any other value gives an
			// empty string.
			switch (day)
			{
			case 0: return "nie";
			case 1: return "pon";
			case 2: return "wto";
			case 3: return "śro";
			case 4: return "czw";
			case 5: return "pią";
			case 6: return "sob";
			}
			return "";
		}
	}
}
