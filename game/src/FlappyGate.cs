/*
 * Animates one or two gates that hop between vertical lanes, spinning as they move, together with
 * a counter-spinning drill, as the element approaches. Setup chooses whether the gate is locked,
 * how many gates are active and their starting lanes and facing, then calls ChangePosition to plan
 * the first move. DoUpdate splits the z range between animationStartDistance and
 * animationEndDistance into animationNumberOfSwitches segments. In each segment it eases the gates
 * from animateFromPosition to animateToPosition along changePositionCurve, and it calls
 * ChangePosition again on entering the next segment. PostSetup shows or hides the second gate, and
 * Clear hides all parts once they pass the clear distance.
 */
using UnityEngine;

public class FlappyGate : TunnelElement {
	/// <summary>
	/// Index of the segment being animated. -1 means that DoUpdate has not yet synced to the
	/// current distance.
	/// </summary>
	private int animationCurrentSwitch = -1;
	
	[SerializeField]
	private float animationStartDistance = 30.0f;
	[SerializeField]
	private float animationEndDistance = 10.0f;
	
	[Range(1, 5)]
	[SerializeField]
	private int animationNumberOfSwitches = 3;
	
	private Transform drill;
	
	public enum NumberOfGates : byte {
		OneGate = 0x01,
		TwoGates = 0x02,
		Both = 0x03,
	}
	
	[SerializeField]
	NumberOfGates initialActiveGates = NumberOfGates.TwoGates;
	
	/// <summary>
	/// Either 1 or 2; it bounds every loop over gates.
	/// </summary>
	private int activeGates = 1;
	
	bool isLocked = false;
	
	[SerializeField]
	private bool isInitialPositionAndRotationLocked = false;
	
	[SerializeField]
	private bool isDoubleSwitchAllowed = false;
	
	[SerializeField]
	private bool isSwitchSideAllowed = false;
	
	[SerializeField]
	[Range(0, 0.9f)]
	private float switchIdleTimeRatio = 0.2f;
	
	[SerializeField]
	private AnimationCurve changePositionCurve = new AnimationCurve();
	
	[SerializeField]
	[Range(1, 3)]
	private int numberOfRotations = 2;
	
	/// <summary>
	/// Total spin in degrees for the move currently planned. Its sign follows the direction of the
	/// move.
	/// </summary>
	float angleChange = 360 * 2;

	Transform[] gates = new Transform[2];
	/// <summary>
	/// Base rotations that the current spin is applied on top of. ChangePosition folds each
	/// completed spin into them.
	/// </summary>
	Quaternion[] initialGateRotations = new Quaternion[2];
	
	Quaternion initialDrillRotation = Quaternion.identity;
	
	Vector3[] animateFromPosition = new Vector3[2];
	Vector3[] animateToPosition = new Vector3[2];
	
	[Range(0, 1)]
	[SerializeField]
	private float singleGateProbability = 0.5f;

	[Range(0, 1)]
	[SerializeField]
	private float isLockedProbability = 0.5f;
	
	void Start() {
		
		// Both (3) clamps to 2 here, before Setup picks the real count.
		activeGates = Mathf.Clamp((int)initialActiveGates, 1, 2);
		
		for (int i = 0; i < 2; ++i) {
			Transform gate = transform.FindChild("FlappyGate" + i);
			gates[i] = gate;
			initialGateRotations[i] = gate.localRotation;
		}
		
		drill =  transform.FindChild("Drill");
		initialDrillRotation = drill.localRotation;
	}
	
