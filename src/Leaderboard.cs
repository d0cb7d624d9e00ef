/*
 * Fills a scene's score list from an online leaderboard and sends new scores to it, using Steam on
 * Windows and macOS and Unity's Social API on phones. Awake picks the platform and starts Steam;
 * Start connects to the board and asks for a refresh. On Steam, each request registers a
 * CallResult handler, and that handler runs only when Update pumps callbacks. A download copies
 * ranked entries into a buffer and writes names and scores into the rows under the content object.
 * On phones, every read or write first authenticates the local user, then works through nested
 * callbacks.
 */
using UnityEngine;
using Steamworks;
using System.Collections.Generic;
using System;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.UI;

public class Leaderboard : MonoBehaviour
{
    [HideInInspector]
    public enum Platform
    {
        Computer,
        iPhone,
        Android
    };

    /// <summary>
    /// The first instance to wake becomes the shared Instance. Later copies keep running but are
    /// not reachable through it.
    /// </summary>
    protected static Leaderboard _Instance = null;
    public static Leaderboard Instance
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

    [HideInInspector]
    public Platform applicationPlatform;

    [Header("Steam properties:")]
    [SerializeField]
    private string steamLeaderboardName;

    /// <summary>
    /// This handle is set only when OnFindLeaderboard succeeds. Uploads and downloads pass whatever
    /// value it holds when they are called.
    /// </summary>
    private SteamLeaderboard_t m_CurrentLeaderboard;

    /// <summary>
    /// These cached enum values choose global ranking for downloads and keep-best scoring for
    /// uploads.
    /// </summary>
    private ELeaderboardDataRequest k_ELeaderboardDataRequestGlobal = ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal;
    private ELeaderboardUploadScoreMethod k_ELeaderboardUploadScoreMethodKeepBest = ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest;

    private CallResult<LeaderboardFindResult_t> m_callResultFindLeaderboard = new CallResult<LeaderboardFindResult_t>();
    private CallResult<LeaderboardScoreUploaded_t> m_callResultUploadScore = new CallResult<LeaderboardScoreUploaded_t>();
    private CallResult<LeaderboardScoresDownloaded_t> m_callResultDownloadScore = new CallResult<LeaderboardScoresDownloaded_t>();

    /// <summary>
    /// Buffer that OnDownloadSteamScore fills from index 0 up to maxEntries - 1.
    /// ShowSteamScoresInView then reads it back in the same order.
    /// </summary>
    private LeaderboardEntry_t[] m_leaderboardEntries = new LeaderboardEntry_t[100];
    private int m_nLeaderboardEntries;

    private bool m_steamInitialized;

    [Header("iOS properties:")]
    [SerializeField]
    private string iOSLeaderboardName;

    [Header("Android properties:")]
    [SerializeField]
    private string androidLeaderboardName;

    /// <summary>
    /// Runs before Start, so the platform and the Steam state are known before any leaderboard call
    /// is made.
    /// </summary>
    private void Awake()
    {
        if (_Instance == null)
            _Instance = this;

        if(Application.platform == RuntimePlatform.WindowsEditor ||
           Application.platform == RuntimePlatform.WindowsPlayer ||
           Application.platform == RuntimePlatform.OSXEditor ||
           Application.platform == RuntimePlatform.OSXPlayer)
        {
            // The result decides whether Update pumps Steam callbacks and whether the Steam upload
            // and download methods do anything.
            m_steamInitialized = SteamAPI.Init();
            applicationPlatform = Platform.Computer;
        }

        else if(Application.platform == RuntimePlatform.Android)
        {
            applicationPlatform = Platform.Android;
        }

        else if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            applicationPlatform = Platform.iPhone;
        }

