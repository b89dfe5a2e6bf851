/*
 * Rotates the object about z from smoothed device y-acceleration each frame, and every half second
 * shows the averaged frame rate and raw tilt in a GUI text.
 */
using UnityEngine;

public class AccelerometerControl : MonoBehaviour {
	float lastAcceleration;
	float acceleration;
	public GUIText gui;

	float accum=0;
	float frames=0;
	float timeleft;

	Vector3 dir = Vector3.zero;
	float smooth = 5;
	float updateInterval = 0.5f;
	void Start()
	{ 
		timeleft = updateInterval;  
	}
	void Update() {
		SystemInfo();
		acceleration = Input.acceleration.y;
		
		float curTiltX = acceleration;
		// At 60 fps t is about 0.08, so each frame moves about 8% of the way toward the new
		// reading.
		acceleration = Mathf.Lerp(lastAcceleration, curTiltX, Time.deltaTime * smooth);
		
		transform.rotation = Quaternion.Euler(0, 0, 90 * acceleration);
		
		lastAcceleration = acceleration;
		
	}
	void SystemInfo()
	{
		timeleft -= Time.deltaTime;
		// Per-frame rate, summed so an average over the interval can be taken when timeleft runs
		// out.
		accum += (Time.timeScale/Time.deltaTime);
		
		++frames;
		
		if( timeleft <= 0.0 ) {
			var fps = accum / frames;
			gui.text =
				"fps: " + fps.ToString("f2") + 
					"\nDirVector: " + dir +
					"\naccelerationY: " + -Input.acceleration.y;
			
			timeleft = updateInterval; 
			accum = 0.0F; 
			frames = 0;
		}
	}
}