	protected override void Setup() {
		base.Setup();
		isLocked = Random.value < isLockedProbability;
		
		if( initialActiveGates == NumberOfGates.Both) {
			
			activeGates = Random.value < singleGateProbability? 1 : 2;
			
		} else {
			
			activeGates = (byte)initialActiveGates;
			
		}
		
		if (!isInitialPositionAndRotationLocked) {
			if (activeGates == 1) {
				
				// A single gate starts in a random integer lane -1, 0 or 1 and faces 0 or 180
				// degrees.
				gates[0].localPosition = animateToPosition[0] = animateFromPosition[0] = new Vector3(0, Random.Range(-1, 2), 0);
				gates[0].localRotation = initialGateRotations[0] = Quaternion.AngleAxis(Random.value < 0.5f ? 0 : 180, Vector3.up);
				
			} else {
			
				// Two gates start with gate 0 in the middle lane and gate 1 directly above or
				// below it.
				gates[0].localPosition = animateToPosition[0] = animateFromPosition[0] = Vector3.zero;
				gates[0].localRotation = initialGateRotations[0] = Quaternion.AngleAxis(Random.value < 0.5f ? 0 : 180, Vector3.up);
				gates[1].localPosition = animateToPosition[1] = animateFromPosition[1] = new Vector3(0, Random.value < 0.5f ? -1 : 1, 0);
				gates[1].localRotation = initialGateRotations[1] = Quaternion.AngleAxis(Random.value < 0.5f ? 0 : 180, Vector3.up);
				
			}
		}
		
		// Zeroed so that the first ChangePosition folds no spin from a previous run into the base
		// rotations.
		angleChange = 0;
		
		animationCurrentSwitch = -1;
		if (!isLocked) {
			
			ChangePosition();
			
		}
	}
	
	void PostSetup() {
		EnableGate(1, activeGates == 2);
	}
	
	void DoUpdate() {
		
		// No animation while the world y scale is below 0.99.
		if (isLocked || transform.lossyScale.y < 0.99f) {
			return;
		}
		
		float zDistance = transform.position.z;
		
		// object to close or too far away?
		if (animationStartDistance < zDistance || zDistance < 0) {
			return;
		}
		
		// The distance travelled into the range. The segment length with the defaults is (30 - 10)
		// / 3, about 6.67.
		zDistance = animationStartDistance - zDistance;
		float animationDistance = (animationStartDistance - animationEndDistance) / animationNumberOfSwitches;
		
		float animationT = zDistance / animationDistance;
		int integerT = Mathf.FloorToInt(animationT);
		
		// Scales time so that each move finishes after (1 - ratio) of a segment and then idles.
		// With ratio 0.2 the factor is 1.25, so the move ends 80% of the way in.
		float switchIdleTime = 1.0f / (1.0f - switchIdleTimeRatio);
		
		// Resyncs when the distance jumped by more than one segment or on the first frame. If the
		// current segment is already over 90% done, it targets the next one instead, to avoid a
		// visible snap.
		if (Mathf.Abs(integerT - animationCurrentSwitch) > 1 || animationCurrentSwitch == -1) {
			animationCurrentSwitch = integerT;
			float fractionalT = Mathf.Clamp01((animationT - animationCurrentSwitch) * switchIdleTime);
		
			if (fractionalT > 0.9f) {
				animationCurrentSwitch++;
			}
		}
		
		// For example z = 25 gives travelled 5, animationT 0.75, segment 0 and t = 0.75 * 1.25 =
		// 0.9375.
		float t = Mathf.Clamp01((animationT - animationCurrentSwitch) * switchIdleTime);
		
		float positionT = Mathf.Clamp01(changePositionCurve.Evaluate(t));
	
		Quaternion rotationDelta = Quaternion.AngleAxis(angleChange * positionT, Vector3.up);
		
		for(int i = 0; i < activeGates; i++) {
			Transform gate = gates[i];

			gate.localPosition = Vector3.Lerp(animateFromPosition[i], animateToPosition[i], positionT);
			gate.localRotation = initialGateRotations[i] * rotationDelta;
		}
		
		drill.localRotation = initialDrillRotation * Quaternion.AngleAxis(-angleChange * positionT, Vector3.up);
		
		// When the distance passes into a later segment, the next move is planned. At most
		// animationNumberOfSwitches - 1 moves are planned here, in addition to the one from Setup.
		if (animationCurrentSwitch < animationNumberOfSwitches - 1 && animationCurrentSwitch < integerT) {
			animationCurrentSwitch++;
			ChangePosition();
		}
	}
	
