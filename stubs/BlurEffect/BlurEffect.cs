// Stand-in for the Unity standard assets' BlurEffect, an image effect on a camera. Nothing is
// rendered here, so it only holds whether it is enabled.
using UnityEngine;

public class BlurEffect : MonoBehaviour
{
}
