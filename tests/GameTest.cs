using System;
using System.IO;
using System.Text;
using LitJson;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a reset engine, an empty save folder and the example's scenes.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath;

    protected GameTest()
    {
        dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
        Host.Reset();
        Host.SetScreen(720, 1280);
        Scenes.Register();
    }

    public void Dispose()
    {
        Host.Reset();
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }

    protected string BackupPath => Path.Combine(dataPath, "Backup.dat");

    protected static T Get<T>(string name) where T : Component => Host.Find(name).GetComponent<T>();

    protected static string TextOf(string name) => Get<UnityEngine.UI.Text>(name).text;

    /// <summary>A saved board object: etc 0 brick, 1 bonus, 2 crow, 3 thunder.</summary>
    protected static BrickInfo Info(int etc, float x, float y, int hp = 1, int type = 0)
    {
        return new BrickInfo { etc = etc, type = type, hp = hp, position = FormattableString.Invariant($"{x},{y}") };
    }

    /// <summary>Writes Backup.dat as StageManager does, so the Game scene resumes this board.</summary>
    protected void SaveBoard(int rowCount, int ballCount, params BrickInfo[] objects)
    {
        BackupData data = new BackupData { ballCount = ballCount, useItemCount = new int[3] };
        data.brickData = new BrickData { rowCount = rowCount, bricks = objects };
        Directory.CreateDirectory(dataPath);
        File.WriteAllBytes(BackupPath, Encoding.Unicode.GetBytes(JsonMapper.ToJson(data)));
    }

    protected static BackupData LoadBackup(string path)
    {
        return JsonMapper.ToObject<BackupData>(Encoding.Unicode.GetString(File.ReadAllBytes(path)));
    }

    protected static void LoadGame()
    {
        Host.Load("Game");
        Host.Frame();
    }

    /// <summary>Drags from the middle of the board so the shot leaves at this angle (degrees).</summary>
    protected static void Shoot(float angle)
    {
        float radians = angle * Mathf.Deg2Rad;
        Host.Drag(360, 500, 360 + 200 * Mathf.Cos(radians), 500 + 200 * Mathf.Sin(radians));
    }

    /// <summary>Runs frames until the condition holds; false when it never did within the time.</summary>
    protected static bool RunUntil(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds * 60; i++)
        {
            if (condition()) return true;
            Host.Frame();
        }
        return condition();
    }
}
