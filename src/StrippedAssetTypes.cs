/*
 * Declares private SphereCollider and SkinnedMeshRenderer fields and defines no behavior.
 */
using UnityEngine;

public class StrippedAssetTypes : MonoBehaviour 
{
    private SphereCollider dummyCollider;
    private SkinnedMeshRenderer dummyRenderer;
}
