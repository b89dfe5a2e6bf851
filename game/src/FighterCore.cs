using UnityEngine;

/// <summary>
/// One pilot's ship model, in the dock or in the game: its renderers, engine trail, boost effects
/// (indexed by BoostType) and landing gear.
/// </summary>
public class FighterCore : MonoBehaviour
{
	public Renderer[] shipRenderers;
	public GameObject trail;
	public GameObject[] boostEffects = new GameObject[5];
	public GameObject landingGear;

	private bool isVisible = true;

	public bool IsVisible {
		get { return isVisible; }
		set {
			isVisible = value;
			foreach (Renderer shipRenderer in shipRenderers) {
				shipRenderer.enabled = value;
			}
		}
	}

	public void ShowTrail(bool show) {
		trail.SetActive(show);
	}

	public void ShowBoost(BoostType boost, bool show) {
		boostEffects[(int)boost].SetActive(show);
	}

	public void HideAllBoosts() {
		foreach (GameObject boostEffect in boostEffects) {
			boostEffect.SetActive(false);
		}
	}

	public void ShowLandingGear(bool show) {
		landingGear.SetActive(show);
	}
}
