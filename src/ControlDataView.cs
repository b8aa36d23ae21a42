using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
	public enum DataType { Text, Time }
	public enum SortType { None, Text, Number, Time, TagInt }
	public enum Align { Left, Center, Right }

	public class DataViewColumn
	{
		public int mSize = 0;
		public bool mVisible = true;
		public int mIndex = 0;
	}

	public class DataViewCell
	{
		public static Color mColor = Color.White;
		public string mText = "";
		public object mTag = null;
		public DataViewRow mRow = null;
		public DataViewColumn mColumn = null;

		public void SetColor(Color color) { }
	}

	public class DataViewRow
	{
		public object mTag = null;
		public List<DataViewCell> mCells = new List<DataViewCell>();
		public bool mUnderline = false;

		public DataViewRow(object tag) { mTag = tag; }
		public void Add(string text) { }
		public void Add(string text, Color color) { }
		public void Add(string text, Color color, object tag) { }
	}

	public class ControlDataView : UserControl
	{
		public int mHeadSize = 20;
		public int mRowSize = 20;
		public int mColFreeze = 0;
		public bool mSelCell = false;
		public bool mSelCells = false;
		public bool mSelColumn = false;
		public bool mSelColumns = false;
		public bool mSelRows = false;
		public List<DataViewColumn> mColumns = new List<DataViewColumn>();
		public List<DataViewRow> mRows = new List<DataViewRow>();
		public DataViewRow mRowSummary = null;

		public void Clear() { }
		public void ClearData() { }
		public void AddColumn(string title, int size, DataType dataType, SortType sortType, int group, bool sizable, bool edit, bool wrap, Align align) { }
		public void AddColumn(string title, int size, DataType dataType, SortType sortType, int group, bool sizable, bool edit, bool wrap, Align align, Align alignHead) { }
		public void AddRow(DataViewRow row) { }
		public void SetRowSummary(DataViewRow row) { }
		public void SortRows() { }
		public void UpdateData() { }
		public void UpdateColumnsSize() { }
	}
}
