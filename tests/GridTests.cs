/*
 * Tests for the data view grid, which fills a DataGridView from a ControlDataView, re-sorts it on
 * header clicks and keeps column widths and visibility in step with the view's model in both
 * directions. The report test also checks the round trip of a saved flag through
 * ControlReport.mData, the checkbox, the context menu and SaveData. Three helpers do the shared
 * work: Add builds rows, Order reads the shown row order from first cells, and ClickHead simulates
 * a header click.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace PelviRel.Tests
{
	public class GridTests
	{
		static void Add(ControlDataView view, int tag, params string[] texts)
		{
			// Only the first cell carries the tag, which the TagInt sort uses; a negative tag
			// makes the row the summary row instead of a normal row.
			DataViewRow row = new DataViewRow(null);
			row.Add(texts[0], Color.White, tag);
			foreach (string text in texts.Skip(1))
				row.Add(text);
			if (tag < 0) view.SetRowSummary(row); else view.AddRow(row);
		}

		static string Order(DataGridView grid)
		{
			// Joins first-cell values in grid order, so the rows read as a short string such as
			// "abc0".
			return string.Concat(grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells[0].Value));
		}

		static void ClickHead(DataGridView grid, int column)
		{
			// OnColumnHeaderMouseClick is not public, so it is invoked through reflection; row
			// index -1 marks the header, with a single left click.
			typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid,
				new object[] { new DataGridViewCellMouseEventArgs(column, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)) });
		}

		[Fact]
		public void HeadClickSortsByColumnTypeSummaryStaysLast()
		{
			ControlDataView view = new ControlDataView();
			view.mSelCell = view.mSelColumn = true;
			view.AddColumn("Tekst", 50, DataType.Text, SortType.Text, 0, true, false, false, Align.Left);
			view.AddColumn("Liczba", 50, DataType.Text, SortType.Number, 0, true, false, false, Align.Left);
			view.AddColumn("Czas", 50, DataType.Time, SortType.Time, 0, true, false, false, Align.Left);
			view.AddColumn("Nr", 50, DataType.Text, SortType.TagInt, 0, true, false, false, Align.Left);
			view.AddColumn("Brak", 50, DataType.Text, SortType.None, 0, true, false, false, Align.Left);
			Add(view, 2, "b", "10", "-0:30", "", "");
			Add(view, 0, "c", "9", "10:00", "", "");
			Add(view, 1, "a", "", "+0:05", "", "");
			Add(view, -1, "0", "-1", "-9:00", "", "");
			view.SortRows();
			view.UpdateData();
			DataGridView grid = (DataGridView)view.Controls[0];
			// SortRows orders "a", "b", "c" by first-column text, and the summary "0" stays below
			// them.
			Assert.Equal("abc0", Order(grid));

			// Traced in click order: Number puts the empty value first, then 9 before 10 (text
			// order would put "10" before "9"); a second click reverses it; Time orders -0:30 <
			// +0:05 < 10:00; TagInt orders tags 0, 1, 2; None leaves "cab"; Text gives "abc" and
			// then "cba".
			string[] expected = { "acb0", "bca0", "bac0", "cab0", "cab0", "abc0", "cba0" };
			int[] heads = { 1, 1, 2, 3, 4, 0, 0 };
			for (int i = 0; i < heads.Length; i++)
			{
				ClickHead(grid, heads[i]);
				Assert.Equal(expected[i], Order(grid));
				// The view's own mRows is reordered too, and it holds no summary row.
				Assert.Equal(expected[i].Substring(0, 3), string.Concat(view.mRows.Select(row => row.mCells[0].mText)));
			}
			// Kliknięcie nagłówka zaznacza całą kolumnę
			Assert.Equal(4, grid.SelectedCells.Count);
			// With mSelCell and mSelColumn set, the last header click (column 0) selects all four
			// cells of that column, summary included.
			Assert.True(grid.SelectedCells.Cast<DataGridViewCell>().All(cell => cell.ColumnIndex == 0));
		}

		[Fact]
		public void WidenedColumnSetsSizeAndHiddenColumnIsNotShown()
		{
			ControlDataView view = new ControlDataView();
			view.AddColumn("A", 40, DataType.Text, SortType.Text, 0, true, false, false, Align.Left);
			view.AddColumn("B", 40, DataType.Text, SortType.Text, 0, true, false, false, Align.Left);
			view.mColumns[1].mVisible = false;
			view.UpdateData();
			DataGridView grid = (DataGridView)view.Controls[0];
			grid.Columns[0].Width = 75;
			// A width change made in the grid flows back into the column's mSize.
			Assert.Equal(75, view.mColumns[0].mSize);
			Assert.False(grid.Columns[1].Visible);
			view.mColumns[0].mSize = 60;
			// UpdateColumnsSize pushes mSize the other way, from the model into the grid.
			view.UpdateColumnsSize();
			Assert.Equal(60, grid.Columns[0].Width);
		}

		[Fact]
		public void ReportShowsAllColumnsAndOneDetailsFlag()
		{
			DataStream stream = new DataStream();
			stream.AddGroup("Report");
			stream.AddData("Details", true);
			stream.EndGroup();
			// The report reads its settings from this group before ShowModule runs.
			ControlReport.mData = (DataStreamGroup)stream.mRoot.mItems[0];
			new FormMain();
			ControlReport report = new ControlReport();
			Expert.mModuleRCP = true;
			try { report.ShowModule(); }
			finally { Expert.mModuleRCP = false; }
			ControlDataView view = (ControlDataView)report.Controls["cDataView"];
			Assert.Equal(14, view.mColumns.Count(column => column.mVisible));
			CheckBox box = (CheckBox)report.Controls["checkBoxDetails"];
			ToolStripMenuItem item = (ToolStripMenuItem)view.ContextMenuStrip.Items["menuItemDetails"];
			Assert.True(box.Checked && item.Checked);
			item.PerformClick();
			Assert.False(box.Checked);
			stream = new DataStream();
			report.SaveData(stream);
			// The unchecked flag is saved as "0".
			Assert.Equal("0", ((DataStreamGroup)stream.mRoot.mItems[0]).mItems[0].GetString(0));
		}
	}
}
