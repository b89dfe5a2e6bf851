/*
 * Wraps the Facebook SDK for login, score reading and writing, and feed posting. Start initializes
 * the SDK, and once it is initialized or logged in, scores are fetched and the player's Facebook
 * score is reconciled with the locally stored high score. Feed posts are queued and sent only
 * while logged in, so posting while logged out starts a login whose callback flushes the queue.
 * Score calls keep the caller's callback in a field, and the SDK response handler calls it later.
 */
using System;
using System.Collections.Generic;
using Facebook;
using UnityEngine;

public class FacebookManagerIOS : AFacebookManager
{
    private CallbackGetScores getScoresCallback;
    private CallbackPostScore postScoreCallback;

    /// <summary>
    /// Pending feed posts: flushed by PostMessages after a login, cleared if login returns an
    /// error, and kept if the player cancels.
    /// </summary>
    private Queue<Dictionary<string, string>> facebookPostQueue = new Queue<Dictionary<string, string>>();

    public override bool IsLoggedIn
    {
        get
        {
            return FB.IsLoggedIn;
        }
    }

    public override string UserId
    {
        get
        {
            // Falls back to the ID that OnInitComplete stored in GameDatabase when the SDK reports
            // an empty string.
            return FB.UserId != string.Empty ? FB.UserId : GameDatabase.Instance.FacebookUserID;
        }
    }

    public override void Start()
    {
        FB.Init(OnInitComplete);
    }

    private void OnInitComplete()
    {
        // Stores the SDK user ID so UserId has a value later; when a session already exists,
        // scores are fetched straight away.
        GameDatabase.Instance.FacebookUserID = FB.UserId;

        if (FB.IsLoggedIn)
        {
            GetScores(LoginGetScoresCallback);
        }
    }

    public override void Login()
    {
        FB.Login("publish_actions", LoginCallback);
    }

    private void LoginCallback(FBResult result)
    {
        if (result.Error != null)
        {
            Debug.Log("Facebook login failed: " + result.Error + "\nClearing message queue.");
            facebookPostQueue.Clear();

            GUIManager.Instance.ShowMessage(Localized.MESSAGE_FACEBOOKFAILED);
            // Clearing first drops every delegate on the multicast popup, so only the error popup
            // remains.
            GUIManager.Instance.drawPopup = null;
            GUIManager.Instance.drawPopup = GUIManager.Instance.DrawErrorFBConnect;
        }
        else if (!FB.IsLoggedIn)
        {
            Debug.Log("Login cancelled by Player");

            GUIManager.Instance.drawPopup = null;
            // Assigned after clearing, so the += leaves the error popup as the only delegate.
            GUIManager.Instance.drawPopup += GUIManager.Instance.DrawErrorFBConnect;
        }
        else
        {
            Debug.Log("Logged in to Facebook");
            GUIManager.Instance.ShowWaitingPopup(PopupWaitingText.RetrievingFacebookHighScore);
            GetScores(LoginGetScoresCallback);
            // Sends any posts that PostLinkAndImage queued while logged out.
            PostMessages();
        }
    }

    private void LoginGetScoresCallback(bool success, HighScoreEntry[] entries)
    {
        if (success)
        {
            for (int i = 0; i < entries.Length; i++)
            {
                HighScoreEntry entry = entries[i];
                // Only the player's own entry is reconciled: a higher Facebook score replaces the
                // local one, otherwise the local high score is posted back to Facebook.
                if (entry.userId.Equals(UserId))
                {
                    if (entry.score > GameDatabase.Instance.HighScore)
                    {
                        GameDatabase.Instance.HighScore = entry.score;
                    }
                    else
                    {
                        entry.score = GameDatabase.Instance.HighScore;
                        PostScore(GameDatabase.Instance.HighScore, LoginPostScoreCallback);
                    }
                    break;
                }
            }
            HighScoreManager.Instance.CallbackUpdateHighScores(success, entries);
        }
        else
        {
            // On failure, a single entry for the player with the local high score and rank 1 is
            // used in place of the list.
            entries = new[] { new HighScoreEntry(FB.UserId, "Me", GameDatabase.Instance.HighScore, 1, true) };

            Debug.LogWarning("Failed to retrieve high scores from Facebook after login!");
        }

        // Reports success even after a failed fetch so the high score list still shows the
        // fallback entry, then closes the waiting popup.
        HighScoreManager.Instance.CallbackUpdateHighScores(true, entries);
        GUIManager.Instance.drawPopup = null;
    }

