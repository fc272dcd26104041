/*
 * Shows a set of GameObjects when its icon's action runs, and hides them on reset or when data is
 * cleared.
 */
using UnityEngine;

public class IconAction_Enabler : IconAction
{
    public GameObject[] GameObjects = new GameObject[0];

    public override void ResetData()
    {
        this.Enable(false);
    }

    public override void ResetAction()
    {
        this.Enable(false);
    }

    public override void DoAction()
    {
        this.Enable(true);
    }

    protected void Enable(bool bEnable)
    {
        // An empty or missing list only logs a warning that names the owner; null entries in a
        // filled list are skipped.
        if (GameObjects == null || GameObjects.Length <= 0)
        {
            Debug.LogWarning("Empty set owned by: " + this.gameObject.name);
            return;
        }

        foreach (GameObject go in GameObjects)
        {
            if (go == null)
            {
                continue;
            }

            go.SetActive(bEnable);
        }
    }
}
