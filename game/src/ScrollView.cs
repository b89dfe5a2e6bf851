/*
 * Implements a touch-driven scroll area for the immediate-mode GUI. Dragging moves the content and
 * releasing leaves decaying momentum. Overscroll past either end is resisted while dragging and
 * pulled back when idle, and optional snapping settles on multiples of a set item size. On each
 * GUI event the caller passes its stored scroll position to Begin, draws the content, calls End,
 * and keeps the returned position for the next event. Drag state, fling speed and the last pointer
 * position persist in fields between events.
 */
using System;
using UnityEngine;

public class ScrollView
{
	private bool isActive;
	private float distanceTravelled;
	private Vector2 speed = Vector2.zero;
	private Vector2 mouseDeltaPosition = Vector2.zero;
	private Vector2 mouseSpeed = Vector2.zero;
	private Vector2 lastMousePosition = Vector2.zero;
	/// <summary>
	/// Once a drag has covered more than this many pixels in total, its events are consumed so
	/// controls beneath do not react.
	/// </summary>
	private float inputStealDistance = 60f;
	
	public ScrollView(bool isXAxisLocked, bool isYAxisLocked, bool isSnapEnabled = false)
	{
		this.IsXAxisLocked = isXAxisLocked;
		this.IsYAxisLocked = isYAxisLocked;
		this.IsSnapEnabled = isSnapEnabled;
	}
	
	public bool IsXAxisLocked { get; private set; }
	
	public bool IsYAxisLocked { get; private set; }
	
	public bool IsSnapEnabled { get; private set; }
	
	public float SnapObjectHeight { get; private set; }
	
	public float SnapObjectWidth { get; private set; }

	public bool Draw (Rect objectRect, Vector2 scrollPosition, Rect rect)
	{
		// The object counts as visible when any part of objectRect, in content coordinates, falls
		// inside the window from scrollPosition to scrollPosition plus rect's size. Example:
		// scroll y 200 and height 300 show 200 to 500, so an object at y 520 is culled.
		float objectTop = scrollPosition.y;
		float objectBottom = scrollPosition.y + rect.height;
		
		if (objectRect.y + objectRect.height < objectTop || objectRect.y > objectBottom) {
			return false;
		}
		
		float objectLeft = scrollPosition.x;
		float objectRight = scrollPosition.x + rect.width;
		
		if (objectRect.x + objectRect.width < objectLeft || objectRect.x > objectRight) {
			return false;
		}
		
		return true;
	}

	public void SetSnapObjectDimensions(float width, float height)
	{
		this.SnapObjectWidth = width;
		this.SnapObjectHeight = height;
	}

	public Vector2 Begin(Rect position, Vector2 scrollPosition, Rect viewRect)
	{		
		scrollPosition = this.HandleInput(position, scrollPosition, ref viewRect);
		
		// Offsetting the inner group by the negative scroll position moves the content, and the
		// outer group clips it to position. End must follow to pop both groups.
		viewRect.x = -scrollPosition.x;
		viewRect.y = -scrollPosition.y;
		GUI.BeginGroup(position);
		GUI.BeginGroup(viewRect);
		
		return scrollPosition;
	}
	
	public void End()
	{
		GUI.EndGroup();
		GUI.EndGroup();
	}
	
	private Vector2 HandleInput(Rect position, Vector2 scrollPosition, ref Rect viewRect)
	{
		var eventType = Event.current.type;

		if(eventType == EventType.MouseDown)
		{
			// A drag starts only from a press inside the scroll area.
			if(position.Contains(Event.current.mousePosition))
			{
				this.HandleMouseDown();
			}
		}
		else if(this.isActive)
		{
			// The drag ends on MouseUp or as soon as no touches remain.
			if(eventType == EventType.MouseUp || Input.touchCount == 0)
			{
				this.HandleMouseUp(scrollPosition, position, viewRect);
			}
			else if(eventType == EventType.MouseDrag)
			{
				scrollPosition = this.HandleMouseDrag(scrollPosition, position, viewRect);
			}
		}
		else if(eventType == EventType.Repaint)
		{
			scrollPosition = this.HandleIdle(scrollPosition, position, viewRect);
		}

		return scrollPosition;
	}
	
