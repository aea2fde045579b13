using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Garroren.Utility;

/// <summary>
/// Owns the board: makes each new row, moves every object on it, and keeps it for saving. An
/// object is on the board while it is active; leaving the board deactivates it for its pool.
/// </summary>
public class BrickManager : MonoBehaviour
{
    [Header("Set Manager")]
    public StageManager stageManager;
    public ParticleManager particleManager;
    public ClearUI clearUI;

    [Header("Set Prefab")]
    public Brick prefabBrick;
    public Bonus prefabBonus;
    public Crow prefabCrow;
    public Dummy prefabDummy;
    public Thunder prefabThunder;
    public Transform groupObject;

    [Header("Set Layout")]
    public int columnCount = 9;
    public float startX = -120f;
    public float rowStep = 30f;
    public float topLine = 150f;
    public float deadLine = -300f;

    private enum Cell { Empty, Normal, Coin, Iron, Thunder }

    /// <summary>
    /// Relative chance of what a cell of a new row holds; the values need not add up to anything.
    /// </summary>
    private Dictionary<Cell, double> cellWeights = new Dictionary<Cell, double>()
    {
        { Cell.Empty, 40 },
        { Cell.Normal, 42 },
        { Cell.Coin, 6 },
        { Cell.Iron, 8 },
        { Cell.Thunder, 4 },
    };

    private Pool<Brick> brickPool;
    private Pool<Bonus> bonusPool;
    private Pool<Crow> crowPool;
    private Pool<Dummy> dummyPool;
    private Pool<Thunder> thunderPool;

    // Everything ever handed out by the pools; only the active entries are on the board.
    private List<Brick> bricks = new List<Brick>();
    private List<Bonus> bonuses = new List<Bonus>();
    private List<Crow> crows = new List<Crow>();
    private List<Dummy> dummies = new List<Dummy>();
    private List<Thunder> thunders = new List<Thunder>();

    private HashSet<Brick> movingBricks = new HashSet<Brick>();
    private List<MonoBehaviour> leavingObjects = new List<MonoBehaviour>();

    private int rowCount = 0;
    private int brickCount = 0;
    private bool isRowUp;

    /// <summary>
    /// The pools are made on first use, so the scene fields only need to be set by then.
    /// </summary>
    void CreatePools()
    {
        if (brickPool != null) return;

        brickPool = new Pool<Brick>(prefabBrick, groupObject);
        bonusPool = new Pool<Bonus>(prefabBonus, groupObject);
        crowPool = new Pool<Crow>(prefabCrow, groupObject);
        dummyPool = new Pool<Dummy>(prefabDummy, groupObject);
        thunderPool = new Pool<Thunder>(prefabThunder, groupObject);
    }

    public void SetRowCount(int n)
    {
        rowCount = n;
    }

    /// <summary>
    /// Clears the board. Without data the row count is kept; with data the saved row count and
    /// every saved object are restored.
    /// </summary>
    public void Init(BrickData data)
    {
        Clear();

        if (data == null) return;

        rowCount = data.rowCount;
        if (data.bricks != null)
        {
            for (int i = 0; i < data.bricks.Length; i++)
            {
                BrickInfo info = data.bricks[i];
                Vector3 position = ParsePosition(info.position);
                switch (info.etc)
                {
                    case 0:
                        Spawn(brickPool, bricks, position.x, position.y).Init(this, info.hp, info.type);
                        break;
                    case 1:
                        Spawn(bonusPool, bonuses, position.x, position.y).Init(this, info.type);
                        break;
                    case 2:
                        Spawn(crowPool, crows, position.x, position.y).Init(this, info.hp);
                        break;
                    case 3:
                        Spawn(thunderPool, thunders, position.x, position.y).Init(this);
                        break;
                }
            }
        }

        SetBrickCount();
        if (stageManager != null) stageManager.UpdateRow(rowCount);
    }

