/*
 * Sets every SpaceGem under this trail to one type, chosen at random by distance. LevelManager
 * supplies probabilities for the z position, and Setup turns them into type 0, 1 or 2. The gems
 * are retyped only when the result differs from the last type applied.
 */
using UnityEngine;

public class Trail : TunnelElement
{
	public GameObject objectPrefab;
	
	public SpaceGem[] spaceGems;
	int currentMeshIndex = 0;
	
	// Use this for initialization
	void Start ()
	{
		spaceGems = GetComponentsInChildren<SpaceGem>(); 
	}
	
	protected override void Setup ()
	{
		int newIndex;
		
		float[] chances = LevelManager.Instance.GemChances(transform.position.z);
		
		// chances[0] is the share for type 0 and chances[1] the share for type 1; the rest goes to
		// type 2. For example, with {0.5, 0.3} and a roll of 0.6, 0.6 - 0.5 = 0.1 is below 0.3,
		// which gives type 1.
		float randomValue = Random.value - chances[0];
		if(randomValue < 0.0f) {
			newIndex = 0;
		} else if (randomValue < chances[1]) {
			newIndex = 1;
		} else {
			newIndex = 2;
		}
		
		// currentMeshIndex starts at 0, so a first pick of 0 leaves the gems untouched.
		if(newIndex != currentMeshIndex) {
			foreach(SpaceGem gem in spaceGems) {
				gem.SetType(newIndex);
			}
			currentMeshIndex = newIndex;
		}
	}
}
