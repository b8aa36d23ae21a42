/*
 * Loads licence rows from the database, checks module codes against them and derives the trial
 * state. Licence.Select must run before Check, which accepts a code only when a row names that
 * module and its key verifies as a signature of the code. Expert.CheckTrial uses Check for the
 * main and RCP modules and records the first start date in Parameter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace PelviRel
{
	public class Licence
	{
		string mModule = "";
		string mKey = "";

		static List<Licence> mList = new List<Licence>();

		// klucz publiczny; klucz licencji to podpis RSA (SHA256) kodu modułu
		const string mPublicKey = "<RSAKeyValue><Modulus>1K2V9/jTJNiEoGMjbV03WGTV9mSCAl5xlkv7E8dzrFmh2Em74D49DfcuyVoVfBlxoFzIQYn2VPpPqiVa+2anfzm0szCMplTZuK+LaIupdqw899iFfshli9nZEW4YbV/ua1Vd7CrXVMkA1KpXJ9OAvi/+GAJtkqzuXLrv4IK/wJXPtFJJW+vKUIwcGHeCrtICdXO2o6YakvkK5qE7uB7CSM2Y45aFv1uAefCZ1yZCYJEerx+IH+Kigj0SIeVon/q3n34UTCNWj6UGIj7VLp9pBRxotRxPNN3R66zjd5W0SXZmTK9Zquv38vCc8p5pDEKsCBtBhFR7Rzu7DhGiudC1uQ==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

		public static void Select()
		{
			mList.Clear();
			// A failed select leaves the list empty, so every Check fails.
			if (!SqlBase.Select("Licences", new string[] { "Module", "[Key]" }))
				return;
			while (SqlBase.Read())
			{
				Licence add = new Licence();
				add.mModule = SqlBase.GetString(1);
				add.mKey = SqlBase.GetString(2);
				mList.Add(add);
			}
			SqlBase.CloseSelect();
		}

		public static bool Check(string code)
		{
			foreach (Licence licence in mList)
				if (licence.mModule == code && Verify(code, licence.mKey))
					return true;
			return false;
		}

		private static bool Verify(string code, string key)
		{
			try
			{
				using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
				{
					rsa.FromXmlString(mPublicKey);
					return rsa.VerifyData(Encoding.UTF8.GetBytes(code), "SHA256", Convert.FromBase64String(key));
				}
			}
			catch (Exception)
			{
				return false;
			}
		}
	}

	public class Expert
	{
		public static bool mModuleVE = false;
		public static bool mModuleRCP = false;
		public static bool mTrial = false;
		static int mTrialDays = 0;

		// wersja próbna: 30 dni od pierwszego uruchomienia na bazie (dzień startu to pierwszy z 30)
		public static void CheckTrial()
		{
			mModuleVE = Licence.Check(Settings.mCode);
			mModuleRCP = Licence.Check("rcp");
			// On the first run today's date is stored so later runs count from it.
			if (Parameter.mTrialStart == "")
			{
				Parameter.mTrialStart = DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
				Parameter.Set("TrialStart", Parameter.mTrialStart);
			}
			DateTime start;
			if (!DateTime.TryParseExact(Parameter.mTrialStart, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out start))
				start = DateTime.MinValue;
			double days = (DateTime.Today - start).TotalDays;
			// Example: a start today gives 30 days left, 29 days later gives 1, and day 30 or any
			// future start gives 0.
			mTrialDays = days >= 0 && days < 30 ? 30 - (int)days : 0;
			mTrial = !mModuleVE && mTrialDays > 0;
		}

		public static void SetTrialFormInfo(Form form)
		{
			form.Text += " - wersja próbna (pozostało dni: " + mTrialDays + ")";
		}

		/// <summary>
		/// RCP is available with its own licence or during the trial.
		/// </summary>
		public static bool IsActiveModuleRcp() { return mModuleRCP || mTrial; }
	}
}
