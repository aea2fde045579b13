/*
 * Fades a renderer's material color and a UI Graphic's color together from startColor to endColor
 * as the Tween base advances.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorChanger : Tween
{
    #region DEFINE_ENUM

    #endregion

    #region DEFINE_PUBLIC_VALUES
    public Color startColor = Color.white;
	public Color endColor = Color.white;
	#endregion 

	#region DEFINE_CONST_VALUES

	#endregion 

	#region DEFINE_PRIVATE_VALUES
	Material material;
	Graphic graphic;
	#endregion

	#region PRIVATE_MESSAGE

	public override void Start()
	{
		base.Start();

		// Either target may be absent, and Apply skips whichever is null, so the same component
		// serves 3D objects and UI.
		if(GetComponent<Renderer>() != null)
		{
			material = GetComponent<Renderer>().material;
		}
		
		if(graphic == null)
		{
			graphic = GetComponent<Graphic>();
		}
	}

	#endregion

	#region OVERRIDE_FUNCTION

	public override void Apply(float percentage)
	{
		// Mathf.Lerp clamps its third argument, so an overshoot such as 1.02 at completion still
		// gives exactly endColor.
		float value = Mathf.Lerp(0f, 1f, percentage);
		Color color = Color.Lerp(startColor, endColor, value);

		if(material != null)
		{
			material.color = color;
		}

		if(graphic != null)
		{
			graphic.color = color;
		}
	}
	#endregion
}
