/*
 * Moves the object along a smooth Catmull-Rom curve that passes through each of nodes, optionally
 * turning it to face the direction of travel. SetPath pads the nodes with one extra control point
 * at each end, and Apply maps the tween percentage onto that padded array.
 */
using UnityEngine;

public class TweenMovePath : Tween
{
    #region DEFINE_PUBLIC_VALUES

    public Vector3[] nodes;
    public bool lookForward;
    public bool IsDebug;
    #endregion

    #region DEFINE_CONST_VALUES

    #endregion

    #region DEFINE_PRIVATE_VALUES
    private Vector3[] path;
    #endregion

    #region DEFINE_PROPERTIES
    public Vector3[] GetPath { get { return path; } }
    #endregion

    #region PRIVATE_MESSAGE
    public Color gizmoColor = Color.white;
    public override void Start()
	{
        SetPath();

        base.Start();
	}

	public void SetPath()
	{
		if(nodes != null)
		{
			path = PathControlPointGenerator(nodes);
		}

        // The object starts at the first node, since path[0] is only a control point. At least two
        // nodes are needed for the spline sampling.
        transform.position = path[1];
    }
	#endregion

	#region OVERRIDE_FUNCTION

	public override void Apply(float percentage)
	{
        float value = Mathf.Lerp(0f, 1f, percentage);
		Vector3 point = Interp(path, Mathf.Clamp(value, 0f, 1f));
		transform.position = point;

		if(lookForward)
		{
			// Faces a point 0.01 further along the path.
			Vector3 lookPos = Interp(path, Mathf.Clamp(value + 0.01f, 0f, 1f));
			transform.LookAt(lookPos);
		}
    }
	#endregion

	#region UNITY_METHOD

	#endregion

	#region PRIVATE_METHOD
	private Vector3[] PathControlPointGenerator(Vector3[] node)
	{
        Vector3[] vector3s = node;
        Vector3[] result;
        int def = 2;

        result = new Vector3[vector3s.Length + def];
        System.Array.Copy(vector3s, 0, result, 1, vector3s.Length);

        // Each end control point mirrors its neighbor: with nodes (0,0,0) and (1,0,0), the first
        // becomes (-1,0,0).
        result[0] = result[1] + (result[1] - result[2]);
        result[result.Length - 1] = result[result.Length - 2] + (result[result.Length - 2] - result[result.Length - 3]);

        // When the first and last nodes coincide, the path is closed, so the end control points
        // wrap to the nodes beside the join and keep the curve smooth through it.
        if (result[1] == result[result.Length - 2])
        {
            Vector3[] loopSpline = new Vector3[result.Length];
            System.Array.Copy(result, loopSpline, result.Length);
            loopSpline[0] = loopSpline[loopSpline.Length - 3];
            loopSpline[loopSpline.Length - 1] = loopSpline[2];
            result = new Vector3[loopSpline.Length];
            System.Array.Copy(loopSpline, result, loopSpline.Length);
        }

        return (result);
    }

    private Vector3 Interp(Vector3[] pts, float t)
    {
        // Four nodes give six points and three sections; t 0.5 maps to section 1 at u 0.5. Min
        // keeps t 1 in the last section at u 1 instead of reading past the array.
        int numSections = pts.Length - 3;
        int currPt = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
        float u = t * numSections - currPt;

        Vector3 a = pts[currPt];
        Vector3 b = pts[currPt + 1];
        Vector3 c = pts[currPt + 2];
        Vector3 d = pts[currPt + 3];

        return .5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
    }
    #endregion
}
