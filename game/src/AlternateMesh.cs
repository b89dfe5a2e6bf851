/*
 * Gives an interactive element a randomly chosen mesh from alternateMesh each time Setup runs. It
 * uses the MeshFilter cached in Start.
 */
using UnityEngine;

public class AlternateMesh : InteractiveElement
{
	public Mesh[] alternateMesh;
	private MeshFilter meshFilter;
	
	// Use this for initialization
	void Start () 
	{
		meshFilter = GetComponent<MeshFilter>();
	}
	
	protected override void Setup ()
	{
		IsVisible = true;
		meshFilter.mesh = alternateMesh[UnityEngine.Random.Range(0, alternateMesh.Length)];
	}
}
