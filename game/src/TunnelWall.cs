using UnityEngine;


/// <summary>
/// A TunnelElement that shows one of several meshes, picked at random on setup
/// </summary>
public class TunnelWall : TunnelElement {
    public Mesh[] meshes;
    MeshFilter meshFilter;

    void Start()
    {
        // Showing the first mesh here keeps the wall from being empty before Setup runs.
        meshFilter = GetComponent<MeshFilter>();
        // make sure that there is a mesh in the beginning
        if (meshes.Length > 0)
        {
            meshFilter.mesh = meshes[0];
        }
    }

	protected override void Setup (){
        // With exactly one mesh, the one set in Start stays. The int Random.Range never returns
        // meshes.Length.
        if (meshes.Length > 1)
        {
            // change the mesh if there is more than 1
            meshFilter.mesh = meshes[Random.Range(0, meshes.Length)];
        }
	}
}
