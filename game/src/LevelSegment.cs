using System;
using UnityEngine;

[Serializable]
public class LevelSegment
{
	public string name;
	public TubeSet[] tubeSets;

	private int maxIndex;
	private float biasExponent;

	public LevelSegment ()
	{
	}

	/// <summary>
	/// Sets the active pool to the leading run of sets introduced at loop 0, which assumes tubeSets
	/// is sorted by introduceAtLoop. The bias exponent goes back to 1, giving uniform picks.
	/// </summary>
	public void Reset ()
	{
		biasExponent = 1f;
		maxIndex = 0;
		foreach (TubeSet tubeSet in tubeSets) { 
			if (tubeSet.introduceAtLoop == 0) {
				maxIndex++;
			} 
			else {
				// Stops at the first later set, so a loop-0 set listed after it stays out until
				// the scan in GetTubeSet reaches it.
				break;
			}
		}
	}

	public TubeSet GetTubeSet ()
	{
		if (maxIndex < tubeSets.Length) {
			for (int i = maxIndex; i < tubeSets.Length; i++) {
				// Adds every newly unlocked set in order. Once any set is added, biasExponent stays
				// 0.5 until Reset.
				if (tubeSets[i].introduceAtLoop > LevelManager.Instance.CompletedLoops) {
					break;
				}
				maxIndex++;
				biasExponent = 0.5f;
			}
		}
		// With biasExponent = 0.5, value^0.5 leans toward 1, so newer sets are picked more often.
		// For maxIndex 4 and value 0.25 the sqrt gives 0.5, so index is 2. If maxIndex is 0, index
		// is 0 and no set is active at all.
		int index = Mathf.FloorToInt (Mathf.Pow (UnityEngine.Random.value, biasExponent) * maxIndex);
		if (index == maxIndex)
			index = maxIndex - 1;
		return tubeSets [index];
	}
}	
