/*
 * Keeps three active missions, one each of pickup, score and moves, plus a single tutorial mission
 * that replaces them while the tutorial is unfinished. Start initializes every mission with its
 * type and index, then groups the arrays in MissionType order so that casts of 0 to 2 index them.
 * It then restores or draws the active missions from GameDatabase. Gameplay events reach the
 * active missions through HandleEvent, and completed missions are replaced through NewMission,
 * which raises that type's level and stores the new index.
 */
using UnityEngine;

public class MissionsManager : MonoBehaviour {
	
	private static MissionsManager instance;
	
	public Mission[] pickupMissions;
	public Mission[] scoreMissions;
	public Mission[] movesMissions;	
	
	private Mission[][] missions;
	private Mission[] currentMissions;
	
	public Mission TutorialMission;
	
	public static MissionsManager Instance {
		get { return instance; }
	}
	
	public Mission[] CurrentMissions {
		get { return currentMissions; }
	}
	
	private void Awake () {
		instance	= this;		
	}
	
	private void Start () {
		for (int i = 0; i < pickupMissions.Length; i++) {
			pickupMissions[i].Initialize(MissionType.Pickup, i);
		}
		
		for (int i = 0; i < scoreMissions.Length; i++) {
			scoreMissions[i].Initialize(MissionType.Score, i);
		}
		
		for (int i = 0; i < movesMissions.Length; i++) {
			movesMissions[i].Initialize(MissionType.Moves, i);
		}
		
		TutorialMission.Initialize(MissionType.Tutorial, 0);
		
		missions	= new Mission[][] {pickupMissions, scoreMissions, movesMissions};
		
		SetupMissions();
	}
	
	public void HandleEvent (MissionEventType missionEvent, int value = 1) {
		if (!GameDatabase.Instance.Tutorial) {
			foreach (Mission mission in currentMissions) {
				mission.HandleEvent(missionEvent, value);	
			}
		}
	}
	
	private void SetupMissions () {
		currentMissions	= new Mission[3];
		
		for (int i = 0; i <3; i++) {
			// A stored index of 0xff means no mission is saved for that slot, so one is drawn.
			if (GameDatabase.Instance.CurrentMissions[i] == 0xff) {
				NewMission((MissionType) i);
			} else {
				currentMissions[i]		= missions[i][GameDatabase.Instance.CurrentMissions[i]];
				currentMissions[i].Setup();
			}
		}
	}
	
	public void ResetCurrentMissions () {
		if (GameDatabase.Instance.Tutorial && !GameDatabase.Instance.TutorialCompleted) {
			// An array length of 1 marks tutorial mode; CheckForCompletedMissions and the else
			// branch test it the same way.
			if (currentMissions.Length != 1) {
				currentMissions		= new Mission[1];
				currentMissions[0]= TutorialMission;
				currentMissions[0].SetLevel(1);
				currentMissions[0].Setup();
			} 
		} else {
			if (currentMissions.Length == 1) {
				SetupMissions();
			} else {
				for (int i = 0; i < 3; i++) {
					currentMissions[i].Reset();
				}
			}
		}
	}
	
	public void CheckForCompletedMissions () {
		if (currentMissions.Length != 1) {
			for (int i = 0; i < 3; i++) {
				if (currentMissions[i].Completed) {	
					NewMission((MissionType)i);
				}
			}
		}
	}
	
	public void NewMission (MissionType missionType) {
		int idx				= (int) missionType;
		int missionLevel	= GameDatabase.Instance.MissionTypeLevel[idx];
		int missionIdx		= 0;
		
		// Draws until the mission's introduceMissionAt is at most the type's level, so missions
		// unlock as the level rises.
		do {
			missionIdx	= Random.Range(0, missions[idx].Length);
		} while(missionLevel < missions[idx][missionIdx].introduceMissionAt);
		
		// The level rises with every new mission of this type, and the chosen index is persisted.
		GameDatabase.Instance.MissionTypeLevel[idx]++;
		GameDatabase.Instance.SetCurrentMission(missionType, missionIdx);
		
		currentMissions[idx]	= missions[idx][missionIdx];
		currentMissions[idx].Setup();
	}
}
