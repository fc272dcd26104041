/*
 * Sets up the environment of a fight scene as a scene singleton. It turns the environment camera
 * on when it wakes and off when it is destroyed, except while the application quits. Initialize
 * picks the AIDataNode for the scene. In the editor a debug group index can force that choice.
 * Otherwise the node comes from the current fight record's group index, falling back to a node of
 * group 0.
 */
using UnityEngine;

public class EnvironmentRoot : SingletonMonoBehaviour<EnvironmentRoot> {

    /// <summary>
    /// Set by OnApplicationQuit so that OnDestroy leaves the camera controller alone during
    /// shutdown.
    /// </summary>
    private bool isQuitting = false;

    public PlayerSpawnPoint PlayerSpawnPoint;

	[HideInInspector]
	public AIDataNode AIDataNode;

	/// <summary>
	/// -1 turns this off; in the editor any other value makes Initialize look only for that group
	/// index.
	/// </summary>
	public int DebugAIDataNodeGroupIndex = -1;

    protected override void Awake()
    {
        base.Awake();

        // By default, components of this prefab are disabled so all this stuff is only initialized once it's instantiated.
        EnvironmentCameraController.Instance.gameObject.SetActive(true);
    }

    protected override void OnDestroy()
    {
        if (isQuitting == false)
        {
            // By default, components of this prefab are disabled on destroy
            EnvironmentCameraController.Instance.gameObject.SetActive(false);
        }

        base.OnDestroy();
    }

    private void OnApplicationQuit()
    {
        isQuitting = true;
    }

	public void Initialize()
	{
		if (Application.isEditor && DebugAIDataNodeGroupIndex != -1)
			AIDataNode = this.FindAIDataNodeByGroupIndex(DebugAIDataNodeGroupIndex);
		else
			AIDataNode = this.FindAIDataNode();
	}

	protected AIDataNode FindAIDataNode()
	{
		LocationSchema fightRecord = Singleton<CombatContextManager>.Instance.CurrentFightData.fightRecord;
		AIDataNode[] allDataNodes = FindObjectsOfType(typeof(AIDataNode)) as AIDataNode[];
		AIDataNode defaultDataNode = null;

		// Returns the first node whose GroupIndex matches the record. A group-0 node is kept as
		// the fallback, and if several have group 0 the last one seen wins. Example: nodes with
		// groups 2 and 0, record index 5: nothing matches, so the group-0 node is returned.
		foreach(AIDataNode node in allDataNodes)
		{
			if(node.GroupIndex == 0)
			{
				defaultDataNode = node;
			}
			if(node.GroupIndex == fightRecord.AIDataNodeGroupIndex)
			{
				return node;
			}
		}

		// Reached with no match; if there is also no group-0 node, the error is logged and null is
		// returned.
		if (defaultDataNode == null)
		{
			GameSpecificUtils.LogDesignerError("There is no AIDataNode in this scene.  This is VERY BAD.  The game will probably crash now.  There should be at least one in every scene.", null);
		}
		return defaultDataNode;
	}

	protected AIDataNode FindAIDataNodeByGroupIndex(int iGroupIndex)
	{
		AIDataNode[] allDataNodes = FindObjectsOfType(typeof(AIDataNode)) as AIDataNode[];
		foreach (AIDataNode node in allDataNodes)
		{
			if (node.GroupIndex == iGroupIndex)
			{
				return node;
			}
		}
		GameSpecificUtils.LogDesignerError("There is no AIDataNode in this scene with a GroupIndex of \"" + iGroupIndex + "\".", null);
		return null;
	}


}
