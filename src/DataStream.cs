/*
 * Reads and writes a nested text settings file as a tree of named items holding string values.
 * Loading parses each line with Split and rebuilds the tree through the same AddGroup, EndGroup
 * and AddData calls a writer uses. mGroups is a stack whose top receives new items, and mLast is
 * the item AddValue appends to, so AddValue must follow an AddData. Save walks the tree with
 * Write, indenting each group level by a tab and quoting through Quote so that Split reads the
 * same tokens back.
 */
using System;
using System.IO;
using System.Text;
using System.Globalization;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PelviRel
{
	// Plik ustawień: jeden wiersz na pozycję (nazwa i wartości), grupa to wiersz "nazwa {",
	// jej pozycje i wiersz "}". Tekst z odstępami, cudzysłowami itp. zapisywany jest w cudzysłowie.
	public class DataStreamItem
	{
		public string mName = "";
		public List<string> mValues = new List<string>();

		public void Get(ref string value) { if (mValues.Count > 0) value = mValues[0]; }
		/// <summary>
		/// Only "1" is true, matching Helper.ToBool; any other stored text gives false.
		/// </summary>
		public void Get(ref bool value) { if (mValues.Count > 0) value = mValues[0] == "1"; }

		public void Get(ref int first, ref int second)
		{
			// With fewer than two values both outputs keep their previous values.
			if (mValues.Count < 2) return;
			first = GetInt(0);
			second = GetInt(1);
		}

		public int GetInt(int index)
		{
			int value;
			// Parsed with the invariant culture; a missing or malformed value gives 0.
			return int.TryParse(GetString(index), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		public string GetString(int index) { return index < mValues.Count ? mValues[index] : ""; }
	}

	public class DataStreamGroup : DataStreamItem
	{
		public List<DataStreamItem> mItems = new List<DataStreamItem>();
	}

	public class DataStream
	{
		public DataStreamGroup mRoot = new DataStreamGroup();
		/// <summary>
		/// Stack of open groups with the root at the bottom; it is never popped.
		/// </summary>
		List<DataStreamGroup> mGroups = new List<DataStreamGroup>();
		DataStreamItem mLast = null;

		public DataStream() { mGroups.Add(mRoot); }

		// Brak pliku daje pusty zbiór ustawień.
		public DataStream(string path) : this()
		{
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string text = line.Trim();
				if (text == "}")
				{
					EndGroup();
					continue;
				}
				List<string> tokens = Split(text);
				if (tokens.Count == 0) continue;
				// The group test looks at the raw line, and Quote always quotes a value "{", so a
				// data line never ends in a bare " {".
				if (text.EndsWith(" {"))
					AddGroup(tokens[0]);
				else
				{
					AddData(tokens[0]);
					// Every token after the name becomes a value, so a line holding only a name
					// makes an item with no values.
					mLast.mValues.AddRange(tokens.GetRange(1, tokens.Count - 1));
				}
			}
		}

		public void AddGroup(string name)
		{
			DataStreamGroup group = new DataStreamGroup();
			group.mName = name;
			mGroups[mGroups.Count - 1].mItems.Add(group);
			mGroups.Add(group);
		}

		/// <summary>
		/// A surplus "}" at top level is ignored rather than removing the root.
		/// </summary>
		public void EndGroup() { if (mGroups.Count > 1) mGroups.RemoveAt(mGroups.Count - 1); }

		public void AddData(string name)
		{
			mLast = new DataStreamItem();
			mLast.mName = name;
			mGroups[mGroups.Count - 1].mItems.Add(mLast);
		}

		public void AddData(string name, string value) { AddData(name); AddValue(value); }
		public void AddData(string name, int value) { AddData(name); AddValue(value); }
		public void AddData(string name, bool value) { AddData(name); AddValue(Helper.ToBool(value)); }
		public void AddData(string name, int first, int second) { AddData(name); AddValue(first); AddValue(second); }
		public void AddValue(string value) { mLast.mValues.Add(value ?? ""); }
		public void AddValue(int value) { mLast.mValues.Add(value.ToString(CultureInfo.InvariantCulture)); }

		public void Save(string path, string name)
		{
			StringBuilder text = new StringBuilder();
			Write(text, mRoot, "");
			try { File.WriteAllText(path, text.ToString(), Encoding.UTF8); }
			catch (Exception e)
			{
				// Only file access failures become a warning; any other exception goes to the
				// caller.
				if (!(e is IOException) && !(e is UnauthorizedAccessException)) throw;
				MessageBox.Show("Nie można zapisać pliku " + name + ":\n" + e.Message, Settings.mName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		static void Write(StringBuilder text, DataStreamGroup group, string indent)
		{
			foreach (DataStreamItem item in group.mItems)
			{
				text.Append(indent).Append(Quote(item.mName));
				if (item is DataStreamGroup)
				{
					text.Append(" {\n");
					Write(text, (DataStreamGroup)item, indent + "\t");
					text.Append(indent).Append("}\n");
					continue;
				}
				foreach (string value in item.mValues)
					text.Append(' ').Append(Quote(value));
				text.Append('\n');
			}
		}

		// Bez cudzysłowu tylko niepuste teksty z liter, cyfr i znaków # . - _ :
		static string Quote(string value)
		{
			bool plain = value != "";
			foreach (char c in value)
				if (!char.IsLetterOrDigit(c) && "#.-_:".IndexOf(c) < 0) plain = false;
			if (plain) return value;
			return "\"" + value.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n") + "\"";
		}

		static List<string> Split(string line)
		{
			List<string> tokens = new List<string>();
			int i = 0;
			while (i < line.Length)
			{
				if (char.IsWhiteSpace(line[i])) { i++; continue; }
				StringBuilder token = new StringBuilder();
				if (line[i] != '"')
				{
					while (i < line.Length && !char.IsWhiteSpace(line[i])) token.Append(line[i++]);
				}
				else
				{
					// Inside quotes, \t, \r and \n become control characters and any other escaped
					// character, such as a quote or backslash, is taken literally; without a
					// closing quote the token runs to the end of the line.
					for (i++; i < line.Length && line[i] != '"'; i++)
					{
						if (line[i] == '\\' && i + 1 < line.Length)
						{
							char c = line[++i];
							token.Append(c == 't' ? '\t' : c == 'r' ? '\r' : c == 'n' ? '\n' : c);
						}
						else token.Append(line[i]);
					}
					// Steps past the closing quote.
					i++;
				}
				tokens.Add(token.ToString());
			}
			return tokens;
		}
	}
}
