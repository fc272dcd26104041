/*
 * Maps one AvatarAnimationEnum value to an animation asset reference, a blend speed that defaults
 * to 0, and a Unity WrapMode.
 */
using UnityEngine;

[DataBundleClass(Category="Avatar")]
public class AvatarAnimationSchema
{
    [DataBundleKey]
    [DataBundleField(ColumnWidth=150)]
    public AvatarAnimationEnum name;

    [DataBundleField(ColumnWidth=170, TooltipInfo="Reference to an individual animation asset")]
    public string animation;

    [DataBundleDefaultValue(0.0f)]
    public float blendSpeed;

    public WrapMode wrapMode;
}
