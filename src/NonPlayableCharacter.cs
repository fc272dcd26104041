using UnityEngine;

/// <summary>
/// Used as a base class for any character should be visualized and contains just enough information to reconstruct the character generically.
///  Moving forward, the idea here is to have a character factory that is to spawn specific types of characters like zombies, 
///  independent citizens, quest NPCs, and maybe even the player.  Stuff here should be driven by things like DNA (to come eventually).
/// </summary>
public class NonPlayableCharacter : Character
{
	public bool AutoCreate;

	protected Pawn mPawn;

	private UIDData mUidCharacterData;

	private UIDData mUidGunData;

	public string CharacterUID = string.Empty;
	public string GunUID = string.Empty;

    public NonPlayableCharacter()
    {
    }
	
    /// <summary>
    /// Stores both UIDs, and builds the pawn only when bBuildVisuals is true. With no pawn, every
    /// accessor below returns its fallback: null, zero, identity, or true for "done animating".
    /// </summary>
    public void Initialize( string strCharacterUID, string strGunUID, bool bBuildVisuals = true )
	{	
		mUidCharacterData = new UIDData( strCharacterUID );
		mUidGunData = new UIDData( strGunUID );

		if (bBuildVisuals)
		{
			BuildCharacterPawn();
		}
	}

	public void BuildCharacterPawn()
	{		
	    // The pawn is added as a component on this same GameObject. BuildVisuals gets the
	    // character data first and the gun data second.
	    mPawn = (Pawn)gameObject.AddComponent(typeof(AvatarLantanoBuilder));
		mPawn.BuildVisuals( new UIDData[2]{ mUidCharacterData, mUidGunData } );
	}

	override public void UpdateLogic()
	{
	   
    }

	public GameObject GetGameObject()
	{
		if ( mPawn == null )
		{
			return null;
		}

		return mPawn.gameObject;
	}	

	public Transform GetBoneTransform( string strBoneName )
	{
		if ( mPawn != null )
		{
			return mPawn.GetBoneTransform( strBoneName );
		}

		return null;
	}

	public Vector3 GetPosition()
	{
		if ( mPawn != null )
		{
			return mPawn.Pos;
		}

		return Vector3.zero;
	}

	public void SetPosition( Vector3 pos )
	{
		if ( mPawn != null )
		{
			mPawn.SetPosition( pos );
		}	
	}

	public Quaternion GetRotation()
	{
		if ( mPawn != null )
		{
			return mPawn.GetRotation();
		}

		return Quaternion.identity;
	}

	public void SetRotation( Quaternion rot )
	{
		if ( mPawn != null )
		{
			mPawn.SetRotation( rot );
		}	
	}	

	public AnimationState GetAnimationStateByClip( int iAnimationIndex )
	{
		AnimationState animState = null;

		if ( mPawn != null )
		{
			animState = mPawn.GetAnimationStateByClip( iAnimationIndex );
		}	
		
		return animState;
	}

	public void PlayAnimation( int iAnimationIndex )
	{
		if ( mPawn != null )
		{
			mPawn.PlayAnimation( iAnimationIndex );
		}	
	}

	/// <summary>
	/// With no pawn this reports true, so anything waiting for an animation to finish is not held
	/// up.
	/// </summary>
	public virtual bool IsDoneAnimating()
	{
		bool bDoneAnimating = true;

		if ( mPawn != null )
		{
			bDoneAnimating = mPawn.IsDoneAnimating();
		}	

		return bDoneAnimating;
	}

	public virtual bool IsDoneAnimating( int iAnimationIndex )
	{
		bool bDoneAnimating = true;

		if ( mPawn != null )
		{
			bDoneAnimating = mPawn.IsDoneAnimating( iAnimationIndex );
		}

        return bDoneAnimating;
	}

	public virtual bool IsPlayingAnimation( int iAnimation )
	{
		if ( mPawn != null )
		{
			return mPawn.IsPlayingAnimation( iAnimation );
		}

		return false;
	}

	public virtual AnimationClip GetAnimationClip( int iAnimation )
	{	
		if ( mPawn != null )
		{
			return mPawn.GetAnimationClip( iAnimation );
		}

		return null;
	}

    public virtual void SetTime(float fTime)
    {
        if (mPawn != null)
        {
            mPawn.SetTime(fTime);
        }
    }
	
	/// <summary>
	/// The inspector UIDs are used only when AutoCreate is set. Otherwise the caller must call
	/// Initialize itself.
	/// </summary>
	void Start()
	{
		if ( AutoCreate )
		{
		    Initialize(CharacterUID, GunUID); 
	    }
    }

    /// <summary>
    /// This destroys the pawn component only, not the GameObject that carries it.
    /// </summary>
    protected virtual void OnDestroy()
    {
        Destroy(mPawn);

        mPawn = null;
    }
}
