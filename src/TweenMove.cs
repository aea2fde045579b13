/*
 * Moves the object by moveValue relative to where it stood at Start, in world or local space,
 * optionally shaped by a curve.
 */
using UnityEngine;

public class TweenMove : Tween {
    #region DEFINE_PUBLIC_VALUES
    [Header("Move Setting")] 
    public AnimationCurve moveCurve;
    public Vector3 moveValue;
    public bool IsLocal;
    #endregion

    #region DEFINE_PRIVATE_VALUES
    private Vector3 position;
    private Vector3 localPosition;
    #endregion

    #region PRIVATE_MESSAGE

    public override void Start()
    {
        SetPath();

        base.Start();
    }

    /// <summary>
    /// Call again after moving the object elsewhere to re-anchor the offset; both spaces are
    /// captured, so IsLocal can change later.
    /// </summary>
    public void SetPath()
    {
        position = transform.position;
        localPosition = transform.localPosition;
    }

    #endregion

    #region OVERRIDE_FUNCTION

    public override void Apply(float percentage)
    {
        float value = Mathf.Lerp(0f, 1f, percentage);
        // A curve with at least two keys scales moveValue by its output: an output of 0.5 with
        // moveValue (0, 2, 0) gives an offset of (0, 1, 0). The curve's input is clamped but its
        // output is not, so values above 1 overshoot.
        if (moveCurve != null && moveCurve.keys.Length > 1)
        {
            Vector3 point = Vector3.zero;
            point = moveValue * moveCurve.Evaluate(Mathf.Clamp(value, 0.0f, 1.0f));

            if (IsLocal)
            {
                transform.localPosition = localPosition + point;
            }
            else
            {
                transform.position = position + point;
            }
        }
        else
        {
            if (IsLocal)
            {
                transform.localPosition = localPosition + Vector3.Lerp(Vector3.zero, moveValue, Mathf.Clamp(value, 0.0f, 1.0f));
            }
            else
            {
                transform.position = position + Vector3.Lerp(Vector3.zero, moveValue, Mathf.Clamp(value, 0.0f, 1.0f));
            }
        }

    }
    #endregion
}
