// The tunnel's prefabs: tube sections built from the game's own TunnelElement classes, with box
// colliders for what the ship hits and sphere colliders for what it picks up, and the joy ride's gem.
using UnityEngine;
using static SceneTools;

static partial class Scenes
{
	/// <summary>
	/// Numbered like Textures: Meshes("Gem", 3) gives Gem0, Gem1 and Gem2.
	/// </summary>
	static Mesh[] Meshes (string name, int count)
	{
		Mesh[] m = new Mesh[count];
		for (int i = 0; i < count; i++)
			m [i] = new Mesh { name = name + i };
		return m;
	}

	static Material[] Materials (string name, int count)
	{
		Material[] m = new Material[count];
		for (int i = 0; i < count; i++)
			m [i] = new Material ((Shader)null) { name = name + i };
		return m;
	}

	/// <summary>
	/// Builds a visible object at localPosition under parent, then adds the element to it. Set
	/// writes the two serialized fields by name and throws if T has no such field. The hit sound
	/// lasts 0.3 s and is named after the object plus Hit.
	/// </summary>
	static T Element<T> (string name, Transform parent, Vector3 localPosition, ElementType type) where T : InteractiveElement
	{
		GameObject go = Obj (name, parent);
		go.transform.localPosition = localPosition;
		Visible (go, name);
		T element = go.AddComponent<T> ();
		Set (element, "type", type);
		Set (element, "collisionSound", Clip (name + "Hit", 0.3f));
		return element;
	}

	/// <summary>
	/// Each collider made here is paired with a TunnelElementCollider on the same object.
	/// LevelManager gathers those from set-up sections in GetLevelColliders.
	/// </summary>
	static void BoxCollider (InteractiveElement element, Vector3 size)
	{
		element.gameObject.AddComponent<BoxCollider> ().size = size;
		element.gameObject.AddComponent<TunnelElementCollider> ();
	}

	public static SpaceGem Gem (string name, Transform parent, Vector3 localPosition)
	{
		SpaceGem gem = Element<SpaceGem> (name, parent, localPosition, ElementType.SpaceGem);
		Visible (Obj ("Glow", gem.transform), "Space Gem Glow");
		// Reuses the MeshFilter that Visible added to the gem. The gem meshes and glow materials
		// come three of each.
		gem.meshFilter = gem.GetComponent<MeshFilter> ();
		gem.gemMeshes = Meshes ("Gem", 3);
		gem.glowMaterials = Materials ("Space Gem Glow", 3);
		gem.gameObject.AddComponent<SphereCollider> ().radius = 0.3f;
		gem.gameObject.AddComponent<TunnelElementCollider> ();
		return gem;
	}

	/// <summary>
	/// The length set here is what FillTunnel adds to find where the next section starts. The
	/// visible Tube child carries the TunnelWall and its two wall meshes.
	/// </summary>
	static TubeSegment Section (string name, float length)
	{
		TubeSegment segment = Add<TubeSegment> (name);
		segment.length = length;
		Visible (Obj ("Tube", segment.transform), name + "Tube").gameObject.AddComponent<TunnelWall> ().meshes = Meshes (name + "Wall", 2);
		return segment;
	}

	// A trail of gems down one lane, a power-up spawn point and the section's power-up.
	static TubeSegment GemSection (string name, float x, int gems)
	{
		TubeSegment segment = Section (name, 30f);
		Trail trail = Add<Trail> ("Trail", segment.transform);
		trail.transform.localPosition = new Vector3 (x, 0, 0);
		// Gems sit 4 apart from z 4, so five gems run from 4 to 20, all before the power-up at 26
		// in a 30-long section.
		for (int i = 0; i < gems; i++)
			Gem ("Gem" + i, trail.transform, new Vector3 (0, 0, 4 + i * 4));
		// LevelManager.SpawnPowerup chooses at random among a section's PowerupSpawnPoint
		// children, here the only one, at the trail's x. It hands that point's transform to the
		// section's PowerupPickup.
		Obj ("SpawnPoint", segment.transform).AddComponent<PowerupSpawnPoint> ().transform.localPosition = new Vector3 (x, 0, 26);
		PowerupPickup pickup = Element<PowerupPickup> ("Powerup", segment.transform, new Vector3 (0, 0, 26), ElementType.DoubleScore);
		Set (pickup, "powerUpMeshes", Meshes ("Powerup", 5));
		Set (pickup, "multiplierMeshes", Meshes ("Multiplier", 2));
		pickup.highlightTransform = Obj ("Highlight", pickup.transform).transform;
		pickup.powerUpTransform = pickup.transform;
		pickup.gameObject.AddComponent<SphereCollider> ().radius = 0.4f;
		// The pickup keeps the TunnelElementCollider, not the SphereCollider, as its
		// sphereCollider.
		pickup.sphereCollider = pickup.gameObject.AddComponent<TunnelElementCollider> ();
		return segment;
	}

	// A block filling the middle lane, where a frontal hit crashes, and a soft one in the left
	// lane, which only grazes.
	static TubeSegment ObstacleSection (string name)
	{
		TubeSegment segment = Section (name, 30f);
		// Both blocks are at z 20, the hard one at x 0 and the soft one at x -1, each with a unit
		// box.
		BoxCollider (Element<InteractiveElement> ("Block", segment.transform, new Vector3 (0, 0, 20), ElementType.Static), new Vector3 (1, 1, 1));
		BoxCollider (Element<InteractiveElement> ("SoftBlock", segment.transform, new Vector3 (-1, 0, 20), ElementType.SoftStatic), new Vector3 (1, 1, 1));
		return segment;
	}

