// Stand-in for the DataBundle data framework's runtime: loads the data tables from the Resources folder of the output and makes records of them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using DataBundle;

/// <summary>
/// Tables are the files Resources/DataBundle/&lt;schema class&gt;/&lt;table&gt;.tsv under the program's folder (format in
/// DataBundleTable). A record is a new schema object each time, its public fields filled from the columns of the same
/// name; a blank or absent cell gives the field's DataBundleDefaultValue, else leaves it as the class sets it, with
/// strings, record keys and record tables empty rather than null.
/// </summary>
public class DataBundleRuntime
{
	public enum LogLevel
	{
		None,
		Error,
		Warning,
		All
	}

	public static DataBundleRuntime Instance { get; private set; }

	public bool Initialized { get; private set; }

	public static string TablesFolder
	{
		get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "DataBundle"); }
	}

	private readonly Dictionary<string, DataBundleTable> tables = new Dictionary<string, DataBundleTable>();

	public static void Initialize()
	{
		DataBundleRuntime runtime = new DataBundleRuntime();
		if (Directory.Exists(TablesFolder))
		{
			foreach (string schemaFolder in Directory.GetDirectories(TablesFolder))
			{
				foreach (string file in Directory.GetFiles(schemaFolder, "*.tsv"))
				{
					DataBundleTable table = DataBundleTable.Load(file);
					runtime.tables.Add(Path.GetFileName(schemaFolder) + "/" + table.Name, table);
				}
			}
		}
		runtime.Initialized = true;
		Instance = runtime;
	}

	public static void Clear()
	{
		Instance = null;
	}

	/// <summary>A new record, or null where the table or the record is missing.</summary>
	public T InitializeRecord<T>(string table, string key)
	{
		DataBundleTable records = GetTable(typeof(T), table);
		string[] row = records == null ? null : records.GetRow(key);
		return row == null ? default(T) : CreateRecord<T>(records, row);
	}

	public T InitializeRecord<T>(string fullKey)
	{
		DataBundleRecordKey key = new DataBundleRecordKey(fullKey);
		return InitializeRecord<T>(key.Table, key.Key);
	}

	/// <summary>All records of a table in table order; none where the table is missing.</summary>
	public T[] InitializeRecords<T>(string table)
	{
		DataBundleTable records = GetTable(typeof(T), table);
		if (records == null)
		{
			return new T[0];
		}
		return records.Keys.Select(key => CreateRecord<T>(records, records.GetRow(key))).ToArray();
	}

	/// <summary>The keys of a table in table order, as "Table.Key".</summary>
	public IEnumerable<string> EnumerateRecordKeys<T>(string table)
	{
		return GetRecordKeys(typeof(T), table, true);
	}

	/// <summary>The keys of a table in table order, bare or as "Table.Key".</summary>
	public List<string> GetRecordKeys(Type schema, string table, bool fullKeys = false)
	{
		DataBundleTable records = GetTable(schema, table);
		if (records == null)
		{
			return new List<string>();
		}
		return records.Keys.Select(key => fullKeys ? table + "." + key : key).ToList();
	}

	/// <summary>
	/// One column of a record. Throws where the table or record is missing; a blank or absent cell gives defaultValue
	/// if one is passed, else the field's DataBundleDefaultValue. staticResource is what the asset-path reads pass:
	/// the cells here hold the path text in any case.
	/// </summary>
	public T GetValue<T>(Type schema, string table, string key, string field, bool staticResource = false, object defaultValue = null)
	{
		DataBundleTable records = GetTable(schema, table);
		string[] row = records == null ? null : records.GetRow(key);
		if (row == null)
		{
			throw new KeyNotFoundException(string.Format("No {0} record {1}.{2}", schema.Name, table, key));
		}
		string cell = records.GetCell(row, field);
		if (string.IsNullOrEmpty(cell))
		{
			if (defaultValue != null)
			{
				return (T)defaultValue;
			}
			FieldInfo info = schema.GetField(field, BindingFlags.Public | BindingFlags.Instance);
			DataBundleDefaultValueAttribute fallback = info == null ? null : info.GetCustomAttribute<DataBundleDefaultValueAttribute>();
			return fallback == null ? (T)Blank(typeof(T)) : (T)Parse(ToText(fallback.Value), typeof(T));
		}
		return (T)Parse(cell, typeof(T));
	}

	public T GetValue<T>(Type schema, string fullKey, string field, bool staticResource = false, object defaultValue = null)
	{
		DataBundleRecordKey key = new DataBundleRecordKey(fullKey);
		return GetValue<T>(schema, key.Table, key.Key, field, staticResource, defaultValue);
	}

	private DataBundleTable GetTable(Type schema, string table)
	{
		DataBundleTable result;
		tables.TryGetValue(schema.Name + "/" + table, out result);
		return result;
	}

	private static T CreateRecord<T>(DataBundleTable table, string[] row)
	{
		object record = Activator.CreateInstance(typeof(T), true);
		foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			string cell = table.GetCell(row, field.Name);
			if (string.IsNullOrEmpty(cell))
			{
				DataBundleDefaultValueAttribute fallback = field.GetCustomAttribute<DataBundleDefaultValueAttribute>();
				if (fallback != null)
				{
					field.SetValue(record, Parse(ToText(fallback.Value), field.FieldType));
				}
				else if (field.GetValue(record) == null)
				{
					field.SetValue(record, Blank(field.FieldType));
				}
			}
			else
			{
				field.SetValue(record, Parse(cell, field.FieldType));
			}
		}
		return (T)record;
	}

	private static string ToText(object value)
	{
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	private static object Blank(Type type)
	{
		if (type == typeof(string))
		{
			return string.Empty;
		}
		if (type == typeof(DataBundleRecordKey))
		{
			return new DataBundleRecordKey(string.Empty);
		}
		if (type == typeof(DataBundleRecordTable))
		{
			return new DataBundleRecordTable(string.Empty);
		}
		return type.IsValueType ? Activator.CreateInstance(type) : null;
	}

	/// <summary>
	/// Text to a field's type: numbers in invariant form, enums by name, record keys and tables from their text, and a
	/// value type such as a colour or vector from comma-separated numbers given to its constructor, an engine asset (a
	/// prefab, a texture) by its path through Resources.Load.
	/// </summary>
	private static object Parse(string text, Type type)
	{
		if (type == typeof(string) || type == typeof(object))
		{
			return text;
		}
		if (type == typeof(DataBundleRecordKey))
		{
			return new DataBundleRecordKey(text);
		}
		if (type == typeof(DataBundleRecordTable))
		{
			return new DataBundleRecordTable(text);
		}
		if (type.IsEnum)
		{
			return Enum.Parse(type, text);
		}
		if (type.IsPrimitive || type == typeof(decimal))
		{
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}
		if (typeof(UnityEngine.Object).IsAssignableFrom(type))
		{
			return UnityEngine.Resources.Load(text, type);
		}
		if (type.IsValueType)
		{
			string[] parts = text.Split(',');
			ConstructorInfo constructor = type.GetConstructors().First(c => c.GetParameters().Length == parts.Length);
			return constructor.Invoke(parts.Select(p => (object)float.Parse(p, CultureInfo.InvariantCulture)).ToArray());
		}
		return null;
	}
}
