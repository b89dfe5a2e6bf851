/*
 * A pickup that a tube segment places on spawn, shows with a pulsing, spinning highlight, and
 * reports to MissionsManager when hit. SpawnPowerup chooses the type and mesh and reparents the
 * pickup. AddActions registers DoLateUpdate and TearDown on the segment, and TearDown returns the
 * pickup to the parent and local position cached in Start.
 */
using UnityEngine;

public class PowerupPickup : InteractiveElement {
	
	[SerializeField]
	private Mesh[]			powerUpMeshes;
	
	[SerializeField]
	private Mesh[]			multiplierMeshes;
	
	public Transform 	highlightTransform;
	public Transform 	powerUpTransform;
	public TunnelElementCollider	sphereCollider;
	
	private Vector3		highlightPosition;
	
	private MeshFilter	meshFilter;
	
	private Vector3		initLocalPosition;
	private Transform	initParent;
	
	public float		angularSpeed	= 80;
	public float		pulsateAmount	= 2.5f;
	public float		pulsateSpeed	= 6;
	
	
	private void Start() {
		meshFilter				= GetComponentInChildren <MeshFilter>();
		
		highlightPosition		= highlightTransform.localPosition;
		
		initLocalPosition	= transform.localPosition;
		initParent			= transform.parent;
	}
	
	public override void Hit () {
		base.Hit();
		IsVisible	= false;
		
		// Every hit raises the general pickup event first and then one for the type; other types,
		// such as RewardBox, raise only the general one.
		MissionsManager.Instance.HandleEvent(MissionEventType.PowerUpPickedUp);
		switch  (type) {
			case ElementType.DoubleScore:
				MissionsManager.Instance.HandleEvent(MissionEventType.ScoreMultiplierPickedUp);
				break;
			case ElementType.Magnet:
				MissionsManager.Instance.HandleEvent(MissionEventType.MagnetPickedUp);
				break;
			case ElementType.Shield:
				MissionsManager.Instance.HandleEvent(MissionEventType.ShieldPickedUp);
				break;
			case ElementType.EMP:
				// EMP Event - Currently not used
				MissionsManager.Instance.HandleEvent(MissionEventType.UNUSED);
				break;
		}
	}
	
	protected override void Setup() {
		DoSetup();
	}
	
	public void DoSetup() {
		if(GameDatabase.Instance.GetCondition(ConditionType.ScoreChaser)) {
			// Slot 0 holds the multiplier mesh, and the ScoreChaser condition selects which of the
			// two is used.
			powerUpMeshes[0] = multiplierMeshes[1];
		} else {
			powerUpMeshes[0] = multiplierMeshes[0];
		}	
		
		IsVisible	= false;
	}
	
	public void SpawnPowerup(Transform newParent, TubeSegment tubeSegment) {
		int powerId;
		
		// Random.value is at least 0.85 about 15% of the time, and only while rewardSpawned is
		// false; setting the flag blocks further reward boxes.
		if (!GameManager.Instance.rewardSpawned && Random.value >= 0.85f) {
			powerId	= 4;
			GameManager.Instance.rewardSpawned	= true;
			type	= ElementType.RewardBox;
		} else {
			// Integer Random.Range excludes its maximum, so the last mesh is never picked here.
			// The index is cast to ElementType, so the mesh order must match that enum.
			powerId	= Random.Range(0, powerUpMeshes.Length-1);
			type	= (ElementType)powerId;
		}
		
		meshFilter.mesh						= powerUpMeshes[powerId];
		
		transform.parent					= newParent;	
		transform.localPosition				= Vector3.zero;
		
		tubeSegment.PowerupPickup			= this;
		IsVisible							= true;
	}
	

	public void TearDown() {
		transform.parent		= initParent;	
        transform.localPosition = initLocalPosition;
	}
	
	private static Vector3 vector3One	= Vector3.one;
	public void DoLateUpdate() {
        if(!renderers[0].isVisible)
		{
            return;
		}
		// PingPong runs between 0 and pulsateAmount; divided by 5, the default of 2.5 gives a
		// scale from 1 to 1.5.
		highlightTransform.localScale	= vector3One + vector3One * (Mathf.PingPong(Time.time * pulsateSpeed , pulsateAmount)/5);
		highlightTransform.Rotate(0,Time.deltaTime*angularSpeed,0);
		
		// Keeps the highlight at the power-up's current height.
		highlightPosition.y					= powerUpTransform.localPosition.y ;
		highlightTransform.localPosition	= highlightPosition;
	}
	
	protected override void AddActions (TubeSegment parent) {
		base.AddActions(parent);
		
		parent.AddAction(DoLateUpdate);
		parent.AddAction(TearDown);
	}

}
