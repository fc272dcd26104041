using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The special modifiers of the equipped items, read three ways: Stacking sums the values of every modifier of a
/// name, ApplySeparately gives each one to apply on its own, OnlyOnce gives the first one, however many there are.
/// A name with no modifier reads as zero values.
/// </summary>
public class ModifierAccessManager
{
	private readonly List<ModifierValues> modifiers = new List<ModifierValues>();

	public void RegisterItemModifiers(CombatItemData item)
	{
		foreach (ModifierSchema modifier in item.UnlockedModifiers)
		{
			Register(modifier.Special, modifier.Special_Value, modifier.Special_Value_B);
			Register(modifier.Special2, modifier.Special_Value_2, modifier.Special_Value_2B);
		}
	}

	private void Register(DataBundleRecordKey special, float valueA, float valueB)
	{
		if (!DataBundleRecordKey.IsNullOrEmpty(special))
		{
			var name = (SpecialModifierNamesEnum)Enum.Parse(typeof(SpecialModifierNamesEnum), special.Key);
			modifiers.Add(new ModifierValues(name, valueA, valueB));
		}
	}

	public ModifierValues GetStackingModifierValues(SpecialModifierNamesEnum name)
	{
		var sum = new ModifierValues(name, 0f, 0f);
		foreach (ModifierValues values in GetApplySeparatelyModifierValues(name))
		{
			sum.ValueA += values.ValueA;
			sum.ValueB += values.ValueB;
		}
		return sum;
	}

	public List<ModifierValues> GetApplySeparatelyModifierValues(SpecialModifierNamesEnum name)
	{
		return modifiers.FindAll(values => values.Name == name);
	}

	public bool OnlyOnceModifierExists(SpecialModifierNamesEnum name)
	{
		return modifiers.Exists(values => values.Name == name);
	}

	public ModifierValues GetOnlyOnceModifierValues(SpecialModifierNamesEnum name)
	{
		return modifiers.Find(values => values.Name == name) ?? new ModifierValues(name, 0f, 0f);
	}

	public override string ToString()
	{
		var sb = new StringBuilder("--Modifiers--\n");
		foreach (ModifierValues values in modifiers)
		{
			sb.AppendFormat("{0}: {1} / {2}\n", values.Name, values.ValueA, values.ValueB);
		}
		return sb.ToString();
	}
}
