/*
 * Keeps the module controls in a list, hosts them in the main form's panel, switches which one is
 * visible and writes their settings into a DataStream. Load parks the saved "Report" and "Plans"
 * groups on the control classes before the controls read them. Save opens a "Modules" group, adds
 * the data of each initialized module, then adds the parked groups unchanged. InitModules must
 * fill the list before Set docks each module hidden in the panel. Select then shows the module
 * whose mName matches and hides all others.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace PelviRel
{
	public class Module
	{
		public static List<ControlModule> mList = new List<ControlModule>();

		public static void Load(DataStreamGroup group)
		{
			foreach (DataStreamItem item in group.mItems)
				switch (item.mName)
				{
					case "Report": ControlReport.mData = item as DataStreamGroup; break;
					case "Plans": ControlPlans.mData = item as DataStreamGroup; break;
				}
		}

		public static void Save(DataStream stream)
		{
			stream.AddGroup("Modules");
			foreach (ControlModule module in mList)
				if (module.mInit)
					module.SaveData(stream);
			// moduł niepokazany nie wczytał swojej grupy (mData), zapisz ją bez zmian
			Save(stream, ControlReport.mData);
			Save(stream, ControlPlans.mData);
			stream.EndGroup();
		}

		private static void Save(DataStream stream, DataStreamGroup group)
		{
			// A group that was never loaded is null, and nothing is written for it.
			if (group == null) return;
			stream.AddGroup(group.mName);
			foreach (DataStreamItem item in group.mItems)
			{
				stream.AddData(item.mName);
				foreach (string value in item.mValues)
					stream.AddValue(value);
			}
			stream.EndGroup();
		}

		public static void InitModules()
		{
			mList.Clear();
			mList.Add(new ControlReport());
			mList.Add(new ControlPlans());
		}

		public static void Hide()
		{
			foreach (ControlModule module in FormMain.mInstance.panelModule.Controls)
				module.HideModule();
		}

		public static void Set()
		{
			foreach (ControlModule module in mList)
			{
				module.Visible = false;
				module.Dock = DockStyle.Fill;
				FormMain.mInstance.panelModule.Controls.Add(module);
			}
		}

		public static void Select(string name)
		{
			foreach (ControlModule module in mList)
				if (module.mName == name)
					module.ShowModule();
				else
					module.HideModule();
		}
	}
}
