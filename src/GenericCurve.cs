/*
 * Exposes an inspector-assigned AnimationCurve so other code can sample it at t.
 */
using UnityEngine;

public class GenericCurve : MonoBehaviour
{
    public AnimationCurve curve;

    public float Evaluate(float t)
    {
        return this.curve.Evaluate(t);
    }
}
