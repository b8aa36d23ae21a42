/*
 * A panel with two date pickers for the start and end of a period, preset to the first of the
 * current month and to today. From and To return only the date part, dropping any time of day.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
	// Wybór okresu: od pierwszego dnia bieżącego miesiąca do dziś
	public class ControlPeriod : UserControl
	{
		private DateTimePicker mFrom = new DateTimePicker();
		private DateTimePicker mTo = new DateTimePicker();

		public DateTime From { get { return mFrom.Value.Date; } }
		public DateTime To { get { return mTo.Value.Date; } }

		public ControlPeriod()
		{
			AddPicker("Od", mFrom, 2, new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1));
			AddPicker("Do", mTo, 27, DateTime.Today);
		}

		private void AddPicker(string text, DateTimePicker picker, int top, DateTime value)
		{
			Label label = new Label();
			label.Text = text;
			// The label sits 3 pixels lower so it lines up with the picker's text.
			label.Location = new Point(3, top + 3);
			label.Size = new Size(30, 15);
			picker.Format = DateTimePickerFormat.Short;
			picker.Location = new Point(36, top);
			picker.Size = new Size(120, 20);
			picker.Value = value;
			Controls.Add(label);
			Controls.Add(picker);
		}
	}
}
