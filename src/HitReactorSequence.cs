using UnityEngine;

/// <summary>
/// A scene prop that breaks in steps: each hit on the collider named as this object shows the next of its stages,
/// the last one staying.
/// </summary>
public class HitReactorSequence : MonoBehaviour
{
	public GameObject[] Stages = new GameObject[0];

	private int miStage;

	public void Initialize()
	{
		miStage = 0;
		for (int i = 0; i < Stages.Length; i++)
		{
			Stages[i].SetActive(i == 0);
		}
		Singleton<HitReactionManager>.Instance.RegisterHitReaction(gameObject.name, OnHit);
	}

	public void Dispose()
	{
		if (Singleton<HitReactionManager>.Exists)
		{
			Singleton<HitReactionManager>.Instance.UnregisterHitReaction(gameObject.name, OnHit);
		}
	}

	private void OnHit(ReactToHitEvent e)
	{
		if (miStage < Stages.Length - 1)
		{
			Stages[miStage].SetActive(false);
			miStage++;
			Stages[miStage].SetActive(true);
		}
	}
}
