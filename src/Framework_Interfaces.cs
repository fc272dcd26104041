/*
 * Declares contracts that game systems implement: FSM states, weighted and shared-data providers,
 * health values for the health bar, reloading, combat region and fight data, player fleeing, the
 * hooks the shootout manager calls on a game mode, campaign map nodes, and conditional tests for
 * behavior nodes. The file holds no implementations; each interface fixes only method and property
 * signatures.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A state plugged into an FSM. OnEnter and OnExit receive the other state's id as an int, and
/// OnResumeFromInterrupt is a separate entry point from OnEnter.
/// </summary>
public interface IFSMState 
{
	void Init(FSM fsm);  
	void Shutdown(FSM fsm);   
	void OnEnter(FSM fsm, int prevState); 
	void OnExit(FSM fsm, int nextState);
	void OnUpdate(FSM fsm);  
    void OnResumeFromInterrupt(FSM fsm);

	FSMStateData GetStateData();        
	void SetStateData(FSMStateData data);

	/// <summary>
	/// The getter and setter work as a pair, letting callers attach one System.Action for each
	/// FSM.StateCallBackType.
	/// </summary>
	System.Action GetCallBack(FSM.StateCallBackType type);
	void SetCallBack(FSM.StateCallBackType type, System.Action callback);
}   

// -------------------------------------------------------------------------------------

public interface IWeightedObject
{
    float GetWeight();
}

// -------------------------------------------------------------------------------------

public interface ISharedDataProvider<T>
{
    T GetSharedData();
}

// -------------------------------------------------------------------------------------

/// <summary>
/// Interacts with the UI by providing values for the Health bar
/// </summary>
public interface IHealth
{
    /// <summary>
    /// Get the character current health
    /// </summary>
    int GetHealth();

    /// <summary>
    /// Get the character's maximum health
    /// </summary>
    int GetBaseHealth();

    /// <summary>
    /// Get any extra health the player may have (prepacks, vests, etc)
    /// </summary>
    int GetOverHealth();

    /// <summary>
    /// Get the maximum health calculation (maximum health + over health)
    /// </summary>
    int GetMaxHealth();
}

// -------------------------------------------------------------------------------------

public interface IReload
{
    void StartReloading();
    void StopReloading();
    void InitializeReloader();
    void UpdateAmmoCount();
    void AddDryFire();
    void SaveFlurryData();
    void DoFullReload();
}

// -------------------------------------------------------------------------------------

public interface ICombatRegionManager
{
    int TimesCompleted { get; set; }
    /// <summary>
    /// These are nullable, so an implementation can report that no region or fight is current
    /// rather than using a sentinel index.
    /// </summary>
    int? CurrentRegion { get; set; }
    int? CurrentFight { get; set; }

    /// <summary>
    /// Read-only here, so callers of this interface can query the tier but not set it.
    /// </summary>
    int MaxRegionDifficultyTierReached { get; }

    List<RegionData> FullRegionDataList { get; }
    List<RegionData> ActiveRegionDataList { get; }
    List<FightData> FightDataList { get; }
    RegionData CurrentRegionData { get; }
    FightData CurrentFightData { get; }

    void RefreshCurrentData();
}

// -------------------------------------------------------------------------------------

public interface IPlayer
{
    void Flee();
}

// -------------------------------------------------------------------------------------

/// <summary>
/// A collection of a few interfaces that can get called by the shootout manager to update/do things 
/// </summary>
public interface IGameMode
{
    void Initialize();
    void UpdateGameMode();
    void Shutdown();
    /// <summary>
    /// Takes a free-form action string plus its sender and an untyped payload, and returns a bool
    /// to the caller.
    /// </summary>
    bool HandleAction( string action, GameObject sender, object actionData);

    EGameModeType GetGameModeType();
    int GetGameModeKindInfo();
    bool IsATutorialMode();
    string GetPostGameMenu();
    
    PlayerCharacter GetPlayerCharacter();
    AICharacter GetAICharacter();
    /// <summary>
    /// A lookup keyed by Character.Type, besides the two typed getters above.
    /// </summary>
    Character GetCharacterByType(Character.Type type);
}

// -------------------------------------------------------------------------------------

public interface ICampaignDataNode
{
    int MapIndex { get; set; }

    bool IsNew { get; }
    bool IsLocked { get; set; }
    bool IsLatestUnlock { get; set; }
    bool IsComplete { get; }
    bool IsBossFight { get; }
    bool IsStartOfGroup { get; set; }

    int GetIndex();
    int GetRelativeIndex();

    int GetBranch();
    bool IsMainBranch();
    bool IsSubBranch();
    int GetParent();
    string GetPosition();

    string GetName();
    /// <summary>
    /// The caller chooses the type the node's schema is returned as.
    /// </summary>
    T GetSchema<T>();
}

// -------------------------------------------------------------------------------------

interface IBehaviorConditionalNodeTest
{
    /// <summary>
    /// Compares a property value using a CompareOperation and up to two string arguments.
    /// </summary>
    bool Test(object property, BehaviorConditionalNode.CompareOperation op, string Arg1, string Arg2);
}

// -------------------------------------------------------------------------------------
