/*
 * A plans screen test that builds a new database with one absence type, one employee and a March
 * plan, then signs that employee in. It checks that a widened column survives SaveData and mData
 * into a new ControlPlans, and that the month grid shows the expected cell texts, colors and
 * summary row.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PelviRel.Tests
{
	public class PlansTests
	{
		class NewEmployee : Employee
		{
			/// <summary>
			/// Calls the inherited Insert to add a row to the Employees table with only a name and
			/// surname.
			/// </summary>
			public void Add() { Insert("Employees", new[] { "Name", "Surname" }, new[] { mName, mSurname }); }
		}

		static DataGridView Grid(ControlPlans plans)
		{
			return (DataGridView)plans.Controls["cDataView"].Controls[0];
		}

		[Fact]
		public void PlansScreenShowsMonthPlanAndKeepsWidenedColumn()
		{
			TestSetup.NewBase();
			Absence.mList.Clear();
			Absence absence = new Absence { mName = "Urlop wypoczynkowy", mCode = "UW" };
			absence.Insert();
			NewEmployee employee = new NewEmployee { mName = "Jan", mSurname = "Nowak" };
			employee.Add();
			int year = DateTime.Today.Year;
			Plan plan = new Plan(employee, year, 3);
			plan.mDays[0].Decode("N1E0NN");
			plan.mDays[1].Decode("P1E03C01E0NN");
			plan.mDays[2].Decode("A" + absence.mId.ToString("X3") + "1E0");
			plan.mDays[3].Decode("SNN");
			// Update stores the four decoded days of the plan in the database.
			plan.Update();
			Employee.mLoged = new Employee { mId = employee.mId, mName = "Jan", mSurname = "Nowak" };
			new FormMain();

			// Szerokość kolumny poszerzonej przez użytkownika wraca po ponownym uruchomieniu
			ControlPlans first = new ControlPlans();
			first.ShowModule();
			Grid(first).Columns[0].Width = 130;
			DataStream stream = new DataStream();
			first.SaveData(stream);
			// The next ControlPlans reads the saved group from mData, which carries the widened
			// width.
			ControlPlans.mData = (DataStreamGroup)stream.mRoot.mItems[0];
			ControlPlans plans = new ControlPlans();
			plans.ShowModule();
			Assert.Equal(130, Grid(plans).Columns[0].Width);

			((ComboBox)plans.Controls["comboBoxMonth"]).SelectedIndex = 2;
			DataGridView grid = Grid(plans);
			Assert.Equal(35, grid.Columns.Count);
			// There is one row for the employee and one summary row.
			Assert.Equal(2, grid.Rows.Count);
			DataGridViewCellCollection cells = grid.Rows[0].Cells;
			Assert.Equal(new object[] { "Nowak\nJan", "2\n16:00", "1", "27", "8:00", "8:00\n16:00\n8:00", "UW", "Zm" },
				cells.Cast<DataGridViewCell>().Take(8).Select(cell => cell.Value));
			Assert.Equal(Color.White, cells[5].Style.BackColor);
			// The absence cell is colored differently from the plain white cell before it.
			Assert.Equal(Color.FromArgb(255, 210, 210), cells[6].Style.BackColor);
			cells = grid.Rows[1].Cells;
			Assert.Equal(new object[] { "Liczba\npracujących", "1", "1", "", "1" }, new[] { 0, 4, 5, 6, 7 }.Select(i => cells[i].Value));
		}
	}
}
