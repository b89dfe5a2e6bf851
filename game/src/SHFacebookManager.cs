/*
 * Forwards Facebook login, posting and score calls to an iOS backend created in Awake. Each call
 * and lifecycle hook checks that backend for null, and without it IsLoggedIn reports false and
 * UserId reports an empty string. On resuming from pause, it removes the waiting-popup drawer from
 * GUIManager when that drawer is the only popup being drawn.
 */
using UnityEngine;
using Facebook;

public class SHFacebookManager : MonoBehaviour
{
	private static SHFacebookManager instance;
	private AFacebookManager manager;
	
	public static SHFacebookManager Instance
	{
		get
		{
			return instance;
		}
	}

	public bool IsLoggedIn
	{
		get
		{
			return manager != null && manager.IsLoggedIn;
		}
	}

	public string UserId
	{
		get
		{
			return manager != null ? manager.UserId : string.Empty;
		}
	}

	private void Awake()
	{
		instance = this;
		manager = new FacebookManagerIOS();
	}

	private void Start()
	{
		if(manager != null)
			manager.Start();
	}

	private void Update()
	{
		if(manager != null)
			manager.Update();
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		// Delegate equality compares invocation lists, so this holds only when drawPopup is
		// exactly DrawWatingPopup on that GUIManager. A combination with other popups is left
		// alone.
		if (!pauseStatus && GUIManager.Instance.drawPopup != null && GUIManager.Instance.drawPopup == new GUIManager.DrawPopup(GUIManager.Instance.DrawWatingPopup))
		{
			GUIManager.Instance.drawPopup -= GUIManager.Instance.DrawWatingPopup;
		}
	}

	public void Login()
	{
		if(manager != null)
			manager.Login();
	}

	public void Logout()
	{
		if(manager != null)
			manager.Logout();
	}

	public void Post(string message)
	{
		if(manager != null)
			manager.Post(message);
	}
	
	public void PostLinkAndImage(string message, string link, string linkName, string linkToImage, string caption)
	{
		if(manager != null)
			manager.PostLinkAndImage(message, link, linkName, linkToImage, caption);
	}

	public void PostScore(int score, AFacebookManager.CallbackPostScore callback)
	{
		if(manager != null)
			manager.PostScore(score, callback);
	}

	public void GetScores(AFacebookManager.CallbackGetScores callback)
	{
		if(manager != null)
			manager.GetScores(callback);
	}
}
