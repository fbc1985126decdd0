/*
 * Records a missile's path as a list of corner points and, each frame, submits the whole path to
 * MissileLine as segments in the current base colour. addPosition keeps extending the last segment
 * while the motion stays exactly in line with it, and starts a new segment when the direction
 * changes, so a straight flight stays a single segment.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Defense
{
	/// <summary>
	/// ・MissileLineレンダラー
	/// ・ミサイルにアタッチし、移動に合わせて移動軌跡を描画する
	/// </summary>
	public sealed class MissileLineRenderer : MonoBehaviour {

		[System.Serializable]
		public class Data
		{
			public Color color;
			public Color expertColor = new Color(0,1,0.5f,1);
		}

		/// <summary>
		/// ミサイルデータ
		/// </summary>
		public Data data;

		/// <summary>
		/// ポジションリスト
		/// </summary>
		private List<Vector3> positionList_ = new List<Vector3>();

		/// <summary>
		/// 初期化
		/// </summary>
		void Awake()
		{
		}

		void OnDestroy()
		{
			positionList_ = null;
			data = null;
		}

		/// <summary>
		/// 更新
		/// </summary>
		void Update()
		{
			var col = Defense.Instance.nowBaseColor;
			addPosition(positionList_, transform.localPosition);
			drawLine(positionList_, col);
		}

		static void addPosition(List<Vector3> positionList, Vector3 curPos)
		{
			if (positionList.Count < 2) {
				for (int i = 0, e = 2-positionList.Count; i < e; i++) {
					positionList.Add(curPos);
				}
			}
			int preIdx = positionList.Count - 2;
			int curIdx = positionList.Count - 1;
			var prePos = positionList[preIdx];
			var nowPos = positionList[curIdx];
			var preVec = nowPos - prePos;
			var curVec = curPos - nowPos;
			float dot = Vector3.Dot(preVec.normalized, curVec.normalized);
			// Example: with points (0,0),(1,0), a move to (2,0) gives dot 1 and the last point
			// becomes (2,0), while a move to (2,1) gives dot about 0.71 and appends (2,1).
			if (dot == 1 || prePos == nowPos) {
				positionList[curIdx] = curPos;
			}
			else {
				// 出した線はそのままに新しい線を出す
				positionList[curIdx] = nowPos;
				positionList.Add(curPos);
			}
		}

		static void drawLine(List<Vector3> positionList, Color color)
		{
			for (int i = 0, e = positionList.Count-1; i < e; i++) {
				var start = positionList[i];
				var end = positionList[i+1];
				MissileLine.Instance.AddLine(start, end, color);
			}
		}
	}
}
