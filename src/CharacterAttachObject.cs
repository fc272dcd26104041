/*
 * Attaches this multi scene object's scene objects to a named bone of the current AI character
 * after initialization.
 */
using System;
using UnityEngine;
#pragma warning disable 219

public class CharacterAttachObject : MultiSceneObject
{
	////////////////////////////
	// Public Properties
	////////////////////////////
	public Character.Type CharacterType;
	public string strBoneName = string.Empty;
	public Vector3 PositionOffset = Vector3.zero;
	public Vector3 RotationOffset = Vector3.zero;
	public Vector3 Scale = Vector3.one;

	////////////////////////////
	// Public Methods Implementation
	////////////////////////////
	public override void PostInitialize()
	{
		// Only the AI type is handled; other character types leave the objects where they are.
		if ( CharacterType == Character.Type.AI )
		{
			AICharacter boss = ShootoutManager.Instance.GameModeInst.GetAICharacter();
			Transform bossTransform = boss.GetBoneTransform(strBoneName);
			
			// An unknown bone name gives no transform and the objects stay as they are; otherwise
			// each gets the same offsets, with RotationOffset as Euler degrees.
			if ( bossTransform != null )
			{
				foreach ( SceneObject sceneObject in sceneObjects )
				{
					sceneObject.gameObject.transform.parent = bossTransform;
					sceneObject.gameObject.transform.localPosition = PositionOffset;
					sceneObject.gameObject.transform.localRotation = Quaternion.Euler(RotationOffset);
					sceneObject.gameObject.transform.localScale = Scale;
				}
			}
		}
	}
}
