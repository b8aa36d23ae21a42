/*
 * Loads settings before the main form is created, then runs that form on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace PelviRel
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Settings.Load();
			Application.Run(new FormMain());
		}
	}
}
