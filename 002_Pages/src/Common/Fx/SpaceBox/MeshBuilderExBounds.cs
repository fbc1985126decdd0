/*
 * Adds two vertices at -100000 and +100000 on every axis, with no indices, for use in aplly.
 */
using UnityEngine;

namespace Common.Fx.SpaceBox
{
	/**
	 * 三角形を持たず、メッシュの範囲を広げる頂点だけを持つビルダ。背景が視錐台カリングで消えないようにする。
	 */
	public sealed class MeshBuilderExBounds : MeshBuilderBase
	{
		private const float EXTENT = 100000f;

		public MeshBuilderExBounds()
		{
		}

		/**
		 * ビルド。
		 */
		public void rebuild()
		{
			rebuildCore(new Vector3[] { Vector3.one * -EXTENT, Vector3.one * EXTENT }, new int[0]);
		}
	}
}
