/*
 * Contract for display data: a name and key, a model, slot and scale for each index, and an
 * animation category.
 */
using UnityEngine;

public interface ObjectBaseVisuals
{
    string GetName();
    string GetKey();
    GameObject GetModel(int index);
    bool HasModel(int index);
    AvatarSlot GetSlot(int index);
    float GetScale(int index);
    GunAnimationCategory GetAnimationCategory();
}
