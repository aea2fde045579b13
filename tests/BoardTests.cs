/*
 * Each test writes a saved board, loads the Game scene and drives it through the host: presses,
 * drags, clicks and keys, then runs the simulated clock until a condition holds or time runs out.
 * The checks read on-screen texts, the objects found in the scene and the backup file the game
 * writes. Relaunch clears the host and loads the scene again without touching that file, so the
 * restart tests show what comes back from saved data alone.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The Game scene's board: a new game, aiming and shooting, turns, and the board's objects.</summary>
public class BoardTests : GameTest
{
    static BrickManager Board => Get<BrickManager>("BrickManager");
    static GameObject Shooter => Host.Find("Shooter");
    static string Power => TextOf("PowerText");
    /// <summary>
    /// The tests treat the menu button becoming interactable again as the end of a turn, when every
    /// ball is back and the board has moved.
    /// </summary>
    static bool TurnOver() => Get<Button>("MenuButton").interactable;
    static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();
    /// <summary>
    /// Matches the exact world position, so the arguments must be the board's own coordinates;
    /// First throws when nothing sits there, failing the test.
    /// </summary>
    static T At<T>(float x, float y) where T : Component => All<T>().First(t => t.transform.position == new Vector3(x, y, 0));
    static string Sprite(Component c) => c.GetComponent<SpriteRenderer>().sprite.name;

    /// <summary>
    /// Turns each brick into a sorted "etc/type/hp at position" string, so two boards compare equal
    /// whatever their order, e.g. "0/0/5 at 60,30".
    /// </summary>
    static string[] Describe(IEnumerable<BrickInfo> board) =>
        board.Select(b => $"{b.etc}/{b.type}/{b.hp} at {b.position}").OrderBy(s => s).ToArray();

    void Relaunch()
    {
        Host.Reset();
        Scenes.Register();
        LoadGame();
    }

    [Fact]
    public void NewGameStartsAtTheBeginValueRowOnce()
    {
        // BeginValue 4 should open a new game on row 5: score and power read 5, and each ordinary
        // brick of the first row has 5 hp, or 10 when its type is 2.
        PlayerPrefs.SetInt("BeginValue", 4);
        PlayerPrefs.Save();
        LoadGame();
        Host.Run(0.5f);

        Assert.Equal("5", TextOf("Score"));
        Assert.Equal("5", Power);
        BrickInfo[] row = Board.GetBackupData().bricks;
        // The whole first row sits on the top line, y 120, with exactly one object of kind 1 and
        // at least one ordinary brick.
        Assert.All(row, b => Assert.EndsWith(",120", b.position));
        Assert.Single(row, b => b.etc == 1);
        Assert.Contains(row, b => b.etc == 0);
        Assert.All(row.Where(b => b.etc == 0), b => Assert.Equal(b.type == 2 ? 10 : 5, b.hp));
        Assert.Contains(Host.Logs, l => l.StartsWith("BannerView") && l.EndsWith(": Show"));
        Assert.Contains("Analytics Scene {Name: Stage}", Host.Logs);

        // With no backup left, the relaunch shows score 1 rather than 5, so BeginValue was not
        // applied a second time.
        File.Delete(BackupPath);
        Relaunch();
        Assert.Equal("1", TextOf("Score"));
    }

    [Fact]
    public void DragAimsWithGuideMarkAndTouchLineButAPressOnUiDoesNot()
    {
        SaveBoard(5, 3, Info(0, 0, 0, 10));
        LoadGame();
        LineRenderer guide = Get<LineRenderer>("GuideLine"), touch = Get<LineRenderer>("TouchLine");

        Host.Press(60, 1230);  // on MenuButton, released off it: no aim and no click
        Host.Move(360, 700);
        Host.Release(360, 700);
        Host.Run(0.5f);
        Assert.False(guide.enabled || touch.enabled);
        Assert.Empty(All<Ball>());
        Assert.Null(Host.Find("MenuPanel"));

        // A press on open board space followed by a drag shows both lines while the pointer stays
        // down.
        Host.Press(360, 500);
        Host.Move(360, 700);
        Assert.True(guide.enabled && touch.enabled);
        // Straight up, the mark sits where the ball would meet the brick's underside.
        Vector3 mark = Host.Find("BallMark").transform.position;
        Assert.Equal((0f, -21f), (Mathf.Round(mark.x), Mathf.Round(mark.y)));
        Host.Release(360, 700);
        Assert.False(guide.enabled || touch.enabled);
        Assert.True(RunUntil(() => All<Ball>().Length > 0, 1));
    }

    [Fact]
    public void ShotSplitsPowerOverTheBallsAndItsTurnMovesTheBoardDown()
    {
        // Power 45 should be spread as 5 balls of damage 3 and 15 of damage 2 (5×3 + 15×2 = 45).
        // Balls are collected every frame until power reads 0, so balls that have already left the
        // scene are still counted.
        SaveBoard(5, 45, Info(0, 0, 60, 900));
        LoadGame();
        Assert.Equal("45", Power);

        Shoot(60);
        var balls = new HashSet<Ball>();
        Assert.True(RunUntil(() => { balls.UnionWith(All<Ball>()); return Power == "0"; }, 5));
        Assert.Equal(5, balls.Count(b => b.GetDamage() == 3));
        Assert.Equal(15, balls.Count(b => b.GetDamage() == 2));

        // The first BallMark that appears is taken as the landing point; the shooter must end
        // there, clamped to x ±124, to 3 decimal places.
        float landing = float.NaN;
        Assert.True(RunUntil(() =>
        {
            GameObject mark = Host.Find("BallMark");
            if (mark != null && float.IsNaN(landing)) landing = mark.transform.position.x;
            return TurnOver();
        }, 20));
        Assert.NotEqual(0, landing);
        Assert.Equal(Mathf.Clamp(landing, -124, 124), Shooter.transform.position.x, 3);

        // After the turn: score and rowCount become 6, the brick saved at 0,60 now sits at 0,30,
        // and a new row is on y 120.
        Assert.Equal("6", TextOf("Score"));
        BackupData saved = LoadBackup(BackupPath);
        Assert.Equal(6, saved.brickData.rowCount);
        Assert.Equal(45, saved.ballCount);
        Assert.Contains(saved.brickData.bricks, b => b.position == "0,30");
        Assert.Contains(saved.brickData.bricks, b => b.position.EndsWith(",120"));
    }

    [Fact]
    public void BallGlancingOffABrickNearHorizontalIsTurnedTenDegreesOff()
    {
        // A lone brick at 30,0 and a shot at 88 degrees that grazes its corner should leave the
        // ball heading at 170 degrees, 10 degrees above the leftward horizontal, to 2 decimal
        // places.
        SaveBoard(5, 1, Info(0, 30, 0, 50));
        LoadGame();
        Brick brick = All<Brick>().Single();
        Shoot(88);  // grazes the brick's lower left corner
        Assert.True(RunUntil(() => brick.GetHP() < 50, 3));
        Vector2 v = All<Ball>().Single().rigid2D.velocity;
        Assert.Equal(170, Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg, 2);
    }

    [Fact]
    public void BrickShowsHpWithASpritePerTenAndLosesHpWhenHit()
    {
        // Hp 10 shows sprite Brick2 and hp 9 shows Brick1, one sprite step per ten hp; the brick
        // at -120,120 is the animated coin brick.
        SaveBoard(5, 1, Info(0, 0, 0, 10), Info(0, -120, 120, 3, 1));
        LoadGame();
        Brick brick = At<Brick>(0, 0), coin = At<Brick>(-120, 120);
        Assert.Equal("10", brick.textHP.text);
        Assert.Equal("Brick2", Sprite(brick));

        Shoot(90);
        Assert.True(RunUntil(() => brick.GetHP() == 9, 3));
        Assert.Equal("9", brick.textHP.text);
        Assert.Equal("Brick1", Sprite(brick));

        // A special brick plays its frames again every two seconds.
        var frames = new HashSet<string>();
        // Only names seen after the 2-second mark count, so all three frames must show again in
        // the half second that follows.
        RunUntil(() => { if (Time.time > 2) frames.Add(Sprite(coin)); return false; }, 2.5f);
        Assert.Equal(new[] { "Coin1", "Coin2", "Coin3" }, frames.OrderBy(f => f));
    }

    [Fact]
    public void CoinBrickPaysAtMostItsHpAndTheLastBrickShowsTheClearBanner()
    {
        SaveBoard(5, 60, Info(0, 0, 0, 1), Info(0, 0, 60, 2, 1));  // 60 balls hit for 3 each
        LoadGame();
        Shoot(90);

        Assert.True(RunUntil(() => Host.Find("ParticleManager/BrickParticle(Clone)") != null, 3));
        Assert.True(RunUntil(() => Host.Find("ClearUI/ClearInfo") != null, 3));
        Assert.NotNull(Host.Find("ParticleManager/GoldParticle(Clone)"));
        // The coin brick has 2 hp but takes a 3-damage hit, and it still pays only 2 coins.
        Assert.Equal(2, GameManager.Instance.GetCoin());
    }

    [Fact]
    public void BonusGivesABallNextTurnAndItsDummyFallsThenFliesToTheCannon()
    {
        // A bonus at 60,0: its dummy must fall to y -350 at the same x, then at the end of the
        // turn it must reach the shooter and deactivate, which has moved away from 60.
        SaveBoard(5, 1, Info(1, 60, 0, 0), Info(0, -120, 120, 50));
        LoadGame();
        Shoot(80);

        Dummy dummy = null;
        Assert.True(RunUntil(() => (dummy = All<Dummy>().FirstOrDefault()) != null, 3));
        Assert.True(RunUntil(() => dummy.transform.position == new Vector3(60, -350, 0), 3));

        Assert.True(RunUntil(TurnOver, 10));
        Assert.True(RunUntil(() => !dummy.gameObject.activeSelf, 1));
        Assert.NotEqual(60, Shooter.transform.position.x);
        Assert.True(dummy.transform.position == Shooter.transform.position);
        Assert.Equal("2", Power);
        Assert.Equal(2, LoadBackup(BackupPath).ballCount);
    }

    [Fact]
    public void CrowTurnsAtTheWallLosesHpAndBarWhenHitAndDiesBelowTheLine()
    {
        // The crow at -110,-300 starts low and should turn at the wall and move right. The crow at
        // 30,0 is in the shot's path, and its bar width is 20 × hp / 10, e.g. 14 for hp 7.
        SaveBoard(5, 5, Info(2, 30, 0, 10), Info(2, -110, -300, 10));
        LoadGame();
        Crow hit = At<Crow>(30, 0), low = At<Crow>(-110, -300);
        Shoot(90);

        Host.Run(1.5f);
        Assert.True(low.spriteRenderer.flipX && low.transform.position.x > -110);
        Assert.InRange(hit.GetHP(), 1, 9);
        Assert.Equal(20f * hit.GetHP() / 10, hit.foreground.sizeDelta.x, 3);

        Assert.True(RunUntil(TurnOver, 10));
        Assert.False(low.gameObject.activeSelf);
        Assert.True(hit.gameObject.activeSelf);
        Assert.NotNull(Host.Find("ParticleManager/CrowParticle(Clone)"));
    }

    [Fact]
    public void ThunderStrikesEveryBrickAndCrowOfItsRowAndLeavesAtTheNextRow()
    {
        // Thunder at 0,0: the bricks at -90,0 and 90,0 and the crow at -60,0 each lose 1 hp, so
        // there are three bolts. The brick at 90,30, one row up, keeps 5.
        SaveBoard(5, 1, Info(3, 0, 0, 0), Info(0, -90, 0, 5), Info(0, 90, 0, 5), Info(0, 90, 30, 5), Info(2, -60, 0, 5));
        LoadGame();
        Shoot(90);

        Assert.True(RunUntil(() => All<Thunderbolt>().Length > 0, 3));
        Assert.Equal(3, All<Thunderbolt>().Length);
        Assert.Equal(new[] { 4, 4, 5 }, new[] { At<Brick>(-90, 0), At<Brick>(90, 0), At<Brick>(90, 30) }.Select(b => b.GetHP()));
        Assert.Equal(4, All<Crow>().Single().GetHP());

        Assert.True(RunUntil(TurnOver, 10));
        // Only a thunder of the new row may be on the board (the pool may reuse this one for it).
        Assert.All(Board.GetBackupData().bricks.Where(b => b.etc == 3), b => Assert.EndsWith(",120", b.position));
    }

    [Fact]
    public void BrickReachingTheDeadLineEndsTheGameAndARelaunchReopensOntoRevive()
    {
        // A brick saved at y -270 lies at the dead line, so the next turn ends the game and writes
        // isGameOver to the backup.
        SaveBoard(5, 3, Info(0, 0, -270, 5));
        LoadGame();
        Host.Key(KeyCode.Z);
        Assert.True(RunUntil(() => Host.Find("ReviveUI") != null, 2));
        Assert.True(LoadBackup(BackupPath).isGameOver);

        // The relaunch goes straight to ReviveUI from the backup, keeping score 6 and power 3.
        Relaunch();
        Assert.NotNull(Host.Find("ReviveUI"));
        Assert.Equal("6", TextOf("ReviveScore"));
        Assert.Equal("3", Power);
    }

    [Fact]
    public void RowUpLiftsTheBoardDropsWhatReachesTheTopAndTheTurnGoesOnSaved()
    {
        // The two objects on y 120 go with the row-up, and the brick at 60,0 rises to 60,30.
        // useItemCount[2] records the use, and it survives the relaunch along with the board and
        // power.
        SaveBoard(5, 2, Info(0, 0, 120, 5), Info(1, 30, 120, 0), Info(0, 60, 0, 5));
        LoadGame();
        Host.Click("MenuButton");
        Host.Click("RowUpButton");
        Host.Run(0.5f);

        BackupData saved = LoadBackup(BackupPath);
        Assert.Equal(new[] { "0/0/5 at 60,30" }, Describe(saved.brickData.bricks));
        Assert.Equal(1, saved.useItemCount[2]);

        Relaunch();
        Assert.Equal(new[] { "0/0/5 at 60,30" }, Describe(Board.GetBackupData().bricks));
        Assert.Equal(1, Get<StageManager>("StageManager").GetUseItemCount(2));
        Assert.Equal("2", Power);
        Shoot(90);
        Assert.True(RunUntil(() => All<Ball>().Length > 0, 1));
    }

    [Fact]
    public void BackupDataGivenBackToInitIsTheSameBoard()
    {
        // One object of each kind (etc 0 to 3) and brick types 0, 1 and 2 must come back unchanged
        // from the backup.
        BrickInfo[] board = { Info(0, -120, 120, 7), Info(0, -90, 120, 7, 1), Info(0, -60, 120, 14, 2),
            Info(1, 0, 120, 0), Info(2, 60, 90, 7), Info(3, 120, 120, 0) };
        SaveBoard(7, 4, board);
        LoadGame();
        BrickData data = Board.GetBackupData();
        Assert.Equal(Describe(board), Describe(data.bricks));
        Assert.Equal("7", TextOf("Score"));
    }
}
