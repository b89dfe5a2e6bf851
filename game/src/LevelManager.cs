using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the endless tunnel. Tube sections are taken from the level segments in turn, each
/// giving a tube set for the loops completed so far, placed one after another ahead of the ship,
/// moved toward it at GameManager.Speed and recycled once they are behind. During a joy ride the
/// JoyRideManager's gem trail stands in for the tunnel.
/// </summary>
public class LevelManager : MonoBehaviour
{
	private static LevelManager instance;
	public static LevelManager Instance { get { return instance; } }

	public LevelSegment[] levelSegments;
	// Played before the level while the tutorial is on.
	public LevelSegment tutorialSegment;
	public float startDistance = 30f;														/* Where the first section starts, ahead of the ship */
	public float viewDistance = 150f;														/* Sections are added until the tunnel reaches this far */
	public float recycleDistance = 20f;														/* A section is recycled once its end is this far behind */
	[Range(0, 1)]
	public float powerupChance = 0.3f;														/* Chance that a new section carries a power-up */
	public float joyRideSpeedFactor = 2f;
	// Chances of yellow and red gems over the distance travelled; blue gems take the rest.
	public AnimationCurve yellowGemChance = new AnimationCurve(new Keyframe(0, 0.1f), new Keyframe(5000, 0.3f));
	public AnimationCurve redGemChance = new AnimationCurve(new Keyframe(0, 0.02f), new Keyframe(5000, 0.1f));

	[HideInInspector]
	public List<PowerupPickup> powerupPickups = new List<PowerupPickup>();

	private List<TubeSegment> activeSegments = new List<TubeSegment>();
	private Queue<TubeSegment> pendingPrefabs = new Queue<TubeSegment>();
	private Dictionary<TubeSegment, Stack<TubeSegment>> pool = new Dictionary<TubeSegment, Stack<TubeSegment>>();
	private Dictionary<TubeSegment, TubeSegment> prefabOf = new Dictionary<TubeSegment, TubeSegment>();
	private List<TunnelElementCollider> tunnelColliders = new List<TunnelElementCollider>();
	private List<TunnelElementCollider> joyRideColliders = new List<TunnelElementCollider>();
	private List<TunnelElementCollider> noColliders = new List<TunnelElementCollider>();
	private bool collidersChanged;
	private int nextLevelSegment;
	private int completedLoops;
	private bool tutorialPending;
	private bool joyRiding;

	public int CompletedLoops { get { return completedLoops; } }
	public bool JoyRiding { get { return joyRiding; } }
	public float JoyRideSpeedIncreaseFactor { get { return joyRiding ? joyRideSpeedFactor : 1f; } }

	void Awake() {
		instance = this;
	}

	void Update() {
		if (GameManager.Instance.CurrentState != State.Game) {
			return;
		}
		float moveDelta = GameManager.Instance.Speed * Time.deltaTime;
		if (joyRiding) {
			JoyRideManager.Instance.DoUpdate(moveDelta);
		}

		foreach (TubeSegment segment in activeSegments) {
			segment.transform.position += Vector3.back * moveDelta;
			NewSegmentState stage = segment.State;
			segment.DoUpdate();
			if (stage == NewSegmentState.Setup && !joyRiding && Random.value < powerupChance) {
				SpawnPowerup(segment);
			}
			// A section's colliders count once it is set up; by then they have started.
			collidersChanged |= stage == NewSegmentState.LateSetup;
		}

		while (activeSegments.Count > 0 && activeSegments[0].transform.position.z + activeSegments[0].length < -recycleDistance) {
			Recycle(activeSegments[0]);
			activeSegments.RemoveAt(0);
		}
		// While the trail is renewed the joy ride fills the screen; once it stops, the tunnel
		// comes back behind the last gems.
		if (!joyRiding || !JoyRideManager.Instance.RenewTrail) {
			FillTunnel();
		}

		powerupPickups.Clear();
		foreach (TubeSegment segment in activeSegments) {
			if (segment.PowerupPickup != null) {
				powerupPickups.Add(segment.PowerupPickup);
			}
		}
	}

	void LateUpdate() {
		if (GameManager.Instance.CurrentState != State.Game) {
			return;
		}
		foreach (TubeSegment segment in activeSegments) {
			segment.DoLateUpdate();
		}
	}

	/// <summary>
	/// Group 0 holds the colliders of the tunnel's set-up sections, group 1 the joy ride trail's
	/// while it is on.
	/// </summary>
	public List<TunnelElementCollider> GetLevelColliders(int group) {
		if (group == 1) {
			if (!joyRiding) {
				return noColliders;
			}
			if (joyRideColliders.Count == 0) {
				joyRideColliders.AddRange(JoyRideManager.Instance.TunnelElementColliders);
			}
			return joyRideColliders;
		}
		if (collidersChanged) {
			collidersChanged = false;
			tunnelColliders.Clear();
			foreach (TubeSegment segment in activeSegments) {
				if (segment.State == NewSegmentState.Done) {
					tunnelColliders.AddRange(segment.GetComponentsInChildren<TunnelElementCollider>());
				}
			}
		}
		return tunnelColliders;
	}

