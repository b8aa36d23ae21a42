using System.Windows.Forms;

namespace PelviRel
{
	public class Licence
	{
		public static void Select() { }
	}

	public class Expert
	{
		public static bool mModuleVE = false;
		public static bool mModuleRCP = false;
		public static bool mTrial = false;

		public static void CheckTrial() { }
		public static void SetTrialFormInfo(Form form) { }
		public static bool IsActiveModuleRcp() { return mModuleRCP || mTrial; }
	}
}
