/*
 * Covers GameManager's saved coins, best score, medals, rank and interstitials, then the title
 * screen, the title popups, game over with revive, result and retry, and the placing of the item
 * panel above the banner. Tests drive everything through Host and GameTest's helpers: leaderboard
 * scores are seeded with Host.AddScore, and achievements are read back through
 * Social.LoadAchievements. The game-over tests save one brick a row above the dead line, so the
 * row the Z key adds ends the game.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>GameManager: saved coins and best score, medals, rank, interstitials.</summary>
public class GameManagerTests : GameTest
{
    [Fact]
    public void CoinsAreSpentOnlyWhenThereAreEnoughAndOutliveTheManager()
    {
        GameManager.Instance.AddCoin(100);
        // Spending 101 of 100 coins fails and takes nothing; spending 40 then leaves 60.
        Assert.False(GameManager.Instance.SpendCoin(101));
        Assert.True(GameManager.Instance.SpendCoin(40));
        GameManager.Instance.SetBestScore(30);

        Host.Reset();  // a new GameManager reads GameData.dat again
        Assert.Equal(60, GameManager.Instance.GetCoin());
        Assert.Equal(30, GameManager.Instance.GetBestScore());
    }

    [Fact]
    public void BestScoreOnlyRisesAndCallsBack()
    {
        List<int> calls = new List<int>();
        GameManager.Instance.UpdateScoreCallback += calls.Add;
        GameManager.Instance.SetBestScore(30);
        // Repeating 30 or going lower to 20 changes nothing and makes no call back.
        GameManager.Instance.SetBestScore(30);
        GameManager.Instance.SetBestScore(20);
        Assert.Equal(30, GameManager.Instance.GetBestScore());
        Assert.Equal(new[] { 30 }, calls);
    }

    [Fact]
    public void MedalsFollowTheThresholdsAndReportTheirAchievements()
    {
        GameManager gm = GameManager.Instance;
        // The thresholds are 50, 100 and 200: below 50 no medal, then types 1, 2 and 3.
        Assert.Equal(new[] { 0, 1, 1, 2, 2, 3 }, new[] { 49, 50, 99, 100, 199, 200 }.Select(gm.GetMedalType));
        Assert.Equal(0, gm.SetMedal(49));
        Assert.Empty(Achievements());
        Assert.Equal(1, gm.SetMedal(50));
        Assert.Equal(new[] { GPGSIds.achievement_first_bronze_medal }, Achievements());
        // With the medal won at 50, these 98 more bring the total to 99.
        for (int i = 2; i < 100; i++) gm.SetMedal(250);
        Assert.DoesNotContain(GPGSIds.achievement_obtaining_100_medals, Achievements());
        gm.SetMedal(250);  // the 100th medal
        Assert.Contains(GPGSIds.achievement_obtaining_100_medals, Achievements());
    }

    [Fact]
    public void RankAndNextScoreComeFromTheNearestHigherPlayer()
    {
        Host.AddScore(GPGSIds.leaderboard_the_best_score, "first", 500);
        Host.AddScore(GPGSIds.leaderboard_the_best_score, "second", 300);
        Assert.Equal(-1, GameManager.Instance.GetRank());  // not on the board yet
        GameManager.Instance.SetBestScore(120);
        // 120 is under both 500 and 300, giving rank 3, and the next score is the nearest higher
        // one, 300.
        Assert.Equal(3, GameManager.Instance.GetRank());
        Assert.Equal(300, GameManager.Instance.GetNextScore());
    }

    [Fact]
    public void EveryThirdTitleVisitShowsAnInterstitial()
    {
        for (int visit = 1; visit <= 6; visit++)
        {
            Host.Load("Title");
            Host.Frame();
            // Integer division: visits 1 and 2 show none, 3 to 5 one, and 6 two.
            Assert.Equal(visit / 3, Host.Logs.Count(l => l.StartsWith("InterstitialAd") && l.EndsWith(": Show")));
        }
    }

    static string[] Achievements()
    {
        string[] ids = null;
        // The ids are read right after the call, so this relies on the callback having run by
        // then; only completed achievements are kept.
        Social.LoadAchievements(all => ids = all.Where(a => a.completed).Select(a => a.id).ToArray());
        return ids;
    }
}

/// <summary>Title screen: what it shows and the start offer.</summary>
public class TitleTests : GameTest
{
    static void LoadTitle()
    {
        Host.Load("Title");
        Host.Frame();
    }

    [Fact]
    public void TitleShowsWhatGameManagerHoldsAndFollowsItWhileEnabled()
    {
        Host.AddScore(GPGSIds.leaderboard_the_best_score, "other", 500);
        GameManager.Instance.AddCoin(40);
        GameManager.Instance.SetBestScore(120);
        LoadTitle();
        // One player at 500 above the local 120 gives "2nd" and "Next : 500".
        Assert.Equal(("120", "40", "2nd", "Next : 500"), (TextOf("BestScore"), TextOf("Coin"), TextOf("Rank"), TextOf("NextScore")));
        // 120 is in the 100 to 199 band, so the title shows Medal2.
        Assert.Equal("Medal2", Get<Image>("Medal").sprite.name);
        Assert.Equal("PlayGames", Get<Image>("LeaderboardButton").sprite.name);

        GameManager.Instance.AddCoin(5);
        GameManager.Instance.SetBestScore(600);
        // While enabled, the title follows the changes at once; at 600 the player is first.
        Assert.Equal(("600", "45", "1st"), (TextOf("BestScore"), TextOf("Coin"), TextOf("Rank")));
        Assert.Null(Host.Find("NextScore"));  // first: nobody above

        Get<TitleManager>("TitleManager").enabled = false;
        GameManager.Instance.AddCoin(5);
        // Disabled, it stops following: the coin text stays at 45.
        Assert.Equal("45", TextOf("Coin"));
    }

    [Fact]
    public void ContinueSpendsThePriceOfTheHighestAffordableStart()
    {
        // Best 55 offers stages 5..55; step i adds 5i coins below 10, 20i from 10: stage 50 costs 225 + 200.
        GameManager.Instance.SetBestScore(55);
        // 430 coins cover the 425 price, leaving 5.
        GameManager.Instance.AddCoin(430);
        LoadTitle();
        Host.Click("PlayButton");
        Assert.Equal(" 425", TextOf("StartPrice"));
        Assert.Equal("Start at stage 50 with 50 balls", TextOf("BeginInfo"));
        Host.Click("StartContinue");
        Host.Frame();
        Assert.Equal(5, GameManager.Instance.GetCoin());
        // The game starts at stage 50.
        Assert.Equal("50", TextOf("Score"));
    }

    [Fact]
    public void WithoutEnoughCoinsPlayStartsAtOnceFromStageOne()
    {
        GameManager.Instance.SetBestScore(55);
        // 4 coins buy no offer, so Play goes straight to stage 1 and the coins are untouched.
        GameManager.Instance.AddCoin(4);
        LoadTitle();
        Host.Click("PlayButton");
        Host.Frame();
        Assert.Equal("1", TextOf("Score"));
        Assert.Equal(4, GameManager.Instance.GetCoin());
    }
}

/// <summary>Title buttons and popups: services, share, copyright, supporters.</summary>
public class TitlePopupTests : GameTest
{
    public TitlePopupTests()
    {
        Host.Load("Title");
        Host.Frame();
    }

    [Fact]
    public void ServiceButtonsOpenLeaderboardAchievementsWebAndShare()
    {
        foreach (string button in new[] { "LeaderboardButton", "AchievementButton", "WebButton", "ShareButton" }) Host.Click(button);
        Assert.Contains("Social: ShowLeaderboardUI", Host.Logs);
        Assert.Contains("Social: ShowAchievementsUI", Host.Logs);
        Assert.Contains("OpenURL https://example.com/bricks", Host.Logs);
        // Share sends a message that holds the app link.
        Assert.Contains(Host.Logs, l => l.StartsWith("NativeShare") && l.Contains("http://applink.example/share"));
    }

    [Fact]
    public void CrossPopupHidesTheBannerWhileOpenAndOpensTheStore()
    {
        Host.Click("CrossButton");
        // Opening the cross popup hides the banner.
        Assert.EndsWith(": Hide", Host.Logs.Last(l => l.StartsWith("BannerView")));
        Host.Click("CrossOpen");
        Assert.Contains("OpenURL market://details?id=com.example.bricks", Host.Logs);
        // Opening the store shows the banner again and closes the popup.
        Assert.EndsWith(": Show", Host.Logs.Last(l => l.StartsWith("BannerView")));
        Assert.Null(Host.Find("CrossUI"));
    }

    [Fact]
    public void CopyrightPopupSoundsWhenOpenedAndClosedAndOpensItsSite()
    {
        // The buttons' own click sound plays on "SFX"; the popup's plays on a pooled "Audio" source.
        int Sounds() => Host.Logs.Count(l => l.StartsWith("AudioSource Audio") && l.EndsWith("Play Button"));
        Host.Click("CopyrightButton");
        Assert.Equal(1, Sounds());
        Host.Click("CopyrightWeb");
        Assert.Contains("OpenURL https://example.com/copyright", Host.Logs);
        Host.Click("CopyrightClose");
        Assert.Equal(2, Sounds());
        Assert.Null(Host.Find("CopyrightUI"));
    }

    [Fact]
    public void SupportersShowLocalizedTitlesAndLanguages()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        // French UI culture for this test, put back in the finally block so no later test sees it.
        CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
        try
        {
            Host.Click("SupportersButton");  // first shown now: its Awake reads the device language
            Assert.Equal("MERCI", TextOf("Title3"));
            Assert.Equal("Elle nous soutient \n<color='ORANGE'>anglais,filipino</color>", TextOf("Supporter1/Language"));
            Assert.Equal("Il nous soutient \n<color='ORANGE'>espagnol</color>", TextOf("Supporter2/Language"));
            Assert.Equal("De : Germany", TextOf("Supporter3/From"));
        }
        finally { CultureInfo.CurrentUICulture = culture; }
    }
}

/// <summary>Game over: revive by coins or ad, result, home and retry.</summary>
public class GameOverTests : GameTest
{
    // A brick one row above the dead line (-300): the row the Z key adds pushes it onto the line.
    void PlayUntilGameOver(int rowCount = 5)
    {
        // One 9-hp brick at y -270 over the given rows and 1 ball.
        SaveBoard(rowCount, 1, Info(0, 0, -270, 9));
        LoadGame();
        Die();
    }

    static void Die()
    {
        Host.Key(KeyCode.Z);
        // Game over shows the revive popup within 5 seconds.
        Assert.True(RunUntil(() => Host.Find("ReviveUI") != null, 5));
    }

    /// <summary>
    /// The y of the lowest brick left on the board.
    /// </summary>
    static float Lowest() => Object.FindObjectsOfType<Brick>().Min(b => b.transform.position.y);

    // Revive moves the board up two rows: the brick goes from -300 to -240.
    static void Revive(string button)
    {
        Host.Click(button);
        // Waits until the brick has risen to about -240.
        Assert.True(RunUntil(() => Lowest() > -240.5f, 5));
        Assert.Null(Host.Find("ReviveUI"));
    }

    static void DieAgain()
    {
        Host.Key(KeyCode.Z);  // -270
        // A second passes before the next row is added.
        Host.Run(1);
        Die();
    }

    [Fact]
    public void ReviveByCoinsTakesThePriceAndRaisesTheNext()
    {
        GameManager.Instance.AddCoin(400);
        PlayUntilGameOver();
        // Five saved rows plus the Z row give score 6, and the first revive costs 150.
        Assert.Equal(("6", "150"), (TextOf("ReviveScore"), TextOf("RevivePrice")));
        Revive("ReviveCoinButton");
        // 400 - 150 = 250 coins left.
        Assert.Equal(250, GameManager.Instance.GetCoin());
        DieAgain();
        Assert.Equal("300", TextOf("RevivePrice"));
        // The next price, 300, is more than the 250 coins, so the coin button is off.
        Assert.False(Get<Button>("ReviveCoinButton").interactable);
    }

    [Fact]
    public void ReviveByAdIsOfferedOnceIsFreeAndIsSaved()
    {
        PlayUntilGameOver();
        Revive("ReviveAdsButton");
        Host.Run(0.5f);  // the lift's end saves
        Host.Reset();  // a relaunch resumes the lifted board
        Scenes.Register();
        LoadGame();
        Assert.Null(Host.Find("ReviveUI"));
        // The lifted board was saved and resumed with the brick at -240.
        Assert.Equal(-240, Lowest());
        DieAgain();
        Assert.Null(Host.Find("ReviveAdsButton"));
        // The ad revive is gone, and the coin price stays 150 because no coin revive was bought.
        Assert.Equal("150", TextOf("RevivePrice"));
    }

    [Fact]
    public void GivingUpShowsTheResultWithANewBestOnlyAboveTheOld()
    {
        GameManager.Instance.SetBestScore(6);
        PlayUntilGameOver();  // score 6, the same as the best
        Host.Click("GiveUpButton");
        // Giving up deletes the saved board.
        Assert.False(File.Exists(BackupPath));
        Assert.Equal(("6", "6"), (TextOf("ResultScore"), TextOf("ResultBest")));
        // A score equal to the best is not a new best.
        Assert.Null(Host.Find("NewBest"));

        // 49 rows: the Z row makes score 50, above the best of 6, which earns Medal1.
        SaveBoard(49, 1, Info(0, 0, -270));
        Host.Click("RetryButton");  // the Game scene again, resuming this board
        Host.Frame();
        Die();
        Host.Click("GiveUpButton");
        Assert.Equal("50", TextOf("ResultBest"));
        Assert.NotNull(Host.Find("NewBest"));
        Assert.Equal("Medal1", Get<Image>("ResultMedal").sprite.name);

        Host.Click("HomeButton");
        Assert.NotNull(Host.Find("TitleManager"));
    }
}

/// <summary>The banner's height and the item strip kept clear of it.</summary>
public class BannerTests : GameTest
{
    [Fact]
    public void ItemPanelIsMovedClearOfTheBanner()
    {
        LoadGame();
        Host.Run(1);  // its appear tween ends with SetPosition
        // A world-space canvas sized in pixels: its centre ends half its height above the 100-pixel banner.
        RectTransform panel = (RectTransform)Host.Find("ItemPanel").transform;
        // The panel is sized in pixels, so half its height is added to the 100-pixel banner.
        Assert.Equal(100 + panel.sizeDelta.y / 2, Camera.main.WorldToScreenPoint(panel.position).y, 1);
    }
}