	public virtual void Clear() {
			
		float min1 = transform.FindChild("DrillHolder").renderer.bounds.min.z;
		float min2 = drill.renderer.bounds.min.z;
		float min3 = gates[0].renderer.bounds.min.z;
		float min4 = gates[1].renderer.bounds.min.z;
		
		// The lowest front z of the holder, the drill and both gates decides whether the group is
		// past the clear line.
		float zmin = Mathf.Min(new float[] {min1, min2, min3, min4});
		
		if (zmin > GameManager.Instance.clearDistance) {
			return;
		}
		
		drill.GetComponent<InteractiveElement>().IsVisible = false;
		gates[0].GetComponent<InteractiveElement>().IsVisible = false;
		gates[1].GetComponent<InteractiveElement>().IsVisible = false;
		IsVisible = false;
	}
	
	void ChangePosition() {
		
		Vector3 positionChange = Vector3.zero;
		
		if (activeGates == 2) {
			// Two gates always sit on adjacent lanes, so they move up by one if either is on the
			// bottom lane, and down by one otherwise.
			positionChange.y = IsAt(-1) ? 1 : -1;
		} else {
			positionChange.y = GetSingleGateChange();
		}
		
		
		float previousAngleChange = angleChange;
		// With 2 rotations this is 720 degrees. A two-lane jump doubles it to 1440, a side switch
		// adds 180, and a downward move negates it.
		angleChange = numberOfRotations * 360;
		if (Mathf.Abs(positionChange.y) > 1.99f) {
			angleChange *= 2;
		}
		
		if (isSwitchSideAllowed) {
			angleChange += 180;
		}
		
		if (positionChange.y < 0) {
			angleChange *= -1;
		}
		
		// The spin of the move that just ended is baked into the base rotations. Each gate is
		// snapped to its previous target, so the new move begins exactly where the last one ended.
		Quaternion rotationDelta = Quaternion.AngleAxis(previousAngleChange, Vector3.up);
		
		for(int i = 0; i < activeGates; i++) {
			Transform gate = gates[i];
			
			gate.localPosition = animateToPosition[i];
			
			animateFromPosition[i] = gate.localPosition;
			animateToPosition[i] = animateFromPosition[i] + positionChange;
			
			initialGateRotations[i] = initialGateRotations[i] * rotationDelta;
		}
		
		// update drill rotation
		initialDrillRotation = initialDrillRotation * Quaternion.AngleAxis(-previousAngleChange, Vector3.up);
		
	}
	
	float GetSingleGateChange() {
		if (IsAt(-1)) {
			// Random.Range with ints excludes the maximum, so this yields a jump of 1 or 2 lanes
			// upward from the bottom, and -2 or -1 downward from the top.
			return isDoubleSwitchAllowed ? Random.Range(1, 3) : 1;
		}
		if (IsAt(1)) {
			return isDoubleSwitchAllowed ? Random.Range(-2, 0) : -1;
		}
		
		return Random.value < 0.5f ? -1 : 1;
	}
	
	bool IsAt(float y, float precision = 0.1f) {
		
		for(int i = 0; i < activeGates; i++) {
			Transform gate = gates[i];
			
			// True if any active gate is within precision of lane y.
			if (Mathf.Abs(y - gate.localPosition.y) < precision) {
				return true;
			}
		}
		
		return false;
	}
	
	void EnableGate(int index, bool enable) {
		InteractiveElement gate = gates[index].GetComponentInChildren<InteractiveElement>();
		gate.IsVisible = enable;
	}
	
	protected override void AddActions(TubeSegment parent) {
		base.AddActions(parent);
		parent.AddAction(DoUpdate);
		parent.AddAction(PostSetup);
		parent.AddAction(Clear);
	}
}
