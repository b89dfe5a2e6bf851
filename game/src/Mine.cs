/*
 * A mine that pulses in size, spins and flickers a lightning effect, and explodes when hit. Its
 * visibility is gated by the global ShowMines setting, and it spreads to its renderers and child
 * tunnel elements. While it is visible and the EMP condition holds, it fires the EMP once it comes
 * within the trigger distance. ClearMine hits it when it lies inside the EMP range. AddActions
 * registers Clear, Setup and DoUpdate on the parent segment directly.
 */
using UnityEngine;

public class Mine : InteractiveElement {
	private Vector3 baseSize;
	private static Vector3 vector3One = Vector3.one;
	private static Vector3 vector3Zero = Vector3.zero;
	private static Vector3 vector3Forward = Vector3.forward;
	private static Vector3 vector3Up = Vector3.up;
	
	public ExplosionEffect explosionEffect;
	Renderer[] explosionRenderers;
	
	public Transform lightningTransform;
	public float angularSpeed = 120;
	private float lightningUpdateFrequency = 0.06f;
	private float lightningUpdateCounter;
	private float[] scaleValue = new float[] {-1.0f, -0.8f, -0.6f, 1.00f, 0.8f, 0.6f, 0.8f, -0.6f};
	private Vector3 lightningScale;
	private float scaleSize;
	private int scaleIndex;
	
	public override bool IsVisible {
		get {
			return isVisible;
		}
		set {
			// The requested value is ANDed with ShowMines, so while mines are disabled, setting
			// true still hides everything.
			value &= GameManager.Instance.ShowMines;
			foreach (Renderer renderer in renderers) {
				renderer.enabled = value;
			}
			
			foreach (TunnelElement element in tunnelElements) {
				element.IsVisible = value;
			}
			
			isVisible = value;
		}
	}
	
	public override void Hit() {
		base.Hit();
		// The mine is hidden first, and then the explosion renderers are enabled and the effect
		// triggered in its place.
		IsVisible = false;
		
		foreach (Renderer render in explosionRenderers) {
			render.enabled = true;
		}
		explosionEffect.TriggerExplosion();
		
		MissionsManager.Instance.HandleEvent(MissionEventType.MineCollision, 1);
		AchievementManager.Instance.HandleEvent(AchievementEventType.MineCollision, 1);
	}
	
	void Start() {
		explosionRenderers = explosionEffect.GetComponentsInChildren<Renderer>();
		baseSize = vector3One * 0.8f;
		
	}
	
	protected override void Setup() {
		IsVisible = GameManager.Instance.ShowMines;
		// The starting index is 0 to 6, so mines flicker out of step with one another.
		scaleIndex = Random.Range(0,7);
		transform.rotation = Random.rotation;
	}
	
	void DoUpdate() {
		if(!renderers[0].isVisible) {
			return;
		}
		
		// Scale pulses between 0.8 and 0.8 + 20/60 (about 1.13) on every axis, at 80/60 units per
		// second.
		transform.localScale = baseSize + vector3One * Mathf.PingPong(Time.time * 80 / 60, 20f / 60);
		transform.localRotation = transform.localRotation * Quaternion.AngleAxis(Time.deltaTime * angularSpeed, vector3Up);
		
		if(IsVisible && GameDatabase.Instance.GetCondition(ConditionType.EMP)) {
			if(transform.position.z < GameManager.Instance.EMPTriggerDistance) {
				GameManager.Instance.FireEMP();
			}
		}
		
		
		lightningUpdateCounter += Time.deltaTime;
		// Within 50 units of z, the lightning is turned to face the world origin.
		if(transform.position.z < 50.0f) {
			lightningTransform.LookAt(vector3Zero);
		}
		// Lightning steps only every 0.06 s rather than every frame.
		if(lightningUpdateCounter > lightningUpdateFrequency) {
			lightningUpdateCounter = 0.0f;
			UpdateLightning();
		}
	}
	
	public void ClearMine() {
		if(IsVisible) {
			if(transform.position.z < GameManager.Instance.EMPRange) {
				Hit();
			}
		}
	}
	
	void UpdateLightning() {
		// Cycles scaleIndex through 0 to 7, which covers all eight scaleValue entries. Negative
		// entries flip the lightning through its centre.
		if (scaleIndex <= 6) {
			scaleIndex = scaleIndex + 1;
		} else {
			scaleIndex = 0;
		}
		
		scaleSize = scaleValue[scaleIndex];
		lightningTransform.Rotate(vector3Forward,Random.Range(-5.0f,5.0f), Space.Self);
		lightningScale.x = scaleSize;
		lightningScale.y = scaleSize;
		lightningScale.z = scaleSize;
		lightningTransform.localScale = lightningScale;
	}
	
	protected override void AddActions(TubeSegment parent) {
		parent.AddAction(Clear);
		parent.AddAction(Setup);
		parent.AddAction(DoUpdate);
	}
}
