using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using Garroren.Secure;

/// <summary>
/// Encrypted store of the player's coins, best score and medal count. The file is read on the
/// first access and written again on every change.
/// </summary>
public class GameData : Crypto
{
    protected override string path
    {
        get
        {
            return Application.persistentDataPath + "/GameData.dat";
        }
    }

    public int Coin
    {
        get { return GetInt("Coin"); }
        set { SetInt("Coin", value); }
    }

    public int BestScore
    {
        get { return GetInt("BestScore"); }
        set { SetInt("BestScore", value); }
    }

    public int MedalCount
    {
        get { return GetInt("Medal"); }
        set { SetInt("Medal", value); }
    }
}

/// <summary>
/// Persistent singleton for everything that outlives a scene: saved coins, best score and medals,
/// the leaderboard and achievements, interstitial ads, analytics and scene changes.
/// </summary>
public class GameManager : MonoBehaviour
{
    #region PUBLIC_VALUES
    [Header("Medal Setting")]
    public int bronzeScore = 50;
    public int silverScore = 100;
    public int goldScore = 200;

    /// <summary>
    /// An interstitial is shown on every Nth counted visit.
    /// </summary>
    [Header("Admob Setting")]
    public int interstitialInterval = 3;

    public System.Action<int> UpdateGoldCallback;
    public System.Action<int> UpdateScoreCallback;
    /// <summary>
    /// Called with the rank and the score of the player ranked just above.
    /// </summary>
    public System.Action<int, int> UpdateRankCallback;
    #endregion

    #region PRIVATE_VALUES
    private static GameManager instance;
    private GameData gameData = new GameData();
    private int rank = -1;
    private int nextScore = 0;
    private int visitCount = 0;
    #endregion

