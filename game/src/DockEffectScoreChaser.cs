/*
 * Dock boost effect that shows or hides a score chaser, using a mesh matched to the selected
 * character.
 */
using UnityEngine;

public class DockEffectScoreChaser : DockBoostEffect {

	public GameObject scoreChaser;
	public MeshFilter scoreChaserMeshFilter;
	public ParticleSystem particleEffect;
	public Mesh[] scoreChasers; 
	
	public override void SetActive(bool value)
	{
		// The three particles are emitted whether the effect is being turned on or off.
		particleEffect.Emit(3);
		// The enum value is used as the index, so the array needs one mesh per character, in enum
		// order.
		scoreChaserMeshFilter.mesh = scoreChasers[(int)GameDatabase.Instance.SelectedCharacter];
		scoreChaser.SetActive(value);
	}
}
