using System;
using UnityEngine;

/// <summary>
/// A behaviour that can be disposed of: disposing destroys its game object.
/// </summary>
public class DisposableMonoBehaviour : MonoBehaviour, IDisposable
{
	public void Dispose()
	{
		ObjectUtils.DestroyImmediate(gameObject);
	}
}
