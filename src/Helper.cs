using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
	public class Helper
	{
		public static string ToBool(bool value) { return value ? "1" : "0"; }
		public static string ToDate(DateTime date) { return date.ToString("yyyy-MM-dd"); }
		public static string ToDateTime(DateTime date) { return date.ToString("yyyy-MM-dd HH:mm"); }
		public static string ToDateTimeFull(DateTime date) { return date.ToString("yyyy-MM-dd HH:mm:ss"); }
		public static string ToTime(int hours, int minutes) { return ""; }
		public static string ToTime(int hours, int minutes, int seconds) { return ""; }
		public static string ToTimeSpan(TimeSpan time) { return ""; }
		public static string ToTimeSpanFull(TimeSpan time) { return ""; }
		public static void SetUpdated(ref long updated) { updated = DateTime.Now.Ticks; }
		public static string GetColorCode(Color color) { return "000"; }
		public static Color GetColorDecode(string code) { return Color.White; }
		public static bool IsMonth(DateTime from, DateTime to) { return false; }
		public static int ParseInt(string text, int value) { int result; return int.TryParse(text, out result) ? result : value; }
		public static string ConvertPassword(string text) { return ""; }
		public static bool CheckPassword(string text) { return false; }
		public static string Code(string text) { return text; }
		public static string Decode(string text) { return text; }
		public static void FillYears(ComboBox combo) { }
		public static void PrintScreen() { }
	}
}
