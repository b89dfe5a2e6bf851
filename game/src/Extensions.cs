/*
 * Sets the named layer on a transform's GameObject and, by recursion, on every descendant.
 */
using UnityEngine;

public static class Extensions {
	public static void ChangeLayersRecursively (this Transform transform, string layerName) 
	{
		transform.gameObject.layer = LayerMask.NameToLayer(layerName);
		foreach (Transform child in transform) 
		{
			child.ChangeLayersRecursively(layerName); 
		}
	}
}
