/*
 * Data bundle row mapping an integer index key to a gun animation name.
 */
using System;
using UnityEngine;

[DataBundleClass( Category = "Gun" )]
public class GunAnimArraySchema
{
    [DataBundleKey( ColumnWidth = 200 )]
    public int index;
    public String animName;
}
