using UnityEngine;

/// <summary>
/// The EMP boost on the docked ship. It is placed for the screen it is seen from (0 main menu,
/// 1 briefing) and glows in the selected pilot's exhaust colour.
/// </summary>
public class DockEffectEMP : DockBoostEffect {

	public Transform[] orientations;
	public Renderer[] exhaustRenderers;
	public Color[] exhaustColors = new Color[4];

	public void SetOrientationIndex(int index)
	{
		transform.position = orientations[index].position;
		transform.rotation = orientations[index].rotation;
	}

	public void ChangeExhaustColor(ExhaustColor exhaustColor)
	{
		foreach (Renderer exhaustRenderer in exhaustRenderers) {
			exhaustRenderer.material.color = exhaustColors[(int)exhaustColor];
		}
	}
}
