/*
 * Base for row objects stored in SQL Server tables, plus one shared static connection and one
 * shared reader for all queries. Each row keeps mId, mBase (the values last written or read) and
 * mData (the values to write). Update compares mData with mBase and sends only the changed
 * columns, then copies mData into mBase. The static Select, Read and Get* calls walk the shared
 * reader, so only one result set is open at a time, and each new query closes the previous one.
 * Commands run on the connection opened by Init.
 */
using System;
using System.IO;
using System.Drawing;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;

namespace PelviRel
{
	public class SqlBase
	{
		public int mId = 0;
		protected string[] mBase;
		protected string[] mData;

		static SqlConnection mConnection;
		static DbDataReader mReader;

		/// <summary>
		/// The clone keeps later changes to the caller's array from altering the remembered values.
		/// </summary>
		public void SetBase(string[] data) { mBase = (string[])data.Clone(); }

		/// <summary>
		/// Subclasses override SetData(int) to fill each slot of mData before the array is
		/// returned.
		/// </summary>
		protected virtual string[] SetData()
		{
			for (int i = 0; i < mData.Length; i++)
				SetData(i);
			return mData;
		}

		protected virtual void SetData(int index) { }

		protected void Insert(string table, string[] fields, string[] data)
		{
			string values = "";
			for (int i = 0; i < fields.Length; i++)
				values += (i > 0 ? "," : "") + "@p" + i;
			// scope_identity() returns the new Id in the same batch. It becomes mId, and the
			// inserted values become the base, so a following Update sends nothing until a field
			// differs.
			SqlCommand command = Command("insert into " + table + " (" + string.Join(",", fields) + ") values (" + values + "); select scope_identity()", data, null);
			mId = Convert.ToInt32(command.ExecuteScalar());
			SetBase(data);
		}

		protected void Update(string table, string[] fields, string[] data)
		{
			string set = "";
			bool[] changed = new bool[fields.Length];
			for (int i = 0; i < fields.Length; i++)
			{
				// This is a plain reference/string comparison, so null against "" counts as a
				// change. Example: fields {Name, Code} with only Code changed gives "Code=@p1",
				// and only @p1 is bound.
				changed[i] = data[i] != mBase[i];
				if (changed[i])
					set += (set != "" ? "," : "") + fields[i] + "=@p" + i;
			}
			// Nothing changed, so no command is sent.
			if (set == "")
				return;

			Command("update " + table + " set " + set + " where Id=@id", data, changed).ExecuteNonQuery();
			for (int i = 0; i < fields.Length; i++)
				mBase[i] = data[i];
		}

		protected void Update(string table, string[] fields, int index)
		{
			bool[] changed = new bool[fields.Length];
			changed[index] = true;
			Command("update " + table + " set " + fields[index] + "=@p" + index + " where Id=@id", mData, changed).ExecuteNonQuery();
			mBase[index] = mData[index];
		}

		protected void Delete(string table)
		{
			Command("delete from " + table + " where Id=@id", null, null).ExecuteNonQuery();
		}

		// Parametry @p<indeks> dla wartości (tylko wskazanych, gdy used != null) i @id dla mId.
		SqlCommand Command(string sql, string[] data, bool[] used)
		{
			SqlCommand command = new SqlCommand(sql, mConnection);
			command.Parameters.AddWithValue("@id", mId);
			for (int i = 0; data != null && i < data.Length; i++)
				if (used == null || used[i])
					command.Parameters.AddWithValue("@p" + i, (object)data[i] ?? DBNull.Value);
			return command;
		}

		protected Image GetPhoto(string sql)
		{
			try
			{
				// Photos come from a separate database on their own short-lived connection, so the
				// shared connection and reader are not touched.
				using (SqlConnection connection = new SqlConnection(GetConnection(Settings.mBaseExpertPhoto)))
				{
					connection.Open();
					byte[] photo = new SqlCommand(sql, connection).ExecuteScalar() as byte[];
					return photo != null ? Image.FromStream(new MemoryStream(photo)) : null;
				}
			}
			catch (Exception e)
			{
				// Any failure is logged and treated as no photo.
				Log.Error(e.Message);
				return null;
			}
		}

		static string GetConnection(string database)
		{
			SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
			builder.DataSource = Settings.mBaseSource;
			builder.InitialCatalog = database;
			// An empty user name selects integrated Windows authentication; otherwise the SQL
			// login uses the stored user and password.
			builder.IntegratedSecurity = Settings.mBaseUser == "";
			if (Settings.mBaseUser != "")
			{
				builder.UserID = Settings.mBaseUser;
				builder.Password = Settings.mBasePassword;
			}
			return builder.ConnectionString;
		}

		public static bool Init()
		{
			// The open reader is closed before the connection it runs on is replaced.
			CloseSelect();
			if (mConnection != null)
				mConnection.Close();
			try
			{
				mConnection = new SqlConnection(GetConnection(Settings.mBaseExpert));
				mConnection.Open();
				return true;
			}
			catch (Exception e)
			{
				Log.Error(e.Message);
				// The connection is left null on failure, and Init reports false.
				mConnection = null;
				return false;
			}
		}

		public static bool Select(string table, string[] fields) { return Select(table, fields, ""); }

		public static bool Select(string table, string[] fields, string where)
		{
			// Id is always column 0, so GetString(1) reads the first requested field. The where
			// text is inserted exactly as given.
			return Query("select Id," + string.Join(",", fields) + " from " + table + (where != "" ? " where " + where : ""));
		}

		public static bool Select(string table, string where)
		{
			return Query("select * from " + table + (where != "" ? " where " + where : ""));
		}

		static bool Query(string sql)
		{
			// The connection carries one open reader at a time, so any earlier reader is closed
			// first.
			CloseSelect();
			try
			{
				mReader = new SqlCommand(sql, mConnection).ExecuteReader();
				return true;
			}
			catch (Exception e)
			{
				Log.Error(e.Message);
				return false;
			}
		}

		/// <summary>
		/// Returns false after a failed query, so a read loop simply ends.
		/// </summary>
		public static bool Read() { return mReader != null && mReader.Read(); }

		static object Get(int i)
		{
			object value = mReader.GetValue(i);
			// DBNull becomes null, so each getter below falls back to its default.
			return value is DBNull ? null : value;
		}

		/// <summary>
		/// A NULL column reads as the getter's default: 0, false, "", or the fixed DateTime in
		/// GetDateTime.
		/// </summary>
		public static int GetInt(int i) { return GetInt(i, 0); }
		public static int GetInt(int i, int value) { object data = Get(i); return data != null ? Convert.ToInt32(data) : value; }
		public static long GetLong(int i) { object data = Get(i); return data != null ? Convert.ToInt64(data) : 0; }
		public static short GetShort(int i) { object data = Get(i); return data != null ? Convert.ToInt16(data) : (short)0; }
		public static byte GetByte(int i) { object data = Get(i); return data != null ? Convert.ToByte(data) : (byte)0; }
		public static bool GetBool(int i) { return GetBool(i, false); }
		public static bool GetBool(int i, bool value) { object data = Get(i); return data != null ? Convert.ToBoolean(data) : value; }
		public static string GetString(int i) { object data = Get(i); return data != null ? Convert.ToString(data, CultureInfo.InvariantCulture) : ""; }
		public static DateTime GetDateTime(int i) { object data = Get(i); return data != null ? Convert.ToDateTime(data, CultureInfo.InvariantCulture) : new DateTime(1900, 1, 1); }

		public static void CloseSelect()
		{
			if (mReader != null)
				mReader.Close();
			mReader = null;
		}
	}
}
