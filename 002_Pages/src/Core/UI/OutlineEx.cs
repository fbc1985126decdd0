/*
 * Mesh effect that reads the Graphic's triangle stream and writes four offset, tinted copies of it
 * followed by the original. Because the original comes last, it is drawn last, on top.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Core.UI
{
	/// <summary>
	/// Outline of a Graphic: four copies of its mesh, shifted by distance_ and tinted with OutlineColor, drawn under it.
	/// </summary>
	public class OutlineEx : BaseMeshEffect
	{
		[SerializeField] Color outlineColor_ = Color.black;
		[SerializeField] Vector2 distance_ = new Vector2(1f, -1f);

		List<UIVertex> tmpLst_ = new List<UIVertex>();

		public Color OutlineColor { get { return outlineColor_; } }

		public void setOutlineColor(Color color)
		{
			outlineColor_ = color;
			// Marks the vertices dirty so the mesh is rebuilt with the new color.
			if (graphic != null) graphic.SetVerticesDirty();
		}

		public override void ModifyMesh(VertexHelper vh)
		{
			if (!IsActive()) return;

			tmpLst_.Clear();
			vh.GetUIVertexStream(tmpLst_);
			int count = tmpLst_.Count;
			// Room for the four copies plus the original.
			var result = new List<UIVertex>(count * 5);
			// With distance_ (1, -1), the offsets are (1, -1), (-1, -1), (1, 1) and (-1, 1).
			foreach (var d in new[] { new Vector2(distance_.x, distance_.y), new Vector2(-distance_.x, distance_.y), new Vector2(distance_.x, -distance_.y), new Vector2(-distance_.x, -distance_.y) })
			{
				for (int i = 0; i < count; ++i)
				{
					var v = tmpLst_[i];
					v.position.x += d.x;
					v.position.y += d.y;
					Color32 c = outlineColor_;
					// The outline alpha scales with each vertex's alpha: 200 with a vertex alpha
					// of 128 gives 200 * 128 / 255 = 100.
					c.a = (byte)(c.a * v.color.a / 255);
					v.color = c;
					result.Add(v);
				}
			}
			result.AddRange(tmpLst_);
			vh.Clear();
			vh.AddUIVertexTriangleStream(result);
		}
	}
}
