/*
 * Holds one pooled effect instance. Destroy removes the prefab instance and clears both
 * references, and does nothing once Prefab is null.
 */
using UnityEngine;

public class FX
{
    public GameObject Prefab;
    public GameObject Parent;
    public Vector3 OriginalScale = Vector3.one;
    
    public void Destroy()
    {
        if(Prefab != null)
        {
            GameObject.Destroy(Prefab);
            Prefab = null;
            Parent = null;
        }
    }
}
