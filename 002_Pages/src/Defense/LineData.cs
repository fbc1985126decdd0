using UnityEngine;


namespace Defense
{
	/// <summary>
	/// ラインデータ.
	/// </summary>
	public struct LineData
	{
		// 始点.
		public Vector3 start;

		// 終点.
		public Vector3 end;

		// 色.
		public	Color color;

		/// <summary>
		/// a becomes the start point and b the end point.
		/// </summary>
		public LineData(Vector3 a, Vector3 b, Color color)
		{
			start = a;
			end = b;
			this.color = color;
		}
	}
}
