using System.Collections.Generic;

/// <summary>
/// Runs the posted shader events each frame and drops those that should die.
/// </summary>
public class ProceduralShaderManager : SingletonSpawningMonoBehaviour<ProceduralShaderManager>
{
	private List<ShaderEvent> mEvents = new List<ShaderEvent>();

	public static void PostShaderEvent(ShaderEvent shaderEvent)
	{
		SingletonSpawningMonoBehaviour<ProceduralShaderManager>.Instance.mEvents.Add(shaderEvent);
	}

	private void Update()
	{
		foreach (ShaderEvent shaderEvent in mEvents.ToArray())
		{
			shaderEvent.update();
		}
		mEvents.RemoveAll(e => e.shouldDie);
	}
}
