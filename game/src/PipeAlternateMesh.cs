/*
 * Chooses a random mesh for a pipe in PostSetup. It uses the second array when the pipe's world z
 * rotation rounds to 90 or 270 degrees, which includes -90, and the first array otherwise.
 */
using UnityEngine;

public class PipeAlternateMesh : InteractiveElement {
	public Mesh[] alternateMesh1;
	public Mesh[] alternateMesh2;
	
	private MeshFilter meshFilter;
	// Use this for initialization
	void Start () {
		
		meshFilter = GetComponent<MeshFilter>();
	}
	
	protected override void Setup() {
		IsVisible = true;
	}
	
	void PostSetup() {
		
		int yRot = Mathf.RoundToInt(transform.eulerAngles.z);
		
		// The angle is rounded to whole degrees first, so small float error on a turned pipe still
		// matches.
		if(yRot == 90 || yRot == 270) {
			meshFilter.mesh = alternateMesh2[Random.Range(0, alternateMesh2.Length)];
		} else {
			meshFilter.mesh = alternateMesh1[Random.Range(0, alternateMesh1.Length)];
		}
		
		
	}
	
	protected override void AddActions(TubeSegment parent) {
		base.AddActions(parent);
		parent.AddAction(PostSetup);
	}
}
