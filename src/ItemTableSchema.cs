/*
 * Loot-category weighted list row holding either an item UID or a reference to another table of
 * this same schema, so tables can nest.
 */
using System;
using System.ComponentModel;
using LogLevel = DataBundleRuntime.LogLevel;

[DataBundleClass(Category = "Loot")]
public class ItemTableSchema :  WeightedListBaseSchema {
    [DataBundleKey]				public int Index;
    					        public string UID;

    [DataBundleSchemaFilter(typeof(ItemTableSchema))]
    public   DataBundleRecordTable   Table_Ref;


    public override string ToString()
    {
        // A set table reference takes precedence over UID in the text form.
        if( !DataBundleRecordTable.IsNullOrEmpty( Table_Ref) )
        {
            return "TableRef: " + Table_Ref.ToString();
        }
        return UID;
    }
}
