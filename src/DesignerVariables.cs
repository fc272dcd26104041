using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The designers' tuning values: DesignerVariablesSchema records, one table a group (the group
/// "DesignerVariables" when none is named). A value is read from A as the asked type; a vector takes
/// its parts from A, B and C. A missing or unreadable variable gives the default and, when asked,
/// a warning.
/// </summary>
public class DesignerVariables : SingletonSpawningMonoBehaviour<DesignerVariables>
{
	private const string DefaultTable = "DesignerVariables";

	public T GetVariable<T>(string name, T defaultValue, bool warnIfMissing = true)
	{
		T value;
		TryGetVariable(DefaultTable, name, out value, defaultValue, warnIfMissing);
		return value;
	}

	public bool TryGetVariable<T>(string name, out T value, T defaultValue, bool warnIfMissing = true)
	{
		return TryGetVariable(DefaultTable, name, out value, defaultValue, warnIfMissing);
	}

	/// <summary>
	/// Asks without a warning: the health bar's keys are read up to the first missing one (Menu_ShootoutController).
	/// </summary>
	public bool TryGetVariable<T>(string table, string name, out T value)
	{
		return TryGetVariable(table, name, out value, default(T), false);
	}

	public bool TryGetVariable<T>(string table, string name, out T value, T defaultValue, bool warnIfMissing = true)
	{
		DesignerVariablesSchema record = DataBundleRuntime.Instance != null ? DataBundleRuntime.Instance.InitializeRecord<DesignerVariablesSchema>(table, name) : null;
		if (record != null)
		{
			try
			{
				value = (T)Parse(record, typeof(T));
				return true;
			}
			catch (FormatException)
			{
			}
		}
		if (warnIfMissing)
		{
			Debug.LogWarning(string.Format("Designer variable {0}.{1} is missing or not a {2}; using {3}.", table, name, typeof(T).Name, defaultValue));
		}
		value = defaultValue;
		return false;
	}

	/// <summary>
	/// Text that names a designer variable gives that variable's value; other text is kept as it is.
	/// </summary>
	public string ParseString(string text)
	{
		DesignerVariablesSchema record = string.IsNullOrEmpty(text) || DataBundleRuntime.Instance == null ? null : DataBundleRuntime.Instance.InitializeRecord<DesignerVariablesSchema>(DefaultTable, text);
		return record != null ? record.A : text;
	}

	private static object Parse(DesignerVariablesSchema record, Type type)
	{
		if (type == typeof(Vector2))
		{
			return new Vector2(ToFloat(record.A), ToFloat(record.B));
		}
		if (type == typeof(Vector3))
		{
			return new Vector3(ToFloat(record.A), ToFloat(record.B), ToFloat(record.C));
		}
		if (type == typeof(bool))
		{
			bool parsed;
			return bool.TryParse(record.A, out parsed) ? parsed : ToFloat(record.A) != 0.0f;
		}
		return Convert.ChangeType(record.A, type, CultureInfo.InvariantCulture);
	}

	private static float ToFloat(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}
}
