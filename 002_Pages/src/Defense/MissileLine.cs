/*
 * Collects 2D line segments sent by other components and draws them as quads with the GL immediate
 * API, for one named camera only. There are two lists. AddLine fills the write list during Update.
 * LateUpdate makes that list the draw list and empties the other one for the next frame.
 * OnRenderObject then draws the draw list. A segment is therefore shown for one frame only, so
 * callers resubmit every line each frame. Awake creates the lists and must run before any AddLine
 * call; the first instance to wake becomes Instance.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Defense
{
	/// <summary>
	/// ・生成時はシーンに１つだけ配置しておく
	/// </summary>
	public sealed class MissileLine : MonoBehaviour
	{

		//! 多重アクセス除け。
		private List<List<LineData>> lineList_;

		/// <summary>
		/// 線分描画をOpenGLで行うためのマテリアルの生成
		/// </summary>
		static private Material lineMaterial;

		/// <summary> インスタンス </summary>
		static private MissileLine instance_g_;
		/// <summary> インスタンス  </summary>
		static public MissileLine Instance
		{
			get
			{
				return instance_g_;
			}
		}

		static private void CreateLineMaterial()
		{
			if (!lineMaterial) {
				var shader = Shader.Find("Hidden/Internal-Colored");
				lineMaterial = new Material(shader);
				lineMaterial.hideFlags = HideFlags.HideAndDontSave;
				lineMaterial.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
				lineMaterial.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
				lineMaterial.SetInt("_Cull", (int)UnityEngine.Rendering.CullMode.Off);
				lineMaterial.SetInt("_ZWrite", 0);
			}
		}

		private void DrawLine2D(Vector3 v0, Vector3 v1, float lineWidth)
		{
			// dir is (v1.y - v0.y, v0.x - v1.x), which is the segment direction turned a quarter
			// turn and scaled to lineWidth, so the quad is 2 * lineWidth wide; e.g. v0 (0,0) and
			// v1 (2,0) give the corners (0,w), (0,-w), (2,-w), (2,w).
			Vector3 dir = (new Vector3(v1.y, v0.x, 0) - new Vector3(v0.y, v1.x, 0)).normalized * lineWidth;
			GL.Vertex3(v0.x - dir.x, v0.y - dir.y, 0);
			GL.Vertex3(v0.x + dir.x, v0.y + dir.y, 0);
			GL.Vertex3(v1.x + dir.x, v1.y + dir.y, 0);
			GL.Vertex3(v1.x - dir.x, v1.y - dir.y, 0);
		}

		public void AddLine(Vector3 start, Vector3 end, Color color)
		{
			lineList_[index_].Add(new LineData(start, end, color));
		}

		void Awake()
		{
			if (null == instance_g_) {
				instance_g_ = this;
			}
			// 多重アクセス除けだよぉ
			lineList_ = new List<List<LineData>>();
			for( int i = 0; i < 2; i++ ){
				var lineList = new List<LineData>();
				lineList_.Add(lineList);
			}
			index_ = 0;
			drawIndex_ = 1;
		}

		void LateUpdate()
		{
			// クリア忘れ防止に前のを消しておく
			drawIndex_ = index_;
			index_ = index_ != 0 ? 0 : 1;
			lineList_[index_].Clear();
		}

		void OnDestroy()
		{
			if (null != instance_g_) {
				instance_g_ = null;
			}
		}

		int index_;
		int drawIndex_ = 1;
		public void OnRenderObject()
		{
			if (UnityEngine.Camera.current.name != "Defense Main Camera")
			{
				return;
			}
			var lineList = lineList_[drawIndex_];
			// OpenGLを使用した線分描画
			CreateLineMaterial();
			lineMaterial.SetPass(0);
			GL.PushMatrix();
			GL.MultMatrix(transform.localToWorldMatrix);
			float scalingSet = 500.0f; // 手動で倍率
			// Half of 500 pixels in width, expressed in this object's local units; e.g. on a
			// screen 1000 px wide this is 250 / 1000 = 0.25.
			float lineWidth = 1.0f / Screen.width * scalingSet * 0.5f;
			GL.Begin(GL.QUADS);
			for (var i = 0; i < lineList.Count; i++)
			{
				var line = lineList[i];
				GL.Color(line.color);
				DrawLine2D(line.start, line.end, lineWidth);
			}
			GL.End();
			GL.PopMatrix();
		}
	}
}