    /// <summary>
    /// Ends the turn on the board: collects the dummies, drops struck thunders, adds a row at the
    /// top line and moves everything down one row. The last brick to land decides what comes next.
    /// </summary>
    public void CreateBricks()
    {
        CreatePools();
        Vector3 lastPosition = stageManager != null ? stageManager.GetLastPosition() : Vector3.zero;
        foreach (Dummy dummy in Active(dummies)) dummy.Pickup(lastPosition);
        foreach (Thunder thunder in Active(thunders))
        {
            if (thunder.IsStruck())
            {
                RemoveThunder(thunder);
            }
        }

        rowCount += 1;
        if (stageManager != null) stageManager.UpdateRow(rowCount);

        CreateRow();
        SetBrickCount();

        MoveItems(0);

        isRowUp = false;
        MoveBricks(0);
    }

    /// <summary>
    /// Fills the cells of a new row at the top line. One random column is kept empty for the
    /// bonus ball and, on every 10th row, another for the crow.
    /// </summary>
    void CreateRow()
    {
        List<int> order = new List<int>();
        for (int i = 0; i < columnCount; i++) order.Add(i);
        Garroren.Utility.Random.Shuffle(order);

        int bonusColumn = columnCount > 1 ? order[0] : -1;
        int crowColumn = (rowCount % 10 == 0 && columnCount > 2) ? order[1] : -1;

        Cell[] cells = new Cell[columnCount];
        bool hasBrick = false;
        for (int i = 0; i < columnCount; i++)
        {
            cells[i] = (i == bonusColumn || i == crowColumn) ? Cell.Empty : Garroren.Utility.Random.Weighted(cellWeights);
            hasBrick |= cells[i] == Cell.Normal || cells[i] == Cell.Coin || cells[i] == Cell.Iron;
        }

        // The last shuffled column is never a reserved one while there is room for a brick.
        if (!hasBrick && columnCount > 0) cells[order[columnCount - 1]] = Cell.Normal;

        for (int i = 0; i < columnCount; i++)
        {
            float x = startX + rowStep * i;
            switch (cells[i])
            {
                case Cell.Normal:
                    Spawn(brickPool, bricks, x, topLine).Init(this, rowCount, 0);
                    break;
                case Cell.Coin:
                    Spawn(brickPool, bricks, x, topLine).Init(this, rowCount, 1);
                    break;
                case Cell.Iron:
                    Spawn(brickPool, bricks, x, topLine).Init(this, rowCount * 2, 2);
                    break;
                case Cell.Thunder:
                    Spawn(thunderPool, thunders, x, topLine).Init(this);
                    break;
            }

            if (i == bonusColumn) Spawn(bonusPool, bonuses, x, topLine).Init(this, 0);
            else if (i == crowColumn) Spawn(crowPool, crows, x, topLine).Init(this, rowCount);
        }
    }

    /// <summary>
    /// Slides everything up by row rows. What ends on the top line, where the next row is made, or
    /// above it leaves without reward once the slide is over; then the turn is handed back, which
    /// saves the game (after a revive too).
    /// </summary>
    public void RowUp(int row, bool isRevive)
    {
        isRowUp = true;

        // Who leaves is judged from where each object will end, and applied when the slide ends.
        leavingObjects.Clear();
        float limit = topLine - rowStep * 0.5f - rowStep * row;
        AddLeaving(bonuses, limit);
        AddLeaving(crows, limit);
        AddLeaving(thunders, limit);
        AddLeaving(bricks, limit);

        MoveItems(row);
        MoveBricks(row);
    }

    void AddLeaving<T>(List<T> list, float limit) where T : MonoBehaviour
    {
        leavingObjects.AddRange(Active(list).FindAll(item => item.transform.position.y > limit));
    }

