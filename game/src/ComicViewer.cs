/*
 * Slides a comic into view and back out, and places the comic camera for the screen's aspect
 * ratio. SwitchComic is a coroutine: it plays the animation, moves comicTransform from entryPos to
 * showPos, holds for four seconds, plays the animation again and moves the comic on to exitPos.
 */
using UnityEngine;
using System.Collections;

public class ComicViewer : MonoBehaviour {
	
	public Material comicMaterial;
	public Transform comicCamTransform;
	
	public Animation animation;
	public Transform comicTransform;
	public Transform entryPos;
	public Transform exitPos;
	public Transform showPos;
	
	private float entryTime = 0;
	private float exitTime = 0;
	
	

	// Use this for initialization
	void Start () {
		SetComicCam();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public IEnumerator SwitchComic ()
	{
		entryTime = 0;		
		animation.Play();
		
		do{
			// Scaling by 3 makes each slide last about a third of a second. Vector3.Lerp clamps
			// its factor, so an overshooting last frame still ends exactly on the target.
			entryTime += Time.deltaTime * 3f;
			comicTransform.localPosition = Vector3.Lerp(entryPos.localPosition, showPos.localPosition, entryTime);
			yield return null;
		}while(entryTime < 1);	
		
		exitTime = 0;		
		yield return new WaitForSeconds(4); //wait to show off the comic
		animation.Play();
		
		do{
			exitTime += Time.deltaTime * 3f;
			comicTransform.localPosition = Vector3.Lerp(showPos.localPosition, exitPos.localPosition, exitTime);
			yield return null;
		}while(exitTime < 1);
		
		yield return null;
	}
	
	private void SetComicCam ()
	{
		ScreenAspectRatio ratio = SFTools.GetAspectRatio();		
		switch(ratio) {
			case ScreenAspectRatio.AR3by4:
				comicCamTransform.localPosition = new Vector3(0, 0, 0.0433946f);
				break;
			case ScreenAspectRatio.AR2by3:
				comicCamTransform.localPosition = new Vector3(0, 0, 0);
				break;
			case ScreenAspectRatio.AR9by16:
				comicCamTransform.localPosition = new Vector3(0f, -0.05281305f, -0.3191821f);
				break;
			case ScreenAspectRatio.AR9by15:
				comicCamTransform.localPosition = new Vector3(0f, -0.05281305f, -0.3191821f);
				break;
			// Any ratio not listed reuses the 9:16 camera placement.
			default:
				goto case ScreenAspectRatio.AR9by16;
		}
	}
}
