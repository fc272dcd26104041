/*
 * A component that stores an AvatarSlot value, mSlot, on its GameObject.
 */
using UnityEngine;

public class AvatarPieceMetadata : MonoBehaviour
{
    public AvatarSlot mSlot;
}