	/// <summary>
	/// Band widths of blue and yellow gems for a trail at z; red gems take what is left.
	/// </summary>
	public float[] GemChances(float z) {
		float distance = GameManager.Instance.CleanDistance + z;
		float yellow = yellowGemChance.Evaluate(distance);
		float red = redGemChance.Evaluate(distance);
		return new float[] { 1f - yellow - red, yellow };
	}

	/// <summary>
	/// Switches the joy ride on or off, at the peak of the camera's flash.
	/// </summary>
	public void JoyRide() {
		joyRiding = !joyRiding;
		if (joyRiding) {
			RecycleAll();
			JoyRideManager.Instance.SetupGemTrail();
		} else {
			JoyRideManager.Instance.HideGemTrail();
			JoyRideManager.Instance.ResetBend();
		}
	}

	public void ClearTunnel() {
		foreach (TubeSegment segment in activeSegments) {
			segment.Clear();
		}
	}

	public void ClearMines() {
		foreach (TubeSegment segment in activeSegments) {
			foreach (Mine mine in segment.GetComponentsInChildren<Mine>()) {
				mine.ClearMine();
			}
		}
	}

	/// <summary>
	/// Returns gems pulled off by the magnet to their sections.
	/// </summary>
	public void ResetGems() {
		foreach (TubeSegment segment in activeSegments) {
			foreach (SpaceGem gem in segment.GetComponentsInChildren<SpaceGem>()) {
				gem.Reset();
			}
		}
	}

	/// <summary>
	/// Takes the tunnel down and ends a joy ride.
	/// </summary>
	public void CleanUp() {
		RecycleAll();
		if (joyRiding) {
			joyRiding = false;
			JoyRideManager.Instance.HideGemTrail();
			JoyRideManager.Instance.ResetBend();
		}
	}

	/// <summary>
	/// Starts a new run's tunnel from the first level segment.
	/// </summary>
	public void Reset() {
		CleanUp();
		completedLoops = 0;
		nextLevelSegment = 0;
		pendingPrefabs.Clear();
		foreach (LevelSegment levelSegment in levelSegments) {
			levelSegment.Reset();
		}
		tutorialPending = GameDatabase.Instance.Tutorial && tutorialSegment != null && tutorialSegment.tubeSets.Length > 0;
		if (tutorialPending) {
			tutorialSegment.Reset();
		}
		FillTunnel();
	}

	private void FillTunnel() {
		float nextZ = startDistance;
		if (activeSegments.Count > 0) {
			TubeSegment last = activeSegments[activeSegments.Count - 1];
			nextZ = last.transform.position.z + last.length;
		} else if (joyRiding) {
			nextZ = viewDistance;
		}
		while (nextZ < viewDistance || activeSegments.Count == 0) {
			TubeSegment segment = Take(NextPrefab());
			segment.Place(nextZ);
			activeSegments.Add(segment);
			collidersChanged = true;
			nextZ += segment.length;
		}
	}

	private TubeSegment NextPrefab() {
		while (pendingPrefabs.Count == 0) {
			TubeSet tubeSet;
			if (tutorialPending) {
				tutorialPending = false;
				tubeSet = tutorialSegment.GetTubeSet();
			} else {
				tubeSet = levelSegments[nextLevelSegment].GetTubeSet();
				nextLevelSegment++;
				if (nextLevelSegment == levelSegments.Length) {
					nextLevelSegment = 0;
					completedLoops++;
				}
			}
			foreach (TubeSegment prefab in tubeSet.tubeSegments) {
				pendingPrefabs.Enqueue(prefab);
			}
		}
		return pendingPrefabs.Dequeue();
	}

	private TubeSegment Take(TubeSegment prefab) {
		Stack<TubeSegment> free;
		if (pool.TryGetValue(prefab, out free) && free.Count > 0) {
			return free.Pop();
		}
		TubeSegment segment = (TubeSegment)Instantiate(prefab);
		prefabOf[segment] = prefab;
		return segment;
	}

	private void Recycle(TubeSegment segment) {
		segment.TearDown();
		TubeSegment prefab = prefabOf[segment];
		if (!pool.ContainsKey(prefab)) {
			pool[prefab] = new Stack<TubeSegment>();
		}
		pool[prefab].Push(segment);
		collidersChanged = true;
	}

	private void RecycleAll() {
		foreach (TubeSegment segment in activeSegments) {
			Recycle(segment);
		}
		activeSegments.Clear();
		powerupPickups.Clear();
	}

	private void SpawnPowerup(TubeSegment segment) {
		PowerupPickup pickup = segment.GetComponentInChildren<PowerupPickup>();
		PowerupSpawnPoint[] spawnPoints = segment.GetComponentsInChildren<PowerupSpawnPoint>();
		if (pickup != null && spawnPoints.Length > 0) {
			pickup.SpawnPowerup(spawnPoints[Random.Range(0, spawnPoints.Length)].transform, segment);
		}
	}
}
