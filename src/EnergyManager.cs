/*
 * Regenerates the saved energy value from elapsed server time. Awake reads the regen rate and the
 * cap from designer variables into static fields; Update then runs the regen check every 10
 * seconds outside shootouts, while pausing, quitting and ForceUpdate run it at once. Each check
 * writes SaveData's Energy and its last-regen timestamp.
 */
using System;
using UnityEngine;

public class EnergyManager : SingletonSpawningMonoBehaviour<EnergyManager>
{
	private static float energyRefillRatePerSecond;
	
	// This should not change, but is up to whether or not we should design to allow changes...
	private static int maxEnergy = 10;
	public static int MaxEnergy
    {
		get
        { 
            return maxEnergy; 
        }
	}

	public static float EnergyRefillRatePerSecond
    {
		get
        { 
            return energyRefillRatePerSecond;
        }
		protected set
		{
			energyRefillRatePerSecond = value;
		}
	}

	private static void UpdateEnergy_AutoRegen()
    {
		int currentEnergy = SaveData.Instance.Energy;

		if(currentEnergy < maxEnergy && ServerTime.GetCurrentUTCTime() != DateTime.MinValue)
        {
			float secondsSinceLastUpdate = (float)ServerTime.GetCurrentUTCTime().Subtract(SaveData.Instance.LastEnergyRegenUpdateTime).TotalSeconds;
			// Whole points only: at 12 per hour (0.00333 per second), 250 seconds gives 0.83 and
			// changes nothing, keeping the old timestamp so time keeps accumulating, while 300
			// seconds adds 1. The fraction left when the timestamp moves is dropped, so 450
			// seconds also adds just 1.
			int calculatedEnergy = (int) (currentEnergy + secondsSinceLastUpdate * energyRefillRatePerSecond);
			
			if(calculatedEnergy > currentEnergy)
            {
				SaveData.Instance.LastEnergyRegenUpdateTime = ServerTime.GetCurrentUTCTime();
				SaveData.Instance.Energy = calculatedEnergy; //this will make sure we don't go over the max
			}
		}
	}

	private static void GetDesignerVars()
    {
		float regenHours = 0f;
		SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable("DesignerVariables", "EnergyGainPerHour", out regenHours, 12f, false);
		// Per-hour value to per-second: 12 becomes 12 / 3600 = 0.00333.
		energyRefillRatePerSecond = (regenHours / 60f) / 60f;
		
		SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable("DesignerVariables", "MaxEnergy", out maxEnergy, 10, false);
	}

	protected override void Awake()
    {
		base.Awake();
		GetDesignerVars();
	}

	private float increaseTimer = 0.0f;
	
	void Update()
    {
		if(SingletonMonoBehaviour<ShootoutManager>.Instance.InShootout)
        {
			// Zeroing the timer makes the first frame after a shootout run a check.
			increaseTimer = 0.0f;
			return;
		}
		
		if((increaseTimer -= Time.deltaTime) <= 0.0f)
        {
			increaseTimer = 10f;
			
			UpdateEnergy_AutoRegen();
		}
	}
	
	public void ForceUpdate()
    {
		increaseTimer = 0f;
		Update();
	}
	
	protected override void OnApplicationQuit()
    {
		OnApplicationPause (true);
		
		base.OnApplicationQuit();
	}
	
	public void OnApplicationPause(bool WeArePausingTheGame)
    {
		UpdateEnergy_AutoRegen();
	}
}
