/*
 * Turns touch input into one tap or one swipe per gesture for the game manager. Only the first
 * finger to go down is tracked. A swipe fires as soon as that finger travels far enough, after
 * which the rest of the touch is ignored. A tracked touch that ends without swiping counts as a
 * tap.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
	public float minSwipeDistance;
	
	private Vector2 swipeStartPosition;
	private Vector2 swipeDelta;
	
	private int currentFingerId = -1;
	
	private bool ignoreTouch;
	
	void Start ()
	{
		float dpi = Screen.dpi;
		
		if( dpi == 0 )
		{
			dpi = 100.0f;
		}
		
		// Converts centimetres to pixels and squares the result so CheckForSwipe can compare
		// squared lengths. For example, 0.5 at 254 dpi gives 50 pixels, stored as 2500. An unknown
		// dpi of 0 is taken as 100.
		minSwipeDistance *= (dpi / (2.54f));
		minSwipeDistance = minSwipeDistance * minSwipeDistance;
	}
	
	/// <summary>
	/// Drops the tracked finger and suppresses any swipe or tap until a new touch begins.
	/// </summary>
	public void Reset ()
	{
		ignoreTouch = true;
		currentFingerId = -1;
	}
	
	public void DoUpdate ()
	{
		if (Input.touchCount > 0) {
			
			for (int i = 0; i < Input.touchCount; i ++) {
				
				Touch touch = Input.touches [i];
				
				switch (touch.phase)
				{
					case TouchPhase.Began:
						if (currentFingerId == -1)
						{
							swipeStartPosition = touch.position;
							currentFingerId = touch.fingerId;
							ignoreTouch = false;
						}
						break;
										
					case TouchPhase.Moved:
						if (!ignoreTouch && currentFingerId == touch.fingerId)
						{
							CheckForSwipe(touch);
						}
						break;
					
					case TouchPhase.Ended:
					case TouchPhase.Canceled:						
						if (!ignoreTouch && currentFingerId == touch.fingerId)
						{
							if (!CheckForSwipe(touch))
							{
								GameManager.Instance.HandleTap ();
							}
						}
						if (currentFingerId == touch.fingerId)
						{
							currentFingerId = -1;
						}
						break;
					
				}
			}
		}
	}
	
	bool CheckForSwipe (Touch t)
	{
		swipeDelta = t.position - swipeStartPosition;
	
		if (  Vector2.SqrMagnitude(swipeDelta) >= minSwipeDistance  ) {
			Direction swipeDirection;
			
			// The larger axis wins and ties go vertical; for example, delta (30, -40) gives Down.
			if ( Mathf.Abs(swipeDelta.x) > Mathf.Abs(swipeDelta.y) ) {
				swipeDirection = (swipeDelta.x > 0 ) ? Direction.Right : Direction.Left;			
			} else {
				swipeDirection = (swipeDelta.y > 0 ) ? Direction.Up : Direction.Down;
			}
			
			GameManager.Instance.HandleSwipe (swipeDirection);
			ignoreTouch = true;
			return true;
		}
		return false;
	}
}
