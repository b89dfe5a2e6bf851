/*
 * Presents the selected fighter on the new-high-score screen. Start gathers the game's fighter
 * scripts into an array and parents the selected one under the main fighter's rotation transform.
 * SetVisibility(true) moves a fighter onto the bobbing transform and starts the animation, sound,
 * warp object and speed particles; SetVisibility(false) reparents it back and turns the warp
 * object and particles off. DoUpdate drives the bobbing and is not a Unity message, so its owner
 * must call it each frame.
 */
using UnityEngine;

public class HighScoreScreen : MonoBehaviour
{
	FighterCore[] fighters;

	public Transform bobbingTransform;
	public Transform auxMovementTransform;
	public Transform auxRotationTransform;
	float bobbingTime;
	
	public Animation animationRoot;
	
	public GameObject warpEffectObj;
	public AudioClip newHighScoreSound;
	
	public ParticleSystem speedEffectParticles;

	void Start ()
	{
		// The array follows the dictionary's key enumeration order, and SetVisibility picks
		// fighters by their position in it.
		fighters = new FighterCore[CharacterManager.Instance.GameFighterScripts.Count];
		int index = 0;
		foreach (Character character in CharacterManager.Instance.GameFighterScripts.Keys) {
			fighters [index] = CharacterManager.Instance.GameFighterScripts [character];
			index ++;
		}
		
		SetVisibility (false, (int)GameDatabase.Instance.SelectedCharacter);
	}
	
	public void SetVisibility (bool visible, int selectedFighter)
	{
		if (visible) {
			fighters [selectedFighter].IsVisible = visible;
			fighters [selectedFighter].ShowTrail (false);
			fighters [selectedFighter].transform.parent = bobbingTransform;
			fighters [selectedFighter].transform.localPosition = Vector3.zero;
			fighters [selectedFighter].transform.localRotation = Quaternion.identity;
			fighters [selectedFighter].transform.localScale = Vector3.one;
			animationRoot.Play ();
			SoundManager.Instance.PlaySound (newHighScoreSound, false, 1f);
		} else {
			fighters [selectedFighter].transform.parent = Fighter.Instance.animationRotationTransform;
			fighters [selectedFighter].transform.localPosition = Vector3.zero;
			fighters [selectedFighter].transform.localRotation = Quaternion.identity;
			fighters [selectedFighter].transform.localScale = Vector3.one;
		}
		
		warpEffectObj.SetActive (visible);
		speedEffectParticles.enableEmission = visible;
	}
	
	public void DoUpdate ()
	{
		Fighter.Instance.FighterBobbing (8f, 0.32f, auxMovementTransform, auxRotationTransform);
	}
}
