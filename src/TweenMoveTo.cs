/*
 * Moves the object between two fixed positions, in world or local space, optionally shaped by a
 * curve. The current position is not read, so the first Apply jumps to startPosition.
 */
using UnityEngine;

public class TweenMoveTo : Tween {
    #region DEFINE_PUBLIC_VALUES
    public AnimationCurve moveCurve;
    public Vector3 startPosition;
    public Vector3 endPosition;
    public bool IsLocal;
    #endregion

    #region DEFINE_PRIVATE_VALUES

    #endregion

    #region PRIVATE_MESSAGE
    public override void Start()
    {
        base.Start();
    }

    #endregion

    #region OVERRIDE_FUNCTION
    public override void Apply(float percentage)
    {
        float value = Mathf.Lerp(0f, 1f, percentage);
        // With a curve of two or more keys, an output of 1 lands on endPosition and 0 on
        // startPosition; values outside that range overshoot along the same line.
        if(moveCurve != null && moveCurve.keys.Length > 1)
        {
            Vector3 moveValue = Vector3.zero;
            moveValue = (endPosition - startPosition) * moveCurve.Evaluate(Mathf.Clamp(value, 0.0f, 1.0f));

            if(IsLocal)
            {
                transform.localPosition = startPosition + moveValue;
            }
            else
            {
                transform.position = startPosition + moveValue;
            }
        }
        else
        {
            if (IsLocal)
            {
                transform.localPosition = Vector3.Lerp(startPosition, endPosition, Mathf.Clamp(value, 0.0f, 1.0f));
            }
            else
            {
                transform.position = Vector3.Lerp(startPosition, endPosition, Mathf.Clamp(value, 0.0f, 1.0f));
            }
        }

    }
    #endregion
}
