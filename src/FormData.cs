/*
 * Remembers the position and size of each form by name and persists them through DataStream. Load
 * builds entries from a stored group. Get applies a stored entry to a form, or starts tracking the
 * form if none exists. Set copies a form's current bounds back into its entry, and Save writes the
 * whole list.
 */
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PelviRel
{
	public class FormData
	{
		public static List<FormData> mList = new List<FormData> ();
		public string mName = "";
		public int mLeft = 0;
		public int mTop = 0;
		public int mWidth = 0;
		public int mHeight = 0;
		
		public FormData ()
		{
		}

		public FormData (Form form)
		{
			mName = form.Name;
			mLeft = form.Left;
			mTop = form.Top;
			mWidth = form.Width;
			mHeight = form.Height;
		}

		public void SaveData (DataStream stream)
		{
			// Writes one "Form" record holding the name and then the four bounds; LoadData reads
			// them back at positions 0 to 4 in the same order.
			stream.AddData ("Form");
			stream.AddValue (mName);
			stream.AddValue (mLeft);
			stream.AddValue (mTop);
			stream.AddValue (mWidth);
			stream.AddValue (mHeight);
		}

		public void LoadData (DataStreamItem item)
		{
			mName = item.GetString (0);
			mLeft = item.GetInt (1);
			mTop = item.GetInt (2);
			mWidth = item.GetInt (3);
			mHeight = item.GetInt (4);
			// A record whose name is already listed is dropped, so the first one wins.
			foreach (FormData data in mList)
				if (data.mName == mName) return;
			mList.Add (this);
		}

		public static void Load(DataStreamGroup group)
		{
			foreach (DataStreamItem item in group.mItems) new FormData().LoadData (item);
		}

		public static void Save(DataStream stream)
		{
			stream.AddGroup ("Forms");
			foreach (FormData item in mList) item.SaveData (stream);
			stream.EndGroup ();
		}

		public static void Get (Form form)
		{
			foreach (FormData data in mList)
				if (data.mName == form.Name)
				{
					form.StartPosition = FormStartPosition.Manual;
					// The stored size is applied only to resizable forms; other forms keep their
					// designed size.
					if (form.FormBorderStyle == FormBorderStyle.Sizable)
					{
						form.Width = data.mWidth;
						form.Height = data.mHeight;
					}
					// The position is clamped into the virtual screen. For example, a stored left
					// of 1800 for a form 400 wide on a screen 1920 wide gives 1520.
					if (data.mLeft < 0)
						form.Left = 0;
					else if (data.mLeft + form.Width > SystemInformation.VirtualScreen.Width)
						form.Left = SystemInformation.VirtualScreen.Width - form.Width;
					else form.Left = data.mLeft;
					if (data.mTop < 0)
						form.Top = 0;
					else if (data.mTop + form.Height > SystemInformation.VirtualScreen.Height)
						form.Top = SystemInformation.VirtualScreen.Height - form.Height;
					else form.Top = data.mTop;
					return;
				}
			// The first opening of an unknown form records its current bounds.
			mList.Add (new FormData (form));
		}

		public static void Set (Form form)
		{
			// Minimized bounds are not stored, and a form that never went through Get has no entry
			// to update.
			if (form.WindowState == FormWindowState.Minimized) return;
			foreach (FormData data in mList)
				if (data.mName == form.Name)
				{
					data.mTop = form.Top;
					data.mLeft = form.Left;
					data.mWidth = form.Width;
					data.mHeight = form.Height;
					return;
				}
		}
	}
}
