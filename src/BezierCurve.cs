using UnityEngine;

/// <summary>
/// A Bezier curve of any order through its control points, used as a flight course (fairy,
/// tutorial). The points are offsets from this object's position.
/// </summary>
public class BezierCurve : MonoBehaviour
{
	public Vector3[] arV3Point;

	/// <summary>
	/// World position at t in [0,1]: the Bernstein sum of the control points, so t 0 is the first
	/// point and t 1 the last.
	/// </summary>
	public Vector3 GetPointAt(float t)
	{
		Vector3 v3 = Vector3.zero;
		int n = arV3Point.Length - 1;
		// Binomial coefficient C(n,i), updated step by step
		float fcoef = 1f;
		for (int i = 0; i <= n; i++)
		{
			v3 = v3 + arV3Point[i] * (fcoef * (float)(System.Math.Pow(t, i) * System.Math.Pow(1f - t, n - i)));
			fcoef = fcoef * (n - i) / (i + 1);
		}
		return transform.position + v3;
	}
}
