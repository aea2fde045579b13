/*
 * Base for time-driven animations. Each frame while running, it advances a percentage from 0 to 1
 * over time seconds and hands it to Apply, which subclasses override to move, rotate, scale or
 * recolor. At the end, Complete snaps the percentage, fires CompleteAction and lets Loop stop,
 * restart or reverse. isUpdate is the running flag that TweenStart, TweenPause, TweenReset and
 * Reverse switch.
 */
using UnityEngine;

public class Tween : MonoBehaviour
{
    #region DEFINE_ENUM

    /// <summary>
    /// None stops after one leg, Loop jumps back to the start, and Pingpong plays forward and back
    /// alternately.
    /// </summary>
    public enum LoopType
    {
        None,
        Loop,
        Pingpong
    }

    #endregion

    #region VARIABLE_DEFINE

    [Header("Base Setting")] 
    public float time = 1f;
    public LoopType loopType;
    /// <summary>
    /// Seconds to wait before each new forward leg of a loop or ping-pong.
    /// </summary>
    public float waitTime;
    public bool isRealTime;
    public bool isAutoStart = true;
    public bool isAutoReset = true;

    [Header("Callback Setting")]
    public UnityEngine.Events.UnityEvent CompleteAction;

    private float runningTime;
    private float percentage;

    private bool isStart;
    private bool isUpdate;
    private bool isReverse;
    private bool isComplete;

    #endregion

    #region UNITY_METHOD

    /// <summary>
    /// Re-enabling replays from the start only for a tween that has already run a frame; on first
    /// enable TweenReset does nothing.
    /// </summary>
    private void OnEnable()
    {
        if (isAutoReset)
            TweenReset();
    }

    public virtual void Start()
    {
        if (isAutoStart)
            TweenStart();
    }

    void Update()
    {
        // Forward legs run while percentage is below 1 and reverse legs while it is above 0; the
        // frame after it crosses the bound completes.
        if (isUpdate)
        {
            if (!isReverse)
            {
                if (percentage < 1)
                {
                    Change();
                }
                else
                {
                    Complete();
                }
            }
            else
            {
                if (percentage > 0)
                {
                    Change();
                }
                else
                {
                    Complete();
                }
            }
        }
    }

    #endregion

    #region PRIVATE_METHOD

    void UpdatePercentage()
    {
        if (isRealTime)
        {
            // Real time keeps running while Time.timeScale is 0. Each step counts one unscaled
            // frame, so the time before the start or during a pause is not counted.
            runningTime += Time.unscaledDeltaTime;
        }
        else
        {
            runningTime += Time.deltaTime;
        }

        if (isReverse)
        {
            // Reverse counts runningTime on from the forward leg's time left, so percentage goes back
            // from where it was: with time 2 and 0.5 seconds counted, percentage is 0.75.
            percentage = 1 - runningTime / time;
        }
        else
        {
            percentage = runningTime / time;
        }
    }

    public virtual void Apply(float percent)
    {

    }

    void Change()
    {
        if (!isStart)
        {
            isStart = true;
        }

        // Apply receives the value from before this frame's time is added, so the first frame
        // shows the start state exactly.
        Apply(percentage);
        UpdatePercentage();
    }

    void Complete()
    {
        // The last value may overshoot, for example 1.02, and subclasses clamp it through
        // Mathf.Lerp. Snapping afterwards to 0 or 1 lets a following loop or reverse start from an
        // exact end.
        Apply(percentage);

        isUpdate = false;
        isComplete = true;

        if (percentage > 0.5f)
            percentage = 1;
        else
            percentage = 0;

        isUpdate = false;

        if (CompleteAction != null)
        {
            CompleteAction.Invoke();
        }

        Loop();
    }

    void Loop()
    {
        switch (loopType)
        {
            //No Loop
            case LoopType.None:
                isUpdate = false;
                break;

            case LoopType.Loop:
                percentage = 0;
                runningTime = 0f;
                Apply(percentage);
                Invoke("TweenStart", waitTime);
                isComplete = false;
                break;

            case LoopType.Pingpong:
                isReverse = !isReverse;
                runningTime = 0f;
                // After the forward leg the reverse leg starts at once; after the reverse leg the
                // next forward leg waits waitTime.
                if (!isReverse)
                    Invoke("TweenStart", waitTime);
                else
                    TweenStart();

                isComplete = false;
                break;
        }
    }

    #endregion

    #region PUBLIC_METHOD

    public void TweenStart()
    {
        isUpdate = true;
    }

    public void TweenPause()
    {
        isUpdate = false;
    }

    public void TweenReset(bool force = false)
    {
        // Without force, a tween that has never run is left alone; otherwise it rewinds to 0,
        // applies that, and starts playing forward.
        if (isStart || force)
        {
            if (!isStart)
            {
                isStart = true;
            }

            percentage = 0f;
            runningTime = 0f;
            Apply(percentage);

            isUpdate = true;
            isComplete = false;
            isReverse = false;
        }
    }

    public void Reverse()
    {
        isReverse = true;
        // For percentage 0.4 and time 1, runningTime becomes 0.6, and the next frames continue
        // down from 0.4.
        runningTime = (1 - percentage) * time;
        Apply(percentage);
        isComplete = false;

        if (!isUpdate)
            isUpdate = true;
    }

    public bool IsComplete()
    {
        // A looping tween never reports completion.
        if (loopType != LoopType.None)
            return false;

        return isComplete;
    }

    #endregion
}
