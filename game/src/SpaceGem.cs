/*
 * Collectible gem for tube segments and the joyride pool. SetType picks its mesh, value and glow
 * from three parallel arrays. DoUpdate spins the gem, and while the magnet condition holds it
 * detaches the gem and drags it toward the fighter. Hit reports the pickup to missions, then
 * returns the gem to its starting parent and local position.
 */
using UnityEngine;

public class SpaceGem : InteractiveElement
{
	private bool beeingCollectWithMagnet;
	private Transform initialParent;
	private Vector3 initialLocalPosition;
	public MeshFilter meshFilter;
    public float angularSpeed = 150.0f;
	private int gemValue;
	public int[] gemValues = new int[] { 1, 2, 3 };
	public Mesh[] gemMeshes = new Mesh[3];
	public Material[] glowMaterials = new Material[3];
	private Transform glowTransform;
	/// <summary>
	/// Quaternion (1,0,0,0) is a 180° turn about x; it is reapplied every frame so the glow keeps a
	/// fixed world orientation while the gem spins.
	/// </summary>
	private readonly Quaternion glowRotation = new Quaternion(1f, 0f, 0f, 0f);
	public bool BeeingCollectedWithMagnet {
		get { return beeingCollectWithMagnet; }
	}
	
	private int gemIndex;
	public int GemValue {
		get{return gemValue;}
	}

	void Start()
	{
		initialParent = transform.parent;
		initialLocalPosition = transform.localPosition;
		
		gemValue = gemValues[0];
		
		glowTransform = transform.GetChild(0);
	}
	
	public override void Hit()
	{
        if (LevelManager.Instance.JoyRiding)
        {
            // During joyride the base hit is skipped, and each pickup raises the sound pitch
            // through JoyRideManager.Pitch.
            SoundManager.Instance.PlaySound(collisionSound, false, JoyRideManager.Instance.Pitch(), 128);
        }
        else
        {
            base.Hit();
        }
		IsVisible = false;
		
		Reset();
		
		MissionsManager.Instance.HandleEvent(MissionEventType.GemPickedUp, gemValue);
		// gemIndex holds the last SetType index: 0, 1 and 2 send the blue, yellow and red events;
		// a gem never typed stays 0.
		switch(gemIndex){
		case 0:
			MissionsManager.Instance.HandleEvent(MissionEventType.BlueGemPickedUp, 1);			
			break;
		case 1:
			MissionsManager.Instance.HandleEvent(MissionEventType.YellowGemPickedUp, 1);
			break;
		case 2:
			MissionsManager.Instance.HandleEvent(MissionEventType.RedGemPickedUp, 1);			
			break;
		}
	}
	
	protected override void Setup()
	{
		base.Setup();
		beeingCollectWithMagnet = false;
		// Only undoes the detachment made by the magnet pull; gems still under their parent keep
		// their layout.
		if(transform.parent != initialParent)
		{
			transform.parent = initialParent;
			transform.localScale = Vector3.one;
			transform.localPosition = initialLocalPosition;
		}
	}
	
	private void PostSetup()
	{
		// The spin depends on depth, e.g. z = 9 gives 90° about y.
		transform.rotation = Quaternion.AngleAxis(transform.position.z * 10, Vector3.up);
		
		glowTransform.rotation = glowRotation;
	}
	
	public void DoUpdate()
	{
		//Do not update if the gem is not on screen
		if(!renderers[0].isVisible) return;
		transform.localRotation *= Quaternion.AngleAxis(Time.deltaTime * angularSpeed, Vector3.up);
		glowTransform.rotation = glowRotation;
		
		if(GameDatabase.Instance.GetCondition(ConditionType.Magnet))
		{
			if(IsVisible && !beeingCollectWithMagnet){
				if(transform.position.z > 0)
					if (Vector3.SqrMagnitude(transform.position - Fighter.Instance.auxMovementTransform.position) < GameManager.Instance.magnetEffectRadius ) {
						beeingCollectWithMagnet = true;
						transform.parent = null;
						transform.localScale = Vector3.one;
					}
			}
		}
		
		if(beeingCollectWithMagnet){
			// Each frame the gap to the fighter shrinks to 0.7 − deltaTime of its size; at
			// deltaTime 0.02 that is 68%.
			transform.position = Vector3.Lerp(Fighter.Instance.auxMovementTransform.position, transform.position, .7f - Time.deltaTime);
		}
	}
	
	public void SetType(int index)
	{
		gemIndex = index;
		// index must be 0 to 2 with the default three-entry arrays.
		meshFilter.mesh = gemMeshes[gemIndex];
		gemValue = gemValues[gemIndex];
		glowTransform.renderer.material = glowMaterials[gemIndex];
	}
	
	public void Reset()
	{
		beeingCollectWithMagnet = false;
		transform.parent = initialParent;
		transform.localScale = Vector3.one;
		transform.localPosition = initialLocalPosition;
	}
	
	protected override void ResetMaterial(int index)
	{
		Material mat = renderers[index].material;
		if(mat.name.StartsWith("Space Gem Glow"))
		{
		glowTransform.renderer.material = glowMaterials[gemIndex];
		}
		else base.ResetMaterial(index);
	}
	
	protected override void AddActions(TubeSegment parent)
	{
		base.AddActions(parent);
		parent.AddAction(PostSetup);
		parent.AddAction(DoUpdate);
	}
	
}
