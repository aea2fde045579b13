/*
 * Drives the game's sound, language, in-game and booster controls through the engine host and
 * checks what they leave behind. Each test loads a scene or a saved board through GameTest's
 * helpers, then sends input with Host clicks, keys, presses and drags and steps frames. It then
 * checks the logged audio calls, UI text, sprites and fonts, Time.timeScale and the rewritten
 * Backup.dat. Sound checks count log lines that start with "AudioSource", so Host.Logs is shared
 * state that a test clears when it wants to count from a given point. Turn checks wait for the
 * menu button to come back through RunUntil, which gives up after the given seconds at 60 frames
 * each.
 */
using System.Linq;
using Garroren.Controllers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SoundControlsTests : GameTest
{
    /// <summary>
    /// The exact log line for one play of the button clip on the SFX source.
    /// </summary>
    const string ButtonSfx = "AudioSource SFX: PlayOneShot Button";

    /// <summary>
    /// Counts AudioSource log lines from any source since the last reset or clear, so the tests
    /// compare how many sounds played, not which clip.
    /// </summary>
    static int Sounds() => Host.Logs.Count(log => log.StartsWith("AudioSource"));

    [Fact]
    public void SoundOffSilencesEveryClickAfterARestartTooAndSoundOnLetsEachSoundOnce()
    {
        Host.Load("Title");
        // One frame lets the title's start-up code run before any button is clicked.
        Host.Frame();
        Host.Click("SoundOffButton");
        Assert.Equal(0, Sounds());
        Host.Reset();  // a relaunch with the same save folder
        // Registers the scenes again after the reset, as the GameTest constructor does, so that
        // Title can load.
        Scenes.Register();
        Host.Load("Title");
        Host.Frame();
        Host.Click("WebButton");  // its SoundButton plays through SoundController
        Host.Click("CopyrightButton");  // CopyrightUI plays through SoundManager
        // The two clicks sound through different paths, yet the mute saved before the relaunch
        // silences both, so the count stays 0.
        Assert.Equal(0, Sounds());

        Host.Click("CopyrightClose");
        // Clearing the logs makes the next check see only what the unmute click plays.
        Host.Logs.Clear();
        Host.Click("SoundOnButton");  // its Button unmutes before its SoundButton sounds
        Assert.Equal(new[] { ButtonSfx }, Host.Logs.Where(log => log.StartsWith("AudioSource")));
        Host.Click("WebButton");
        Host.Click("CopyrightButton");
        // After the clear, the unmute click played 1 sound and the two clicks added 2, giving 3.
        Assert.Equal(3, Sounds());
        // An unknown sound name plays nothing, so the count stays at 3.
        SoundController.Instance.PlaySFX("NoSuchSound");
        Assert.Equal(3, Sounds());
    }

    [Fact]
    public void UnmuteResumesTheMusic()
    {
        // Any clip can serve as music here; the Shot effect is used.
        SoundController.Instance.PlayBGM(Scenes.Sfx("Shot"));
        AudioSource bgm = Get<AudioSource>("BGM");
        Assert.True(bgm.isPlaying);
        SoundController.Instance.SetMute(true);
        Host.Frame();
        Assert.False(bgm.isPlaying);
        SoundController.Instance.SetMute(false);
        Assert.True(bgm.isPlaying);

        SoundController.Instance.SetMute(true);
        SoundController.Instance.PlayBGM(Scenes.Sfx("Coin"), 0.5f);  // asked for while muted
        Assert.False(bgm.isPlaying);
        SoundController.Instance.SetMute(false);
        // Unmuting starts the music that was asked for while muted, looping and at the volume
        // passed in.
        Assert.True(bgm.isPlaying && bgm.loop);
        Assert.Equal(0.5f, bgm.volume);
    }

    [Fact]
    public void SoundManagerReusesASourcePerClip()
    {
        SoundManager.Instance.PlaySound(Scenes.Sfx("Coin"));
        SoundManager.Instance.PlaySound(Scenes.Sfx("Coin"));
        // The second play of the same clip reuses the first source, so SoundManager keeps a single
        // child, logged as "Audio 1".
        Assert.Equal(1, SoundManager.Instance.transform.childCount);
        Assert.Contains("AudioSource Audio 1: Play Coin", Host.Logs);
    }
}

public class LanguageControlsTests : GameTest
{
    /// <summary>
    /// Name of the sprite on the Logo image, which the language choice switches between "Logo" and
    /// "LogoKorean".
    /// </summary>
    static string Logo => Get<Image>("Logo").sprite.name;