	// A narrow spot to roll through, a mine field and an electric beam.
	static TubeSegment HazardSection (string name)
	{
		// Forty long: the narrow spot at z 10, the mines at 25, and the beam at 35.
		TubeSegment segment = Section (name, 40f);
		NarrowSpot spot = Element<NarrowSpot> ("NarrowSpot", segment.transform, new Vector3 (0, 1, 10), ElementType.NarrowSpot);
		spot.orientation = Orientation.Vertical;
		BoxCollider (spot, new Vector3 (1, 1, 0.5f));
		MineDistributor mines = Add<MineDistributor> ("Mines", segment.transform);
		mines.transform.localPosition = new Vector3 (0, 0, 25);
		mines.mineSoundSource = mines.gameObject.AddComponent<AudioSource> ();
		mines.mineSoundSource.clip = Clip ("MineHum", 2f);
		for (int i = 0; i < 3; i++) {
			// All three mines sit at the distributor's origin. Each gets a visible explosion
			// child, a lightning transform and a collider box of 0.8.
			Mine mine = Element<Mine> ("Mine" + i, mines.transform, Vector3.zero, ElementType.Static);
			mine.explosionEffect = Add<ExplosionEffect> ("Explosion", mine.transform);
			Visible (mine.explosionEffect.gameObject, "Explosion");
			mine.lightningTransform = Obj ("Lightning", mine.transform).transform;
			BoxCollider (mine, new Vector3 (0.8f, 0.8f, 0.8f));
		}
		ElectricBeam beam = Element<ElectricBeam> ("Beam", segment.transform, new Vector3 (0, -1, 35), ElementType.EletricBeam);
		BoxCollider (beam, new Vector3 (3, 0.2f, 0.2f));
		// The vertex and colour arrays have the same length, 20, as a Mesh needs for per-vertex
		// colours.
		beam.lightningMesh = new Mesh { name = "Lightning", vertices = new Vector3[20], colors = new Color[20] };
		return segment;
	}

	// The tutorial: triggers that show messages, slow down and restrict moves.
	static TubeSegment TutorialSection (string name)
	{
		TubeSegment segment = Section (name, 60f);
		// Deep enough that the ship is still inside when the slow-down has stopped time.
		SlowDownTrigger slow = Element<SlowDownTrigger> ("SwipeLeft", segment.transform, new Vector3 (0, 0, 20), ElementType.SlowDownTrigger);
		slow.localizedTutorialText = Localized.GAME_SWIPELEFT;
		// Masks swipes right, up and down and both taps, which leaves the left swipe the text asks
		// for.
		slow.restrictionsMask = Direction.Right | Direction.Up | Direction.Down | Direction.TapToVertical | Direction.TapToHorizontal;
		// The box is 20 deep around z 20, so it spans z 10 to 30.
		BoxCollider (slow, new Vector3 (3, 3, 20));
		TutorialTrigger done = Element<TutorialTrigger> ("Done", segment.transform, new Vector3 (0, 0, 50), ElementType.TutorialTrigger);
		done.tutorialMessage = TutorialMessage.Done;
		BoxCollider (done, new Vector3 (3, 3, 2));
		return segment;
	}

	static GameObject Prefab (GameObject go)
	{
		// Includes inactive children. Each behaviour is its own owner, so its missing references
		// are created under itself before Host.Prefab takes the object.
		foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour> (true))
			Fill (b, b);
		return Host.Prefab (go);
	}

	static TubeSet SetOf (string name, int introduceAtLoop, params TubeSegment[] segments)
	{
		// Each section object is turned into a prefab once. The set holds the TubeSegment
		// components that were passed in.
		foreach (TubeSegment s in segments)
			Prefab (s.gameObject);
		return new TubeSet { name = name, introduceAtLoop = introduceAtLoop, tubeSegments = segments };
	}

	static void BuildTunnel (LevelManager level, JoyRideManager joyRide, Transform root)
	{
		// LevelManager takes these segments in turn and counts a loop after the last one. The
		// Hazards set has introduceAtLoop 1.
		level.levelSegments = new[] {
			new LevelSegment { name = "Opening", tubeSets = new[] { SetOf ("Gems", 0, GemSection ("GemsLeft", -1, 5), GemSection ("GemsMiddle", 0, 3)) } },
			new LevelSegment { name = "Blocks", tubeSets = new[] { SetOf ("Block", 0, ObstacleSection ("Block")), SetOf ("Hazards", 1, HazardSection ("Hazards")) } },
		};
		// Blue gems only, so that a trail's count is its value.
		level.yellowGemChance = Curve (0, 0, 1, 0);
		level.redGemChance = Curve (0, 0, 1, 0);
		// Played before the level segments while the tutorial is on.
		level.tutorialSegment = new LevelSegment { name = "Tutorial", tubeSets = new[] { SetOf ("Tutorial", 0, TutorialSection ("Tutorial")) } };
		// The gem is built with no parent, so it is a root object before it becomes a prefab.
		joyRide.spaceGemPrefab = Prefab (Gem ("JoyRideGem", null, Vector3.zero).gameObject);
		joyRide.Mats = Materials ("Bend", 1);
		joyRide.redGemChance = 0.2f;
		joyRide.bendLimit = new Vector2 (0.1f, 0.1f);
	}
}
