using UnityEngine;

/// <summary>
/// Rotates between two fixed Euler rotations, in world or local space, ignoring the object's
/// current rotation.
/// </summary>
public class TweenRotateTo : Tween
{
	#region DEFINE_PUBLIC_VALUES

	public Vector3 startRotate;
	public Vector3 endRotate;
	public bool IsLocal;
    #endregion

    #region DEFINE_PRIVATE_VALUES
    private Vector3 originRotation;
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
		if(IsLocal)
        {
			// Each angle is interpolated separately, so 0 to 270 on y sweeps through 90 and 180
			// rather than the shorter 90 degrees the other way.
			transform.localRotation = Quaternion.Euler(Vector3.Lerp(startRotate, endRotate, value));
        }
		else
        {
         	transform.rotation = Quaternion.Euler(Vector3.Lerp(startRotate, endRotate, value));
        }
	}
	#endregion
}
