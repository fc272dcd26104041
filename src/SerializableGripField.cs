/*
 * Round-trips one GripField through the SerializableObject framework by writing or reading its
 * name, then its type as an int, then a single "val" entry chosen by that type. Because the type
 * is handled before the switch, an import picks the value slot from the stored type, not from the
 * field's earlier type.
 */
using UnityEngine;

// serialize a grip field...

class SerializableGripField : SerializableObject
{
	public GripField gripField = new GripField();
	
	protected override void OnSerialize()
	{
		// don't forget to update this below...
		var check = 0;
		// 11 matches the number of cases in the switch below, so a new GripField type means
		// changing both.
		check += 11;
		
		
		if(check != 11)
		{
			Debug.LogError("*******!!!!!! GripFields NumTypes changed!!  makes sure -this- is updated...");
		}
		
		
		// synchronize all fields for proper importing/exporting...
		
		try
		{
			// first the name...
			Serialize(ref gripField.mName, "name", string.Empty);
			
			// now for the field type...
			var fieldType = (int)gripField.mType;
			Serialize(ref fieldType, "type", 0);
			// The type travels as a plain int; a stored number that no case matches falls through
			// the switch and leaves the value untouched.
			gripField.mType = (GripField.GripFieldType)fieldType;
			
			// ok - now we know we have to support deserializing into a different type...
			switch(gripField.mType)
			{
			case GripField.GripFieldType.Byte:
				{
					// Each case copies the slot into a local, serializes it, and writes it back,
					// so an export records the current value and an import replaces it.
					var val = gripField.mByte;
					Serialize(ref val, "val", 0);
					gripField.mByte = val;
				}
				break;
			case GripField.GripFieldType.Short:
				{
					var val = gripField.mShort;
					Serialize(ref val, "val", 0);
					gripField.mShort = val;
				}
				break;
			case GripField.GripFieldType.Int:
				{
					var val = gripField.mInt;
					Serialize(ref val, "val", 0);
					gripField.mInt = val;
				}
				break;
			case GripField.GripFieldType.Float:
				{
					var val = gripField.mFloat;
					Serialize(ref val, "val", 0.0f);
					gripField.mFloat = val;
				}
				break;
			case GripField.GripFieldType.AsciiString:
				{
					var val = gripField.mString;
					Serialize(ref val, "val", string.Empty);
					gripField.mString = val;
				}
				break;
			case GripField.GripFieldType.UnicodeString:
				{
					var val = gripField.mString;
					Serialize(ref val, "val", string.Empty);
					gripField.mString = val;
				}
				break;
			case GripField.GripFieldType.Boolean:
				{
					var val = gripField.mBoolean;
					Serialize(ref val, "val", false);
					gripField.mBoolean = val;
				}
				break;
			case GripField.GripFieldType.DateAndTime:
				{
					var val = gripField.mDateAndTime;
					Serialize(ref val, "val", default(System.DateTime));
					gripField.mDateAndTime = val;
				}
				break;
			case GripField.GripFieldType.BinaryData:
				// BinaryData stores no "val", so its contents are lost on a round trip.
				Debug.LogError("SerializableGripField: NotSupported!!!");
				break;
			case GripField.GripFieldType.Int64:
				{
					var val = gripField.mInt64;
					Serialize(ref val, "val", 0);
					gripField.mInt64 = val;
				}
				break;
			case GripField.GripFieldType.Null:
				// nothing to do...
				break;
			}
		}
		catch(System.Exception e)
		{
			// The exception is logged and not rethrown, which can leave gripField only partly
			// filled.
			Debug.LogError("Exception while serializing GripField: " + e);
		}
	}
}
