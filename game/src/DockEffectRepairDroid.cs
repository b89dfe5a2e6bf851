/*
 * Dock boost effect that shows or hides the repair droid object.
 */
using UnityEngine;

public class DockEffectRepairDroid : DockBoostEffect {

	public GameObject repairDroid;
	
	public override void SetActive(bool value)
	{
		repairDroid.SetActive(value);
	}
}
