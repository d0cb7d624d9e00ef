using UnityEngine;

/// <summary>
/// Holds the display settings for Leaderboard to read through the getters below; it does no
/// drawing itself.
/// </summary>
public class LeaderboardInit : MonoBehaviour
{
    protected static LeaderboardInit _Instance = null;
    public static LeaderboardInit Instance
    {
        get { return _Instance; }
    }

    [Tooltip("Main content with all scores objects.")]
    [SerializeField]
    private GameObject content;

    [SerializeField]
    private string userName;

    [SerializeField]
    private string userScore;

    [Tooltip("How many entries do you want? OVER9000!")]
    [SerializeField]
    private int maxEntries;

    [SerializeField]
    private Color yourScoreColorNickname;

    private Leaderboard _leaderboardManager;

    private void Awake()
    {
        if (_Instance == null)
            _Instance = this;
    }
    
    void Start()
    {
        // Assumes Leaderboard has set its Instance in its own Awake; if none exists this
        // throws.
        _leaderboardManager = Leaderboard.Instance;

        _leaderboardManager.ShowLeaderboard();
    }

    public GameObject Content()
    {
        return content;
    }

    public string UserName()
    {
        return userName;
    }

    public string UserScore()
    {
        return userScore; 
    }

    public int MaxEntries()
    {
        return maxEntries;
    }

    public Color ColorNickname()
    {
        return yourScoreColorNickname;
    }
}
