/*
 * Coordinates the FireDoorNarrowSpot children under one parent so that their random layouts are
 * made together. Start registers the controller with each child door. CreateConfigurations fills a
 * dictionary of per-door configurations, at most once per frame. It runs from whichever comes
 * first, the controller's own Setup or a door calling TryGetDoorConfiguration, so every door
 * asking in the same frame reads from the same set. Alternate doors are allowed to change
 * horizontal position, and the others may only change rotation. The static CreateConfiguration
 * also serves doors that have no controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FireDoorNarrowSpotController : TunnelElement {
    /// <summary>
    /// Holds a door frame's local rotation and the local positions of both door halves and the
    /// sound trigger.
    /// </summary>
    public struct Configuration {
        public Quaternion rotation;
        public Vector3 topLeftDoor;
        public Vector3 bottomRightDoor;
        public Vector3 soundTrigger;

        public Configuration(Quaternion rotation, Vector3 topLeftDoor, Vector3 bottomRightDoor, Vector3 soundTrigger) {
            this.rotation = rotation;
            this.topLeftDoor = topLeftDoor;
            this.bottomRightDoor = bottomRightDoor;
            this.soundTrigger = soundTrigger;
        }

        /// <summary>
        /// Copies the door's recorded initial transforms, which gives a configuration that changes
        /// nothing.
        /// </summary>
        public Configuration(FireDoorNarrowSpot door) {
            this.rotation = door.InitialRotation;
            this.topLeftDoor = door.InitialTopLeftDoorPosition;
            this.bottomRightDoor = door.InitialBottomRightDoorPosition;
            this.soundTrigger = door.InitialSoundTriggerPosition;
        }
    }

    private FireDoorNarrowSpot[] doors = new FireDoorNarrowSpot[2];

    private Dictionary<TunnelElement, Configuration> configurations = new Dictionary<TunnelElement, Configuration>();
    /// <summary>
    /// Frame number of the last fill; -1 means no configurations have been made yet.
    /// </summary>
    private int lastConfigurationCreatedFrame = -1;

    [Range(0, 1)]
    [SerializeField]
    private float changeRotationProbability = 0.5f;
    [Range(0, 1)]
    [SerializeField]
    private float changePositionProbability = 0.5f;

    void Start() {
        // Only direct children that carry a FireDoorNarrowSpot are collected, and each one is told
        // to defer to this controller.
        ArrayList doors = new ArrayList();
        for (int i = 0; i < transform.childCount; ++i) {
            FireDoorNarrowSpot door = transform.GetChild(i).GetComponent<FireDoorNarrowSpot>();
            if (door != null) {
                doors.Add(door);
                door.SetController(this);
            }
        }

        this.doors = (FireDoorNarrowSpot[]) doors.ToArray(typeof(FireDoorNarrowSpot));
    }

    protected override void Setup() {
        base.Setup();

        if (lastConfigurationCreatedFrame != Time.frameCount) {
            CreateConfigurations();
        }
    }

    public bool TryGetDoorConfiguration(FireDoorNarrowSpot door, out Configuration configuration) {
        // Regenerates when the cached set belongs to an earlier frame, so a door whose Setup runs
        // before the controller's still gets a fresh set.
        if (Time.frameCount != lastConfigurationCreatedFrame) {
            CreateConfigurations();
        }

        return configurations.TryGetValue(door, out configuration);
    }

    private void CreateConfigurations() {
        configurations.Clear();
        if (doors.Length == 0) {
            return;
        }

        // The start is 0 or 1 at random. It is clamped to 0 when there is a single door, so that
        // lone door falls on the even parity and may move.
        int start = Mathf.Clamp(UnityEngine.Random.Range(0, 2), 0, doors.Length - 1);
        for (int i = 0; i < doors.Length; ++i) {
            FireDoorNarrowSpot door = doors[i];

            // Doors whose index plus start is even get the full position probability; the others
            // get 0. For example, with two doors and start = 1, door 0 (sum 1) keeps its x and
            // door 1 (sum 2) may move.
            if ((start + i) % 2 == 0) {
                configurations.Add(door, CreateConfiguration(door, changeRotationProbability, changePositionProbability));
            } else {
                configurations.Add(door, CreateConfiguration(door, changeRotationProbability, 0f));
            }
        }

        lastConfigurationCreatedFrame = Time.frameCount;
    }

    public static Configuration CreateConfiguration(FireDoorNarrowSpot door, float rotationProbability, float positionProbability) {
        Configuration configuration = new Configuration(door);

        // Takes the door's current z rotation as rotated when it is +/-90 degrees. DeltaAngle
        // normalizes it, so 270 counts as -90.
        bool rotated = Mathf.Approximately(Mathf.Abs(Mathf.DeltaAngle(0, door.transform.localEulerAngles.z)), 90);
        // With this probability the rotation is re-rolled 50/50 between +90 degrees about forward
        // and none.
        if (Random.value <= rotationProbability) {
            rotated = Random.value < 0.5f;
            configuration.rotation = rotated ? Quaternion.AngleAxis(90, Vector3.forward) : Quaternion.identity;
        }

        if (Random.value <= positionProbability) {
            // A rotated frame only allows positions 0 and 1. An unrotated one also allows -1.
            int start = rotated ? 0 : -1;
            int position = Random.Range(start, 2);
            // Each lane puts the two door halves 0.2 either side of a centre x, with the sound
            // trigger on that centre. For example, position 1 gives 0.8, 1.2 and 1.0.
            switch (position) {
                case -1:
                    configuration.topLeftDoor.x = -1.2f;
                    configuration.bottomRightDoor.x = -0.8f;
                    configuration.soundTrigger.x = -1.0f;
                    break;
                case 0:
                    configuration.topLeftDoor.x = -0.2f;
                    configuration.bottomRightDoor.x = 0.2f;
                    configuration.soundTrigger.x = 0.0f;
                    break;
                case 1:
                    configuration.topLeftDoor.x = 0.8f;
                    configuration.bottomRightDoor.x = 1.2f;
                    configuration.soundTrigger.x = 1.0f;
                    break;
            }
        }

        return configuration;
    }
}