    void MoveItems(int row)
    {
        foreach (Bonus bonus in Active(bonuses)) bonus.Move(row);
        foreach (Crow crow in Active(crows)) crow.Move(row);
        foreach (Thunder thunder in Active(thunders)) thunder.Move(row);
    }

    /// <summary>
    /// Every brick on the board is counted as moving before the first one starts, since a brick
    /// that cannot move reports at once.
    /// </summary>
    void MoveBricks(int row)
    {
        List<Brick> list = Active(bricks);
        movingBricks.Clear();
        movingBricks.UnionWith(list);

        if (list.Count == 0)
        {
            EndMove();
            return;
        }

        foreach (Brick brick in list)
        {
            brick.Move(row);
        }
    }

    /// <summary>
    /// Called by each brick at the end of its move; the last report ends the move of the board.
    /// </summary>
    public void MoveEndBricks(Brick brick)
    {
        if (!movingBricks.Remove(brick) || movingBricks.Count > 0)
        {
            return;
        }

        EndMove();
    }

    /// <summary>
    /// After a row-up the leavers go; after a new row a brick on the dead line ends the game,
    /// otherwise the turn is handed back, with the alert when a brick is one row above the line.
    /// </summary>
    void EndMove()
    {
        if (isRowUp)
        {
            isRowUp = false;
            foreach (MonoBehaviour item in leavingObjects)
            {
                item.CancelInvoke();
                item.gameObject.SetActive(false);
            }
            leavingObjects.Clear();
            SetBrickCount();

            if (stageManager != null)
            {
                stageManager.NextTurn();
            }
            return;
        }

        if (stageManager == null)
        {
            return;
        }

        bool isAlert = false;
        foreach (Brick brick in Active(bricks))
        {
            float y = brick.transform.position.y;
            if (y <= DeadLine() + 0.5f)
            {
                stageManager.GameOver(rowCount);
                return;
            }
            isAlert |= y <= DeadLine() + rowStep + 0.5f;
        }

        if (isAlert && stageManager.itemAlert != null)
        {
            stageManager.itemAlert.SetActive(true);
        }
        stageManager.NextTurn();
    }

    public BrickData GetBackupData()
    {
        List<BrickInfo> list = new List<BrickInfo>();
        foreach (Brick brick in Active(bricks)) list.Add(CreateInfo(brick, 0, brick.GetTypeFlag(), brick.GetHP()));
        foreach (Bonus bonus in Active(bonuses)) list.Add(CreateInfo(bonus, 1, bonus.GetBonusType(), 0));
        foreach (Crow crow in Active(crows)) list.Add(CreateInfo(crow, 2, 0, crow.GetHP()));
        foreach (Thunder thunder in Active(thunders)) list.Add(CreateInfo(thunder, 3, 0, 0));

        BrickData data = new BrickData();
        data.rowCount = rowCount;
        data.bricks = list.ToArray();
        return data;
    }

    BrickInfo CreateInfo(MonoBehaviour item, int etc, int type, int hp)
    {
        Vector3 position = item.transform.position;
        BrickInfo info = new BrickInfo();
        info.etc = etc;
        info.type = type;
        info.hp = hp;
        info.position = position.x.ToString(CultureInfo.InvariantCulture) + "," + position.y.ToString(CultureInfo.InvariantCulture);
        return info;
    }

