/*
 * Shows one comic on a mesh. Start caches the transform, mesh filter and renderer material, and
 * SetComic swaps the mesh and texture and toggles a separate frame renderer.
 */
using UnityEngine;

public class ComicContainer : MonoBehaviour
{
	[HideInInspector]
	public new Transform transform {
		get { return cachedTransform; }
	}
	
	Transform cachedTransform;
	
	MeshFilter meshFilter;
	Material comicMaterial;
	public MeshRenderer frameRenderer;
	
	void Start ()
	{
		cachedTransform = gameObject.transform;
		meshFilter = (MeshFilter)GetComponent (typeof(MeshFilter));
		comicMaterial = ((MeshRenderer)GetComponent (typeof(MeshRenderer))).material;
	}
	
	/// <summary>
	/// Needs Start to have run first, since it uses the cached filter and material.
	/// </summary>
	public void SetComic (Mesh mesh, Texture2D comicTexture, bool hideFrame)
	{
		comicMaterial.mainTexture = comicTexture;
		
		meshFilter.mesh = mesh;
		
		frameRenderer.enabled = !hideFrame;
	}
}
