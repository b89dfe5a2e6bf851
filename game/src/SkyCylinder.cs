/*
 * Spins its object about the vertical axis at angularSpeed degrees per second. On request, it
 * shifts its texture vertically by a random amount between -0.5 and 0.5.
 */
using UnityEngine;

public class SkyCylinder : MonoBehaviour {
	public float angularSpeed = 150f;
	
	Transform cachedTransform;
	Renderer cachedRenderer;
	
	void Start() {
		cachedTransform = transform;
		cachedRenderer = renderer;
	}
	
	void Update() {
		cachedTransform.Rotate(0, Time.deltaTime * angularSpeed, 0);
	}

	public void SetNewOffset() {
		cachedRenderer.material.mainTextureOffset = new Vector2(0, Random.Range(-0.5f, 0.5f));
	}
}
