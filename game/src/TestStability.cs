/*
 * Runs an automated loop through the menus and a short run while the on-screen button has it
 * switched on. Update starts the coroutine for the current state only when none is running. Each
 * coroutine ends by changing state, so a later frame starts the other one. The main menu pass
 * visits settings, comic and shop and then opens the briefing. The briefing pass starts a run,
 * pauses, counts down, pauses again and returns to the main menu.
 */
using UnityEngine;
using System.Collections;

public class TestStability : MonoBehaviour 
{
	private bool hasState;
	private bool isPlaying;
	
	private void OnGUI()
	{
		// The button can start the loop only from the main menu, but it can stop the loop at any
		// time.
		GUI.enabled = isPlaying || GameManager.Instance.CurrentState == State.MainMenu;
		if (GUI.Button(new Rect(0,64,256,64), isPlaying ? "Stop" : "Play")) 
		{
			isPlaying = !isPlaying;
			if (!isPlaying) 
			{
				hasState = false;
				StopAllCoroutines();
			}
		}
		GUI.enabled = true;
	}
	
	private void Update()
	{
		if (!isPlaying || hasState) return;
		
		State state = GameManager.Instance.CurrentState;
		
		switch (state) 
		{
		case State.MainMenu:
			StartCoroutine(DoMainMenu());
			break;
		case State.Briefing:
			StartCoroutine(DoBriefing());
			break;
		}
		
	}
	
	private IEnumerator DoBriefing()
	{
		// Set before the first yield, which runs inside StartCoroutine, so Update cannot start a
		// second coroutine meanwhile.
		hasState = true;
		
		yield return new WaitForSeconds(2);
		GameDatabase.Instance.UpdateActiveBoosts();
		GameManager.Instance.StartRun();
		
		yield return new WaitForSeconds(4);
		GameManager.Instance.Pause();
		float t = Time.realtimeSinceStartup;
		// Waiting on realtimeSinceStartup keeps the two-second hold going even if pausing stops
		// scaled time, which WaitForSeconds depends on.
		while (Time.realtimeSinceStartup - t < 2f) {
			yield return null;
		}
		CharacterManager.Instance.ShowLandingGear( true );
		SoundManager.Instance.PlaySound( GUIManager.Instance.commonGUI.standardClick, false, 1f,(int)SoundManager.Channel.Interface );
		GameManager.Instance.ChangeState(State.Countdown);

		yield return new WaitForSeconds(3);
		GameManager.Instance.Pause();
		t = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - t < 2f) {
			yield return null;
		}
		SoundManager.Instance.PlaySound( GUIManager.Instance.commonGUI.closeClick, false, 1f, (int)SoundManager.Channel.Interface );
		
		GameDatabase.Instance.ResetActiveBoosts();
		CharacterManager.Instance.ShowLandingGear(true);
		LevelManager.Instance.ResetGems();
		
		GameManager.Instance.ChangeState(State.MainMenu);
		
		yield return null;
		// Cleared one frame after returning to the main menu, so Update then picks up the new
		// state.
		hasState = false;
	}
	
	private IEnumerator DoMainMenu()
	{
		hasState = true;	
		
		yield return null;
		GameManager.Instance.ChangeState(State.Settings);
		yield return null;
		SoundManager.Instance.ToggleSound();
		yield return new WaitForSeconds(2);
		
		if (GameDatabase.Instance.Tutorial) {
			GameDatabase.Instance.ToggleFlag(DBFlags.Tutorial);
			yield return new WaitForSeconds(2);
		}
		
		GameManager.Instance.GoBack();
		yield return new WaitForSeconds(0.5f);
		
		GameManager.Instance.ChangeState(State.Comic);
		yield return new WaitForSeconds(2);
		GameManager.Instance.GoBack();
		yield return new WaitForSeconds(0.5f);
		
		GameManager.Instance.ChangeState(State.Shop);
		yield return new WaitForSeconds(2);
		GameManager.Instance.GoBack();
		yield return new WaitForSeconds(0.5f);
		
		GameManager.Instance.ChangeState(State.Briefing);
	
		yield return null;
		hasState = false;
	}
}
