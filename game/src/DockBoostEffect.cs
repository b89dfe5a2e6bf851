using UnityEngine;

/// <summary>
/// Shows a boost on the docked ship in the briefing; the effects are indexed by BoostType.
/// </summary>
public class DockBoostEffect : MonoBehaviour {

	public virtual void SetActive(bool value)
	{
		gameObject.SetActive(value);
	}
}
