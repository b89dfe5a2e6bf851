using UnityEngine;

public class LeaderboardManager : MonoBehaviour
{
    public string[] leaderboardIDs;

    #region Singleton

    // Singleton instance.
    private static LeaderboardManager instance = null;

    /// <summary>
    /// Gets the instance of the LeaderboardManager.
    /// </summary>
    /// <value>The instance of the LeaderboardManager.</value>
    public static LeaderboardManager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Called when the script instance is being loaded.
    /// </summary>
    void Awake()
    {
        // A duplicate destroys its GameObject. Instance is set only on the surviving object, and
        // it stays null until that object's Awake has run.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(this);

        instance = this;
    }

    #endregion

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {
    }

    /// <summary>
    /// Reports the score.
    /// </summary>
    public void ReportScore()
    {
    }
}
