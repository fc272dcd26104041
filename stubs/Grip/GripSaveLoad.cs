// Stand-in for the Grip SDK's local save store (GripSaveLoad): named tables of one GripField record each, kept in a JSON file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

/// <summary>
/// Keeps named tables in memory, each one record of GripField values, and writes them as JSON that
/// maps each table to [name, type, text] triples under Application.persistentDataPath; Load reads
/// them back through Parse. Every change marks the store dirty, and Load or Save clears that.
/// Format and Parse use the invariant culture, with round-trip text for floats and dates and "1" or
/// "0" for booleans; BinaryData and Null fields keep no value.
/// </summary>
public static class GripSaveLoad
{
	public static SaveLoadObject DefaultSaveLoadObject { get; set; }

	public static string CreateFilename(string socialUserID)
	{
		return "save_" + socialUserID + ".sav";
	}

	public class TableDescriptor
	{
		public string TableName;
		public GripField[] Fields;

		public TableDescriptor(string tableName, GripField[] fields)
		{
			TableName = tableName;
			Fields = fields;
		}
	}

	public class SaveLoadObject
	{
		private readonly Dictionary<string, List<GripField>> tables = new Dictionary<string, List<GripField>>();
		private string filename;

		public bool IsDirty { get; private set; }

		/// <summary>Reads the file if there is one; a missing file leaves the object empty.</summary>
		public void Load(string filename)
		{
			this.filename = filename;
			tables.Clear();
			IsDirty = false;
			string path = PathOf(filename);
			if (!File.Exists(path))
			{
				return;
			}
			var saved = JsonSerializer.Deserialize<Dictionary<string, List<string[]>>>(File.ReadAllText(path));
			foreach (var table in saved)
			{
				var record = new List<GripField>();
				foreach (string[] f in table.Value)
				{
					record.Add(Parse(f[0], (GripField.GripFieldType)Enum.Parse(typeof(GripField.GripFieldType), f[1]), f[2]));
				}
				tables[table.Key] = record;
			}
		}

		/// <summary>A null filename writes to the file the object was loaded from.</summary>
		public void Save(string filename)
		{
			string path = PathOf(filename ?? this.filename);
			var saved = new Dictionary<string, List<string[]>>();
			foreach (var table in tables)
			{
				var record = new List<string[]>();
				foreach (GripField f in table.Value)
				{
					record.Add(new[] { f.mName, f.mType.ToString(), Format(f) });
				}
				saved[table.Key] = record;
			}
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, JsonSerializer.Serialize(saved));
			IsDirty = false;
		}

		public void Clear()
		{
			tables.Clear();
			IsDirty = true;
		}

		public void SetAllDirty()
		{
			IsDirty = true;
		}

		public bool TableExists(string table)
		{
			return tables.ContainsKey(table);
		}

		/// <summary>Each descriptor's table is made if missing, and gets the fields it lacks with their default values.</summary>
		public void SetTableDescriptors(params TableDescriptor[] descriptors)
		{
			foreach (TableDescriptor td in descriptors)
			{
				foreach (GripField f in td.Fields)
				{
					if (GetSingleRecord_Field(td.TableName, f.mName) == null)
					{
						Put(td.TableName, f);
					}
				}
			}
		}

		public GripField[] GetSingleRecord(string table)
		{
			List<GripField> record;
			return tables.TryGetValue(table, out record) ? record.ToArray() : null;
		}

		public GripField GetSingleRecord_Field(string table, string field)
		{
			List<GripField> record;
			return tables.TryGetValue(table, out record) ? record.Find(f => f.mName == field) : null;
		}

		public void UpdateSingleRecord(string table, GripField[] fields)
		{
			foreach (GripField f in fields)
			{
				Put(table, f);
			}
		}

		public string GetString(string table, string field)
		{
			GripField f = GetSingleRecord_Field(table, field);
			return f != null ? f.mString : null;
		}

		public void SetString(string table, string field, string value)
		{
			Put(table, new GripField(field, GripField.GripFieldType.UnicodeString, value));
		}

		public bool GetBool(string table, string field)
		{
			GripField f = GetSingleRecord_Field(table, field);
			return f != null && f.mBoolean;
		}

		public void SetBool(string table, string field, bool value)
		{
			Put(table, new GripField(field, GripField.GripFieldType.Boolean, value));
		}

		private void Put(string table, GripField field)
		{
			List<GripField> record;
			if (!tables.TryGetValue(table, out record))
			{
				tables[table] = record = new List<GripField>();
			}
			// The table holds a copy rebuilt from text, so later changes to the caller's field do
			// not reach it.
			var copy = Parse(field.mName, field.mType, Format(field));
			int i = record.FindIndex(f => f.mName == field.mName);
			if (i < 0)
			{
				record.Add(copy);
			}
			else
			{
				record[i] = copy;
			}
			IsDirty = true;
		}

		private static string PathOf(string filename)
		{
			return Path.Combine(UnityEngine.Application.persistentDataPath, filename);
		}

		private static string Format(GripField f)
		{
			switch (f.mType)
			{
				case GripField.GripFieldType.Byte: return f.mByte.ToString(CultureInfo.InvariantCulture);
				case GripField.GripFieldType.Short: return f.mShort.ToString(CultureInfo.InvariantCulture);
				case GripField.GripFieldType.Int: return f.mInt.ToString(CultureInfo.InvariantCulture);
				case GripField.GripFieldType.Float: return f.mFloat.ToString("R", CultureInfo.InvariantCulture);
				case GripField.GripFieldType.AsciiString:
				case GripField.GripFieldType.UnicodeString: return f.mString;
				case GripField.GripFieldType.Boolean: return f.mBoolean ? "1" : "0";
				case GripField.GripFieldType.DateAndTime: return f.mDateAndTime.ToString("o", CultureInfo.InvariantCulture);
				case GripField.GripFieldType.Int64: return f.mInt64.ToString(CultureInfo.InvariantCulture);
				default: return null;
			}
		}

		private static GripField Parse(string name, GripField.GripFieldType type, string value)
		{
			var f = new GripField { mName = name, mType = type };
			var c = CultureInfo.InvariantCulture;
			switch (type)
			{
				case GripField.GripFieldType.Byte: f.mByte = byte.Parse(value, c); break;
				case GripField.GripFieldType.Short: f.mShort = short.Parse(value, c); break;
				case GripField.GripFieldType.Int: f.mInt = int.Parse(value, c); break;
				case GripField.GripFieldType.Float: f.mFloat = float.Parse(value, c); break;
				case GripField.GripFieldType.AsciiString:
				case GripField.GripFieldType.UnicodeString: f.mString = value; break;
				case GripField.GripFieldType.Boolean: f.mBoolean = value == "1"; break;
				case GripField.GripFieldType.DateAndTime: f.mDateAndTime = DateTime.Parse(value, c, DateTimeStyles.RoundtripKind); break;
				case GripField.GripFieldType.Int64: f.mInt64 = long.Parse(value, c); break;
			}
			return f;
		}
	}
}
