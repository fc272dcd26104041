/*
 * Sort key that RenderOrderManager uses to reorder its children.
 */
using UnityEngine;

public class RenderOrderObject : MonoBehaviour
{
	public int order;
}
