using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the swipe-arrow hint. The value curveTime moves along the swipe and alpha curves, and
/// curveTime = 2 means idle.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	/// <summary>
	/// The curves advance 1.6 units per real second, so one 0 to 1.4 loop lasts 1.4 / 1.6 = 0.875
	/// s.
	/// </summary>
	private const float arrowAnimSpeed = 1.6f; // 1f / 1.6f = 0.625f

	// the transform holding the arrow object
	public Transform arrowRoot;

	// the transform of the arrow object, allows arrow object to be offset from arrowroot
	public Transform arrowGeometry;

	// The renderer of the transform
	public Renderer arrowRenderer;

	private Material arrowMaterial;

	// the swipe curve which describes the motion of the arrow
	public AnimationCurve swipe;

	// the alpha curve which describes the alpha values over time of the swipe motion
	public AnimationCurve alpha;

	// the position of the arrow, which is animated per update
	private Vector3 arrowPosition = Vector3.zero;
	
	[HideInInspector]
	public Orientation ignoretTapOrientation;
	
	public GUIManager guiManager;

	private bool inTrigger = false;
	private bool inTapTrigger = false;
	private bool tutorialUpdateRunning = false;

	// the scale of the motion (e.g if you want to show an arrow swiping over a smaller distance)
	private float animationScale = 1f;

	// the current position on the time axis of the animation curves
	private float curveTime = 2f;

	// outside of viewable camera view (useful if we want to have the arrows off-screen until they are enabling in the tutorial)
	Vector3 offscreenPos = new Vector3(0, 0, -100f);

	private void Start()
	{
		// renderer.material returns a per-renderer instance, so alpha changes leave the shared
		// material untouched.
		arrowMaterial = arrowRenderer.material;
	}

	public void Init()
	{
		// Prevents a second coroutine. The flag is set on the coroutine's first step, before
		// StartCoroutine returns.
		if(!tutorialUpdateRunning)
			StartCoroutine(TutorialUpdate());
	}

	public void Reset()
	{
		inTrigger = false;
		inTapTrigger = false;
		
		arrowMaterial.SetFloat("_Alpha", 0f);
		
		// Setting curveTime = 2 stops the animation but does not move the arrow offscreen.
		curveTime = 2;
	}
	
	public void ShowTutorialMSG(TutorialTrigger tutorialTrigger)
	{
		switch (tutorialTrigger.tutorialMessage)
		{
			case TutorialMessage.Tap:
		    	// Special case - No arrows will be visible
				inTrigger = true;		// an action will take place when inTrigger is true
			    inTapTrigger = true;	// and it is a tap roll trigger
				ignoretTapOrientation = tutorialTrigger.ignoreOrientation;
			
			break;
			
			case TutorialMessage.Done:
				// Clearing the flag and setting curveTime = 2 lets the coroutine exit after its current
				// frame.
				tutorialUpdateRunning = false;

				GameDatabase.Instance.Tutorial = false;

				MissionsManager.Instance.HandleEvent(MissionEventType.TutorialCompleted, 1);
				GameDatabase.Instance.TutorialCompleted = true;
				
				// hide object
				arrowRoot.localPosition = offscreenPos;
				arrowMaterial.SetFloat("_Alpha", 0f);
				curveTime = 2f;
				
			break;

			default:
				inTrigger = true;
				
				// the swipemotion is the exact same for two different situations - swipe left or swipe up.
				// The rotation of the arrow object accounts for either one of them, so an animation scale
				// is the only necessary difference between these two situations
				animationScale = (tutorialTrigger.tutorialMessage == TutorialMessage.SwipeLeft ||
				                  tutorialTrigger.tutorialMessage == TutorialMessage.SwipeRight) ? 0.8f : 1f;
				
				arrowRoot.localPosition = Vector3.zero;
				arrowRoot.eulerAngles = new Vector3(0, 0, 90 * (int)tutorialTrigger.tutorialMessage);
				
				// Enable the arrowRenderer
				arrowRenderer.enabled = true;
				
				// start playing at curveTime = 0 in the curve
				curveTime = 0f;

			break;
		}
	}

	// Will be called when TutorialEvent gameObject leaves OnTriggerExit
	public void LeavingTrigger(TutorialMessage message)
	{
		// Leaving a swipe trigger lets the current loop finish, after which the arrow hides.
		inTrigger = false;
		if(message == TutorialMessage.Tap)
		{
			guiManager.showTutorialMessage = false;
			guiManager.ShowTapTextures = false;
			inTapTrigger = false;
		}
	}

	public IEnumerator TutorialUpdate()
	{
		tutorialUpdateRunning = true;
        do
		{
			if(curveTime < 2)
			{
				// play the curve(s) at our own speed (preferrably a bit faster to give off the impression to the player that this is important and that movement is required
				curveTime += RealTime.Instance.deltaTime * arrowAnimSpeed;
				
				// if we have reached the end of the animation, but we are still in the trigger zone, replay
				// otherwise, disable the renderer (since this is run every frame, the renderer will be disabled next frame as well.
				if (curveTime >= 1.4f)
				{
					if (inTrigger)
						curveTime = 0f;
					// if we did not re-start the algorithm, disable the renderer so we only see it while the tutorial triggers are active
					else
					{
						arrowRoot.localPosition = offscreenPos;
						arrowRenderer.enabled = false;
						curveTime = 2f;
					}
				}

				// gather the alpha from the corresponding alpha curve, and update the alpha of the arrow material object
				arrowMaterial.SetFloat("_Alpha", alpha.Evaluate(curveTime));

				// gather the position of the swipe from the corresponding curve
				// Scale the x value so we have the possibility of creating smaller or wider arrow swipes
				// without regenerating a new curve/material
				arrowPosition.x = swipe.Evaluate(curveTime) * animationScale;

				arrowGeometry.localPosition = arrowPosition;
			}
			
			// Tap textures show only while the roll orientation differs from the ignored one, and
			// hide again once it matches.
			if(inTapTrigger)
			{
				if(!GUIManager.Instance.ShowTapTextures)
				{
					if(ignoretTapOrientation != Fighter.Instance.RollOrientation)
					{
						guiManager.ShowTapTextures = true;
					}
				}
				else
				{
					if(ignoretTapOrientation == Fighter.Instance.RollOrientation)
					{
						guiManager.ShowTapTextures = false;
					}
				}
			}

			// Advances one step per frame.
			yield return null;
			
		} while(tutorialUpdateRunning || curveTime < 2f);
	}

	public string TutorialText
	{
		get;
		set;
	}
	public void ShowTutorialText(bool show)
	{
		GUIManager.Instance.showTutorialMessage = show;
	}
}
