/*
 * Applies a rotation and horizontal door layout to a narrow fire door, then restores the original
 * layout when TearDown runs. Start finds the two door children and the sound trigger by name and
 * records their initial transforms. If a FireDoorNarrowSpotController has registered itself
 * through SetController, Setup asks it for this door's configuration; that lets sibling doors be
 * arranged together, and the initial layout is used when the controller has no entry. Without a
 * controller, the door builds its own random configuration with its own probabilities.
 */
using UnityEngine;

public class FireDoorNarrowSpot : TunnelElement {
    /// <summary>
    /// Null until SetController is called. While null, Setup randomizes this door on its own.
    /// </summary>
    private FireDoorNarrowSpotController controller;
    private Transform topLeftDoor;
    private Transform bottomRightDoor;
    private Transform soundTrigger;

    public Quaternion InitialRotation { get; private set; }
    public Vector3 InitialTopLeftDoorPosition { get; private set; }
    public Vector3 InitialBottomRightDoorPosition { get; private set; }
    public Vector3 InitialSoundTriggerPosition { get; private set; }

    [SerializeField]
    [Range(0, 1)]
    private float changeRotationProbability = 0.5f;
    [SerializeField]
    [Range(0, 1)]
    private float changePositionProbability = 0.5f;

    void Start() {
        for (int i = 0; i < transform.childCount; ++i) {
            Transform child = transform.GetChild(i);
            // Children are matched by exact name. Any child with another name is treated as the
            // sound trigger, and the last such child wins.
            if (child.name.Equals("Left/Top Door"))
            {
                topLeftDoor = child;
            }
            else if (child.name.Equals("Right/Bottom Door"))
            {
                bottomRightDoor = child;
            }
            else
            {
                soundTrigger = child;
            }
        }

        // These captured values serve as the baseline for the controller's Configuration(door)
        // constructor and for TearDown.
        InitialRotation = transform.localRotation;
        InitialTopLeftDoorPosition = topLeftDoor.localPosition;
        InitialBottomRightDoorPosition = bottomRightDoor.localPosition;
        InitialSoundTriggerPosition = soundTrigger.localPosition;
    }

    protected override void Setup() {
        base.Setup();

        FireDoorNarrowSpotController.Configuration configuration;
        if (controller != null) {
            // A false result means the controller holds no entry for this door, and the door then
            // keeps its initial layout.
            if (!controller.TryGetDoorConfiguration(this, out configuration)) {
                configuration = new FireDoorNarrowSpotController.Configuration(this);
            }
        } else {
            configuration = FireDoorNarrowSpotController.CreateConfiguration(this, changeRotationProbability, changePositionProbability);
        }

        transform.localRotation = configuration.rotation;
        topLeftDoor.localPosition = configuration.topLeftDoor;
        bottomRightDoor.localPosition = configuration.bottomRightDoor;
        soundTrigger.localPosition = configuration.soundTrigger;
    }

    void TearDown() {
        // Puts every transform back to the values captured in Start, so the next Setup starts from
        // the same baseline.
        transform.localRotation = InitialRotation;
        topLeftDoor.localPosition = InitialTopLeftDoorPosition;
        bottomRightDoor.localPosition = InitialBottomRightDoorPosition;
        soundTrigger.localPosition = InitialSoundTriggerPosition;
    }

    public void SetController(FireDoorNarrowSpotController controller) {
        this.controller = controller;
    }

    protected override void AddActions(TubeSegment parent) {
        base.AddActions(parent);
        parent.AddAction(TearDown);
    }
}
