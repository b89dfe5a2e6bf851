using UnityEngine;

/// <summary>
/// Holds only a direction mask; this class adds no behaviour.
/// </summary>
public class MovementRestrictionTrigger : InteractiveElement
{
	//EditorFix: Converted Direction to bit array
    [DirectionAttribute]
    public Direction restrictionsMask;
}
