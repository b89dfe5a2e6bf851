/*
 * In Setup, gives each child tunnel element, 50/50, either no world rotation or -90 degrees about
 * z. UpdateColliders is then called so that the colliders follow the new orientation.
 */
using UnityEngine;

public class RandomizeRotation : TunnelElement {
 private static Quaternion rotated90Degree = Quaternion.Euler(0, 0, -90);
 private static Quaternion identity = Quaternion.identity;
	
 protected override void Setup() {
  foreach (TunnelElement element in tunnelElements) {
   element.transform.rotation = Random.value > 0.5f ? identity : rotated90Degree;
   element.UpdateColliders();
  }
 }
}
