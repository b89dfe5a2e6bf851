/*
 * Scene singleton that forwards Twitter start-up and posting to an ATwitterManager. Awake sets
 * Instance, Start passes the key and secret, and Post forwards messages; while manager is null,
 * both do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class SHTwitterManager : MonoBehaviour
{
    private static SHTwitterManager instance;

    private ATwitterManager manager;
    public string twitterConsumerKey = "YOUR_TWITTER_CONSUMER_KEY";
    public string twitterConsumerSecret = "YOUR_TWITTER_CONSUMER_SECRET";

    public static SHTwitterManager Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        instance = this;
    }


    private void Start()
    {
        if (manager != null)
        {
            manager.Start(twitterConsumerKey, twitterConsumerSecret);
        }
    }

    public void Post(string message)
    {
        if (manager != null)
        {
            manager.Post(message);
        }
    }
}

public abstract class ATwitterManager
{
    protected bool loggingIn;
    /// <summary>
    /// Shared state for implementations: a login-in-progress flag and the messages waiting to be
    /// posted.
    /// </summary>
    protected Queue<string> twitterPostQueue = new Queue<string>();

    public abstract void Start(string twitterConsumerKey, string twitterConsumerSecret);
    public abstract void Post(string message);
}
