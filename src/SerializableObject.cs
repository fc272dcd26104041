using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

/// <summary>
/// The save format. A subclass lists its data once in OnSerialize with the Serialize calls; the same
/// code reads and writes, IsReading/IsWriting telling which is running. Write turns the object into
/// text (a JSON tree: one object a SerializableObject, values by name, a SerList as an array) and
/// Read fills it back. On read a value missing from the text takes the given default, or keeps its
/// value when no default is given; a missing object or list is left as it is.
/// </summary>
public abstract class SerializableObject
{
	/// <summary>
	/// A list of serializable objects. On read the list is rebuilt: each entry is made by the
	/// factory from the "dynamicType" it saved (so subclasses come back as themselves), or with
	/// new T() when there is no factory.
	/// </summary>
	public class SerList<T> where T : SerializableObject
	{
		public List<T> list = new List<T>();
		private readonly Func<string, SerializableObject> mFactory;

		public SerList()
		{
		}

		public SerList(Func<string, SerializableObject> factory)
		{
			mFactory = factory;
		}

		internal T Create(JsonObject node)
		{
			if (mFactory == null)
			{
				return Activator.CreateInstance<T>();
			}
			JsonNode type;
			node.TryGetPropertyValue("dynamicType", out type);
			return (T)mFactory(type != null ? (string)type : string.Empty);
		}
	}

	private static bool sReading;
	private static bool sWriting;
	private JsonObject mNode;

	public bool IsReading
	{
		get { return sReading; }
	}

	public bool IsWriting
	{
		get { return sWriting; }
	}

	protected virtual void OnSerialize()
	{
	}

	public string Write()
	{
		bool wasWriting = sWriting;
		sWriting = true;
		try
		{
			return WriteNode().ToJsonString();
		}
		finally
		{
			sWriting = wasWriting;
		}
	}

	public void Read(string text)
	{
		bool wasReading = sReading;
		sReading = true;
		try
		{
			ReadNode(JsonNode.Parse(text) as JsonObject ?? new JsonObject());
		}
		finally
		{
			sReading = wasReading;
		}
	}

	private JsonObject WriteNode()
	{
		mNode = new JsonObject();
		OnSerialize();
		JsonObject node = mNode;
		mNode = null;
		return node;
	}

	private void ReadNode(JsonObject node)
	{
		mNode = node;
		OnSerialize();
		mNode = null;
	}

	protected void Serialize(SerializableObject obj, string name)
	{
		if (sReading)
		{
			JsonObject node = mNode[name] as JsonObject;
			if (node != null && obj != null)
			{
				obj.ReadNode(node);
			}
		}
		else if (obj != null)
		{
			mNode[name] = obj.WriteNode();
		}
	}

	protected void Serialize<T>(SerList<T> serList, string name) where T : SerializableObject
	{
		if (sReading)
		{
			JsonArray array = mNode[name] as JsonArray;
			if (array == null)
			{
				return;
			}
			serList.list.Clear();
			foreach (JsonNode entry in array)
			{
				JsonObject node = entry as JsonObject ?? new JsonObject();
				T item = serList.Create(node);
				item.ReadNode(node);
				serList.list.Add(item);
			}
		}
		else
		{
			JsonArray array = new JsonArray();
			foreach (T item in serList.list)
			{
				array.Add(item.WriteNode());
			}
			mNode[name] = array;
		}
	}

	protected void Serialize<T>(ref T value, string name)
	{
		SerializeValue(ref value, name, false, default(T));
	}

	protected void Serialize<T>(ref T value, string name, T defaultValue)
	{
		SerializeValue(ref value, name, true, defaultValue);
	}

	protected void Serialize(ref byte value, string name, byte defaultValue)
	{
		SerializeValue(ref value, name, true, defaultValue);
	}

	protected void Serialize(ref short value, string name, short defaultValue)
	{
		SerializeValue(ref value, name, true, defaultValue);
	}

	private void SerializeValue<T>(ref T value, string name, bool hasDefault, T defaultValue)
	{
		if (sReading)
		{
			JsonNode node = mNode[name];
			if (node != null)
			{
				value = (T)FromText((string)node, typeof(T));
			}
			else if (hasDefault)
			{
				value = defaultValue;
			}
		}
		else
		{
			mNode[name] = ToText(value);
		}
	}

	private static string ToText(object value)
	{
		if (value is DateTime)
		{
			return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
		}
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	private static object FromText(string text, Type type)
	{
		if (type.IsEnum)
		{
			return Enum.Parse(type, text);
		}
		if (type == typeof(DateTime))
		{
			return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
		}
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}
}
