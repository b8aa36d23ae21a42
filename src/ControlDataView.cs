/*
 * Shows rows of text cells in a read-only DataGridView while the model lives in plain lists.
 * Callers define columns with AddColumn, add DataViewRow objects with AddRow, may add a summary
 * with SetRowSummary, and then call UpdateData, which rebuilds every grid row from mRows followed
 * by the summary. Sorting works on mRows rather than on the grid: a header click picks the column
 * and direction, DataViewRowSort reorders the list, and the grid is rebuilt. mColumns and the
 * grid's columns stay parallel by index, and each grid row carries its DataViewRow in Tag so
 * painting can reach the model.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
	public enum DataType { Text, Time }
	public enum SortType { None, Text, Number, Time, TagInt }
	public enum Align { Left, Center, Right }

	/// <summary>
	/// Model of one column; mSize follows the user's resizing so a rebuild keeps the width, and
	/// mSortType None leaves the column out of sorting.
	/// </summary>
	public class DataViewColumn
	{
		public int mSize = 0;
		public bool mVisible = true;
		public int mIndex = 0;
		public SortType mSortType = SortType.None;
	}

	public class DataViewCell
	{
		/// <summary>
		/// Default background for new cells; mBackColor copies it when a cell is created, so
		/// changing it affects only cells made afterwards.
		/// </summary>
		public static Color mColor = Color.White;
		public string mText = "";
		public object mTag = null;
		public DataViewRow mRow = null;
		public DataViewColumn mColumn = null;
		public Color mBackColor = mColor;

		public void SetColor(Color color) { mBackColor = color; }
	}

	public class DataViewRow
	{
		public object mTag = null;
		public List<DataViewCell> mCells = new List<DataViewCell>();
		public bool mUnderline = false;

		public DataViewRow(object tag) { mTag = tag; }
		/// <summary>
		/// Uses whatever default color is current at the time of the call.
		/// </summary>
		public void Add(string text) { Add(text, DataViewCell.mColor, null); }
		public void Add(string text, Color color) { Add(text, color, null); }
		public void Add(string text, Color color, object tag)
		{
			DataViewCell cell = new DataViewCell();
			cell.mText = text;
			cell.mBackColor = color;
			cell.mTag = tag;
			cell.mRow = this;
			mCells.Add(cell);
		}
	}

	// Tabela na siatce DataGridView: wiersze z mRows (sortowane tutaj), wiersz podsumowania zawsze ostatni
	public class ControlDataView : UserControl
	{
		/// <summary>
		/// Header and row heights in pixels, applied only when UpdateData runs.
		/// </summary>
		public int mHeadSize = 20;
		public int mRowSize = 20;
		/// <summary>
		/// Number of leftmost columns frozen against horizontal scrolling.
		/// </summary>
		public int mColFreeze = 0;
		/// <summary>
		/// Selection flags read by UpdateData and the click handlers: mSelCell picks cell mode and
		/// wins over mSelColumn, the plural flags allow multi-select, and with none of mSelCell,
		/// mSelColumn or mSelRows set any selection is cleared as soon as it appears.
		/// </summary>
		public bool mSelCell = false;
		public bool mSelCells = false;
		public bool mSelColumn = false;
		public bool mSelColumns = false;
		public bool mSelRows = false;
		public List<DataViewColumn> mColumns = new List<DataViewColumn>();
		public List<DataViewRow> mRows = new List<DataViewRow>();
		/// <summary>
		/// Shown after all of mRows and never passed to the sorter, so it stays the last grid row.
		/// </summary>
		public DataViewRow mRowSummary = null;

		private DataGridView mGrid = new DataGridView();
		/// <summary>
		/// Current sort column and direction; column 0 ascending until a header is clicked.
		/// </summary>
		private int mSortColumn = 0;
		private bool mSortDown = false;

		public ControlDataView()
		{
			mGrid.Dock = DockStyle.Fill;
			mGrid.BorderStyle = BorderStyle.None;
			mGrid.BackgroundColor = SystemColors.Window;
			mGrid.ReadOnly = true;
			mGrid.AllowUserToAddRows = false;
			mGrid.AllowUserToDeleteRows = false;
			mGrid.AllowUserToResizeRows = false;
			mGrid.RowHeadersVisible = false;
			mGrid.RowHeadersWidth = 12;
			mGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			mGrid.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
			mGrid.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
			mGrid.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(GridColumnHeaderClick);
			mGrid.RowHeaderMouseClick += new DataGridViewCellMouseEventHandler(GridRowHeaderClick);
			mGrid.ColumnWidthChanged += new DataGridViewColumnEventHandler(GridColumnWidthChanged);
			mGrid.SelectionChanged += new EventHandler(GridSelectionChanged);
			mGrid.RowPostPaint += new DataGridViewRowPostPaintEventHandler(GridRowPostPaint);
			Controls.Add(mGrid);
		}

		public void Clear()
		{
			// Clear drops rows and columns together; ClearData keeps the column setup so the table
			// can be refilled.
			ClearData();
			mColumns.Clear();
			mGrid.Columns.Clear();
		}

		public void ClearData()
		{
			mRows.Clear();
			mRowSummary = null;
			mGrid.Rows.Clear();
		}

		public void AddColumn(string title, int size, DataType dataType, SortType sortType, int group, bool sizable, bool edit, bool wrap, Align align)
		{
			AddColumn(title, size, dataType, sortType, group, sizable, edit, wrap, align, align);
		}

		// Typ danych, grupa, edycja i zawijanie nie są używane; "sizable" pozwala zmieniać szerokość kolumny
		public void AddColumn(string title, int size, DataType dataType, SortType sortType, int group, bool sizable, bool edit, bool wrap, Align align, Align alignHead)
		{
			DataViewColumn item = new DataViewColumn();
			item.mSize = size;
			item.mIndex = mColumns.Count;
			item.mSortType = sortType;
			mColumns.Add(item);
			DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
			column.HeaderText = title;
			// The grid does not accept a width below MinimumWidth, so the size is raised to it.
			column.Width = Math.Max(size, column.MinimumWidth);
			// Programmatic mode lets the header show a sort glyph while the grid itself never
			// reorders rows; SortRows does the sorting.
			column.SortMode = sortType == SortType.None ? DataGridViewColumnSortMode.NotSortable : DataGridViewColumnSortMode.Programmatic;
			column.Resizable = sizable ? DataGridViewTriState.True : DataGridViewTriState.False;
			column.DefaultCellStyle.Alignment = ToAlignment(align);
			column.HeaderCell.Style.Alignment = ToAlignment(alignHead);
			mGrid.Columns.Add(column);
		}

		public void AddRow(DataViewRow row)
		{
			// Links cells to columns by position before the row is stored; the row is not shown
			// until UpdateData runs.
			SetColumns(row);
			mRows.Add(row);
		}

		public void SetRowSummary(DataViewRow row)
		{
			SetColumns(row);
			mRowSummary = row;
		}

		// Sortowanie wierszy według bieżącej kolumny (na początku pierwszej)
		public void SortRows()
		{
			// Returns when the index is past the defined columns or the column has no sort type,
			// leaving rows and glyphs unchanged.
			if (mSortColumn >= mColumns.Count || mColumns[mSortColumn].mSortType == SortType.None) return;
			mRows.Sort(new DataViewRowSort(mRows, mSortColumn, mColumns[mSortColumn].mSortType, mSortDown));
			// Only the sorted column gets a glyph; every other header is reset to none.
			foreach (DataGridViewColumn column in mGrid.Columns)
				column.HeaderCell.SortGlyphDirection = column.Index != mSortColumn ? SortOrder.None : mSortDown ? SortOrder.Descending : SortOrder.Ascending;
		}

		// Wyświetlenie dodanych wierszy
		public void UpdateData()
		{
			mGrid.ColumnHeadersHeight = mHeadSize;
			mGrid.RowTemplate.Height = mRowSize;
			// Cell mode takes precedence over column mode; otherwise whole rows are selected, even
			// when mSelRows is false.
			mGrid.SelectionMode = mSelCell ? DataGridViewSelectionMode.CellSelect : mSelColumn ? DataGridViewSelectionMode.FullColumnSelect : DataGridViewSelectionMode.FullRowSelect;
			mGrid.MultiSelect = mSelCells || mSelColumns || mSelRows;
			// Row headers are the click target for GridRowHeaderClick, needed only when whole rows
			// are picked by hand in cell mode.
			mGrid.RowHeadersVisible = mSelCell && mSelRows;
			UpdateColumnsSize();
			// The grid is rebuilt from scratch, so changes to row objects appear only after this
			// call.
			mGrid.Rows.Clear();
			foreach (DataViewRow row in mRows)
				ShowRow(row);
			if (mRowSummary != null)
				ShowRow(mRowSummary);
			mGrid.ClearSelection();
		}

		public void UpdateColumnsSize()
		{
			for (int i = 0; i < mColumns.Count; i++)
			{
				// Relies on grid columns and mColumns lining up by index, as AddColumn creates
				// them in pairs.
				DataGridViewColumn column = mGrid.Columns[i];
				column.Width = Math.Max(mColumns[i].mSize, column.MinimumWidth);
				column.Visible = mColumns[i].mVisible;
				// With mColFreeze 2, columns 0 and 1 are frozen.
				column.Frozen = i < mColFreeze;
			}
		}

		protected override void OnContextMenuStripChanged(EventArgs e)
		{
			base.OnContextMenuStripChanged(e);
			// The grid covers the whole control and receives the right-clicks, so the menu has to
			// be set on the grid.
			mGrid.ContextMenuStrip = ContextMenuStrip;
		}

		private void SetColumns(DataViewRow row)
		{
			// Cells beyond the column count keep a null mColumn.
			for (int i = 0; i < row.mCells.Count && i < mColumns.Count; i++)
				row.mCells[i].mColumn = mColumns[i];
		}

		private void ShowRow(DataViewRow row)
		{
			DataGridViewRow grid = new DataGridViewRow();
			grid.CreateCells(mGrid);
			grid.Height = mRowSize;
			// Tag lets GridRowPostPaint find the model row behind a grid row.
			grid.Tag = row;
			// Extra model cells are dropped, and missing ones leave grid cells empty.
			for (int i = 0; i < row.mCells.Count && i < grid.Cells.Count; i++)
			{
				grid.Cells[i].Value = row.mCells[i].mText;
				grid.Cells[i].Style.BackColor = row.mCells[i].mBackColor;
			}
			mGrid.Rows.Add(grid);
		}

		private void GridColumnHeaderClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (mColumns[e.ColumnIndex].mSortType != SortType.None)
			{
				// A new column starts ascending and a second click on the same column flips
				// direction; e.g. clicking column 2 while column 0 is sorted gives ascending,
				// clicking column 2 again gives descending.
				mSortDown = e.ColumnIndex == mSortColumn && !mSortDown;
				mSortColumn = e.ColumnIndex;
				SortRows();
				// The rebuild puts the new order on screen and keeps the summary row last.
				UpdateData();
			}
			// In cell mode a column is selected here by hand, because the grid's own selection
			// mode is CellSelect.
			if (mSelCell && mSelColumn)
			{
				List<DataGridViewCell> cells = new List<DataGridViewCell>();
				foreach (DataGridViewRow row in mGrid.Rows)
					cells.Add(row.Cells[e.ColumnIndex]);
				SelectCells(mSelColumns, cells);
			}
		}

		private void GridRowHeaderClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			SelectCells(mSelRows, mGrid.Rows[e.RowIndex].Cells);
		}

		private void GridColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
		{
			// Writes the user's new width back so the next UpdateColumnsSize keeps it; the check
			// skips grid columns with no model entry.
			if (e.Column.Index < mColumns.Count)
				mColumns[e.Column.Index].mSize = e.Column.Width;
		}

		private void GridSelectionChanged(object sender, EventArgs e)
		{
			if (!mSelCell && !mSelColumn && !mSelRows)
				mGrid.ClearSelection();
		}

		// Zaznaczenie kolumny lub wiersza; z Ctrl dodanie do zaznaczenia, jeżeli można zaznaczyć kilka
		private void SelectCells(bool many, System.Collections.IEnumerable cells)
		{
			// Only Ctrl pressed alone adds to the existing selection; Ctrl combined with other
			// modifiers clears first, like a plain click.
			if (!many || ModifierKeys != Keys.Control)
				mGrid.ClearSelection();
			foreach (DataGridViewCell cell in cells)
				cell.Selected = true;
		}

		private void GridRowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
		{
			DataViewRow row = mGrid.Rows[e.RowIndex].Tag as DataViewRow;
			// Draws a one-pixel black line on the bottom edge of the row after the grid has
			// painted it.
			if (row != null && row.mUnderline)
				e.Graphics.DrawLine(Pens.Black, e.RowBounds.Left, e.RowBounds.Bottom - 1, e.RowBounds.Right, e.RowBounds.Bottom - 1);
		}

		// Klucz sortowania: tekst, liczba, czas "h:mm" ze znakiem albo liczba z etykiety pierwszej komórki
		internal static object GetSortKey(DataViewRow row, int column, SortType type)
		{
			// A missing cell yields empty text, which sorts as the lowest key for the numeric
			// types.
			string text = column < row.mCells.Count ? row.mCells[column].mText.Trim() : "";
			switch (type)
			{
				case SortType.Number:
					double number;
					// Unparsable text becomes double.MinValue, so blanks come first when
					// ascending.
					return double.TryParse(text, out number) ? number : double.MinValue;
				case SortType.Time:
					string[] parts = text.Split(':');
					int hours, minutes;
					if (parts.Length < 2 || !int.TryParse(parts[0], out hours) || !int.TryParse(parts[1], out minutes))
						return int.MinValue;
					// The sign comes from the text because "-0:30" parses hours as 0: it gives
					// -30, "-1:15" gives -60 - 15 = -75, and "2:05" gives 125.
					return hours * 60 + (text.StartsWith("-") ? -minutes : minutes);
				case SortType.TagInt:
					// Reads the first cell's tag whatever column was chosen.
					return row.mCells.Count > 0 && row.mCells[0].mTag is int ? (int)row.mCells[0].mTag : int.MinValue;
			}
			// Text and None both compare as strings.
			return text;
		}

		private static DataGridViewContentAlignment ToAlignment(Align align)
		{
			if (align == Align.Left) return DataGridViewContentAlignment.MiddleLeft;
			return align == Align.Center ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleRight;
		}
	}

	// Porównanie wierszy według klucza kolumny; przy równych kluczach zostaje kolejność dodania
	public class DataViewRowSort : IComparer<DataViewRow>
	{
		/// <summary>
		/// Position of each row before sorting, used both to find its precomputed key and to break
		/// ties.
		/// </summary>
		private Dictionary<DataViewRow, int> mOrder = new Dictionary<DataViewRow, int>();
		private List<object> mKeys = new List<object>();
		private bool mDown;

		// Klucze liczone raz na wiersz, przed sortowaniem
		public DataViewRowSort(List<DataViewRow> rows, int column, SortType type, bool down)
		{
			for (int i = 0; i < rows.Count; i++)
			{
				mOrder[rows[i]] = i;
				mKeys.Add(ControlDataView.GetSortKey(rows[i], column, type));
			}
			mDown = down;
		}

		public int Compare(DataViewRow x, DataViewRow y)
		{
			int first = mOrder[x], second = mOrder[y];
			// Within one sort all keys share a type (string, double or int), so the default
			// comparer compares them through IComparable.
			int comp = Comparer<object>.Default.Compare(mKeys[first], mKeys[second]);
			if (comp != 0)
				return mDown ? -comp : comp;
			return first.CompareTo(second);
		}
	}
}