    #region Unity_Methods
    void Awake()
    {
        //Make Singleton
        if(instance == null)
        {
            instance = this;
        }
        else if(instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        // A fresh sign-in loads the rank itself.
        if(Social.localUser.authenticated)
        {
            LoadRank();
        }
        else
        {
            SignIn(null);
        }
    }
    #endregion

    #region PUBLIC_METHODS
    public static GameManager Instance
    {
        get
        {
            if(instance == null)
            {
                instance = new GameObject("GameManager").AddComponent<GameManager>();
            }
            return instance;
        }
    }

    public int GetCoin()
    {
        return gameData.Coin;
    }

    public void AddCoin(int value)
    {
        int coin = gameData.Coin + value;
        gameData.Coin = coin;

        if(UpdateGoldCallback != null)
        {
            UpdateGoldCallback(coin);
        }
    }

    /// <summary>
    /// Returns false and keeps the coins untouched when there are not enough of them.
    /// </summary>
    public bool SpendCoin(int value)
    {
        int coin = gameData.Coin;
        if(coin < value)
        {
            return false;
        }

        AddCoin(-value);
        return true;
    }

    public int GetBestScore()
    {
        return gameData.BestScore;
    }

    /// <summary>
    /// Keeps only a higher score. A new best is sent to the leaderboard when signed in, and the
    /// rank is loaded again once the service has it.
    /// </summary>
    public void SetBestScore(int score)
    {
        if(score <= gameData.BestScore)
        {
            return;
        }

        gameData.BestScore = score;

        if(UpdateScoreCallback != null)
        {
            UpdateScoreCallback(score);
        }

        if(Social.localUser.authenticated)
        {
            Social.ReportScore(score, GPGSIds.leaderboard_the_best_score, success => LoadRank());
        }
    }

    /// <summary>
    /// 0 none, 1 bronze, 2 silver, 3 gold.
    /// </summary>
    public int GetMedalType(int score)
    {
        if(score >= goldScore) return 3;
        if(score >= silverScore) return 2;
        if(score >= bronzeScore) return 1;
        return 0;
    }

    /// <summary>
    /// Counts the medal the score earns and reports its achievement, and the 100-medal one when
    /// the count reaches 100.
    /// </summary>
    public int SetMedal(int score)
    {
        int medal = GetMedalType(score);
        if(medal > 0)
        {
            int count = gameData.MedalCount + 1;
            gameData.MedalCount = count;

            bool isIPhone = Application.platform == RuntimePlatform.IPhonePlayer;
            string[] ids = isIPhone
                ? new string[] { "BB.ACHIEVE.01", "BB.ACHIEVE.02", "BB.ACHIEVE.03", "BB.ACHIEVE.04" }
                : new string[] { GPGSIds.achievement_first_bronze_medal, GPGSIds.achievement_first_silver_medal,
                                 GPGSIds.achievement_first_gold_medal, GPGSIds.achievement_obtaining_100_medals };

            SetAchivement(ids[medal - 1], 100d);
            if(count == 100)
            {
                SetAchivement(ids[3], 100d);
            }
        }
        return medal;
    }

    public void SetAchivement(string id, double progress)
    {
        if(Social.localUser.authenticated)
        {
            Social.ReportProgress(id, progress, success => { });
        }
    }

    /// <summary>
    /// -2 until signed in, -1 while the player's place on the leaderboard is unknown.
    /// </summary>
    public int GetRank()
    {
        return Social.localUser.authenticated ? rank : -2;
    }

    /// <summary>
    /// Score of the player ranked just above; 0 when first or unknown.
    /// </summary>
    public int GetNextScore()
    {
        return nextScore;
    }

    public void ShowLeaderboard()
    {
        SignIn(Social.ShowLeaderboardUI);
    }

    public void ShowAchievement()
    {
        SignIn(Social.ShowAchievementsUI);
    }

    /// <summary>
    /// A counted visit shows an interstitial every interstitialInterval times; isForce shows one
    /// regardless. Without an ad, onClose runs at once.
    /// </summary>
    public void ShowInstitial(bool isCount, bool isForce, System.Action onClose)
    {
        bool isShow = isForce;
        if(isCount)
        {
            visitCount += 1;
            if(interstitialInterval > 0 && visitCount % interstitialInterval == 0)
            {
                isShow = true;
            }
        }

        if(isShow)
        {
            CustomAdmob.Instance.ShowInterstitial(onClose);
        }
        else if(onClose != null)
        {
            onClose();
        }
    }

    public void WebView(string url)
    {
        Application.OpenURL(url);
    }

    public void AnalyticsScene(string sceneName)
    {
        Dictionary<string, object> customEvent = new Dictionary<string, object>();
        customEvent.Add("Name", sceneName);
        Analytics.CustomEvent("Scene", customEvent);
    }

    public void AnalyticsEvent(string category, string action, string label, long value)
    {
        Dictionary<string, object> customEvent = new Dictionary<string, object>();
        customEvent.Add("Action", action);
        customEvent.Add("Label", label);
        customEvent.Add("Value", value);
        Analytics.CustomEvent(category, customEvent);
    }

    public void MoveScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
    #endregion

    #region PRIVATE_METHODS
    /// <summary>
    /// Runs onSignedIn (when not null) once signed in, signing in first when needed. A first
    /// sign-in also loads the rank.
    /// </summary>
    void SignIn(System.Action onSignedIn)
    {
        if(Social.localUser.authenticated)
        {
            if(onSignedIn != null) onSignedIn();
            return;
        }

        Social.localUser.Authenticate(success =>
        {
            if(success)
            {
                LoadRank();
                if(onSignedIn != null) onSignedIn();
            }
        });
    }

    /// <summary>
    /// Finds the player's entry on the best-score board, and the entry ranked nearest above it.
    /// </summary>
    void LoadRank()
    {
        if(!Social.localUser.authenticated)
        {
            return;
        }

        Social.LoadScores(GPGSIds.leaderboard_the_best_score, scores =>
        {
            int myRank = -1;
            int next = 0;
            if(scores != null)
            {
                string userID = Social.localUser.id;
                for(int i = 0; i < scores.Length; i++)
                {
                    if(scores[i].userID == userID)
                    {
                        myRank = scores[i].rank;
                        break;
                    }
                }

                int aboveRank = 0;
                for(int i = 0; myRank > 0 && i < scores.Length; i++)
                {
                    IScore entry = scores[i];
                    if(entry.rank < myRank && entry.rank > aboveRank)
                    {
                        aboveRank = entry.rank;
                        next = (int)entry.value;
                    }
                }
            }

            rank = myRank;
            nextScore = next;

            if(UpdateRankCallback != null)
            {
                UpdateRankCallback(rank, nextScore);
            }
        });
    }
    #endregion
}
