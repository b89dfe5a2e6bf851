/*
 * Tracks frame time from Time.realtimeSinceStartup, which is not scaled by Time.timeScale. Update
 * records each frame's time and the gap since the previous frame.
 */
using UnityEngine;

public class RealTime : MonoBehaviour {
	
	private static RealTime instance;
	public static RealTime Instance { 
		get { return instance; }
	}
	
	private float lastFrameTime;
	private float frameRealTime;
	private float deltaRealTime;
	
	public float time { 
		get { return frameRealTime; }
	}
	
	public float deltaTime {
		get { return deltaRealTime; }
	}
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		lastFrameTime = Time.realtimeSinceStartup;
	}
	
	void Update()
	{
		//estimating delta time
		frameRealTime = Time.realtimeSinceStartup;
		// On the first frame, the delta is measured from the time of Start.
		deltaRealTime = frameRealTime - lastFrameTime;
		lastFrameTime = frameRealTime;
	}
}