	private void HandleMouseDown()
	{
		this.isActive = true;
		this.lastMousePosition = Event.current.mousePosition;
		this.mouseDeltaPosition = Vector2.zero;
		this.mouseSpeed = Vector2.zero;
		this.speed = Vector2.zero;
		this.distanceTravelled = 0f;
	}
	
	private void HandleMouseUp(Vector2 scrollPosition, Rect position, Rect viewRect)
	{
		this.mouseDeltaPosition = this.lastMousePosition - Event.current.mousePosition;
		this.distanceTravelled += this.mouseDeltaPosition.magnitude;
		this.speed = Vector2.zero;
		
		if(!this.IsXAxisLocked)
		{
			// An in-range position gives a negative distance here, and so a multiplier of 1.
			// Example: scroll x 50 with 1000-wide content in a 300-wide area gives 50 - 700 =
			// -650.
			var distance = scrollPosition.x < 0f ? -scrollPosition.x : scrollPosition.x - (viewRect.width - position.width);
			var multiplier = CalculateMultiplier(distance);

			if(this.mouseDeltaPosition.x != 0)
			{
				this.speed.x = this.mouseDeltaPosition.x < 0f ? -this.mouseSpeed.x * multiplier : this.mouseSpeed.x * multiplier;
			}
		}
		
		if(!this.IsYAxisLocked)
		{
			var distance = scrollPosition.y < 0f ? -scrollPosition.y : scrollPosition.y - (viewRect.height - position.height);
			var multiplier = CalculateMultiplier(distance);

			if(this.mouseDeltaPosition.y != 0)
			{
				this.speed.y = this.mouseDeltaPosition.y < 0f ? -this.mouseSpeed.y * multiplier : this.mouseSpeed.y * multiplier;
			}
		}
		
		this.isActive = false;
		
		if(Event.current.type == EventType.MouseUp && this.distanceTravelled > this.inputStealDistance)
		{
			Event.current.Use();
		}
	}
	
	private Vector2 HandleMouseDrag(Vector2 scrollPosition, Rect position, Rect viewRect)
	{
		// Pointer movement is reversed into scroll movement: moving the finger 10 pixels left
		// raises the scroll x by 10.
		this.mouseDeltaPosition = this.lastMousePosition - Event.current.mousePosition;
		this.distanceTravelled += this.mouseDeltaPosition.magnitude;
		
		if(!this.IsXAxisLocked)
		{
			float distance = 0.0f;
			float endX = Mathf.Max(0f, viewRect.width - position.width);
			
			if(scrollPosition.x < 0f || scrollPosition.x > endX)
			{
				distance = scrollPosition.x < 0f ? -scrollPosition.x : scrollPosition.x - endX;
			}

			// Past an end the step is scaled down, for example to 0.5 at 25 pixels of overscroll
			// and to 0.25 at 50.
			scrollPosition.x += this.mouseDeltaPosition.x * CalculateMultiplier(distance);
			// Stored as pixels moved times frame time; HandleMouseUp turns it into the fling
			// speed.
			this.mouseSpeed.x = Mathf.Abs(this.lastMousePosition.x - Event.current.mousePosition.x) * Time.deltaTime;
		}
		
		if(!this.IsYAxisLocked)
		{
			float distance = 0f;
			float endY = Mathf.Max(0f, viewRect.height - position.height);
			
			if(scrollPosition.y < 0f || scrollPosition.y > endY)
			{
				distance = scrollPosition.y < 0f ? -scrollPosition.y : scrollPosition.y - endY;
			}

			scrollPosition.y += this.mouseDeltaPosition.y * CalculateMultiplier(distance);
			this.mouseSpeed.y = Mathf.Abs(this.lastMousePosition.y - Event.current.mousePosition.y) * Time.deltaTime;
		}

		this.lastMousePosition = Event.current.mousePosition;
		
		if(this.distanceTravelled > this.inputStealDistance)
		{
			Event.current.Use();
		}

		return scrollPosition;
	}
	
