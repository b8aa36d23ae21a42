using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace PelviRel
{
	public class Helper
	{
		static System.Security.Cryptography.MD5 mCrypt = System.Security.Cryptography.MD5.Create();
		static byte[] mKey = Encoding.ASCII.GetBytes("PelviRel");

		public static string ToBool(bool value) { return value ? "1" : "0"; }

		// Daty niezależne od ustawień regionalnych: te same teksty idą do zapytań SQL.
		public static string ToDate(DateTime date) { return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture); }
		public static string ToDateTime(DateTime date) { return date.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture); }
		public static string ToDateTimeFull(DateTime date) { return date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }

		// Godzina bez zera wiodącego ("7:05") przy mTimeFormat 0, inaczej z zerem ("07:05").
		public static string ToTime(int hours, int minutes)
		{
			return hours.ToString(Settings.mTimeFormat == 0 ? "0" : "00") + ":" + minutes.ToString("00");
		}

		public static string ToTime(int hours, int minutes, int seconds)
		{
			return ToTime(hours, minutes) + ":" + seconds.ToString("00");
		}

		// Suma godzin i minut, np. "37:30", "-1:15".
		public static string ToTimeSpan(TimeSpan time)
		{
			TimeSpan length = time.Duration();
			return (time.Ticks < 0 ? "-" : "") + ((int)length.TotalHours).ToString() + ":" + length.Minutes.ToString("00");
		}

		public static string ToTimeSpanFull(TimeSpan time)
		{
			return ToTimeSpan(time) + ":" + time.Duration().Seconds.ToString("00");
		}

		public static void SetUpdated(ref long updated) { updated = DateTime.Now.Ticks; }

		// Kolor jako trzy cyfry szesnastkowe R, G, B: po 4 bity na składową, więc po odczycie
		// każda składowa różni się od zapisanej najwyżej o 8.
		public static string GetColorCode(Color color)
		{
			return ((color.R * 15 + 127) / 255).ToString("X") + ((color.G * 15 + 127) / 255).ToString("X") + ((color.B * 15 + 127) / 255).ToString("X");
		}

		public static Color GetColorDecode(string code)
		{
			int value;
			if (code.Length != 3 || !int.TryParse(code, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
				return Color.White;
			return Color.FromArgb((value >> 8) * 17, ((value >> 4) & 15) * 17, (value & 15) * 17);
		}

		// Czy okres to pełny miesiąc: od pierwszego dnia do ostatniego dnia tego samego miesiąca.
		public static bool IsMonth(DateTime from, DateTime to)
		{
			return from.Day == 1 && to.Year == from.Year && to.Month == from.Month && to.Day == DateTime.DaysInMonth(from.Year, from.Month);
		}

		public static int ParseInt(string text, int value) { int result; return int.TryParse(text, out result) ? result : value; }

		// Skrót MD5 hasła (małe litery szesnastkowe), z którym Employee.Login porównuje mPassword.
		public static string ConvertPassword(string text)
		{
			string result = "";
			foreach (byte b in mCrypt.ComputeHash(Encoding.Default.GetBytes(text)))
				result += b.ToString("x2");
			return result;
		}

		// Wejście administratora: hasło bazy danych z ustawień.
		public static bool CheckPassword(string text)
		{
			return Settings.mBasePassword != "" && text == Settings.mBasePassword;
		}

		public static string Code(string text)
		{
			byte[] data = Encoding.UTF8.GetBytes(text);
			for (int i = 0; i < data.Length; i++)
				data[i] ^= mKey[i % mKey.Length];
			return Convert.ToBase64String(data);
		}

		public static string Decode(string text)
		{
			byte[] data;
			try { data = Convert.FromBase64String(text); }
			catch (FormatException) { return ""; }
			for (int i = 0; i < data.Length; i++)
				data[i] ^= mKey[i % mKey.Length];
			return Encoding.UTF8.GetString(data);
		}

		public static void FillYears(ComboBox combo)
		{
			int year = DateTime.Today.Year;
			combo.Items.Clear();
			for (int i = year - 5; i <= year + 5; i++)
				combo.Items.Add(i.ToString());
			combo.SelectedItem = year.ToString();
		}

		// Zrzut aktywnego (lub ostatnio otwartego) okna do pliku PNG w folderze ustawień.
		public static void PrintScreen()
		{
			Form form = Form.ActiveForm;
			if (form == null && Application.OpenForms.Count > 0)
				form = Application.OpenForms[Application.OpenForms.Count - 1];
			if (form == null) return;
			using (Bitmap bitmap = new Bitmap(form.Width, form.Height))
			{
				using (Graphics graphics = Graphics.FromImage(bitmap))
					graphics.CopyFromScreen(form.Location, Point.Empty, form.Size);
				bitmap.Save(Settings.mPath + "Ekran " + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss", CultureInfo.InvariantCulture) + ".png", ImageFormat.Png);
			}
		}
	}
}