    private void LoginPostScoreCallback(bool success)
    {
    }

    public override void Logout()
    {
        FB.Logout();
    }

    public override void PostScore(int score, CallbackPostScore callback)
    {
        // Only one callback is held, so a later PostScore made before the response arrives
        // replaces it.
        postScoreCallback = callback;

        Dictionary<string, string> parameters = new Dictionary<string, string>() { { "score", score.ToString() } };
        FB.API("/me/scores", HttpMethod.POST, PostScoreCallback, parameters);
    }

    private void PostScoreCallback(FBResult result)
    {
        postScoreCallback(result.Error == null);
    }

    public override void GetScores(CallbackGetScores callback)
    {
        getScoresCallback = callback;
        FB.API("/" + FB.AppId + "/scores", HttpMethod.GET, GetScoresCallback);
    }

    private void GetScoresCallback(FBResult result)
    {
        List<HighScoreEntry> entries = new List<HighScoreEntry>();
        if (result.Error == null)
        {
            // Expects a top-level object whose data list holds items with user.id, user.name and a
            // numeric score; the score arrives as long and is narrowed to int. Rank is list
            // position plus one, so the third item gets rank 3.
            var jsonObject = EveryplayMiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
            if (jsonObject == null)
            {
                Debug.Log("Failed to process high scores!" + result.Text);
                getScoresCallback(false, entries.ToArray());
                return;
            }
            var data = (List<object>)jsonObject["data"];

            for (int i = 0; i < data.Count; ++i)
            {
                var item = (Dictionary<string, object>)data[i];

                var userDict = (Dictionary<string, object>)item["user"];
                var userId = (string)userDict["id"];
                var userName = (string)userDict["name"];
                var score = (int)(long)item["score"];
                entries.Add(new HighScoreEntry(userId, userName, score, i + 1, false));
            }
        }
        else if (result.Error.Contains("400"))
        {
            Logout();
            HighScoreManager.Instance.Reset();
        }

        getScoresCallback(result.Error == null, entries.ToArray());
    }

    public override void PostLinkAndImage(string message, string link, string linkName,
        string linkToImage, string caption)
    {
        // Without a link only the message is sent; with one, the link, name, picture and caption
        // go along.
        facebookPostQueue.Enqueue(link == null ? new Dictionary<string, string>() { { "message", message } } :
            new Dictionary<string, string>() { { "message", message }, { "link", link }, { "name", linkName }, { "picture", linkToImage }, { "caption", caption } });

        if (FB.IsLoggedIn)
            PostMessages();
        else
            Login();
    }

    private void PostMessages()
    {
        // Each dequeued post is its own request, and completionHandler reports each result
        // separately.
        while (facebookPostQueue.Count > 0)
            FB.API("me/feed", HttpMethod.POST, completionHandler, facebookPostQueue.Dequeue());
    }

    private void completionHandler(FBResult result)
    {
        // Removes the waiting popup delegate whether the post succeeded or failed.
        GUIManager.Instance.drawPopup -= GUIManager.Instance.DrawWatingPopup;

        if (result.Error != null)
        {
            Debug.LogError("Failed to post to Facebook: " + result.Error);
            GUIManager.Instance.ShowMessage(Localized.MESSAGE_FACEBOOKFAILED);
        }
        else
        {
            GUIManager.Instance.ShowMessage(Localized.MESSAGE_FACEBOOKSUCCESS);
        }
    }

    public override void Update()
    {
    }
}
