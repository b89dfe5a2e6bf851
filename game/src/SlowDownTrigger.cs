using UnityEngine;

public class SlowDownTrigger : InteractiveElement
{
	/// <summary>
	/// Holds serialized settings only; this class adds no behaviour.
	/// </summary>
	public LocalizedString localizedTutorialText;
	
	//EditorFix: Converted Direction to bit array
    [DirectionAttribute]
    public Direction restrictionsMask;
	
	//EditorFix: Converted Orientation type to bit array
	// 0 = no ignore
	// 1 = check Horizontal
	// 2 = check Vertical
	// 3 = check both
	public bool testIgnoreCondition;
	public Orientation ignoreOrientation;
}
