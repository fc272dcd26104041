// Stand-in for the Grip SDK's GripField: one named, typed value of a save table or of a SAKE record.
using System;

/// <summary>
/// Keeps a named value in the member for its type; the constructor converts it, and stores nothing
/// for BinaryData or Null.
/// </summary>
public class GripField
{
	public enum GripFieldType
	{
		Byte,
		Short,
		Int,
		Float,
		AsciiString,
		UnicodeString,
		Boolean,
		DateAndTime,
		BinaryData,
		Int64,
		Null
	}

	public string mName;
	public GripFieldType mType = GripFieldType.Null;
	public byte mByte;
	public short mShort;
	public int mInt;
	public float mFloat;
	public string mString;
	public bool mBoolean;
	public DateTime mDateAndTime;
	public long mInt64;

	public GripField()
	{
	}

	public GripField(string name, GripFieldType type, object value)
	{
		mName = name;
		mType = type;
		switch (type)
		{
			case GripFieldType.Byte: mByte = Convert.ToByte(value); break;
			case GripFieldType.Short: mShort = Convert.ToInt16(value); break;
			case GripFieldType.Int: mInt = Convert.ToInt32(value); break;
			case GripFieldType.Float: mFloat = Convert.ToSingle(value); break;
			case GripFieldType.AsciiString:
			case GripFieldType.UnicodeString: mString = (string)value; break;
			case GripFieldType.Boolean: mBoolean = Convert.ToBoolean(value); break;
			case GripFieldType.DateAndTime: mDateAndTime = Convert.ToDateTime(value); break;
			case GripFieldType.Int64: mInt64 = Convert.ToInt64(value); break;
		}
	}
}
