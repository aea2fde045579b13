/*
 * Fills the title screen with best score, coins, rank, next target score, medal, and
 * platform-specific leaderboard and achievement icons, and handles its buttons. Start loads the
 * values once, shows the banner ad, logs the scene and requests an interstitial. The OnEnable
 * subscriptions then keep the score, coin and rank text current as the game manager reports
 * changes. PlayGame stores the starting stage in PlayerPrefs before moving to the game scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleManager : MonoBehaviour 
{
	[Header("Score Setting")] 
	public Text scoreText;

	[Header("Coin Setting")] 
	public Text coinText;

	[Header("Rank Setting")]
	public Text rankText;
	public Text nextScoreText;

	[Header("Medal Setting")]
	public Image medalImage;
	public Sprite[] medalSprites;

	[Header("GameCenter Setting")]
	public Image leaderImage;
	public Sprite[] leaderSprites;
	public Image achieveImage;
	public Sprite[] achieveSprites;

	[Header("Sound Setting")] 
	public AudioClip buttonClip;

	[Header("Admob Setting")] 
	public string admobBanner;

	public CrossUI crossUI;

	void Start()
	{
		InitInfomation();

		AdmobUnit banner = CustomAdmob.Instance.GetBannerUnit(admobBanner);
		if(banner != null)
		{
			banner.Show();
		}

		GameManager.Instance.AnalyticsScene("Title");

		GameManager.Instance.ShowInstitial(true, false, null);
	}

	void OnEnable()
	{
		// OnDisable removes exactly these handlers, so a disabled or destroyed title screen gets
		// no further calls.
		GameManager.Instance.UpdateGoldCallback += UpdateCoin;
		GameManager.Instance.UpdateScoreCallback += UpdateScore;
		GameManager.Instance.UpdateRankCallback += UpdateRank;
	}

	void OnDisable()
	{
		GameManager.Instance.UpdateGoldCallback -= UpdateCoin;
		GameManager.Instance.UpdateScoreCallback -= UpdateScore;
		GameManager.Instance.UpdateRankCallback -= UpdateRank;
	}
	#region PUBLIC_METHODS

    /// <summary>
    ///  Init Info Score And Coin
    /// </summary>
	public void InitInfomation()
	{
		int score = GameManager.Instance.GetBestScore();
		int coin = GameManager.Instance.GetCoin();

		if(scoreText != null)
		{
			scoreText.text = score.ToString();
		}

		if(coinText != null)
		{
			coinText.text = coin.ToString();
		}

		// Both sprite arrays hold the iPhone icon at index 0 and the icon for every other platform
		// at index 1.
		int platformValue = Application.platform == RuntimePlatform.IPhonePlayer ? 0 : 1;
		if(leaderImage != null && leaderSprites != null)
		{
			leaderImage.sprite = leaderSprites[platformValue];
		}

		if(achieveImage != null && achieveSprites != null)
		{
			achieveImage.sprite = achieveSprites[platformValue];
		}

		UpdateRank(GameManager.Instance.GetRank(), GameManager.Instance.GetNextScore());

		if(medalImage != null)
		{
			int medalType = GameManager.Instance.GetMedalType(score);
			// A medal type past the end of medalSprites leaves the current sprite in place.
			if(medalSprites != null && medalSprites.Length > medalType)
			{
				medalImage.sprite = medalSprites[medalType];
			}
		}
	}

	public void UpdateCoin(int value)
	{
		if(coinText != null)
		{
			coinText.text = value.ToString();
		}
	}

	public void UpdateScore(int value)
	{
		if(scoreText != null)
		{
			scoreText.text = value.ToString();
		}
	}

	public void UpdateRank(int rank, int next)
	{
		if(rankText != null)
		{
			// Both negative values show the same text; any other rank gets a suffix below.
			if(rank == -2)
			{
				rankText.text = "Unknown";
			}
			else if(rank == -1)
			{
				rankText.text = "Unknown";
			}
			else
			{
				string form = "{0}";
				// The Korean localization gets its own suffix for every rank. Otherwise the 11 to
				// 19 test runs before the last-digit tests, so 11, 12, 13 and 112 read "th", while
				// 21 gives "21st" and 102 gives "102nd".
				if(Localization.Instance.defaultName.Equals("Korean"))
				{
					form = "{0}위";
				}
				else if(rank % 100 > 10 && rank % 100 < 20)
				{
					form = "{0}th";
				}
				else if(rank % 10 == 1)
				{
					form = "{0}st";
				}
				else if(rank % 10 == 2) 
				{
					form = "{0}nd";
				}
				else if(rank % 10 == 3)
				{
					form = "{0}rd";
				}
				else
				{
					form = "{0}th";
				}

				rankText.text = string.Format(form, rank);
			}
		}

		if(nextScoreText != null)
		{
			// A positive next score shows the label. If a LocalizeText is attached, it formats its
			// localized string with the value; otherwise a fixed English format is used. Zero or
			// less hides and clears the label.
			if(next > 0)
			{
				LocalizeText localize = nextScoreText.GetComponent<LocalizeText>();
				nextScoreText.gameObject.SetActive(true);

				if(localize != null)
				{
					localize.LocalizeValue(new object[] { next });
				}
				else
				{
					nextScoreText.text = string.Format("Next : <color=#3A95FFFF>{0}</color>", next);
				}
			}
			else
			{
				nextScoreText.gameObject.SetActive(false);
				nextScoreText.text = string.Empty;
			}

		}
	}

	public void ShowLeaderboard()
	{
		GameManager.Instance.ShowLeaderboard();
	}

	public void ShowAchievement()
	{
		GameManager.Instance.ShowAchievement();
	}

	public void ShowWebView(string url)
	{
		GameManager.Instance.WebView(url);
	}

	/// <summary>
	/// turn is one-based: turn 3 stores 2 under BeginValue and logs 3, while 0 or less stores 0 and
	/// logs 1. Saving before the scene change makes the value available to the game scene.
	/// </summary>
	public void PlayGame(int turn)
	{
		if(buttonClip != null)
			SoundManager.Instance.PlaySound(buttonClip, 1f, true);

		if(turn > 0)
		{
			PlayerPrefs.SetInt("BeginValue", turn - 1);
			GameManager.Instance.AnalyticsEvent("Play", "Continue", "Continue stage.", turn);
		}
		else
		{
			PlayerPrefs.SetInt("BeginValue", 0);
			GameManager.Instance.AnalyticsEvent("Play", "Begin", "Begin stage.", 1);
		}

		PlayerPrefs.Save();

		GameManager.Instance.MoveScene("Game");
	}

	public void SharedApp()
	{
		NativeShare.Share("", "", "http://applink.example/share", "");
	}
	#endregion
}
