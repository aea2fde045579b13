/*
 * Runs a stage: restores or starts a run, moves each turn through shooting, brick creation and
 * game over, and saves the run between turns. Start calls LoadState, which reads a UTF-16 JSON
 * backup into BackupData. With a backup it rebuilds the bricks and either arms the Shooter or
 * reopens game over; without one it seeds a new run from a stored starting value. Shooter calls
 * Shot when a volley begins and EndTurn when it ends, and NextTurn saves state and re-arms the
 * shooter. Items lock the shooter and set isRocket or isRowUp until their end methods run.
 * ShowResultUI deletes the backup, so the next load starts fresh.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

/// <summary>
/// These serializable records mirror the backup's JSON, and BrickInfo holds one brick, with its
/// position stored as a string.
/// </summary>
[System.Serializable]
public class BrickInfo
{
    public int type;
    public int hp;
    public string position;
    public int etc;

    public BrickInfo() { }
}

[System.Serializable]
public class BrickData
{
    public int rowCount;
    public BrickInfo[] bricks;

    public BrickData() { }
}

/// <summary>
/// Snapshot of a whole run, written by SaveState and read by LoadState. ballCount starts at 1.
/// </summary>
[System.Serializable]
public class BackupData
{
    public int reviveCount;
    public int[] useItemCount;
    public bool isReviveAds;
    public bool isGameOver;
    public BrickData brickData;

    public int ballCount = 1;

    public BackupData() { }
}

public class StageManager : MonoBehaviour
{
    [Header("Set Manager")]
    public Shooter shooter;
    public BrickManager brickManager;

    [Header("Set UI")]
    public ReviveUI reviveUI;
    public ResultUI resultUI;
    public InfomationUI infoUI;

    [Header("Menu UI")]
    public Button speedButton;
    public Button skipButton;
    public Button menuButton;
    public GameObject itemAlert;

    [Header("Item Objects")]
    public Rocket rocketObject;
    public MissileLaunch missileLaunch;

    [Header("Admob Setting")]
    public string admobUnit = "Default";

    /// <summary>
    /// isGameOver is saved and decides at load time whether the run resumes or reopens game over.
    /// isReviveAds records that the ad revive was used, and isRocket and isRowUp are true while an
    /// item is in progress.
    /// </summary>
    private bool isGameOver, isReviveAds, isRocket, isRowUp;
    private BackupData backupData;
    private int reviveCount = 0;
    /// <summary>
    /// Base price for reviving; GetRevivePrice raises it with reviveCount.
    /// </summary>
    private int revivePrice = 150;
    /// <summary>
    /// Per-item use counters, indexed 0..2 by default. A loaded array replaces this one.
    /// </summary>
    private int[] useItemCount = new int[3];

    void Start()
    {
        AdmobUnit unit = CustomAdmob.Instance.GetBannerUnit(admobUnit);
        if(unit != null)
        {
            unit.Show();
        }

        LoadState();

        GameManager.Instance.AnalyticsScene("Stage");
    }

    /// <summary>
    /// The backup is decoded as UTF-16 to match SaveState, and an empty file is treated like no
    /// file.
    /// </summary>
    void LoadState()
    {
        string path = Application.persistentDataPath + "/Backup.dat";
        backupData = null;
        if (File.Exists(path))
        {
            byte[] data = File.ReadAllBytes(path);
            string loadText = Encoding.Unicode.GetString(data);
            if(!string.IsNullOrEmpty(loadText))
            {
                backupData = JsonMapper.ToObject<BackupData>(loadText);
            }
        }

        if(backupData != null)
        {
            isGameOver = backupData.isGameOver;
            isReviveAds = backupData.isReviveAds;
            reviveCount = backupData.reviveCount;

            if(backupData.useItemCount != null)
            {
                useItemCount = backupData.useItemCount;
            }

            // Bricks are restored before the shooter is armed or game over reopens.
            if (brickManager != null)
            {
                brickManager.Init(backupData.brickData);
            }

            if(!isGameOver)
            {
                if (shooter != null)
                {
                    shooter.SetBallCount(backupData.ballCount);
                    shooter.ShotReady();
                }
            }
            else
            {
                // Reopening game over shows the saved count and passes the saved row count to
                // GameOver as the score. GameOver then saves again and shows the revive or result
                // screen.
                if(shooter != null)
                {
                    shooter.SetBallCount(backupData.ballCount, true);
                }
                GameOver(backupData.brickData.rowCount);
            }
        }
        else
        {
            // In a new run, a stored starting value is read once and deleted, so it applies only
            // to this start. A value of 10 gives 11 balls and a row count of 10; with no key, the
            // run gets 1 ball and row 0.
            int score = PlayerPrefs.GetInt("BeginValue", 0);
            PlayerPrefs.DeleteKey("BeginValue");
            PlayerPrefs.Save();

            if (shooter != null)
            {
                shooter.SetBallCount(score + 1);
                shooter.ShotReady();
            }

            if (brickManager != null)
            {
                brickManager.SetRowCount(score);
            }
            Create();
        }
    }

    /// <summary>
    /// Rebuilds the snapshot from current state each time. BallCount includes balls added this turn
    /// but not yet merged. An empty JSON string writes nothing.
    /// </summary>
    void SaveState()
    {
        string path = Application.persistentDataPath + "/Backup.dat";
        backupData = new BackupData();
        backupData.isGameOver = isGameOver;
        backupData.isReviveAds = isReviveAds;
        backupData.reviveCount = reviveCount;
        // The array is stored by reference, so the snapshot and useItemCount are the same array.
        backupData.useItemCount = useItemCount;

        if (shooter != null)
        {
            backupData.ballCount = shooter.BallCount();
        }

        if (brickManager != null)
        {
            backupData.brickData = brickManager.GetBackupData();
        }

        string saveText = JsonMapper.ToJson(backupData);
        if(!string.IsNullOrEmpty(saveText))
        {
            byte[] data = Encoding.Unicode.GetBytes(saveText);
            File.WriteAllBytes(path, data);
        }
    }

    void DeleteState()
    {
        string path = Application.persistentDataPath + "/Backup.dat";
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    /// <summary>
    /// Releasing the Z key creates bricks at any time the game is not over.
    /// </summary>
    void Update()
    {
        if(Input.GetKeyUp(KeyCode.Z))
        {
            if(!isGameOver)
            {
                if (brickManager != null)
                {
                    brickManager.CreateBricks();
                }
            }
        }
    }

    /// <summary>
    /// Shooter calls this as a volley starts: the speed button becomes usable, the menu is blocked,
    /// the item alert is hidden and any row-up flag is cleared.
    /// </summary>
    public void Shot()
    {
        if(speedButton != null)
        {
            speedButton.interactable = true;
        }

        if(menuButton != null)
        {
            menuButton.interactable = false;
        }

        if(itemAlert != null)
        {
            itemAlert.SetActive(false);
        }

        isRowUp = false;
    }

    /// <summary>
    /// Init(null) gives the brick manager no backup before the first bricks are created.
    /// </summary>
    public void Create()
    {
        if (brickManager != null)
        {
            brickManager.Init(null);
            brickManager.CreateBricks();
        }
    }

    /// <summary>
    /// 새로운 턴을 시작하는 함수
    /// </summary>
    public void NextTurn()
    {
        // Normal speed is restored and state is saved before ShotReady. BallCount already counts
        // pending bonus, so the save matches the count that ShotReady arms.
        Time.timeScale = 1.0f;
        SaveState();

        if (shooter != null)
        {
            shooter.ShotReady();
        }
        if(speedButton != null)
        {
            speedButton.interactable = false;
        }
        if(skipButton != null)
        {
            skipButton.interactable = false;
        }

        if(menuButton != null)
        {
            menuButton.interactable = true;
        }
    }

    /// <summary>
    /// Shooter calls this after every ball of an unskipped volley has fired.
    /// </summary>
    public void SkipActive()
    {
        if(skipButton != null)
        {
            skipButton.interactable = true;
        }
    }

    /// <summary>
    /// 공들이 모두 회수되고, 모든 공을 회수했을 때 발생하는 이벤트
    /// </summary>
    public void EndTurn()
    {
        // Reached from Shooter's PickupEnd after the cannon slide; it resets the speed and then
        // creates bricks.
        Time.timeScale = 1.0f;

        if (brickManager != null)
        {
            brickManager.CreateBricks();
        }
    }

    /// <summary>
    /// 게임 오버되었을 때의 이벤트 함수
    /// </summary>
    public void GameOver(int score = 0)
    {
        // Saving with isGameOver set makes a restart reopen this screen through LoadState. Without
        // a revive screen, the result screen is shown at once.
        isGameOver = true;
        SaveState();

        if(reviveUI != null)
        {
            reviveUI.Show(score, GetRevivePrice(), isReviveAds);
        }
        else
        {
            ShowResultUI(score);
        }
    }

    /// <summary>
    /// Moves bricks with RowUp(2, true) and re-arms the shooter. A paid revive raises reviveCount
    /// and so the next price, while an ad revive only sets isReviveAds.
    /// </summary>
    public void Revive(bool isAds)
    {
        isGameOver = false;

        if (brickManager != null)
        {
            brickManager.RowUp(2, true);
        }

        if (shooter != null)
        {
            shooter.ShotReady();
        }

        if(!isAds)
        {
            reviveCount += 1;
        }
        else
        {
            isReviveAds = true;
        }
    }

    /// <summary>
    /// The price is 150 plus 150 times (1 + 2 + ... + reviveCount). That gives 150 at 0 revives,
    /// 300 at 1, 600 at 2 and 1050 at 3.
    /// </summary>
    public int GetRevivePrice()
    {
        int result = revivePrice;
        for(int i=0; i< reviveCount; i++)
        {
            result += revivePrice * (i + 1);
        }
        return result;
    }

    public void ShowResultUI(int score)
    {
        // The best score is read before it is updated, so the new-record flag compares against the
        // previous best.
        int bestScore = GameManager.Instance.GetBestScore();
        GameManager.Instance.SetBestScore(score);
        int medal = GameManager.Instance.SetMedal(score);

        if (resultUI != null)
        {
            resultUI.Show(score, medal, (bestScore < score));
        }

        string eventName = "Play Game";
        Dictionary<string, object> customEvent = new Dictionary<string, object>();
        customEvent.Add("Score", score);
        customEvent.Add("TotalCoins", GameManager.Instance.GetCoin());
        Analytics.CustomEvent(eventName, customEvent);

        // Removing the backup makes the next LoadState start a new run.
        DeleteState();
    }

    public void AddBall(int count)
    {
        if(shooter != null)
        {
            shooter.AddBall(count);
        }
    }

    public void UpdateRow(int row)
    {
        if(infoUI != null)
        {
            infoUI.UpdateScore(row);
        }
    }

    public Vector3 GetLastPosition()
    {
        if(shooter != null)
        {
            return shooter.transform.position;
        }
        return Vector3.zero;
    }

    /// <summary>
    /// The index must lie within the array. It returns the new count, or -1 when there is no array.
    /// </summary>
    public int UseItem(int index)
    {
        if(useItemCount != null)
        {
            useItemCount[index] += 1;
            return useItemCount[index];
        }
        return -1;
    }

    public int GetUseItemCount(int index)
    {
        if (useItemCount != null)
        {
            return useItemCount[index];
        }
        return -1;
    }

    public bool IsRocket()
    {
        return isRocket;
    }

    /// <summary>
    /// Does nothing without a rocket object; otherwise it blocks shooting and the menu until
    /// EndRocket.
    /// </summary>
    public void UseRocket()
    {
        if(rocketObject != null)
        {
            isRocket = true;
            if(shooter != null)
            {
                shooter.ShotLock();
            }

            if(menuButton != null)
            {
                menuButton.interactable = false;
            }
            rocketObject.Show(this);
        }
    }

    /// <summary>
    /// Bricks are created before the flag is cleared.
    /// </summary>
    public void EndRocket()
    {
        if (brickManager != null)
        {
            brickManager.CreateBricks();
        }
        isRocket = false;
    }

    public void UseMissileLauncher()
    {
        isRocket = true;
        if (shooter != null)
        {
            shooter.ShotLock();
        }

        if (menuButton != null)
        {
            menuButton.interactable = false;
        }

        // The launcher receives 5 bricks picked by the brick manager.
        if (missileLaunch != null && brickManager != null)
        {
            missileLaunch.Show(this, brickManager.GetRandomBricks(5));
        }
    }

    public void EndMissileLauncher()
    {
        // The count is read before SetBrickCount. If bricks remain, the turn resumes with the
        // shooter armed and state saved; if none remain, bricks are created as at a turn end.
        int count = 0;
        if (brickManager != null)
        {
            count = brickManager.GetBrickCount();
            brickManager.SetBrickCount();
        }

        if(count > 0)
        {
            if (shooter != null)
            {
                shooter.ShotReady();
            }

            if (menuButton != null)
            {
                menuButton.interactable = true;
            }
            SaveState();
        }
        else
        {
            if (brickManager != null)
            {
                brickManager.CreateBricks();
            }
        }
        isRocket = false;
    }

    public bool IsRowUp()
    {
        return isRowUp;
    }

    /// <summary>
    /// Blocks shooting and moves bricks with RowUp(1, false). isRowUp stays true until the next
    /// Shot.
    /// </summary>
    public void UseRowUp()
    {
        isRowUp = true;

        if (shooter != null)
        {
            shooter.ShotLock();
        }

        if (brickManager != null)
        {
            brickManager.RowUp(1, false);
        }
    }
}
