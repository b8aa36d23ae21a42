/*
 * Keeps absence kinds in a static list that mirrors the Absences table through SqlBase. Select
 * loads rows into mList. Insert, Update and Delete each write one record, then adjust mList,
 * renumber mIndex with SetIndex and pass mUpdated to Helper.SetUpdated. The Base enum gives each
 * field's position in mFields and in the data arrays, and SetData uses it to turn a field into
 * column text. Deleting an absence also removes it from every plan day of every employee in
 * Employee.mList.
 */
using System;
using System.Collections.Generic;

namespace PelviRel
{
	public class Absence : SqlBase
	{
		public enum Base { Name = 0, Code, Norm, Work, Group, LeaveDays };

		private static string mTable = "Absences";
		/// <summary>
		/// Column order matches Base, so mFields[(int)Base.Norm] is the Presence column, which
		/// stores mNorm.
		/// </summary>
		private static string[] mFields = new string[] { "Name", "Code", "Presence", "[Work]", "[Group]", "LeaveDays" };

		public static List<Absence> mList = new List<Absence> ();
		public static long mUpdated = 0;

		//========================================================================================================================

		public int mIndex;
		public string mName = "";
		public string mCode = "";		
		public bool mNorm = false;
		public bool mWork = false;
		public string mGroup = "";
		public bool mLeaveDays = false;
		public string Name { get { return mName; } }

		//========================================================================================================================

		public int mCount = 0;

		public Absence ()
		{
			mBase = new string[mFields.Length];
			mData = new string[mFields.Length];
		}

		/// <summary>
		/// Writes one field as text into its mData slot; the three flags go through Helper.ToBool.
		/// </summary>
		protected override void SetData (int index)
		{
			switch ((Absence.Base) index)
			{
			case Base.Name:
				mData[(int)Base.Name] = mName;
				break;
			case Base.Code:
				mData[(int)Base.Code] = mCode;
				break;
			case Base.Norm:
				mData[(int)Base.Norm] = Helper.ToBool (mNorm);
				break;
			case Base.Work:
				mData[(int)Base.Work] = Helper.ToBool (mWork);
				break;
			case Base.Group:
				mData[(int)Base.Group] = mGroup;
				break;
			case Base.LeaveDays:
				mData[(int)Base.LeaveDays] = Helper.ToBool (mLeaveDays);
				break;
			}
		}

		/// <summary>
		/// An equal name returns early; otherwise the new group is also passed to AbsenceGroup.Add,
		/// which records non-empty names it does not yet hold.
		/// </summary>
		public void SetGroup (string group)
		{
			if (mGroup == group) return;
			mGroup = group;
			AbsenceGroup.Add (mGroup);
		}

		/// <summary>
		/// When true, Day.ToString shows the absence time on a second line under the absence code.
		/// </summary>
		public bool IsSetTime ()
		{
			return mNorm || mWork;
		}

		//========================================================================================================================

		public void Insert ()
		{
			base.Insert (mTable, mFields, base.SetData ());
			mList.Add (this);
			SetIndex ();
			Helper.SetUpdated (ref mUpdated);
		}

		public void Update ()
		{
			base.Update (mTable, mFields, base.SetData ());
			Helper.SetUpdated (ref mUpdated);
		}

		/// <summary>
		/// Refreshes only one mData slot, so only that column is written.
		/// </summary>
		public void Update (Absence.Base index)
		{
			SetData ((int) index);
			base.Update (mTable, mFields, (int) index);
			Helper.SetUpdated (ref mUpdated);
		}

		public void Delete ()
		{
			// Every plan day that points at this absence becomes a Free day with no absence before
			// the row is removed, so no plan keeps a reference to a deleted entry.
			foreach (Employee employee in Employee.mList)
				foreach (Plan plan in employee.mPlans)
					foreach (Day day in plan.mDays)
						if (day.mType == Day.Type.Absence)
							if (day.mAbsence == this)
							{
								day.mType = Day.Type.Free;
								day.mAbsence = null;
							}
			Helper.SetUpdated (ref mUpdated);
			base.Delete (mTable);
			mList.Remove (this);
			SetIndex ();
			Helper.SetUpdated (ref mUpdated);
		}

		//========================================================================================================================

		public static void Select ()
		{
			// Reader column 0 holds the id, so each field in mFields is read one index later.
			if (!SqlBase.Select (mTable, mFields))
				return;
			while (SqlBase.Read ())
			{
				Absence absence = new Absence ();
				absence.mId = SqlBase.GetInt (0);
				absence.mName = SqlBase.GetString (1);
				absence.mCode = SqlBase.GetString (2);
				absence.mNorm = SqlBase.GetBool (3);
				absence.mWork = SqlBase.GetBool (4);
				absence.SetGroup (SqlBase.GetString (5));
				absence.mLeaveDays = SqlBase.GetBool (6);
				absence.SetBase (absence.SetData ());
				mList.Add (absence);
			}
			// Renumbers mIndex only after the whole table is read.
			SetIndex ();
			SqlBase.CloseSelect ();
			Helper.SetUpdated (ref mUpdated);
		}

		public static Absence Get (int id)
		{
			foreach (Absence absence in mList)
				if (absence.mId == id) return absence;
			return null;
		}

		public static void SetIndex ()
		{
			for (int i = 0; i < mList.Count; i++)
				mList[i].mIndex = i;
		}

		public static void Reset ()
		{
			foreach (Absence absence in mList)
				absence.mCount = 0;
		}
	}
}
