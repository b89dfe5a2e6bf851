/*
 * Builds lookup tables from a serialized list of CharacterScript entries and tracks which
 * character is selected. In Awake it maps each Character to its script, dock fighter and game
 * fighter, then picks the selected character saved in GameDatabase. ChangeCharacter shows the
 * chosen character's dock fighter with its landing gear, passes its exhaust color to GameManager,
 * and hides every other dock fighter. DoUpdate forwards per-frame updates to the eye target and
 * the selected script. Instance is assigned in Awake, so it stays null until this component has
 * awoken.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CharacterManager :  MonoBehaviour {

	static CharacterManager instance;
	
	public static CharacterManager Instance { get { return instance; }}
	
	private Dictionary<Character, CharacterScript> characterScripts = new Dictionary<Character, CharacterScript>();
	public Dictionary<Character, CharacterScript> CharacterScripts { get { return characterScripts;  } set { characterScripts = value; }}
	
	[SerializeField]
	private List<Character> characterKeysEditorOnly = new List<Character>();
	public List<Character> CharacterKeysEditorOnly { get { return characterKeysEditorOnly; } set { characterKeysEditorOnly = value;}}
	
	[SerializeField]
	private List<CharacterScript> characterScriptsEditorOnly = new List<CharacterScript>();
	public List<CharacterScript> CharacterScriptsEditorOnly { get { return characterScriptsEditorOnly; } set { characterScriptsEditorOnly = value;}}
	
	Dictionary<Character, FighterCore> dockFighterScripts = new Dictionary<Character, FighterCore>();
	
	Dictionary<Character, FighterCore> gameFighterScripts = new Dictionary<Character, FighterCore>();
	
	public Dictionary<Character, FighterCore> DockFighterScripts { get { return dockFighterScripts; } 
		private set { }}
	public Dictionary<Character, FighterCore> GameFighterScripts { get { return gameFighterScripts; } 
		private set { }}
	
	void Awake()
	{
		instance = this;
		foreach(CharacterScript script in characterScriptsEditorOnly)
		{ 
			// Dictionary.Add throws on a repeated key, so each character may appear only once in
			// the serialized list.
			characterScripts.Add(script.character, script);
			dockFighterScripts.Add(script.character, script.dockFighter);
			gameFighterScripts.Add(script.character, script.gameFighter);
		}
		
		// The saved selection must have an entry in the list, or this lookup throws
		// KeyNotFoundException during Awake.
		selectedCharacter = CharacterScripts[GameDatabase.Instance.SelectedCharacter];
	}
	
	CharacterScript selectedCharacter;
	
	public EyeTarget eyeTarget;

	public void ChangeCharacter(Character newCharacter)
	{
		// newCharacter must be one of the keys built in Awake.
		selectedCharacter = characterScripts[newCharacter];
	
		selectedCharacter.ChangeCharacter(true);
		selectedCharacter.DoUpdate();
		selectedCharacter.dockFighter.IsVisible = true;
		selectedCharacter.dockFighter.ShowLandingGear(true);
		
		GameManager.Instance.ChangeExhaustColor(CharacterScripts[newCharacter].exhaustColor);
		
		// Every other character is switched off, so exactly one dock fighter is left visible.
		foreach(var character in CharacterScripts.Keys)
			if (character != newCharacter){
				characterScripts[character].ChangeCharacter(false);
				CharacterScripts[character].dockFighter.IsVisible = false;
				CharacterScripts[character].dockFighter.ShowLandingGear(false);
			}
	}
	
	
	public void DoUpdate()
	{
		eyeTarget.DoUpdate();
		// selectedCharacter is first set in Awake, so this must not run before Awake.
		selectedCharacter.DoUpdate();
	}
	
	public void ShowLandingGear(bool show)
	{
		selectedCharacter.dockFighter.ShowLandingGear(show);
	}
	
	public CharacterScript GetCharacter(Character character)
	{
		return characterScripts[character];
	}
}
