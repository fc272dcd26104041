/*
 * Holds one row per item Level of stat values for power, damage, health, accuracy, fire rate,
 * recoil and ammo. Each stat is stored as a plain column paired with a _Percent column.
 */
using UnityEngine;

[DataBundleClass(Category="Item")]
public class CombatItemProgressionSchema
{
    [DataBundleKey] public int Level;
    public float Power;
    public float Power_Percent;
    public float Damage;
    public float Health;
    public float Damage_Percent;
    public float Health_Percent;
    public float Accuracy;
    public float Accuracy_Percent;
    public float Fire_Rate;
    public float Fire_Rate_Percent;
    public float Recoil;
    public float Recoil_Percent;
    public float Ammo;
    public float Ammo_Percent;
}
