/*
 * Tracks absence group names and per-group totals. Add keeps mListNames as a sorted list of
 * distinct non-empty names. Get rebuilds mList from the groups that absences in Absence.mList
 * actually use. CountAbsence and Sum work only on mList, so Get has to run before them.
 */
using System;
using System.Collections.Generic;

namespace PelviRel
{
	public class AbsenceGroup
	{
		public static List<AbsenceGroup> mList = new List<AbsenceGroup> ();
		public static List<string> mListNames = new List<string> ();
		public string mName = "";

		public int mCount = 0;
		public string Count
		{
			// Shows an empty string instead of "0" when nothing was counted.
			get { return mCount != 0 ? mCount.ToString () : ""; }
		}

		public AbsenceGroup (string name)
		{
			mName = name;
		}

		//========================================================================================================================

		public static bool Add (string group)
		{
			// Empty names and duplicates are refused; the result is true only when a name was
			// added.
			if (group != "" && !Exist (group))
			{
				mListNames.Add (group);
				mListNames.Sort ();
				return true;
			}
			return false;
		}

		public static bool Exist (string group)
		{
			return mListNames.IndexOf (group) != -1;
		}

		public static void Get ()
		{
			List<string> groups = new List<string> ();
			foreach (Absence absence in Absence.mList)
				if (absence.mGroup != "" && groups.IndexOf (absence.mGroup) == -1)
					groups.Add (absence.mGroup);
			groups.Sort ();
			mList.Clear ();
			foreach (string group in groups)
				mList.Add (new AbsenceGroup (group));
		}

		public static void Reset ()
		{
			foreach (AbsenceGroup group in mList)
				group.mCount = 0;
		}

		/// <summary>
		/// Adds one to the first group with the same name; an absence whose group is not in mList
		/// is ignored.
		/// </summary>
		public static void CountAbsence (Absence absence)
		{
			foreach (AbsenceGroup group in mList)
				if (group.mName == absence.mGroup)
				{
					group.mCount++;
					return;
				}
		}

		/// <summary>
		/// Zeroes the totals, then adds each absence's own mCount to its group. For example, two
		/// absences in one group with counts 3 and 4 give 7.
		/// </summary>
		public static void Sum ()
		{
			Reset ();
			foreach (Absence absence in Absence.mList)
				foreach (AbsenceGroup group in mList)
					if (group.mName == absence.mGroup)
					{
						group.mCount += absence.mCount;
						break;
					}
		}
	}
}
