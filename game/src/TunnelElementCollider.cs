/*
 * Stands in for a Unity box or sphere collider with its own shape data so the element can be
 * hit-tested without physics. Start copies the collider's centre and size, precomputes the shape
 * and then destroys the collider. UpdateCollider rebuilds the box from the current lossy scale and
 * a z rotation in steps of 90 degrees. RayCast tests against shapes grown by the fighter's
 * collider size, while CheckCameraCollision tests an axis-aligned camera box against the ungrown
 * shape. Cached extents do not follow later scale or rotation changes until UpdateCollider runs
 * again.
 */
using UnityEngine;

public class TunnelElementCollider : MonoBehaviour {
	private InteractiveElement element;
	public InteractiveElement Element { get { return element; } }

	public ColliderType type;

	public Vector3 baseLocalCenter;
	public Vector3 baseSize;

	public Vector3 localCenter;
	public Vector3 scaledCenter;
	public Vector3 size;
	public Vector3 halfSize;
	
	private float radius;
	
	private Vector3 cameraHalfSize;
	private float sqrCameraRadius;
	private Vector3 colliderLocalMin;
	private Vector3 colliderLocalMax;
	private Vector3 colliderWorldMin;
	private Vector3 colliderWorldMax;
	private Vector3 closestPoint;
	
	public bool insideCameraTrigger = false;
	
	private static Vector3 tempLossyScale;
	private Transform cachedTransform;
	
	void Awake() {
		cachedTransform = transform;
	}

	void Start() {
		element = SFTools.GetComponentUpwards<InteractiveElement>(transform);

		// Matches on the type name; any other collider type only logs a warning, keeps the default
		// type and is still destroyed below.
		switch (collider.GetType().ToString()) {
			case "UnityEngine.BoxCollider":
				type = ColliderType.Box;

				BoxCollider boxCol = (BoxCollider)collider;

				baseLocalCenter = boxCol.center;
				baseSize = boxCol.size;

				UpdateCollider();

				cameraHalfSize = boxCol.size / 2;

				break;

			case "UnityEngine.SphereCollider":
				type = ColliderType.Sphere;
				SphereCollider sphereCol = (SphereCollider)collider;

				localCenter = sphereCol.center;
				sqrCameraRadius = sphereCol.radius * sphereCol.radius;

				// The ray radius adds the fighter's collider radius, so a thin ray against this
				// larger sphere stands for the fighter's sphere against the real one: radius 1 and
				// fighter radius 0.5 give 1.5.
				radius = sphereCol.radius + Fighter.Instance.ColliderRadius;

				break;
		
			default:
				Debug.LogWarning("UH OH! We got a \"Special\" collider: " + collider.GetType().ToString() + ", Name: " + collider.name);
				break;
		}
		
		Destroy(collider);
	}
	
	public IntersectionType RayCast(Vector3 origin, Vector3 endPosition, Vector3 direction, float distance, Direction changeDirection) {
		IntersectionType result;
		
		switch (type) {
			case ColliderType.Sphere:
				result = SFTools.RayCastSphere(origin, direction, distance, cachedTransform.position + localCenter, radius);
				break;

			case ColliderType.Box:
				result = SFTools.RayCastBox(origin, endPosition, direction, distance, cachedTransform.position + localCenter, halfSize, changeDirection);
				break;

			default:
				Debug.LogWarning("Unhandled ColliderType!");
				result = IntersectionType.NotColliding;
				
				break;
		}

		return result;
	}

	/// <summary>
	/// Per-axis separation test: a gap on any one axis means no overlap, and boxes that only touch
	/// faces still count as overlapping.
	/// </summary>
	public bool CheckCameraCollision(Vector3 cameraCollisionMin, Vector3 cameraCollisionMax) {
		if (type == ColliderType.Box) {
			colliderWorldMin = cachedTransform.position + colliderLocalMin;
			colliderWorldMax = cachedTransform.position + colliderLocalMax;
		
			if (cameraCollisionMin.z > colliderWorldMax.z || colliderWorldMin.z > cameraCollisionMax.z) {
				return false;
			}
		
			if (cameraCollisionMin.y > colliderWorldMax.y || colliderWorldMin.y > cameraCollisionMax.y) {
				return false;
			}
		
			if (cameraCollisionMin.x > colliderWorldMax.x || colliderWorldMin.x > cameraCollisionMax.x) {
				return false;
			}
		
			return true;
		} else {
			// Sphere, at the same centre the ray test uses
			Vector3 center = cachedTransform.position + localCenter;
			// Clamping the sphere centre into the camera box gives the box point nearest the
			// centre: centre z 3 against box z from -1 to 1 gives z 1, distance 2, and radius 2
			// gives 4 >= 4, a hit.
			closestPoint.x = Mathf.Clamp(center.x, cameraCollisionMin.x, cameraCollisionMax.x);
			closestPoint.y = Mathf.Clamp(center.y, cameraCollisionMin.y, cameraCollisionMax.y);
			closestPoint.z = Mathf.Clamp(center.z, cameraCollisionMin.z, cameraCollisionMax.z);

			return sqrCameraRadius >= (center - closestPoint).sqrMagnitude;
		}
	}
	
	public void UpdateCollider() {
		tempLossyScale = cachedTransform.lossyScale;

		// If scale.x < 0, size.x < 0
		size = Vector3.Scale(baseSize, tempLossyScale);
		size.x = Mathf.Abs(size.x);
		size.y = Mathf.Abs(size.y);
		
		scaledCenter = Vector3.Scale(baseLocalCenter, tempLossyScale);
		
		// Set first because the 90, 180 and 270 cases below write only x and y; any other angle
		// keeps the earlier x and y.
		localCenter.z = scaledCenter.z;
		
		// Rotate the local center based on Rotation
		switch (Mathf.RoundToInt(cachedTransform.rotation.eulerAngles.z)) {
			case 0:
				localCenter = scaledCenter;
				break;
				
			case 90:
				// A 90-degree turn maps (x, y) to (-y, x), so centre (2, 1) becomes (-1, 2), and
				// width and height trade places.
				localCenter.x = -scaledCenter.y;
				localCenter.y = scaledCenter.x;
				
				float temp = size.x;
				size.x = size.y;
				size.y = temp;
		
				break;
				
			case 180:
				localCenter.x = -scaledCenter.x;
				localCenter.y = -scaledCenter.y;
				
				break;
			
			case 270:
				localCenter.x = scaledCenter.y;
				localCenter.y = -scaledCenter.x;
				
				temp = size.x;
				size.x = size.y;
				size.y = temp;
	
				break;
		}
		
		cameraHalfSize = size / 2;
		
		// Camera bounds come from the size before the fighter diameter is added.
		colliderLocalMin = localCenter - cameraHalfSize;
		colliderLocalMax = localCenter + cameraHalfSize;
		
		// Adding Collider to size for both RayCasts
		size += Vector3.one * Fighter.Instance.ColliderDiameter;
		// This grown half-size is what RayCastBox receives.
		halfSize = size / 2;
	}
}
