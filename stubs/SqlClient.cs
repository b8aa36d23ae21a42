// Stand-in for System.Data.SqlClient, built only with -p:Stubs=true: the members that SqlBase calls, handed on
// to SQLite through Mono.Data.Sqlite. Data Source names a folder (a missing folder fails like an unreachable
// server); each database is the file <Initial Catalog>.db in it, created from sql/<Initial Catalog>.sql next to
// the program when missing. Values written to a table are turned into its column's declared type, as SQL Server
// would ("True"/"1" into bit, "" into 0, dates into 'yyyy-MM-dd HH:mm:ss' text); the reader gives them back
// typed by the declared type (bit as bool, tinyint as byte, datetime as DateTime).
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
	public class SqlException : DbException
	{
		public SqlException(string message) : base(message) { }
	}

	public class SqlConnection : IDisposable
	{
		internal SqliteConnection mSqlite;
		string mFolder;
		string mName;

		public SqlConnection(string connection)
		{
			DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
			builder.ConnectionString = connection;
			mFolder = (string)builder["Data Source"];
			mName = (string)builder["Initial Catalog"];
		}

		public void Open()
		{
			if (!Directory.Exists(mFolder))
				throw new SqlException("Serwer " + mFolder + " jest niedostępny.");

			string file = Path.Combine(mFolder, mName + ".db");
			string script = File.Exists(file) ? null : File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sql", mName + ".sql"));
			mSqlite = new SqliteConnection("Data Source=" + file);
			mSqlite.Open();
			if (script == null)
				return;

			script = Regex.Replace(script, @"\bint\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)\s+PRIMARY\s+KEY", "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
			script = Regex.Replace(script, @"\(\s*max\s*\)", "", RegexOptions.IgnoreCase);
			new SqliteCommand(script, mSqlite).ExecuteNonQuery();
		}

		public void Close()
		{
			if (mSqlite != null)
				mSqlite.Close();
		}

		public void Dispose() { Close(); }
	}

	public class SqlCommand
	{
		SqliteCommand mCommand;

		public SqlCommand(string sql, SqlConnection connection)
		{
			// SQL Server reads 'yyyy-MM-dd HH:mm' as HH:mm:00; the text comparison needs the seconds.
			sql = Regex.Replace(sql, @"'(\d{4}-\d\d-\d\d \d\d:\d\d)'", "'$1:00'");
			mCommand = new SqliteCommand(sql.Replace("scope_identity()", "last_insert_rowid()"), connection != null ? connection.mSqlite : null);
		}

		public SqliteParameterCollection Parameters { get { return mCommand.Parameters; } }

		public DbDataReader ExecuteReader() { return mCommand.ExecuteReader(); }
		public int ExecuteNonQuery() { SetTypes(); return mCommand.ExecuteNonQuery(); }
		public object ExecuteScalar() { SetTypes(); return mCommand.ExecuteScalar(); }

		// Turns each parameter that goes into a column (insert ... values, or column=@name) into the column's type.
		void SetTypes()
		{
			string sql = mCommand.CommandText;
			Match table = Regex.Match(sql, @"^\s*(?:insert\s+into|update)\s+\[?(\w+)", RegexOptions.IgnoreCase);
			if (!table.Success)
				return;

			Dictionary<string, string> columns = new Dictionary<string, string>();
			Match insert = Regex.Match(sql, @"\(([^)]*)\)\s*values\s*\(([^)]*)\)", RegexOptions.IgnoreCase);
			if (insert.Success)
			{
				string[] names = insert.Groups[1].Value.Split(',');
				string[] values = insert.Groups[2].Value.Split(',');
				for (int i = 0; i < names.Length; i++)
					columns[values[i].Trim()] = names[i].Trim(' ', '[', ']');
			}
			foreach (Match set in Regex.Matches(sql, @"\[?(\w+)\]?\s*=\s*(@\w+)"))
				columns[set.Groups[2].Value] = set.Groups[1].Value;

			Dictionary<string, string> types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			using (SqliteDataReader reader = new SqliteCommand("pragma table_info(" + table.Groups[1].Value + ")", mCommand.Connection).ExecuteReader())
				while (reader.Read())
					types[reader.GetString(1)] = reader.GetString(2).ToLowerInvariant();

			foreach (SqliteParameter parameter in mCommand.Parameters)
			{
				string column, type;
				string value = parameter.Value as string;
				if (value == null || !columns.TryGetValue(parameter.ParameterName, out column) || !types.TryGetValue(column, out type))
					continue;
				if (type == "bit")
					parameter.Value = value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase) ? 1 : 0;
				else if (type.EndsWith("int"))
					parameter.Value = value == "" ? 0 : long.Parse(value, CultureInfo.InvariantCulture);
				else if (type == "datetime")
					parameter.Value = (value == "" ? new DateTime(1900, 1, 1) : DateTime.Parse(value, CultureInfo.InvariantCulture)).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			}
		}
	}
}