        Debug.Log("Game is running on: " + applicationPlatform);
    }

    // Use this for initialization
    void Start () 
    {
        // iPhone needs no setup here, because Social.localUser is authenticated later, when each
        // request is made.
        switch(applicationPlatform)
        {
            case Platform.Computer:
                InitializeSteamLeaderboard(steamLeaderboardName);
                break;

            case Platform.Android:
                InitializeGooglePlayPlugin();
                break;

            case Platform.iPhone:
                break;

            default:
                break;
        }

        // On desktop this is followed by a second refresh from OnFindLeaderboard once the board
        // handle arrives.
        ShowLeaderboard();
    }

    // Update is called once per frame
    void Update () 
    {
        // CallResult handlers such as OnFindLeaderboard only fire from inside RunCallbacks, so
        // skipping this pump leaves Steam requests unanswered.
        if(m_steamInitialized)
        {
            SteamAPI.RunCallbacks();
        }
    }

    /// <summary>
    /// STEAM SECTION
    /// </summary>
    public void InitializeSteamLeaderboard(string name)
    {
        // The lookup is asynchronous. The returned call handle is tied to OnFindLeaderboard, which
        // receives the result.
        var hSteamAPICall = SteamUserStats.FindLeaderboard(name);
        m_callResultFindLeaderboard.Set(hSteamAPICall, OnFindLeaderboard);
    }

    public void OnFindLeaderboard(LeaderboardFindResult_t pCallback, bool bIOFailure)
    {
        if (pCallback.m_bLeaderboardFound == 0 || bIOFailure)
        {
            Debug.Log("Leaderboard could not be found\n");
            return;
        }

        m_CurrentLeaderboard = pCallback.m_hSteamLeaderboard;
        // Refreshes the view now that m_CurrentLeaderboard points at the found board.
        ShowLeaderboard();
    }

    public bool UploadSteamScore(int score)
    {
        if (!m_steamInitialized)
            return false;

        // Keep-best means Steam keeps the user's stored score unless this one beats it. Passing
        // null with 0 sends no extra detail data.
        var hSteamAPICall = SteamUserStats.UploadLeaderboardScore(m_CurrentLeaderboard, k_ELeaderboardUploadScoreMethodKeepBest, score, null, 0);
        m_callResultUploadScore.Set(hSteamAPICall, OnUploadSteamScore);

        return true;
    }

    private void OnUploadSteamScore(LeaderboardScoreUploaded_t pCallback, bool bIOFailure)
    {
        if (pCallback.m_bSuccess == 0 || bIOFailure)
        {
            Debug.Log("Score could not be uploaded to Steam\n");
            return;
        }
        Debug.Log("Score uploaded successfully!");
    }

    public bool DownloadSteamScores()
    {
        if (!m_steamInitialized)
            return false;

        // Asks for global ranks 1 through maxEntries. For example, maxEntries = 10 requests the
        // top ten.
        var hSteamAPICall = SteamUserStats.DownloadLeaderboardEntries(m_CurrentLeaderboard, k_ELeaderboardDataRequestGlobal, 1, maxEntries);
        m_callResultDownloadScore.Set(hSteamAPICall, OnDownloadSteamScore);

        return true;
    }

    private void OnDownloadSteamScore(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
    {
        // Only an I/O failure stops the copy. Every index below maxEntries is read into the
        // buffer, with no per-entry detail data.
        if (!bIOFailure)
        {
            for (int i = 0; i < maxEntries; i++)
                SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, i, out m_leaderboardEntries[i], null, 0);

            ShowSteamScoresInView();
        }
    }

    private void ShowSteamScoresInView()
    {
        for (int i = 0; i < maxEntries; i++)
        {
            // Row i is the i-th child of content. Its "Label" child holds text objects whose names
            // are stored in userName and userScore.
            content.transform.GetChild(i).Find("Label").transform.Find(userName).GetComponent<Text>().text = SteamFriends.GetFriendPersonaName(m_leaderboardEntries[i].m_steamIDUser);
            // When the persona name comes back empty, the score cell is cleared as well, so blank
            // rows show no stray number.
            content.transform.GetChild(i).Find("Label").transform.Find(userScore).GetComponent<Text>().text = SteamFriends.GetFriendPersonaName(m_leaderboardEntries[i].m_steamIDUser) == string.Empty ? string.Empty : m_leaderboardEntries[i].m_nScore + "m";
        }
    }

    /// <summary>
    /// MOBILE LEADERBOARD
    /// </summary>
    public void InitializeGooglePlayPlugin()
    {
        // Builds a default configuration, then activates Play Games as the Social API
        // implementation, so later Social calls go to Google Play.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;

        PlayGamesPlatform.Activate();
    }

    public void DownloadMobileLeaderboard(string leaderboardName)
    {
        // Authentication is requested on every download. The scores load only after login
        // succeeds, and the view fills only after they load.
        Social.localUser.Authenticate((bool login) =>
        {
            if(login)
            {
                ILeaderboard leaderboard = Social.CreateLeaderboard();
                leaderboard.id = leaderboardName;

                leaderboard.LoadScores((bool load) => 
                {
                    if(load)
                    {
                        Debug.Log("Show leaderboard.");
                        LoadMobileLeaderboard(leaderboard);
                    }
                    else
                        Debug.Log("Error retrieving leaderboard.");
                });
            }
            else
                Debug.Log("Fail. Log in to Google Play please.");
        });
    }

    private void LoadMobileLeaderboard(ILeaderboard leaderboard)
    {
        List<string> userIDs = new List<string>();

        // Caps the row count at the smaller of the scores returned and maxEntries. For example, 7
        // scores with maxEntries 10 gives 7, and 25 scores gives 10.
        int max = leaderboard.scores.Length > maxEntries ? maxEntries : leaderboard.scores.Length;

        for(int i = 0; i < max; i++)
        {
            userIDs.Add(leaderboard.scores[i].userID);
        }

        // Profiles are fetched in one batch for the collected IDs. Rows are written in the
        // callback, matched back to each score by ID.
        Social.LoadUsers(userIDs.ToArray(), (users) =>
            {
                for (int i = 0; i < max; i++)
                {
                    IUserProfile user = FindUser(users, leaderboard.scores[i].userID);

                    // A score with no matching profile shows its raw user ID between asterisk
                    // markers instead of a name.
                    content.transform.GetChild(i).Find("Label").transform.Find(userName).GetComponent<Text>().text = user != null ? user.userName : "**unk_" + leaderboard.scores[i].userID + "**";
                    content.transform.GetChild(i).Find("Label").transform.Find(userScore).GetComponent<Text>().text = leaderboard.scores[i].value.ToString()+"m";
                }
            });
    }

    /// <summary>
    /// Linear search that returns the first profile whose id matches, or null when none does.
    /// </summary>
    private IUserProfile FindUser(IUserProfile[] users, string userid)
    {
        foreach (IUserProfile p in users)
        {
            if (p.id == userid)
            {
                return p;
            }
        }
        return null;
    }

    /// <summary>
    /// Routes a score to the platform's board. iPhone uses the same Social upload path as Android
    /// but with the iOS board name.
    /// </summary>
    public void InsertScore(int score)
    {
        switch(applicationPlatform)
        {
            case Platform.Computer:
                UploadSteamScore(score);
                break;

            case Platform.iPhone:
                UploadAndroidScore(score, iOSLeaderboardName);
                break;

            case Platform.Android:
                UploadAndroidScore(score, androidLeaderboardName);
                break;

            default:
                break;
        }
    }

    public void AddScore()
    {
        // The integer overload of Range excludes the upper bound, so the value is from 0 to 99.
        int myScore = UnityEngine.Random.Range(0, 100);
        Debug.Log(myScore);

        UploadAndroidScore(myScore, androidLeaderboardName);
    }

    public void UploadAndroidScore(int score, string leaderboardName)
    {
        // Logs in first and reports the score only after a successful login. The outcome is only
        // logged, not returned to the caller.
        Social.localUser.Authenticate((bool login) =>
        {
            if(login)
            {
                Social.ReportScore(
                    score,
                    leaderboardName,
                    (bool postScore) =>
                    {
                        if(postScore)
                            Debug.Log("Score added!");
                        else
                            Debug.Log("Can't add score. Something went wrong.");
                    });
            }
            else
                Debug.Log("Fail. Log in to Google Play please.");
        });
    }

    /// <summary>
    /// Starts an asynchronous refresh for the current platform. The rows change later, when the
    /// download callbacks run.
    /// </summary>
    public void ShowLeaderboard()
    {
        switch (applicationPlatform)
        {
            case Platform.Computer:
                DownloadSteamScores();
        Debug.Log("steam");
                break;

            case Platform.iPhone:
                DownloadMobileLeaderboard(iOSLeaderboardName);
        Debug.Log("ios");
                break;

            case Platform.Android:
                DownloadMobileLeaderboard(androidLeaderboardName);
        Debug.Log("android");
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// These getters expose the board names set in the inspector to other scripts.
    /// </summary>
    public string SteamLeaderboardName()
    {
        return steamLeaderboardName;
    }

    public string AndroidLeaderboardName()
    {
        return androidLeaderboardName;
    }

    public string IOSLeaderboardName()
    {
        return iOSLeaderboardName;
    }
}
