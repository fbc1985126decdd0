/*
 * Holds a piecewise cubic Bézier path whose segments share their end anchors, so n segments use
 * 3n+1 points. Every query sends the global t through toCurve to get a segment index and a local
 * t, then evaluates that segment with Bezier. CalcDistance caches an approximate length, which
 * TotalDistance returns.
 */
using UnityEngine;

/// <summary>
/// 経路のベジェ曲線(3D)。点は3つで1区間（アンカー, 右ハンドル, 左ハンドル, 次のアンカー…）。
/// </summary>
public class BezierSpline : MonoBehaviour {
	[SerializeField]
	private Vector3[] points = null;
	[SerializeField]
	private float[] speedRatios = null;		// アンカーごと
	[SerializeField]
	private SplineWalkerMode mode = SplineWalkerMode.Loop;
	[SerializeField]
	private bool loop;

	private float totalDistance_ = 0;

	public SplineWalkerMode Mode {
		get { return mode; }
		set { mode = value; }
	}

	public int CurveCount {
		get { return points == null ? 0 : (points.Length - 1) / 3; }
	}

	public float TotalDistance {
		get { return totalDistance_; }
	}

	// 全体の0～1を区間の番号と区間内の0～1にする。t = 1は最後の区間の終わり。
	private int toCurve(float t, out float localT) {
		t = Mathf.Clamp01(t);
		if (t >= 1f) {
			localT = 1f;
			return CurveCount - 1;
		}
		// Example: with 4 segments, t = 0.6 scales to 2.4, giving segment 2 and localT 0.4. The t
		// >= 1 branch above exists so that index 4, one past the last segment, is never returned.
		float scaledT = t * CurveCount;
		int i = Mathf.FloorToInt(scaledT);
		localT = scaledT - i;
		return i;
	}

	public Vector3 GetPoint(float t) {
		float localT;
		int i = toCurve(t, out localT) * 3;
		return Bezier.GetPoint(points[i], points[i + 1], points[i + 2], points[i + 3], localT);
	}

	public Vector3 GetVelocity(float t) {
		float localT;
		int i = toCurve(t, out localT) * 3;
		return Bezier.GetFirstDerivative(points[i], points[i + 1], points[i + 2], points[i + 3], localT);
	}

	public Vector3 GetDirection(float t) {
		return GetVelocity(t).normalized;
	}

	public float GetSpeedRatio(float t) {
		float localT;
		int i = toCurve(t, out localT);
		// Ratios are stored per anchor, so segment i needs entries i and i+1. A missing or shorter
		// array makes the speed 1 everywhere.
		if (speedRatios == null || speedRatios.Length <= i + 1) {
			return 1f;
		}
		// 0以下は1として扱う
		float r0 = speedRatios[i] <= 0 ? 1f : speedRatios[i];
		float r1 = speedRatios[i + 1] <= 0 ? 1f : speedRatios[i + 1];
		return Mathf.Lerp(r0, r1, localT);
	}

	public float CalcDistance() {
		totalDistance_ = 0;
		Vector3 p0 = GetPoint(0);
		Vector3 p1 = p0;
		// Approximates the length with 100 chords sampled evenly in t. When loop is set, the
		// closing chord from the end back to the start is added. TotalDistance stays 0 until this
		// has run.
		for (int i = 1; i <= 100; i++) {
			Vector3 old = p1;
			p1 = GetPoint(i / 100f);
			totalDistance_ += Vector3.Distance(old, p1);
		}
		if (loop) {
			totalDistance_ += Vector3.Distance(p0, p1);
		}
		return totalDistance_;
	}
}
