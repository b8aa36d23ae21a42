/*
 * Tests for settings persistence, time and date text helpers, day color coding, month range checks
 * and password login. Each test sets shared static state (culture, time format, config folder,
 * base password, logged employee) and restores it in finally blocks or at the end.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using Xunit;

namespace PelviRel.Tests
{
	public class HelperTests
	{
		[Fact]
		public void SettingsSaveLoadRoundTrip()
		{
			// XDG_CONFIG_HOME is pointed at a fresh temp folder, so Settings reads and writes its
			// files only there.
			string home = Path.Combine(Path.GetTempPath(), "pelvirel-cfg-" + Guid.NewGuid().ToString("N"));
			string old = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
			try
			{
				FormData.mList.Clear();
				// With no file present, Load still sets mPath under the new folder and leaves the
				// form list empty.
				Settings.Load();	// brak pliku: pierwsze uruchomienie
				Assert.StartsWith(home, Settings.mPath);
				Assert.Empty(FormData.mList);

				// The backslash, quotes, tab, newline and brace check that the saved format
				// escapes special characters.
				string source = "C:\\Bazy \"SQL\"\tx\ny {";
				Settings.mBaseSource = source;
				Settings.mBaseUser = "sa admin";
				Settings.mBasePassword = "hasło \"ż\"";
				ControlGroup.mWidth = 320;
				// A negative height checks that signs survive the round trip.
				ControlGroup.mHeight = -5;
				Employee.mLoged = null;
				Settings.mEmployeeLoged = "Nowak Jan";
				FormData.mList.Add(new FormData { mName = "FormMain", mLeft = -10, mTop = 20, mWidth = 800, mHeight = 600 });
				int[] colors = new int[16];
				for (int i = 0; i < 16; i++) colors[i] = i * 0x10101;
				Settings.mDayColor.CustomColors = colors;
				Settings.Save();

				string file = File.ReadAllText(Settings.mPath + "ViewExpert.dat");
				Assert.DoesNotContain("sa admin", file);
				// The user name and password must not appear as plain text in the saved file.
				Assert.DoesNotContain("hasło", file);

				Settings.mBaseSource = Settings.mBaseUser = Settings.mBasePassword = Settings.mEmployeeLoged = "";
				ControlGroup.mWidth = ControlGroup.mHeight = 0;
				FormData.mList.Clear();
				Settings.mDayColor.CustomColors = new int[16];
				// Values are blanked first, so every assertion below proves that Load restored the
				// value rather than finding it still set.
				Settings.Load();

				Assert.Equal(source, Settings.mBaseSource);
				Assert.Equal("sa admin", Settings.mBaseUser);
				Assert.Equal("hasło \"ż\"", Settings.mBasePassword);
				Assert.Equal(320, ControlGroup.mWidth);
				Assert.Equal(-5, ControlGroup.mHeight);
				Assert.Equal("Nowak Jan", Settings.mEmployeeLoged);
				FormData form = Assert.Single(FormData.mList);
				Assert.Equal(new[] { "FormMain", "-10", "20", "800", "600" },
					new[] { form.mName, form.mLeft.ToString(), form.mTop.ToString(), form.mWidth.ToString(), form.mHeight.ToString() });
				Assert.Equal(colors, Settings.mDayColor.CustomColors);
			}
			finally
			{
				Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", old);
				// Deleting the folder recursively removes the files Save created.
				Directory.Delete(home, true);
				Settings.mBaseSource = Settings.mBaseUser = Settings.mBasePassword = "";
				FormData.mList.Clear();
			}
		}

		[Fact]
		public void TimeTexts()
		{
			Day day = new Day(null, 2026, 3, 2);
			day.Decode("P1E03C01E0");
			CultureInfo culture = (CultureInfo)CultureInfo.GetCultureInfo("pl-PL").Clone();
			// The culture's time separator is changed to "." while every expected text uses ":",
			// which shows the helpers do not take the separator from the culture.
			culture.DateTimeFormat.TimeSeparator = ".";
			CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = culture;
			try
			{
				Settings.mTimeFormat = 0;
				// mTimeFormat 0 leaves the hour without a leading zero; 1 pads it to two digits.
				Assert.Equal("8:00 - 16:00", day.ToString("r"));
				Assert.Equal("7:05:09", Helper.ToTime(7, 5, 9));
				Settings.mTimeFormat = 1;
				Assert.Equal("08:00 - 16:00", day.ToString("r"));
				Assert.Equal("2026-03-02 07:05:09", Helper.ToDateTimeFull(new DateTime(2026, 3, 2, 7, 5, 9)));
				Assert.Equal("2026-03-02 07:05", Helper.ToDateTime(new DateTime(2026, 3, 2, 7, 5, 9)));
				// The hours of a span are not wrapped at 24, and a negative span gets one leading
				// minus sign, as in "-1:15" and "-0:05:09".
				Assert.Equal("37:30", Helper.ToTimeSpan(new TimeSpan(37, 30, 0)));
				Assert.Equal("-1:15", Helper.ToTimeSpan(new TimeSpan(-1, -15, 0)));
				Assert.Equal("-0:05:09", Helper.ToTimeSpanFull(new TimeSpan(0, -5, -9)));
			}
			finally
			{
				Settings.mTimeFormat = 0;
				Thread.CurrentThread.CurrentCulture = oldCulture;
			}
		}

		[Fact]
		public void DayColorCodeRoundTrip()
		{
			Day day = new Day(null, 2026, 3, 2);
			day.Decode("N1E0");
			day.mDescription = true;
			day.mDescriptionInfo = "Urlop";
			foreach (Color color in new[] { Color.FromArgb(200, 100, 7), Color.White, Color.Black })
			{
				day.mDescriptionColor = color;
				day.Code();
				Day back = new Day(null, 2026, 3, 2);
				back.Decode(day.mDayCode);
				Assert.Equal("Urlop", back.mDescriptionInfo);
				// Each channel may differ by up to 8 after Code and Decode, so the color code can
				// lose precision; white still comes back exactly.
				Assert.InRange(back.mDescriptionColor.R - color.R, -8, 8);
				Assert.InRange(back.mDescriptionColor.G - color.G, -8, 8);
				Assert.InRange(back.mDescriptionColor.B - color.B, -8, 8);
			}
			Assert.Equal(Color.White.ToArgb(), Helper.GetColorDecode(Helper.GetColorCode(Color.White)).ToArgb());
		}

		[Fact]
		public void IsMonthEdges()
		{
			TimeSpan end = new TimeSpan(23, 59, 59);
			// A range counts as a month only from day 1 to that month's last day; both 29 February
			// 2024 at 23:59:59 and 28 February 2023 at midnight pass.
			Assert.True(Helper.IsMonth(new DateTime(2024, 2, 1), new DateTime(2024, 2, 29) + end));
			Assert.True(Helper.IsMonth(new DateTime(2023, 2, 1), new DateTime(2023, 2, 28)));
			// The false cases: the start is not day 1, the end is not the last day, the range
			// spans two months, or it spans a year.
			Assert.False(Helper.IsMonth(new DateTime(2024, 3, 2), new DateTime(2024, 3, 31) + end));
			Assert.False(Helper.IsMonth(new DateTime(2024, 3, 1), new DateTime(2024, 3, 30) + end));
			Assert.False(Helper.IsMonth(new DateTime(2024, 3, 1), new DateTime(2024, 4, 30)));
			Assert.False(Helper.IsMonth(new DateTime(2024, 3, 1), new DateTime(2025, 3, 31)));
		}

		[Fact]
		public void PasswordSignsIn()
		{
			using (new FormMain())
			{
				Employee employee = new Employee();
				employee.mPassword = Helper.ConvertPassword("Tajne hasło");
				Settings.mBasePassword = "";
				Assert.False(employee.Login(""));
				// The login check is case-sensitive and rejects an empty password.
				Assert.False(employee.Login("tajne hasło"));
				Assert.True(employee.Login("Tajne hasło"));
				Settings.mBasePassword = "admin";
				// When a base password is set, entering it also signs the employee in.
				Assert.True(employee.Login("admin"));
				Settings.mBasePassword = "";
				Employee.mLoged = null;
			}
		}
	}
}
