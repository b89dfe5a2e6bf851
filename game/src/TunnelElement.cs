using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every piece of the tunnel. On Awake it gathers its own renderers and its nearest child
/// elements, and hands its actions to the TubeSegment above it, which runs them at its stages.
/// </summary>
public class TunnelElement : MonoBehaviour
{
	protected bool isVisible = true;
	protected Renderer[] renderers;
	protected TunnelElement[] tunnelElements;

	/// <summary>
	/// Showing or hiding an element does the same to its renderers and to its child elements.
	/// </summary>
	public virtual bool IsVisible {
		get {
			return isVisible;
		}
		set {
			foreach (Renderer renderer in renderers) {
				renderer.enabled = value;
			}
			foreach (TunnelElement element in tunnelElements) {
				element.IsVisible = value;
			}
			isVisible = value;
		}
	}

	void Awake() {
		List<Renderer> ownRenderers = new List<Renderer>();
		List<TunnelElement> childElements = new List<TunnelElement>();
		Gather(transform, ownRenderers, childElements);
		renderers = ownRenderers.ToArray();
		tunnelElements = childElements.ToArray();

		TubeSegment parent = SFTools.GetComponentUpwards<TubeSegment>(transform);
		if (parent != null) {
			AddActions(parent);
		}
	}

	/// <summary>
	/// Renderers below a child element belong to that element, not to this one.
	/// </summary>
	private static void Gather(Transform current, List<Renderer> ownRenderers, List<TunnelElement> childElements) {
		if (current.renderer != null) {
			ownRenderers.Add(current.renderer);
		}
		foreach (Transform child in current) {
			TunnelElement element = child.GetComponent<TunnelElement>();
			if (element != null) {
				childElements.Add(element);
			} else {
				Gather(child, ownRenderers, childElements);
			}
		}
	}

	protected virtual void Setup() {
		IsVisible = true;
	}

	protected virtual void AddActions(TubeSegment parent) {
		parent.AddAction(Setup);
	}

	public void UpdateColliders() {
		foreach (TunnelElementCollider elementCollider in GetComponentsInChildren<TunnelElementCollider>()) {
			elementCollider.UpdateCollider();
		}
	}
}
