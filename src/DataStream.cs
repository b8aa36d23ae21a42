using System.Collections.Generic;

namespace PelviRel
{
	public class DataStreamItem
	{
		public string mName = "";
		public List<string> mValues = new List<string>();

		public void Get(ref string value) { }
		public void Get(ref bool value) { }
		public void Get(ref int first, ref int second) { }
		public int GetInt(int index) { return 0; }
		public string GetString(int index) { return ""; }
	}

	public class DataStreamGroup : DataStreamItem
	{
		public List<DataStreamItem> mItems = new List<DataStreamItem>();
	}

	public class DataStream
	{
		public DataStreamGroup mRoot = new DataStreamGroup();

		public DataStream() { }
		public DataStream(string path) { }
		public void AddGroup(string name) { }
		public void EndGroup() { }
		public void AddData(string name) { }
		public void AddData(string name, string value) { }
		public void AddData(string name, int value) { }
		public void AddData(string name, bool value) { }
		public void AddData(string name, int first, int second) { }
		public void AddValue(string value) { }
		public void AddValue(int value) { }
		public void Save(string path, string name) { }
	}
}
