using UnityEngine;

/// <summary>
/// This Class manages Joyride behaviour and fake trail amimations
/// </summary>
public class JoyRideManager : MonoBehaviour
{
	/// <summary>
	/// Singleton set in Awake; the last instance to wake wins.
	/// </summary>
	private static JoyRideManager instance;
	public static JoyRideManager Instance { get { return instance; } }
	
	public Material[] Mats;
	public Vector4 initialBend;
	public Vector2 bendLimit;
	public float bendChangeSpeed;
	
	Vector2 bend = Vector2.zero;
	
	//The joy ride fast travel effect is done using 30 'space gems' that look like rings and
	//animating its movement so that they get closer and then go through the camera
	//and then offscreen.
	public GameObject spaceGemPrefab;
	
	//This is where space gems are timed off-screen so that they act as a pool of 30 objects 
	//where we get them and move them each frame.
	private Vector3 offScreenPosition = new Vector3(0,0,-1000);
	
	//These 2 variables define the placement of a horizontal and a vertical changing lane across time.
	//This means, only manages movement in one lane at the time, but since it calls the joyride Update
	//function all the frames, it looks like at a given time there can be 2 or all 3 changing axis.
	private int horizontalLane; 
	private int verticalLane;
	
	//The gem count, allows us to render gems in the special patters in which there is a chance 
	//for this gems to turn to red gems.
	private int gemCount;
	
	//This ring spawn curfew allows us to delete some rings and just spawn some other rings after them.
	//When joyride ends, we dont want all the ring space just remains empty in the air, this allows us
	//to show a few rings when the transition desvanishes.
	public float redGemChance; 
	private bool renewTrail;
	
	
	//   ROTATION ON TRAIL    //
	//To randomly rotate trail elements, we need to keep track of the accumulated angle in each frame (for new elements)
	private float gemRotation;
	
	//This travelled dist variable keeps track of travel distance to know when we have to create a new ring
	//on the first spot( and the last at the same time we delete the old )
	private float joyRideTravledDist;
	private float gemDistTracker;
	
	//It keeps track of the position inside the pool which we are going to re-use and animate.
	private int nextGemIndex;
	
	private float pitch;
	
	//Reference to TunnelElementColliders, which are the colliders of the gems of the joyride trail. TunnelShieldEffect
	//Needs this references to change their colors or re-enable their renderers.
	//There is a mirroring array for both components because TunnelElementColliders need to be enabled and disabled to allow
	//space gems to 
	private SpaceGem[] spaceGemPool;
	private TunnelElementCollider[] tunnelElementColliders;
	
	private bool transitioning;

	// Use this for initialization
	void Awake()
	{
		instance = this;
	}
	
	void Start () 
	{
		// The pool has 35 slots. Slot i of both arrays belongs to the same instantiated gem.
		spaceGemPool = new SpaceGem[35];
		tunnelElementColliders = new TunnelElementCollider[35];
		for (int i=0; i< spaceGemPool.Length; i++){
			// Pooled gems start parked at z = -1000, out of view.
			GameObject tmpGem =(GameObject) Instantiate(spaceGemPrefab, offScreenPosition, Quaternion.identity);
			spaceGemPool[i] = tmpGem.GetComponent<SpaceGem>();
			tunnelElementColliders[i] = tmpGem.GetComponent<TunnelElementCollider>();
		}
		ResetBend();
	}
	
	public void ToggleJoyRide()
	{
		// Stays true until TransitionOver is called.
		transitioning = true;
		
		GameCamera.Instance.JoyRideEffect();//<< This triggers the camera effect for speed boost and joyride transition
	}
	
	public void TransitionOver()
	{
		transitioning = false;
	}
	
	//Called to make larger gem trails when a powerup is collected
	public void EndTrail(float powerUpTime){
		// Trail renewal stops 100/Speed before the powerup time ends, 100 being the depth new gems
		// spawn at. Example: duration 10, Upgrades[3] 2, steps 1 gives 12, doubled to 24 with the
		// condition; at Speed 50 renewal stops after 22.
		if(renewTrail) {
			// Allow gem trail to display for entire powerup plus buffer based on speed.
			if(powerUpTime > (GameManager.Instance.PowerUpDuration +
				(GameDatabase.Instance.Upgrades[3] * GameManager.Instance.UpgradeSteps)) * 
				(GameDatabase.Instance.GetCondition(ConditionType.PowerupDuration) ? 2 : 1) - 100f/GameManager.Instance.Speed) {
				renewTrail = false;
			}
		}
	}
	
