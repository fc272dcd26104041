/*
 * Stores one U per member of enum T in an array indexed by each member's integer value, sized from
 * the count of enum names.
 */
using System;

public class EnumLookupTable<T, U> : ICloneable
{
    private U[] table = new U[Enum.GetNames(typeof(T)).Length];

    public EnumLookupTable()
    {
        // The result is discarded, but the conversion throws here if T cannot be converted to an
        // integer.
        Convert.ToInt32(default(T));
    }

    public object Clone()
    {
        // MemberwiseClone copies the reference to the table array, so the clone and the original
        // share the same slots.
        return (EnumLookupTable<T, U>)base.MemberwiseClone();
    }

    /// <summary>
    /// Members must have values from 0 to Count-1; a member valued 5 in a three-member enum indexes
    /// past the array and throws.
    /// </summary>
    public U this[T t]
    {
        get
        {
            return this.table[Convert.ToInt32(t)];
        }
        set
        {
            this.table[Convert.ToInt32(t)] = value;
        }
    }

    public U[] ToArray()
    {
        return (U[])this.table.Clone();
    }

    public int Count
    {
        get
        {
            return Enum.GetNames(typeof(T)).Length;
        }
    }
}
