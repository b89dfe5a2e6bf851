using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One section of the tunnel. Its elements hand it their actions, sorted here by the method's
/// name, and it runs them at its stages: set up over two frames after it is placed, then update
/// and late update every frame, clear when the tunnel is cleared, tear down when it is recycled.
/// </summary>
public class TubeSegment : MonoBehaviour
{
	public float length = 20f;

	private List<Action> setupActions = new List<Action>();
	private List<Action> postSetupActions = new List<Action>();
	private List<Action> updateActions = new List<Action>();
	private List<Action> lateUpdateActions = new List<Action>();
	private List<Action> clearActions = new List<Action>();
	private List<Action> tearDownActions = new List<Action>();
	private NewSegmentState state = NewSegmentState.Done;
	private PowerupPickup powerupPickup;

	public PowerupPickup PowerupPickup {
		get { return powerupPickup; }
		set { powerupPickup = value; }
	}

	internal NewSegmentState State {
		get { return state; }
	}

	public void AddAction(Action action) {
		switch (action.Method.Name) {
		case "Setup":
			setupActions.Add(action);
			break;
		case "PostSetup":
			postSetupActions.Add(action);
			break;
		case "DoUpdate":
			updateActions.Add(action);
			break;
		case "DoLateUpdate":
			lateUpdateActions.Add(action);
			break;
		case "Clear":
			clearActions.Add(action);
			break;
		case "TearDown":
			tearDownActions.Add(action);
			break;
		default:
			Debug.LogWarning("Tube segment " + name + " has no stage for " + action.Method.Name);
			break;
		}
	}

	internal void Place(float z) {
		transform.position = new Vector3(0, 0, z);
		gameObject.SetActive(true);
		state = NewSegmentState.Setup;
	}

	internal void DoUpdate() {
		switch (state) {
		case NewSegmentState.Setup:
			Run(setupActions);
			state = NewSegmentState.LateSetup;
			break;
		case NewSegmentState.LateSetup:
			Run(postSetupActions);
			state = NewSegmentState.Done;
			break;
		default:
			Run(updateActions);
			break;
		}
	}

	internal void DoLateUpdate() {
		if (state == NewSegmentState.Done) {
			Run(lateUpdateActions);
		}
	}

	internal void Clear() {
		Run(clearActions);
	}

	internal void TearDown() {
		Run(tearDownActions);
		powerupPickup = null;
		gameObject.SetActive(false);
	}

	private static void Run(List<Action> actions) {
		for (int i = 0; i < actions.Count; i++) {
			actions[i]();
		}
	}
}
