/*
 * Empty marker attribute deriving from PropertyAttribute, holding no data.
 */
using UnityEngine;

public class AchievementEventTypeAttribute : PropertyAttribute
{
}
