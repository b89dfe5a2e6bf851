/*
 * Abstract contract for a social service: subclasses supply login state, Start and Update hooks,
 * posting, and score calls that report back through the callback delegates with a success flag.
 */
using System;

public abstract class AFacebookManager {
    public delegate void CallbackPostScore(bool success);
    
    public delegate void CallbackGetScores(bool success, HighScoreEntry[] highScores);
    
    public abstract bool IsLoggedIn {get;}
    
    public abstract string UserId {get;}
    
    public abstract void Start();
    
    public abstract void Update();
    
    public abstract void Login();
    
    public abstract void Logout();
    
    /// <summary>
    /// Plain text post; the link, link name, image and caption slots are all passed as null.
    /// </summary>
    public void Post(String message) {
        PostLinkAndImage(message, null, null, null, null);
    }
    
    public abstract void PostLinkAndImage(String message, String link, String linkName, String linkToImage, String caption);
    
    public abstract void PostScore(int score, CallbackPostScore callback);
    
    public abstract void GetScores(CallbackGetScores callback);
}
