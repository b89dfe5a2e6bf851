using UnityEngine;

/// <summary>
/// The ship docked in the menus, floating gently around where it was placed.
/// </summary>
public class DockShip : MonoBehaviour {

	public float bobbingAmplitude = 0.05f;
	public float bobbingHz = 0.5f;

	private Vector3 initialPosition;

	void Start () {
		initialPosition = transform.localPosition;
	}

	public void DoUpdate () {
		// Runs on real time, so the ship keeps floating while the game is paused.
		transform.localPosition = initialPosition + Vector3.up * Mathf.Sin(RealTime.Instance.time * bobbingHz * 2 * Mathf.PI) * bobbingAmplitude;
	}
}