	//It sets the trail with the first gems.
	public void SetupGemTrail()
	{
		//These two values hold the offsets that guarantee that
		//gems alternate their position horizontally or vertically, not both at a time
		//0 means, position 0 in the horizontal axis, -1 is left lane and 1 is right lane
		horizontalLane =0;
		//same for the vertical
		verticalLane =0;
		
		//The first pitch is always 1, pitch helps us create the sound effect were collected items get 
		//higher pitch as the round goes.
		pitch=1;
		gemCount =0;
		gemDistTracker =0;
		joyRideTravledDist=0;
		// Setup fills slots 0 to 10, so renewal continues from slot 11.
		nextGemIndex =11;
		renewTrail =true;
		
		//This vector2 holds the new position we are going to render gems
		Vector3 tmpNewpos = Vector2.zero;
		for(int i =0; i<11;i++){

			//We keep track of 'gem' count in order to apply to the correct steps to manage the random generation of the trail
			gemCount++;
			
			//We specify first the depth of the ring by setting
			tmpNewpos.x = horizontalLane;
			tmpNewpos.y = verticalLane;
			// Depths run 60, 64 ... 100, the same 4-unit spacing DoUpdate keeps.
			tmpNewpos.z=4*i+60;
			
			int index =0;//By defoult, the first gem in the gem pool is the normal gem.
			//We alternate chances the position axis will change and have lanes.
			if(gemCount%4 == 0)
			{
				bool lanechanged=true;
				
				switch(UnityEngine.Random.Range(0, 3))
				{
				case 1:
					// A lane change puts one gem halfway (0.5) toward the new lane. Leaving a side
					// lane puts one gem halfway back before the trail returns to 0.
					if(horizontalLane == 0){
						horizontalLane = (UnityEngine.Random.value < .5f)?1:-1;
						tmpNewpos.x = .5f*horizontalLane;
					}
					else{
						tmpNewpos.x = .5f*horizontalLane;
						horizontalLane = 0;
					}
					break;
				case 2:
					if(verticalLane == 0){
						verticalLane = (UnityEngine.Random.value < .5f)?1:-1;
						tmpNewpos.y = .5f*verticalLane;
					}
					else{
						tmpNewpos.y = .5f*verticalLane;
						verticalLane = 0;
					}
					break;
					
				default:
					lanechanged = false;
					break;
				}
				
				if (lanechanged) {
					//New gem rendered in a new lane can be red
					index =(UnityEngine.Random.value < redGemChance)?2:1;
				}
			}
			
			spaceGemPool[i].SetType(index);//gem is set to normal or red based in previous line.
			//We move the actual components rendered
			spaceGemPool[i].transform.position = tmpNewpos;//this allows us to re-use elements.
			                                                                    
			spaceGemPool[i].transform.rotation = Quaternion.AngleAxis(gemRotation, Vector3.up);
			spaceGemPool[i].IsVisible =true;
			
			// Updates gem rotation for next ring
			this.gemRotation = Mathf.Repeat(this.gemRotation + 40, 360);
		}
	}
	
	//Time varying pitch, every time picks a gem, pitch goes up a bit.
	public float Pitch()
	{
		// Pitch grows 0.01 per pickup and stops once above 3, at most one step past it.
		if(pitch <=3) {
			pitch += 0.01f;
		}
		return pitch;
	}
	
	/// <summary>
	/// Only moves gems away; IsVisible and renewTrail are left unchanged.
	/// </summary>
	public void HideGemTrail()
	{
		//Move all elements off-screen.
		for(int i = 0 ; i<spaceGemPool.Length; i++){
			spaceGemPool[i].transform.position = offScreenPosition;
		}
	}
	
