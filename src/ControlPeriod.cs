using System;
using System.Windows.Forms;

namespace PelviRel
{
	public class ControlPeriod : UserControl
	{
		public DateTime From { get { return DateTime.Today; } }
		public DateTime To { get { return DateTime.Today; } }
	}
}
