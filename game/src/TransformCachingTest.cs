/*
 * Replaces the transform property with one that works only once. The first get logs a warning,
 * stores gameObject.transform through the setter and returns it. Any later get logs an error and
 * returns backupTransform, so the second log in Start reads backupTransform.
 */
using UnityEngine;

public class TransformCachingTest : MonoBehaviour
{
	int getCount;
	public Transform backupTransform;
	Transform cachedTransform;
	Transform transform
	{
		get {
			if (getCount != 0) {
				Debug.LogError ("DO'H!!!");
				return backupTransform;	
			}
			
			++getCount;
			
			Debug.LogWarning ("Get called for the " + getCount + ". time");
			
	        transform = base.gameObject.transform;
	        return cachedTransform;
		}
		
	    set {
	        cachedTransform = value;
	    }		
	}
	
    void Start()
    {
        Debug.Log( "I'll be at " + transform.position + " if you need me" );
        Debug.Log( "I'm the one facing this way " + transform.rotation );
    }
}