    [Fact]
    public void KoreanButtonLocalizesTheTitleAndTheChoiceIsKept()
    {
        Host.Load("Title");
        Host.Frame();
        Assert.Equal("PLAY", TextOf("PlayButton/Label"));
        Assert.Equal("Logo", Logo);
        Assert.Equal("Arial", Get<Text>("PlayButton/Label").font.name);

        Host.Click("KoreanButton");
        Assert.Equal("시작", TextOf("PlayButton/Label"));
        Assert.Equal("LogoKorean", Logo);
        // The language switch changes the label's font as well as its text.
        Assert.Equal("NanumGothic", Get<Text>("PlayButton/Label").font.name);

        // The save folder from the constructor is kept, so the reloaded title reads the Korean
        // choice back.
        Host.Reset();
        Host.Load("Title");
        Host.Frame();
        Assert.Equal("시작", TextOf("PlayButton/Label"));
        Assert.Equal("LogoKorean", Logo);
    }

    [Fact]
    public void FormatValuesFollowTheLanguageAndAMissingCodeShowsItself()
    {
        // "other" at 500 sits above "local" at 100, so the title's next score is 500.
        Host.AddScore(GPGSIds.leaderboard_the_best_score, "local", 100);
        Host.AddScore(GPGSIds.leaderboard_the_best_score, "other", 500);
        Host.Load("Title");
        Host.Frame();
        Assert.Equal("Next : 500", TextOf("NextScore"));
        Host.Click("KoreanButton");
        // The same value is placed into the Korean pattern.
        Assert.Equal("다음 : 500", TextOf("NextScore"));

        LocalizeText best = Get<LocalizeText>("BestLabel");
        // With a code that has no entry, Localize writes the code itself as the label text.
        best.code = "NoSuchCode";
        best.Localize();
        Assert.Equal("NoSuchCode", TextOf("BestLabel"));
    }
}

public class GameControlsTests : GameTest
{
    static Button Menu => Get<Button>("MenuButton");

    // The menu button comes back when the shooter is handed the turn again.
    static bool TurnOver(float seconds) => RunUntil(() => Menu.interactable, seconds);

    [Fact]
    public void SpeedButtonColoursFollowTheButtonAndADragOffItBringsTheSpeedBack()
    {
        // One row, one ball and a single brick with 50 hit points at (0, 150).
        SaveBoard(1, 1, Info(0, 0, 150, 50));
        LoadGame();
        Host.Run(0.5f);  // the item panel appears above the banner
        Image image = Get<Image>("SpeedButton");
        ColorBlock colours = ColorBlock.defaultColorBlock;
        // Before any shot the speed button shows the default disabled tint.
        Assert.Equal(colours.disabledColor, image.color);

        Shoot(90);
        Host.Frame();
        Assert.Equal(colours.normalColor, image.color);
        Host.Click("SpeedButton");
        Assert.Equal(2f, Time.timeScale);

        // The press lands on the button's own screen position.
        Vector3 at = Camera.main.WorldToScreenPoint(image.transform.position);
        Host.Press(at.x, at.y);
        Assert.Equal(colours.pressedColor, image.color);
        // Moving 100 pixels up, off the button, while still pressed brings the speed back to 1 and
        // the tint back to normal.
        Host.Move(at.x, at.y + 100);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(colours.normalColor, image.color);
        Host.Release(at.x, at.y + 100);
        Assert.Equal(1f, Time.timeScale);  // released off it: no click
    }

    [Fact]
    public void SpeedUpLastsUntilTheTurnEnds()
    {
        SaveBoard(1, 1, Info(0, 0, 150, 50));
        LoadGame();
        Shoot(90);
        Host.Click("SpeedButton");
        Assert.Equal(2f, Time.timeScale);
        // Waits at most 20 seconds of frames; once the turn ends the doubled speed is gone.
        Assert.True(TurnOver(20));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void SkipAsksOnceAllBallsAreOutAndYesEndsTheTurn()
    {
        // Three balls, so the skip button only becomes usable once all of them have left, within 2
        // seconds.
        SaveBoard(1, 3, Info(0, 0, 150, 50));
        LoadGame();
        Shoot(20);
        Button skip = Get<Button>("SkipButton");
        Assert.False(skip.interactable);
        Assert.True(RunUntil(() => skip.interactable, 2));

        Host.Click("SkipButton");
        Assert.NotNull(Host.Find("WithdrawUI"));
        // Escape closes the confirm popup without skipping, and the menu stays off because the
        // turn goes on.
        Host.Key(KeyCode.Escape);
        Assert.Null(Host.Find("WithdrawUI"));
        Assert.False(Menu.interactable);

        Host.Click("SkipButton");
        Host.Click("WithdrawYes");
        Assert.Null(Host.Find("WithdrawUI"));
        Assert.True(TurnOver(1));
        // The skipped turn ends with a new row, so the backup now holds 2 rows instead of the 1
        // saved.
        Assert.Equal(2, LoadBackup(BackupPath).brickData.rowCount);
    }

    [Fact]
    public void WithdrawIsAtOnceWithoutBricks()
    {
        // The board holds only a bonus (etc 1) and no brick, so skipping ends the turn without the
        // confirm popup.
        SaveBoard(1, 1, Info(1, 0, 0));
        LoadGame();
        Shoot(20);
        Assert.True(RunUntil(() => Get<Button>("SkipButton").interactable, 2));
        Host.Click("SkipButton");
        Assert.Null(Host.Find("WithdrawUI"));
        Assert.True(TurnOver(1));
    }

    [Fact]
    public void ZKeyAddsARow()
    {
        SaveBoard(3, 1, Info(0, 0, 0));
        LoadGame();
        Host.Key(KeyCode.Z);
        // The Z key adds a row: the 3 saved rows become 4 in the backup within 3 seconds.
        Assert.True(RunUntil(() => LoadBackup(BackupPath).brickData.rowCount == 4, 3));
    }

    [Fact]
    public void BackKeyClosesTitlePopupsAndTheSupporterPanel()
    {
        Host.Load("Title");
        Host.Frame();
        Host.Click("CopyrightButton");
        Assert.NotNull(Host.Find("CopyrightUI"));
        Host.Key(KeyCode.Escape);
        Assert.Null(Host.Find("CopyrightUI"));

        Host.Click("SupportersButton");
        Assert.NotNull(Host.Find("SupporterPanel"));
        Host.Key(KeyCode.Escape);
        Assert.Null(Host.Find("SupporterPanel"));
    }
}

public class BoosterControlsTests : GameTest
{
    static bool TurnOver(float seconds) => RunUntil(() => Get<Button>("MenuButton").interactable, seconds);

