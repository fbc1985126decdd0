/*
 * Models a 2D path as a list of anchors, each with a centre point and left and right handles, and
 * evaluates it as cubic Bezier segments between neighbouring anchors. Bezier2D holds the raw
 * quadratic and cubic formulas. BezierAnchor2D stores one anchor and keeps its handles consistent
 * with its mode. BezierSpline2D maps a global 0..1 ratio to a segment and a local t, and provides
 * editing operations. When loop is set, the first and last anchors are copied onto each other
 * after edits, and CalcDistance must run before TotalDistance or RefarenceProgress return nonzero
 * values.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Shooting {
	/// <summary>
	/// ベジェ曲線の計算用クラス
	/// </summary>
	public static class Bezier2D {
		/// <summary>
		/// ベジェ曲線上の位置を求める(2Dカーブ用)
		/// </summary>
		/// <param name="p0">始点</param>
		/// <param name="p1">曲線の起始の向き</param>
		/// <param name="p2">終点</param>
		/// <param name="t">0～1までで計算</param>
		/// <returns></returns>
		public static Vector2 GetPoint (Vector2 p0, Vector2 p1, Vector2 p2, float t) {
			// Clamping makes t outside 0..1 return an end point, so t = 1.5 gives p2.
			t = Mathf.Clamp01(t);
			float oneMinusT = 1f - t;
			return oneMinusT * oneMinusT * p0 + 2f * oneMinusT * t * p1 + t * t * p2;
		}
		public static Vector2 GetFirstDerivative (Vector2 p0, Vector2 p1, Vector2 p2, float t) {
			// Unlike GetPoint, t is not clamped here, so values outside 0..1 extend the tangent
			// linearly.
			return 2f * (1f - t) * (p1 - p0) + 2f * t * (p2 - p1);
		}
		/// <summary>
		/// Cubic Bernstein form: at t = 0.5 the weights are 0.125, 0.375, 0.375 and 0.125.
		/// </summary>
		public static Vector2 GetPoint (Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3, float t) {
			t = Mathf.Clamp01(t);
			float oneMinusT = 1f - t;
			return
				oneMinusT * oneMinusT * oneMinusT * p0 +
				3f * oneMinusT * oneMinusT * t * p1 +
				3f * oneMinusT * t * t * p2 +
				t * t * t * p3;
		}
		/// <summary>
		/// At t = 0 this reduces to 3(p1 - p0), so a handle lying on its anchor gives a zero
		/// tangent there.
		/// </summary>
		public static Vector2 GetFirstDerivative (Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3, float t) {
			t = Mathf.Clamp01(t);
			float oneMinusT = 1f - t;
			return
				3f * oneMinusT * oneMinusT * (p1 - p0) +
				6f * oneMinusT * t * (p2 - p1) +
				3f * t * t * (p3 - p2);
		}
	}

	/// <summary>
	/// One spline anchor: the left handle shapes the segment arriving here and the right handle
	/// shapes the segment leaving, as BezierSpline2D.GetPoint uses them.
	/// </summary>
	[System.Serializable]
	public class BezierAnchor2D
	{
		[SerializeField]
		private Vector2 point = default(Vector2);
		[SerializeField]
		private Vector2 lhand = default(Vector2);
		[SerializeField]
		private Vector2 rhand = default(Vector2);
		[SerializeField]
		private BezierControlPointMode	mode = default(BezierControlPointMode);

		/// <summary>
		/// Relative speed at this anchor, blended between neighbouring anchors by
		/// BezierSpline2D.GetSpeedRatio.
		/// </summary>
		[SerializeField]
		private float speedRatio = 1;
		
		/// <summary>
		/// Assignments go through the properties, and Mode is set last, so passing Liner collapses
		/// both handles onto the point after they were set.
		/// </summary>
		public BezierAnchor2D( Vector2 point, Vector2 lhand, Vector2 rhand , BezierControlPointMode mode ) {
			AnchorPoint = point;
			LeftHandle = lhand;
			RightHandle = rhand;
			Mode = mode;
		}

		/// <summary>
		/// 中心のポイント.
		/// </summary>
		public Vector2 AnchorPoint {
			get { return point; }
			set { point = value; }
		}

		/// <summary>
		/// 左側の制御点.
		/// </summary>
		public Vector2 LeftHandle {
			get { return lhand; }
			set { lhand = value; }
		}

		/// <summary>
		/// 右側の制御点.
		/// </summary>
		public Vector2 RightHandle {
			get { return rhand; }
			set { rhand = value; }
		}

		public float SpeedRatio {
			get {
				// A zero or negative stored value is rewritten to 1 on read, so callers never
				// receive a non-positive speed.
				if (speedRatio <= 0) {
					speedRatio = 1;
				}
				return speedRatio;
			}

			set { speedRatio = value; }
		}

		/// <summary>
		/// 制御点のモード.
		/// </summary>
		public BezierControlPointMode Mode {
			get { return mode; }
			set {
				mode = value;
				// Liner puts both handles on the point; later moves through Offset keep them there
				// because all three shift together.
				if(mode == BezierControlPointMode.Liner) {
					Vector2 p = AnchorPoint;
					RightHandle = p;
					LeftHandle = p;
				}
			}
		}

		/// <summary>
		/// 全てを写す
		/// </summary>
		/// <param name="src"></param>
		public void Copy(BezierAnchor2D src) {
			// Reads the raw fields and assigns Mode last, so copying a Liner anchor collapses its
			// handles again; SpeedRatio is not copied.
			AnchorPoint = src.point;
			LeftHandle  = src.lhand;
			RightHandle = src.rhand;
			Mode        = src.mode;
		}

		/// <summary>
		/// countでどの点を返すかを決定する
		/// </summary>
		/// <param name="count">0で左端,1で中心,2で右端</param>
		/// <returns></returns>
		public Vector2 GetPoint(int count) {
			// Any count other than 0 or 1, including negative values and values above 2, returns
			// the right handle.
			return count == 0 ? LeftHandle : count == 1 ? AnchorPoint : RightHandle;
		}

		public void Scale(Vector2 scale) {
			// Scaling is about the origin, not about the anchor: scale (2,1) moves point (3,4) to
			// (6,4), and the handles move the same way.
			AnchorPoint = Vector2.Scale(point, scale);
			LeftHandle  = Vector2.Scale(lhand, scale);
			RightHandle = Vector2.Scale(rhand, scale);
		}

		public void Offset(Vector2 offset) {
			// Shifting all three points keeps the handle offsets, which is how SetAnchorPoint
			// moves a centre without changing the local shape.
			AnchorPoint += offset;
			LeftHandle  += offset;
			RightHandle += offset;
		}

		public void Reverse() {
			// When the anchor order is reversed the incoming and outgoing sides swap, so the
			// handles must swap too.
			Vector2 tmp = LeftHandle;
			LeftHandle  = RightHandle;
			RightHandle = tmp;
		}

		/// <summary>
		/// countで指定した点からもう一方の点の位置を求める
		/// </summary>
		/// <param name="count"></param>
		public void Enforce(int count) {
			//左の制御点と右の制御点を1:1になるようにする.
			if(count < 2) {
				// Counts 0 and 1 keep the left handle fixed and recompute the right one.
				RightHandle = Enforce(LeftHandle, RightHandle);
			}
			//右の制御点と左の制御点を1:1になるようにする.
			else {
				LeftHandle = Enforce(RightHandle, LeftHandle);
			}
		}

		private Vector2 Enforce(Vector2 src, Vector2 dst ) {
			// This is the vector from the fixed handle through the anchor, and the recomputed
			// handle lies along it on the far side.
			Vector2 enforcedTangent = AnchorPoint - src;
			if(mode == BezierControlPointMode.Aligned) {
				// Aligned keeps the other handle's length but puts it in line: anchor (0,0), fixed
				// (-2,0) and other (0,3) give (3,0).
				return AnchorPoint + enforcedTangent.normalized * Vector2.Distance(AnchorPoint, dst);
			}
			else if(mode == BezierControlPointMode.Mirrored) {
				// Mirrored copies both direction and length, so a fixed handle at (-2,0) yields
				// (2,0).
				return AnchorPoint + enforcedTangent;
			}
			// This covers both Free and Liner.
			return dst;//変わっていないベクトルを返す
		}
	}

	/// <summary>
	/// Segment i runs from anchors[i] to anchors[i+1], so n anchors give n - 1 segments.
	/// </summary>
	[System.Serializable]
	public class BezierSpline2D : ScriptableObject {
		#region Memeber Variabels
		[SerializeField]
		private List<BezierAnchor2D> anchors = null;
		[SerializeField]
		private bool loop;
		/// <summary>
		/// The cached arc length is serialized with the asset; progressDistance_ is not serialized
		/// and stays zero after load until CalcDistance runs.
		/// </summary>
		[SerializeField]
		private float totalDistance_ = 0;
		private float progressDistance_ = 0;
		#endregion

		#region Constant
		/// <summary>
		/// createAnchorOffset is the distance from a new anchor to each of its handles, and
		/// createPointOffset is the spacing between newly created anchors.
		/// </summary>
		private const float createAnchorOffset = 5;
		private const float createPointOffset = 20;
		#endregion

		//経路の走り方.
		[SerializeField]
		private SplineWalkerMode mode = SplineWalkerMode.Loop;

		//線の色.
		[SerializeField]
		private Color gizmoColor = new Color(1.0f,1.0f,1.0f,0.5f);

		/// <summary>
		/// 閉じている曲線であるかどうか.
		/// 両端の点を1つにする
		/// </summary>
		public bool Loop {
			get { return loop; }
			set {
				loop = value;
				if(value == true) {
					// Moving the first centre onto its own position copies it into the last anchor
					// through SetAnchorPoint, which joins the ends; at least one anchor must
					// exist.
					SetAnchorPoint(0, 1, anchors[0].AnchorPoint);
				}
			}
		}

		/// <summary>
		/// 動作のモード
		/// </summary>
		public SplineWalkerMode Mode {
			get { return mode; }
			set { mode = value; }
		}

		/// <summary>
		/// 線の色
		/// </summary>
		public Color GizmoColor {
			get { return gizmoColor; }
			set { gizmoColor = value; }
		}

		/// <summary>
		/// 点の数を返す
		/// </summary>
		public int AnchorPointCount {
			// Returns 0 when the list has not been created.
			get { return anchors == null ? 0 :  anchors.Count; }
		}

		/// <summary>
		/// 特定のアンカーを返す.
		/// </summary>
		public BezierAnchor2D GetAnchorPoint( int index ) {
			return anchors[index];
		}

		/// <summary>
		/// 特定のアンカーの指定した点を設定する
		/// </summary>
		/// <param name="index">アンカーのインデックス</param>
		/// <param name="count">0で左端,1で中心,2で右端</param>
		/// <param name="point">アンカーの点</param>
		public void SetAnchorPoint( int index ,int count , Vector2 point ) {
			var anchor = anchors[index];
			switch(count) {
			case 0: anchor.LeftHandle  = point; break;
			// Moving the centre shifts its handles with it.
			case 1: anchor.Offset(point - anchor.AnchorPoint); break;
			case 2: anchor.RightHandle = point; break;
			}

			//閉じた曲線だった場合は同期する
			if(loop == true) {
				if(index == 0) {
					anchors[anchors.Count-1].Copy(anchor);
				}
				else if(index == (anchors.Count-1)) {
					anchors[0].Copy(anchor);
				}
			}
			// Runs after the copy, and EnforceMode syncs the ends again after it recomputes the
			// partner handle.
			EnforceMode(index, count);
		}


	/// <summary>
		/// 全体曲線の中からどの部分なのかを
		/// 返す
		/// </summary>
		/// <param name="index">ポイントのインデックス</param>
		/// <returns></returns>
		public int GetControlPointCurveIndex(int index) {
			// Groups flat indices in threes offset by one: 0 and 1 give 0, 2 to 4 give 1, and 5 to
			// 7 give 2.
			return (index + 1) / 3;
		}
		/// <summary>
		/// 制御点のモードを返す
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public BezierControlPointMode GetControlPointMode(int index) {
			return anchors[index].Mode;
		}
		/// <summary>
		/// 特定の点の制御点のモードを設定する
		/// </summary>
		/// <param name="index"></param>
		/// <param name="mode"></param>
		public void SetControlPointMode(int index, BezierControlPointMode mode) {
			anchors[index].Mode = mode;
			// Setting the mode first lets Liner collapse the handles; this call then recomputes
			// the right handle from the left for Aligned or Mirrored.
			EnforceMode(index);
		}

		/// <summary>
		/// countで不変的な部分を指定して変動する点
		/// との位置関係をmodeで変動する。
		/// </summary>
		/// <param name="index"></param>
		/// <param name="count">0,1: 左の制御点 => 右の制御点 , 2: 右の制御点 => 左の制御点 </param>
		private void EnforceMode(int index, int count = 1) {
			var anchor = anchors[index];
			// Free anchors are skipped, and so are the end anchors of an open curve, since only
			// one of their handles is used by a segment.
			if(anchor.Mode == BezierControlPointMode.Free 
				||
				(!Loop && ( index == 0 || index == (anchors.Count-1)) )
			) {
				return;
			}

			//制御点を動かしたときに他の制御点をどのように動かすか
			anchor.Enforce(count);

			//閉じた曲線の場合両端を一つの点にまとめるため
			//両端の歪みを解消するために
			//同期を序る
			if(index == 0) {
				anchors[anchors.Count-1].Copy(anchor);
			}
			else if( index == (anchors.Count-1)) {
				anchors[0].Copy(anchor);
			}
		}

		/// <summary>
		/// 曲線の数を取得
		/// </summary>
		public int CurveCount {
			// Requires the anchor list to exist; a single anchor gives zero curves.
			get { return anchors.Count - 1; }
		}

		public bool IsMinCurveCount {
			// True with fewer than three anchors, and RemoveCurve refuses to remove anchors at
			// that point.
			get { return CurveCount < 2; }
		}

		/// <summary>
		/// Converts a global ratio to a fractional segment position: with 4 anchors (3 curves), t =
		/// 0.5 gives 1.5; t at or above 1 maps to the last anchor index and negative t clamps to 0.
		/// </summary>
		private float BezierRatioToIndexRatio(float t) {
			//曲線全体が0～1の区間で見える
			float scaledT = 0;
			if(t < 1) {
				scaledT = Mathf.Clamp01(t) * CurveCount;
			}
			else {
				scaledT = anchors.Count - 1;
			}
			return scaledT;
		}

		/// <summary>
		/// ステージ上の特定の位置を取得する
		/// </summary>
		/// <param name="t">tが0～1なら、全体曲線上の割合を表し、</param>
		/// <returns></returns>
		public Vector2 GetPoint( float t ) {
			float scaledT = BezierRatioToIndexRatio(t);

			//インデックスを求める
			int i = Mathf.FloorToInt(scaledT);

			//0～1スピードに変更する
			float localT = (float)i;
			float factorT = scaledT - localT;
			// An exact integer position above zero moves back to the end of the previous segment
			// so i + 1 stays valid: scaledT = 3 with 4 anchors gives i = 2 and factorT = 1.
			if(localT == scaledT && scaledT > 0) {
				i -= 1;
				factorT += 1;
			}

			// The segment uses a0's outgoing right handle and a1's incoming left handle.
			var a0 = anchors[i + 0];
			var a1 = anchors[i + 1];
			return Bezier2D.GetPoint(
				a0.AnchorPoint,
				a0.RightHandle,
				a1.LeftHandle,
				a1.AnchorPoint,
				factorT);
		}

		/// <summary>
		/// 通る速度
		/// </summary>
		/// <param name="t"></param>
		/// <returns></returns>
		public Vector2 GetVelocity( float t ) {
			// Uses the same segment lookup as GetPoint, then takes the cubic first derivative,
			// whose size is per unit of local t, not per unit of distance.
			float scaledT = BezierRatioToIndexRatio(t);

			//インデックスを求める
			int i = Mathf.FloorToInt(scaledT);

			//0～1スピードに変更する
			float localT = (float)i;
			float factorT = scaledT - localT;
			if(localT == scaledT && scaledT > 0) {
				i -= 1;
				factorT += 1;
			}

			var a0 = anchors[i + 0];
			var a1 = anchors[i + 1];
			return Bezier.GetFirstDerivative(
				a0.AnchorPoint,
				a0.RightHandle,
				a1.LeftHandle,
				a1.AnchorPoint,
				factorT);
		}

		/// <summary>
		/// 速度から指している方向を返すだけ
		/// </summary>
		/// <param name="t"></param>
		/// <returns></returns>
		public Vector2 GetDirection( float t ) {
			// A zero velocity normalizes to the zero vector.
			return GetVelocity(t).normalized;
		}

		/// <summary>
		/// tで通常0～1で通過ポイントの相対スピードを渡す
		/// </summary>
		/// <param name="t"></param>
		/// <returns></returns>
		public float GetSpeedRatio(float t) {
			float scaledT = BezierRatioToIndexRatio(t);

			//インデックスを求める
			int i = Mathf.FloorToInt(scaledT);

			//0～1スピードに変更する
			float localT = (float)i;
			float factorT = scaledT - localT;
			if(localT == scaledT && scaledT > 0) {
				i -= 1;
				factorT += 1;
			}
			var a0 = anchors[i + 0];
			var a1 = anchors[i + 1];
			// Linear blend of the two anchors' speeds: values 1 and 3 at local t = 0.25 give 1.5.
			return Mathf.Lerp( a0.SpeedRatio, a1.SpeedRatio , factorT );
		}

		/// <summary>
		/// 曲線を辿る近似値を計算し距離を求める
		/// </summary>
		public float CalcDistance()
		{
			// Sums 99 chord lengths between samples at t = 0, 0.01, ..., 0.99.
			totalDistance_ = 0;


			Vector2 p0 = GetPoint(0);
			Vector2 p1 = p0;

			for (int i = 1; i < 100; i++)
			{
				float ratio = i / 100f;

				Vector2 old_p1 = p1;
				p1 = GetPoint(ratio);
				totalDistance_ += Vector2.Distance(old_p1, p1);
			}

			if (loop)
			{
				// For a loop the chord from t = 0.99 back to the start is added, making 100
				// chords; progressDistance_ is the mean chord length in both cases.
				totalDistance_ += Vector2.Distance(p0, p1);
				progressDistance_ = totalDistance_ / 100f;
			}
			else
			{
				progressDistance_ = totalDistance_ / 99f;
			}

			return totalDistance_;
		}

		public float TotalDistance
		{
			get { return totalDistance_; }
		}

		public float ProgressDistance
		{
			get { return progressDistance_; }
		}

		/// <summary>
		/// 距離参照でのプログレスを返す
		/// </summary>
		/// <param name="distance">参照する距離</param>
		/// <returns>現在の位置から0～1の対象時間の割合</returns>
		public float RefarenceProgress(float distance)
		{

			// Avoids dividing by zero before CalcDistance has run.
			if (totalDistance_ == 0.0f)
			{
				return 0.0f;
			}

			// Distances beyond the total clamp to 1: total 200 and distance 50 give 0.25.
			float refarence = totalDistance_ < distance ? totalDistance_ : distance;
			return refarence / totalDistance_;
		}

		/// <summary>
		/// 二点を縦横割り算する
		/// </summary>
		private Vector2 Division( Vector2 vec , Vector2 scl ) {
			return new Vector2(vec.x / scl.x , vec.y / scl.y);
		}

		/// <summary>
		/// 曲線を追加する
		/// </summary>
		/// <param name="index">∩の∩を分解する為、どの箇所か渡す</param>
		public void AddCurve( int index ) {
			// Between two anchors the new anchor splits segment index at its middle; from the last
			// anchor it is appended beyond the end.
			BezierAnchor2D currAnchor = anchors[index];
			BezierAnchor2D nextAnchor = index+1 >= anchors.Count ? null : anchors[index + 1];
			
			//真ん中に新規ポイントを追加する処理
			if ( nextAnchor != null) {
				// (index + 0.5) / CurveCount is the global t of the segment's midpoint: segment 1
				// of 4 gives 0.375, which maps back to 1.5.
				Vector2 point = GetPoint( (index+0.5f) / CurveCount );
				Vector2 dir = GetDirection( (index+0.5f) / CurveCount );
				Vector2 offset = dir.normalized;

				// The new handles lie along the curve direction, createAnchorOffset on either
				// side; the neighbouring handles are left unchanged.
				anchors.Insert(index + 1, new BezierAnchor2D(point, point - (offset * createAnchorOffset), point + (offset * createAnchorOffset), currAnchor.Mode));
			}
			else {
				Vector2 point  = currAnchor.AnchorPoint;

				// Extends the curve along the line from the left handle through the end anchor.
				Vector2 dir    = point - currAnchor.LeftHandle;
				Vector2 offset = dir.normalized;

				//ミラーリングモードなら向いている方向に点を出す
				if(currAnchor.Mode == BezierControlPointMode.Mirrored) {
					// A left handle 5 units behind the anchor puts the new point 5 + 20 = 25 units
					// beyond it.
					point += dir;
				}
				else {
					// Other modes point the end anchor's right handle forward, createAnchorOffset
					// long.
					currAnchor.RightHandle = currAnchor.AnchorPoint + offset * createAnchorOffset;
				}
				point += offset * createPointOffset;

				anchors.Insert(index + 1, new BezierAnchor2D( point, point - (offset * createAnchorOffset), point + (offset * createAnchorOffset), currAnchor.Mode));
			}
			// index still refers to the split or extended anchor, because the insert happens after
			// it.
			EnforceMode(index);

			if(loop == true ) {
				// In a loop the last anchor is overwritten by the first so the ends stay joined,
				// and then the join is enforced again.
				anchors[anchors.Count -1].Copy(anchors[0]);
				EnforceMode(0);
			}
		}

		/// <summary>
		/// 曲線の始まりを指すポイントを削除する
		/// 共有してあるnextを引数index+1で呼び出せば
		/// 好きなように削除できる
		/// </summary>
		/// <param name="index">削除するポイントのインデックス</param>
		public void RemoveCurve(int index) {
			// Keeps at least three anchors; an out-of-range index still throws from RemoveAt.
			if(IsMinCurveCount) {
				return;
			}
			anchors.RemoveAt(index);
		}

		/// <summary>
		/// 指定した部分の曲線を交換します。
		/// </summary>
		/// <param name="srcIndex"></param>
		/// <param name="dstIndex"></param>
		public void SwapCurve( int srcIndex , int dstIndex ) {
			// Whole anchor objects are swapped, so handles travel with their points, and no
			// enforcement or loop sync follows.
			var anchor = anchors[srcIndex];
			anchors[srcIndex] = anchors[dstIndex];
			anchors[dstIndex] = anchor;
		}

		/// <summary>
		/// 曲線のポイントを反転する
		/// </summary>
		public void Reverse() {
			// Reversing only the list would leave each anchor's handles on the wrong sides, so
			// each anchor is reversed too.
			anchors.Reverse();
			foreach(var point in anchors) {
				point.Reverse();
			}
		}

		/// <summary>
		/// 曲線のスケールを変更する.
		/// </summary>
		public void Scaling( Vector2 scale ) {
			// Scales about the origin and does not recalculate TotalDistance.
			foreach( var point in anchors) {
				point.Scale(scale);
			}
		}

		public void Convert() {

		}

		/// <summary>
		/// 曲線をデフォルトの状態に戻す.
		/// </summary>
		public void Reset() {
			// Rebuilds two Free anchors at (0,20) and (0,40), each with handles 5 below and 5
			// above, giving one straight upward curve; loop and mode keep their values.
			anchors = new List<BezierAnchor2D>();
			//上向きの曲線を作成する
			Vector2 offset = Vector2.up * createPointOffset;
			var offsets = new Vector2[] { offset, offset*2.0f };
			foreach ( var data in offsets ) {
				anchors.Add(new BezierAnchor2D(
					data,
					data + (Vector2.down * createAnchorOffset),
					data + (Vector2.up   * createAnchorOffset),
					BezierControlPointMode.Free)
					);
			}



			// The cleared distances mean CalcDistance must run again.
			totalDistance_ = 0;
			progressDistance_ = 0;
		}

	}
}
