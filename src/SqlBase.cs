using System;
using System.Drawing;

namespace PelviRel
{
	public class SqlBase
	{
		public int mId = 0;
		protected string[] mBase;
		protected string[] mData;

		public void SetBase(string[] data) { }
		protected virtual string[] SetData() { return mData; }
		protected virtual void SetData(int index) { }
		protected void Insert(string table, string[] fields, string[] data) { }
		protected void Update(string table, string[] fields, string[] data) { }
		protected void Update(string table, string[] fields, int index) { }
		protected void Delete(string table) { }
		protected Image GetPhoto(string sql) { return null; }

		public static bool Init() { return false; }
		public static bool Select(string table, string[] fields) { return false; }
		public static bool Select(string table, string[] fields, string where) { return false; }
		public static bool Select(string table, string where) { return false; }
		public static bool Read() { return false; }
		public static int GetInt(int i) { return 0; }
		public static int GetInt(int i, int value) { return value; }
		public static long GetLong(int i) { return 0; }
		public static short GetShort(int i) { return 0; }
		public static byte GetByte(int i) { return 0; }
		public static bool GetBool(int i) { return false; }
		public static bool GetBool(int i, bool value) { return value; }
		public static string GetString(int i) { return ""; }
		public static DateTime GetDateTime(int i) { return new DateTime(1900, 1, 1); }
		public static void CloseSelect() { }
	}
}