    Vector3 ParsePosition(string text)
    {
        Vector3 position = Vector3.zero;
        string[] values = string.IsNullOrEmpty(text) ? new string[0] : text.Split(',');
        if (values.Length >= 2)
        {
            float.TryParse(values[0], NumberStyles.Float, CultureInfo.InvariantCulture, out position.x);
            float.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out position.y);
        }
        return position;
    }

    /// <summary>
    /// Up to count different bricks of the board, in random order.
    /// </summary>
    public Brick[] GetRandomBricks(int count)
    {
        List<Brick> list = Garroren.Utility.Random.Shuffle(Active(bricks));
        count = Mathf.Max(count, 0);
        if (list.Count > count)
        {
            list.RemoveRange(count, list.Count - count);
        }
        return list.ToArray();
    }

    public int GetBrickCount()
    {
        return brickCount;
    }

    public void SetBrickCount()
    {
        brickCount = Active(bricks).Count;
    }

    /// <summary>
    /// Bricks of the row at y, within half a row step; a thunder strikes these and GetRowCrows.
    /// </summary>
    public List<Brick> GetRowBricks(float y)
    {
        return Active(bricks).FindAll(brick => Mathf.Abs(brick.transform.position.y - y) < rowStep * 0.5f);
    }

    public List<Crow> GetRowCrows(float y)
    {
        return Active(crows).FindAll(crow => Mathf.Abs(crow.transform.position.y - y) < rowStep * 0.5f);
    }

    /// <summary>
    /// A broken brick leaves with the effect of its type; breaking the last one shows the clear
    /// banner.
    /// </summary>
    public void RemoveBrick(Brick brick, int type)
    {
        if (!brick.gameObject.activeSelf) return;

        Vector3 position = brick.transform.position;
        brick.CancelInvoke();
        brick.gameObject.SetActive(false);

        if (particleManager != null)
        {
            if (type == 1) particleManager.CreateGoldParticle(position);
            else if (type == 2) particleManager.CreateIronParticle(position);
            else particleManager.CreateBrickParticle(position);
        }

        SetBrickCount();
        if (brickCount == 0 && clearUI != null)
        {
            clearUI.Show(0);
        }

        // A brick that leaves while moving still counts as having landed.
        MoveEndBricks(brick);
    }

    /// <summary>
    /// A collected bonus gives one ball and drops a dummy of its type from where it was.
    /// </summary>
    public void RemoveBonus(Bonus bonus, int type)
    {
        if (!bonus.gameObject.activeSelf) return;

        CreatePools();
        bonus.gameObject.SetActive(false);
        if (stageManager != null) stageManager.AddBall(1);

        Dummy dummy = dummyPool.Get(true);
        if (dummy != null)
        {
            if (!dummies.Contains(dummy)) dummies.Add(dummy);
            dummy.Init(this, bonus.transform.position, type);
            dummy.Move();
        }
    }

    public void RemoveCrow(Crow crow)
    {
        if (!crow.gameObject.activeSelf) return;

        crow.gameObject.SetActive(false);
        if (particleManager != null)
        {
            particleManager.CreateCrowParticle(crow.transform.position);
        }
    }

    public void RemoveDummy(Dummy dummy)
    {
        dummy.gameObject.SetActive(false);
    }

    public void RemoveThunder(Thunder thunder)
    {
        thunder.gameObject.SetActive(false);
    }

    public float DeadLine()
    {
        return deadLine;
    }

    /// <summary>
    /// Takes every object off the board; a move in progress is forgotten.
    /// </summary>
    void Clear()
    {
        CreatePools();
        foreach (Brick brick in bricks) brick.CancelInvoke();
        brickPool.ClearAll();
        bonusPool.ClearAll();
        crowPool.ClearAll();
        dummyPool.ClearAll();
        thunderPool.ClearAll();

        movingBricks.Clear();
        leavingObjects.Clear();
        isRowUp = false;
        brickCount = 0;
    }

    /// <summary>
    /// Takes an active clone from the pool and places it at x, y, keeping the template's z.
    /// </summary>
    T Spawn<T>(Pool<T> pool, List<T> list, float x, float y) where T : MonoBehaviour
    {
        T item = pool.Get(true);
        if (!list.Contains(item))
        {
            list.Add(item);
        }

        Vector3 position = item.transform.position;
        position.x = x;
        position.y = y;
        item.transform.position = position;
        return item;
    }

    List<T> Active<T>(List<T> list) where T : MonoBehaviour
    {
        return list.FindAll(item => item != null && item.gameObject.activeSelf);
    }
}
