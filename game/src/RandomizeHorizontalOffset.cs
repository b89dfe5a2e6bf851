/*
 * In Setup, moves each child tunnel element to a random integer x lane of -1, 0 or 1, keeping its
 * y and z.
 */
using UnityEngine;

public class RandomizeHorizontalOffset : TunnelElement
{
	private Vector3 position;
	
	protected override void Setup ()
	{
	    foreach (TunnelElement element in tunnelElements) {
			position = element.transform.localPosition;
			position.x = Random.Range(-1, 2);
			element.transform.localPosition = position;
		}		
	}	
}
