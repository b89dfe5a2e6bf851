/*
 * Draws the icon named in the call at the object's position in the editor Scene view.
 */
using UnityEngine;

public class Jydekrog : MonoBehaviour {
	void OnDrawGizmos (){
	   Gizmos.DrawIcon(transform.position, "JydekrogIcon.png",true);    
	}
}
