/*
 * Checks that the database version stored in Parameters is at least the one the program requires;
 * otherwise it warns and closes the main form after SetCloseSilent. Parameter.Select must run
 * first.
 */
using System;
using System.Windows.Forms;

namespace PelviRel
{
	public class SqlBaseUtility
	{
		// Porównuje wersję bazy (wiersz BaseVersion, wczytany przez Parameter.Select) z wymaganą Settings.mBaseVersion.
		public static bool Check()
		{
			string version = Parameter.mBaseVersion;
			Version current;
			// An empty or unparseable stored version counts as too old.
			if (Version.TryParse(version, out current) && current >= new Version(Settings.mBaseVersion))
				return true;

			MessageBox.Show(Settings.mFormMain, "Wersja bazy danych (" + (version != "" ? version : "brak") + ") jest starsza niż wymagana przez program (" +
				Settings.mBaseVersion + ").\nZaktualizuj bazę danych.", Settings.mName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			Settings.mFormMain.SetCloseSilent();
			Settings.mFormMain.Close();
			return false;
		}
	}
}
