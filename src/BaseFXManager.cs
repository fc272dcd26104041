/*
 * Base class for a pool of FX instances, capped at a fixed count and owned by a GameObject, whose
 * Animation and particle components it replays, stops and queries. Nearly every entry point first
 * asks CanUseFx and returns early when it answers no. CanUseFx combines a global switch with the
 * data object's low-end and high-end flags and the current quality setting. The Spawn overloads
 * all lead to the virtual SpawnFX, which does nothing here, and then advance a round-robin index.
 * mFx is not assigned in this class. The constructor creates a child sound theme player when
 * effects are allowed, and Shutdown destroys the pooled FX and that child.
 */
using System;
using UnityEngine;

public class BaseFXManager
{
    #region Protected Fields
    protected FXObject mFxDataObject;
    /// <summary>
    /// Pool size. The constructor replaces this default of 5 with iMaxCount.
    /// </summary>
    protected int miMaxFxCount = 5;
    protected FX[] mFx;
    protected GameObject mOwner;
    /// <summary>
    /// Slot used by the next spawn. It wraps to 0 after miMaxFxCount - 1.
    /// </summary>
    protected int miNextFXIndex;
    protected LantanoSoundThemePlayer mSoundThemePlayer;
    protected Vector3 mVecOffscreenPos = -Vector3.up * 1000.0f;
    #endregion Protected Fields

    #region FX Settings
    /// <summary>
    /// Global switch that CanUseFx checks first. Setting it false turns off effects for every
    /// manager.
    /// </summary>
    public static bool CHEAT_ENABLE_FXS = true;
    #endregion

    #region Public Methods
    public BaseFXManager( FXObject fxDataObject, GameObject owner, int iMaxCount )
    {
        this.mFxDataObject = fxDataObject;
        this.mOwner = owner;
        this.miMaxFxCount = iMaxCount;
        this.miNextFXIndex = 0;

        // The sound player exists only if effects were allowed at construction time. Otherwise
        // mSoundThemePlayer stays null.
        if( CanUseFx() )
        {
            GameObject soundThemeObj = new GameObject( "SoundThemePlayer" );
            soundThemeObj.transform.parent = mOwner.transform;
            mSoundThemePlayer = soundThemeObj.AddComponent( typeof(LantanoSoundThemePlayer) ) as LantanoSoundThemePlayer;
            mSoundThemePlayer.PlayLoadedEventOn = LantanoSoundThemePlayer.PlayOnEventEnum.CodeTriggered;

            if( !DataBundleRecordKey.IsNullOrEmpty( fxDataObject.SoundThemeKey ) )
            {
                mSoundThemePlayer.soundThemeKey = fxDataObject.SoundThemeKey;
                // The theme is requested from the shared sound theme manager here, and the
                // returned value is discarded.
                SingletonSpawningMonoBehaviour<USoundThemeManager>.Instance.GetSoundTheme( fxDataObject.SoundThemeKey );
            }
        }
    }

	/// <summary>
	/// With quality Low, EnableOnLowEnd false gives false. With any other quality, EnableOnHighEnd
	/// false gives false. A null data object, or CHEAT_ENABLE_FXS set false, gives false before
	/// quality is checked.
	/// </summary>
	public bool CanUseFx()
	{
		if(!CHEAT_ENABLE_FXS) return false;
		if(mFxDataObject == null) return false; 
		if(!mFxDataObject.DesignerData.EnableOnLowEnd && PortableQualitySettings.GetQuality() == EPortableQualitySetting.Low)
		{
			return false;	
		}	
		if(!mFxDataObject.DesignerData.EnableOnHighEnd && PortableQualitySettings.GetQuality() != EPortableQualitySetting.Low)
		{
			return false;
		}
		
		return true;
	}
	
    protected void ResetFX( FX fx )
    {
        if( !CanUseFx() ) return;
        if( mFxDataObject != null && mFxDataObject.IsAnimation )
        {
            Animation[] anims = fx.Prefab.GetComponentsInChildren<Animation>();
            foreach( Animation anim in anims )
            {
                anim.Play();
            }
        }

        // Non-particle data returns here, after any animations have restarted, so an
        // animation-only effect never touches particles.
        if( mFxDataObject != null && !mFxDataObject.IsParticleFX ) return;

        ParticleSystem[] partAnims = fx.Prefab.GetComponentsInChildren<ParticleSystem>();
        foreach( ParticleSystem anim in partAnims )
        {
            anim.Clear();
            anim.Play();
        }

        ParticleEmitter[] parts = fx.Prefab.GetComponentsInChildren<ParticleEmitter>();
        foreach( ParticleEmitter part in parts )
        {
            part.ClearParticles();
            part.Emit();

            // Each legacy emitter gets one Emit burst. When LoopParticleFX is set, emit is left on
            // so the emitter keeps spawning.
            if( mFxDataObject != null && mFxDataObject.DesignerData.LoopParticleFX )
            {
                part.emit = true;
            }
        }
    }

