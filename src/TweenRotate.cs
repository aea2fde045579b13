using UnityEngine;

/// <summary>
/// Rotates the object by rotationValue degrees per axis on top of the rotation it had at Start.
/// </summary>
public class TweenRotate : Tween {
    #region DEFINE_PUBLIC_VALUES

    public Vector3 rotationValue;
    public bool IsLocal;
    #endregion

    #region DEFINE_PRIVATE_VALUES
    private Vector3 originRotation;
    #endregion

    #region PRIVATE_MESSAGE

    public override void Start()
    {
        SetRotate();

        base.Start();
    }

    /// <summary>
    /// Reads the rotation of the space IsLocal names, so call again after changing IsLocal or
    /// turning the object.
    /// </summary>
    public void SetRotate()
    {
        if (!IsLocal)
            originRotation = transform.rotation.eulerAngles;
        else
            originRotation = transform.localRotation.eulerAngles;
    }

    #endregion

    #region OVERRIDE_FUNCTION

    public override void Apply(float percentage)
    {
        float value = Mathf.Lerp(0f, 1f, percentage);
        if(IsLocal)
        {
            // Lerping Euler angles lets values beyond 360 spin whole turns: (0, 720, 0) turns
            // twice around y.
            transform.localRotation = Quaternion.Euler(originRotation + Vector3.Lerp(Vector3.zero, rotationValue, value));
        }
        else
        {
            transform.rotation = Quaternion.Euler(originRotation + Vector3.Lerp(Vector3.zero, rotationValue, value));
        }
    }
    #endregion
}
