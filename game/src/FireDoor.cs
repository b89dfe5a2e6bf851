/*
 * Places two sliding door halves across the tunnel and can animate them as the element approaches.
 * Setup picks at random whether the frame is turned 90 degrees, whether the doors animate, and one
 * door layout; the layout is a pair of indices into doorPositions for each door's start and end.
 * SetStartAndEnd places the doors at once. DoUpdate, which AddActions registers on the parent
 * segment, then interpolates them from start to end as the element's z shrinks from
 * animationStartDistance to animationEndDistance, and plays a stop sound when they arrive.
 */
using UnityEngine;

public class FireDoor: TunnelElement {
	
	public Transform leftDoor;
	public Transform rightDoor;
	
	public float animationStartDistance = 30.0f;
	public float animationEndDistance = 10.0f;
	
	private Vector3 leftDoorStartPosition= Vector3.zero;
	private Vector3 leftDoorEndPosition = Vector3.zero;
	
	private Vector3 rightDoorStartPosition = Vector3.zero;
	private Vector3 rightDoorEndPosition = Vector3.zero;
	
	/// <summary>
	/// Length of the z range the animation spans; with the defaults 30 - 10 = 20.
	/// </summary>
	private float animationDistanceDelta;
	/// <summary>
	/// Chosen in Setup before the layout, because SetStartAndEnd reads it to decide whether the
	/// doors begin at the start or at the end positions.
	/// </summary>
	private bool animate = false;
	
	private Quaternion rotated90Degree = Quaternion.Euler(0, 0, -90);
	// -1.5f = left
	// -0.5f = inner left
	// 0.5f = inner right
	// 1.5f = right
	private float[] doorPositions = new float[4] { -1.5f, -0.5f, 0.5f, 1.5f};
	
	public AudioClip doorStopSound;
	
	void Start() {
		animationDistanceDelta = animationStartDistance - animationEndDistance;
	}
	
	void DoUpdate() {
		// Only the first renderer's camera visibility is checked, so doors of an element that no
		// camera sees do not move.
		if(animate && renderers[0].isVisible) {
			// Fraction of the way from start distance to end distance. For example z = 20 gives
			// (30 - 20) / 20 = 0.5, and any z of 10 or less clamps to 1.
			float animationT = Mathf.Clamp01((animationStartDistance - transform.position.z) / animationDistanceDelta);
			UpdateDoorPositions(animationT);
			// Once the doors reach their end, animation is switched off, so the sound plays only
			// once per Setup.
			if(animationT == 1) {
				animate = false;
				SoundManager.Instance.PlaySound(doorStopSound, false, 1, 128);
			}
		}
	}
	
	protected override void Setup() {
		bool inMiddle = Random.value > 0.5f;
		// This has to be set before the switch below, since every SetStartAndEnd call uses it.
		animate = Random.value > 0.5f;
		// When turned, the range stops at 4, so the "one wall, one big hole" layout (case 4) only
		// occurs in the unrotated frame.
		int type = Random.Range(0, inMiddle ? 4 : 5);
		switch(type) {
			// wall
			case 0:
				SetStartAndEnd(1, 1, 0, 2);
				break;
				
			// one door
			case 1:
				if (Random.value > 0.5f) {
					SetStartAndEnd(0, 2, 0, 1);
				} else {
					SetStartAndEnd(1, 1, 0, 1);
				}
				break;
				
			// two doors
			case 2:
				SetStartAndEnd(2, 2, 1, 3);
				break;
				
			// in middle
			case 3:
				switch(Random.Range(0, 5)) {
						// wing is open, wall in the middle
					case 0:
						SetStartAndEnd(0, 3, 1, 2);
						break;
					case 1:	
						SetStartAndEnd(0, 2, 1, 2);
						break;
					case 2:	
						SetStartAndEnd(1, 3, 1, 2);
						break;
					case 3:	
						SetStartAndEnd(2, 2, 1, 2);
						break;
					case 4:	
						SetStartAndEnd(1, 1, 1, 2);
						break;
				}
				break;
				
			// one wall, one big hole
			case 4:
				if (Random.value > 0.5f) {
					SetStartAndEnd(1, 3, 2, 3);
				} else {
					SetStartAndEnd(2, 2, 2, 3);
				}
				break;
		}
		
		if (inMiddle) {
			// This sets the world rotation: -90 degrees about z, or none.
			transform.rotation = rotated90Degree;
		} else {
			transform.rotation = Quaternion.identity;
		}
		
		IsVisible = true;
	}
	
	void SetStartAndEnd(int leftDoorStart, int rightDoorStart, int leftDoorEnd, int rightDoorEnd) {
		leftDoorStartPosition.x = doorPositions[leftDoorStart];
		rightDoorStartPosition.x = doorPositions[rightDoorStart];
		
		leftDoorEndPosition.x = doorPositions[leftDoorEnd];
		rightDoorEndPosition.x = doorPositions[rightDoorEnd];
		
		// A non-animated door goes straight to its end layout (t = 1). An animated one starts at t
		// = 0 and waits for DoUpdate to move it.
		UpdateDoorPositions(animate ? 0.0f : 1.0f);
	}
	
	void UpdateDoorPositions(float t) {
		leftDoor.localPosition = Vector3.Lerp(leftDoorStartPosition, leftDoorEndPosition, t);
		rightDoor.localPosition = Vector3.Lerp(rightDoorStartPosition, rightDoorEndPosition, t);
	}
	
	protected override void AddActions(TubeSegment parent) {
		base.AddActions(parent);
		parent.AddAction(DoUpdate);
	}
}
