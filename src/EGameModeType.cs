/*
 * Game mode kinds: None is 1, so SPSingle is 2 and 0 has no name.
 */
using UnityEngine;

public enum EGameModeType
{
    None = 1,
    SPSingle
};
