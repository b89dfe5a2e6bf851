/*
 * Calls the static RateApp method of the Java AppRater class, passing a fixed package name.
 */
using UnityEngine;

public class RateAppManager : MonoBehaviour
{
	public static void Rate()
	{
		using (AndroidJavaClass rateManager = new AndroidJavaClass("AppRater"))
		{
			rateManager.CallStatic("RateApp", "com.example.spaceheads");
		}
	}
}
