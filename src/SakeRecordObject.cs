using System;
using System.Collections.Generic;
using UnityEngine;

// NOTE - this is for SAKE only (i.e. GamespyHTTP_SAKE) and not the general serialization framework (SerializableObject) (where you can serialize anything)!
//   SAKE is just gamespy code running <-direct-> on gamespy servers.
public abstract class SakeRecordObject
{
	/// <summary>
	/// One OnSerialize body serves both directions; this flag decides whether each Serialize call
	/// reads or writes.
	/// </summary>
	private bool IsImporting = false;
	
	
	
	
	// only used when we IsImporting
	private GripField[] fields = null;
	
	// only used when !IsImporting
	private List<GripField> exportFields = null;
	
	
	// so that we know to set read/write mode...
	public void SetFromGripFields(GripField[] fields)
	{
		IsImporting = true;
		
		this.fields = fields;
		
		OnSerialize();
	}
	
	public GripField[] GetGripFields()
	{
		IsImporting = false;
		
		// A fresh list per export; fields come out in the order OnSerialize calls Serialize.
		exportFields = new List<GripField>();
		
		OnSerialize();
		
		return exportFields.ToArray();
	}
	
	
	
	
	


	protected abstract void OnSerialize();
	
	
	protected void Serialize(ref int var, string name)
	{
		if(IsImporting)
		{
			// First field with a matching name wins; if no name matches, var keeps its current
			// value. The field type is not checked here.
			foreach(var field in fields)
			{
				if(field.mName == name)
				{
					var = field.mInt;
					break;
				}
			}
		}
		else
		{
			exportFields.Add(new GripField(name, GripField.GripFieldType.Int, var));
			
		}
	}
	
	
	
	
	// WARNING - IF THIS FAILS => LOOK AT FLOAT/INT CONVERSION OTHER GAMESPY_SAKE ROUTINE!!
	protected void Serialize(ref float var, string name)
	{
		if(IsImporting)
		{
			foreach(var field in fields)
			{
				if(field.mName == name)
				{
					// mFloat is read even if the stored field is an Int.
					var = field.mFloat;
					break;
				}
			}
		}
		else
		{
			exportFields.Add(new GripField(name, GripField.GripFieldType.Float, var));
			
		}
	}
	
	

	
	protected void Serialize(ref string var, string name)
	{
		if(IsImporting)
		{
			foreach(var field in fields)
			{
				if(field.mName == name)
				{
					// NOTE - we are always expecting uni strings, not ascii strings...
					if(field.mType != GripField.GripFieldType.UnicodeString)
						Debug.LogError("SakeRecordObject does not support ascii strings!!  TODO!!  Field name: " + field.mName);
					
					// The value is still assigned after the type error is logged.
					var = field.mString;
					break;
				}
			}
		}
		else
		{
			exportFields.Add(new GripField(name, GripField.GripFieldType.UnicodeString, var));
			
		}
	}
	
	
	
	
	protected void Serialize(ref DateTime var, string name)
	{
		if(IsImporting)
		{
			foreach(var field in fields)
			{
				if(field.mName == name)
				{
					var = field.mDateAndTime;
					break;
				}
			}
		}
		else
		{
			exportFields.Add(new GripField(name, GripField.GripFieldType.DateAndTime, var));
		}
	}
}
