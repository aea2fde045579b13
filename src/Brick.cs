/*
 * A hit-point brick that the ball damages. Init sets HP, type and text colour: type 0 shows a
 * sprite chosen by HP, while any other type uses the specialBricks entry at index type - 1, whose
 * frames replay every 2 seconds. Each ball contact that ends deals the ball's damage, and type 1
 * also turns that damage into coins and uses the coin sound. A brick whose HP reaches 0 or below
 * is handed to the manager's RemoveBrick. Move slides it 30 units per row over about 0.1 seconds
 * and reports back through MoveEndBricks, whether it animated or was inactive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 블록 클래스
/// </summary>
public class Brick : MonoBehaviour
{
    public Text textHP;
    public SpriteRenderer spriteRenderer;

    [Header("Normal Brick")]
    public Sprite[] sprites;
    public Color normalText;

    [Header("Special Bricks")]
    public SpecialBrick[] specialBricks;

    [Header("Sound Setting")]
    public AudioClip crashClip;
    public AudioClip coinClip;

    [System.Serializable]
    public class SpecialBrick
    {
        public string name;
        public Sprite[] aniSprites;
        public Color textColor;
    }

    private int hp = 1;
    private int brickType = 0;

    private BrickManager manager;

    private bool isCollision = false;
    private bool isAnimation = false;

    /// <summary>
    /// 초기화
    /// </summary>
    public void Init(BrickManager _manager, int _hp, int type = 0)
    {
        if(manager == null || manager != _manager)
        {
            manager = _manager;
        }
        hp = _hp;
        brickType = type;
        ChangeSprite();

        if(textHP != null)
        {
            textHP.text = hp.ToString();
            if(specialBricks.Length > brickType - 1)
            {
                // Type 0 takes normalText, type n takes the colour of specialBricks[n - 1], and a
                // type past the end of that array falls back to normalText.
                textHP.color = brickType == 0 ? normalText : specialBricks[brickType - 1].textColor;
            }
            else
            {
                textHP.color = normalText;
            }
        }

        isAnimation = false;
        // Special bricks replay their sprite animation every 2 seconds, starting 2 seconds after
        // Init. A pooled brick drops the repeat of its earlier Init first.
        CancelInvoke("ChangeSprite");
        if(brickType != 0)
            InvokeRepeating("ChangeSprite", 2, 2);

        // Resets any scale left over from an interrupted collision pop.
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// HP를 반환하는 함수
    /// </summary>
    public int GetHP()
    {
        return hp;
    }

    /// <summary>
    /// 타입을 반환하는 함수
    /// </summary>
    public int GetTypeFlag()
    {
        return brickType;
    }

    /// <summary>
    /// 무조건 깨지는 소리를 출력한다.
    /// </summary>
    public void DamageAll()
    {
        // Damage itself makes no sound, so the break sound is played here first; passing the full
        // hp drives the brick to 0 so it is removed.
        AudioClip currentCrashClip = brickType == 1 ? coinClip : crashClip;
        if (currentCrashClip != null)
            SoundManager.Instance.PlaySound(currentCrashClip, 0.5f);

        Damage(hp);
    }

    /// <summary>
    /// 데미지 처리
    /// </summary>
    public void Damage(int power)
    {
        // 코인이면 주사위 눈금만큼 증가
        if(brickType == 1)
        {
            // Coins are capped at the HP left: hp 3 hit with power 5 adds 3 coins, then hp becomes
            // -2 and the brick is removed.
            GameManager.Instance.AddCoin(Mathf.Min(hp, power));
        }

        hp -= power;

        if (hp <= 0)
        {
            Remove();
        }
        else
        {
            if(textHP != null)
            {
                textHP.text = hp.ToString();
            }
            // A surviving brick refreshes its sprite for the lower HP and plays the scale pop.
            ChangeSprite();
            CollisionEffect(false);
        }
    }

    /// <summary>
    /// 주사위 눈금의 스프라이트 변경
    /// </summary>
    public void ChangeSprite()
    {
        if(spriteRenderer != null)
        {
            if(brickType == 0)
            {
                // Each sprite covers ten HP: hp 25 picks sprites[2], and an hp beyond the array,
                // such as 45 with four sprites, uses the last sprite.
                int idx = hp / 10;
                if (sprites.Length > idx)
                {
                    spriteRenderer.sprite = sprites[idx];
                }
                else
                {
                    spriteRenderer.sprite = sprites[sprites.Length - 1];
                }
            }
            else
            {
                // isAnimation stops the repeating call and hits from starting a second animation
                // while one is still playing.
                if(!isAnimation)
                    if (gameObject.activeSelf) StartCoroutine("SpriteAnimation");
            }
        }
    }

    IEnumerator SpriteAnimation()
    {
        isAnimation = true;
        if (specialBricks != null && specialBricks.Length > brickType - 1)
        {
            // Frame 0 is shown first, frames 1 onward play 0.03 seconds apart, and then frame 0 is
            // restored as the resting sprite.
            spriteRenderer.sprite = specialBricks[brickType - 1].aniSprites[0];

            int i = 1;
            while (i < specialBricks[brickType - 1].aniSprites.Length)
            {
                spriteRenderer.sprite = specialBricks[brickType - 1].aniSprites[i];
                yield return new WaitForSeconds(0.03f);
                i++;
            }

            spriteRenderer.sprite = specialBricks[brickType - 1].aniSprites[0];
        }
        isAnimation = false;
    }

    /// <summary>
    /// 이동 처리
    /// </summary>
    public void Move(int row = 0)
    {
        // An inactive brick cannot run a coroutine, so it reports the move as finished at once;
        // the manager gets MoveEndBricks from the brick on either path.
        if(gameObject.activeSelf)
            StartCoroutine("MoveAsync", row);
        else
        {
            if(manager != null)
            {
                manager.MoveEndBricks(this);
            }
        }
    }

    IEnumerator MoveAsync(int row)
    {
        float runningTime = 0;
        float percentage = 0.0f;
        float time = 0.1f;
        Vector3 position = transform.position;
        Vector3 endPosition = position;

        while (percentage < 1.0f)
        {
            runningTime += Time.deltaTime;
            // With a 0.1 second duration, a 0.05 second frame gives percentage 0.5 and half of the
            // 30-unit step; the clamp keeps the last frame from overshooting.
            percentage = runningTime / time;
            float t = Mathf.Lerp(0, 1, percentage);

            if (row <= 0)
            {
                endPosition = position + Vector3.Lerp(Vector3.zero, Vector3.down * 30, Mathf.Clamp(t, 0f, 1f));
            }
            else
            {
                endPosition = position + Vector3.Lerp(Vector3.zero, Vector3.up * (30*row), Mathf.Clamp(t, 0f, 1f));
            }
            transform.position = endPosition;

            yield return new WaitForEndOfFrame();
        }

        if (manager != null)
        {
            manager.MoveEndBricks(this);
        }
    }

    /// <summary>
    /// 충돌했을때 커지는 효과.
    /// </summary>
    public void CollisionEffect(bool isGameOver)
    {
        if(isCollision)
        {
            // A new hit restarts the pop from 1.2 rather than letting two scale coroutines run at
            // once.
            StopCoroutine("CollisionAsync");
        }
        StartCoroutine("CollisionAsync");
    }

    IEnumerator CollisionAsync()
    {
        isCollision = true;
        float runningTime = 0;
        float percentage = 0.0f;
        float time = 0.1f;
        Vector3 endScale = Vector3.one;

        while (percentage < 1.0f)
        {
            runningTime += Time.deltaTime;
            percentage = runningTime / time;
            float t = Mathf.Lerp(0, 1, percentage);

            // Scale jumps to 1.2 and eases back to 1 over 0.1 seconds.
            endScale = Vector3.Lerp(Vector3.one * 1.2f, Vector3.one, Mathf.Clamp(t, 0f, 1f));
            transform.localScale = endScale;

            yield return new WaitForEndOfFrame();
        }
        isCollision = false;
    }

    /// <summary>
    /// 충돌 처리
    /// </summary>
    private void OnCollisionExit2D(Collision2D col)
    {
        if (col.transform.tag.Equals("Ball"))
        {
            Ball ball = col.transform.GetComponent<Ball>();
            // A Ball-tagged object without a Ball component deals 1 damage.
            int damage = 1;
            if (ball != null)
            {
                damage = ball.GetDamage();
            }

            AudioClip currentCrashClip = brickType == 1 ? coinClip : crashClip;
            if (currentCrashClip != null)
                SoundManager.Instance.PlaySound(currentCrashClip, 0.5f);

            Damage(damage);
        }
    }

    /// <summary>
    /// 블록 제거
    /// </summary>
    void Remove()
    {
        // With a manager, removal is left to RemoveBrick along with the brick type; only an
        // unmanaged brick is destroyed here.
        if (manager != null)
        {
            manager.RemoveBrick(this, brickType);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
