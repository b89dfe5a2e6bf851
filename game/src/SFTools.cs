/*
 * Gathers static helpers for game and GUI code: collision tests of moves and rays against boxes
 * and spheres, and nearest-match lookups of screen width and aspect ratio. It also converts rects
 * given in screen-width units into whole pixels and provides GUI buttons that paint an inert look
 * when disabled. Further helpers cover drag scrolling with inertia, icons inline in text, and bit
 * and number formatting. The GUI helpers run inside OnGUI, and Paint draws only on the Repaint
 * pass.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Static helpers: collision typing, screen sizes, rect scaling, GUI buttons and painting,
/// component lookups and number formatting.
/// </summary>
public static class SFTools
{
	/// <summary>
	/// Finds where the move from oldPosition to position crosses the front face of bounds (its min
	/// z) and classifies the hit there; a Direction.None move is always Frontal.
	/// </summary>
	public static CollisionType GetCollisionType(Bounds bounds, Vector3 position, Vector3 oldPosition, Direction direction)
	{
		if (direction == Direction.None) return CollisionType.Frontal;
		position.z -= bounds.min.z;
		oldPosition.z -= bounds.min.z;
		
		// Fraction of the move at which z reaches the face, with both z values now relative to it;
		// relative z -2 then 2 gives 0.5, so x and y are taken halfway along the move.
		float multiplier = -oldPosition.z / (position.z - oldPosition.z);
		Vector2 hitPosition = new Vector2(oldPosition.x + multiplier * (position.x - oldPosition.x), oldPosition.y + multiplier * (position.y - oldPosition.y));
		if (hitPosition.x > bounds.min.x && hitPosition.x < bounds.max.x)
		{
			if (hitPosition.y > bounds.min.y && hitPosition.y < bounds.max.y)
			{
				return CollisionType.Frontal;
			}
		}

		// Off the face, a hit on the trailing side of the center is Sideways, such as below
		// center.y while moving Up; any other miss, including a direction with no case here, is a
		// Graze.
		switch (direction)
		{
			case Direction.Up:
				if (hitPosition.y < bounds.center.y) return CollisionType.Sideways;
				break;
			case Direction.Down:
				if (hitPosition.y > bounds.center.y) return CollisionType.Sideways;
				break;
			case Direction.Left:
				if (hitPosition.x > bounds.center.x) return CollisionType.Sideways;
				break;
			case Direction.Right:
				if (hitPosition.x < bounds.center.x) return CollisionType.Sideways;
				break;
		}
		return CollisionType.Graze;
	}
	
	
	/// <summary>
	/// Picks the listed ratio nearest to width / height, e.g. 1080 by 1920 gives 0.5625 and
	/// AR9by16. The loop stops at the first entry that is no closer than the best so far, so it
	/// relies on the entries being visited in ascending value. A zero height gives an infinite or
	/// NaN ratio, which is never below float.MaxValue, so Unsupported is kept.
	/// </summary>
	public static ScreenAspectRatio GetAspectRatio()
	{
		float screenAspectRatio = (float)Screen.width / (float)Screen.height;
		Dictionary<ScreenAspectRatio, float> aspectRatios = new Dictionary<ScreenAspectRatio, float>
		{
			{ScreenAspectRatio.AR9by16, 0.5625f},
			{ScreenAspectRatio.AR9by15, 0.6f},
			{ScreenAspectRatio.AR10by16, 0.625f},
			{ScreenAspectRatio.AR2by3, 2f/3f},
			{ScreenAspectRatio.AR3by4, 0.75f},
		};
		
		ScreenAspectRatio result = ScreenAspectRatio.Unsupported;
		float preciseness = float.MaxValue;
		foreach (KeyValuePair<ScreenAspectRatio, float> aspectRatio in aspectRatios)
		{
			float newPreciseness = Mathf.Abs(aspectRatio.Value - screenAspectRatio);
			if (newPreciseness < preciseness)
			{
				preciseness = newPreciseness;
				result = aspectRatio.Key;
			} else { break; }
		}
		return result;
	}
	
	/// <summary>
	/// Same early-stopping nearest search over ascending widths: for a 700-pixel screen the
	/// distances run 380, 220, 160, 100, 60, 20, then 68, so 720 is returned. A tie such as 1140
	/// keeps the smaller 1080 because the comparison is strict.
	/// </summary>
	public static int GetRoundedScreenWidth()
	{
		int[] widths = {320, 480, 540, 600, 640, 720, 768, 800, 1080, 1200, 1536, 1600};
		int result = 0;
		int precision = int.MaxValue;
		int newPrecision = 0;
		for (int i = 0; i < widths.Length; i++)
		{
			newPrecision = Mathf.Abs(widths[i] - Screen.width);
			if (newPrecision < precision)
			{
				precision = newPrecision;
				result = widths[i];
			} else { break; }
		}
		return result;
	}

	public static void ScaleRect (ref Rect rect, float scaleFactor)
	{
		rect.x *= scaleFactor;
		rect.y *= scaleFactor;
		rect.width *= scaleFactor;
		rect.height *= scaleFactor;
	}

	public static void RoundRectToInt (ref Rect rect)
	{
		rect.x = Mathf.RoundToInt(rect.x);
		rect.y = Mathf.RoundToInt(rect.y);
		rect.width = Mathf.RoundToInt(rect.width);
		rect.height = Mathf.RoundToInt(rect.height);
	}

	public static void ScaleAndRound (ref Rect rect, float scaleFactor)
	{
		ScaleRect(ref rect, scaleFactor);
		RoundRectToInt(ref rect);
	}

	/// <summary>
	/// Both axes are multiplied by the screen width, so proportions hold at any height: scaleFactor
	/// 1 on a 720-wide screen maps (0.1, 0.2, 0.5, 0.05) to (72, 144, 360, 36).
	/// </summary>
	public static void ScaleAndRoundToPixels (ref Rect rect, float scaleFactor = 1f)
	{
		ScaleRect(ref rect, scaleFactor);
		ScaleRect(ref rect, Screen.width);
		RoundRectToInt(ref rect);
	}

	public static void ScaleAndRoundToPixels (ref Rect rect, float scaleFactor, float width)
	{
		ScaleRect(ref rect, scaleFactor);
		ScaleRect(ref rect, width);
		RoundRectToInt(ref rect);
	}

	public static Rect DropShadowRect (ref Rect rect, float scaleFactor, float offsetUnit)
	{
		return new Rect(rect.x + offsetUnit, rect.y + offsetUnit, rect.width, rect.height);
	}

	/// <summary>
	/// The rect is a copy, so the caller's value is unchanged; its scaled x, y, width and height
	/// become left, right, top and bottom in RectOffset's constructor order.
	/// </summary>
	public static RectOffset ScaleToRectOffset(Rect rect, float scaleFactor, float width)
	{
		ScaleAndRoundToPixels(ref rect, scaleFactor, width);
		return new RectOffset((int)rect.x, (int)rect.y, (int)rect.width, (int)rect.height);
	}
	
	public static RectOffset ScaleToRectOffset(Rect rect, float scaleFactor)
	{
		ScaleAndRoundToPixels(ref rect, scaleFactor);
		return new RectOffset((int)rect.x, (int)rect.y, (int)rect.width, (int)rect.height);
	}

	public static RectOffset ScaleAndRoundToPixels (RectOffset rect, float scaleFactor)
	{
		rect.left = Mathf.RoundToInt(rect.left * scaleFactor);
		rect.right = Mathf.RoundToInt(rect.right * scaleFactor);
		rect.top = Mathf.RoundToInt(rect.top * scaleFactor);
		rect.bottom = Mathf.RoundToInt(rect.bottom * scaleFactor);
		return rect;
	}

	/// <summary>
	/// A disabled button is painted in the skin's box style and always returns false; the string
	/// and styled overloads below follow the same rule.
	/// </summary>
	public static bool Button(Rect position, GUIContent content, bool enabled)
	{
		if (enabled)
			return GUI.Button(position, content);
		else
			Paint(position, content, GUI.skin.box);
		return false;
	}
	
	/// <summary>
	/// The texture is drawn either way; when enabled, an invisible GUIStyle.none button laid over
	/// it reports the click.
	/// </summary>
	public static bool Button(Rect position, Texture image, bool enabled)
	{
		GUI.DrawTexture(position, image);
		if (enabled)
			return GUI.Button(position, string.Empty, GUIStyle.none);
		return false;
	}

	public static bool Button(Rect position, string text, bool enabled)
	{
		if (enabled)
			return GUI.Button(position, text);
		else
			Paint(position, text, GUI.skin.box);
		return false;
	}

	public static bool Button(Rect position, GUIContent content, GUIStyle style, bool enabled)
	{
		if (enabled)
			return GUI.Button(position, content, style);
		else
			Paint(position, content, style);
		return false;
	}
	
	public static bool Button(Rect position, Texture image, GUIStyle style, bool enabled)
	{
		GUI.DrawTexture(position, image);
		if (enabled)
			return GUI.Button(position, string.Empty, GUIStyle.none);
		return false;
	}

	public static bool Button(Rect position, string text, GUIStyle style, bool enabled = true)
	{
		if (enabled)
			return GUI.Button(position, text, style);
		else
			Paint(position, text, style);
		return false;
	}
	
	/// <summary>
	/// Returns a square icon of side height * scaleFactor, centred in the button: (0, 0, 200, 100)
	/// with 0.6 gives offsetFactor 0.2 and the rect (70, 20, 60, 60).
	/// </summary>
	public static Rect GetButtonIcon(Rect ButtonRect, float scaleFactor)
	{
		float offsetFactor = (1f - scaleFactor) / 2f;
		Rect iconRect = new Rect(ButtonRect.x + ButtonRect.width * 0.5f - ButtonRect.height * (0.5f - offsetFactor), ButtonRect.y + ButtonRect.height * offsetFactor, ButtonRect.height * scaleFactor, ButtonRect.height * scaleFactor);
		return iconRect;
	}

	/// <summary>
	/// Mirrors the rect vertically on the screen: with Screen.height 800, a rect at y 50 with
	/// height 100 moves to y 650.
	/// </summary>
	public static Rect CalculateLowerButton(Rect buttonRect)
	{
		Rect lowerRect = new Rect(buttonRect.x, Screen.height - buttonRect.height - buttonRect.y, buttonRect.width, buttonRect.height);
		return lowerRect;
	}

	/// <summary>
	/// GUIStyle.Draw is only valid during the Repaint event, so layout and input passes draw
	/// nothing.
	/// </summary>
	public static void Paint(Rect position, string text, GUIStyle style)
	{
		if (Event.current.type == EventType.Repaint)
		{
			style.Draw(position, text, false, false, false, false);
		}
	}

	public static void Paint(Rect position, GUIContent content, GUIStyle style)
	{
		if (Event.current.type == EventType.Repaint)
		{
			style.Draw(position, content, false, false, false, false);
		}
	}

	public static void Paint(Rect position, string text, GUIStyle style, bool isActive)
	{
		if (Event.current.type == EventType.Repaint)
		{
			style.Draw(position, text, isActive, isActive, isActive, isActive);
		}
	}

	public static void ResetArray <T> (T[] array, T clearValue)
	{
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = clearValue;
		}
	}

	/// <summary>
	/// Checks transform itself, then each parent in turn; returns null when nothing up to the root
	/// has a T.
	/// </summary>
	public static T GetComponentUpwards<T> (Transform transform) where T : Component
	{
		T result = transform.GetComponent<T>();
		if (result == null && transform.parent != null)
		{
			result = GetComponentUpwards<T>(transform.parent);
		}
		return result;
	}
	
	/// <summary>
	/// Unlike GetComponentUpwards, this skips obj's own object and starts the search at its parent.
	/// </summary>
	public static T GetComponentInParent<T>(this Component obj) where T : Component
	{
		Transform thisParent = obj.transform.parent;
		if (thisParent == null)
			return null;
		
		T parentScript = thisParent.GetComponent<T>();
		if (parentScript != null)
			return parentScript;
		
		return GetComponentInParent<T>(thisParent);
	}

	public static T[] GetComponentsInImmediateChildren <T> (Transform transform) where T : Component
	{
		List<T> list = new List<T>();
		T component = null;
		foreach (Transform child in transform)
		{
			component = child.GetComponent<T>();
			if (component != null)
			{
				list.Add(component);
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Steps a clamped fraction of the gap, rounded away from zero so that any nonzero step moves
	/// at least 1: 10 toward 20 with deltaTime 0.05 gives 0.5, rounded up to 1, so 11. The gap is
	/// an integer, so the step never passes target.
	/// </summary>
	public static int Tally(int current, int target, float deltaTime)
	{
		deltaTime = Mathf.Clamp01(deltaTime);
		float delta = (target - current) * deltaTime;
		return current +
			(delta > 0f ? Mathf.CeilToInt(delta) : Mathf.FloorToInt(delta));
	}

	//   RA      EN       O
	//   >>>>>>> *        O
	//           \ *      O
	//          0 \ * CP  O
	//           .-\---*- O
	//              \   * O
	//               \  * O
	//                \ O O 
	//                 \O O
	//                  0 
	// RA = RayDirection   EN = end-point, at earliest encounter  O = object    0 = sphere
	public static IntersectionType RayCastSphere(Vector3 origin, Vector3 direction, float distance,
	                                             Vector3 center, float radius)
	{
		// A zero-length ray is a point: inside the sphere counts as Entering, otherwise the
		// segment tests below still run.
		if (distance == 0.0f)
		{
			if ((center - origin).magnitude <= radius)
			{
				return IntersectionType.Entering;
			}
		}

		// 0 - origin
		Vector3 m = center - origin;
		
		float b = Vector3.Dot(m, direction); //is it behind the ray origin?
		float c = Vector3.Dot(m, m);
		float r2 = radius * radius;
		
		// Rejects a sphere whose centre is behind the origin while the origin lies outside it; the
		// same check then runs backwards from the end point.
		if (b < 0.0f && c > r2) return IntersectionType.NotColliding;
		
		// 0 - destination
		m = center - (origin + direction * distance);
		
		float l = Vector3.Dot(m, -direction); //is it behind the ray destination?
		float d = Vector3.Dot(m, m);
		
		if (l < 0.0f && d > r2) return IntersectionType.NotColliding;
		
		// Squared distance from the centre to the ray's line, given a unit direction: origin 0,
		// direction (0, 0, 1), distance 10, centre (0, 1, 5) and radius 2 give b 5, c 26 and s 1,
		// under r2 4, so the result is Entering.
		float s  = c - b * b;
		if (s > r2) return IntersectionType.NotColliding;
		
		return IntersectionType.Entering;
	}

	/// <summary>
	/// Builds IntersectionType flags for a segment against an axis-aligned box: Colliding, plus
	/// Entering or Exiting when the start or end lies outside the box, plus one hit type. A
	/// NotColliding return discards the flags gathered so far.
	/// </summary>
	public static IntersectionType RayCastBox(Vector3 rayOrigin, Vector3 rayEndPosition, Vector3 rayDirection, float rayDistance,
	                                          Vector3 colliderCenter, Vector3 colliderHalfSize, Direction changeDirection)
	{
		// no possible collisions
		if (rayEndPosition.z < colliderCenter.z - colliderHalfSize.z ||
		    rayOrigin.z > colliderCenter.z + colliderHalfSize.z)
		{
			return IntersectionType.NotColliding;
		}

		// For a turn, the segment must reach the box along that axis while the origin lies within
		// the box's span on the cross axis; with no turn, the origin must lie within its x and y
		// span.
		switch (changeDirection)
		{
			case Direction.Right:
				if (rayEndPosition.x < colliderCenter.x - colliderHalfSize.x ||
				    rayOrigin.x > colliderCenter.x + colliderHalfSize.x ||
				    rayOrigin.y < colliderCenter.y - colliderHalfSize.y ||
				    rayOrigin.y > colliderCenter.y + colliderHalfSize.y)
				{
					return IntersectionType.NotColliding;
				}
				break;
			case Direction.Left:
				if (rayEndPosition.x > colliderCenter.x + colliderHalfSize.x ||
				    rayOrigin.x < colliderCenter.x - colliderHalfSize.x ||
				    rayOrigin.y < colliderCenter.y - colliderHalfSize.y ||
				    rayOrigin.y > colliderCenter.y + colliderHalfSize.y)
				{
					return IntersectionType.NotColliding;
				}
				break;
			case Direction.Up:
				if (rayEndPosition.y < colliderCenter.y - colliderHalfSize.y ||
				    rayOrigin.y > colliderCenter.y + colliderHalfSize.y ||
				    rayOrigin.x < colliderCenter.x - colliderHalfSize.x ||
				    rayOrigin.x > colliderCenter.x + colliderHalfSize.x)
				{
					return IntersectionType.NotColliding;
				}
				break;
			case Direction.Down:
				if (rayEndPosition.y > colliderCenter.y + colliderHalfSize.y ||
				    rayOrigin.y < colliderCenter.y - colliderHalfSize.y ||
				    rayOrigin.x < colliderCenter.x - colliderHalfSize.x ||
				    rayOrigin.x > colliderCenter.x + colliderHalfSize.x)
				{
					return IntersectionType.NotColliding;
				}
				break;
			default:
				if (rayOrigin.x < colliderCenter.x - colliderHalfSize.x ||
				    rayOrigin.x > colliderCenter.x + colliderHalfSize.x ||
				    rayOrigin.y < colliderCenter.y - colliderHalfSize.y ||
				    rayOrigin.y > colliderCenter.y + colliderHalfSize.y)
				{
					return IntersectionType.NotColliding;
				}
				break;
		}

		IntersectionType result = IntersectionType.Colliding;

		if (!PointBoxIntersection(rayEndPosition, (colliderCenter - colliderHalfSize), (colliderCenter + colliderHalfSize)))
		{
			result |= IntersectionType.Exiting;
		}

		if (!PointBoxIntersection(rayOrigin, (colliderCenter - colliderHalfSize), (colliderCenter + colliderHalfSize)))
		{
			result |= IntersectionType.Entering;
		}
		// A turn whose origin is already past the near z face is Sideways; otherwise the lateral
		// offset at the point where the ray reaches that face picks the type.
		if (changeDirection == Direction.None)
		{
			result |= IntersectionType.Frontal;
		}
		else if (rayOrigin.z > colliderCenter.z - colliderHalfSize.z)
		{
			result |= IntersectionType.Sideways; //collider is "in the wall"
		}
		else {
			// Ray parameter at the near face: origin z 2, face z 5 and direction z 0.5 give 6.
			float distanceToTopLeftCorner = ((colliderCenter.z - colliderHalfSize.z) - (rayOrigin.z)) / rayDirection.z;
			switch (changeDirection)
			{	
				case Direction.Right:
					// The offset is negated for Left and Down so the same bands apply: below -half
					// is Sideways, up to 0 Wormhole, up to half minus grazeSize Frontal, up to
					// half Graze, and beyond that NotColliding. With half 1 and grazeSize 0.2,
					// offsets -1.5, -0.5, 0.5, 0.9 and 1.2 give those five types in order.
					float RO = rayOrigin.x + distanceToTopLeftCorner * rayDirection.x - colliderCenter.x;
					if (RO < 0f)
					{
						result |= ((RO < -colliderHalfSize.x) ? IntersectionType.Sideways : IntersectionType.Wormhole);
					}
					else if (RO < colliderHalfSize.x - GameManager.Instance.grazeSize)
					{
						result |= IntersectionType.Frontal;
					}
					else if (RO < colliderHalfSize.x)
					{
						result |= IntersectionType.Graze;
					}
					else
					{
						return IntersectionType.NotColliding;
					}
					break;
				case Direction.Left:
					float LO = -(rayOrigin.x + distanceToTopLeftCorner * rayDirection.x - colliderCenter.x);
					if (LO < 0f)
					{
						result |= ((LO < -colliderHalfSize.x) ? IntersectionType.Sideways : IntersectionType.Wormhole);
					}
					else if (LO < colliderHalfSize.x - GameManager.Instance.grazeSize)
					{
						result |= IntersectionType.Frontal;
					}
					else if (LO < colliderHalfSize.x)
					{
						result |= IntersectionType.Graze;
					}
					else
					{
						return IntersectionType.NotColliding;
					}
					break;
				case Direction.Up:
					float UO = rayOrigin.y + distanceToTopLeftCorner * rayDirection.y - colliderCenter.y;
					if (UO < 0f)
					{
						result |= ((UO < -colliderHalfSize.y) ? IntersectionType.Sideways : IntersectionType.Wormhole);
					}
					else if (UO < colliderHalfSize.y - GameManager.Instance.grazeSize)
					{
						result |= IntersectionType.Frontal;
					}
					else if (UO < colliderHalfSize.y)
					{
						result |= IntersectionType.Graze;
					}
					else
					{
						return IntersectionType.NotColliding;
					}
					break;
				case Direction.Down:
					float DO = -(rayOrigin.y + distanceToTopLeftCorner * rayDirection.y - colliderCenter.y);
					if (DO < 0f)
					{
						result |= ((DO < -colliderHalfSize.y) ? IntersectionType.Sideways : IntersectionType.Wormhole);
					}
					else if (DO < colliderHalfSize.y - GameManager.Instance.grazeSize)
					{
						result |= IntersectionType.Frontal;
					}
					else if (DO < colliderHalfSize.y)
					{
						result |= IntersectionType.Graze;
					}
					else
					{
						return IntersectionType.NotColliding;
					}
					break;
			}
		}
		return result;
	}

	public static bool PointBoxIntersection(Vector3 point, Vector3 boxMin, Vector3 boxMax)
	{
		if (point.x < boxMin.x ||
		    point.y < boxMin.y ||
		    point.z < boxMin.z ||
		    point.x > boxMax.x ||
		    point.y > boxMax.y ||
		    point.z > boxMax.z)
		{
			return false;
		}
		return true;
	}

	private static string VectorToString (Vector3 v)
	{
		return "( " + v.x + ", " + v.y + ", " + v.z + " )";
	}

	/// <summary>
	/// Sums bits per pair, then per nibble, then per byte, and the multiply adds the byte counts
	/// into the top byte: 11 gives 6, then 3, then 0x03030303 &gt;&gt; 24 = 3.
	/// </summary>
	public static int NumberOfSetBits(int i)
	{
		i = i - ((i >> 1) & 0x55555555); //                   reuse input as temporary
		i = (i & 0x33333333) + ((i >> 2) & 0x33333333); //     temp
		return (((i + (i >> 4)) & 0x0F0F0F0F) * 0x01010101) >> 24; //count
	}

	/// <summary>
	/// 1230 gives 321, since the trailing zero becomes a leading one; zero or negative input gives
	/// 0 because the loop never runs.
	/// </summary>
	public static int ReverseInt(int number) {
		int reversedNumber = 0;
		while (number > 0) {
			reversedNumber = (reversedNumber * 10) + (number % 10);
			number = number / 10;
		}
		return reversedNumber;
	}

	static readonly int[] MultiplyDeBruijnBitPosition2 = new int[] 
	{
		0,  1, 28,  2, 29, 14, 24,  3, 30, 22, 20, 15, 25, 17,  4,  8, 
		31, 27, 13, 23, 21, 19, 16,  7, 26, 12, 18,  6, 11,  5, 10,  9
	};
	
	/// <summary>
	/// int times uint is computed in long; the cast keeps the low 32 bits, and the top five bits of
	/// those index the 32-entry table.
	/// </summary>
	public static int GetLog2_DeBruijn(int v) {
		return MultiplyDeBruijnBitPosition2[(uint)(v * 0x077CB531U) >> 27];
	}

	/// <summary>
	/// Bit i goes to index 31 - i, so the most significant bit comes first: 5 gives 29 zeros then
	/// 101, and -1 gives 32 ones.
	/// </summary>
	public static string GetIntBinaryString(int n)
	{
		char[] b = new char[32];
		int pos = 31;
		
		for(int i = 0; i < 32; i++)
		{
			b[pos--] = ((n & (1 << i)) != 0) ? '1' : '0';
		}
		return new string(b);
	}

	/// <summary>
	/// Flips y between bottom-origin screen space and top-origin GUI space; applying it twice
	/// restores the vector.
	/// </summary>
	public static Vector2 InvertMouseY(Vector2 sourceVec) {

		return new Vector2(sourceVec.x, Screen.height - sourceVec.y);
	}

	/// <summary>
	/// Scrolls by moving viewRect.x, while scrollPosition is passed through unchanged. The caller
	/// keeps viewRect, dragStartedInScrollView and velocity between calls and still closes the view
	/// with GUI.EndScrollView.
	/// </summary>
	public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, ref Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, ref bool dragStartedInScrollView, ref float velocity)
	{
		switch (Event.current.type)
		{
			case EventType.MouseDown:
				if (Event.current.button == 0 && position.Contains(Event.current.mousePosition))
				{
					velocity = 0f;
					dragStartedInScrollView = true;
				}
				break;
			case EventType.MouseUp:
			case EventType.Ignore:
				dragStartedInScrollView = false;
				break;
			case EventType.MouseDrag:
				if (dragStartedInScrollView)
				{
					// Past either end of the content, the drag moves it at half speed.
					velocity = Event.current.delta.x / (viewRect.x < 0f || viewRect.x > viewRect.width - position.width ? 2 : 1);}
				break;
			case EventType.Repaint:
				if (!dragStartedInScrollView)
				{
					// After release, an overscroll is halved on each repaint, so x -40 becomes
					// -20, then -10; an overscroll past the right end is halved the same way.
					if (viewRect.x < 0f)
					{
						viewRect.x += viewRect.x / -2f;
					}
					else {
						float remainderToSnapTo = viewRect.width - position.width - viewRect.x;
						if (remainderToSnapTo < 0f)
						{
							viewRect.x += remainderToSnapTo / 2f;
						}
					}
				}
				// Inertia: a velocity of 8 decays to 6, 4.5 and 3.375 over successive repaints.
				viewRect.x -= velocity;
				velocity = velocity * 0.75f;
				break;
		}
		GUI.BeginScrollView(position, scrollPosition, viewRect, horizontalScrollbar, verticalScrollbar);
		return scrollPosition;
	}

	public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, ref Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, ref bool dragStartedInScrollView, ref float velocity, float snapSteps)
	{
		GUI.BeginScrollView(position, scrollPosition, viewRect, horizontalScrollbar, verticalScrollbar);
		return scrollPosition;
	}

	public static string TimeSpanToString(TimeSpan timeSpan) {
		return timeSpan.Hours.ToString("00") + ":" + timeSpan.Minutes.ToString("00") + ":" + timeSpan.Seconds.ToString("00");
	}

	/// <summary>
	/// Replaces each '@' with non-breaking spaces as wide as its icon and moves the matching icon
	/// rect onto them, rewriting both text and iconRects. The rects are adjusted from their current
	/// values, so iconRects must be reset before each call; markers beyond the length of iconRects
	/// stay as '@'.
	/// </summary>
	public static void CalculateIconRects(Rect rect, ref string text, GUIStyle style, Rect[] iconSubRects, ref Rect[] iconRects) {
		char repString = '\u00A0';
		List<int> iconPositions = new List<int>();
		int iconPosition;
		int pos = 0;
		while (true) {

			iconPosition = text.IndexOf('@', pos);
			if (iconPosition != -1) {
				pos = iconPosition + 1;
				iconPositions.Add(iconPosition);
			} else { break; }
		}

		// The width of one space is measured as the width of the space plus X minus the width of X
		// alone, with wrapping turned off.
		GUIContent singleConnector = new GUIContent(repString + "X");
		GUIStyle styleBuffer = new GUIStyle(style);
		styleBuffer.wordWrap = false;
		Vector2 spacedCharSize = styleBuffer.CalcSize(singleConnector);

		singleConnector.text = ("X");
		float spacedCharWidth = spacedCharSize.x;
		Vector2 unspacedCharSize = styleBuffer.CalcSize(singleConnector);
		float charWidthDelta = spacedCharWidth - unspacedCharSize.x;
		float charHeight = spacedCharSize.y;

		StringBuilder newText = new StringBuilder(text);
		int[] replacementsMinusOne = new int[iconPositions.Count];
		int replacements;

		//Replacement of icon markers with sufficiently long whitespaces. Replacements for each icon are saved in replacementsMinusOne.
		for (int i = iconPositions.Count - 1; (i > -1); i--) {

			if (i < iconRects.Length) {
				// A 30-pixel icon with 8-pixel spaces needs 4 of them, leaving 2 pixels that are
				// split when centring later. Going from the last marker backwards keeps the
				// earlier indices valid.
				replacements = Mathf.CeilToInt(iconRects[i].width / charWidthDelta);
				replacementsMinusOne[i] = replacements - 1;
				newText.Remove(iconPositions[i], 1);
				newText.Insert(iconPositions[i], repString.ToString(), replacements);
			}
		}
		text = newText.ToString();

		// Runs of 4 and 3 spaces shift the second marker by 3 and a third marker by 5.
		int canceledChars = 0;
		for (int i = 0; i < replacementsMinusOne.Length; i++) {

			iconPositions[i] += canceledChars;
			canceledChars += replacementsMinusOne[i];
		}

		for (int i = 0; i < iconPositions.Count && i < iconRects.Length; i++) {

			//Offset from rect.x, where whitespaces are replaced by icons.
			Vector2 iconCurPos = style.GetCursorPixelPosition(rect, new GUIContent(text), iconPositions[i]);
			// Centres the icon on its run and on the line height. The rect is enlarged by 1 / the
			// sub-rect size and shifted back by the sub-rect offset; a sub-rect of (0, 0, 1, 1)
			// leaves it unchanged.
			iconRects[i].x += iconCurPos.x - iconSubRects[i].x * (1f / iconSubRects[i].width) * iconRects[i].width + ((replacementsMinusOne[i] + 1) * charWidthDelta - iconRects[i].width) / 2f;
			iconRects[i].y += iconCurPos.y - iconSubRects[i].y * (1f / iconSubRects[i].height) * iconRects[i].height + (charHeight - iconRects[i].height) / 2f;
			iconRects[i].width *= (1f / iconSubRects[i].width);
			iconRects[i].height *= (1f / iconSubRects[i].height);
		}
	}
	
	public static bool IconButton(Rect rect, string text, GUIStyle style, Rect[] iconRects, Texture2D[] icons) {

		bool result = GUI.Button(rect, text, style);
		DrawIcons(iconRects, icons);
		return result;
	}
	
	public static void IconLabel(Rect rect, string text, GUIStyle style, Rect[] iconRects, Texture2D[] icons) {

		Paint(rect, text, style);
		DrawIcons(iconRects, icons);
	}
	
	/// <summary>
	/// Icons are drawn untinted and the caller's GUI.color is restored afterwards; icons needs an
	/// entry for each rect.
	/// </summary>
	private static void DrawIcons(Rect[] iconRects, Texture2D[] icons) {

		Color prevColor = GUI.color;
		GUI.color = Color.white;
		for (int i = 0; i < iconRects.Length; i++) {
			GUI.DrawTexture(iconRects[i], icons[i]);
		}
		GUI.color = prevColor;
	}
}
