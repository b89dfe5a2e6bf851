using UnityEngine;

public class OverrideRenderQueue : MonoBehaviour 
{
	
	//Force to render this object at a specific place based on material.
	public RenderQueue renderQueue = RenderQueue.Geometry;
	
	//Specs:
	public enum RenderQueue{
		/// <summary>
		/// Values match Unity's built-in queue numbers; lower queues draw earlier.
		/// </summary>
		Background = 1000,
		Geometry = 2000,
		BeforeTransparent = 2900, //Right Before Transparent elements are drawn
		Transparent = 3000,
		BeforeOverlay = 3900,
		Overlay = 4000
	}
	
	
	// Use this for initialization
	void Start () 
	{
		// Reading renderer.material makes a per-object material copy, so the override never
		// touches the shared material.
		renderer.material.renderQueue = (int)renderQueue;
	}	
}
