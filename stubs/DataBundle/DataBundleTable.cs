// Stand-in for the DataBundle data framework's table store: one table file read into rows of text cells.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DataBundle
{
	/// <summary>
	/// A table file is tab-separated text: the first line names the columns (the schema's public fields, the record key
	/// first), each further line is a record, in order. In a cell, \n stands for a line break, \t for a tab, \\ for a
	/// backslash. Blank lines are skipped.
	/// </summary>
	public class DataBundleTable
	{
		public readonly string Name;
		public readonly string[] Columns;
		public readonly List<string> Keys = new List<string>();
		private readonly Dictionary<string, string[]> rows = new Dictionary<string, string[]>();

		public DataBundleTable(string name, string[] lines)
		{
			Name = name;
			Columns = lines.Length > 0 ? lines[0].Split('\t') : new string[0];
			for (int i = 1; i < lines.Length; ++i)
			{
				if (lines[i].Trim().Length == 0)
				{
					continue;
				}
				string[] cells = lines[i].Split('\t');
				for (int c = 0; c < cells.Length; ++c)
				{
					cells[c] = Unescape(cells[c]);
				}
				if (rows.ContainsKey(cells[0]))
				{
					throw new InvalidDataException(string.Format("Table {0}: record {1} is given twice", name, cells[0]));
				}
				Keys.Add(cells[0]);
				rows.Add(cells[0], cells);
			}
		}

		public static DataBundleTable Load(string path)
		{
			return new DataBundleTable(Path.GetFileNameWithoutExtension(path), File.ReadAllLines(path));
		}

		/// <summary>The row of a record, found by its key alone or by "Table.Key"; null if there is none.</summary>
		public string[] GetRow(string key)
		{
			string[] row;
			if (key == null)
			{
				return null;
			}
			if (rows.TryGetValue(key, out row))
			{
				return row;
			}
			if (key.StartsWith(Name + ".", StringComparison.Ordinal) && rows.TryGetValue(key.Substring(Name.Length + 1), out row))
			{
				return row;
			}
			return null;
		}

		/// <summary>The text of a cell; null where the table has no such column or the row leaves it out.</summary>
		public string GetCell(string[] row, string column)
		{
			int index = Array.IndexOf(Columns, column);
			return index < 0 || index >= row.Length ? null : row[index];
		}

		private static string Unescape(string cell)
		{
			if (cell.IndexOf('\\') < 0)
			{
				return cell;
			}
			StringBuilder text = new StringBuilder();
			for (int i = 0; i < cell.Length; ++i)
			{
				if (cell[i] == '\\' && i + 1 < cell.Length)
				{
					char next = cell[++i];
					text.Append(next == 'n' ? '\n' : next == 't' ? '\t' : next);
				}
				else
				{
					text.Append(cell[i]);
				}
			}
			return text.ToString();
		}
	}
}
