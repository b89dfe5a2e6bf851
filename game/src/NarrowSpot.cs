/*
 * Tube segment element that classifies itself as horizontal or vertical from its z rotation once
 * the segment runs its registered actions.
 */
using UnityEngine;

public class NarrowSpot : InteractiveElement
{
	public Orientation orientation;

	protected override void Setup()
	{
		IsVisible = true;
	}
	
	private void PostSetup()
	{
		// A rounded z angle of 0 or 180 counts as horizontal and anything else as vertical; 179.6°
		// rounds to 180, while 90° gives vertical.
		int roundedAngle = Mathf.RoundToInt(transform.eulerAngles.z);
		if(roundedAngle == 0 || roundedAngle == 180) orientation = Orientation.Horizontal;
		else orientation = Orientation.Vertical;
	}
	
	protected override void AddActions(TubeSegment parent)
	{
		base.AddActions(parent);
		parent.AddAction(PostSetup);
	}
}
