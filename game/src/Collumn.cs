/*
 * Picks the mesh for a tube column once its segment is set up. AddActions queues PostSetup on the
 * parent TubeSegment. PostSetup uses forceMeshIndex when it is set. Otherwise, about half the time
 * it chooses one of the first three meshes from the column's orientation and position, and the
 * rest of the time it uses mesh 3.
 */
using UnityEngine;

public class Collumn : InteractiveElement {
	
	private MeshFilter thisMeshFilter;
	public Mesh[] collumnMesh;
	private int posX;
	private int posY;
	
	private Vector3 parentScale;
	
	private Vector3 scale = Vector3.one;
	
	public int forceMeshIndex = -1;
	
	// Use this for initialization
	void Start () {
		thisMeshFilter = GetComponent<MeshFilter>();
	}
	
	private void PostSetup ()
	{	
		// -1 means no forced mesh; any other value must be a valid index into collumnMesh.
		if (forceMeshIndex != -1)
		{
			thisMeshFilter.mesh = collumnMesh[forceMeshIndex];
		}
		else if(Random.value > 0.5f)
		{	
			// Make the tile collumns point the right way
			scale.x = 1f;
			scale.y = 1f;
			// Resetting the local scale first makes lossyScale equal the parent's. The checks
			// below can then flip an axis back where the parent mirrors it; for example, a parent
			// x scale of -1 gives a local x of -1.
			transform.localScale = scale;

			scale.x = (transform.lossyScale.x < -0.5f)? -1 : 1;
			scale.y = (transform.lossyScale.y < -0.5f)? -1 : 1;
			transform.localScale = scale;
			
			Vector3 up = transform.up;
			
			// The up vector decides which position axis counts: x when up points along +y, and y
			// otherwise. In the +y and -x cases a positive position gets mesh 1, and in the other
			// two cases it gets mesh 2. Positions within ±0.5 always get mesh 0.
			if(up.y > 0.5f)
			{
				if(transform.position.x > 0.5f)
				{
					thisMeshFilter.mesh = collumnMesh[1];	
				}
				else if(transform.position.x < -0.5f)
				{
					thisMeshFilter.mesh = collumnMesh[2];
				}
				else
				{
					thisMeshFilter.mesh = collumnMesh[0];
				}
			}
			
			else if (up.x < -0.5f)
			{
				if(transform.position.y > 0.5f)
				{
					thisMeshFilter.mesh = collumnMesh[1];	
				}
				else if(transform.position.y < -0.5f)
				{
					thisMeshFilter.mesh = collumnMesh[2];
				}
				else
				{
					thisMeshFilter.mesh = collumnMesh[0];
				}	
			}
			
			else if (up.x > 0.5f)
			{
				if(transform.position.y > 0.5f)
				{
					thisMeshFilter.mesh = collumnMesh[2];	
				}
				else if(transform.position.y < -0.5f)
				{
					thisMeshFilter.mesh = collumnMesh[1];
				}
				else
				{
					thisMeshFilter.mesh = collumnMesh[0];
				}	
			}
			
			else
			{
				if(transform.position.y > 0.5f)
				{
					thisMeshFilter.mesh = collumnMesh[2];	
				}
				else if(transform.position.y < -0.5f)
				{
					thisMeshFilter.mesh = collumnMesh[1];
				}
				else
				{
					thisMeshFilter.mesh = collumnMesh[0];
				}	
			}
		}
		else
		{
			thisMeshFilter.mesh = collumnMesh[3];
		}
		
		
	}
	
	protected override void AddActions(TubeSegment parent)
	{
		base.AddActions(parent);
		parent.AddAction(PostSetup);
	}
}
