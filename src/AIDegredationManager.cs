/*
 * Turns the player's health fraction into AI accuracy and damage multipliers read from a named
 * data table. Load enables lookups only when the table has at least one row. Shutdown clears the
 * table and disables lookups. While disabled, both getters return 1.0 without consulting
 * GetRecord.
 */
using UnityEngine;

public class AIDegredationManager
{
    public bool Enabled { get; protected set; }

    private AIDegredationSchema[] data;

    public void Load(string strTableName)
    {
        data = DataBundleRuntime.Instance.InitializeRecords<AIDegredationSchema>(strTableName);

        if (data == null)
        {
            return;
        }

        if (data.Length <= 0)
        {
            return;
        }

        Enabled = true;
    }

    public void Shutdown()
    {
        if (data != null)
        {
            data = null;
        }

        Enabled = false;
    }

    public float GetAccuracy(float fPlayerHealthPercentage)
    {
        if (!Enabled)
        {
            return 1.0f;
        }

        AIDegredationSchema record = GetRecord(fPlayerHealthPercentage);

        return record.AIAccuracy;
    }

    public float GetDamage(float fPlayerHealthPercentage)
    {
        if (!Enabled)
        {
            return 1.0f;
        }

        AIDegredationSchema record = GetRecord(fPlayerHealthPercentage);
        return record.AIDamage;
    }

    public AIDegredationSchema GetRecord(float fPlayerHealthPercentage)
    {
        // The fraction is scaled to a whole percent and truncated, so 0.557 becomes 55.
        int index = 0;
        AIDegredationSchema record = null;

        // assume array is sorted with highest value at 0
        int iPlayerHealth = (int)(fPlayerHealthPercentage * 100);

        int i = 0;
        for (i = 0; i < data.Length; ++i)
        {
            // look for first block with lower pecenatge than current player's health
            if (data[i].playerHealthPercent < iPlayerHealth)
            {
                // save a smaller index
                index = Mathf.Max(0, i - 1);
                // Returns the row just before the first row below the health: with rows 100, 75,
                // 50, 25 and health 55, row 50 matches at i = 2 and row 75 is returned; a match at
                // i = 0 stays at 0.
                record = data[index];
                return record;
            }
        }

        // default to last (lowest performance)
        index = Mathf.Min(data.Length - 1, i);
        // Reached when no row is below the health, so i equals the length and the last row is
        // used.
        record = data[index];
        return record;
    }
}
