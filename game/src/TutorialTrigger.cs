using UnityEngine;

public class TutorialTrigger : InteractiveElement
{
	//EditorFix: Converted Orientation type to bit array
	// 0 = no ignore
	// 1 = check Horizontal
	// 2 = check Vertical
	// 3 = check both
	public Orientation ignoreOrientation;
	
	/// <summary>
	/// Holds serialized settings only; this class adds no behaviour.
	/// </summary>
	public TutorialMessage tutorialMessage;
}