    /// <summary>
    /// The y part of "x,y" for each saved brick with etc 0, parsed with the invariant culture,
    /// which is how Info writes it.
    /// </summary>
    static float[] BrickHeights(BackupData data) =>
        data.brickData.bricks.Where(b => b.etc == 0).Select(b => float.Parse(b.position.Split(',')[1], System.Globalization.CultureInfo.InvariantCulture)).ToArray();

    [Fact]
    public void RocketBreaksEveryBrickItMeetsCollectsBonusesThenANewRowComes()
    {
        // A 999-hp brick at (-120, 90), a 5-hp brick of type 2 at (60, -90) and a bonus at (0, 0),
        // over 3 rows with 1 ball.
        SaveBoard(3, 1, Info(0, -120, 90, 999), Info(0, 60, -90, 5, 2), Info(1, 0, 0));
        LoadGame();
        Host.Click("MenuButton");
        Host.Click("RocketButton");
        // Choosing the rocket closes the menu panel.
        Assert.Null(Host.Find("MenuPanel"));
        Host.Click("MenuButton");
        Assert.Null(Host.Find("MenuPanel"));  // off while the rocket flies
        Assert.True(TurnOver(10));

        BackupData data = LoadBackup(BackupPath);
        Assert.Equal(4, data.brickData.rowCount);
        // Every brick left sits at y 120, the row added after the rocket, so both saved bricks
        // were broken.
        Assert.All(BrickHeights(data), y => Assert.Equal(120f, y));  // only the new row
        // The bonus was collected: the 1 saved ball became 2.
        Assert.Equal(2, data.ballCount);
        Assert.Equal(1, data.useItemCount[0]);
    }

    [Fact]
    public void NoBoosterCanBeReachedWhileAShotRuns()
    {
        SaveBoard(3, 1, Info(0, 0, 90, 999));
        LoadGame();
        Shoot(90);
        Host.Click("MenuButton");
        Assert.Null(Host.Find("MenuPanel"));
        Assert.True(TurnOver(10));
        Host.Click("MenuButton");
        // Once the turn is over the menu opens again and offers the rocket.
        Assert.NotNull(Host.Find("MenuPanel/RocketButton"));
    }

    [Fact]
    public void MissilesBreakFiveBricksAndANewRowComesOnlyWhenTheBoardEmpties()
    {
        // Seven 999-hp bricks on the line y 0, at x from -120 to 60 in steps of 30.
        BrickInfo[] seven = Enumerable.Range(0, 7).Select(i => Info(0, -120 + 30 * i, 0, 999)).ToArray();
        SaveBoard(3, 1, seven);
        LoadGame();
        Host.Click("MenuButton");
        Host.Click("MissileButton");
        Assert.True(TurnOver(10));
        BackupData data = LoadBackup(BackupPath);
        Assert.Equal(3, data.brickData.rowCount);
        // Five broken out of seven leaves 2, and with bricks still on the board no row is added,
        // so the count stays 3.
        Assert.Equal(2, BrickHeights(data).Length);

        // With only four bricks the missiles clear the board, so a new row comes: 4 rows, with
        // every brick at y 120.
        SaveBoard(3, 1, seven.Take(4).ToArray());
        LoadGame();
        Host.Click("MenuButton");
        Host.Click("MissileButton");
        Assert.True(TurnOver(10));
        data = LoadBackup(BackupPath);
        Assert.Equal(4, data.brickData.rowCount);
        Assert.All(BrickHeights(data), y => Assert.Equal(120f, y));
    }
}
