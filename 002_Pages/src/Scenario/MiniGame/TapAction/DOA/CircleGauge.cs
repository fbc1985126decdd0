/*
 * Draws a circle with a LineRenderer, shows a value by scaling the object, and drives the
 * material's `_Cutoff` property. `setup` must run first: it builds the vertices and caches the
 * material, and `cutoff` calls made before it are ignored.
 */
using UnityEngine;

namespace Scenario.MiniGame.TapAction.DOA
{
	public sealed class CircleGauge : MonoBehaviourEx
	{
		[SerializeField]
		private LineRenderer lineRenderer_ = null;

		[SerializeField]
		private float radius_ = 10f;

		[SerializeField]
		private float lineWidth_ = 0.1f;

		public float Value { get; private set; }

		/// <summary>
		/// Unity's `material` accessor gives this renderer its own instance, so cutoff changes
		/// affect only this gauge.
		/// </summary>
		private Material mat_ = null;

		public float Cutoff { get; private set; }

		/// <summary>
		/// Property id shared by all instances and filled on first use.
		/// </summary>
		static int cutHash_g = 0;

		//--------------
		//	初期化
		//-------------//
		public void setup()
		{
			initLineRenderer();

			//----
			mat_ = lineRenderer_.material;
			if( cutHash_g == 0 ) cutHash_g = Shader.PropertyToID( "_Cutoff" );
			// Cutoff starts from whatever value the material already holds.
			Cutoff = mat_.GetFloat( cutHash_g );
		}

		//--------------
		//	色設定
		//-------------//
		public void setColor( Color color )
		{
			lineRenderer_.startColor = lineRenderer_.endColor = color;
		}

		//--------------
		//	太さ設定
		//-------------//
		public void setLineWidth( float lineWidth )
		{
			lineWidth_ = lineWidth;
			lineRenderer_.startWidth = lineWidth_;
			lineRenderer_.endWidth = lineWidth_;
		}

		//--------------
		//	値設定
		//-------------//
		public void setValue( float v )
		{
			Value = v;
			// Scales x and y uniformly; example: v = 0.5 with radius 10 gives a circle of radius
			// 5.
			transform.localScale = new Vector3( v, v, 1f );
		}

		//--------------
		//	カットオフ設定
		//-------------//
		public void cutoff( float v )
		{
			// Returns early when setup has not cached the material yet.
			if ( null == mat_ )
			{
				return;
			}

			if( cutHash_g == 0 ) cutHash_g = Shader.PropertyToID( "_Cutoff" );
			mat_?.SetFloat( cutHash_g, v );
			Cutoff = v;
		}

		//--------------
		//	円の頂点を設定
		//-------------//
		private void initLineRenderer()
		{
			int vertexCount = 360;

			lineRenderer_.startWidth = lineWidth_;
			lineRenderer_.endWidth = lineWidth_;
			lineRenderer_.positionCount = vertexCount;
			// loop joins the last point back to the first, so 360 points close the circle.
			lineRenderer_.loop = true;
			lineRenderer_.useWorldSpace = false;

			Vector3[] vertices = new Vector3[ vertexCount ];

			for ( int i = 0; i < vertexCount; i++ )
			{
				// One point per degree; sine for x and cosine for y start at (0, radius), and i =
				// 90 lands on (radius, 0).
				float rad = Mathf.Deg2Rad * ( i * 360f / vertexCount );
				float x = Mathf.Sin( rad ) * radius_;
				float y = Mathf.Cos( rad ) * radius_;
				vertices[ i ] = new Vector3( x, y, 0 );
			}

			lineRenderer_.SetPositions( vertices );
		}
	}
}