	public void DoUpdate(float moveDelta)
	{
		//Every frame, functions pause, speedboost, magnetize, affect gems in different ways.
		//We need to know the distance the fighter travelled on in each frame
		joyRideTravledDist +=moveDelta;
		gemDistTracker +=moveDelta;
		
		//changed vector bending
		bend.x = Mathf.Cos(Time.time*bendChangeSpeed)*bendLimit.x;
		// The bend traces an ellipse with radii bendLimit, one loop every 2π/bendChangeSpeed
		// seconds.
		bend.y = Mathf.Sin(Time.time*bendChangeSpeed)*bendLimit.y;
		
		foreach(Material fvMat in Mats) {
			fvMat.SetVector("_QOffset", bend);
		}
		
		
		//Before any movement, if we need to renew the trail, we will need to call update once again,
		//this time when space gems have moved a few,
		// This is the animation inwards
		foreach(SpaceGem gem in spaceGemPool) {
			// Gems being pulled by the magnet follow the fighter instead of scrolling.
			if (gem.BeeingCollectedWithMagnet == false) {
				gem.transform.position+= Vector3.back*moveDelta;
			}
			gem.DoUpdate();
		}
		
		if(renewTrail){
			// At most one gem spawns per frame. The remainder after % 4 is taken off the spawn
			// depth so the spacing stays 4.
			if(gemDistTracker>=4){
				
				gemDistTracker = gemDistTracker%4;
				
				gemCount++;
				
				Vector3 tmpNewpos = new Vector3(horizontalLane, verticalLane, 100-gemDistTracker);
				
				//This function is the same as above, but in a lower number (5 gems) and the shape is at the end,
				//also there is a variation that allows the start of the gem trail to be differnt from the end( shorter, always tight )
				//We need the shape at the end to be more loose so it gives more sensation of speed
				
				int index =0;//By defoult, the first gem in the gem pool is the normal gem.
				if(gemCount%4 == 0) {
					bool lanechanged=true;
					switch(UnityEngine.Random.Range(0, 3)) {
					case 1:
						if(horizontalLane == 0){
							horizontalLane = (UnityEngine.Random.value < .5f)?1:-1;
							tmpNewpos.x = .5f*horizontalLane;
						}
						else{
							tmpNewpos.x = .5f*horizontalLane;
							horizontalLane = 0;
						}
						break;
					case 2:
						if(verticalLane == 0){
							verticalLane = (UnityEngine.Random.value < .5f)?1:-1;
							tmpNewpos.y = .5f*verticalLane;
						}
						else{
							tmpNewpos.y = .5f*verticalLane;
							verticalLane = 0;
						}
						break;
					default:
						lanechanged = false;
						break;
					}
					
					if (lanechanged) {
						//New gem rendered in a new lane can be red
						index =(UnityEngine.Random.value < redGemChance)?2:1;
					}
				}
				
				spaceGemPool[nextGemIndex].SetType(index);//gem is set to normal or red based in previous line.
				//We move the actual components rendered
				spaceGemPool[nextGemIndex].transform.position = tmpNewpos;
				
				spaceGemPool[nextGemIndex].transform.rotation = Quaternion.AngleAxis(gemRotation, Vector3.up);
				// Updates gem rotation for next ring
				this.gemRotation = Mathf.Repeat(this.gemRotation + 40, 360);
				
				spaceGemPool[nextGemIndex].IsVisible = true;
				// Slots are reused in a circle. A reused gem was spawned 35 gems (140 units)
				// earlier, so from depth 100 it has scrolled to about -40.
				nextGemIndex = (nextGemIndex+1)%spaceGemPool.Length;
			}
		}
	}
	
	public bool RenewTrail{
		get { return renewTrail; }
	}
	
	public bool Transitioning{
		get { return transitioning; }
	}
	
	public TunnelElementCollider[] TunnelElementColliders {
		get { return tunnelElementColliders; }
	}

	/// <summary>
	/// Puts every material back to initialBend, undoing the sway from DoUpdate.
	/// </summary>
	public void ResetBend () {
		foreach(Material fvMat in Mats) {
			fvMat.SetVector("_QOffset", initialBend);
		}
	}
}
