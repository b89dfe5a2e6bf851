/*
 * In Setup, moves each child tunnel element to a random integer y lane between laneFloor and
 * laneCeiling - 1. The flags restrict this to the lower or upper two of the lanes -1, 0 and 1.
 */
using UnityEngine;

public class RandomizeVerticalOffset : TunnelElement
{
	private Vector3 position = Vector3.one;
	private int laneCeiling = 2;
	private int laneFloor = -1;
	
	public bool lowerTwoLanesOnly;
	public bool upperTwoLanesOnly;
	
	protected override void Setup ()
	{
		laneCeiling = lowerTwoLanesOnly ? 1 : 2;
		laneFloor = upperTwoLanesOnly ? 0 : -1;
		
	    foreach (TunnelElement element in tunnelElements) {
			position = element.transform.localPosition;
			// The int Range excludes the ceiling. So the defaults give -1 to 1, lowerTwoLanesOnly
			// gives -1 or 0, and setting both flags leaves only 0.
			position.y = Random.Range(laneFloor, laneCeiling);
			element.transform.localPosition = position;
		}		
	}	
}
