/*
 * A bonus pickup that moves with the rows and is collected by the ball. Init binds it to a
 * BrickManager and picks its sprite by type. Move slides it one 30-unit step down, or up by row
 * steps, over about 0.1 seconds. Touching a Ball plays a sound and removes it, and so does a move
 * that carries it more than 10 units below the manager's DeadLine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 보너스 클래스
/// </summary>
public class Bonus : MonoBehaviour
{
    [Header("Sprite Setting")]
    public SpriteRenderer spriteRenderer;
    public Sprite[] sprites;

    [Header("Sound Setting")]
    public AudioClip getClip;

    private BrickManager manager;
    private int bonusType = 0;

    /// <summary>
    /// 초기화
    /// </summary>
    public void Init(BrickManager _manager, int type = 0)
    {
        if(manager == null || manager != _manager)
        {
            manager = _manager;
        }

        bonusType = type;
        // The sprite is only swapped when the type indexes into sprites, so an out-of-range type
        // keeps the current sprite but is still stored in bonusType.
        if(spriteRenderer != null && sprites != null && sprites.Length > bonusType)
        {
            spriteRenderer.sprite = sprites[bonusType];
        }
    }

    /// <summary>
    /// 보너스 타입 가져오기
    /// </summary>
    public int GetBonusType()
    {
        return bonusType;
    }

    /// <summary>
    /// 이동 처리
    /// </summary>
    public void Move(int row = 0)
    {
        // Coroutines cannot start on an inactive object, so an inactive bonus ignores the move.
        if(gameObject.activeSelf)
            StartCoroutine("MoveAsync", row);
    }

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

            endPosition.x = transform.position.x;
            if(row <= 0)
            {
                // Offsets are taken from the start position, so when t reaches 1 the bonus ends
                // exactly 30 units lower; in the else branch, row 2 ends 60 units higher.
                endPosition = position + Vector3.Lerp(Vector3.zero, Vector3.down * 30, Mathf.Clamp(t, 0f, 1f));
            }
            else
            {
                endPosition = position + Vector3.Lerp(Vector3.zero, Vector3.up * (30 * row), Mathf.Clamp(t, 0f, 1f));
            }
            transform.position = endPosition;

            if(manager != null)
            {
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
    /// 충돌 처리
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        if(col.transform.tag.Equals("Ball"))
        {
            if (getClip != null)
                SoundManager.Instance.PlaySound(getClip, 0.2f);

            Remove();
        }
    }

    /// <summary>
    /// 보너스 제거
    /// </summary>
    public void Remove()
    {
        // With a manager, removal goes through RemoveBonus with the type; only an unmanaged bonus
        // is destroyed here.
        if (manager != null)
        {
            manager.RemoveBonus(this, bonusType);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
