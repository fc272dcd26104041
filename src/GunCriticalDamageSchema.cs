/*
 * Gives one integer critical Damage value for each Rarity key.
 */
using UnityEngine;


[DataBundleClass(Category="Gun")]
public class GunCriticalDamageSchema
{
    [DataBundleKey] public int Rarity;
    public int Damage;
}
