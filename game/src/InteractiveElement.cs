using UnityEngine;

/// <summary>
/// A piece of the tunnel the ship can hit or pass through; its type tells GameManager what a
/// collision means.
/// </summary>
public class InteractiveElement : TunnelElement
{
	[SerializeField]
	protected ElementType type;
	[SerializeField]
	protected AudioClip collisionSound;

	private Material[] opaqueMaterials;

	public ElementType Type {
		get { return type; }
	}

	public virtual void Hit() {
		SoundManager.Instance.PlaySound(collisionSound);
	}

	/// <summary>
	/// Hides the element once it lies within the clear distance of the ship.
	/// </summary>
	public void Clear() {
		if (transform.position.z < GameManager.Instance.clearDistance) {
			IsVisible = false;
		}
	}

	/// <summary>
	/// Swaps each renderer to a copy of the shared transparent material that keeps the texture and
	/// the name of the material it replaces.
	/// </summary>
	public void MakeTransparent() {
		opaqueMaterials = new Material[renderers.Length];
		for (int i = 0; i < renderers.Length; i++) {
			opaqueMaterials[i] = renderers[i].sharedMaterial;
			Material transparent = new Material(GameManager.Instance.objectsTransparentMaterial);
			if (opaqueMaterials[i] != null) {
				transparent.mainTexture = opaqueMaterials[i].mainTexture;
				transparent.name = opaqueMaterials[i].name;
			}
			renderers[i].material = transparent;
		}
	}

	public void MakeOpaque() {
		if (opaqueMaterials == null) {
			return;
		}
		for (int i = 0; i < renderers.Length; i++) {
			ResetMaterial(i);
		}
		opaqueMaterials = null;
	}

	protected virtual void ResetMaterial(int index) {
		renderers[index].sharedMaterial = opaqueMaterials[index];
	}

	protected override void AddActions(TubeSegment parent) {
		base.AddActions(parent);
		parent.AddAction(Clear);
	}
}
