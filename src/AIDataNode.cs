/*
 * Stores per-AI setup data for a smart object: a group index, the intro animation and its timing,
 * an intro and a death scene object set, and a death animation for each hit body region. The
 * lifecycle calls Initialize, PostInitialize, UpdateLogic and Shutdown, plus EnableIntroSet, are
 * each passed on to the intro set only, and do nothing when none is assigned; the death set is
 * only held here.
 */
using UnityEngine;

public class AIDataNode : SmartObject
{
	////////////////////////////
	// Public Properties
	////////////////////////////
	// Group
	public int GroupIndex;
	
	// Intro
	public AvatarAnimationEnum IntroAnimation;
	public float PreIntroWaitTime;
	public float MaxIntroFrameBufferTime;
	public SceneObjectSet IntroSceneObjectSet;
	
	// Death
	public SceneObjectSet OnDeathSceneObjectSet;
	/// <summary>
	/// Each region's death animation defaults to the AvatarAnimationEnum entry of the same region
	/// and can be changed per node.
	/// </summary>
	public AvatarAnimationEnum HeadShotDeathAnimation = AvatarAnimationEnum.death_head;
	public AvatarAnimationEnum StomachShotDeathAnimation = AvatarAnimationEnum.death_stomach;
	public AvatarAnimationEnum AbShotDeathAnimation = AvatarAnimationEnum.death_ab;
	public AvatarAnimationEnum GroinShotDeathAnimation = AvatarAnimationEnum.death_groin;
	public AvatarAnimationEnum LeftArmShotDeathAnimation = AvatarAnimationEnum.death_leftarm;
	public AvatarAnimationEnum RightArmShotDeathAnimation = AvatarAnimationEnum.death_rightarm;
	public AvatarAnimationEnum LeftLegShotDeathAnimation = AvatarAnimationEnum.death_leftleg;
	public AvatarAnimationEnum RightLegShotDeathAnimation = AvatarAnimationEnum.death_rightleg;

	////////////////////////////
	// Public Methods
	////////////////////////////
	public void Initialize()
	{
		if ( IntroSceneObjectSet == null )
		{
			return;
		}	
		IntroSceneObjectSet.Initialize();
	}
	
	public void PostInitialize()
	{
		if ( IntroSceneObjectSet == null )
		{
			return;
		}	
		IntroSceneObjectSet.PostInitialize();
	}	
	
	public void UpdateLogic()
	{
		if ( IntroSceneObjectSet == null )
		{
			return;
		}
		IntroSceneObjectSet.UpdateLogic();
	}
	
	public void Shutdown()
	{
		if ( IntroSceneObjectSet == null )
		{
			return;
		}
		IntroSceneObjectSet.Shutdown();
	}
	
	/// <summary>
	/// Enable the specified bEnable.
	/// </summary>
	/// <param name='bEnable'>
	/// If set to <c>true</c> b enable.
	/// </param>
	public void EnableIntroSet( bool bEnable )
	{
		if ( IntroSceneObjectSet == null )
		{
			return;
		}
		IntroSceneObjectSet.Enable( bEnable );
	}
}