    public void StopAll()
    {
        if( !CanUseFx() ) return;
        foreach( FX fx in mFx )
        {
            if( mFxDataObject.IsAnimation )
            {
                Animation[] anims = fx.Prefab.GetComponentsInChildren<Animation>();
                foreach( Animation anim in anims )
                {
                    anim.Stop();
                }
            }

            // Particle systems are stopped together with their children and then cleared. Legacy
            // emitters are cleared and switched off. After that, each FX is moved off screen.
            if( mFxDataObject.IsParticleFX )
            {
                ParticleSystem[] partAnims = fx.Prefab.GetComponentsInChildren<ParticleSystem>();
                foreach( ParticleSystem anim in partAnims )
                {
                    anim.Stop(true);
                    anim.Clear();
                }

                ParticleEmitter[] parts = fx.Prefab.GetComponentsInChildren<ParticleEmitter>();
                foreach( ParticleEmitter part in parts )
                {
                    part.ClearParticles();
                    part.emit = false;
                }
            }

            MoveOffScreen( fx );
        }
    }

    /// <summary>
    /// Returns true at the first pooled FX that has a playing Animation, a playing ParticleSystem
    /// or a legacy emitter with live particles. Returns false otherwise, or when effects are
    /// disabled.
    /// </summary>
    public bool IsPlaying()
    {
        if( !CanUseFx() ) return false;
        foreach( FX fx in mFx )
        {
            if( mFxDataObject.IsAnimation )
            {
                Animation[] anims = fx.Prefab.GetComponentsInChildren<Animation>();
                foreach( Animation anim in anims )
                {
                    if( anim.isPlaying ) return true;
                }
            }

            if( mFxDataObject.IsParticleFX )
            {
                ParticleSystem[] partAnims = fx.Prefab.GetComponentsInChildren<ParticleSystem>();
                foreach( ParticleSystem anim in partAnims )
                {
                    if( anim.isPlaying ) return true;
                }

                ParticleEmitter[] parts = fx.Prefab.GetComponentsInChildren<ParticleEmitter>();
                foreach( ParticleEmitter part in parts )
                {
                    if( part.particleCount > 0 ) return true;
                }
            }
        }

        return false;
    }

    #endregion Public Methods

    #region Private Methods
    /// <summary>
    /// Only legacy ParticleEmitter sizes change; ParticleSystem components are left as they are.
    /// </summary>
    protected void SetEmitterScale( FX fx, float fMin, float fMax )
    {
        if( !CanUseFx() ) return;
        if( !mFxDataObject.IsParticleFX )
        {
            return;
        }

        ParticleEmitter[] parts = fx.Prefab.GetComponentsInChildren<ParticleEmitter>();
        foreach( ParticleEmitter part in parts )
        {
            part.minSize = fMin;
            part.maxSize = fMax;
        }
    }

    /// <summary>
    /// Unlike StopAll, this stops ParticleSystems without clearing them, so live particles can
    /// finish. Legacy emitters are cleared but keep their emit setting.
    /// </summary>
    protected void StopEmitters( FX fx )
    {
        if( !CanUseFx() ) return;
        ParticleSystem[] partAnims = fx.Prefab.GetComponentsInChildren<ParticleSystem>();
        foreach( ParticleSystem anim in partAnims )
        {
            anim.Stop();
        }

        ParticleEmitter[] parts = fx.Prefab.GetComponentsInChildren<ParticleEmitter>();
        foreach( ParticleEmitter part in parts )
        {
            part.ClearParticles();
        }
    }

    public virtual void MoveOffScreen()
    {
        if( !CanUseFx() ) return;
        if( mFx == null )
        {
            return;
        }

        foreach( FX fx in mFx )
        {
            MoveOffScreen( fx );
        }
    }

    public virtual void MoveOffScreen( FX fx )
    {
        if( !CanUseFx() ) return;
        if( fx != null )
        {
            // Parks the instance far below the scene instead of deactivating it, then stops its
            // emitters.
            fx.Prefab.transform.position = -Vector3.up * 100000.0f;
            StopEmitters( fx );
        }
    }

    public virtual void UpdateFxs()
    {
        return;
    }

    public virtual void Spawn()
    {
        if( !CanUseFx() ) return;
        Spawn( new SpawnFxParams() );
    }

    public virtual void Spawn( SpawnFxParams fxParams )
    {
        if( !CanUseFx() ) return;
        Spawn( string.Empty, fxParams );
    }

    /// <summary>
    /// The name argument is not used here. With miMaxFxCount 3, the index runs 0, 1, 2, 0.
    /// </summary>
    public virtual void Spawn( String name, SpawnFxParams fxParams )
    {
        if( !CanUseFx() ) return;
        SpawnFX( fxParams );
        miNextFXIndex++;

        if( miNextFXIndex > miMaxFxCount - 1 )
        {
            miNextFXIndex = 0;
        }
    }

    protected virtual void SpawnFX( SpawnFxParams fxParams )
    {
        return;
    }

    public virtual void ForEachEffect( Action<FX> onChange )
    {
        return;
    }

    /// <summary>
    /// Skips the CanUseFx check so it tears down whatever was created. Each mFx entry is destroyed
    /// and its slot set to null.
    /// </summary>
    public virtual void Shutdown()
    {
        if( mFx != null )
        {
            for( int ii = 0; ii < mFx.Length; ++ii )
            {
                mFx[ii].Destroy();
                mFx[ii] = null;
            }
        }

        if( mSoundThemePlayer != null )
        {
            GameObject.Destroy( mSoundThemePlayer.gameObject );
            mSoundThemePlayer = null;
        }
    }
    #endregion Private Methods
}
