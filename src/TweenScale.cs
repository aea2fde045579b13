using UnityEngine;

/// <summary>
/// Grows the local scale by scaleValue on top of the scale captured at Start, optionally shaped by
/// a curve.
/// </summary>
public class TweenScale : Tween {
    #region DEFINE_PUBLIC_VALUES

    public AnimationCurve scaleCurve;
    public Vector3 scaleValue;
    #endregion

    #region DEFINE_PRIVATE_VALUES
    private Vector3 originScale;
    #endregion

    #region PRIVATE_MESSAGE

    public override void Start()
	{
        SetScale();
		base.Start();
	}

	public void SetScale()
	{
		originScale = transform.localScale;
	}
	#endregion

	#region OVERRIDE_FUNCTION

	public override void Apply(float percentage)
	{
        float value = Mathf.Lerp(0f, 1f, percentage);
		if(scaleCurve != null && scaleCurve.keys.Length > 1)
		{
			Vector3 point = Vector3.zero;
			// A curve output of 0.5 with scaleValue (1, 1, 1) on a unit scale gives (1.5, 1.5,
			// 1.5); outputs above 1 overshoot.
			point = scaleValue * scaleCurve.Evaluate(Mathf.Clamp(value, 0.0f, 1.0f));
			transform.localScale = originScale + point;
		}
		else
		{
         	transform.localScale = originScale + Vector3.Lerp(Vector3.zero, scaleValue, value);
		}
	}
	#endregion
}
