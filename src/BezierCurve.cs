/*
 * Treats points as a chain of cubic Bezier segments that share end points, and maps a global t in
 * [0, 1] onto one segment and a local t, returning world-space positions, velocities and
 * directions.
 */
using UnityEngine;

public class BezierCurve : MonoBehaviour {

	public Vector3[] points;

	public int CurveCount {
		get {
			// Four points per segment with shared ends: the ten Reset points give (10 - 1) / 3 = 3
			// segments.
			return (points.Length - 1) / 3;
		}
	}

	public Vector3 GetPoint(float t) {
		int i;
		if (t >= 1f) {
			t = 1f;
			i = points.Length - 4;
		}
		else {
			// With 3 segments, t = 0.5 becomes 1.5: segment 1, local t 0.5, starting at points[3].
			t = Mathf.Clamp01(t) * CurveCount;
			i = (int)t;
			t -= i;
			i *= 3;
		}

		return transform.TransformPoint(Bezier.GetPoint(points[i], points[i + 1], points[i + 2], points[i + 3], t));
	}
	
	public Vector3 GetVelocity(float t) {
		// The curve GetPoint uses for t (the last one at t >= 1). Subtracting position keeps
		// direction and drops the offset.
		int i = t >= 1f ? points.Length - 4 : (int)(Mathf.Clamp01(t) * CurveCount) * 3;
		t = t >= 1f ? 1f : Mathf.Clamp01(t) * CurveCount - i / 3;
		return transform.TransformPoint(Bezier.GetFirstDerivative(points[i], points[i + 1], points[i + 2], points[i + 3], t)) - transform.position;
	}
	public Vector3 GetDirection(float t) {
		return GetVelocity(t).normalized;
	}

	public void Reset () {
		points = new Vector3[] {
			new Vector3(1f,  0f, 0f),
			new Vector3(2f,  1f, 0f),
			new Vector3(3f,  1f, 0f),
			new Vector3(4f,  0f, 0f),
			new Vector3(5f, -1f, 0f),
			new Vector3(6f, -1f, 0f),
			new Vector3(7f,  0f, 0f),
			new Vector3(8f,  1.0f, 0f),
			new Vector3(9f,  1.0f, 0f),
			new Vector3(10f,  0f, 0f)
		};
	}
}
