/*
 * Holds the path of a downloaded program update and starts it on request, asking the user first
 * when that is flagged.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;

namespace PelviRel
{
	public class Utility
	{
		public static string mUpdate = "";
		public static bool mUpdateWhenClose = false;

		public static void SetUpdate (string filename)
		{
			// Appends ".exe" when the name does not contain it, so "setup" becomes "setup.exe".
			mUpdate = filename.IndexOf (".exe") == -1 ? filename + ".exe" : filename;
		}

		public static void SetUpdateWhenClose ()
		{
			mUpdateWhenClose = true;
		}

		public static void Update ()
		{
			if (mUpdate == "" || !File.Exists(mUpdate))
				return;
			// After SetUpdateWhenClose, a Yes/No prompt lets the user put the install off.
			if (mUpdateWhenClose)
				if (MessageBox.Show ("Została sciągnięta nowa wersja programu.\nCzy chcesz zainstalować ją teraz?","Aktualizacja programu", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
					return;
			Process.Start (mUpdate);
		}

		public static void DeleteUpdate ()
		{
			File.Delete (mUpdate);
		}
	}
}
