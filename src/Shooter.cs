/*
 * Turns a mouse drag into an aimed volley of balls, then gathers the returned balls and slides the
 * cannon to where the first one landed. Update reads input only while isReady is set: it aims the
 * cannon, draws the touch and guide lines and, on release with a nonzero Direction, calls
 * Shooting, which starts the ShotAction coroutine. ShotAction fires up to maxBallCount pooled
 * balls, splits ballCount among them as power values, and then calls MoveCannon. Returned balls
 * are reported through PickupBall and PickupCheck. Once every fired ball is back, PickupEnd waits
 * for the cannon slide to finish and tells StageManager the turn has ended, and ShotReady re-arms
 * input for the next turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shooter : MonoBehaviour
{
    /// <summary>
    /// shotPower scales the unit aim Direction into each ball's launch velocity. maxBallCount caps
    /// how many ball objects one volley fires, and any count above the cap is folded into the power
    /// each ball carries.
    /// </summary>
    [Header("Set Shooter")]
    public float shotPower = 200.0f;
    public int maxBallCount = 20;
    public float lineTileSize = 64.0f;
    public float lineSpeed = 1.0f;
    public bool isLineAnimation = true;
    public float touchLineTileSize = 64.0f;
    public float touchLineSpeed = 1.0f;
    /// <summary>
    /// Unit aim vector. It stays zero while the drag is shorter than the threshold, and a zero
    /// value on release means no shot is fired.
    /// </summary>
    private Vector2 Direction = Vector2.zero;
    /// <summary>
    /// Tiling and Offset drive the guide line texture, and Tiling2 and Offset2 drive the touch line
    /// texture.
    /// </summary>
    private Vector2 Tiling = Vector2.one, Offset = Vector2.zero;
    private Vector2 Tiling2 = Vector2.one, Offset2 = Vector2.zero;
    private Vector3 startInput;
    /// <summary>
    /// Replaced in Start by a fixed cast length that DrawLine uses.
    /// </summary>
    private float guideDistance = float.MaxValue;
    /// <summary>
    /// ballCount is the banked count used for shooting. bonusCount collects additions from AddBall
    /// during a turn and is merged into ballCount only by ShotReady.
    /// </summary>
    private int ballCount = 1;
    private List<Ball> pooledBalls = new List<Ball>();
    private List<Ball> pickupBalls = new List<Ball>();
    /// <summary>
    /// pickupCount counts balls reported back through PickupBall in the current volley, and
    /// PickupCheck compares it against the fired count.
    /// </summary>
    private int bonusCount = 0, pickupCount = 0;

    /// <summary>
    /// isReady gates all input in Update, and isInput marks a drag that started off the UI.
    /// isPickup becomes true once the landing spot in lastPosition is fixed for this volley, and
    /// isMoveCannon is true while MoveAsync runs.
    /// </summary>
    private bool isReady, isInput, isPickup, isMoveCannon;

    [Header("Manager")]
    public StageManager stageManager;

    [Header("Set Body")]
    public Transform cannonBody;
    public SpriteRenderer cannonRenderer;
    public Sprite idleSprite, shotSprite;
    public bool isAnimation;
    /// <summary>
    /// Landing point for the cannon slide. The first picked-up ball sets it, or the cannon's own
    /// position does when the balls are skipped before any has landed.
    /// </summary>
    private Vector3 lastPosition;

    [Header("Set Ball")]
    public Ball prefabBall;
    /// <summary>
    /// Spawn position for newly created pooled balls; ShotAction overwrites it before firing.
    /// </summary>
    private Vector2 ballPosition = Vector2.zero;
    /// <summary>
    /// positionOffset is the distance along Direction from the cannon body at which each ball
    /// appears.
    /// </summary>
    public float positionOffset;
    public Transform groupBall;

    [Header("Set UI")]
    public TotalPowerUI totalCountBox;

    [Header("Set Sound")]
    public AudioClip shotClip;

    [Header("Set Guide Line")]
    public GameObject ballMark;
    public LineRenderer guideLine;
    public LayerMask guideLayer;

    [Header("Set Touch Line")]
    public LineRenderer touchLine;

    /// <summary>
    /// Both lines share the Ball sorting layer, with the touch line ordered above the guide line,
    /// and both stay hidden until a drag draws them. The guide cast length is computed once here.
    /// </summary>
    void Start()
    {
        if (guideLine != null)
        {
            guideLine.sortingLayerName = "Ball";
            guideLine.sortingOrder = 1;
            guideLine.enabled = false;
        }

        if (touchLine != null)
        {
            touchLine.sortingLayerName = "Ball";
            touchLine.sortingOrder = 2;
            touchLine.enabled = false;
        }
        guideDistance = Mathf.Pow(878400.0f, 0.5f);
    }

    /// <summary>
    /// SkipBalls sets isSkip and ShotReady clears it. ShotAction checks it to stop firing partway
    /// through a volley.
    /// </summary>
    private bool isSkip = false;
    /// <summary>
    /// Handles one frame of aiming. A press off the UI starts a drag, holding moves the aim, the
    /// right button cancels, and release fires if an aim was set. A press or release over any UI
    /// element is ignored, and a hold that slides onto the UI cancels the drag.
    /// </summary>
    void Update()
    {
        if(isReady)
        {
            if(Input.GetMouseButtonDown(0))
            {
                if(CheckTouchUI())
                {
                    return;
                }
                else
                {
                    // The press point is kept in screen pixels, and every later frame measures the
                    // drag from it.
                    startInput = Input.mousePosition;
                    if(guideLine != null)
                    {
                        guideLine.SetPositions(new Vector3[] { transform.position, transform.position });
                    }
                    if(totalCountBox != null)
                    {
                        totalCountBox.HalfShow();
                    }
                    isInput = true;
                }
            }

            if(isInput && Input.GetMouseButton(0))
            {
                if(CheckTouchUI())
                {
                    if (totalCountBox != null)
                    {
                        totalCountBox.AllShow();
                    }
                    CancelDraw();
                    return;
                }
                else
                {
                    // Moves under 10 pixels count as no aim, so a plain tap releases with
                    // Direction zero and fires nothing.
                    if (Vector3.Distance(Input.mousePosition, startInput) > 10f)
                    {
                        Vector3 v = Input.mousePosition - startInput;
                        // Atan2 yields -180..180 degrees, and adding 360 and taking the remainder
                        // maps that to 0..360. For a drag straight down the result is 270.
                        float angle = (Point2Angle(v) + 360.0f) % 360.0f;
                        // Drags that point below horizontal snap to the nearer side: 181..270
                        // becomes 180, and anything above 270 becomes 0. For example, a down-left
                        // drag at 225 snaps to 180, and the clamp then makes it 170.
                        if((angle < 0.0f || angle > 180.0f))
                        {
                            if(angle <= 270.0f)
                            {
                                angle = 180.0f;
                            }
                            else
                            {
                                angle = 0.0f;
                            }
                        }
                        // The clamp keeps every shot at least 10 degrees above horizontal on
                        // either side.
                        angle = Mathf.Clamp(angle, 10.0f, 170.0f);
                        if(cannonBody != null)
                        {
                            // The body points up at zero rotation, so an aim of 90 degrees maps to
                            // no rotation and an aim of 10 degrees maps to -80.
                            cannonBody.localRotation = Quaternion.Euler((Vector3.forward * (angle - 90.0f)));
                        }

                        DrawTouch(startInput, Input.mousePosition);
                        Direction = Angle2Direction(angle);
                        DrawLine();
                    } 
                    else
                    {
                        Direction = Vector2.zero;
                    }
                }
            }
            // The right button during a drag restores the count display and cancels the drag,
            // resetting the rotation and Direction.
            if(isInput && Input.GetMouseButtonDown(1))
            {
                if(totalCountBox != null)
                {
                    totalCountBox.AllShow();
                }
                CancelDraw();
            }

            if(Input.GetMouseButtonUp(0))
            {
                if (CheckTouchUI())
                {
                    return;
                }
                else
                {
                    // isInput is true for any drag started here. The count display is restored for
                    // every such drag, but only a nonzero Direction fires.
                    if(isInput || Direction != Vector2.zero)
                    {
                        if (totalCountBox != null)
                        {
                            totalCountBox.AllShow();
                        }
                        if (Direction != Vector2.zero)
                        {
                            Shooting();
                        }
                    }
                    // Passing true keeps Direction and the cannon angle. ShotAction keeps reading
                    // Direction while it fires and clears it itself afterward.
                    CancelDraw(true);
                }
            }
        }
    }

    /// <summary>
    /// Draws a line from the press point to the current pointer in world space, flattened to z 0.
    /// </summary>
    void DrawTouch(Vector3 start, Vector3 end)
    {
        if (touchLine != null)
        {
            start = Camera.main.ScreenToWorldPoint(start);
            end = Camera.main.ScreenToWorldPoint(end);
            start.z = 0.0f;
            end.z = 0.0f;
            float distance = Vector3.Distance(start, end);
            touchLine.SetPositions(new Vector3[] { start, end });
            touchLine.enabled = true;

            // The texture repeats once per touchLineTileSize world units, so a 128 unit drag with
            // a tile size of 64 gives an x scale of 2.
            Tiling2 = new Vector2(distance / touchLineTileSize, 1.0f);
            // Offset2 scrolls with touchLineSpeed, and the modulo keeps x inside -1..1 so it never
            // grows without bound.
            Offset2 -= Vector2.right * touchLineSpeed * Time.deltaTime;
            Offset2.x = Offset2.x % 1.0f;

            touchLine.material.SetTextureScale("_MainTex", Tiling2);
            touchLine.material.SetTextureOffset("_MainTex", Offset2);
        }
    }

    /// <summary>
    /// Hides both lines and the landing mark and ends the drag. With isShot false it also zeroes
    /// the cannon rotation and Direction; with true it leaves them for the volley in progress.
    /// </summary>
    void CancelDraw(bool isShot = false)
    {
        if(!isShot)
        {
            if (cannonBody != null)
            {
                cannonBody.localRotation = Quaternion.Euler(Vector3.zero);
            }
        }
        if (guideLine != null)
        {
            guideLine.SetPositions(new Vector3[] { transform.position, transform.position });
            guideLine.enabled = false;
        }

        if (touchLine != null)
        {
            touchLine.SetPositions(new Vector3[] { transform.position, transform.position });
            touchLine.enabled = false;
        }

        if (ballMark != null)
        {
            ballMark.SetActive(false);
        }

        if(!isShot)
        {
            Direction = Vector2.zero;
        }
        isInput = false;
    }

    /// <summary>
    /// Raycasts every UI raycaster at the pointer's screen position, and any hit counts as touching
    /// the UI. This needs EventSystem.current to be present.
    /// </summary>
    bool CheckTouchUI()
    {
        UnityEngine.EventSystems.PointerEventData eventData =
            new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

        List<UnityEngine.EventSystems.RaycastResult> results =
            new List<UnityEngine.EventSystems.RaycastResult>();

        UnityEngine.EventSystems.EventSystem.current.RaycastAll(eventData, results);
        return results.Count > 0;
    }

    /// <summary>
    /// Includes bonus not yet merged by ShotReady, so a save taken during a turn keeps it.
    /// </summary>
    public int BallCount()
    {
        return ballCount + bonusCount;
    }

    /// <summary>
    /// Sets the banked count. The display is refreshed only when asked, because ShotReady refreshes
    /// it anyway.
    /// </summary>
    public void SetBallCount(int count, bool isRefreshUI = false)
    {
        ballCount = count;
        if(isRefreshUI && totalCountBox != null)
        {
            totalCountBox.Show(transform.position);
            totalCountBox.SetValue(ballCount);
        }
    }

    /// <summary>
    /// Reuses the first inactive pooled ball in list order. Only when every pooled ball is active
    /// is a new one created, parented under groupBall and added to the pool, so the pool grows to
    /// the largest number of balls active at once.
    /// </summary>
    public Ball GetBall()
    {
        Ball ball = null;
        for(int i = 0;  i < pooledBalls.Count; i++)
        {
            ball = pooledBalls[i];
            if(!ball.gameObject.activeInHierarchy)
            {
                return ball;
            }
        }

        ball = Instantiate<Ball>(prefabBall);
        ball.transform.SetParent(groupBall, true);
        ball.transform.position = ballPosition;
        pooledBalls.Add(ball);
        return ball;
    }

    /// <summary>
    /// The new balls join ballCount at the next ShotReady, not in the current volley.
    /// </summary>
    public void AddBall(int count)
    {
        bonusCount += count;
    }

    /// <summary>
    /// Arms the next turn: clears the skip flag, merges pending bonus into ballCount, enables input
    /// and shows the count at the cannon.
    /// </summary>
    public void ShotReady()
    {
        isSkip = false;
        ballCount += bonusCount;
        bonusCount = 0;
        isReady = true;

        if (totalCountBox != null)
        {
            totalCountBox.Show(transform.position);
            totalCountBox.SetValue(ballCount);
        }

        // At 440 or more banked balls an achievement is reported with full progress, using a
        // different identifier on iPhone than on other platforms.
        if(ballCount >= 440)
        {
            string achiveID = string.Empty;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                achiveID = "BB.ACHIEVE.05";
            }
            else
            {
                achiveID = GPGSIds.achievement_first_get_last_power_ball;
            }
            GameManager.Instance.SetAchivement(achiveID, 100d);
        }
    }

    /// <summary>
    /// Blocks input until the next ShotReady; StageManager calls it while an item runs.
    /// </summary>
    public void ShotLock()
    {
        isReady = false;
    }

    /// <summary>
    /// Ignored while aiming or when already skipping. If no ball has landed yet, the landing point
    /// becomes the cannon's current position, so the later cannon slide covers no distance. Every
    /// active ball is then told to skip.
    /// </summary>
    public void SkipBalls()
    {
        if(isSkip || isReady)
        {
            return;
        }
        isSkip = true;
        if(!isPickup)
        {
            lastPosition = transform.position;
            isPickup = true;
        }

        for (int i = 0; i < pooledBalls.Count; i++)
        {
            if(pooledBalls[i].gameObject.activeInHierarchy)
            {
                pooledBalls[i].Skip();
            }
        }
    }

    /// <summary>
    /// Stops a returned ball, drops it 5 units below the cannon's height and sends it toward the
    /// landing point. The first ball of the volley fixes that point and shows the mark there, and
    /// every later ball heads to the same spot. Objects without a Ball component are ignored.
    /// </summary>
    public void PickupBall(GameObject ballObject)
    {
        Ball ball = ballObject.GetComponent<Ball>();
        if(ball != null)
        {
            pickupCount++;
            ball.Stop();
            Vector3 position = ball.transform.position;
            position.y = transform.position.y - 5.0f;
            ball.transform.position = position;
            pickupBalls.Add(ball);

            if (!isPickup)
            {
                lastPosition = ball.transform.position;
                if (ballMark != null)
                {
                    ballMark.transform.position = lastPosition;
                    ballMark.SetActive(true);
                }
                isPickup = true;
            }
            ball.MoveEnd(lastPosition);
        }
    }

    public void PickupCheck()
    {
        // The fired count is min(ballCount, maxBallCount). With 45 balls and a cap of 20, the turn
        // ends when the 20th ball is picked up, and pickup state is reset before PickupEnd starts.
        if(pickupCount == Mathf.Min(ballCount, maxBallCount))
        {
            isPickup = false;

            pickupBalls.Clear();
            pickupCount = 0;
            StartCoroutine("PickupEnd");
        }
    }

    /// <summary>
    /// The turn end waits for the cannon slide, so bricks are created only after the cannon has
    /// settled.
    /// </summary>
    IEnumerator PickupEnd()
    {
        yield return new WaitWhile(IsMoveCannon);

        if (stageManager != null)
        {
            stageManager.EndTurn();
        }
    }

    /// <summary>
    /// The coroutine is started and stopped by name, because Unity's StopCoroutine with a string
    /// stops only coroutines started with that string. A running slide is therefore stopped before
    /// a new one begins.
    /// </summary>
    public void MoveCannon()
    {
        if(isMoveCannon)
        {
            StopCoroutine("MoveAsync");
        }
        StartCoroutine("MoveAsync");
    }

    public bool IsMoveCannon()
    {
        return isMoveCannon;
    }

    /// <summary>
    /// Marks the move as running right away, then waits until a landing point exists before
    /// sliding.
    /// </summary>
    IEnumerator MoveAsync()
    {
        isMoveCannon = true;
        while (!isPickup)
        {
            yield return new WaitForEndOfFrame();
        }

        float runningTime = 0.0f;
        float percentage = 0.0f;

        Vector3 position = transform.position;
        Vector3 endPosition = lastPosition;
        // The target x is held within -124..124. Only the x difference is applied, so the cannon
        // keeps its y and z.
        if(endPosition.x < 0.0f)
        {
            endPosition.x = Mathf.Max(endPosition.x, -124.0f);
        }
        else if(endPosition.x > 0.0f)
        {
            endPosition.x = Mathf.Min(endPosition.x, 124.0f);
        }
        float amount = endPosition.x - position.x;
        // Duration grows with distance: 0.1 s plus 0.1 s per 288 units. A 144 unit move takes 0.15
        // s, and a zero move takes 0.1 s.
        float time = 0.1f + 0.1f * (Mathf.Abs(amount) / 288.0f);

        if (ballMark != null)
        {
            ballMark.SetActive(false);
        }

        if (cannonBody != null)
        {
            cannonBody.localRotation = Quaternion.Euler(Vector3.zero);
        }

        // Linear slide. On the last frame percentage reaches 1 or more, and the clamp puts the
        // cannon exactly at the target.
        while (percentage < 1.0f)
        {
            runningTime += Time.deltaTime;
            percentage = runningTime / time;
            float t = Mathf.Lerp(0.0f, 1.0f, percentage);
            endPosition = position + Vector3.Lerp(Vector3.zero, (Vector3.right * amount), Mathf.Clamp(t, 0.0f, 1.0f));
            transform.position = endPosition;
            yield return new WaitForEndOfFrame();
        }
        isMoveCannon = false;
    }

    /// <summary>
    /// Locks input first so a second release cannot fire during the volley. The 0.08 s is the
    /// spacing between consecutive balls, split in half around each launch.
    /// </summary>
    void Shooting()
    {
        isReady = false;
        StartCoroutine("ShotAction", 0.08f);
        if (ballMark != null)
        {
            ballMark.SetActive(false);
        }

        if (stageManager != null)
        {
            stageManager.Shot();
        }
    }

    /// <summary>
    /// Fires min(ballCount, maxBallCount) balls and spreads ballCount over them as per-ball power
    /// values whose sum equals ballCount.
    /// </summary>
    IEnumerator ShotAction(float delay)
    {
        int count = Mathf.Min(ballCount, maxBallCount);
        for (int i = 0; i < count; i++)
        {
            if(isSkip)
            {
                break;
            }
            Ball ball = GetBall();
            if (ball != null)
            {
                // For example, ballCount 45 with maxBallCount 20 gives added 2 and addedIndex 5,
                // so the first 5 balls carry 3 and the other 15 carry 2, totalling 45. Below the
                // cap, added is 0 and each ball carries 1.
                int added = ballCount / maxBallCount;
                int addedIndex = ballCount % maxBallCount;
                ball.gameObject.SetActive(true);
                // The ball is placed and shown for half the delay before Init gives it velocity.
                ball.transform.position = ((Vector2)cannonBody.position + (Direction * positionOffset));
                yield return new WaitForSeconds(delay / 2.0f);
                if(isSkip)
                {
                    break;
                }

                if(added > 0)
                {
                    if(i < addedIndex)
                    {
                        ball.Init(this, (Direction * shotPower), 1 + added);
                        // The count display drops by the same value the ball carries, so it
                        // reaches zero after the last ball.
                        if (totalCountBox != null)
                        {
                            totalCountBox.ContractValue(1 + added);
                        }
                    }
                    else
                    {
                        ball.Init(this, (Direction * shotPower), added);
                        if (totalCountBox != null)
                        {
                            totalCountBox.ContractValue(added);
                        }
                    }
                }
                else
                {
                    ball.Init(this, (Direction * shotPower), 1);
                    if (totalCountBox != null)
                    {
                        totalCountBox.ContractValue(1);
                    }
                }

                if (cannonRenderer != null)
                {
                    cannonRenderer.sprite = shotSprite;
                }

                if (shotClip != null)
                {
                    SoundManager.Instance.PlaySound(shotClip, 0.5f, true);
                }

                yield return new WaitForSeconds(delay / 2.0f);
            }

            // The sprite returns to idle after each ball, giving one shot frame per launch.
            if (cannonRenderer != null)
            {
                cannonRenderer.sprite = idleSprite;
            }
            if(isSkip)
            {
                break;
            }
        }

        // The skip button is enabled only when the volley was not skipped during firing.
        if(!isSkip)
        {
            stageManager.SkipActive();
        }

        // The slide starts now but waits inside MoveAsync for a landing point. Direction is
        // cleared only here because every ball above read it.
        MoveCannon();
        Direction = Vector2.zero;
    }

    /// <summary>
    /// Casts a circle of radius 7 from the cannon body along Direction against guideLayer. The end
    /// point is the circle's center at first contact, where the landing mark is shown. With no hit,
    /// the line and mark keep their previous state.
    /// </summary>
    void DrawLine()
    {
        Vector2 start = transform.position;
        if(cannonBody != null)
        {
            // The start point is the body's local offset added to the shooter's position.
            start += (Vector2)cannonBody.localPosition;
        }
        RaycastHit2D hit = Physics2D.CircleCast(start, 7.0f, Direction, guideDistance, guideLayer.value);
        if(hit.collider != null)
        {
            Vector2 end = start + (Direction * hit.distance);
            if(ballMark != null)
            {
                ballMark.SetActive(true);
                ballMark.transform.position = end;
            }
            if (guideLine != null)
            {
                guideLine.enabled = true;
                guideLine.SetPositions(new Vector3[] { start, end });
                if (isLineAnimation)
                {
                    // Uses the same tiling rule as the touch line, with the hit distance and
                    // lineTileSize.
                    Tiling = new Vector2(hit.distance / lineTileSize, 1.0f);
                    Offset -= Vector2.right * lineSpeed * Time.deltaTime;
                    Offset.x = Offset.x % 1.0f;
                    guideLine.material.SetTextureScale("_MainTex", Tiling);
                    guideLine.material.SetTextureOffset("_MainTex", Offset);
                }
            }
        }
    }

    /// <summary>
    /// Returns the angle of the vector in degrees, -180..180, counterclockwise from +x; z is
    /// ignored.
    /// </summary>
    public float Point2Angle(Vector3 point)
    {
        return Mathf.Atan2(point.y, point.x) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Returns the unit vector for an angle in degrees: 90 gives (0, 1), and 170 gives about
    /// (-0.98, 0.17).
    /// </summary>
    public Vector2 Angle2Direction(float angle)
    {
        return new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
    }
}
