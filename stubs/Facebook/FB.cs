// Stand-in for the Facebook SDK for Unity, a sign-in and social service that is not rebuilt here.
// FB signs in one local user at once, keeps the sign-in in the device's storage (PlayerPrefs) across
// launches as the SDK keeps its session, and answers the Graph requests the game makes (the app's
// scores, posting a score, posting to the feed) from what was posted in this run, kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Facebook;

public delegate void InitDelegate ();
public delegate void FacebookDelegate (FBResult result);

public class FBResult
{
	public FBResult (string text, string error)
	{
		Text = text;
		Error = error;
	}
	public string Text { get; private set; }
	public string Error { get; private set; }
}

public sealed class FB
{
	const string localUserId = "100001", localUserName = "Me", sessionKey = "FacebookStandIn_LoggedIn";
	static readonly Dictionary<string, int> scores = new Dictionary<string, int> ();
	static int feedPosts;

	/// <summary>
	/// Always "0" here, so the app's scores are asked for at "0/scores"; the SDK gives the app's
	/// configured ID.
	/// </summary>
	public static string AppId { get { return "0"; } }
	public static bool IsLoggedIn { get { return PlayerPrefs.GetInt (sessionKey, 0) == 1; } }
	public static string UserId { get { return IsLoggedIn ? localUserId : string.Empty; } }

	public static void Init (InitDelegate onInitComplete)
	{
		if (onInitComplete != null)
			onInitComplete ();
	}

	public static void Login (string scope, FacebookDelegate callback)
	{
		// Signs in at once and ignores scope; the SDK shows a login dialog that asks for the
		// permissions named in scope.
		PlayerPrefs.SetInt (sessionKey, 1);
		if (callback != null)
			callback (new FBResult ("{\"is_logged_in\":true,\"user_id\":\"" + localUserId + "\"}", null));
	}

	public static void Logout () { PlayerPrefs.SetInt (sessionKey, 0); }

	public static void API (string query, HttpMethod method, FacebookDelegate callback) { API (query, method, callback, new Dictionary<string, string> ()); }
	public static void API (string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData)
	{
		FBResult result = Answer (query.TrimStart ('/'), method, formData ?? new Dictionary<string, string> ());
		if (callback != null)
			callback (result);
	}

	static FBResult Answer (string path, HttpMethod method, Dictionary<string, string> form)
	{
		if (!IsLoggedIn)
			return new FBResult ("", "400 Bad Request: an active access token must be used");
		if (path == "me/scores" && method == HttpMethod.POST) {
			int score;
			if (!form.ContainsKey ("score") || !int.TryParse (form ["score"], NumberStyles.Integer, CultureInfo.InvariantCulture, out score))
				return new FBResult ("", "400 Bad Request: score is missing");
			scores [localUserId] = score;
			Debug.Log ("Facebook: score " + score + " posted");
			return new FBResult ("true", null);
		}
		// Only scores posted in this run are listed, each under the local user's id and name; the
		// Graph API lists the scores of the user and their friends.
		if (path == AppId + "/scores" && method == HttpMethod.GET) {
			List<object> data = new List<object> ();
			List<KeyValuePair<string, int>> sorted = new List<KeyValuePair<string, int>> (scores);
			sorted.Sort ((a, b) => b.Value.CompareTo (a.Value));
			foreach (KeyValuePair<string, int> kv in sorted)
				data.Add (new Dictionary<string, object> {
					{ "user", new Dictionary<string, object> { { "id", kv.Key }, { "name", localUserName } } },
					{ "score", (long)kv.Value }
				});
			return new FBResult (EveryplayMiniJSON.Json.Serialize (new Dictionary<string, object> { { "data", data } }), null);
		}
		if (path == "me/feed" && method == HttpMethod.POST) {
			feedPosts++;
			Debug.Log ("Facebook: posted to the feed: " + (form.ContainsKey ("message") ? form ["message"] : ""));
			return new FBResult ("{\"id\":\"" + localUserId + "_" + feedPosts + "\"}", null);
		}
		return new FBResult ("", "404 Not Found: " + method + " " + path);
	}
}

namespace Facebook
{
	public enum HttpMethod { GET, POST }

	public interface IFacebook
	{
	}

	public class IOSFacebook : MonoBehaviour, IFacebook
	{
	}

	public abstract class CompiledFacebookLoader : MonoBehaviour
	{
		protected abstract IFacebook fb { get; }
	}
}

namespace Facebook.FB
{
	public static class FBComponentFactory
	{
		public static T GetComponent<T> () where T : MonoBehaviour
		{
			GameObject go = new GameObject ("FacebookObject");
			UnityEngine.Object.DontDestroyOnLoad (go);
			return go.AddComponent<T> ();
		}
	}
}
