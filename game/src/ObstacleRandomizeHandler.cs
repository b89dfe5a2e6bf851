/*
 * Randomizes a hand-picked set of obstacle transforms when Setup runs. It sets the rotation to 0
 * or -90 degrees about z, mirrors the x scale, shows exactly one of two trails, shows or hides
 * listed elements at random, and sets the x offset to one of three lanes.
 */
using UnityEngine;

public class ObstacleRandomizeHandler : TunnelElement
{
	
	public Transform[] rotatedObstacleTransform;
	public Transform[] flippedObstacleTransform;
	public Transform[] offsetObstacleTransform;
	public TunnelElement[] randomlyHiddenElements;
	public Trail[] trails;
	
	private Quaternion rotated90Degree = Quaternion.Euler(0, 0, -90);
	
	void RotateObstacle()
	{
		for(int o = 0; o < rotatedObstacleTransform.Length; o++)
		{
			if(rotatedObstacleTransform[o] == null)
			{
				// A missing entry is only logged and then skipped, so the other obstacles are
				// still rotated.
				Debug.Log("Missing rotating transform on " + transform.parent.name);
			}
			else
			{
				bool customRotation = Random.value > 0.5f;
				if (customRotation) {
					rotatedObstacleTransform[o].rotation = rotated90Degree;
				} else {
					rotatedObstacleTransform[o].rotation = Quaternion.identity;
				}
			}
		}
	}
	
	void MirrorFlipObstacle()
	{
		for(int o = 0; o < flippedObstacleTransform.Length; o++)
		{
			bool customVerticalFlip = Random.value > 0.5f;
			if(customVerticalFlip)
			{
				// The whole local scale is overwritten, so any y or z scale set elsewhere is reset
				// to 1.
				flippedObstacleTransform[o].localScale = new Vector3(-1.0f, 1.0f, 1.0f);
			}
			else
			{
				flippedObstacleTransform[o].localScale = new Vector3(1.0f, 1.0f, 1.0f);
			}
		}
	}
	
	void RandomShowObject()
	{	
		foreach(TunnelElement elements in randomlyHiddenElements)
		{
			elements.IsVisible = Random.value > 0.5f;
		}
	}
	
	void RandomHorizontalOffset()
	{
		foreach(Transform obst in offsetObstacleTransform)
		{
			// The x lane is an integer -1, 0 or 1. y is reset to 0 and z is kept.
			obst.localPosition = new Vector3(Random.Range(-1, 2), 0.0f, obst.localPosition.z);
		}
	}
	
	void RandomizeTrails() 
	{
		bool showTrailOne = Random.value > 0.5f;
		// A non-empty array is read at indices 0 and 1, so it needs at least two trails.
		if (trails.Length != 0) {
			if (showTrailOne) {
				trails[0].IsVisible = true;
				trails[1].IsVisible = false;
			} else {
				trails[0].IsVisible = false;
				trails[1].IsVisible = true;
			}
		}
	}
	
	protected override void Setup ()
	{
		RotateObstacle();
		MirrorFlipObstacle();
		RandomizeTrails();
		RandomShowObject();
		RandomHorizontalOffset();
	}	
}
