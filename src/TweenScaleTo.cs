using UnityEngine;

/// <summary>
/// Scales between two fixed local scales, ignoring the scale the object had, optionally shaped by a
/// curve.
/// </summary>
public class TweenScaleTo : Tween
{
    #region DEFINE_PUBLIC_VALUES
    public AnimationCurve scaleCurve;
	public Vector3 startScale;
	public Vector3 endScale;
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
        if (scaleCurve != null && scaleCurve.keys.Length > 1)
        {
            Vector3 point = Vector3.zero;
            // Curve output 0 gives startScale and 1 gives endScale; other outputs interpolate or
            // extrapolate along the same line.
            point = (endScale - startScale) * scaleCurve.Evaluate(Mathf.Clamp(value, 0.0f, 1.0f));
            transform.localScale = startScale + point;
        }
        else
        {
            transform.localScale = Vector3.Lerp(startScale, endScale, value);
        }
	}
	#endregion
}
