using UnityEngine;

/// <summary>
/// Marker attribute with no members; it only tags fields for a property drawer.
/// </summary>
public class DirectionAttribute : PropertyAttribute {}
