using UnityEngine;

/// <summary>
/// Each row is keyed by its int index within its reload swipe table.
/// </summary>
[DataBundleClass(Category="Gun")]
public class GunReloadSwipeSchema
{
    //Contains set of animations for a single reload in a multi-part reload
    [DataBundleKey(ColumnWidth=200)]
    public int index;

    public float swipeAngle;
	
	public string onCompleteAnimation;
	
	public bool clipOut;

}
