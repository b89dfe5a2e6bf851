/*
 * Moves a beam through four positions and redraws its lightning mesh. Setup aligns the positions
 * with the beam's depth, picks a random starting position and sets the step rate from the game
 * speed. The DoUpdate action registered through AddActions advances the position and starts the
 * hum once. Every updateFrequency seconds it also calls UpdateLightning, which reshapes and
 * recolours the per-instance mesh made in Start.
 */
using UnityEngine;

/// <summary>
/// This script handles electric beams that cycle between lanes and animate their lightning
/// </summary>
public class ElectricBeam : InteractiveElement
{
	//object placement
	private const float lightningHeight = 0.15f;
	private float eTime;
	private int currentLane;
	private int nextLane;
	private float laneChangeSpeedModifier;
	private bool playingSound = false;
	/// <summary>
	/// Entries 1 and 3 are both the centre, so the cycle runs through y = -1, 0, 1, 0.
	/// </summary>
	private Vector3[] lane = new Vector3[]{ new Vector3(0f,-1f,0f), new Vector3(0f,0f,0f), new Vector3(0f,1f,0f), new Vector3(0f,0f,0f) };
	public float laneChangeSpeed = 10f;
	
	public AudioClip electricHummingSound;
	
	//lightening
	private float[] lightningVertsXPos = new float[] { -1.45f, -1.125f, -0.75f, -0.375f, 0f, 0.375f, 0.75f, 1.125f, 1.45f };
	public Mesh lightningMesh;
	public Vector3[] lightningVerts;
	public Color[] lightningColors;
	
	//particle of lightning
	public float updateFrequency = 0.06f;
	private float updateCounter;
	public float lRange = 0.5f;
	private Color lightningColor = new Color(1f,1f,1f,1f);
	private float colorLerp = 1f;
	private float prevLRange;
	
	protected override void Setup ()
	{
		base.Setup ();
		
		//Set the active area for current modifications
		
		for (int i = 0; i < 4; ++i)
		{
			lane[i].z = transform.localPosition.z;
		}
		
		playingSound = false;
		
		
		currentLane = UnityEngine.Random.Range (0, 4);
		nextLane = (currentLane + 1) % 4;
		
		transform.localPosition = lane [currentLane];
		
		// A game speed 10 above startSpeed gives 0.5 + 0.5 = 1, which is one lane step per second.
		// At startSpeed the value is 0.5, which is two seconds per step.
		laneChangeSpeedModifier = Mathf.Clamp01 (0.5f + ((GameManager.Instance.Speed - GameManager.Instance.startSpeed) / 20f)); 
	}
	
	private void DoUpdate ()
	{
		eTime += Time.deltaTime * laneChangeSpeedModifier;
	
		if (eTime > 1) {
			eTime = eTime % 1;
			currentLane = (currentLane + 1) % 4;
			nextLane = (currentLane + 1) % 4;
		}
		
		if (transform.position.z < 30f && !playingSound)
		{
			SoundManager.Instance.PlaySound(electricHummingSound, false, 1f, (int)SoundManager.Channel.TubeEffect);
			playingSound = true;
		}	
		// Lerp clamps its factor. With laneChangeSpeed at 10, the move finishes once eTime reaches
		// 0.1, and the beam then rests on the next lane for the rest of the step.
		transform.localPosition = Vector3.Lerp (lane [currentLane], lane [nextLane], eTime * laneChangeSpeed);
		
		
		// Non-cyclic lightning update
		updateCounter += Time.deltaTime;
		
		if(updateCounter > updateFrequency)
		{
			updateCounter = 0f;
			UpdateLightning();	
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		// Copying the mesh lets each beam edit its own vertices and colours without changing the
		// shared asset.
		lightningMesh = (Mesh)Instantiate(lightningMesh); 
		GetComponent<MeshFilter>().mesh = lightningMesh;
		
		lightningVerts = lightningMesh.vertices;	
		lightningColors = lightningMesh.colors;
		
		lightningVerts[0] = new Vector3(-1.5f,lightningHeight + (lightningHeight * 0.5f),0f);	
		lightningVerts[1] = new Vector3(-1.5f,-lightningHeight - (lightningHeight * 0.5f),0f);
		
		//Use same Z value for positioning where to put stuff..
		lightningVerts[lightningVerts.Length-2] = new Vector3(1.5f,lightningHeight + (lightningHeight * 0.5f),0f);
		lightningVerts[lightningVerts.Length-1] = new Vector3(1.5f,-lightningHeight - (lightningHeight * 0.5f),0f);
	}
	
	public void UpdateLightning()
	{	
		if (!renderers[0].isVisible)
			return;
		
		// Each interior pair i writes vertices 2i and 2i+1. For a 20-vertex mesh, i runs from 1 to
		// 8 and leaves the end pairs set in Start. Because i also indexes the nine x positions,
		// the mesh can have at most 20 vertices.
		for(int i = 1; i < lightningVerts.Length/2f - 1; i++)
		{
			float lRandom = UnityEngine.Random.Range(-lRange, lRange);
			float lHeight = UnityEngine.Random.Range(lightningHeight, 0.2f);
			
			int curIndex = i * 2;
						
			// Averaging with the previous pair's random offset keeps neighbouring points close,
			// which gives a jagged but connected bolt.
			lightningVerts[curIndex] = new Vector3(lightningVertsXPos[i]- lHeight , lRandom / 2f + prevLRange / 2f, 0f);
			lightningVerts[curIndex + 1] = new Vector3(lightningVertsXPos[i] - lHeight, lRandom / 2f + prevLRange / 2f - lHeight, 0f);
			
			//update prev value for next match
			prevLRange = lRandom;
		}
		
		//perform fade
		colorLerp -= Time.deltaTime * (updateFrequency*4);
		if(colorLerp < 0f) colorLerp = 1.5f;		
		// Mathf.Repeat maps the negative time into [0, 2). Brightness therefore falls from near 2
		// to 0 and wraps every 2 / updateFrequency seconds, which is about 33 s at 0.06.
		lightningColor = Color.white * ( Mathf.Repeat(-Time.time * updateFrequency, 2) );
		
		
		//apply color gradient
		Color[] colors = new Color[lightningColors.Length];
		for(int i = 0; i < lightningColors.Length; i++)
		{
			// Each update starts from the mesh's own colours, so nothing builds up between updates.
			colors[i] = lightningColors[i];
			colors[i].b += lightningVerts[i].y/3f;
			colors[i] = lightningColor + colors[i];
			
		}
		
		//Apply lightning colors
		lightningMesh.colors = colors;
		
		//Apply lightning vert locations
		lightningMesh.vertices = lightningVerts;
	}
	
	protected override void AddActions(TubeSegment parent)
	{
		base.AddActions(parent);
		parent.AddAction(DoUpdate);
	}
}
