/*
 * Describes a named gun reload. It holds which reload script runs the animation, a table of swipe
 * steps, and start, end and magazine-return animation names. It also stores a reload pose as
 * separate position and rotation floats, a cylinder rotation speed and a round casing object.
 * reloadPosition and reloadRotation pack those floats into new Vector3 values on each call.
 */
using UnityEngine;


[DataBundleClass(Category="Gun")]
public class GunReloadSchema
{
    //Set of values that indicate which script will run the 3D gun reload animation
    public enum ReloadScript
    {
        Chamber,
        Magazine,
        Tube
    }
    [DataBundleKey]
    public string name;
    public ReloadScript reloadScript;

    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(GunReloadSwipeSchema))]
    public DataBundleRecordTable reloadSwipeTable;
	
	public string startAnim;
	public string endAnim;
    public string returnMagazineAnim;
    public float reloadPositionX;
    public float reloadPositionY;
    public float reloadPositionZ;
    public float reloadRotationX;
    public float reloadRotationY;
    public float reloadRotationZ;
    public float cylinderRotationSpeed;

    public GameObject roundCasing;

    public Vector3 reloadPosition()
    {
        return new Vector3(reloadPositionX, reloadPositionY, reloadPositionZ);
    }

    public Vector3 reloadRotation()
    {
        return new Vector3(reloadRotationX, reloadRotationY, reloadRotationZ);
    }

}
