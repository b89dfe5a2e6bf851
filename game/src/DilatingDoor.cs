/*
 * Opens a door of rotating segments as the tube carries it toward the camera. Start spaces the
 * segments evenly around z and records each one's open offset, and Setup closes them. The DoUpdate
 * action that AddActions registers on the parent segment turns the door's z position into an
 * opening fraction, plays the sound once and spins the revolving part.
 */
using UnityEngine;

public class DilatingDoor : TunnelElement
{	
	public float animationStartDistance = 30f;
	public float animationEndDistance = 10f;
	public Transform revolvingTransform;
	public Transform[] doorSegment;
	public AudioClip dilatingDoorSound;
	
	private float animationDistanceDelta;
		
	/// <summary>
	/// Holds one offset per segment, so doorSegment can have at most 12 entries.
	/// </summary>
	private Vector3[] endPosition = new Vector3[12];
	private bool isPlayingSound = false;
	
	// Use this for initialization
	void Start () 
	{
		animationDistanceDelta = animationStartDistance - animationEndDistance;
		
		float rotAngle = 360f / (float)doorSegment.Length;
		for (int i = 0; i < doorSegment.Length; ++i)
		{
			doorSegment[i].eulerAngles = new Vector3(0f, 0f, i * rotAngle);
			endPosition[i] = doorSegment[i].TransformDirection(1.5f,1.5f,0f);
		}
	}
	
	protected override void Setup ()
	{
		for (int i = 0; i < doorSegment.Length; ++i)
		{
			doorSegment[i].localPosition = Vector3.zero;
		}
		
		isPlayingSound = false;
		
		IsVisible = true;
	}
	
	private void DoUpdate ()
	{
		if (!renderers[0].isVisible)
			return;
		
		// With the defaults of 30 and 10, a z of 20 gives t = 0.5. A z at or beyond 30 gives 0
		// (closed), and a z of 10 or less gives 1 (fully open).
		float t = Mathf.Clamp01((animationStartDistance - transform.position.z) / (animationDistanceDelta));
        DilateDoor(t);      
	}
	
	private void DilateDoor( float t )
	{
		if (transform.position.z < animationStartDistance && !isPlayingSound)
		{
		        SoundManager.Instance.PlaySound (dilatingDoorSound, false, 1f, (int)SoundManager.Channel.TubeEffect);
			isPlayingSound = true;
		}
		
		float angle = t * Time.deltaTime;
		
		revolvingTransform.localRotation *= Quaternion.AngleAxis(angle,Vector3.forward);
		
		for (int i = 0; i < doorSegment.Length; ++i)
		{
			doorSegment[i].localPosition = Vector3.Lerp(Vector3.zero, endPosition[i], t);
		}
	}
	
	protected override void AddActions(TubeSegment parent)
	{
		base.AddActions(parent);
		parent.AddAction(DoUpdate);
	}
}
