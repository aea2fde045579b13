using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pickup that strikes every brick and crow of its row each time a ball passes through it. Once
/// struck it stays until the manager makes the next row.
/// </summary>
public class Thunder : MonoBehaviour
{
    [Header("Sound Setting")]
    public AudioClip clip;

    private BrickManager manager;
    private bool isStruck = false;

    public void Init(BrickManager _manager)
    {
        if(manager == null || manager != _manager)
        {
            manager = _manager;
        }

        // A reused thunder starts its new life unstruck.
        isStruck = false;
    }

    /// <summary>
    /// Whether a ball has set it off this turn.
    /// </summary>
    public bool IsStruck()
    {
        return isStruck;
    }

    public void Move(int row = 0)
    {
        if(gameObject.activeSelf)
            StartCoroutine("MoveAsync", row);
    }

    /// <summary>
    /// Same slide as Bonus: 0.1 seconds, 30 units down for row 0 or less, 30*row up otherwise.
    /// </summary>
    private IEnumerator MoveAsync(int row)
    {
        float runningTime = 0;
        float percentage = 0.0f;
        float time = 0.1f;
        Vector3 position = transform.position;
        Vector3 endPosition = position;

        while (percentage < 1.0f)
        {
            runningTime += Time.deltaTime;
            percentage = runningTime / time;
            float t = Mathf.Lerp(0, 1, percentage);

            if(row <= 0)
            {
                endPosition = position + Vector3.Lerp(Vector3.zero, Vector3.down * 30, Mathf.Clamp(t, 0f, 1f));
            }
            else
            {
                endPosition = position + Vector3.Lerp(Vector3.zero, Vector3.up * (30 * row), Mathf.Clamp(t, 0f, 1f));
            }
            transform.position = endPosition;

            if(manager != null)
            {
                // Like a bonus, it leaves once more than 10 units below the dead line.
                if (transform.position.y < manager.DeadLine() - 10)
                {
                    Remove();
                    break;
                }
            }

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Every brick and crow of its row takes the ball's damage, each with a bolt drawn to it.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        if(!col.transform.tag.Equals("Ball") || manager == null)
        {
            return;
        }

        Ball ball = col.transform.GetComponent<Ball>();
        int damage = 1;
        if (ball != null)
        {
            damage = ball.GetDamage();
        }

        if (clip != null)
            SoundManager.Instance.PlaySound(clip, 0.2f);

        Vector3 position = transform.position;
        ParticleManager particleManager = manager.particleManager;

        // The lists are taken before any damage, so a target that breaks does not disturb them.
        List<Brick> bricks = manager.GetRowBricks(position.y);
        List<Crow> crows = manager.GetRowCrows(position.y);

        foreach (Brick brick in bricks)
        {
            if (particleManager != null)
                particleManager.CreateThunderParticle(position, brick.transform.position, true);
            brick.Damage(damage);
        }

        foreach (Crow crow in crows)
        {
            if (particleManager != null)
                particleManager.CreateThunderParticle(position, crow.transform.position, false);
            crow.Damage(damage);
        }

        isStruck = true;
    }

    public void Remove()
    {
        if (manager != null)
        {
            manager.RemoveThunder(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