	/// <summary>
	/// Runs once a frame, on Repaint: it pulls an overscrolled position back toward the nearest
	/// edge, otherwise it snaps, and it applies decaying momentum.
	/// </summary>
	private Vector2 HandleIdle(Vector2 scrollPosition, Rect position, Rect viewRect)
	{
		Vector2 delta = new Vector2(scrollPosition.x, scrollPosition.y);
		var endX = Mathf.Max(0f, viewRect.width - position.width);
		var endY = Mathf.Max(0f, viewRect.height - position.height);

		// delta is the correction back into range. With endX 700 and scroll x 760 it is -60,
		// applied at 15 times per second, so the return slows as the gap closes.
		if(delta.x > endX)
		{
			delta.x = -(delta.x - endX);
		} 
		else if(delta.x < 0f || delta.x > endX) {
			delta.x = -delta.x;
		}
		else
		{
			delta.x = 0f;
		}

		if(delta.y > endY)
		{
			delta.y = -(delta.y - endY);
		}
		else if(delta.y < 0f || delta.y > endY)
		{
			delta.y = -delta.y;
		}
		else
		{
			delta.y = 0f;
		}
		
		if(this.IsSnapEnabled)
		{
			// Snapping applies only on an axis already in range, using the sizes set through
			// SetSnapObjectDimensions. Example: width 100 and scroll x 230 give 200 and 300; 300 -
			// 230 = 70 is not under 50, so the scroll settles to 200, while from 260 it settles to
			// 300.
			if(!IsXAxisLocked && delta.x == 0f && viewRect.width > position.width)
			{
				var index = Mathf.FloorToInt(scrollPosition.x / this.SnapObjectWidth);
				var snapStart = Mathf.Max(0f, index * this.SnapObjectWidth);
				var snapEnd = Mathf.Min((index + 1) * this.SnapObjectWidth, viewRect.width - position.width);
				
				if(snapEnd - scrollPosition.x < this.SnapObjectWidth * 0.5f)
				{
					delta.x = snapEnd - scrollPosition.x;
				}
				else
				{
					delta.x = snapStart - scrollPosition.x;
				}
			}
			
			if(!IsYAxisLocked && delta.y == 0f && viewRect.height > position.height)
			{
				var index = Mathf.FloorToInt(scrollPosition.y / this.SnapObjectHeight);
				var snapStart = Mathf.Max(0f, index * this.SnapObjectHeight);
				var snapEnd = Mathf.Min((index + 1) * this.SnapObjectHeight, viewRect.height - position.height);
				
				if(snapEnd - scrollPosition.y < this.SnapObjectHeight * 0.5f)
				{
					delta.y = snapEnd - scrollPosition.y;
				}
				else
				{
					delta.y = snapStart - scrollPosition.y;
				}
			}
		}

		if(!this.IsXAxisLocked)
		{
			scrollPosition.x += (delta.x * 15f + this.speed.x * 1000f) * Time.deltaTime;
		}

		if(!this.IsYAxisLocked)
		{
			scrollPosition.y += (delta.y * 15f + this.speed.y * 1000f) * Time.deltaTime;
		}

		// Fling speed shrinks each frame by the factor 1 - 6 × deltaTime, about 0.9 per frame at
		// 60 frames per second.
		this.speed -= this.speed * Time.deltaTime * 6f;
		
		return scrollPosition;
	}

	private static float CalculateMultiplier(float distance)
	{
		// Covers in-range and negative distances. Beyond that the result is 12.5 / distance capped
		// at 1, so resistance begins past 12.5 pixels.
		if(distance < 0.01f)
		{
			return 1f;
		}
		
		return Mathf.Clamp01(0.5f * (1f / (distance * 0.04f)));
	}
}
