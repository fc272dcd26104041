/*
 * Reorders children that carry a RenderOrderObject by their order value: Awake moves them to a
 * temporary holder, and Start reparents them in ascending order so they end up last among the
 * children, sorted.
 */
using System.Collections.Generic;
using UnityEngine;

public class RenderOrderManager : MonoBehaviour
{
	GameObject temporaryHolder;

	private SortedList<int, GameObject> renderList = new SortedList<int, GameObject>();

	void Awake()
	{
		temporaryHolder = new GameObject("TemporaryHolder");

		List<Transform> resetList = new List<Transform>();

		for(int c = 0, cend = transform.childCount; c < cend; c++)
		{
			Transform trans = transform.GetChild(c);
			if(trans.GetComponent<RenderOrderObject>() != null)
			{
				resetList.Add(trans);
			}
		}

		foreach(Transform trans in resetList)
		{
			// SortedList.Add throws on a duplicate order value.
			renderList.Add(trans.GetComponent<RenderOrderObject>().order, trans.gameObject);
			trans.parent = temporaryHolder.transform;
		}
	}

	// Use this for initialization
	void Start () 
	{					
		foreach(GameObject go in renderList.Values)
		{
			go.transform.parent = transform;			
		}
	}
}
