/*
 * Maps the hardware back key, read as Escape on release, to the game's own navigation. An open
 * popup is handled first; otherwise the current GameManager state decides the action, from
 * quitting at the main menu to pausing a running game.
 */
using UnityEngine;
using System;

public class WP8BackButton : MonoBehaviour {

	private static bool isStarted;
	private static bool isPressed = false;

	void Awake() {
		isStarted = true;
	}
		
	
	void Update() {
		// GetKeyUp fires once per release, so holding the key does not repeat the action.
		if (Input.GetKeyUp(KeyCode.Escape)) {
			HandleBackButton();
		}
	}

	public static void Pressed() {
		if (isStarted) {
			isPressed = true;
		}
	}

	void HandleBackButton() {
		if (GUIManager.Instance != null && GUIManager.Instance.drawPopup != null) {
			DoPopup();
		}
		else {
			DoBack();
		}
	}

	void DoPopup() {
		Delegate[] invocationList = GUIManager.Instance.drawPopup.GetInvocationList();
		// Only a popup with a single drawing delegate is handled; with several attached, nothing
		// happens and the popup stays open.
		if(invocationList.Length!=1) return;
		
		// Popups are recognised by the name of their drawing method, so renaming DrawNeedGemsPopup
		// or DrawContinuePopUp stops this match; any other single popup is simply closed.
		if(invocationList[0].Method.Name.Equals("DrawNeedGemsPopup")){
			GUIManager.Instance.CancelNeedGemsPopup();
		} else if(invocationList[0].Method.Name.Equals("DrawContinuePopUp")) {
			GameManager.Instance.EndGame();
		}
		
		GUIManager.Instance.drawPopup = null;
	}
	
	void DoBack() {
		switch(GameManager.Instance.CurrentState){
		case State.MainMenu:
			Application.Quit();
			break;
			
		case State.Settings:
		case State.Briefing:
		case State.Credits:
		case State.Comic:
			SoundManager.Instance.PlaySound(GUIManager.Instance.commonGUI.closeClick, false, 1, 128);
			GameManager.Instance.ChangeState(State.MainMenu);
			break;
			
		// GemShop and Friends return to whatever state GoBack restores, not to a fixed state.
		case State.GemShop:
			SoundManager.Instance.PlaySound(GUIManager.Instance.commonGUI.closeClick, false, 1, 128);
			GameManager.Instance.GoBack();
			break;
			
		case State.Shop:
			SoundManager.Instance.PlaySound(GUIManager.Instance.commonGUI.closeClick, false, 1,128);
			GUIManager.Instance.CharacterSelectionBack();
			break;
			
		case State.Game:
		case State.Countdown:
			SoundManager.Instance.PlaySound(GUIManager.Instance.commonGUI.standardClick, false, 1,128);
			GameManager.Instance.Pause();
			break;
			
		case State.GameOver:
			SoundManager.Instance.PlaySound(GUIManager.Instance.commonGUI.standardClick, false, 1, 128);
			GUIManager.Instance.tallyGemsCount = true;
			GUIManager.Instance.tallyLifepodsCount = true;
			GameManager.Instance.ChangeState(State.MainMenu);
			break;
			
		case State.Paused:
			SoundManager.Instance.PlaySound(GUIManager.Instance.commonGUI.closeClick, false, 1, 128);
			// Resuming from pause goes through Countdown rather than straight back to Game.
			GameManager.Instance.ChangeState(State.Countdown);
			break;
			
		case State.Reward:
			GUIManager.Instance.RewardClicked();
			break;
			
		case State.Friends:
			SoundManager.Instance.PlaySound(GUIManager.Instance.commonGUI.closeClick, false, 1, 128);
			GameManager.Instance.GoBack();
			break;
			
		case State.HighScore:
			SoundManager.Instance.PlaySound(GUIManager.Instance.commonGUI.standardClick, false, 1, 128);
			GameManager.Instance.ChangeState(State.GameOver);
			RewardManager.Instance.ShowComicFrame(false);
			break;

		//Do nothing if the buttons are not accessible.
		case State.Crash:
			break;
			
		case State.SpecialOffer:
		case State.MissionComplete:
		case State.Joyride:
			Debug.Log("Entered state <"+GameManager.Instance.CurrentState+">, which isen't supported!");
			break;
		}
	}
}
