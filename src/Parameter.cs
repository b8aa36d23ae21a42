/*
 * Reads the Name/Value rows of the Parameters table and pushes each known name into the static
 * fields here or into Settings. Select applies the rows in the order they are read. Set finds the
 * row for a name, inserts it or rewrites only its Value column, then applies the value in memory
 * at once. Unknown names are ignored, and values that fail to parse keep the current setting.
 */
namespace PelviRel
{
	// Wiersze tabeli Parameters (Name, Value), brak wiersza zostawia wartość domyślną:
	// BaseVersion - wersja bazy danych (SqlBaseUtility.Check), Version - najnowsza wersja programu (aktualizacja),
	// TrialStart - początek okresu trial (yyyy-MM-dd), PauseMax, BusinessMax, WorkMax, NightFrom, NightTo, TimeFormat - liczby,
	// WorkingInAbsence, ExtraHoursDouble, ExtraHoursBeforeWork, LoginHiddenVE, BalancePositive - "1"/"0" lub "True"/"False",
	// ShiftWork - zmiany "od:do|od:do|..." w minutach (ShiftWork.mData).
	public class Parameter : SqlBase
	{
		private static string mTable = "Parameters";
		private static string[] mFields = new string[] { "Name", "Value" };

		public static string mBaseVersion = "";
		public static string mVersion = "";
		public static string mTrialStart = "";

		public static void Select()
		{
			// If the query fails (the error is already logged), every current value stays as it
			// was.
			if (!Select(mTable, mFields))
				return;
			while (Read())
				Apply(GetString(1), GetString(2));
			CloseSelect();
		}

		public static void Set(string name, string value)
		{
			Parameter parameter = new Parameter();
			// mBase must exist because the one-column Update copies the written value back into
			// it.
			parameter.mBase = new string[] { name, null };
			parameter.mData = new string[] { name, value };
			if (Select(mTable, mFields))
			{
				// Every row is scanned, so when a name appears twice the last matching Id is the
				// one updated.
				while (Read())
					if (GetString(1) == name)
						parameter.mId = GetInt(0);
				CloseSelect();
			}

			// An mId of 0 means no row matched or the select failed, so a new row is inserted with
			// both columns.
			if (parameter.mId == 0)
				parameter.Insert(mTable, mFields, parameter.mData);
			else
				parameter.Update(mTable, mFields, 1);
			Apply(name, value);
		}

		private static void Apply(string name, string value)
		{
			switch (name)
			{
			case "BaseVersion": mBaseVersion = value; break;
			case "Version": mVersion = value; break;
			case "TrialStart": mTrialStart = value; break;
			case "PauseMax": Settings.mPauseMax = Helper.ParseInt(value, Settings.mPauseMax); break;
			case "BusinessMax": Settings.mBusinessMax = Helper.ParseInt(value, Settings.mBusinessMax); break;
			case "WorkMax": Settings.mWorkMax = Helper.ParseInt(value, Settings.mWorkMax); break;
			case "NightFrom": Settings.mNightFrom = Helper.ParseInt(value, Settings.mNightFrom); break;
			case "NightTo": Settings.mNightTo = Helper.ParseInt(value, Settings.mNightTo); break;
			case "TimeFormat": Settings.mTimeFormat = Helper.ParseInt(value, Settings.mTimeFormat); break;
			case "WorkingInAbsence": Settings.mWorkingInAbsence = ToBool(value, Settings.mWorkingInAbsence); break;
			case "ExtraHoursDouble": Settings.mExtraHoursDouble = ToBool(value, Settings.mExtraHoursDouble); break;
			case "ExtraHoursBeforeWork": Settings.mExtraHoursBeforeWork = ToBool(value, Settings.mExtraHoursBeforeWork); break;
			case "LoginHiddenVE": Settings.mLoginHiddenVE = ToBool(value, Settings.mLoginHiddenVE); break;
			case "BalancePositive": Settings.mBalancePositive = ToBool(value, Settings.mBalancePositive); break;
			// An empty ShiftWork value keeps the shift data already loaded.
			case "ShiftWork": if (value != "") ShiftWork.mData = value; break;
			}
		}

		private static bool ToBool(string value, bool current)
		{
			bool result;
			// "1" and "0" are checked first because bool.TryParse takes only "True"/"False" in any
			// case; any other text, such as "yes", returns current unchanged.
			if (value == "1" || value == "0")
				return value == "1";
			return bool.TryParse(value, out result) ? result : current;
		}
	}
}
