/*
 * Holds a character in a pose: Start stops its animation, and every frame turns each eye transform
 * toward lookTarget.
 */
using UnityEngine;

public class CharacterPoseScript : MonoBehaviour
{
		public Character character;
		public string characterName;
		public Transform[] eyes;
		public Transform lookTarget;

		private void Start ()
		{
				animation.Stop ();
		}

		private void Update ()
		{
				foreach (Transform eye in eyes) {
						eye.LookAt (lookTarget);
				}
		}
}
