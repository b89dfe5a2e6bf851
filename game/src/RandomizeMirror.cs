/*
 * In Setup, mirrors each child tunnel element at random by setting its local x scale to 1 or -1. y
 * and z are set to 1.
 */
using UnityEngine;

public class RandomizeMirror : TunnelElement
{
    private Vector3 scale = Vector3.one;
	
	protected override void Setup ()
	{
	    foreach (TunnelElement element in tunnelElements) {
			scale.x =  Random.value > 0.5f ? 1 : -1;
			element.transform.localScale = scale;
		}
	}	
}
