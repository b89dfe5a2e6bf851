/*
 * Holds the playable ship models and routes visibility, trail and boost calls to the one selected.
 * Start fills the array from CharacterManager's fighter table and shows only index 0. Changing
 * SelectedFighter hides the old ship and its boosts and shows the new one. Radius reads the sphere
 * collider once, then destroys it, keeping the value.
 */
using UnityEngine;

public class FighterManager : MonoBehaviour {
	private FighterCore[] fighters;
	private int selectedFighter;
	private Vector3 oldPosition;
	private bool isVisible = true;
	private float radius = -1;
	
	public int SelectedFighter { 
		get { return selectedFighter; }
		// Order matters: IsVisible = false hides the old ship before the index changes, and
		// IsVisible = true then shows the new one.
		set { 
			IsVisible = false;
			fighters[selectedFighter].HideAllBoosts();
			selectedFighter = value; 
			IsVisible = true;
		} 
	}
	
	public FighterCore Fighter {
		get { return fighters[SelectedFighter]; }	
	}
	
	public bool IsVisible {
		get { return isVisible; }
		set {
			isVisible = value;
			// Each change also hides the selected ship's trail.
			fighters[selectedFighter].IsVisible = value;
			fighters[selectedFighter].ShowTrail(false); // hide trail
		}
	}
	
	/// <summary>
	/// -1 marks "not read"; after the first read the collider is destroyed, so later reads depend
	/// on the cached value.
	/// </summary>
	public float Radius {
		get {
			if(radius == -1) {
				radius = ((SphereCollider)collider).radius;
				Destroy(collider);
			}
			return radius;
		}
	}
	
	void Start () {
		// Instance fighters by order of instance
		fighters = new FighterCore[CharacterManager.Instance.GameFighterScripts.Count];
		int cnt = 0;
		// Ships are stored in the order the dictionary enumerates its keys.
		foreach(Character character in CharacterManager.Instance.GameFighterScripts.Keys) {
			fighters[cnt] = CharacterManager.Instance.GameFighterScripts[character];
			cnt++;
		}
		
		selectedFighter = 0;
		IsVisible = true;
		// Index 0 was shown by IsVisible above; every other ship starts hidden.
		for(int i = 1; i < fighters.Length; ++i) {
			fighters[i].IsVisible = false;	
		}
	}
	
	public void ShowTrail(bool show) {
		fighters[selectedFighter].ShowTrail(show);
	}
	public void ShowBoost(BoostType boost, bool show) {
		fighters[selectedFighter].ShowBoost(boost, show);
	}
	public void HideAllBoosts() {
		fighters[selectedFighter].HideAllBoosts();	
	}
	
	public void CheckCollision(TunnelElementCollider elementCollider) {
		

	}
}
